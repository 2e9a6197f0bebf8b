using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using HostStandIn;
using LimelightNetworks;
using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;
using XSplit.ControlLibrary;
using Xunit;

// Windows Forms under Mono crashes when tests run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the dialog as the host does: made from ChannelPropsArgs on the stand-in host,
// shown, filled through its controls, and at stream start the StreamAuth that it keeps.
public class LimelightNetworksTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from an empty Channel.
    /// </summary>
    private readonly Channel channel = new Channel();
    private LimelightNetworksProps props;

    /// <summary>
    /// ExtraPropsXml is set before the dialog is made, so the dialog finds it from the start.
    /// ConfigXml goes in after construction but before Show, and the rtmp_2ch test expects its
    /// value to count. The host account user/secret is what the llnw login checks passwords
    /// against.
    /// </summary>
    private void Open(string extraPropsXml = null, string config = null, string mediaLibVersion = "2.0.2104.1202")
    {
        channel.ExtraPropsXml = extraPropsXml;
        props = new LimelightNetworksProps(new ChannelPropsArgs { AddinHost = new StandInHost(mediaLibVersion, "user", "secret"), Channel = channel });
        props.StreamAuth.ConfigXml = config;
        props.Show();
    }

    /// <summary>
    /// Searches nested controls too, so fields inside group boxes are found by Name; if nothing
    /// matches, indexing the empty result throws.
    /// </summary>
    private T Get<T>(string name) where T : Control
    {
        return (T)props.Controls.Find(name, true)[0];
    }

    // Clicks the button and answers, as a user would, each modal form that it opens.
    private void Press(string button, Action<Form> answer)
    {
        // The timer ticks every 50 ms while the form stays open, so this set makes sure each form
        // is answered once. The dialog itself was opened with Show, not as a modal form, so the
        // Modal filter skips it.
        HashSet<Form> answered = new HashSet<Form>();
        using (Timer timer = new Timer { Interval = 50 })
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (answered.Add(form)) answer(form);
                }
            };
            timer.Start();
            // PerformClick runs the handler on this thread; a ShowDialog inside it blocks here,
            // and the timer's ticks run inside that modal loop. If no modal form opens, the click
            // returns and the timer is disposed without ticking.
            Get<Button>(button).PerformClick();
        }
    }

    // Types the fields and presses OK; returns the texts of the message boxes that it showed.
    private List<string> Save(string pushFmsUrl, string username, string password, string streamName)
    {
        // "username" and "password" are the dialog's own login fields, not the base form's
        // txtUsername and txtPassword.
        Get<TextBox>("txtRtmpUrl").Text = pushFmsUrl;
        Get<TextBox>("username").Text = username;
        Get<TextBox>("password").Text = password;
        Get<TextBox>("txtStreamName").Text = streamName;
        List<string> messages = new List<string>();
        Press("btnOK", box =>
        {
            // lblText is the label that frmMessageBox.Show puts the text in.
            messages.Add(box.Controls.Find("lblText", true)[0].Text);
            box.Close();
        });
        return messages;
    }

    /// <summary>
    /// props is only set by Open, so this relies on every test calling Open.
    /// </summary>
    public void Dispose()
    {
        props.Dispose();
    }

    [Fact]
    public void OpeningLoadsTheChannelIntoTheDialog()
    {
        channel.Username = "user";
        channel.Password = "secret";
        channel.StreamName = "live";
        // The spaces around the URL must be trimmed both in the text box and in channel.RtmpUrl.
        Open("<extra><params pushFmsUrl=\" rtmp://ingest.example/app \" /></extra>");

        Assert.Equal("rtmp://ingest.example/app", Get<TextBox>("txtRtmpUrl").Text);
        Assert.Equal("rtmp://ingest.example/app", channel.RtmpUrl);
        Assert.Equal("user", Get<TextBox>("username").Text);
        Assert.Equal("secret", Get<TextBox>("password").Text);
        Assert.Equal("live", Get<TextBox>("txtStreamName").Text);
        Assert.NotNull(Get<PictureBox>("pictureBox1").Image);
        Assert.Equal("LimelightNetworks", channel.ServiceName);
    }

    [Theory]
    [InlineData(" rtmp_2ch=\"2\"", "3", "4", "2")]
    [InlineData(" rtmp_2ch=\"x\"", "3", "4", "3")]
    [InlineData("", null, "4", "4")]
    [InlineData("", null, null, "1")]
    public void OpeningTakesRtmp2chFromXmlThenChannelThenServiceConfig(string xmlAttribute, string channelValue, string configValue, string expected)
    {
        // Stores the value even when it is null; a null value reads back the same as a missing
        // key.
        channel.SetRtmpConfig("rtmp_2ch", channelValue);
        Open("<extra><params pushFmsUrl=\"rtmp://ingest.example/app\"" + xmlAttribute + " /></extra>",
            configValue == null ? null : "<config><rtmpParams rtmp_2ch=\"" + configValue + "\" /></config>");

        // Rows, in order of priority: an XML value of "2" wins over 3 and 4; an XML value of "x"
        // is not a number, so the channel's 3 is used; with no XML value and a null channel value,
        // the config's 4 is used; with none of the three, the default is 1.
        Assert.Equal(expected, channel.GetRtmpConfig("rtmp_2ch"));
    }

    [Fact]
    public void OpeningAChannelCreatedFromAQueryKeepsItsRtmpUrl()
    {
        // With IsCreatedFromQuery set to "1", the channel's own RtmpUrl wins over the pushFmsUrl
        // in the XML.
        channel.SetRtmpConfig("IsCreatedFromQuery", "1");
        channel.RtmpUrl = "rtmp://query.example/app";
        Open("<extra><params pushFmsUrl=\"rtmp://ingest.example/app\" /></extra>");

        Assert.Equal("rtmp://query.example/app", Get<TextBox>("txtRtmpUrl").Text);
        Assert.Equal("rtmp://query.example/app", channel.RtmpUrl);
    }

    [Fact]
    public void SavingWritesTheTrimmedFieldsIntoTheChannel()
    {
        Open("<extra><params pushFmsUrl=\"rtmp://old.example/app\" rtmp_2ch=\"2\" /></extra>");
        Assert.Equal("rtmp://old.example/app", Get<TextBox>("txtRtmpUrl").Text);

        Assert.Empty(Save(" rtmp://ingest.example/app ", " user ", " secret ", " live "));

        Assert.Equal(DialogResult.OK, props.DialogResult);
        // Saving rewrites the params element: the URL is trimmed and the rtmp_2ch attribute that
        // was loaded is gone.
        Assert.Equal("<extra><params pushFmsUrl=\"rtmp://ingest.example/app\" /></extra>", channel.ExtraPropsXml);
        Assert.Equal("user", channel.Username);
        Assert.Equal("secret", channel.Password);
        Assert.Equal("live", channel.StreamName);
        Assert.Equal("live", channel.StreamChannel);
        Assert.Equal("live", Get<ComboBox>("cboStreamChannel").SelectedValue);
        // Name uses the service name and DisplayName uses the menu name. The user and the stream
        // name follow, separated by " - ".
        Assert.Equal("LimelightNetworks - user - live", channel.Name);
        Assert.Equal("Limelight Networks - user - live", channel.DisplayName);
    }

    [Fact]
    public void SavingNamesTheUserOnceWhenItIsTheStreamName()
    {
        Open();
        Save("rtmp://ingest.example/app", "live", "secret", "live");

        // When the username equals the stream name, it appears only once.
        Assert.Equal("LimelightNetworks - live", channel.Name);
        Assert.Equal("Limelight Networks - live", channel.DisplayName);
    }

    [Theory]
    [InlineData(" ", "user", "secret", "live", "Please enter the Push FMS URL.")]
    [InlineData("http://ingest.example/app", "user", "secret", "live", "The Push FMS URL is invalid. It must start with rtmp://, rtmpt:// or rtmps://.")]
    [InlineData("rtmps://ingest.example/app", "", "secret", "live", "Please enter your username.")]
    [InlineData("rtmpt://ingest.example/app", "user", " ", "live", "Please enter your password.")]
    [InlineData("rtmp://ingest.example/app", "user", "secret", "", "Please enter a stream name.")]
    [InlineData("rtmp://ingest.example/app", "user", "secret", "a/b", "The stream name must not contain any of these characters: : \" | < > / * ? \\")]
    public void SavingShowsOneMessageAndSavesNothingForAnInvalidField(string pushFmsUrl, string username, string password, string streamName, string message)
    {
        Open();

        // Exactly one message is shown, so the checks stop at the first bad field. A URL that is
        // only a space counts as empty. The rtmps and rtmpt rows fail later, which shows that both
        // schemes pass the URL check.
        Assert.Equal(new[] { message }, Save(pushFmsUrl, username, password, streamName));
        Assert.NotEqual(DialogResult.OK, props.DialogResult);
        // Nothing reaches the channel when a check fails.
        Assert.Null(channel.Username);
        Assert.Null(channel.Name);
    }

    [Fact]
    public void ResettingVideoEncodingSetsBothBuffersFromTheMaxBitrate()
    {
        Open();
        Get<NumericUpDown>("numMaxBitrate2").Value = 2500;
        decimal[] buffers = null;

        Press("btnNConfigure", form =>
        {
            VideoEncodingConfig vec = (VideoEncodingConfig)form;
            // Reset recomputes both buffers from the max bitrate: 2500 becomes 5000. btnOK carries
            // DialogResult.OK, so clicking it closes the form with OK, and the base form copies
            // numBuffer into BufferSize as "5000k".
            vec.btnReset.PerformClick();
            buffers = new[] { vec.numBuffer.Value, vec.numBuffer2.Value };
            vec.btnOK.PerformClick();
        });

        Assert.Equal(new decimal[] { 5000, 5000 }, buffers);
        Assert.Equal("5000k", channel.BufferSize);
    }

    [Fact]
    public void StartingOnACurrentMediaLibraryBuildsTheShareLink()
    {
        Open();
        channel.BufferSize = "3000k";
        Get<NumericUpDown>("numMaxBitrate2").Value = 2500;
        Save("rtmp://ingest.example/app", "user", "secret", "live");

        string rtmpUrl, streamName;
        // GetRtmp is called the way the host calls it at stream start, after Save has written the
        // fields.
        Assert.True(props.StreamAuth.GetRtmp(out rtmpUrl, out streamName));

        Assert.Equal("rtmp://ingest.example/app", rtmpUrl);
        Assert.Equal("live", streamName);
        Assert.Equal("user", channel.GetRtmpConfig("rtmp_user"));
        Assert.Equal("secret", channel.GetRtmpConfig("rtmp_pwd"));
        Assert.Equal("inline", channel.GetRtmpConfig("rtmp_args"));
        // The default link is used because there is no service config. It embeds the URL-encoded
        // RTMP URL. The expected buffer=1.2 equals the 3000k BufferSize over the 2500 max bitrate.
        Assert.Equal("http://demo.streaming.example/VHJavaMediaSDK3/view.html?id=live&url=rtmp%3a%2f%2fingest.example%2fapp&buffer=1.2", channel.Link);
        Assert.Equal(channel.Link, props.StreamAuth.ShareLink);
    }

    [Fact]
    public void StartingJoinsTheLinkParamsWithAmpersandAndANonNumericBufferTimeIsZero()
    {
        // The config's URL already holds a query (?x=1), so the params are added after &. In the
        // XML attribute, &amp; reads as &.
        Open(config: "<config><link url=\"http://watch.example/view?x=1\" params=\"s=%streamName%&amp;b=%bufferTime%\" /></config>");
        channel.BufferTime = "abc";
        Save("rtmp://ingest.example/app", "user", "secret", "live");

        string rtmpUrl, streamName;
        Assert.True(props.StreamAuth.GetRtmp(out rtmpUrl, out streamName));

        // BufferTime "abc" is not a number and turns into b=0.
        Assert.Equal("http://watch.example/view?x=1&s=live&b=0", channel.Link);
    }

    [Theory]
    [InlineData("secret", true)]
    [InlineData("wrong", false)]
    public void StartingOnAnOlderMediaLibraryLogsInThroughTheChallenge(string password, bool loggedIn)
    {
        Open(mediaLibVersion: "2.0.2000.1");
        Save("rtmp://ingest.example/app", "user", password, "live");

        string rtmpUrl, streamName;
        Assert.Equal(loggedIn, props.StreamAuth.GetRtmp(out rtmpUrl, out streamName));

        // The add-in adds /_definst_ to the path. The nonce that follows differs on every run.
        Assert.Contains("/app/_definst_?authmod=llnw&user=user&nonce=", channel.PreferredRtmpUrl);
        Assert.Equal(loggedIn ? "http://demo.streaming.example/VHJavaMediaSDK3/view.html?id=live&url=rtmp%3a%2f%2fingest.example%2fapp&buffer=0" : null, channel.Link);
        // rtmp_user stays unset whichever way the login ends: on this path the credentials go only
        // into the challenge URL.
        Assert.Null(channel.GetRtmpConfig("rtmp_user"));

        // The user corrects the password and starts again: the new login does not keep the old result.
        Save("rtmp://ingest.example/app", "user", "secret", "live");
        Assert.True(props.StreamAuth.GetRtmp(out rtmpUrl, out streamName));
    }

    [Fact]
    public void ChannelListAddsTheCurrentStreamName()
    {
        Open();
        // The list is read when it is called: it is empty while StreamName is null and holds only
        // the current stream name once one is set.
        Assert.Empty(props.StreamAuth.GetChannels());

        channel.StreamName = "live";
        Assert.Equal(new Dictionary<string, string> { { "live", "live" } }, props.StreamAuth.GetChannels());
    }

    [Fact]
    public void TheServiceRegistersItsNameIconAndId()
    {
        Open();

        Assert.Equal("LimelightNetworks", LimelightNetworksProps.ServiceName);
        Assert.Equal("Limelight Networks", LimelightNetworksProps.MenuName);
        Assert.Equal(new System.Drawing.Size(16, 16), LimelightNetworksProps.ServiceIcon.Size);
        // The base form's _serviceId gives Guid.Empty, so this fixed id shows that the dialog
        // overrides it.
        Assert.Equal(new Guid("54811d3b-c8ab-4e10-9b02-9539d6da4467"), props._serviceId);
    }
}
