namespace CydaNia.Data.AdminTypes.User
{
    public static class UserIdentity
    {
        /// <summary>
        /// Splits "user@domain" or "DOMAIN\user" into user name and domain; an id with neither
        /// gives the whole id and an empty domain.
        /// </summary>
        public static void SplitUserIdDomain(string userId, out string userName, out string domain)
        {
            int at = userId.LastIndexOf('@');
            int backslash = userId.IndexOf('\\');
            if (at >= 0)
            {
                userName = userId.Substring(0, at);
                domain = userId.Substring(at + 1);
            }
            else if (backslash >= 0)
            {
                userName = userId.Substring(backslash + 1);
                domain = userId.Substring(0, backslash);
            }
            else
            {
                userName = userId;
                domain = string.Empty;
            }
        }
    }
}
