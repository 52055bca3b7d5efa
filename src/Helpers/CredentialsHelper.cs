using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api.TorlaTro.Helpers
{
    /// <summary>
    /// The credentials that the plug-in's order changes are submitted with, as the front hands
    /// them out.
    /// </summary>
    public static class CredentialsHelper
    {
        public static ICredentials GetCredentials()
        {
            return PluginContext.Operations.GetCredentials();
        }
    }
}
