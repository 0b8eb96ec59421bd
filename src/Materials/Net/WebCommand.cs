using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using alleBex.Materials.Revit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace alleBex.Materials.Net
{
    /// <summary>
    /// The materials service's design sync, over HTTP with JSON: the service's address is the add-in's setting
    /// MaterialsServiceUrl, followed by the user's ForesiteApi path. A call that fails gives null, 0 or false.
    /// </summary>
    internal static class WebCommand
    {
        /// <summary>The values that the project <paramref name="projectId"/> knows of each of <paramref name="categories"/>.</summary>
        internal static Dictionary<string, HashSet<string>> MaterialDesignSyncGetValues(int projectId, string[] categories) =>
            Send(client => JsonConvert.DeserializeObject<Dictionary<string, HashSet<string>>>(
                client.DownloadString(Address(UserSettingsData.Load(), "designsync/values?projectId=" + projectId + "&categories=" + Uri.EscapeDataString(string.Join(",", categories))))));

        /// <summary>Opens a sync of the project's design elements; its id, 0 when the service opened none.</summary>
        internal static int MaterialDesignSyncStart(int projectId, string syncKey) =>
            Send(client => JObject.Parse(Post(client, Address(UserSettingsData.Load(), "designsync/start"), new { projectId, workstationName = syncKey }))["designSyncId"].Value<int>());

        /// <summary>Sends one batch of design elements of an open sync, with the user's credentials.</summary>
        internal static bool MaterialDesignSyncPost(DesignSyncUploadData data)
        {
            UserSettingsData settings = UserSettingsData.Load();
            data.emailAddress = settings.UserName;
            data.password = settings.Password;
            return Send(client => Post(client, Address(settings, "designsync/" + data.designSyncId + "/elements"), data) != null);
        }

        /// <summary>Closes the sync <paramref name="syncId"/>, whose batches are all sent.</summary>
        internal static bool MaterialDesignSyncComplete(int syncId, int projectId, string syncKey) =>
            Send(client => Post(client, Address(UserSettingsData.Load(), "designsync/" + syncId + "/complete"), new { projectId, workstationName = syncKey }) != null);

        private static string Address(UserSettingsData settings, string path) => Utility.ReadSetting("MaterialsServiceUrl") + settings.ForesiteApi + path;

        private static string Post(WebClient client, string address, object body)
        {
            client.Headers[HttpRequestHeader.ContentType] = "application/json";
            return client.UploadString(address, JsonConvert.SerializeObject(body));
        }

        /// <summary>The result of <paramref name="call"/>; the default of <typeparamref name="T"/> when the service can't be reached or refuses.</summary>
        private static T Send<T>(Func<WebClient, T> call)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8, Proxy = null })
                {
                    return call(client);
                }
            }
            catch (WebException)
            {
                return default(T);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }
    }
}
