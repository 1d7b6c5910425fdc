namespace Shared
{
    /// <summary>
    /// Where View.Gravity places a view inside its parent; Frame keeps the stored X and Y.
    /// </summary>
    public enum Gravity
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        CenterVertical,
        CenterHorizontal,
        Frame,
    }

    /// <summary>
    /// The animation View.Animate sets on the view.
    /// </summary>
    public enum Animate
    {
        None,
        DownToUp,
        UpToDown,
        LeftToRight,
        RightToLeft,
        Rotation,
    }

    /// <summary>
    /// Where a control's text sits inside it.
    /// </summary>
    public enum TextAlignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }

    /// <summary>
    /// The side a Tip points to.
    /// </summary>
    public enum AMPopTipDirection
    {
    }

    public enum Device
    {
        Android,
    }

    public static class Common
    {
        /// <summary>
        /// Colours as uint ARGB, nested so that a bare Color still means Android.Graphics.Color.
        /// </summary>
        public static class Color
        {
            public const uint White = 0xFFFFFFFF;
            public const uint Black = 0xFF000000;
        }
    }
}
