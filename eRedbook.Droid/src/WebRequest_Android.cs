/*
 * Supplies ad data for the Android app and keeps a cached copy in the personal folder as
 * AdsJson.txt. When a network connection is active, getAdsJson downloads fresh JSON, writes it
 * over the cache and parses it. When there is no connection, or when the download or the write
 * throws, it parses the cached file instead. CreateLocalAdsJsonFile fills that cache from a
 * bundled asset, so the offline path has a file to read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Android.Content;
using Newtonsoft.Json;
using Xamarin.Forms;
using eRedbook.Droid;

[assembly: Dependency(typeof(WebRequest_Android))]
namespace eRedbook.Droid
{
    public partial class WebRequest_Android: IWebRequest{

		public static ManualResetEvent allDone = new ManualResetEvent(false);
		const int BUFFER_SIZE = 1024;
        /// <summary>
        /// Treated as reachable only when an active network exists and reports itself connected.
        /// This says nothing about whether the ad server answers.
        /// </summary>
        private bool CheckNetworkReachability()
        {
            bool isReachable = false;
            Context context = Xamarin.Forms.Forms.Context;
            Android.Net.ConnectivityManager connectivityManager = (Android.Net.ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            Android.Net.NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
            if ((activeConnection != null) && activeConnection.IsConnected)
            {
                isReachable = true;
            }
            return isReachable;
        }

        public AdsJsonTemplate getAdsJson()
        {
            AdsJsonTemplate rest_res = new AdsJsonTemplate();
            string res = "";
            var storePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string path = System.IO.Path.Combine(storePath, "AdsJson.txt");
            if (CheckNetworkReachability())
            {
                try
                {
                    // Result blocks the calling thread until the request task finishes. If the
                    // task faulted, it throws here and control falls to the cached-file branch.
                    res = MakeAsyncRequest(Constants.adsUrl, "text/html").Result;
                    System.IO.File.WriteAllText(path, res);

                }
                catch (Exception)
                {
                    res = System.IO.File.ReadAllText(path);
                }
            }
            else
            {
                res = System.IO.File.ReadAllText(path);
            }

            try
            {
                // Unparsable JSON is swallowed. A null result, such as from the text "null", is
                // replaced by the empty template, so callers always get an object.
                rest_res = JsonConvert.DeserializeObject<AdsJsonTemplate>(res) ?? rest_res;
            }
            catch (Exception)
            {

            }
            return rest_res;
        }

        public void CreateLocalAdsJsonFile() {
            var storePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string path = System.IO.Path.Combine(storePath, "AdsJson.txt");
            // File.Create truncates, so any existing cache is replaced by the packaged ads.json
            // contents.
            using (var stream = Xamarin.Forms.Forms.Context.Assets.Open("ads.json"))
            {
                using (System.IO.FileStream file = System.IO.File.Create(path))
                {
                    stream.CopyTo(file);
                }
            }
        }

        private static string ReadStreamFromResponse(WebResponse response)
        {
            // Reads the whole response body into one string, then disposes both the reader and the
            // stream.
            using (Stream responseStream = response.GetResponseStream())
            using (StreamReader sr = new StreamReader(responseStream))
            {
                //Need to return this response 
                string strContent = sr.ReadToEnd();
                return strContent;
            }
        }
    }
}
