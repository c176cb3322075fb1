using System.Net;
using System.Threading.Tasks;

namespace eRedbook.Droid
{
    public partial class WebRequest_Android
    {
        /// <summary>
        /// Requests the address and reads the body as text; a failed request faults the task.
        /// </summary>
        private Task<string> MakeAsyncRequest(string url, string contentType)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = contentType;
            request.Method = "GET";
            return Task.Factory.FromAsync(request.BeginGetResponse, request.EndGetResponse, null)
                .ContinueWith(response => ReadStreamFromResponse(response.Result));
        }
    }
}
