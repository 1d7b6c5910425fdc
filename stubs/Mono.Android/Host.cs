// Stand-in of the device that runs the app: it launches activities and services, keeps the UI
// thread's queue and frames, takes touches, keys and typed text, and keeps the device's state
// (screen, permissions, keyboard, toasts, dialogs, packages, preferences, system services).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

public static partial class Host
{
    // --- the screen ---
    public static int ScreenWidth = 1080;
    public static int ScreenHeight = 1920;
    public static float Density = 3;
    public static float ScaledDensity => Density;
    public static int SdkInt = 29;
    public static string PackageName = "com.example.app";
    public static Java.Util.Locale Locale = new Java.Util.Locale("en", "US");
    public static int KeyboardHeightWhenShown = 820;
    public static bool KeyboardShown { get; private set; }
    public static int KeyboardHeight => KeyboardShown ? KeyboardHeightWhenShown : 0;
    internal static void FillMetrics(Android.Util.DisplayMetrics m)
    {
        m.WidthPixels = ScreenWidth; m.HeightPixels = ScreenHeight; m.Density = Density; m.ScaledDensity = ScaledDensity;
        m.DensityDpi = (int)(160 * Density); m.Xdpi = m.Ydpi = 160 * Density;
    }
    internal static Android.Util.DisplayMetrics Metrics() { var m = new Android.Util.DisplayMetrics(); FillMetrics(m); return m; }
    public static void ShowKeyboard(bool shown) { if (KeyboardShown != shown) { KeyboardShown = shown; RequestFrame(); } }

    // --- the clock, the UI thread and its queue ---
    static readonly Stopwatch clock = Stopwatch.StartNew();
    public static long Now => clock.ElapsedMilliseconds;
    static Thread uiThread;
    /// <summary>
    /// Before the first Launch sets the UI thread, any thread counts as the UI thread.
    /// </summary>
    public static bool IsUiThread => uiThread == null || Thread.CurrentThread == uiThread;
    static readonly List<(long due, long seq, Action action)> queue = new List<(long, long, Action)>();
    static long seq;
    static readonly HashSet<Android.Views.View> invalidated = new HashSet<Android.Views.View>();
    static bool frameRequested;

    public static void Post(Action action) => PostDelayed(action, 0);
    public static void PostDelayed(Action action, long delayMillis) { lock (queue) queue.Add((Now + delayMillis, seq++, action)); }
    internal static void Invalidate(Android.Views.View v) { lock (queue) invalidated.Add(v); }
    internal static void RequestFrame() { lock (queue) frameRequested = true; }

    /// <summary>Runs the UI work that is due now, then one frame. Returns whether anything ran.</summary>
    public static bool RunPending()
    {
        bool ran = false;
        while (true)
        {
            Action next = null;
            lock (queue)
            {
                long now = Now;
                int best = -1;
                for (int i = 0; i < queue.Count; i++)
                    if (queue[i].due <= now && (best < 0 || queue[i].due < queue[best].due || (queue[i].due == queue[best].due && queue[i].seq < queue[best].seq))) best = i;
                if (best >= 0) { next = queue[best].action; queue.RemoveAt(best); }
            }
            if (next == null) break;
            next(); ran = true;
        }
        return Frame() || ran;
    }

    /// <summary>One frame: invalidated views compute their scroll, layout listeners hear the pass.</summary>
    public static bool Frame()
    {
        Android.Views.View[] views; bool layout;
        lock (queue) { views = invalidated.ToArray(); invalidated.Clear(); layout = frameRequested; frameRequested = false; }
        foreach (var v in views) v.ComputeScroll();
        if (layout) foreach (var a in activities.ToArray()) { Layout(a.Window.DecorView); a.Window.DecorView.ViewTreeObserver.DispatchOnGlobalLayout(); }
        return views.Length > 0 || layout;
    }

    /// <summary>A layout pass: a view whose size changed hears OnSizeChanged, and each group lays out its children.</summary>
    static void Layout(Android.Views.View v)
    {
        int w = v.Width, h = v.Height;
        var size = v.LayoutParameters;
        // A view of fixed or parent's size is measured with it exactly (wrap-content ones measure as they size).
        if (size == null || (size.Width != Android.Views.ViewGroup.LayoutParams.WrapContent && size.Height != Android.Views.ViewGroup.LayoutParams.WrapContent))
            v.Measure(Android.Views.MeasureSpec.MakeMeasureSpec(w, Android.Views.MeasureSpecMode.Exactly), Android.Views.MeasureSpec.MakeMeasureSpec(h, Android.Views.MeasureSpecMode.Exactly));
        bool changed = w != v.laidWidth || h != v.laidHeight;
        if (changed) { int ow = v.laidWidth, oh = v.laidHeight; v.laidWidth = w; v.laidHeight = h; v.SizeChanged(w, h, ow, oh); }
        v.placed = true;
        if (v is ViewGroup g)
        {
            g.LayoutChildren(changed);
            for (int i = 0; i < g.ChildCount; i++) Layout(g.GetChildAt(i));
        }
    }

    /// <summary>Runs the UI queue and frames for that long.</summary>
    public static void Run(int milliseconds)
    {
        long end = Now + milliseconds;
        do { if (!RunPending()) Thread.Sleep(2); } while (Now < end);
    }
    /// <summary>Runs the UI queue and frames until the condition holds; false on time-out.</summary>
    public static bool RunUntil(Func<bool> condition, int timeoutMilliseconds = 5000)
    {
        long end = Now + timeoutMilliseconds;
        while (!condition())
        {
            if (Now > end) return false;
            if (!RunPending()) Thread.Sleep(2);
        }
        return true;
    }

    // --- activities ---
    static readonly List<Activity> activities = new List<Activity>();
    public static Activity Current => activities.LastOrDefault();
    public static bool InForeground { get; private set; } = true;
    public static readonly List<Intent> StartedIntents = new List<Intent>();
    public static bool KillRequested;
    public static Android.App.Application Application { get; } = new Android.App.Application();

    public static T Launch<T>() where T : Activity, new() => (T)Launch(typeof(T));
    /// <summary>Launches the activity as the system does: OnCreate, OnStart, OnResume, then window focus.</summary>
    public static Activity Launch(Type type, Intent intent = null, Activity caller = null, int requestCode = -1)
    {
        if (uiThread == null) uiThread = Thread.CurrentThread;
        var previous = Current;
        if (previous != null) { previous.OnWindowFocusChanged(false); previous.Dispatch("pause"); }
        var a = (Activity)Activator.CreateInstance(type);
        a.intent = intent ?? new Intent(Application, type);
        a.caller = caller; a.requestCode = requestCode;
        activities.Add(a);
        InForeground = true;
        a.Dispatch("create");
        a.Window.DecorView.SetAttached(true);
        a.Dispatch("start");
        a.Dispatch("resume");
        if (previous != null) previous.Dispatch("stop");
        RequestFrame();
        a.OnWindowFocusChanged(true);
        return a;
    }
    internal static void StartActivity(Context from, Intent intent, int requestCode)
    {
        var type = intent.Component?.Type;
        // An activity intent is launched later from the UI queue, as Android starts activities
        // asynchronously, but any other intent is only recorded in StartedIntents and opens
        // nothing. A result for it comes back only when ActivityAnswer is set.
        if (type != null && typeof(Activity).IsAssignableFrom(type)) { Post(() => Launch(type, intent, from as Activity, requestCode)); return; }
        lock (StartedIntents) StartedIntents.Add(intent);
        if (requestCode >= 0 && from is Activity caller && ActivityAnswer != null)
        {
            var (result, data) = ActivityAnswer(intent);
            Post(() => caller.DeliverResult(requestCode, result, data));
        }
    }
    /// <summary>How the device answers an activity of another app started for a result (picker, camera, ...).</summary>
    public static Func<Intent, (Result result, Intent data)> ActivityAnswer;

    internal static void Finish(Activity a)
    {
        bool top = Current == a;
        if (top) a.OnWindowFocusChanged(false);
        // The finished activity is paused, stopped and destroyed before the one below it starts
        // and resumes. Android runs these in a different order: it resumes the next activity first
        // and only then stops and destroys the finished one.
        a.Dispatch("pause"); a.Dispatch("stop");
        a.Window.DecorView.SetAttached(false);
        activities.Remove(a);
        a.Dispatch("destroy");
        if (a.caller != null && a.requestCode >= 0) a.caller.DeliverResult(a.requestCode, a.resultCode, a.resultData);
        var next = Current;
        if (top && next != null) { next.Dispatch("start"); next.Dispatch("resume"); next.OnWindowFocusChanged(true); }
    }
    /// <summary>The back key, as the user presses it.</summary>
    public static void Back() => PressKey(Keycode.Back);
    internal static void MoveTaskToBack(Activity a)
    {
        InForeground = false;
        a.OnWindowFocusChanged(false); a.Dispatch("pause"); a.Dispatch("stop");
    }
    internal static void MoveTaskToFront()
    {
        if (InForeground || Current == null) return;
        InForeground = true;
        Current.Dispatch("start"); Current.Dispatch("resume"); Current.OnWindowFocusChanged(true);
    }
    internal static IList<ActivityManager.RunningTaskInfo> RunningTasks()
        => Current == null ? new List<ActivityManager.RunningTaskInfo>() : new List<ActivityManager.RunningTaskInfo> { new ActivityManager.RunningTaskInfo { Id = 1, TopActivity = new ComponentName(PackageName, Current.GetType().FullName) } };

    // --- services ---
    static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
    static int startId;
    public static Service GetService(Type type) { lock (services) return services.TryGetValue(type, out var s) ? s : null; }
    internal static ComponentName StartService(Context from, Intent intent)
    {
        var type = intent.Component?.Type;
        if (type == null) return null;
        Service s;
        bool created = false;
        lock (services)
            if (!services.TryGetValue(type, out s)) { s = (Service)Activator.CreateInstance(type); services[type] = s; created = true; }
        // OnCreate and OnStartCommand run at once on the calling thread. Android calls them later,
        // on the main thread.
        if (created) s.OnCreate();
        s.OnStartCommand(intent, 0, ++startId);
        return intent.Component;
    }
    internal static bool StopService(Intent intent) => intent.Component?.Type != null && StopService(GetService(intent.Component.Type));
    internal static bool StopService(Service s)
    {
        if (s == null) return false;
        lock (services) if (!services.Remove(s.GetType())) return false;
        // OnDestroy runs at once on the calling thread, not later on the main thread as in
        // Android.
        s.OnDestroy();
        return true;
    }

    // --- broadcasts ---
    static readonly List<(Context context, BroadcastReceiver receiver, IntentFilter filter)> receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
    internal static void RegisterReceiver(Context c, BroadcastReceiver r, IntentFilter f) { lock (receivers) receivers.Add((c, r, f)); }
    internal static void UnregisterReceiver(BroadcastReceiver r)
    {
        // This stub throws IllegalStateException for a receiver that is not registered, where
        // Android throws IllegalArgumentException.
        lock (receivers) if (receivers.RemoveAll(x => x.receiver == r) == 0) throw new Java.Lang.IllegalStateException("Receiver not registered: " + r);
    }
    /// <summary>Sends a broadcast to each receiver whose filter has its action (on the UI thread).</summary>
    public static void SendBroadcast(Intent intent)
    {
        (Context context, BroadcastReceiver receiver, IntentFilter filter)[] list;
        // Only the action is matched, while Android's IntentFilter also checks categories and
        // data. When called on the UI thread, receivers run at once, where Android always delivers
        // later.
        lock (receivers) list = receivers.Where(x => x.filter.HasAction(intent.Action)).ToArray();
        foreach (var x in list) { var r = x; if (IsUiThread) r.receiver.OnReceive(r.context, intent); else Post(() => r.receiver.OnReceive(r.context, intent)); }
    }
    public static Android.Net.NetworkInfo ActiveNetwork = new Android.Net.NetworkInfo { Type = Android.Net.ConnectivityType.Wifi };

    // --- permissions ---
    public static readonly HashSet<string> Granted = new HashSet<string>();
    /// <summary>How the user answers a permission request; by default, granted.</summary>
    public static Func<string, bool> PermissionAnswer = p => true;
    internal static bool IsGranted(string p) { lock (Granted) return Granted.Contains(p); }
    internal static void RequestPermissions(Activity a, string[] permissions, int requestCode)
    {
        var results = permissions.Select(p =>
        {
            // A permission not yet granted is settled by PermissionAnswer, which grants by
            // default, and no dialog is shown as on a device.
            bool ok = IsGranted(p) || PermissionAnswer(p);
            if (ok) lock (Granted) Granted.Add(p);
            return ok ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
        }).ToArray();
        Post(() => a.OnRequestPermissionsResult(requestCode, permissions, results));
    }

    // --- focus, touch, keys, text ---
    public static Android.Views.View Focused { get; private set; }
    internal static void SetFocus(Android.Views.View v)
    {
        if (Focused == v) return;
        var old = Focused; Focused = v;
        old?.ChangeFocus(false);
        v?.ChangeFocus(true);
    }
    static long downTime;
    /// <summary>One touch event at a screen point, dispatched through the top activity after the UI work and frame that are due.</summary>
    public static bool Touch(MotionEventActions action, float x, float y)
    {
        // Pending UI work and a frame run both before and after each event, so the effects of a
        // touch are in place when this returns; a real device does not wait like this.
        RunPending();
        if (action == MotionEventActions.Down) downTime = Now;
        var e = MotionEvent.Obtain(action, x, y, x, y, downTime, Now);
        bool handled = Current?.DispatchTouchEvent(e) ?? false;
        e.Recycle();
        RunPending();
        return handled;
    }
    public static void Tap(float x, float y) { Touch(MotionEventActions.Down, x, y); Touch(MotionEventActions.Up, x, y); }
    /// <summary>A drag from one point to another in steps over that many milliseconds (a fling when short).</summary>
    public static void Drag(float x1, float y1, float x2, float y2, int milliseconds = 300, int steps = 10, bool lift = true)
    {
        Touch(MotionEventActions.Down, x1, y1);
        for (int i = 1; i <= steps; i++)
        {
            Thread.Sleep(Math.Max(1, milliseconds / steps));
            Touch(MotionEventActions.Move, x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
        }
        if (lift) Touch(MotionEventActions.Up, x2, y2);
    }
    public static void PressKey(Keycode key)
    {
        Current?.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, key));
        Current?.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, key));
        RunPending();
    }
    /// <summary>Types text into the focused field, as the keyboard does.</summary>
    public static bool TypeText(string text)
    {
        if (!(Focused is EditText e)) return false;
        e.Type(text);
        RunPending();
        return true;
    }

    // --- what the device shows: toasts, dialogs ---
    public static readonly List<Toast> Toasts = new List<Toast>();
    public static readonly List<Dialog> Dialogs = new List<Dialog>();
    /// <summary>
    /// Once shown, a toast stays in Toasts. Nothing here removes it after its duration as Android
    /// does.
    /// </summary>
    internal static void ShowToast(Toast t) { lock (Toasts) Toasts.Add(t); }
    internal static void ShowDialog(Dialog d) { lock (Dialogs) if (!Dialogs.Contains(d)) Dialogs.Add(d); }
    internal static void DismissDialog(Dialog d) { lock (Dialogs) Dialogs.Remove(d); }

    // --- system services, preferences, content, packages, assets ---
    static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();
    internal static Java.Lang.Object GetSystemService(string name)
    {
        lock (systemServices)
        {
            if (systemServices.TryGetValue(name, out var s)) return s;
            switch (name)
            {
                case Context.AudioService: s = new Android.Media.AudioManager(); break;
                case Context.InputMethodService: s = new Android.Views.InputMethods.InputMethodManager(); break;
                case Context.WifiService: s = new Android.Net.Wifi.WifiManager(); break;
                case Context.ActivityService: s = new ActivityManager(); break;
                case Context.LocationService: s = new Android.Locations.LocationManager(); break;
                case Context.ConnectivityService: s = new Android.Net.ConnectivityManager(); break;
                case Context.NotificationService: s = new NotificationManager(); break;
                case Context.WindowService: s = (Java.Lang.Object)WindowManager; break;
                case Context.VibratorService: s = new Android.OS.Vibrator(); break;
                default: return null;
            }
            return systemServices[name] = s;
        }
    }
    public static T Service<T>(string name) where T : Java.Lang.Object => (T)GetSystemService(name);
    internal static IWindowManager WindowManager { get; } = new WindowManagerImpl();
    class WindowManagerImpl : Java.Lang.Object, IWindowManager { public Display DefaultDisplay { get; } = new Display(); }
    static readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();
    internal static ISharedPreferences GetSharedPreferences(string name) { lock (preferences) return preferences.TryGetValue(name, out var p) ? p : preferences[name] = new SharedPreferences(); }
    public static ContentResolver ContentResolver { get; } = new ContentResolver();
    /// <summary>Fills a content table (for example MediaStore's audio) that queries of that URI read.</summary>
    public static void SetTable(string uri, IEnumerable<Dictionary<string, object>> rows) { lock (ContentResolver.tables) ContentResolver.tables[uri] = rows.ToList(); }
    public static Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
    public static int VersionCode { get => PackageManager.versionCode; set => PackageManager.versionCode = value; }
    /// <summary>Installs another app with its launcher activity.</summary>
    public static void InstallPackage(string packageName, string launcherActivity) { lock (PackageManager.packages) PackageManager.packages[packageName] = launcherActivity; }
    public static Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();
    public static Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

    // --- files: everything a run writes stays in its scratch folder ---
    public static readonly string ScratchRoot = Path.Combine(Path.GetTempPath(), "android-stand-in-" + Process.GetCurrentProcess().Id);
    public static string Scratch(string sub) { var p = Path.Combine(ScratchRoot, sub); Directory.CreateDirectory(p); return p; }
    public static string ExternalStorage => Scratch("sdcard");

    // --- the screen as text ---
    /// <summary>Each visible view: its class, its bounds on the screen and its text.</summary>
    public static string Dump()
    {
        var sb = new StringBuilder();
        if (Current != null) Dump(Current.Window.DecorView, 0, sb);
        lock (Dialogs) foreach (var d in Dialogs.OfType<AlertDialog>()) sb.AppendLine($"AlertDialog \"{d.Title}\" \"{d.Message}\" [{string.Join("] [", d.ButtonTexts)}]");
        return sb.ToString();
    }
    static void Dump(Android.Views.View v, int depth, StringBuilder sb)
    {
        if (v.Visibility != ViewStates.Visible || v.Alpha <= 0) return;
        var l = new int[2]; v.GetLocationOnScreen(l);
        sb.Append(' ', depth * 2).Append(v.GetType().Name).Append($" [{l[0]},{l[1]} {v.Width}x{v.Height}]");
        if (v is TextView t && t.Text.Length > 0) sb.Append(" \"").Append(t.Text).Append('"');
        sb.AppendLine();
        if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) Dump(g.GetChildAt(i), depth + 1, sb);
    }
}
