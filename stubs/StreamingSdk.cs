// Stand-in for the host application's streaming SDK: the channel and the stream authenticators'
// base classes, with only the members that the add-in calls. The host itself is not here.
using System.Collections.Generic;
using System.Xml;
using SplitMediaLabs.Xsplit.AddinFramework;

namespace SplitMediaLabs.StreamingSdk
{
    public class Channel
    {
        private readonly Dictionary<string, string> rtmpConfig = new Dictionary<string, string>();

        public string ExtraPropsXml { get; set; }
        public string RtmpUrl { get; set; }
        public string PreferredRtmpUrl { get; set; }
        public string StreamName { get; set; }
        public string StreamChannel { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string BufferTime { get; set; }
        public string MaxBitrate { get; set; }
        public string BufferSize { get; set; }
        public string Link { get; set; }
        public string ServiceName { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }

        public void SetRtmpConfig(string key, string value)
        {
            rtmpConfig[key] = value;
        }

        public string GetRtmpConfig(string key)
        {
            string value;
            rtmpConfig.TryGetValue(key, out value);
            return value;
        }
    }

    public class OAuth
    {
        public Channel Channel { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string StreamChannel { get; set; }
        public string ShareLink { get; set; }

        // The service's config XML, which the host hands to the authenticator.
        public string ConfigXml { get; set; }

        public virtual bool CheckRtmp()
        {
            return false;
        }

        public virtual bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            rtmpUrl = streamName = null;
            return false;
        }

        public virtual Dictionary<string, string> GetChannels()
        {
            return new Dictionary<string, string>();
        }

        public string GetConfig(string xpath, string attribute, string defaultValue)
        {
            XmlDocument config = new XmlDocument();
            if (!string.IsNullOrEmpty(ConfigXml))
            {
                config.LoadXml(ConfigXml);
            }
            return Utils.GetXmlValueDef(config.SelectSingleNode(xpath), attribute, defaultValue);
        }
    }

    public class StreamAuth : OAuth
    {
    }
}
