// The host's part: opens the channel dialog for a new channel and, after OK, starts the stream
// through the dialog's StreamAuth on the stand-in host.
// Arguments: [media library version] [ingest user] [ingest password].
using System;
using System.Windows.Forms;
using HostStandIn;
using LimelightNetworks;
using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        StandInHost host = new StandInHost(args.Length > 0 ? args[0] : "2.0.2116.1203", args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "");
        Channel channel = new Channel();
        StreamAuth auth;
        using (LimelightNetworksProps props = new LimelightNetworksProps(new ChannelPropsArgs { AddinHost = host, Channel = channel }))
        {
            if (props.ShowDialog() != DialogResult.OK)
            {
                Console.WriteLine("Cancelled");
                return 1;
            }
            auth = props.StreamAuth;
        }

        string rtmpUrl, streamName;
        bool started = auth.GetRtmp(out rtmpUrl, out streamName);
        Console.WriteLine("GetRtmp: " + started);
        Console.WriteLine("RTMP URL: " + rtmpUrl);
        Console.WriteLine("Stream name: " + streamName);
        Console.WriteLine("Share link: " + channel.Link);
        Console.WriteLine("Name: " + channel.Name);
        Console.WriteLine("Display name: " + channel.DisplayName);
        Console.WriteLine("rtmp_user: " + channel.GetRtmpConfig("rtmp_user"));
        Console.WriteLine("rtmp_args: " + channel.GetRtmpConfig("rtmp_args"));
        Console.WriteLine("PreferredRtmpUrl: " + channel.PreferredRtmpUrl);
        return started ? 0 : 2;
    }
}
