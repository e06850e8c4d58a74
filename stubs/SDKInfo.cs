// A plain stand-in for the SDK key settings, not the real ones: a key comes from the environment
// variable SDK_KEY_ and the SDK's name in upper case (SDK_KEY_HUQ for "huq").
using System;

namespace GBNAPI
{
    public static class SDKInfo
    {
        /// null when the variable is unset.
        public static string GetKey(string sdk) => Environment.GetEnvironmentVariable("SDK_KEY_" + sdk.ToUpperInvariant());
    }
}
