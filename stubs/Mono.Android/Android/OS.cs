// Stand-in of Mono.Android's Android.OS and Android.Util: Handler/Looper post to the UI queue that
// Host runs; Build reports the device's API level; Environment points at this run's scratch folder.
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public interface IBinder : Android.Runtime.IJavaObject { }
    public class Binder : Java.Lang.Object, IBinder { }
    public interface IParcelable : Android.Runtime.IJavaObject { }

    public enum BuildVersionCodes
    {
        Base = 1, Gingerbread = 9, IceCreamSandwich = 14, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25,
        O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33
    }
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Host.SdkInt;
        }
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();
        public void PutInt(string key, int value) => map[key] = value;
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public int GetInt(string key, int def = 0) => map.TryGetValue(key, out var v) && v is int i ? i : def;
        public bool GetBoolean(string key, bool def = false) => map.TryGetValue(key, out var v) && v is bool b ? b : def;
        public Java.Lang.Object Get(string key) => map.TryGetValue(key, out var v) ? v as Java.Lang.Object ?? (v is string s ? new Java.Lang.String(s) : null) : null;
        public Java.Lang.Object GetParcelable(string key) => map.TryGetValue(key, out var v) ? v as Java.Lang.Object : null;
        internal IDictionary<string, object> Map => map;
    }

    public class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        public static Looper MainLooper => main;
    }

    /// <summary>Posts to the UI queue (the only looper here).</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        /// <summary>
        /// The looper is ignored, and every action goes to the one UI queue.
        /// </summary>
        public Handler(Looper looper) { }
        public bool Post(Action action) { Host.Post(action); return true; }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Host.ExternalStorage);
        /// <summary>
        /// The state is always reported as mounted.
        /// </summary>
        public static string ExternalStorageState => MediaMounted;
        public const string MediaMounted = "mounted";
    }

    public class Vibrator : Java.Lang.Object { }
}

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject { }
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels;
        public int HeightPixels;
        public float Density;
        public float ScaledDensity;
        public int DensityDpi;
        public float Xdpi;
        public float Ydpi;
    }
    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
            => unit == ComplexUnitType.Px ? value : unit == ComplexUnitType.Dip ? value * metrics.Density : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value * metrics.Xdpi / 72;
    }
    public static class Log
    {
        /// <summary>
        /// Nothing is written, and each call gives 0, unlike Android, which returns the number of
        /// bytes logged.
        /// </summary>
        public static int Verbose(string tag, string msg) => 0;
        public static int Debug(string tag, string msg) => 0;
        public static int Error(string tag, string msg) => 0;
    }
}
