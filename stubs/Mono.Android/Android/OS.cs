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
        Base = 1, IceCreamSandwich = 14, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25,
        O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33
    }
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Host.SdkInt;
            public static string Release => "10";
        }
        public static string Brand => "stand-in";
        public static string Model => "stand-in";
        public static string Manufacturer => "stand-in";
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();
        public void PutString(string key, string value) => map[key] = value;
        public void PutInt(string key, int value) => map[key] = value;
        public void PutBoolean(string key, bool value) => map[key] = value;
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public string GetString(string key) => map.TryGetValue(key, out var v) ? v as string : null;
        public int GetInt(string key, int def = 0) => map.TryGetValue(key, out var v) && v is int i ? i : def;
        public bool GetBoolean(string key, bool def = false) => map.TryGetValue(key, out var v) && v is bool b ? b : def;
        public Java.Lang.Object Get(string key) => map.TryGetValue(key, out var v) ? v as Java.Lang.Object ?? (v is string s ? new Java.Lang.String(s) : null) : null;
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public Java.Lang.Object GetParcelable(string key) => map.TryGetValue(key, out var v) ? v as Java.Lang.Object : null;
        internal IDictionary<string, object> Map => map;
    }

    public class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        public static Looper MainLooper => main;
        public static Looper MyLooper() => Host.IsUiThread ? main : null;
        public static void Prepare() { }
        public static void Loop() { }
        public Java.Lang.Thread Thread => null;
    }

    public class Message : Java.Lang.Object
    {
        public int What;
        public int Arg1;
        public int Arg2;
        public Java.Lang.Object Obj;
        internal Handler Target;
        public static Message Obtain() => new Message();
        public void SendToTarget() => Target?.SendMessage(this);
    }

    /// <summary>Posts to the UI queue (the only looper here); HandleMessage runs there.</summary>
    public class Handler : Java.Lang.Object
    {
        readonly Action<Message> handle;
        public Handler() { }
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { handle = handler; }
        public Handler(Looper looper, Action<Message> handler) { handle = handler; }
        public virtual void HandleMessage(Message msg) => handle?.Invoke(msg);
        public bool Post(Action action) { Host.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Host.PostDelayed(action, delayMillis); return true; }
        public void RemoveCallbacks(Action action) => Host.RemoveCallbacks(action);
        public bool SendMessage(Message msg) { Host.Post(() => HandleMessage(msg)); return true; }
        public bool SendEmptyMessage(int what) => SendMessage(new Message { What = what });
        public bool SendMessageDelayed(Message msg, long delay) { Host.PostDelayed(() => HandleMessage(msg), delay); return true; }
        public bool SendEmptyMessageDelayed(int what, long delay) => SendMessageDelayed(new Message { What = what }, delay);
        public Message ObtainMessage() => new Message { Target = this };
        public Message ObtainMessage(int what) => new Message { What = what, Target = this };
        public Message ObtainMessage(int what, Java.Lang.Object obj) => new Message { What = what, Obj = obj, Target = this };
        public void RemoveMessages(int what) { }
    }

    public static class SystemClock
    {
        public static long UptimeMillis() => Host.Now;
        public static long ElapsedRealtime() => Host.Now;
        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Host.ExternalStorage);
        public static string ExternalStorageState => MediaMounted;
        public const string MediaMounted = "mounted";
        public static string DirectoryPictures => "Pictures";
        public static string DirectoryDcim => "DCIM";
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Host.ExternalStorage, type));
    }

    public class Vibrator : Java.Lang.Object { public void Vibrate(long ms) { } }
    public class PowerManager : Java.Lang.Object { public bool IsScreenOn => true; }

    public class AsyncTask : Java.Lang.Object { }
    public class StrictMode
    {
        public class VmPolicy : Java.Lang.Object { public class Builder : Java.Lang.Object { public VmPolicy Build() => new VmPolicy(); } }
        public static void SetVmPolicy(VmPolicy p) { }
    }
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
        public static int Verbose(string tag, string msg) => 0;
        public static int Debug(string tag, string msg) => 0;
        public static int Info(string tag, string msg) => 0;
        public static int Warn(string tag, string msg) => 0;
        public static int Error(string tag, string msg) => 0;
        public static int Error(string tag, string msg, Java.Lang.Throwable t) => 0;
        public static int Wtf(string tag, string msg) => 0;
    }
    public static class Base64
    {
        public const int Default = 0, NoWrap = 2;
        public static string EncodeToString(byte[] input, int flags) => Convert.ToBase64String(input);
        public static byte[] Decode(string str, int flags) => Convert.FromBase64String(str);
    }
}
