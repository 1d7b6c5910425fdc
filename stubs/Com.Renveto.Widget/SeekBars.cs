// Stand-ins of the com.renveto.widget seek bars: each is a View that keeps its settings and
// keeps Progress within Min..Max (SeekTrack); a touch maps to a value along its extent and
// reaches its IOnProgressChangeListener as the touch goes down, moves and ends. Nothing is drawn.
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Com.Renveto.Widget
{
    /// <summary>What every seek bar has: its track (range, touch, thumb), the progress text and the offline flag.</summary>
    public abstract class SeekBarView : View
    {
        private protected readonly SeekTrack track;
        private protected SeekBarView(Context context, Along along) : base(context)
        {
            track = new SeekTrack(this, along, ProgressChanged, StartTracking, StopTracking);
        }
        protected abstract void ProgressChanged(int value, bool fromUser);
        protected abstract void StartTracking();
        protected abstract void StopTracking();
        public int Progress { get => track.Progress; set => track.Set(value, false); }
        public void SetMaxValue(int max) => track.SetMax(max);
        public void SetMinValue(int min) => track.SetMin(min);
        public void SetIsClickable(bool clickable) => track.Clickable = clickable;
        public override bool OnTouchEvent(MotionEvent e) => track.Touch(e);
        /// <summary>
        /// The progress-text settings and Offline are only kept. No bar in this stub overrides
        /// drawing, so no track, thumb or text appears, unlike the library's seek bars, which draw
        /// themselves.
        /// </summary>
        public string UnitString { get; private set; }
        public Color ProgressTextColor { get; private set; }
        public int ProgressTextSize { get; private set; }
        public bool ProgressTextShow { get; private set; }
        public void SetProgressBarUnitSring(string unit) => UnitString = unit;
        public void SetProgressTextColor(Color color) => ProgressTextColor = color;
        public void SetProgressTextSize(int size) => ProgressTextSize = size;
        public void SetProgressTextShow(bool show) => ProgressTextShow = show;
        public bool Offline { get; private set; }
        public void SetOffline(bool offline) => Offline = offline;
    }

    /// <summary>An arc of 270 degrees with its gap at the bottom, min at the gap's left.</summary>
    public class RENVETOArcScaleSeekBar : SeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(RENVETOArcScaleSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(RENVETOArcScaleSeekBar p0);
            void OnStopTrackingTouch(RENVETOArcScaleSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public RENVETOArcScaleSeekBar(Context context) : base(context, Along.Arc) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        public Color StartColor { get; private set; }
        public void SetStartColor(Color color) => StartColor = color;
        public Color EndColor { get; private set; }
        public void SetEndColor(Color color) => EndColor = color;
    }

    /// <summary>A curtain bar, min at the left.</summary>
    public class HDLOACCurtainSeekBar : SeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(HDLOACCurtainSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(HDLOACCurtainSeekBar p0);
            void OnStopTrackingTouch(HDLOACCurtainSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public HDLOACCurtainSeekBar(Context context) : base(context, Along.Across) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        /// <summary>The thumb's x in pixels.</summary>
        public float ProgressX => track.Position;
    }

    /// <summary>A curtain bar, min at the left unless inverted.</summary>
    public class RENVETOOnOACCurtainSeekBar : SeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(RENVETOOnOACCurtainSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(RENVETOOnOACCurtainSeekBar p0);
            void OnStopTrackingTouch(RENVETOOnOACCurtainSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public RENVETOOnOACCurtainSeekBar(Context context) : base(context, Along.Across) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        public void SetInvertedProgress(bool inverted) => track.Inverted = inverted;
        /// <summary>The thumb's x in pixels.</summary>
        public float ProgressX => track.Position;
    }

    /// <summary>A single-curtain bar, min at the left.</summary>
    public class HDLOACSingleCurtainSeekBar : SeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(HDLOACSingleCurtainSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(HDLOACSingleCurtainSeekBar p0);
            void OnStopTrackingTouch(HDLOACSingleCurtainSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public HDLOACSingleCurtainSeekBar(Context context) : base(context, Along.Across) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        /// <summary>The thumb's x in pixels.</summary>
        public float ProgressX => track.Position;
        public bool FromLeftToRightOpen { get; set; }
    }

    /// <summary>A roller blind, min at the top.</summary>
    public class RENVETORollCurtainSeekBar : SeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(RENVETORollCurtainSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(RENVETORollCurtainSeekBar p0);
            void OnStopTrackingTouch(RENVETORollCurtainSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public RENVETORollCurtainSeekBar(Context context) : base(context, Along.Down) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        /// <summary>The thumb's y in pixels.</summary>
        public float ProgressY => track.Position;
    }

    /// <summary>A roller blind, min at the top unless inverted.</summary>
    public class RENVETOOnRollCurtainSeekBar : SeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(RENVETOOnRollCurtainSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(RENVETOOnRollCurtainSeekBar p0);
            void OnStopTrackingTouch(RENVETOOnRollCurtainSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public RENVETOOnRollCurtainSeekBar(Context context) : base(context, Along.Down) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        public void SetInvertedProgress(bool inverted) => track.Inverted = inverted;
        /// <summary>The thumb's y in pixels.</summary>
        public float ProgressY => track.Position;
        public bool BlindsType { get; private set; }
        public void SetBlindsType(bool blinds) => BlindsType = blinds;
    }

    /// <summary>An arc with its gap (OpenAngle) at the bottom, min at the gap's left.</summary>
    public class RENVETODiyArcSeekBar : SeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(RENVETODiyArcSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(RENVETODiyArcSeekBar p0);
            void OnStopTrackingTouch(RENVETODiyArcSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public RENVETODiyArcSeekBar(Context context) : base(context, Along.Arc) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        /// <summary>
        /// Except for OpenAngle, which goes to the track, these colour, width, padding and thumb
        /// settings are only stored for reading back. The library's arc bar paints with them.
        /// </summary>
        public Color ArcColor { get; private set; }
        public void SetArcColor(Color color) => ArcColor = color;
        public Color ProgressBarColor { get; private set; }
        public void SetProgressBarColor(Color color) => ProgressBarColor = color;
        public int ArcWidth { get; private set; }
        public void SetArcWidth(int width) => ArcWidth = width;
        public int[] ProgressBarColors { get; private set; }
        public void SetProgressBarColors(int[] colors) => ProgressBarColors = colors;
        public void SetOpenAngle(int angle) => track.OpenAngle = angle;
        public int SeekBarPadding { get; private set; }
        public void SetSeekBarPadding(int padding) => SeekBarPadding = padding;
        public int ThumbImgBtnWidth { get; private set; }
        public void SetThumbImgBtnWidth(int width) => ThumbImgBtnWidth = width;
        public Bitmap ThumbImgBtnImg { get; private set; }
        public void SetThumbImgBtnImg(Bitmap bitmap) => ThumbImgBtnImg = bitmap;
        public Color ProgressBarOfflineColor { get; private set; }
        public void SetProgressBarOfflineColors(Color color) => ProgressBarOfflineColor = color;
        public bool ThumbImgBtnShow { get; private set; }
        public void SetThumbImgBtnShow(bool show) => ThumbImgBtnShow = show;
    }

    /// <summary>What both image-thumb bars have: their colours, padding, heights and thumb image.</summary>
    public abstract class DiyImageSeekBarView : SeekBarView
    {
        private protected DiyImageSeekBarView(Context context, Along along) : base(context, along) { }
        public Color ProgressBarColor { get; private set; }
        public void SetProgressBarColor(Color color) => ProgressBarColor = color;
        public Color BarBackgroundColor { get; private set; }
        public void SetBarBackgroundColor(Color color) => BarBackgroundColor = color;
        public void SetDiySeekBarPadding(int padding) => track.Padding = padding;
        public int DiySeekBarViewHeight { get; private set; }
        public void SetDiySeekBarViewHeight(int height) => DiySeekBarViewHeight = height;
        public int BitmapButtonHeight { get; private set; }
        public void SetBitmapButtonHeight(int height) => BitmapButtonHeight = height;
        public Bitmap BgBitmapButton { get; private set; }
        public void SetBgBitmapButton(Bitmap bitmap) => BgBitmapButton = bitmap;
    }

    /// <summary>A bar with an image thumb, min at the left unless inverted.</summary>
    public class RENVETODiyImageSeekBar : DiyImageSeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(RENVETODiyImageSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(RENVETODiyImageSeekBar p0);
            void OnStopTrackingTouch(RENVETODiyImageSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public RENVETODiyImageSeekBar(Context context) : base(context, Along.Across) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        public void SetInvertedProgress(bool inverted) => track.Inverted = inverted;
        /// <summary>The thumb's x in pixels.</summary>
        public float ProgressX => track.Position;
    }

    /// <summary>A vertical bar with an image thumb, max at the top.</summary>
    public class RENVETODiyImageVerticalSeekBar : DiyImageSeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(RENVETODiyImageVerticalSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(RENVETODiyImageVerticalSeekBar p0);
            void OnStopTrackingTouch(RENVETODiyImageVerticalSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public RENVETODiyImageVerticalSeekBar(Context context) : base(context, Along.Up) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        /// <summary>The thumb's y in pixels.</summary>
        public float ProgressY => track.Position;
    }

    /// <summary>A wave level, max at the top.</summary>
    public class RENVETOWaveSeekBar : SeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(RENVETOWaveSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(RENVETOWaveSeekBar p0);
            void OnStopTrackingTouch(RENVETOWaveSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public RENVETOWaveSeekBar(Context context) : base(context, Along.Up) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        /// <summary>The thumb's y in pixels.</summary>
        public float ProgressY => track.Position;
        public int BorderWidth { get; private set; }
        public void SetBorderWidth(int width) => BorderWidth = width;
        public int CornerRadius { get; private set; }
        public void SetCornerRadius(int radius) => CornerRadius = radius;
        public int[] ProgressBarColors { get; private set; }
        public void SetProgressBarColors(int[] colors) => ProgressBarColors = colors;
        public Color WaveBorderColor { get; private set; }
        public void SetWaveBorderColor(Color color) => WaveBorderColor = color;
        public void SetWavePadding(int padding) => track.Padding = padding;
    }

    /// <summary>A wave level, max at the top.</summary>
    public class RENVETOOnWaveSeekBar : SeekBarView
    {
        public interface IOnProgressChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(RENVETOOnWaveSeekBar p0, int p1, bool p2);
            void OnStartTrackingTouch(RENVETOOnWaveSeekBar p0);
            void OnStopTrackingTouch(RENVETOOnWaveSeekBar p0);
        }
        IOnProgressChangeListener listener;
        public RENVETOOnWaveSeekBar(Context context) : base(context, Along.Up) { }
        public void SetOnProgressChangeListener(IOnProgressChangeListener l) => listener = l;
        protected override void ProgressChanged(int value, bool fromUser) => listener?.OnProgressChanged(this, value, fromUser);
        protected override void StartTracking() => listener?.OnStartTrackingTouch(this);
        protected override void StopTracking() => listener?.OnStopTrackingTouch(this);
        /// <summary>The thumb's y in pixels.</summary>
        public float ProgressY => track.Position;
        public int CornerRadius { get; private set; }
        public void SetCornerRadius(int radius) => CornerRadius = radius;
        public int[] ProgressBarColors { get; private set; }
        public void SetProgressBarColors(int[] colors) => ProgressBarColors = colors;
        public Color ProgressBarOfflineColor { get; private set; }
        public void SetProgressBarOfflineColors(Color color) => ProgressBarOfflineColor = color;
        public bool ThumbBtnShow { get; private set; }
        public void SetThumbBtnShow(bool show) => ThumbBtnShow = show;
        public int ThumbBtnHeight { get; private set; }
        public void SetThumbBtnHeight(int height) => ThumbBtnHeight = height;
        public Color ThumbBtnColor { get; private set; }
        public void SetThumbBtnColor(Color color) => ThumbBtnColor = color;
        public Color WaveBackgroundColor { get; private set; }
        public void SetWaveBackgroundColor(Color color) => WaveBackgroundColor = color;
    }
}
