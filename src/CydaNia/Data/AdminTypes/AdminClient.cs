using System;
using CydaNia.Client.Admin.Communications;

namespace CydaNia.Data.AdminTypes
{
    /// <summary>
    /// The administrator's calls to the PolicyServer, all through MC.EmbeddedTmeeMethod.
    /// </summary>
    public partial class AdminClient
    {
        private readonly string callerName;

        public AdminClient()
            : this(string.Empty)
        {
        }

        public AdminClient(string callerName)
        {
            this.callerName = callerName;
        }

        public MAClient MC { get; set; }

        public int EnterpriseIndex { get; set; }

        /// <summary>
        /// Sends the value as JSON to "/{path}" and reads the answer as T; default(T) when the
        /// call fails.
        /// </summary>
        private T Call<T>(string path, object value, Type type)
        {
            string content = MC.EmbeddedTmeeMethod(path, TMEEClient.ConvertToJson(value, type));
            return content == null ? default(T) : TMEEClient.ConvertFromJson<T>(content);
        }
    }
}
