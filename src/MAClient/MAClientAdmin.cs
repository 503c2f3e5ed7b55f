namespace MAClient
{
    public class MAClientAdmin
    {
        /// <summary>
        /// The administrator a client acts for.
        /// </summary>
        public class AdminInfo
        {
        }
    }
}
