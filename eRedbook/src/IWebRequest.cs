using System.Linq;

//Used to to Request JSON Files from Web. 
namespace eRedbook
{
    public interface IWebRequest
    {
        /// <summary>
        /// Returns parsed advertisement data in the shape of AdsJsonTemplate.
        /// </summary>
        AdsJsonTemplate getAdsJson();
        void CreateLocalAdsJsonFile();
    }
}
