namespace MAClient.VELNENORClient
{
    /// <summary>
    /// The server's answer for one user of a bulk call: ResponseCode 0, or the PSException value
    /// that says why the user was not taken (then also in PSException).
    /// </summary>
    public class UserShort
    {
        public string UserID { get; set; }
        public int ResponseCode { get; set; }
        public int PSException { get; set; }
    }
}
