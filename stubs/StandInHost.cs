// Stand-in for the host application and, behind its "startbwtest" connect, the ingest server's
// llnw login. Neither can be had here: this plays their part so that the add-in's code runs.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Linq;
using SplitMediaLabs.Xsplit.AddinFramework;

namespace HostStandIn
{
    public class StandInHost : IAddinHost
    {
        private readonly string mediaLibVersion;
        private readonly string user;
        private readonly string password;
        private string nonce;

        // user and password are the ingest account that the older llnw login checks against.
        public StandInHost(string mediaLibVersion, string user, string password)
        {
            this.mediaLibVersion = mediaLibVersion;
            this.user = user;
            this.password = password;
            LocalizationPath = AppDomain.CurrentDomain.BaseDirectory;
        }

        public string LocalizationPath { get; set; }

        public string GetProperty(string name)
        {
            return name == "medialibversion" ? mediaLibVersion : null;
        }

        // "startbwtest" connects to the channel's PreferredRtmpUrl and hands the ingest's answer to
        // the callback before it returns; "stopbwtest" then has no connection left to end.
        public object CallFunction2(string name, params object[] args)
        {
            if (name != "startbwtest")
            {
                return null;
            }
            Uri url = new Uri(((StartStreamArgs)args[0]).Channel.PreferredRtmpUrl);
            ((Action<string>)args[1])(Connect(url));
            return true;
        }

        private string Connect(Uri url)
        {
            NameValueCollection query = HttpUtility.ParseQueryString(url.Query);
            string reject = "[ AccessManager.Reject ] : [ authmod=llnw ] : ";
            if (query["authmod"] != "llnw")
            {
                reject = "[ AccessManager.Reject ] : [ code=403 need auth; authmod=llnw ] : ";
            }
            else if (query["response"] == null)
            {
                byte[] bytes = new byte[8];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(bytes);
                }
                nonce = string.Concat(bytes.Select(b => b.ToString("x2")));
                reject += "?reason=needauth&user=" + query["user"] + "&nonce=" + nonce;
            }
            else if (query["user"] == user && query["nonce"] == nonce && query["response"] == Md5(Md5(user + ":live:" + password) + ':' + nonce
                + ':' + query["nc"] + ':' + query["cnonce"] + ":auth:" + Md5("publish:" + url.AbsolutePath)))
            {
                return Status("NetConnection.Connect.Success", "Connection succeeded.");
            }
            else
            {
                reject += "?reason=authfailed";
            }
            return Status("NetConnection.Connect.Rejected", reject);
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        // The RTMP onStatus command as the host passes it on: a status object (type 3) whose
        // string members (type 2) carry the code and description.
        private static string Status(string code, string description)
        {
            return new XElement("invoke", new XAttribute("name", "onStatus"),
                new XElement("value", new XAttribute("type", 3),
                    new XElement("value", new XAttribute("name", "code"), new XAttribute("type", 2), new XAttribute("value", code)),
                    new XElement("value", new XAttribute("name", "description"), new XAttribute("type", 2), new XAttribute("value", description)))).ToString();
        }
    }
}
