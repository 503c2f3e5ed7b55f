namespace MAClient
{
    /// <summary>
    /// A connection to the PolicyServer.
    /// </summary>
    public interface IMAClient
    {
        /// <summary>
        /// Posts the JSON content to the method path; the response body, or null on failure.
        /// </summary>
        string EmbeddedTmeeMethod(string method, string jsonContent);
    }
}
