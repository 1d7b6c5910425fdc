// Stand-in of Mono.Android's Android.Views.Animations and Android.Animation: animations are kept
// on the view with their settings, not played; a started animation reports its end when Host's
// clock passes its duration.
using System;

namespace Android.Views.Animations
{
    public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }
    public abstract class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public int RepeatCount { get; set; }
        public long StartOffset { get; set; }
        public long StartTime { get; private set; } = -1;
        /// <summary>
        /// Raises AnimationStart at once, and queues AnimationEnd only if a handler is attached now
        /// and RepeatCount is 0; Android's start() waits for the first drawn frame and raises both
        /// events while drawing.
        /// </summary>
        public void Start() { StartTime = Host.Now; AnimationStart?.Invoke(this, new AnimationStartEventArgs(this)); if (AnimationEnd != null && RepeatCount == 0) Host.PostDelayed(() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this)), Duration + StartOffset); }
        public void StartNow() => Start();
        public void Reset() { StartTime = -1; }
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
        public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
    }
    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { FromX = fromXDelta; ToX = toXDelta; FromY = fromYDelta; ToY = toYDelta; }
        /// <summary>
        /// toXType and toYType are dropped here, while Android keeps all four types.
        /// </summary>
        public TranslateAnimation(Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue)
            : this(fromXValue, toXValue, fromYValue, toYValue) { XType = fromXType; YType = fromYType; }
        public float FromX { get; } public float ToX { get; } public float FromY { get; } public float ToY { get; }
        public Dimension XType { get; } public Dimension YType { get; }
    }
    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees, float pivotX, float pivotY) { FromDegrees = fromDegrees; ToDegrees = toDegrees; PivotX = pivotX; PivotY = pivotY; }
        public float FromDegrees { get; } public float ToDegrees { get; } public float PivotX { get; } public float PivotY { get; }
    }
    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
        public float FromAlpha { get; } public float ToAlpha { get; }
    }
}

namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject { float GetInterpolation(float input); }
}
