// Stand-in of Mono.Android's Android.Content (with .PM and .Res) and Android.Database: a Context
// answers from the device state that Host keeps (services, preferences, assets, packages,
// permissions, broadcasts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0, Append = 32768, WorldReadable = 1, WorldWriteable = 2, MultiProcess = 4 }
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 268435456, ClearTop = 67108864, SingleTop = 536870912, ClearTask = 32768, ResetTaskIfNeeded = 2097152,
        GrantReadUriPermission = 1, GrantWriteUriPermission = 2, NoHistory = 1073741824, ReorderToFront = 131072
    }

    public class Context : Java.Lang.Object
    {
        public const string AudioService = "audio", InputMethodService = "input_method", WifiService = "wifi", ActivityService = "activity",
            LocationService = "location", ConnectivityService = "connectivity", NotificationService = "notification", WindowService = "window",
            VibratorService = "vibrator";

        public virtual Java.Lang.Object GetSystemService(string name) => Host.GetSystemService(name);
        public virtual ComponentName StartService(Intent service) => Host.StartService(this, service);
        public virtual bool StopService(Intent service) => Host.StopService(service);
        /// <summary>
        /// The receiver is recorded through Host and null is always returned, whereas Android
        /// returns the last sticky broadcast that matches the filter, if there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { Host.RegisterReceiver(this, receiver, filter); return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => Host.UnregisterReceiver(receiver);
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Host.GetSharedPreferences(name);
        public virtual PackageManager PackageManager => Host.PackageManager;
        public virtual string PackageName => Host.PackageName;
        public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo { PackageName = Host.PackageName, ProcessName = Host.PackageName };
        public virtual Context ApplicationContext => Host.Application;
        public virtual AssetManager Assets => Host.Assets;
        public virtual Resources Resources => Host.Resources;
        public virtual ContentResolver ContentResolver => Host.ContentResolver;
        public virtual Permission CheckSelfPermission(string permission) => Host.IsGranted(permission) ? Permission.Granted : Permission.Denied;
        public virtual void StartActivity(Intent intent) => Host.StartActivity(this, intent, -1);
        public virtual Java.IO.File FilesDir => new Java.IO.File(Host.Scratch("files"));
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context @base) { BaseContext = @base; }
        public virtual Context BaseContext { get; protected set; }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context context, Type cls) { PackageName = context?.PackageName ?? Host.PackageName; ClassName = cls.FullName; Type = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
        internal Type Type { get; }
        public string FlattenToString() => PackageName + "/" + ClassName;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN", ActionView = "android.intent.action.VIEW", ActionPick = "android.intent.action.PICK",
            CategoryLauncher = "android.intent.category.LAUNCHER";
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        readonly Bundle extras = new Bundle();
        readonly List<string> categories = new List<string>();
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Type { get; set; }
        public string Package { get; set; }
        public ICollection<string> Categories => categories;
        /// <summary>
        /// Extras is never null here, since the bundle is made with the intent, while Android's
        /// Extras stays null until an extra is put.
        /// </summary>
        public Bundle Extras => extras;
        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetPackage(string pkg) { Package = pkg; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetComponent(ComponentName c) { Component = c; return this; }
        /// <summary>
        /// The categories are kept in a list here, so adding one twice keeps two entries, while
        /// Android keeps them as a set.
        /// </summary>
        public Intent AddCategory(string category) { categories.Add(category); return this; }
        public bool HasCategory(string category) => categories.Contains(category);
        public Intent PutExtra(string name, string value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { extras.Map[name] = value; return this; }
        public string GetStringExtra(string name) => extras.Map.TryGetValue(name, out var v) ? v as string : null;
        public int GetIntExtra(string name, int def) => extras.Map.TryGetValue(name, out var v) && v is int i ? i : def;
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter() { }
        public void AddAction(string action) => actions.Add(action);
        public bool HasAction(string action) => actions.Contains(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject { void Dismiss(); }
    public class DialogClickEventArgs : EventArgs { public DialogClickEventArgs(int which) { Which = which; } public int Which { get; } }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }
    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
        void Apply();
    }
    /// <summary>Shared preferences kept for the run: edits land on Commit or Apply.</summary>
    public class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// A stored value of another type gives the default here, whereas Android's getters throw
        /// ClassCastException for it.
        /// </summary>
        T Get<T>(string key, T def) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : def; }
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);
        class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences owner;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            public Editor(SharedPreferences owner) { this.owner = owner; }
            ISharedPreferencesEditor Put(string k, object v) { changes[k] = v; return this; }
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public bool Commit()
            {
                lock (owner.values)
                {
                    foreach (var kv in changes) if (kv.Value == null) owner.values.Remove(kv.Key); else owner.values[kv.Key] = kv.Value;
                }
                return true;
            }
            public void Apply() => Commit();
        }
    }

    /// <summary>Answers queries from the tables Host or a test fills, keyed by the URI's text.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal readonly Dictionary<string, List<Dictionary<string, object>>> tables = new Dictionary<string, List<Dictionary<string, object>>>();
        readonly List<(Android.Net.Uri uri, Android.Database.ContentObserver observer)> observers = new List<(Android.Net.Uri, Android.Database.ContentObserver)>();
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            List<Dictionary<string, object>> rows;
            // The media store always answers, empty until filled; another provider answers only once Host fills it.
            lock (tables) rows = tables.TryGetValue(uri.ToString(), out var r) ? r.ToList() : uri.ToString().StartsWith("content://media/") ? new List<Dictionary<string, object>>() : null;
            if (rows == null) return null;
            // selection, selectionArgs and sortOrder are ignored, so every stored row comes back
            // in stored order, where an Android provider filters and sorts.
            return new Android.Database.ListCursor(projection ?? rows.SelectMany(r => r.Keys).Distinct().ToArray(), rows);
        }
        /// <summary>
        /// notifyForDescendants is ignored: NotifyChange reaches any observer whose URI text is a
        /// prefix of the changed one, so descendants are always reported, unlike Android when the
        /// flag is false.
        /// </summary>
        public void RegisterContentObserver(Android.Net.Uri uri, bool notifyForDescendants, Android.Database.ContentObserver observer) { lock (observers) observers.Add((uri, observer)); }
        public void UnregisterContentObserver(Android.Database.ContentObserver observer) { lock (observers) observers.RemoveAll(o => o.observer == observer); }
        public void NotifyChange(Android.Net.Uri uri, Android.Database.ContentObserver observer)
        {
            (Android.Net.Uri, Android.Database.ContentObserver)[] list;
            lock (observers) list = observers.ToArray();
            // The observer argument is ignored and selfChange is always false, so the observer
            // that made the change is notified like any other, which Android does only when that
            // observer asks for self notifications.
            foreach (var o in list) if (uri.ToString().StartsWith(o.Item1.ToString())) o.Item2.DispatchChange(false);
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
    [Flags] public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7 }
    [Flags] public enum PackageInfoFlags { Activities = 1 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public int VersionCode;
        public string VersionName;
    }
    public class PackageItemInfo : Java.Lang.Object { public string Name; public string PackageName; }
    public class ApplicationInfo : PackageItemInfo { public string ProcessName; }
    public class ActivityInfo : PackageItemInfo { }
    public class ResolveInfo : Java.Lang.Object { public ActivityInfo ActivityInfo; }

    /// <summary>Lists this app and the packages Host installs (each with its launcher activity).</summary>
    public class PackageManager : Java.Lang.Object
    {
        public class NameNotFoundException : Java.Lang.Exception { public NameNotFoundException(string name) : base(name) { } }
        internal readonly Dictionary<string, string> packages = new Dictionary<string, string>();
        internal int versionCode = 1;
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName == Host.PackageName) return new PackageInfo { PackageName = packageName, VersionCode = versionCode, VersionName = versionCode + ".0" };
            lock (packages) if (packages.ContainsKey(packageName)) return new PackageInfo { PackageName = packageName, VersionCode = 1, VersionName = "1.0" };
            throw new NameNotFoundException(packageName);
        }
        public IList<PackageInfo> GetInstalledPackages(int flags) => GetInstalledPackages((PackageInfoFlags)flags);
        public IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags)
        {
            lock (packages) return new[] { Host.PackageName }.Concat(packages.Keys).Select(p => new PackageInfo { PackageName = p, VersionCode = 1 }).ToList();
        }
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags) => QueryIntentActivities(intent, (PackageInfoFlags)flags);
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var list = new List<ResolveInfo>();
            lock (packages)
                foreach (var kv in packages)
                    if ((intent.Package == null || intent.Package == kv.Key) && intent.Categories.Contains(Intent.CategoryLauncher))
                        list.Add(new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = kv.Key, Name = kv.Value } });
            return list;
        }
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            lock (packages)
                return packages.TryGetValue(packageName, out var activity) ? new Intent(Intent.ActionMain).SetComponent(new ComponentName(packageName, activity)) : null;
        }
        public ApplicationInfo GetApplicationInfo(string packageName, int flags) => new ApplicationInfo { PackageName = GetPackageInfo(packageName, flags).PackageName, ProcessName = packageName };
        /// <summary>The app's icon: a plain 48 x 48 bitmap.</summary>
        public Android.Graphics.Drawables.Drawable GetApplicationIcon(ApplicationInfo info) => new Android.Graphics.Drawables.BitmapDrawable(Android.Graphics.Bitmap.CreateBitmap(48, 48, Android.Graphics.Bitmap.Config.Argb8888));
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get { var m = new Android.Util.DisplayMetrics(); Host.FillMetrics(m); return m; } }
    }
    /// <summary>Reads the assets from the Assets folder beside the program.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal string Root => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets");
        public Stream Open(string fileName)
        {
            var p = Path.Combine(Root, fileName);
            if (!File.Exists(p)) throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(p);
        }
        public string[] List(string path)
        {
            var p = Path.Combine(Root, path);
            if (!Directory.Exists(p)) return new string[0];
            return Directory.GetFileSystemEntries(p).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }
    }
}

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        bool MoveToFirst();
        bool MoveToNext();
        bool IsAfterLast { get; }
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }
    /// <summary>A cursor over rows of a table kept in memory.</summary>
    public class ListCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns; readonly List<Dictionary<string, object>> rows; int position = -1;
        public ListCursor(string[] columns, List<Dictionary<string, object>> rows) { this.columns = columns; this.rows = rows; }
        public bool MoveToFirst() { position = 0; return rows.Count > 0; }
        public bool MoveToNext() { if (position < rows.Count) position++; return position < rows.Count; }
        public bool IsAfterLast => position >= rows.Count;
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        object Value(int i) => i >= 0 && i < columns.Length && rows[position].TryGetValue(columns[i], out var v) ? v : null;
        public string GetString(int columnIndex) => Value(columnIndex)?.ToString();
        /// <summary>
        /// Close does nothing here, so the cursor stays usable after it, while a closed Android
        /// cursor rejects further reads.
        /// </summary>
        public void Close() { }
    }
    public abstract class ContentObserver : Java.Lang.Object
    {
        /// <summary>
        /// The handler is ignored: DispatchChange always posts OnChange through Host, whereas
        /// Android runs it on the given handler, or on the calling thread when none is given.
        /// </summary>
        protected ContentObserver(Android.OS.Handler handler) { }
        public virtual void OnChange(bool selfChange) { }
        internal void DispatchChange(bool selfChange) => Host.Post(() => OnChange(selfChange));
    }
}
