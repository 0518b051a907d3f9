/*
 * Builds a web search request for a help token and returns the first result URL from the XML
 * reply. It returns an empty string when no search template is configured or when the reply
 * contains no result URL.
 */
using System.Configuration;
using System.Net;
using System.Web;
using System.Xml;

namespace PeltaVik.Combine
{
    public class BingUtil
    {
        private const string BingKey = "YOUR_BING_API_KEY";
        public static string GetHelpUrl(HelpToken helpToken)
        {
            string query;

            // The Bing.Search.API app setting is a format template: {0} receives BingKey, {1}
            // receives "web" and {2} receives the URL-encoded query. Without this setting no
            // request is made.
            if (ConfigurationManager.AppSettings.Get("Bing.Search.API") != null)
            {
                query = ConfigurationManager.AppSettings["Bing.Search.API"];
            }
            else
            {
                return "";
            }

            string searchQuery = string.Format("{0} {1} site:msdn.microsoft.com/en-us/library  language:en", helpToken.Token,helpToken.Language);

            string request = string.Format(query, BingKey, "web", HttpUtility.UrlEncode(searchQuery));

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(request);
                // The timeout is 3000 ms. A timeout or HTTP error is thrown by GetResponse as a
                // WebException and passes to the caller.
                httpWebRequest.Timeout = 3000;
                // Get the response.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                // Get the stream containing response results
                using (XmlReader xmlReader = XmlReader.Create(httpWebResponse.GetResponseStream()))
                {
                    return GetFirstResultUrl(xmlReader);
                }
        }

        /// <summary>
        /// Reads forward to the first node whose prefixed name is web:Url, steps to its text
        /// content and returns it. Returns an empty string if the stream ends first.
        /// </summary>
        private static string GetFirstResultUrl(XmlReader xmlReader)
        {
            while (xmlReader.Read())
            {
                if (xmlReader.Name == "web:Url")
                {
                    xmlReader.Read();
                    return xmlReader.ReadContentAsString();
                }
            }
            return "";
        }
    }
}
