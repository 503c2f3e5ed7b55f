using CydaNia.Data.ClientTypes.Communications;

namespace CydaNia.Data.ClientTypes
{
    public static class PolicyServerSharedResourceResolver
    {
        /// <summary>
        /// The text of a response code (ServerSharedResources, "PolicyServerResponseCodeValue_Name").
        /// </summary>
        public static string GetPolicyServerResponseString(PolicyServerResponseCodeValue code)
        {
            return MaFormat.FormatEnum(ServerSharedResources.ResourceManager, code);
        }
    }
}
