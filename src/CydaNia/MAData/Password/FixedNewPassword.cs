using CydaNia.Data.AdminTypes.Password;

namespace CydaNia.MAData.Password
{
    /// <summary>
    /// A fixed password, and whether it must be changed at next logon.
    /// </summary>
    public class FixedNewPassword : IPassword
    {
        public FixedNewPassword(int enterpriseIndex, int? groupIndex, string password, bool mustChangeAtNextLogon)
        {
            EnterpriseIndex = enterpriseIndex;
            GroupIndex = groupIndex;
            Password = password;
            MustChangeAtNextLogon = mustChangeAtNextLogon;
        }

        public int EnterpriseIndex { get; private set; }

        public int? GroupIndex { get; private set; }

        public string Password { get; private set; }

        public bool MustChangeAtNextLogon { get; private set; }
    }
}
