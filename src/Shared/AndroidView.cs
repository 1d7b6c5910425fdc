/*
 * Carries touch coordinates to View's mouse-style handlers and adds an extension that is true only
 * for a view that is enabled, Visible and not fully transparent (Alpha above zero).
 */
using System;

namespace Shared
{
    public class MouseEventArgs : EventArgs
    {
        public float X;
        public float Y;
    }

    public static class AndroidView
    {
        /// <summary>
        /// 该控件可视，可响应触摸
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public static bool IsLive(this Android.Views.View view)
        {
            return view.Enabled && view.Visibility == Android.Views.ViewStates.Visible && view.Alpha > 0;
        }
    }
}
