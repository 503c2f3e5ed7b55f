using System;
using MAClient;
using CydaNia.Client.Admin;
using CydaNia.Data.ClientTypes.Policy;
using CydaNia.Diagnostics;

namespace CydaNia.Client.Admin.Communications
{
    /// <summary>
    /// Provides specific policy administrative functionality.
    /// </summary>
    public class PolicyAdministrationClient
    {
        /// <summary>
        /// Every request goes through this client's EmbeddedTmeeMethod, which returns the response
        /// as a JSON string. Null content is treated as a failure.
        /// </summary>
        private readonly IMAClient _client;
        private readonly MAClientAdmin.AdminInfo _adminInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="PolicyAdministrationClient"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        /// <param name="adminInfo">The admin information.</param>
        public PolicyAdministrationClient(IMAClient client, MAClientAdmin.AdminInfo adminInfo)
        {
            _client = client;
            _adminInfo = adminInfo;
        }
        
        #region File Operations
        /// <summary>
        /// Starts the policy file upload.
        /// </summary>
        /// <param name="enterpriseIndex">Index of the enterprise.</param>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="policyIndex">Index of the policy.</param>
        /// <param name="valueIndex">Index of the value.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <returns>
        /// The index of the file transfer.
        /// </returns>
        public int StartPolicyFileUpload(int enterpriseIndex, int? groupIndex, PolicyIndex policyIndex, int valueIndex, string fileName, int fileSize)
        {
            try
            {
                // The policy index is sent as its integer value in the path. enterpriseIndex and
                // groupIndex are not sent by this call.
                string embeddedTmeeMethod = string.Format("/policy/{0}?action=startpolicyfileupload&valueindex={1}&filename={2}&filesize={3}", (int)policyIndex, valueIndex, Uri.EscapeDataString(fileName), fileSize);
                // The body is only the current UTC time as a JSON string. The operation itself is
                // chosen by the action query parameter.
                string content = _client.EmbeddedTmeeMethod(embeddedTmeeMethod, TMEEClient.ConvertToJson(DateTime.UtcNow.ToString(), typeof(string)));
                if (content != null)
                {
                    return TMEEClient.ConvertFromJson<int>(content);
                }
            }
            catch (Exception ex)
            {
                Logging.Post(CydaNia.Diagnostics.TraceCategory.Error, ex);
            }

            // -1 means the upload did not start: either the response was null or an exception was
            // logged. Callers must check for it before sending blocks.
            return -1;
        }

        /// <summary>
        /// Uploads the policy file block.
        /// </summary>
        /// <param name="enterpriseIndex">Index of the enterprise.</param>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="fileIndex">Index of the file.</param>
        /// <param name="blockStartIndex">Index of the block start.</param>
        /// <param name="fileBlockBuffer">The file block buffer.</param>
        /// <returns>
        /// A byte array.
        /// </returns>
        public byte[] UploadPolicyFileBlock(int enterpriseIndex, int? groupIndex, int fileIndex, int blockStartIndex, byte[] fileBlockBuffer)
        {
            try
            {
                // The policy path segment is always -1 here, because the file is identified by
                // fileIndex. A null groupIndex is sent as -1.
                string embeddedTmeeMethod = string.Format("/policy/{0}?action=uploadpolicyfileblock&groupindex={1}&fileindex={2}", -1, groupIndex ?? -1, fileIndex);
                // The block is sent as JSON, and the reply is decoded as a byte array.
                string content = _client.EmbeddedTmeeMethod(embeddedTmeeMethod, TMEEClient.ConvertToJson(fileBlockBuffer, typeof(byte[])));
                if (content != null)
                {
                    return TMEEClient.ConvertFromJson<byte[]>(content);
                }
            }
            catch (Exception ex)
            {
                Logging.Post(CydaNia.Diagnostics.TraceCategory.Error, ex);
            }

            // Null means the block failed, either because the response was null or because an
            // exception was logged.
            return null;
        }

        /// <summary>
        /// Completes the policy file upload.
        /// </summary>
        /// <param name="enterpriseIndex">Index of the enterprise.</param>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="fileIndex">Index of the file.</param>
        /// <returns>
        /// True if completed, false otherwise.
        /// </returns>
        public bool CompletePolicyFileUpload(int enterpriseIndex, int? groupIndex, int fileIndex)
        {
            try
            {
                string embeddedTmeeMethod = string.Format("/policy/{0}?action=completepolicyfileupload&groupindex={1}&fileindex={2}", -1, groupIndex ?? -1, fileIndex);
                string content = _client.EmbeddedTmeeMethod(embeddedTmeeMethod, TMEEClient.ConvertToJson(DateTime.UtcNow.ToString(), typeof(string)));
                if (content != null)
                {
                    return TMEEClient.ConvertFromJson<bool>(content);
                }
            }
            catch (Exception ex)
            {
                Logging.Post(CydaNia.Diagnostics.TraceCategory.Error, ex);
            }
            
            // False covers both a server answer of false and a transport or parse failure; callers
            // cannot tell them apart.
            return false;
        }

        /// <summary>
        /// Deletes the policy file.
        /// </summary>
        /// <param name="enterpriseIndex">Index of the enterprise.</param>
        /// <param name="groupIndex">Index of the group.</param>
        /// <param name="valueIndex">Index of the value.</param>
        /// <returns>
        /// True if deleted, false otherwise.
        /// </returns>
        public bool DeletePolicyFile(int enterpriseIndex, int? groupIndex, int valueIndex)
        {
            try
            {
                string embeddedTmeeMethod = string.Format("/policy/{0}?action=deletepolicyfile&groupindex={1}&valueindex={2}", -1, groupIndex ?? -1, valueIndex);
                string content = _client.EmbeddedTmeeMethod(embeddedTmeeMethod, TMEEClient.ConvertToJson(DateTime.UtcNow.ToString(), typeof(string)));
                if (content != null)
                {
                    return TMEEClient.ConvertFromJson<bool>(content);
                }
            }
            catch (Exception ex)
            {
                Logging.Post(CydaNia.Diagnostics.TraceCategory.Error, ex);
            }
            
            // As with completion, false also stands for any failure that was caught and logged.
            return false;
        }
        #endregion File Operations

        #region Response Parser
        /// <summary>
        /// Parses the data buffer response.
        /// </summary>
        /// <param name="responseBuffer">The response buffer.</param>
        /// <returns>
        /// A byte array.
        /// </returns>
        protected virtual byte[] ParseDataBufferResponse(byte[] responseBuffer)
        {
            // The buffer is decoded as UTF-16 text and then as Base64. A null buffer becomes ""
            // and decodes to an empty array.
            string response = ParseStringResponse(responseBuffer);

            byte[] result;
            try
            {
                result = Convert.FromBase64String(response);
            }
            catch (Exception ex)
            {
                Logging.Post(CydaNia.Diagnostics.TraceCategory.Catch, ex);
                // Text that is not valid Base64 yields an empty array rather than an exception.
                result = new byte[0];
            }
            
            return result;
        }

        /// <summary>
        /// Parses the integer response.
        /// </summary>
        /// <param name="responseBuffer">The response buffer.</param>
        protected virtual int ParseIntegerResponse(byte[] responseBuffer)
        {
            // int.Parse throws on empty or non-numeric text, including when the buffer is null.
            return int.Parse(ParseStringResponse(responseBuffer));
        }

        /// <summary>
        /// Parses the boolean response.
        /// </summary>
        /// <param name="responseBuffer">The response buffer.</param>
        /// <returns>
        /// The parsed boolean value.
        /// </returns>
        protected virtual bool ParseBooleanResponse(byte[] responseBuffer)
        {
            // bool.Parse accepts "True" or "False" in any case and throws on anything else,
            // including empty text.
            return bool.Parse(ParseStringResponse(responseBuffer));
        }

        private string ParseStringResponse(byte[] responseBuffer)
        {
            if (responseBuffer != null)
            {
                // Encoding.Unicode is UTF-16 little-endian with two bytes per character. For
                // example, bytes 0x31 0x00 decode to "1".
                return System.Text.Encoding.Unicode.GetString(responseBuffer);
            }
            return string.Empty;
        }
        #endregion Response Parser
    }
}
