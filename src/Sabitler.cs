using Newtonsoft.Json.Linq;
using System.Net;
using System.Text;

namespace DiaClass
{
    public static class Sabitler
    {
        /// <summary>The web service's address, such as http://host/api/v3/; the module path is appended to it.</summary>
        public static string url;
        public static string session_id;
        public static string scfEk = "scf/json";

        /// <summary>Posts message as JSON to url + ek and returns the parsed reply, or null when no reply can be had.</summary>
        public static JObject sendMessageToServer(JObject message, string ek)
        {
            try
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    return JObject.Parse(client.UploadString(url + ek, message.ToString()));
                }
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}
