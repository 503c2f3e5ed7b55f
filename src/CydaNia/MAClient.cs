using System;
using System.IO;
using System.Net;
using System.Text;
using CydaNia.Client.Admin.Communications;

namespace CydaNia
{
    /// <summary>
    /// The one connection to the PolicyServer. Every call is an HTTP POST of a JSON body to the
    /// server URL followed by the method path; the answer is the JSON response body.
    /// </summary>
    public class MAClient : global::MAClient.IMAClient
    {
        private static int sTimeout = 20000;
        private static string errorStr = string.Empty;

        private readonly string url;
        private readonly string deviceId;
        private readonly string instanceId;
        private readonly string clientName;

        public MAClient(string url, string userId, string deviceId, string instanceId, string clientName, object owner)
        {
            this.url = url;
            this.deviceId = deviceId;
            this.instanceId = instanceId;
            this.clientName = clientName;
            UserID = userId;
            string content = EmbeddedTmeeMethod("/connect", TMEEClient.ConvertToJson(clientName, typeof(string)));
            Connected = content != null && TMEEClient.ConvertFromJson<bool>(content);
        }

        /// <summary>
        /// The timeout of each call, in milliseconds.
        /// </summary>
        public static int STimeout
        {
            get { return sTimeout; }
            set { sTimeout = value; }
        }

        /// <summary>
        /// The error of the last call that failed.
        /// </summary>
        public static string ErrorStr
        {
            get { return errorStr; }
        }

        public bool Connected { get; private set; }

        public string UserID { get; set; }

        public int EnterpriseIndex { get; set; }

        public string EnterpriseName { get; set; }

        /// <summary>
        /// Posts the JSON content to the method path and returns the response body, or null when
        /// the call fails.
        /// </summary>
        public string EmbeddedTmeeMethod(string method, string jsonContent)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + method);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                request.Timeout = STimeout;
                request.Headers["UserID"] = UserID ?? string.Empty;
                request.Headers["DeviceID"] = deviceId ?? string.Empty;
                request.Headers["InstanceID"] = instanceId ?? string.Empty;
                request.Headers["ClientName"] = clientName ?? string.Empty;
                request.Headers["EnterpriseIndex"] = EnterpriseIndex.ToString();
                byte[] body = Encoding.UTF8.GetBytes(jsonContent ?? string.Empty);
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                errorStr = ex.Message;
                return null;
            }
        }
    }
}
