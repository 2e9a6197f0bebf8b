// Stand-in for the host application's channel properties form, the base of an add-in's channel
// dialog: the controls and members that the add-in's dialog uses, laid out plainly.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using SplitMediaLabs.StreamingSdk;
using XSplit.ControlLibrary;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
    public class ChannelPropsForm1 : Form
    {
        protected GroupBox grpChannelCustom = new GroupBox { Text = "Channel" }, grpChannel = new GroupBox { Visible = false },
            grpVideoEncoding = new GroupBox { Text = "Video Encoding", Size = new Size(520, 75) },
            grpAudioEncoding = new GroupBox { Text = "Audio Encoding", Size = new Size(520, 45) },
            grpNetworkConnection = new GroupBox { Text = "Network", Size = new Size(520, 50) };
        protected Label lblChannelCustom = new Label(), lblName = new Label(), lblDescription = new Label(), lblLink = new Label(),
            lblRtmpUrl = new Label(), lblFlashUserAgent2 = new Label { Visible = false }, lblIngest = new Label(), lblStreamChannel = new Label(),
            lblTestBW = new Label(), lblVersion = new Label(), lblStreamName = new Label { Text = "Stream name:", Location = new Point(5, 89) },
            lblLiveUsername = new Label { Text = "Username:" }, lblLivePassword = new Label { Text = "Password:" };
        protected TextBox txtName = new TextBox(), txtDescription = new TextBox(), txtLink = new TextBox(), txtRtmpUrl = new TextBox(),
            txtStreamName = new TextBox(), txtUsername = new TextBox(), txtPassword = new TextBox(), txtnumBitrate = new TextBox();
        protected ComboBox cboFlashUserAgent2 = new ComboBox { Visible = false }, cboIngest = new ComboBox(), cboStreamChannel = new ComboBox(),
            cboMode = new ComboBox(), cboAudioCodec = new ComboBox(), cboAudioBitrate = new ComboBox(), cboAudioFormat = new ComboBox(),
            cboAdapter = new ComboBox();
        protected Panel pnlBwTest = new Panel(), pnlNConfigure = new Panel { AutoSize = true }, pnlNExtra = new Panel(), pnlNBuffer = new Panel(),
            pnlNResolution = new Panel(), pnlNPreset = new Panel(), pnlNMaxKeyint = new Panel(), pnlNQuality = new Panel(),
            pnlStrictCBR = new Panel(), pnlNFPS = new Panel(), pnlMainBorder = new Panel();
        protected FlowLayoutPanel flpStreamDelay = new FlowLayoutPanel { AutoSize = true }, flpMultitrack = new FlowLayoutPanel { AutoSize = true };
        protected PictureBox pictureBox1 = new PictureBox(), pictureBox2 = new PictureBox(), pbMultitrack = new PictureBox();
        protected NumericUpDown numMaxBitrate = new NumericUpDown(), numStreamDelay = new NumericUpDown(),
            numMaxBitrate2 = new NumericUpDown { Maximum = 1000000, Location = new Point(10, 20) };
        protected CheckBox chkRecordStream = new CheckBox { Text = "Record stream" };
        protected LinkLabel lnkSignUpHere = new LinkLabel { Text = "Sign up here" };
        protected Button btnOK = new Button { Text = "OK" }, btnCancel = new Button { Text = "Cancel" },
            btnDeleteChannel = new Button { Text = "Delete", Visible = false }, btnNConfigure = new Button { Text = "Configure...", AutoSize = true };

        protected string _serviceName;
        protected bool devDebug;
        protected bool pvDebug;
        protected OAuth _oAuth;
        protected ResourceManager _resourceManager;
        protected List<ResourceManager> ResMgrs = new List<ResourceManager>();

        public ChannelPropsForm1()
        {
            foreach (FieldInfo field in typeof(ChannelPropsForm1).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                Control control = field.GetValue(this) as Control;
                if (control != null)
                {
                    control.Name = field.Name;
                }
            }

            grpChannelCustom.Controls.AddRange(new Control[] { lblChannelCustom, lblName, txtName, txtRtmpUrl, txtStreamName, lblRtmpUrl, lblLink,
                txtDescription, txtLink, lblDescription, lblStreamName, lblFlashUserAgent2, cboFlashUserAgent2 });
            grpChannel.Controls.AddRange(new Control[] { lblLiveUsername, txtUsername, lblLivePassword, txtPassword, lblStreamChannel,
                cboStreamChannel, lblIngest, cboIngest, pnlBwTest });
            pnlBwTest.Controls.Add(lblTestBW);
            pnlNConfigure.Controls.Add(btnNConfigure);
            pnlNConfigure.Location = new Point(150, 18);
            grpVideoEncoding.Controls.AddRange(new Control[] { numMaxBitrate2, pnlNConfigure });
            Controls.AddRange(new Control[] { flpMultitrack, btnDeleteChannel, pnlMainBorder, grpNetworkConnection, flpStreamDelay, lblVersion,
                grpChannelCustom, btnOK, btnCancel, chkRecordStream, grpAudioEncoding, pictureBox1, grpChannel, lnkSignUpHere, grpVideoEncoding });

            btnOK.Click += (sender, e) => Save();
            btnCancel.Click += (sender, e) => Close();
            btnNConfigure.Click += (sender, e) => ConfigureVideoEncoding();
        }

        public virtual Guid _serviceId
        {
            get { return Guid.Empty; }
        }

        public IAddinHost Host { get; set; }
        public Channel Channel { get; set; }
        public bool SelectFlashUserAgent { get; set; }
        public string SignUpLinkUrl { get; set; }

        public StreamAuth StreamAuth
        {
            get { return _oAuth as StreamAuth; }
            set { _oAuth = value; }
        }

        protected virtual string ChannelNameOverride
        {
            get { return null; }
        }

        protected virtual bool UseKbitAudioRate
        {
            get { return false; }
        }

        protected int MaxBitrateToBufferSizeMultiplier
        {
            get { return 2; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                LoadResourceManagers();
            }
        }

        protected virtual void LoadResourceManagers()
        {
            ResMgrs.Clear();
        }

        protected string GetLocalizedText(string name)
        {
            foreach (ResourceManager resourceManager in ResMgrs)
            {
                string text = resourceManager.GetString(name);
                if (text != null)
                {
                    return text;
                }
            }
            return null;
        }

        protected virtual bool OnBeforeValidate()
        {
            return true;
        }

        protected virtual void OnAfterSave()
        {
        }

        // The host arranges its encoder settings table here; this stand-in's layout is fixed.
        protected void PositionVESTable()
        {
        }

        protected virtual void OnVideoEncodingConfigBeforeShowDialog(VideoEncodingConfig vec)
        {
        }

        private void Save()
        {
            if (!OnBeforeValidate())
            {
                return;
            }
            Channel.Username = txtUsername.Text;
            Channel.Password = txtPassword.Text;
            Channel.MaxBitrate = string.Format("{0}k", numMaxBitrate2.Value);
            OnAfterSave();
            DialogResult = DialogResult.OK;
        }

        private void ConfigureVideoEncoding()
        {
            using (VideoEncodingConfig vec = new VideoEncodingConfig())
            {
                OnVideoEncodingConfigBeforeShowDialog(vec);
                if (vec.ShowDialog(this) == DialogResult.OK)
                {
                    Channel.BufferSize = string.Format("{0}k", vec.numBuffer.Value);
                }
            }
        }
    }
}
