// Stand-in of Mono.Android's Android.Views.Animations and Android.Animation: animations are kept
// on the view with their settings, not played; a started animation reports its end when Host's
// clock passes its duration.
using System;

namespace Android.Views.Animations
{
    public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }
    public enum RepeatMode { Restart = 1, Reverse = 2 }
    public abstract class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public int RepeatCount { get; set; }
        public RepeatMode RepeatMode { get; set; }
        public bool FillAfter { get; set; }
        public bool FillBefore { get; set; }
        public long StartOffset { get; set; }
        public IInterpolator Interpolator { get; set; }
        public long StartTime { get; private set; } = -1;
        public bool HasStarted => StartTime >= 0;
        public void Start() { StartTime = Host.Now; AnimationStart?.Invoke(this, new AnimationStartEventArgs(this)); if (AnimationEnd != null && RepeatCount == 0) Host.PostDelayed(() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this)), Duration + StartOffset); }
        public void StartNow() => Start();
        public void Cancel() { StartTime = -1; }
        public void Reset() { StartTime = -1; }
        public void SetAnimationListener(IAnimationListener l) { AnimationStart += (s, e) => l.OnAnimationStart(this); AnimationEnd += (s, e) => l.OnAnimationEnd(this); }
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;
        public interface IAnimationListener : Android.Runtime.IJavaObject { void OnAnimationStart(Animation a); void OnAnimationEnd(Animation a); void OnAnimationRepeat(Animation a); }
        public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
        public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
        public class AnimationRepeatEventArgs : EventArgs { public AnimationRepeatEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
    }
    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { FromX = fromXDelta; ToX = toXDelta; FromY = fromYDelta; ToY = toYDelta; }
        public TranslateAnimation(Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue)
            : this(fromXValue, toXValue, fromYValue, toYValue) { XType = fromXType; YType = fromYType; }
        public float FromX { get; } public float ToX { get; } public float FromY { get; } public float ToY { get; }
        public Dimension XType { get; } public Dimension YType { get; }
    }
    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees, float pivotX, float pivotY) { FromDegrees = fromDegrees; ToDegrees = toDegrees; PivotX = pivotX; PivotY = pivotY; }
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) : this(fromDegrees, toDegrees, pivotXValue, pivotYValue) { }
        public float FromDegrees { get; } public float ToDegrees { get; } public float PivotX { get; } public float PivotY { get; }
    }
    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
        public float FromAlpha { get; } public float ToAlpha { get; }
    }
    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY) { }
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }
    public class AnimationSet : Animation
    {
        public AnimationSet(bool shareInterpolator) { }
        public void AddAnimation(Animation a) { }
    }
    public interface IInterpolator : Android.Animation.ITimeInterpolator { }
    public class LinearInterpolator : Java.Lang.Object, IInterpolator { public float GetInterpolation(float input) => input; }
    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        readonly float factor = 1;
        public DecelerateInterpolator() { }
        public DecelerateInterpolator(float factor) { this.factor = factor; }
        public float GetInterpolation(float input) => factor == 1 ? 1 - (1 - input) * (1 - input) : (float)(1 - Math.Pow(1 - input, 2 * factor));
    }
    public class AccelerateInterpolator : Java.Lang.Object, IInterpolator { public float GetInterpolation(float input) => input * input; }
    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator { public float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2 + 0.5); }
}

namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject { float GetInterpolation(float input); }
}
