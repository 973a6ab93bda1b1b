using Agora.Rtc;
using UnityEngine;

/// <summary>
/// The classroom's voice chat: joins the room's voice channel with the token the server gave.
/// </summary>
public class AgoraVoiceManager : MonoBehaviour
{
    public RtcEngine rtcEngine;

    public void InitAgora(string channel, string token)
    {
        rtcEngine = RtcEngine.CreateAgoraRtcEngine();
        rtcEngine.EnableAudio();
        rtcEngine.JoinChannel(token, channel);
    }
}
