// Stand-in for the PolicyServer (see Program.cs): administrator login, lock-out, users and the
// licence, which always refuses (it has no days left and no unlock code is taken).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using CydaNia.Data.AdminTypes;
using CydaNia.Data.AdminTypes.License;
using MAClient.VELNENORClient;

namespace PolicyServer
{
    public partial class Server
    {
        /// <summary>Wrong passwords in a row after which an administrator is locked out.</summary>
        public const int LockOutLimit = 3;

        /// <summary>The user type of an administrator.</summary>
        public const int AdminUserType = 1;

        /// <summary>Wrong passwords in a row, by user ID.</summary>
        public Dictionary<string, int> Failures = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The enterprise's licence: its type and when it ran out (when the server started).</summary>
        public PrLicenseType LicenseType = PrLicenseType.Trial;
        public DateTime LicenseExpires = DateTime.Now;

        /// <summary>Every unlock code sent, each refused.</summary>
        public List<string> UnlockCodes = new List<string>();

        /// <summary>
        /// Logs an administrator in: the private key on the right password, else null. The device
        /// is known by its name from then on, whatever the answer.
        /// </summary>
        [Action("admin/install")]
        private object Install(Request request)
        {
            Dictionary<string, string> values = request.BodyAs<Dictionary<string, string>>();
            Devices[values["DeviceID"]] = values["DeviceName"];
            Admin admin;
            if (!Admins.TryGetValue(values["UserID"], out admin) || IsLockedOut(admin.UserID)
                || !string.Equals(values["EnterpriseName"], EnterpriseName, StringComparison.OrdinalIgnoreCase))
                return null;
            if (values["Password"] != admin.Password)
            {
                int failures;
                Failures.TryGetValue(admin.UserID, out failures);
                Failures[admin.UserID] = failures + 1;
                return null;
            }
            Failures.Remove(admin.UserID);
            byte[] privateKey = new byte[32];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                random.GetBytes(privateKey);
            return new AdminClient.InstallAnswer { PrivateKey = privateKey, EnterpriseIndex = EnterpriseIndex };
        }

        [Action("admin/lockedout")]
        private object LockedOut(Request request)
        {
            return IsLockedOut(request.BodyAs<string>());
        }

        private bool IsLockedOut(string userId)
        {
            int failures;
            return Failures.TryGetValue(userId, out failures) && failures >= LockOutLimit;
        }

        /// <summary>
        /// The administrator's password, RSA (PKCS#1 v1.5) encrypted with the certificate of the
        /// administrator's card; null for an administrator without one.
        /// </summary>
        [Action("admin/encryptedpassword")]
        private object EncryptedPassword(Request request)
        {
            Admin admin;
            if (!Admins.TryGetValue(request.BodyAs<string>(), out admin) || admin.Certificate == null)
                return null;
            using (RSA key = new X509Certificate2(admin.Certificate).GetRSAPublicKey())
                return key.Encrypt(Encoding.ASCII.GetBytes(admin.Password), RSAEncryptionPadding.Pkcs1);
        }

        [Action("user/get")]
        private object GetUser(Request request)
        {
            List<User> users = new List<User>();
            Admin admin;
            User user;
            if (Admins.TryGetValue(request.BodyAs<string>(), out admin))
                users.Add(new User { UserID = admin.UserID, EnterpriseIndex = EnterpriseIndex, UserType = AdminUserType });
            else if (Users.TryGetValue(request.BodyAs<string>(), out user))
                users.Add(user);
            return users;
        }

        [Action("license")]
        private object License(Request request)
        {
            if (request.BodyAs<int>() != EnterpriseIndex)
                return null;
            return new LicenseInfo { DayLeft = Math.Max(0, (LicenseExpires - DateTime.Now).Days), LicenseType = (int)LicenseType };
        }

        [Action("license/unlock")]
        private object Unlock(Request request)
        {
            UnlockCodes.Add(request.BodyAs<string>());
            return false;
        }
    }
}
