// Stand-in of Mono.Android's Android.App: Activity and Service lifecycles are driven by Host;
// dialogs, toasts and notifications are kept where Host can read and press them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }
    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
    public enum Importance { Foreground = 100, Visible = 200, Service = 300, Background = 400 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    public class Application : ContextWrapper
    {
        public Application() { }
        public override string PackageName => Host.PackageName;
    }

    public class Activity : ContextThemeWrapper
    {
        Window window;
        internal Intent intent;
        internal readonly List<string> events = new List<string>();
        public Activity() { BaseContext = Host.Application; }
        public Window Window => window ?? (window = new Window(this));
        public IWindowManager WindowManager => Host.WindowManager;
        public Android.App.Application Application => Host.Application;
        public Intent Intent { get => intent; set => intent = value; }
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Android.Content.PM.ScreenOrientation.Unspecified;
        public Android.Media.Stream VolumeControlStream { get; set; }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get; internal set; }
        internal Result resultCode = Result.Canceled;
        internal Intent resultData;
        internal Activity caller;
        internal int requestCode = -1;

        /// <summary>
        /// These lifecycle bodies are empty and nothing checks that an override calls them, whereas
        /// Android's Activity does framework work in each and throws SuperNotCalledException when
        /// an override skips the base call.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        internal void Dispatch(string step, Bundle b = null)
        {
            events.Add(step);
            switch (step)
            {
                case "create": OnCreate(b); break;
                case "start": OnStart(); break;
                case "resume": OnResume(); break;
                case "pause": OnPause(); break;
                case "stop": OnStop(); break;
                case "destroy": IsDestroyed = true; OnDestroy(); break;
            }
        }
        internal void DeliverResult(int code, Result result, Intent data) => OnActivityResult(code, result, data);

        public void SetContentView(View view) => ((ViewGroup)Window.DecorView).AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        public void RequestPermissions(string[] permissions, int requestCode) => Host.RequestPermissions(this, permissions, requestCode);
        public void RunOnUiThread(Action action) { if (Host.IsUiThread) action(); else Host.Post(action); }
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (Window.DecorView.DispatchKeyEvent(e)) return true;
            if (e.Action == KeyEventActions.Down) return OnKeyDown(e.KeyCode, e) || AdjustVolume(e.KeyCode);
            return OnKeyUp(e.KeyCode, e);
        }
        /// <summary>A volume key that the activity leaves unhandled moves VolumeControlStream one step, as the window does.</summary>
        bool AdjustVolume(Keycode key)
        {
            if (key != Keycode.VolumeUp && key != Keycode.VolumeDown) return false;
            var audio = (Android.Media.AudioManager)GetSystemService(Context.AudioService);
            audio.SetStreamVolume(VolumeControlStream, audio.GetStreamVolume(VolumeControlStream) + (key == Keycode.VolumeUp ? 1 : -1), 0);
            return true;
        }
        public virtual bool DispatchTouchEvent(MotionEvent e) => Window.DecorView.DispatchTouchEvent(e) || OnTouchEvent(e);
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        bool backTracked;
        /// <summary>The back key is tracked on its way down; only a tracked back key's release calls OnBackPressed.</summary>
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => backTracked = keyCode == Keycode.Back;
        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back || !backTracked) return false;
            backTracked = false;
            OnBackPressed();
            return true;
        }
        /// <summary>
        /// nonRoot is ignored and the result is always true, whereas Android returns false and
        /// leaves the task alone when the activity is not the task's root and nonRoot is false.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot) { Host.MoveTaskToBack(this); return true; }
        public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(this, intent, requestCode);
        public void SetResult(Result resultCode) => SetResult(resultCode, null);
        public void SetResult(Result resultCode, Intent data) { this.resultCode = resultCode; resultData = data; }
        public virtual void Finish() { if (!IsFinishing) { IsFinishing = true; Host.Finish(this); } }
    }

    public abstract class Service : ContextWrapper
    {
        protected Service() { BaseContext = Host.Application; }
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
        public abstract IBinder OnBind(Intent intent);
        public Notification ForegroundNotification { get; private set; }
        public int ForegroundId { get; private set; }
        public void StartForeground(int id, Notification notification) { ForegroundId = id; ForegroundNotification = notification; }
        /// <summary>
        /// removeNotification is ignored and the notification is dropped either way, whereas
        /// Android leaves it posted when the argument is false.
        /// </summary>
        public void StopForeground(bool removeNotification) { ForegroundNotification = null; }
    }

    public class ActivityManager : Java.Lang.Object
    {
        public class RunningTaskInfo : Java.Lang.Object { public int Id; public ComponentName TopActivity; }
        public class RunningAppProcessInfo : Java.Lang.Object { public Importance Importance; public string ProcessName; }
        /// <summary>
        /// maxNum is ignored here, while Android returns at most that many tasks.
        /// </summary>
        public IList<RunningTaskInfo> GetRunningTasks(int maxNum) => Host.RunningTasks();
        public IList<RunningAppProcessInfo> RunningAppProcesses => new List<RunningAppProcessInfo> { new RunningAppProcessInfo { Importance = Host.InForeground ? Importance.Foreground : Importance.Background, ProcessName = Host.PackageName } };
        /// <summary>
        /// taskId and flags are ignored here, while Android moves the task with that id.
        /// </summary>
        public void MoveTaskToFront(int taskId, int flags) => Host.MoveTaskToFront();
    }

    public class Notification : Java.Lang.Object
    {
        public string Title; public string Text; public string ChannelId;
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public virtual Notification Build() => n;
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { n.ChannelId = channelId; }
            public Builder SetContentTitle(string t) { n.Title = t; return this; }
            public Builder SetContentText(string t) { n.Text = t; return this; }
            /// <summary>
            /// The icon, content intent, auto-cancel and ongoing flag are discarded in this stub,
            /// while Android's builder stores each of them in the notification it builds.
            /// </summary>
            public Builder SetSmallIcon(Android.Graphics.Drawables.Icon icon) => this;
            public Builder SetContentIntent(PendingIntent i) => this;
            public Builder SetAutoCancel(bool b) => this;
            public Builder SetOngoing(bool b) => this;
            public Builder SetChannelId(string id) { n.ChannelId = id; return this; }
        }
    }
    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }
    public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }
    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; } public string Name { get; } public NotificationImportance Importance { get; }
        public int LightColor { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public bool LightsEnabled { get; private set; }
        public bool VibrationEnabled { get; private set; }
        public void EnableLights(bool lights) => LightsEnabled = lights;
        public void EnableVibration(bool vibration) => VibrationEnabled = vibration;
        /// <summary>
        /// The pattern is discarded here, while Android's channel keeps it.
        /// </summary>
        public void SetVibrationPattern(long[] pattern) { }
    }
    public class NotificationManager : Java.Lang.Object
    {
        public readonly List<NotificationChannel> Channels = new List<NotificationChannel>();
        public void CreateNotificationChannel(NotificationChannel c) => Channels.Add(c);
    }
    [Flags] public enum PendingIntentFlags { UpdateCurrent = 134217728, Immutable = 67108864, CancelCurrent = 268435456, OneShot = 1073741824 }
    public class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }
        /// <summary>
        /// context, requestCode and flags are ignored and each call makes a new wrapper, whereas
        /// Android identifies a pending intent by its intent and request code and applies flags
        /// such as UpdateCurrent or CancelCurrent to an existing one.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }

    /// <summary>A dialog the device shows: title, message and its buttons, pressable through Host.</summary>
    public class AlertDialog : Dialog
    {
        internal readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
        internal AlertDialog(Context context) : base(context) { }
        public string Title { get; internal set; }
        public string Message { get; internal set; }
        public IEnumerable<string> ButtonTexts { get { foreach (var b in buttons.Values) yield return b.text; } }
        /// <summary>Presses the button with that text, as a user would.</summary>
        public bool Press(string text)
        {
            foreach (var kv in buttons)
                if (kv.Value.text == text) { Dismiss(); kv.Value.handler?.Invoke(this, new DialogClickEventArgs(kv.Key)); return true; }
            return false;
        }
        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog d;
            public Builder(Context context) { d = new AlertDialog(context); }
            public Builder SetTitle(string title) { d.Title = title; return this; }
            public Builder SetMessage(string message) { d.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { d.SetCancelable(cancelable); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { d.buttons[-1] = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { d.buttons[-2] = (text, handler); return this; }
            public AlertDialog Create() => d;
        }
    }
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public virtual void Show() { IsShowing = true; Host.ShowDialog(this); }
        public virtual void Dismiss() { IsShowing = false; Host.DismissDialog(this); }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE", ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE",
                Camera = "android.permission.CAMERA", ReadPhoneState = "android.permission.READ_PHONE_STATE", CallPhone = "android.permission.CALL_PHONE",
                ReadCallLog = "android.permission.READ_CALL_LOG", WriteCallLog = "android.permission.WRITE_CALL_LOG", AddVoicemail = "com.android.voicemail.permission.ADD_VOICEMAIL",
                UseSip = "android.permission.USE_SIP", ProcessOutgoingCalls = "android.permission.PROCESS_OUTGOING_CALLS", ReadContacts = "android.permission.READ_CONTACTS",
                WriteContacts = "android.permission.WRITE_CONTACTS", GetAccounts = "android.permission.GET_ACCOUNTS", RecordAudio = "android.permission.RECORD_AUDIO",
                AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION", AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
        }
    }
}

namespace Android.OS
{
    public static class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;
        /// <summary>The stand-in records the request; the process lives on.</summary>
        public static void KillProcess(int pid) => Host.KillRequested = true;
    }
}
