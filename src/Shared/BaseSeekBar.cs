using System;
namespace Shared
{
    /// <summary>
    /// Base seek bar.
    /// <para>   2019-03-19 11:51 推出; </para>
    /// </summary>
    public class BaseSeekBar : View
    {
        /// <summary>
        /// Milliseconds that must pass between two raised progress changes; 300 means about three
        /// updates a second at most while dragging.
        /// </summary>
        int DelayTime = 300;
        /// <summary>
        /// MinValue makes the first call after creation always pass the throttle.
        /// </summary>
        DateTime delayDateTime = DateTime.MinValue;

        /// <summary>
        /// 滑动条值改变是否延时发射（解决滑动条来回发送逻辑）
        /// <para> 2019-03-19 11:53  </para>
        /// </summary>
        /// <value>The is progress change delay.</value>
        public int ProgressChangeDelayTime
        {
            get
            {
                return DelayTime;
            }
            set
            {
                DelayTime = value;
            }
        }
        /// <summary>
        /// 是否进度数据改变延时执行(防止滑动条拖拽魔兽)
        /// </summary>
        /// <returns><c>true</c> if is progress change delay; otherwise, <c>false</c>.</returns>
		public bool IsProgressChangeDelay()
		{
            // Returns true while still inside the window; only a passing call moves the window
            // start, so a steady drag raises one event per DelayTime.
            if ((DateTime.Now - delayDateTime).TotalMilliseconds < DelayTime)
            { return true; }
            else {
                delayDateTime = DateTime.Now;
                return false;
            }
		}
    }
}
