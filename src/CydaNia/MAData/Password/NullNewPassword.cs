using CydaNia.Data.AdminTypes.Password;

namespace CydaNia.MAData.Password
{
    /// <summary>
    /// No password (or the domain password) for an enterprise's or group's users.
    /// </summary>
    public class NullNewPassword : IPassword
    {
        public NullNewPassword(int enterpriseIndex, int? groupIndex)
        {
            EnterpriseIndex = enterpriseIndex;
            GroupIndex = groupIndex;
        }

        public int EnterpriseIndex { get; private set; }

        public int? GroupIndex { get; private set; }
    }
}
