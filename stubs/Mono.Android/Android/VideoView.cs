// Stand-in of Mono.Android's Android.Widget.VideoView: it keeps the video's URI and whether it
// plays. Nothing is decoded or shown.
using Android.Content;

namespace Android.Widget
{
    public class VideoView : Android.Views.View
    {
        public VideoView(Context context) : base(context) { }
        public Android.Net.Uri VideoUri { get; private set; }
        public bool IsPlaying { get; private set; }
        public void SetVideoURI(Android.Net.Uri uri) { VideoUri = uri; IsPlaying = false; }
        public void Start() => IsPlaying = VideoUri != null;
        public void StopPlayback() => IsPlaying = false;
    }
}
