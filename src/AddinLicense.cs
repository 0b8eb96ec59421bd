using System;
using System.Net;
using Newtonsoft.Json.Linq;

namespace alleBex
{
    /// <summary>
    /// The add-in's licence, which the licence server confirms (the add-in's setting LicenseServerUrl): the licence
    /// is valid only when the server answers that it is.
    /// </summary>
    internal static class AddinLicense
    {
        /// <summary>Whether the licence server confirms the licence of this user on this machine; false when it refuses or can't be reached.</summary>
        internal static bool IsValid()
        {
            string server = Utility.ReadSetting("LicenseServerUrl");
            if (string.IsNullOrEmpty(server))
            {
                return false;
            }
            try
            {
                using (var client = new WebClient { Proxy = null })
                {
                    string answer = client.DownloadString(server + "license?product=alleBex.Materials&user=" + Uri.EscapeDataString(Environment.UserName) + "&machine=" + Uri.EscapeDataString(Environment.MachineName));
                    return JObject.Parse(answer)["valid"]?.Value<bool>() == true;
                }
            }
            catch (Exception e) when (e is WebException || e is Newtonsoft.Json.JsonException)
            {
                return false;
            }
        }

        /// <summary>The message of a licence that is not valid; {0} is what the user can do.</summary>
        internal static string GetInvalidLicenseMessage() => "The alleBex Materials licence could not be confirmed. {0}";
    }
}
