/*
 * Builds the properties dialog for one streaming channel on top of ChannelPropsForm1, adding
 * username and password fields and a push URL. The constructor ties the form to the host, the
 * channel and a new Auth object. OnLoad reads the channel's extra-props XML through GetExtraProps
 * and fills the text fields. On save, OnBeforeValidate trims the inputs, copies them to _oAuth and
 * the channel, and writes the extra XML through SetExtraProps before its own checks; OnAfterSave
 * then builds the channel names. _pushFmsUrl carries the URL between these steps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;
using XSplit.ControlLibrary;
using System.Resources;
using System.Reflection;
using System.Xml;
using System.Text.RegularExpressions;

namespace LimelightNetworks
{
    public class LimelightNetworksProps : ChannelPropsForm1
    {
        /// <summary>
        /// Written to Channel.ServiceName on every load and used as the prefix of the name built by
        /// ChannelNameOverride.
        /// </summary>
        public static string ServiceName = "LimelightNetworks";
        public static string MenuName = "Limelight Networks";
        public static Bitmap ServiceIcon = Properties.Resources._16x16_Limelight;

        /// <summary>
        /// Set from the extra XML on load, replaced by the trimmed URL field in OnBeforeValidate,
        /// then written back to the XML by SetExtraProps.
        /// </summary>
        private string _pushFmsUrl;
        /// <summary>
        /// Verbatim string whose backslashes escape each character for use inside a regex character
        /// class; the class matches any of : " | &lt; &gt; / * ? or a backslash.
        /// </summary>
        private const string sInvalidStreamNameChars = @"\:""\|\<\>\/\*\?\\";

        /// <summary>
        /// Kept from OnVideoEncodingConfigBeforeShowDialog so that OnAfterInitFields can reach that
        /// dialog's buffer fields.
        /// </summary>
        private VideoEncodingConfig custVec;

        public override Guid _serviceId
        {
            get
            {
                return new Guid("54811d3b-c8ab-4e10-9b02-9539d6da4467");
            }
        }

        /// <summary>
        /// In design mode the constructor returns before it sets the service name or hooks
        /// VisibleChanged.
        /// </summary>
        public LimelightNetworksProps()
            : base()
        {
            this.InitializeComponent();

            // Exit if design mode. Visual Studio hangs
            if (this.DesignMode) return;

            _serviceName = ServiceName;

            this.grpVideoEncoding.VisibleChanged += new EventHandler(grpVideoEncoding_VisibleChanged);
        }

        /// <summary>
        /// Runs this() first. With null args, Host and Channel keep their base values, but
        /// StreamAuth is still created from Host. The debug flags are true only when the property
        /// equals 1.
        /// </summary>
        public LimelightNetworksProps(ChannelPropsArgs args)
            : this()
        {
            if (args != null)
            {
                this.Host = args.AddinHost;
                this.Channel = args.Channel;
                this.devDebug = args.GetIntegerProperty("devDebug") == 1;
                this.pvDebug = args.GetIntegerProperty("pvDebug") == 1;
            }

            this.StreamAuth = new Auth(this.Host)
            {
                Channel = this.Channel
            };
        }

        /// <summary>
        /// Repositions the table each time the group turns visible, not when it is hidden.
        /// </summary>
        private void grpVideoEncoding_VisibleChanged(object sender, EventArgs e)
        {
            if (this.grpVideoEncoding.Visible)
                base.PositionVESTable();
        }

        /// <summary>
        /// GetExtraProps must run before txtRtmpUrl is filled, because it is what sets _pushFmsUrl.
        /// If the channel has no extra XML, _pushFmsUrl is still unset at that point.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Exit if design mode. Visual Studio hangs
            if (this.DesignMode) return;

            // Load extra props xml
            GetExtraProps();

            username.Text = Channel.Username;
            password.Text = Channel.Password;
            txtStreamName.Text = Channel.StreamName;
            txtRtmpUrl.Text = _pushFmsUrl;

            // setting this to original service name
            Channel.ServiceName = ServiceName;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.Refresh();

            this.txtRtmpUrl.Focus();
        }

        /// <summary>
        /// Always returns true. It changes nothing when ExtraPropsXml is null or empty; otherwise
        /// it sets _pushFmsUrl and the channel's rtmp_2ch value.
        /// </summary>
        private bool GetExtraProps()
        {
            int default_rtmp_2ch;
            try
            {
                // Fallback for rtmp_2ch taken from the host config; a value that int.Parse rejects
                // turns it into 1.
                default_rtmp_2ch = int.Parse(StreamAuth.GetConfig("config/rtmpParams", "rtmp_2ch", "1"));
            }
            catch
            {
                default_rtmp_2ch = 1;
            }

            if (!String.IsNullOrEmpty(Channel.ExtraPropsXml))
            {
                string xml = Channel.ExtraPropsXml;
                XmlNode extra_values = Utils.LoadExtraPropsXml(xml).SelectSingleNode("extra/params");
                if (extra_values != null)
                {
                    _pushFmsUrl = SplitMediaLabs.Xsplit.AddinFramework.Utils.GetXmlValueDef(extra_values, "pushFmsUrl", "").Trim();
                }

                if (String.IsNullOrEmpty(_pushFmsUrl))
                {
                    _pushFmsUrl = txtRtmpUrl.Text.Trim();
                }

                // A channel created from a query keeps its own RtmpUrl and overrides the XML.
                // Otherwise the XML or field value is pushed into the channel.
                if (Channel.GetRtmpConfig("IsCreatedFromQuery") == "1")
                {
                    _pushFmsUrl = Channel.RtmpUrl;
                }
                else
                {
                    Channel.RtmpUrl = _pushFmsUrl;
                }

                int rtmp_2ch;
                try
                {
                    // Three-step fallback: the XML value, with the channel config as its default,
                    // then the channel config alone, then default_rtmp_2ch. For example, XML "abc"
                    // with channel "2" fails the first parse and yields 2.
                    rtmp_2ch = int.Parse(SplitMediaLabs.Xsplit.AddinFramework.Utils.GetXmlValueDef(extra_values, "rtmp_2ch", Channel.GetRtmpConfig("rtmp_2ch")));
                }
                catch
                {
                    try
                    {
                        rtmp_2ch = int.Parse(Channel.GetRtmpConfig("rtmp_2ch"));
                    }
                    catch
                    {
                        rtmp_2ch = default_rtmp_2ch;
                    }

                }

                Channel.SetRtmpConfig("rtmp_2ch", rtmp_2ch.ToString());
            }

            return true;
        }

        /// <summary>
        /// Always returns true, so in OnBeforeValidate it only makes sure the XML is written before
        /// base validation runs. It passes null for rtmp_2ch and then replaces ExtraPropsXml with
        /// the outer XML of the document's first child.
        /// </summary>
        private bool SetExtraProps()
        {
            XmlDocument xml = Utils.LoadExtraPropsXml(Channel.ExtraPropsXml);
            XmlNode extra_params = xml.SelectSingleNode("extra/params");
            if (extra_params != null)
            {
                SplitMediaLabs.Xsplit.AddinFramework.Utils.SetAttribute(xml, extra_params, "pushFmsUrl", _pushFmsUrl);
                SplitMediaLabs.Xsplit.AddinFramework.Utils.SetAttribute(xml, extra_params, "rtmp_2ch", null);
            }
            Channel.ExtraPropsXml = xml.FirstChild.OuterXml;

            return true;
        }

        protected override void LoadResourceManagers()
        {
            base.LoadResourceManagers();

            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            // A file-based manager named after this assembly and read from the host's localization
            // folder; adding it to ResMgrs puts it next to the base managers.
            _resourceManager = ResourceManager.CreateFileBasedResourceManager(assemblyName, Host.LocalizationPath, null);
            ResMgrs.Add(_resourceManager);
        }

        /// <summary>
        /// Uses the trimmed stream field, or Channel.StreamChannel when that field is blank. For
        /// username "user1" and stream "live" it gives "LimelightNetworks - user1 - live"; when
        /// both are "live" it gives "LimelightNetworks - live".
        /// </summary>
        protected override string ChannelNameOverride
        {
            get
            {
                string stream_name = !String.IsNullOrEmpty(txtStreamName.Text.Trim()) ? txtStreamName.Text.Trim() : Channel.StreamChannel;
                return string.Format("{0} - {1}", ServiceName, string.Equals(Channel.Username, stream_name) ? stream_name : string.Format("{0} - {1}", Channel.Username, stream_name));
            }
        }

        protected override void OnAfterSave()
        {
            base.OnAfterSave();

            // Set before Name and DisplayName so that the DisplayName check compares Username with
            // the saved stream name.
            Channel.StreamChannel = Channel.StreamName = txtStreamName.Text.Trim();
            Channel.Name = ChannelNameOverride;
            Channel.DisplayName = string.Format("{0} - {1}", MenuName, string.Equals(Channel.Username, Channel.StreamChannel) ? Channel.StreamChannel : string.Format("{0} - {1}", Channel.Username, Channel.StreamChannel));
        }

        /// <summary>
        /// Trimmed values are written back to the controls, so the checks below and the saved
        /// channel see the same text.
        /// </summary>
        protected override bool OnBeforeValidate()
        {
            _pushFmsUrl = txtRtmpUrl.Text.Trim();
            txtStreamName.Text = txtStreamName.Text.Trim();
            username.Text = username.Text.Trim();
            password.Text = password.Text.Trim();

            // Ensure Username, Password, StreamChannel ...
            _oAuth.Username = txtUsername.Text = username.Text;
            _oAuth.Password = txtPassword.Text = password.Text;
            _oAuth.StreamChannel = Channel.StreamChannel = Channel.StreamName = txtStreamName.Text;

            // Load channels
            BindingSource bs = new BindingSource();
            bs.DataSource = _oAuth.GetChannels();
            cboStreamChannel.DataSource = null;
            cboStreamChannel.BeginUpdate();
            cboStreamChannel.DisplayMember = "Key";
            cboStreamChannel.ValueMember = "Value";
            cboStreamChannel.DataSource = bs;
            cboStreamChannel.EndUpdate();
            cboStreamChannel.SelectedValue = cboStreamChannel.Text = txtStreamName.Text;

            // The local checks run only when SetExtraProps and base validation pass; the first
            // failing check shows its message and focuses its field.
            bool valid = SetExtraProps() && base.OnBeforeValidate();
            if (valid)
            {

                if(string.IsNullOrEmpty(_pushFmsUrl))
                {

                    XSplit.ControlLibrary.frmMessageBox.Show(this, GetLocalizedText("RtmpUrlIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtRtmpUrl.Focus();
                    valid = false;

                }
                else if (!Regex.IsMatch(_pushFmsUrl, @"^(rtmp[ts]?)://[-A-Z0-9+&@#/%?=~_|$!:,.;]*[A-Z0-9+&@#/%=~_|$]", RegexOptions.IgnoreCase))
                {
                    XSplit.ControlLibrary.frmMessageBox.Show(this, GetLocalizedText("RtmpUrlIsInvalid"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtRtmpUrl.Focus();
                    valid = false;
                }
                else if (username.Text.Length == 0)
                {
                    XSplit.ControlLibrary.frmMessageBox.Show(this, GetLocalizedText("UsernameIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    username.Focus();
                    valid = false;
                }
                else if (password.Text.Length == 0)
                {
                    XSplit.ControlLibrary.frmMessageBox.Show(this, GetLocalizedText("PasswordIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    password.Focus();
                    valid = false;
                }
                else if (txtStreamName.Text.Length == 0)
                {
                    XSplit.ControlLibrary.frmMessageBox.Show(this, GetLocalizedText("StreamNameIsEmpty"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtStreamName.Focus();
                    valid = false;
                }

                // Runs only when the checks above pass, so one message box shows. The pattern is a
                // character class of the characters in sInvalidStreamNameChars.
                else if (Regex.IsMatch(txtStreamName.Text, string.Format("[{0}]", sInvalidStreamNameChars)))
                {
                    XSplit.ControlLibrary.frmMessageBox.Show(this, GetLocalizedText("InvalidCharactersInStreamName"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtStreamName.Focus();
                    return false;
                }
            }

            return valid;
        }

        protected override bool UseKbitAudioRate
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Hooks AfterInitFields so that OnAfterInitFields can adjust this dialog's fields.
        /// </summary>
        protected override void OnVideoEncodingConfigBeforeShowDialog(VideoEncodingConfig vec)
        {
            base.OnVideoEncodingConfigBeforeShowDialog(vec);
            vec.AfterInitFields = new Action<bool>(this.OnAfterInitFields);

            this.custVec = vec;
        }

        /// <summary>
        /// Acts only when reset is true. Both buffer fields get the same value: max bitrate times
        /// the base multiplier, so with a multiplier of 2, 2500 gives 5000.
        /// </summary>
        private void OnAfterInitFields(bool reset)
        {
            if (reset)
                // Set default buffer size from max. bitrate. Max.Bitrate field is readonly
                custVec.numBuffer.Value = custVec.numBuffer2.Value = numMaxBitrate2.Value * base.MaxBitrateToBufferSizeMultiplier;
        }

        /// <summary>
        /// Disposes the logo image and drops StreamAuth before the base dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.pictureBox1.Image != null)
            {
                this.pictureBox1.Image.Dispose();
                this.pictureBox1.Image = null;
            }
            this.StreamAuth = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: it creates the username and password fields and their labels, places
        /// the fields in grpChannelCustom, moves the inherited controls, hides the name, ingest and
        /// stream-channel controls, and masks the password with '*'.
        /// </summary>
        private void InitializeComponent()
        {
            this.usernameLabel = new System.Windows.Forms.Label();
            this.username = new XSplit.ControlLibrary.BorderlessTextField();
            this.password = new XSplit.ControlLibrary.BorderlessTextField();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.grpChannelCustom.SuspendLayout();
            this.grpChannel.SuspendLayout();
            this.grpVideoEncoding.SuspendLayout();
            this.grpAudioEncoding.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlBwTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).BeginInit();
            this.pnlNConfigure.SuspendLayout();
            this.pnlNExtra.SuspendLayout();
            this.pnlNBuffer.SuspendLayout();
            this.pnlNResolution.SuspendLayout();
            this.pnlNPreset.SuspendLayout();
            this.pnlNMaxKeyint.SuspendLayout();
            this.pnlNQuality.SuspendLayout();
            this.pnlStrictCBR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate2)).BeginInit();
            this.flpStreamDelay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numStreamDelay)).BeginInit();
            this.pnlNFPS.SuspendLayout();
            this.grpNetworkConnection.SuspendLayout();
            this.flpMultitrack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbMultitrack)).BeginInit();
            this.SuspendLayout();
            // 
            // grpChannelCustom
            // 
            this.grpChannelCustom.Controls.Add(this.pnlBwTest);
            this.grpChannelCustom.Controls.Add(this.lblLivePassword);
            this.grpChannelCustom.Controls.Add(this.username);
            this.grpChannelCustom.Controls.Add(this.password);
            this.grpChannelCustom.Controls.Add(this.lblLiveUsername);
            this.grpChannelCustom.Location = new System.Drawing.Point(71, 12);
            this.grpChannelCustom.Margin = new System.Windows.Forms.Padding(4);
            this.grpChannelCustom.Padding = new System.Windows.Forms.Padding(4);
            this.grpChannelCustom.Size = new System.Drawing.Size(520, 115);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblChannelCustom, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblName, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblLiveUsername, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.password, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.username, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtName, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtRtmpUrl, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtStreamName, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblRtmpUrl, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblLink, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtDescription, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.txtLink, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblDescription, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblStreamName, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblFlashUserAgent2, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.cboFlashUserAgent2, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.lblLivePassword, 0);
            this.grpChannelCustom.Controls.SetChildIndex(this.pnlBwTest, 0);
            // 
            // txtName
            // 
            this.txtName.Margin = new System.Windows.Forms.Padding(5);
            this.txtName.Size = new System.Drawing.Size(435, 20);
            this.txtName.Visible = false;
            // 
            // cboFlashUserAgent2
            // 
            this.cboFlashUserAgent2.Margin = new System.Windows.Forms.Padding(2);
            // 
            // lblStreamName
            // 
            this.lblStreamName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStreamName.Size = new System.Drawing.Size(84, 20);
            // 
            // lblName
            // 
            this.lblName.Visible = false;
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(436, 188);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDescription.TabIndex = 10;
            // 
            // txtLink
            // 
            this.txtLink.Location = new System.Drawing.Point(518, 263);
            this.txtLink.Margin = new System.Windows.Forms.Padding(5);
            this.txtLink.Size = new System.Drawing.Size(587, 20);
            this.txtLink.TabIndex = 13;
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(518, 185);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(5);
            this.txtDescription.Size = new System.Drawing.Size(587, 20);
            this.txtDescription.TabIndex = 11;
            // 
            // lblLink
            // 
            this.lblLink.Location = new System.Drawing.Point(436, 266);
            this.lblLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLink.TabIndex = 12;
            // 
            // lblRtmpUrl
            // 
            this.lblRtmpUrl.Location = new System.Drawing.Point(5, 20);
            this.lblRtmpUrl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRtmpUrl.Size = new System.Drawing.Size(84, 20);
            this.lblRtmpUrl.TabIndex = 0;
            this.lblRtmpUrl.Text = "Push FMS URL:";
            // 
            // txtStreamName
            // 
            this.txtStreamName.Location = new System.Drawing.Point(89, 89);
            this.txtStreamName.Margin = new System.Windows.Forms.Padding(5);
            this.txtStreamName.Size = new System.Drawing.Size(333, 20);
            // 
            // txtRtmpUrl
            // 
            this.txtRtmpUrl.Location = new System.Drawing.Point(89, 20);
            this.txtRtmpUrl.Margin = new System.Windows.Forms.Padding(5);
            this.txtRtmpUrl.Size = new System.Drawing.Size(426, 20);
            this.txtRtmpUrl.TabIndex = 1;
            // 
            // lblIngest
            // 
            this.lblIngest.Location = new System.Drawing.Point(420, 166);
            this.lblIngest.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIngest.Visible = false;
            // 
            // cboIngest
            // 
            this.cboIngest.Location = new System.Drawing.Point(502, 163);
            this.cboIngest.Margin = new System.Windows.Forms.Padding(4);
            this.cboIngest.Size = new System.Drawing.Size(529, 21);
            this.cboIngest.Visible = false;
            // 
            // chkRecordStream
            // 
            this.chkRecordStream.Location = new System.Drawing.Point(71, 316);
            this.chkRecordStream.Margin = new System.Windows.Forms.Padding(5);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(512, 410);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
            this.btnCancel.TabIndex = 11;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(431, 410);
            this.btnOK.Margin = new System.Windows.Forms.Padding(5);
            this.btnOK.TabIndex = 10;
            // 
            // lblStreamChannel
            // 
            this.lblStreamChannel.Location = new System.Drawing.Point(420, 139);
            this.lblStreamChannel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStreamChannel.Visible = false;
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(98, 45);
            this.txtUsername.Margin = new System.Windows.Forms.Padding(5);
            this.txtUsername.Size = new System.Drawing.Size(532, 20);
            this.txtUsername.TabIndex = 3;
            // 
            // lblLiveUsername
            // 
            this.lblLiveUsername.Location = new System.Drawing.Point(5, 43);
            this.lblLiveUsername.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLiveUsername.Size = new System.Drawing.Size(84, 20);
            this.lblLiveUsername.TabIndex = 2;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(97, 71);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(5);
            this.txtPassword.Size = new System.Drawing.Size(521, 20);
            this.txtPassword.TabIndex = 5;
            // 
            // lblLivePassword
            // 
            this.lblLivePassword.Location = new System.Drawing.Point(5, 66);
            this.lblLivePassword.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLivePassword.Size = new System.Drawing.Size(84, 20);
            this.lblLivePassword.TabIndex = 4;
            // 
            // cboStreamChannel
            // 
            this.cboStreamChannel.Location = new System.Drawing.Point(502, 136);
            this.cboStreamChannel.Margin = new System.Windows.Forms.Padding(5);
            this.cboStreamChannel.Size = new System.Drawing.Size(529, 21);
            this.cboStreamChannel.Visible = false;
            // 
            // grpVideoEncoding
            // 
            this.grpVideoEncoding.Location = new System.Drawing.Point(71, 133);
            this.grpVideoEncoding.Margin = new System.Windows.Forms.Padding(5);
            this.grpVideoEncoding.Padding = new System.Windows.Forms.Padding(5);
            // 
            // grpAudioEncoding
            // 
            this.grpAudioEncoding.Location = new System.Drawing.Point(71, 213);
            this.grpAudioEncoding.Margin = new System.Windows.Forms.Padding(5);
            this.grpAudioEncoding.Padding = new System.Windows.Forms.Padding(5);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::LimelightNetworks.Properties.Resources.limelight_networks_logo2_vertical_transparent_white;
            this.pictureBox1.Location = new System.Drawing.Point(6, 12);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBox1.Size = new System.Drawing.Size(60, 258);
            // 
            // lnkSignUpHere
            // 
            this.lnkSignUpHere.Location = new System.Drawing.Point(71, 383);
            this.lnkSignUpHere.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lnkSignUpHere.Tag = "https://signup.example/streaming";
            // 
            // pnlBwTest
            // 
            this.pnlBwTest.Location = new System.Drawing.Point(424, 89);
            this.pnlBwTest.Size = new System.Drawing.Size(91, 20);
            // 
            // lblTestBW
            // 
            this.lblTestBW.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTestBW.Size = new System.Drawing.Size(91, 20);
            // 
            // txtnumBitrate
            // 
            this.txtnumBitrate.Margin = new System.Windows.Forms.Padding(4);
            // 
            // cboMode
            // 
            this.cboMode.Margin = new System.Windows.Forms.Padding(2);
            // 
            // cboAudioCodec
            // 
            this.cboAudioCodec.Margin = new System.Windows.Forms.Padding(2);
            // 
            // cboAudioBitrate
            // 
            this.cboAudioBitrate.Margin = new System.Windows.Forms.Padding(2);
            // 
            // cboAudioFormat
            // 
            this.cboAudioFormat.Margin = new System.Windows.Forms.Padding(2);
            // 
            // pnlMainBorder
            // 
            this.pnlMainBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMainBorder.Margin = new System.Windows.Forms.Padding(5);
            this.pnlMainBorder.Size = new System.Drawing.Size(525, 300);
            // 
            // numMaxBitrate
            // 
            this.numMaxBitrate.Margin = new System.Windows.Forms.Padding(5);
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(478, 316);
            this.lblVersion.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            // 
            // numMaxBitrate2
            // 
            this.numMaxBitrate2.Margin = new System.Windows.Forms.Padding(5);
            // 
            // flpStreamDelay
            // 
            this.flpStreamDelay.Location = new System.Drawing.Point(68, 357);
            this.flpStreamDelay.Margin = new System.Windows.Forms.Padding(5);
            // 
            // grpNetworkConnection
            // 
            this.grpNetworkConnection.Location = new System.Drawing.Point(71, 262);
            this.grpNetworkConnection.Margin = new System.Windows.Forms.Padding(5);
            this.grpNetworkConnection.Padding = new System.Windows.Forms.Padding(5);
            // 
            // cboAdapter
            // 
            this.cboAdapter.Margin = new System.Windows.Forms.Padding(2);
            // 
            // btnDeleteChannel
            // 
            this.btnDeleteChannel.Location = new System.Drawing.Point(70, 410);
            this.btnDeleteChannel.Margin = new System.Windows.Forms.Padding(2);
            this.btnDeleteChannel.TabIndex = 9;
            // 
            // flpMultitrack
            // 
            this.flpMultitrack.Location = new System.Drawing.Point(89, 336);
            // 
            // usernameLabel
            // 
            this.usernameLabel.AutoSize = true;
            this.usernameLabel.Location = new System.Drawing.Point(7, 47);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(58, 13);
            this.usernameLabel.TabIndex = 2;
            this.usernameLabel.Text = "Username:";
            // 
            // username
            // 
            this.username.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.username.BackColor = System.Drawing.SystemColors.Window;
            this.username.Location = new System.Drawing.Point(89, 43);
            this.username.Margin = new System.Windows.Forms.Padding(4);
            this.username.Name = "username";
            this.username.PasswordChar = '\0';
            this.username.ReadOnly = false;
            this.username.Size = new System.Drawing.Size(426, 20);
            this.username.TabIndex = 3;
            // 
            // password
            // 
            this.password.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.password.BackColor = System.Drawing.SystemColors.Window;
            this.password.Location = new System.Drawing.Point(89, 66);
            this.password.Margin = new System.Windows.Forms.Padding(4);
            this.password.Name = "password";
            this.password.PasswordChar = '*';
            this.password.ReadOnly = false;
            this.password.Size = new System.Drawing.Size(426, 20);
            this.password.TabIndex = 5;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(7, 73);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(56, 13);
            this.passwordLabel.TabIndex = 4;
            this.passwordLabel.Text = "Password:";
            // 
            // LimelightNetworksProps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(599, 447);
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "LimelightNetworksProps";
            this.SelectFlashUserAgent = false;
            this.SignUpLinkUrl = "https://signup.example/streaming";
            this.Text = "Limelight Networks Properties";
            this.Controls.SetChildIndex(this.flpMultitrack, 0);
            this.Controls.SetChildIndex(this.btnDeleteChannel, 0);
            this.Controls.SetChildIndex(this.pnlMainBorder, 0);
            this.Controls.SetChildIndex(this.grpNetworkConnection, 0);
            this.Controls.SetChildIndex(this.flpStreamDelay, 0);
            this.Controls.SetChildIndex(this.lblVersion, 0);
            this.Controls.SetChildIndex(this.grpChannelCustom, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.chkRecordStream, 0);
            this.Controls.SetChildIndex(this.grpAudioEncoding, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.grpChannel, 0);
            this.Controls.SetChildIndex(this.lnkSignUpHere, 0);
            this.Controls.SetChildIndex(this.grpVideoEncoding, 0);
            this.grpChannelCustom.ResumeLayout(false);
            this.grpChannelCustom.PerformLayout();
            this.grpChannel.ResumeLayout(false);
            this.grpChannel.PerformLayout();
            this.grpVideoEncoding.ResumeLayout(false);
            this.grpVideoEncoding.PerformLayout();
            this.grpAudioEncoding.ResumeLayout(false);
            this.grpAudioEncoding.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlBwTest.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).EndInit();
            this.pnlNConfigure.ResumeLayout(false);
            this.pnlNExtra.ResumeLayout(false);
            this.pnlNExtra.PerformLayout();
            this.pnlNBuffer.ResumeLayout(false);
            this.pnlNBuffer.PerformLayout();
            this.pnlNResolution.ResumeLayout(false);
            this.pnlNResolution.PerformLayout();
            this.pnlNPreset.ResumeLayout(false);
            this.pnlNPreset.PerformLayout();
            this.pnlNMaxKeyint.ResumeLayout(false);
            this.pnlNMaxKeyint.PerformLayout();
            this.pnlNQuality.ResumeLayout(false);
            this.pnlNQuality.PerformLayout();
            this.pnlStrictCBR.ResumeLayout(false);
            this.pnlStrictCBR.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate2)).EndInit();
            this.flpStreamDelay.ResumeLayout(false);
            this.flpStreamDelay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numStreamDelay)).EndInit();
            this.pnlNFPS.ResumeLayout(false);
            this.pnlNFPS.PerformLayout();
            this.grpNetworkConnection.ResumeLayout(false);
            this.grpNetworkConnection.PerformLayout();
            this.flpMultitrack.ResumeLayout(false);
            this.flpMultitrack.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbMultitrack)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Validated as non-empty and copied to _oAuth.Password and txtPassword in
        /// OnBeforeValidate.
        /// </summary>
        private XSplit.ControlLibrary.BorderlessTextField password;
        private System.Windows.Forms.Label passwordLabel;
        /// <summary>
        /// Loaded from Channel.Username in OnLoad; validated and copied to _oAuth.Username on save.
        /// </summary>
        private XSplit.ControlLibrary.BorderlessTextField username;
        private System.Windows.Forms.Label usernameLabel;
    }
}
