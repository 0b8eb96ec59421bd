using System.IO;

namespace alleBex.Properties
{
    /// <summary>The data files embedded in the add-in.</summary>
    internal static class Resources
    {
        /// <summary>The notification data that the add-in ships with.</summary>
        internal static byte[] eveNotificationData
        {
            get
            {
                using (Stream stream = ResourceLoader.GetEmbededResource("alleBex.Resources.eveNotificationData.json"))
                using (var buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    return buffer.ToArray();
                }
            }
        }
    }
}
