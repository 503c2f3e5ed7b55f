using System.Security.Cryptography.X509Certificates;
using CydaNia.Data.AdminTypes.Password;

namespace CydaNia.MAData.Password
{
    /// <summary>
    /// A smart-card password: the certificate read from the card.
    /// </summary>
    public class CacCardNewPassword : IPassword
    {
        public CacCardNewPassword(int enterpriseIndex, int? groupIndex, X509Certificate certificate)
        {
            EnterpriseIndex = enterpriseIndex;
            GroupIndex = groupIndex;
            Certificate = certificate;
        }

        public int EnterpriseIndex { get; private set; }

        public int? GroupIndex { get; private set; }

        public X509Certificate Certificate { get; private set; }
    }
}
