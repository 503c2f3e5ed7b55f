namespace CydaNia.Diagnostics
{
    public enum TraceMessage
    {
        CommonFunctionStarted,
        StartingConnection,
        PolicyServerPassMismatch,
        CloseForm,
        ConnectingToServer,
        UnableToConnectToServer,
        Connected,
        AboutBoxErrors
    }
}
