using System.Collections.Generic;
using CydaNia.Data.AdminTypes.License;

namespace CydaNia.Data.AdminTypes
{
    public partial class AdminClient
    {
        /// <summary>
        /// The server's answer to a login: the administrator's private key and enterprise, or null.
        /// </summary>
        public class InstallAnswer
        {
            public byte[] PrivateKey { get; set; }
            public int EnterpriseIndex { get; set; }
        }

        /// <summary>
        /// Logs the administrator in with the device's install parameters; gives the private key
        /// and takes the enterprise index, or gives null when the server refuses.
        /// </summary>
        public byte[] InstallPolicyServerSoftware(string userId, string password, Dictionary<string, string> installParams)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(installParams);
            values["UserID"] = userId;
            values["Password"] = password;
            InstallAnswer answer = Call<InstallAnswer>("/admin?action=install", values, typeof(Dictionary<string, string>));
            if (answer == null)
                return null;
            EnterpriseIndex = answer.EnterpriseIndex;
            return answer.PrivateKey;
        }

        public List<global::MAClient.VELNENORClient.User> GetUser(string userId)
        {
            return Call<List<global::MAClient.VELNENORClient.User>>("/user?action=get", userId, typeof(string));
        }

        public bool IsAdminUserLockedOut(string userId)
        {
            return Call<bool>("/admin?action=lockedout", userId, typeof(string));
        }

        public LicenseInfo GetEnterpriseLicenseInfo(int enterpriseIndex)
        {
            return Call<LicenseInfo>("/license", enterpriseIndex, typeof(int));
        }

        /// <summary>
        /// True when the server takes the unlock code.
        /// </summary>
        public bool SubmitUnlockCode(string unlockCode)
        {
            return Call<bool>("/license?action=unlock", unlockCode, typeof(string));
        }

        /// <summary>
        /// The administrator's password encrypted with the certificate on the administrator's card.
        /// </summary>
        public byte[] GetAdminPasswordEncryptedWithPublicCert(string userId)
        {
            return Call<byte[]>("/admin?action=encryptedpassword", userId, typeof(string));
        }
    }
}
