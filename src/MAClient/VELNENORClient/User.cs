namespace MAClient.VELNENORClient
{
    /// <summary>
    /// A user of the enterprise, as the PolicyServer holds it.
    /// </summary>
    public class User
    {
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmployeeID { get; set; }
        public string EmailAddress { get; set; }
        public string DirectoryObjectID { get; set; }
        public string DistinguishedName { get; set; }
        public string NetBIOSName { get; set; }
        public string DomainName { get; set; }
        public int EnterpriseIndex { get; set; }
        public int GroupIndex { get; set; }
        /// <summary>The server's user type number.</summary>
        public int UserType { get; set; }
    }
}
