/*
 * Points a VideoPlayer at videoUrl, routes its first audio track to an AudioSource and starts
 * preparing it; playback is not started here.
 */
using UnityEngine;
using UnityEngine.Video;

public class OnlineVideoLoader : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public string videoUrl = "yourvideourl";

    void Start()
    {
        videoPlayer.url = videoUrl;
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.Prepare();
    }

    void Update()
    {
    }
}
