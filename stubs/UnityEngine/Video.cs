// Stand-in for UnityEngine.Video: a VideoPlayer that keeps its url and play state (nothing is decoded).
namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { None, AudioSource, Direct }

    public class VideoPlayer : Behaviour
    {
        public string url = "";
        public VideoAudioOutputMode audioOutputMode;
        public bool isPlaying, isPrepared;
        public void Prepare() => isPrepared = true;
        public void Play() { isPrepared = true; isPlaying = true; }
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
        public void EnableAudioTrack(ushort track, bool enabled) { }
    }
}
