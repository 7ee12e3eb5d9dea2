using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using ZimbraClient.Properties;
using ZimbraClient.Utils;
using Cookie = CefSharp.Cookie;

namespace ZimbraClient
{
    public class Zimbra
    {
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Settings settings = Settings.Default;

        public string ZimbraURL => settings.ZimbraURL.TrimEnd('/');

        public async Task<Cookie> GetTokenAsync()
        {
            if (ZimbraURL == "" || settings.Username == "" || settings.Password == "")
                throw new UnauthorizedAccessException("Server, utente o password non impostati");

            string request = JsonConvert.SerializeObject(new { Body = new { AuthRequest = new { _jsns = "urn:zimbraAccount",
                account = new { by = "name", _content = settings.Username }, password = new { _content = settings.Password } } } });
            WebClient client = new WebClient { Encoding = Encoding.UTF8 };
            client.Headers[HttpRequestHeader.ContentType] = "application/json";
            try
            {
                JObject response = JObject.Parse(await client.UploadStringTaskAsync(ZimbraURL + "/service/soap/AuthRequest", request));
                string token = (string)response.SelectToken("Body.AuthResponse.authToken[0]._content");
                return new Cookie { Name = "ZM_AUTH_TOKEN", Value = token, Domain = new Uri(ZimbraURL).Host, Path = "/" };
            }
            catch (WebException ex) when (ex.Response != null)
            {
                throw new ZimbraResponseException((string)JObject.Parse(new StreamReader(ex.Response.GetResponseStream()).ReadToEnd())
                    .SelectToken("Body.Fault.Reason.Text"));
            }
        }

        public async Task<string> GetMessagesAsync()
        {
            WebClient client = new WebClient { Encoding = Encoding.UTF8 };
            client.Headers[HttpRequestHeader.Authorization] = "Basic " +
                Convert.ToBase64String(Encoding.UTF8.GetBytes(settings.Username + ":" + settings.Password));
            try
            {
                return await client.DownloadStringTaskAsync(ZimbraURL + "/home/~/inbox?fmt=json&query=is:unread");
            }
            catch (Exception ex)
            {
                log.Warn("Impossibile leggere la posta", ex);
                return null;
            }
        }
    }
}
