using Android.Views;
using Android.Widget;

namespace Shared
{
    /// <summary>
    /// 视频播放控件。
    /// </summary>
    public class Video : Shared.View
    {
        #region 初始化
        /// <summary>
        /// 初始化。
        /// </summary>
        public Video()
        {
            AndroidView = new VideoView(Application.Activity);
        }
        #endregion

        #region 公开方法
        /// <summary>
        /// 开始。
        /// </summary>
        public void Start()
        {
            (AndroidView as VideoView).Start();
        }
        #endregion

        #region 公开属性
        /// <summary>
        /// 获取视频地址。
        /// </summary>
        public string URL
        {
            // The property is write-only; the address goes to the VideoView.
            set
            {
                (AndroidView as VideoView).SetVideoURI(Android.Net.Uri.Parse(value));
            }
        }
        #endregion

        #region 公开方法
        /// <summary>
        /// 停止。
        /// </summary>
        public void Stop()
        {
            (AndroidView as VideoView).StopPlayback();
        }
        #endregion
    }
}
