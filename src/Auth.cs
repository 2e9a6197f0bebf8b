/*
 * Logs a streaming channel in and builds the link viewers use to watch it. CheckRtmp reads the
 * push URL from the channel's extra properties. With a media library at or above the checked
 * versions, it hands the username and password to the RTMP layer. Otherwise it runs a legacy login
 * of up to three bandwidth-test connections. Each connection blocks in startBwTest until
 * OnRtmpCmdRecv, fed RTMP status messages as XML, sets a shared event and the flags that choose
 * the next round. GetRtmp calls CheckRtmp and, on success, fills a configured link template. The
 * extension methods find "value" elements in those messages by attribute filters.
 */
using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections.Generic;

using SplitMediaLabs.Xsplit.AddinFramework;
using SplitMediaLabs.StreamingSdk;

using System.Security.Cryptography;
using System.Linq;

namespace LimelightNetworks
{
    class Auth : StreamAuth
    {
        #region Constructor

        public Auth(IAddinHost Host)
        {
            this.host = Host;
        }
        #endregion

        #region Private Variables
        IAddinHost host;
        bool llAuthFailed;
        bool llDoSecondAuth;
        bool llDoThirdAuth;
        string llNonce;
        string llShortname;
        string llSubaccount;
        /// <summary>
        /// Event that OnRtmpCmdRecv sets to end the wait in startBwTest. It is created and disposed
        /// for each connection attempt and is null between attempts.
        /// </summary>
        ManualResetEventSlim llmre;
        /// <summary>
        /// True while the host reports a running bandwidth test; stopBwTest clears it, and the wait
        /// loop ends when it is false.
        /// </summary>
        bool llIsBwtStarted;
        string llStreamName;
        string llRtmpUrl;
        #endregion

        #region Override Functions

        public override bool CheckRtmp()
        {
            bool ret = false;

            XmlNode node = Utils.LoadExtraPropsXml(Channel.ExtraPropsXml).SelectSingleNode("extra/params");

            Channel.RtmpUrl = llRtmpUrl = SplitMediaLabs.Xsplit.AddinFramework.Utils.GetXmlValueDef(node, "pushFmsUrl", "").Trim();

            if (string.IsNullOrEmpty(Channel.StreamName))
            {
                Channel.StreamName = Channel.StreamChannel;
            }

            llStreamName = Channel.StreamName;

            // The Version constructor throws if the host property is not a dotted version string.
            Version mediaver = new Version(this.host.GetProperty("medialibversion"));

            if(mediaver >= new Version("2.0.2116.1203") || mediaver >= new Version("2.0.2104.1202"))
            {
                // On these libraries the credentials go straight into the RTMP config, and the
                // method returns true without contacting the server here.
                Channel.SetRtmpConfig("rtmp_user", Channel.Username);
                Channel.SetRtmpConfig("rtmp_pwd", Channel.Password);
                ret = true;
            }
            else //legacy auth
            {
                // Legacy login runs in up to three rounds; each connect attempt sets flags in
                // OnRtmpCmdRecv that decide whether the next round runs. They start cleared, so a
                // login never acts on an earlier login's answers.
                llAuthFailed = llDoSecondAuth = llDoThirdAuth = false;
                llNonce = null;
                llStartAuth();

                if(llDoSecondAuth)
                {
                    llSecondAuth();
                }

                // ret becomes true only when the third round runs and no rejection in it marked
                // failure.
                if (llDoThirdAuth)
                {
                    llThirdAuth(llNonce);
                    ret = !llAuthFailed;
                }
            }
            return ret;
        }

        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            // The out values come from the fields CheckRtmp set, even when it returns false.
            bool ret = CheckRtmp();

            streamName = llStreamName;
            rtmpUrl = llRtmpUrl;

            if (ret)
            {
                int bufferTime;
                // A non-numeric buffer time becomes 0 because TryParse leaves bufferTime at zero.
                int.TryParse(Channel.BufferTime, out bufferTime);
                Channel.BufferTime = bufferTime.ToString();
                string configUrl = GetConfig("config/link", "url", "http://demo.streaming.example/VHJavaMediaSDK3/view.html");

                StringBuilder rawUrl = new StringBuilder();
                rawUrl.Append(configUrl);
                // The template's parameters are joined with '&' if the configured URL already has
                // a query, else with '?'. For example, "view.html" becomes
                // "view.html?id=%streamName%&...".
                rawUrl.Append((configUrl.Contains('?') ? '&' : '?') + GetConfig("config/link", "params", "id=%streamName%&url=%rtmpUrl%&buffer=%bufferTime%"));
                // The stream name and the RTMP URL are URL-encoded, so that characters such as
                // ' ', '&', ':' and '/' do not break the link's query.
                rawUrl.Replace("%streamName%", HttpUtility.UrlEncode(streamName));
                rawUrl.Replace("%rtmpUrl%", HttpUtility.UrlEncode(rtmpUrl));

                // When both sizes parse to positive numbers, buffer time is derived as buffer size
                // over max bitrate, rounded to one decimal. For example, "4000k" and "3000k" give
                // 1.333…, which becomes 1.3, formatted with the current culture.
                if (!string.IsNullOrEmpty(Channel.MaxBitrate) && !string.IsNullOrEmpty(Channel.BufferSize))
                {
                    decimal vBufferSize;
                    decimal vMaxRate;
                    decimal.TryParse(Channel.BufferSize.Replace("k", ""), out vBufferSize);
                    decimal.TryParse(Channel.MaxBitrate.Replace("k", ""), out vMaxRate);

                    if (vBufferSize > 0 && vMaxRate > 0)
                    {
                        Channel.BufferTime = Convert.ToString(Math.Round((vBufferSize / vMaxRate), 1));
                    }
                }

                rawUrl.Replace("%bufferTime%", Channel.BufferTime);
                this.ShareLink = Channel.Link = rawUrl.ToString();

                Channel.SetRtmpConfig("rtmp_args", "inline");
            }

            return ret;
        }

        public override Dictionary<string, string> GetChannels()
        {
            Dictionary<string, string> channels = base.GetChannels();

            if (Channel != null && !string.IsNullOrEmpty(Channel.StreamName))
            {
                // The stream name is both key and value; Dictionary.Add throws if the base list
                // already holds that name.
                channels.Add(Channel.StreamName, Channel.StreamName);
            }

            return channels;
        }

        #endregion

        #region Legacy Auth Procedure Functions

        private void llStartAuth()
        {
            string url = Channel.RtmpUrl;
            int start = url.IndexOf("/", url.IndexOf("://") + 4);
            int end = url.IndexOf("?", start + 1);
            int subaccountSeparator = -1;
            llShortname = url.Substring(start + 1, (end > -1 ? end : url.Length) - start - 1);
            // subaccountSeparator is never set, so the subaccount here is always "_definst_".
            llSubaccount = subaccountSeparator > -1 ? url.Substring(subaccountSeparator + 1) : "_definst_";

            UriBuilder ub = new UriBuilder(url);
            ub.Path += subaccountSeparator == -1 ? (end == url.Length - 1 ? llSubaccount : '/' + llSubaccount) : "";
            ub.Query = "";

            Channel.PreferredRtmpUrl = ub.ToString();
            startBwTest(Channel);
        }

        private void llSecondAuth()
        {
            // Round two repeats the connection with the user name, so the server can answer with a
            // nonce.
            Channel.PreferredRtmpUrl += "?authmod=llnw&user=" + Channel.Username;
            startBwTest(Channel);
        }

        private void llThirdAuth(string nonce)
        {
            byte[] cnonceBytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(cnonceBytes);
            }
            // The client nonce is four random bytes as eight hex digits; nc is always "00000001".
            string cnonce = BitConverter.ToUInt32(cnonceBytes, 0).ToString("x8");
            string nc = 1.ToString("x8");
            string parta = Channel.Username + ":live:" + Channel.Password; /////// auth + realm
            string partb = "publish:/" + llShortname + '/' + llSubaccount; ////// auth type + shortname + subaccount

            //md5(md5(A1) ":" nonce ":" nc ":" cnonce ":auth:" md5(A2))
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                // Hashes the UTF-8 bytes and returns 32 lowercase hex characters with
                // BitConverter's dashes removed.
                Func<string, string> md5Func = (s) => BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLower();
                string response = md5Func(md5Func(parta) + ':' + nonce + ':' + nc + ':' + cnonce + ":auth:" + md5Func(partb));
                // The digest values are joined with '&' because round two already added a query to
                // the URL.
                Channel.PreferredRtmpUrl += "&nonce=" + nonce + "&nc=" + nc + "&cnonce=" + cnonce + "&response=" + response;
            }

            startBwTest(Channel);
        }

        /// <summary>
        /// Runs one blocking connection attempt through the host's bandwidth test, and gets its
        /// answer from the flags OnRtmpCmdRecv sets.
        /// </summary>
        private void startBwTest(Channel channel)
        {
            if (llmre != null)
            {
                llmre.Dispose();
            }

            try
            {
                llmre = new ManualResetEventSlim(false);
                llIsBwtStarted = (bool)host.CallFunction2("startbwtest", new StartStreamArgs() { Channel = channel }, new Action<string>(OnRtmpCmdRecv));

                while (!llmre.Wait(200) && !Utils.DoEvents() && llIsBwtStarted) ;

                stopBwTest();
            }
            finally
            {
                llmre.Dispose();
                llmre = null;
            }
        }

        private void stopBwTest()
        {
            if (llIsBwtStarted)
            {
                host.CallFunction2("stopbwtest");
                llIsBwtStarted = false;
            }
        }

        /// <summary>
        /// Handles only status messages (type 3) that carry a code. A rejection asking for authmod
        /// triggers round two. A needauth rejection with a nonce triggers round three. A rejection
        /// with any other description marks failure. Success only releases the wait. Other
        /// messages, including a 403 without authmod, leave the event unset, so the wait continues.
        /// </summary>
        private void OnRtmpCmdRecv(string cmd)
        {
            XElement el;
            XAttribute attr;

            if (XDocument.Parse(cmd).TryGetRtmpCmdNode(out el, "type=3") && el.TryGetRtmpCmdValue(out attr, "name=code")) //// status event
            {
                string value = attr.Value;

                if (value == "NetConnection.Connect.Rejected") //rejected event
                {
                    if (el.TryGetRtmpCmdValue(out attr, "name=description"))
                    {
                        value = attr.Value;

                        if (value.Contains("code=403 need auth"))
                        {
                            if (value.Contains("authmod"))
                            {
                                llDoSecondAuth = true;
                                llmre.Set();
                                return;
                            }
                        }
                        else if (value.Contains("?reason=needauth"))
                        {
                            if (value.Contains("&nonce="))
                            {
                                // The nonce is everything after "&nonce="; the 7 skips that
                                // marker. For "...?reason=needauth&user=u&nonce=abc" it is "abc".
                                llNonce = value.Substring(value.IndexOf("&nonce=") + 7);
                                llDoThirdAuth = true;
                                llmre.Set();
                                return;
                            }
                        }
                        else
                        {
                            llAuthFailed = true;
                            llmre.Set();
                            return;
                        }
                    }
                }
                else if (value == "NetConnection.Connect.Success")
                {
                    llmre.Set();
                }
            }
        }
        #endregion
    }

    internal static class Extensions
    {
        /// <summary>
        /// Returns true whenever a matching element is found, even if it has no "value" attribute;
        /// attribute is then null.
        /// </summary>
        public static bool TryGetRtmpCmdValue(this XContainer root, out XAttribute attribute, params string[] attFilters)
        {
            attribute = null;
            XElement result;

            bool succ = root.TryGetRtmpCmdNode(out result, attFilters);

            if (succ)
            {
                attribute = result.Attribute("value");
            }

            return succ;
        }

        /// <summary>
        /// With no filters, returns the first descendant. Otherwise it returns the last element
        /// named "value" whose attributes match every "name=value" filter, compared
        /// case-insensitively, so "name=code" matches &lt;value name="Code" .../&gt;.
        /// </summary>
        public static bool TryGetRtmpCmdNode(this XContainer root, out XElement node, params string[] attFilters)
        {
            node = null;
            IEnumerable<XElement> els = root.Descendants();

            if (els == null)
            {
                return false;
            }

            if (attFilters.Length == 0)
            {
                node = els.FirstOrDefault();
            }
            else
            {
                try
                {
                    node = els.LastOrDefault(e =>
                    {
                        bool r = e.Name.LocalName.Equals("value", StringComparison.InvariantCultureIgnoreCase);

                        if (r)
                        {
                            foreach (var filter in attFilters)
                            {
                                // Splits at the first '=' only, so "a=b=c" checks attribute a
                                // against "b=c".
                                string[] att = filter.Split(new[] { '=' }, 2);
                                // A missing attribute or a filter without '=' throws here; the
                                // catch below turns that into false for the whole search.
                                r = e.Attribute(att[0]).Value.Equals(att[1], StringComparison.InvariantCultureIgnoreCase);

                                if (!r)
                                {
                                    break;
                                }
                            }
                        }

                        return r;
                    });
                }
                catch
                {
                    return false;
                }
            }


            return node != null;
        }
    }
}
