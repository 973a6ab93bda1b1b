// Stand-in for the Agora RTC voice SDK (Agora.Rtc) behind AgoraVoiceManager: a voice service is not
// rebuilt. The engine only records the channel it joined with its token.
using UnityEngine;

namespace Agora.Rtc
{
    public class RtcEngine
    {
        public string ChannelId { get; private set; } = "";
        public string Token { get; private set; } = "";
        public bool InChannel { get; private set; }

        public static RtcEngine CreateAgoraRtcEngine() => new RtcEngine();
        public int EnableAudio() => 0;

        public int JoinChannel(string token, string channelId)
        {
            Token = token; ChannelId = channelId; InChannel = true;
            Debug.Log("[Agora] joined voice channel " + channelId);
            return 0;
        }
    }
}
