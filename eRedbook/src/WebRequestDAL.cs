/*
 * Fetches the ads description, a base URL plus titled ad URLs, through the platform's IWebRequest
 * dependency service. Any exception is swallowed, and the caller then gets an empty
 * AdsJsonTemplate.
 */
using System;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace eRedbook
{
    public class AdsJsonTemplate
    {
        public String baseUrl { get; set;}
        public AdObject[] ads { get; set; }
    }
    public class AdObject
    {
        public String title { get; set; }
        public String url { get; set; }
    }

    public class WebRequestDAL
    {
        public AdsJsonTemplate getJsonData()
        {
            // Created up front so that a thrown exception leaves this empty object, with null
            // baseUrl and ads, as the return value.
            AdsJsonTemplate adsJsonTemplate = new AdsJsonTemplate();
            try
            {
                adsJsonTemplate = DependencyService.Get<IWebRequest>().getAdsJson();
            }
            catch (Exception)
            {

            }

            return adsJsonTemplate;

        }
    }
}
