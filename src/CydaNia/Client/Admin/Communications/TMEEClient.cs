/*
 * Turns values into JSON text and back with DataContractJsonSerializer, passing UTF-8 bytes
 * through a memory stream both ways. AdminClient's calls use it to send requests and read answers.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace CydaNia.Client.Admin.Communications
{
    /// <summary>
    /// The JSON form of the values sent to and from the PolicyServer.
    /// </summary>
    public static class TMEEClient
    {
        /// <summary>
        /// The serializer follows the given type's contract, so value must be assignable to that
        /// type.
        /// </summary>
        public static string ConvertToJson(object value, Type type)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new DataContractJsonSerializer(type).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T ConvertFromJson<T>(string json)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
        }
    }
}
