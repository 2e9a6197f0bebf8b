// Stand-in for the host application's add-in framework: what the host hands an add-in and the
// helpers it offers, with only the members that the add-in calls. The host itself is not here.
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using SplitMediaLabs.StreamingSdk;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
    public interface IAddinHost
    {
        string LocalizationPath { get; }

        string GetProperty(string name);

        object CallFunction2(string name, params object[] args);
    }

    public class ChannelPropsArgs
    {
        public IAddinHost AddinHost { get; set; }
        public Channel Channel { get; set; }
        public Dictionary<string, int> IntegerProperties { get; } = new Dictionary<string, int>();

        public int GetIntegerProperty(string name)
        {
            int value;
            IntegerProperties.TryGetValue(name, out value);
            return value;
        }
    }

    public class StartStreamArgs
    {
        public Channel Channel { get; set; }
    }

    public static class Utils
    {
        public static XmlDocument LoadExtraPropsXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(string.IsNullOrEmpty(xml) ? "<extra><params /></extra>" : xml);
            return doc;
        }

        public static string GetXmlValueDef(XmlNode node, string name, string defaultValue)
        {
            XmlAttribute attribute = node == null ? null : node.Attributes[name];
            return attribute == null ? defaultValue : attribute.Value;
        }

        public static void SetAttribute(XmlDocument doc, XmlNode node, string name, string value)
        {
            if (value == null)
            {
                ((XmlElement)node).RemoveAttribute(name);
            }
            else
            {
                ((XmlElement)node).SetAttribute(name, value);
            }
        }

        // Pumps the message loop; true would mean the host is shutting down, which it never is here.
        public static bool DoEvents()
        {
            Application.DoEvents();
            return false;
        }
    }
}
