/*
 * Hosts the app's Android activity. It sizes a root frame from the display, unpacks bundled assets
 * once per app version, and then hands the ready frame to shared code through static callbacks
 * such as RefreshUIAction. OnCreate sets up the screen, the multicast lock, the music service, the
 * volume observer and the phone/connectivity receiver, and OnDestroy undoes them before ending the
 * process. Each permission request stores the caller's callback in a field or in a code-keyed
 * table, and OnRequestPermissionsResult resolves it. Helper types watch media volume, bring the
 * task to the front, load local audio entries in the background, and launch other apps or intents.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Views;
using Android.Widget;
using Shared.Other;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Com.Renveto.ON;
using Newtonsoft.Json.Linq;
using Android.Database;
using Android.Provider;
using Android.Views.InputMethods;
using Android.Graphics;

namespace Shared
{
    /// <summary>
    /// Because locale, screen size and orientation are listed as handled changes, Android keeps
    /// this activity alive instead of recreating it on rotation or a language switch. OnCreate and
    /// its one-time setup therefore run once per launch. AdjustPan with StateHidden keeps the
    /// keyboard closed at start and pans rather than resizes; OnGlobalLayout adds its own shift of
    /// the frame on top of that.
    /// </summary>
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan)]
    public class BaseActivity : Activity, Com.Renveto.ON.ICommon, Android.Views.ViewTreeObserver.IOnGlobalLayoutListener
    {
        /// <summary>
        /// 安卓封装播放器锁
        /// </summary>
        private WifiManager.MulticastLock multicastLock;
        /// <summary>
        /// 监视器信息改变
        /// </summary>
        public static Action<BaseActivity> MonitorInfoChangedAction;
        /// <summary>
        ///     onCreate函数调用在此使用
        /// </summary>
        public static Action<BaseActivity, Android.App.Application> OnCreateActoin;
        /// <summary>
        /// 刷新用户界面
        /// </summary>
        public static Action<BaseActivity> RefreshUIAction;
        /// <summary>
        /// 每次显示的时候回调
        /// </summary>
        public static Action<BaseActivity> OnResumeAction;
        /// <summary>
        /// 网络状态改变
        /// </summary>
        public static Action<int> NetworkStateChanged;
        /// <summary>
        /// 销毁时回调
        /// </summary>
        public static Action<BaseActivity> OnDestroyAction;
        /// <summary>
        /// 保持屏幕启用
        /// </summary>
        public static bool KeepScreenON = true;
        /// <summary>
        /// The inner frame that shared UI code draws into. It is sized in OnCreate, published as
        /// Shared.Application.RootFrameLayout once assets are unpacked, and moved vertically by
        /// OnGlobalLayout.
        /// </summary>
        private Android.Widget.FrameLayout mainFrameLayout;
        /// <summary>
        /// 文件括号的Y坐标偏移量，默认是手机状态栏的高度
        /// </summary>
        public static int TopMargin = 0;
        /// <summary>
        /// 是否隐虚拟按键
        /// </summary>
        public static bool IsHideVirualButtons;

        /// <summary>
        /// OnCreate fills this once with the display size. OnGlobalLayout reuses its HeightPixels
        /// as the full-screen height when it works out how much the keyboard covers.
        /// </summary>
        Android.Util.DisplayMetrics metric = new Android.Util.DisplayMetrics();//初始化内存对象  

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                RENVETOUtils.WriteLine(string.Format("Activity 线程ID{0}", System.Threading.Thread.CurrentThread.ManagedThreadId));

                // Applying the immersive flags before base.OnCreate means the window starts
                // without navigation and status bars.
                if (IsHideVirualButtons)
                {
                    HideVirtualButtons(this);
                }

                // This must be set before the volume observer is registered further down, because
                // SettingsContentObserver.RegisterVolumeChangeReceiver builds its observer from
                // Shared.Application.Activity.
                Shared.Application.Activity = this;
                if (Shared.Application.IsPad)
                {
                    //横屏显示
                    RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
                }
                base.OnCreate(savedInstanceState);

                // With the bars hidden the app uses the whole panel, so real metrics are taken;
                // otherwise the size excludes system decorations.
                if (IsHideVirualButtons)
                {
                    WindowManager.DefaultDisplay.GetRealMetrics(metric);
                }
                else
                {
                    WindowManager.DefaultDisplay.GetMetrics(metric);
                }

                Shared.Application.CurrentWidth = metric.WidthPixels;
                // The frame height is reduced by TopMargin so that the frame still fits after it
                // is shifted down by the same amount. Example: on a 1080x1920 display with
                // TopMargin 60, the frame is 1080x1860 and sits 60 pixels from the top.
                Shared.Application.CurrentHeight = metric.HeightPixels - TopMargin;

                Android.Widget.FrameLayout layout = new Android.Widget.FrameLayout(this);
                // KeepScreenON is read only here, so changing it later has no effect on an already
                // created activity.
                mainFrameLayout = new Android.Widget.FrameLayout(this) { KeepScreenOn = KeepScreenON };
                layout.AddView(mainFrameLayout, new Android.Widget.FrameLayout.LayoutParams(Shared.Application.CurrentWidth, Shared.Application.CurrentHeight) { TopMargin = TopMargin });
                SetContentView(layout);

                // Registers this activity as the global layout listener, so OnGlobalLayout runs
                // whenever the window layout changes, including when the soft keyboard opens or
                // closes.
                Window.DecorView.ViewTreeObserver.AddOnGlobalLayoutListener(this);


                multicastLock = WifiManager.FromContext(this).CreateMulticastLock("WIFI");
                multicastLock.Acquire();
                initLanguage();
                StartService(new Intent(this, typeof(MusicService)));

                SettingsContentObserver.RegisterVolumeChangeReceiver();

                registerReceiver();
                com.renveto.on.Volume.Init();

                // This is the last step, so subscribers see the activity with its layout,
                // receivers and volume setup in place. Any exception earlier in the try block
                // skips this call and the remaining steps without reporting anything.
                OnCreateActoin?.Invoke(this, Application);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets immersive sticky flags on the given activity's decor view, hiding the navigation
        /// and status bars; after a swipe the system shows them only briefly. Below KitKat nothing
        /// is changed. OnGlobalLayout calls this again after layout changes, so the flags are
        /// reapplied.
        /// </summary>
        public static void HideVirtualButtons(Activity activity)
        {
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            { //19表示4.4
                //给当前Activity设置全屏显示

                SystemUiFlags uiOptions = SystemUiFlags.HideNavigation | SystemUiFlags.ImmersiveSticky | SystemUiFlags.LayoutStable | SystemUiFlags.Fullscreen | SystemUiFlags.LightNavigationBar;
                // A light status bar draws dark icons. The flag is added only when
                // Shared.Application.IsStatusBarBlack is set and the device runs Android 6.0 or
                // newer.
                if (Shared.Application.IsStatusBarBlack)
                {
                    if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
                    {//6.0及以上修改状态栏字体颜色
                        uiOptions |= SystemUiFlags.LightStatusBar;//android定义此变量23以上才调用
                    }
                }

                activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
            }
        }


        /// <summary>
        /// Holds the pending storage-permission callback. It is cleared as soon as it has been
        /// invoked, so each caller is answered once.
        /// </summary>
        private Action<bool> imageAction = null;
        /// <summary>
        /// Stores the callback, then either asks for both storage permissions or, if they are
        /// already granted or the device is below Android 6.0, answers true at once. A second call
        /// before the result arrives replaces the first callback. OnRequestPermissionsResult
        /// answers from the WriteExternalStorage entry only.
        /// </summary>
        public void SetImagePermission(Action<bool> action)
        {
            imageAction = action;
            if (BuildVersionCodes.M <= Android.OS.Build.VERSION.SdkInt && (CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Denied))
            {
                RequestPermissions(new string[] { Android.Manifest.Permission.WriteExternalStorage, Android.Manifest.Permission.ReadExternalStorage }, 255);
            }
            else
            {
                if (imageAction != null)
                {
                    imageAction(true);
                    imageAction = null;
                }
            }
        }

        /// <summary>
        /// Holds the pending camera callback, which OnRequestPermissionsResult answers from the
        /// Camera entry.
        /// </summary>
        Action<bool> cameraAction = null;
        public void SetCamera(Action<bool> action)
        {
            cameraAction = action;
            if (BuildVersionCodes.M <= Android.OS.Build.VERSION.SdkInt && CheckSelfPermission(Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Denied)
            {
                // Request code 255 is shared by several of these methods. Results are therefore
                // told apart by permission name in OnRequestPermissionsResult, not by code.
                RequestPermissions(new string[] { Android.Manifest.Permission.Camera }, 255);
            }
            else
            {
                if (cameraAction != null)
                {
                    cameraAction(true);
                    cameraAction = null;
                }
            }
        }

        private Action<bool> readPhoneStateAction = null;
        /// <summary>
        /// 安卓6.0权限判断动态获取手机状态判断
        /// </summary>
        /// <param name="action"></param>
        public void SetPhoneState(Action<bool> action)
        {
            // Seven phone-related permissions are checked and requested together. The callback is
            // answered only from the ReadPhoneState entry of the result, so that entry's grant
            // decides the value passed back.
            readPhoneStateAction = action;
            if (BuildVersionCodes.M <= Android.OS.Build.VERSION.SdkInt && (CheckSelfPermission(Android.Manifest.Permission.ReadPhoneState) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.CallPhone) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.ReadCallLog) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.WriteCallLog) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.AddVoicemail) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.UseSip) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.ProcessOutgoingCalls) == Android.Content.PM.Permission.Denied))
            {
                RequestPermissions(new string[] { Android.Manifest.Permission.ReadPhoneState, Android.Manifest.Permission.CallPhone, Android.Manifest.Permission.ReadCallLog, Android.Manifest.Permission.WriteCallLog,
                    Android.Manifest.Permission.AddVoicemail, Android.Manifest.Permission.UseSip, Android.Manifest.Permission.ProcessOutgoingCalls }, 255);
            }
            else
            {
                if (readPhoneStateAction != null)
                {
                    readPhoneStateAction(true);
                    readPhoneStateAction = null;
                }
            }
        }

        private Action<bool> readWriteContactAction = null;
        /// <summary>
        /// 安卓6.0权限判断读写联系人
        /// </summary>
        /// <param name="action"></param>
        public void ReadWriteContact(Action<bool> action)
        {
            // Uses code 255, as most of the other requests here do. In OnRequestPermissionsResult
            // the ReadContacts case tells this request apart from SetContactsPermission, which
            // uses 254.
            readWriteContactAction = action;
            if (BuildVersionCodes.M <= Android.OS.Build.VERSION.SdkInt && (CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.WriteContacts) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.GetAccounts) == Android.Content.PM.Permission.Denied))
            {
                RequestPermissions(new string[] { Android.Manifest.Permission.ReadContacts, Android.Manifest.Permission.WriteContacts, Android.Manifest.Permission.GetAccounts }, 255);
            }
            else
            {
                if (readWriteContactAction != null)
                {
                    readWriteContactAction(true);
                    readWriteContactAction = null;
                }
            }
        }

        private Action<bool> audioRecordAction = null;
        /// <summary>
        /// 安卓6.0权限判断动态录音权限
        /// </summary>
        /// <param name="action"></param>
        public void AudioRecord(Action<bool> action)
        {
            // Same pattern as the other single-permission requests: store the callback, request if
            // denied on Android 6.0 or newer, otherwise answer true at once and clear it.
            audioRecordAction = action;
            if (BuildVersionCodes.M <= Android.OS.Build.VERSION.SdkInt && CheckSelfPermission(Android.Manifest.Permission.RecordAudio) == Android.Content.PM.Permission.Denied)
            {
                RequestPermissions(new string[] { Android.Manifest.Permission.RecordAudio }, 255);
            }
            else
            {
                if (audioRecordAction != null)
                {
                    audioRecordAction(true);
                    audioRecordAction = null;
                }
            }
        }

        /// <summary>
        /// The next request code handed out by SetPermission. It starts at 10000 and grows by one
        /// per request, so each pending request gets its own code.
        /// </summary>
        int maxCode = 10000;
        /// <summary>
        /// Maps each SetPermission request code to its callback. An entry is removed when its
        /// result arrives, so several requests can be pending at once, unlike the single-field
        /// requests.
        /// </summary>
        Dictionary<int, Action<bool>> permissionLists = new Dictionary<int, Action<bool>>();
        /// <summary>
        /// Asks for one named permission, with a fresh code for each call. Unlike the other methods
        /// here, this one has no Android-version check. When the permission is not denied, the
        /// callback gets true immediately and nothing is stored.
        /// </summary>
        public void SetPermission(Action<bool> action, string permission)
        {
            if (CheckSelfPermission(permission) == Android.Content.PM.Permission.Denied)
            {
                // The post-increment hands out the current value and then advances it. For
                // example, the first call uses 10000 and leaves maxCode at 10001.
                var code = maxCode++;
                permissionLists[code] = action;
                RequestPermissions(new string[] { permission }, code);
            }
            else
            {
                action?.Invoke(true);
            }
        }

        private Action<bool> gpsLocationAction = null;
        public void SetGPSLocationPermission(Action<bool> action)
        {
            gpsLocationAction = action;
            // Both fine and coarse location are requested. The result is answered from the
            // AccessFineLocation entry only.
            if (BuildVersionCodes.M <= Android.OS.Build.VERSION.SdkInt && (CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Denied || CheckSelfPermission(Android.Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Denied))
            {
                RequestPermissions(new string[] { Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.AccessCoarseLocation }, 255);
            }
            else
            {
                if (gpsLocationAction != null)
                {
                    gpsLocationAction(true);
                    gpsLocationAction = null;
                }
            }
        }
        /// <summary>
        /// A single receiver instance, so OnDestroy can unregister the same object that
        /// registerReceiver registered.
        /// </summary>
        MyBroadcastReceive myBroadcastReceive = new MyBroadcastReceive();
        /// <summary>
        /// Registers for phone-state, outgoing-call and connectivity broadcasts, and sets the
        /// static call-state hooks on MyBroadcastReceive. The two lambdas share the local
        /// beforeValue, which keeps its value between calls while the activity lives.
        /// </summary>
        private void registerReceiver()
        {
            IntentFilter filter = new IntentFilter();
            filter.AddAction("android.intent.action.PHONE_STATE");
            filter.AddAction("android.intent.action.NEW_OUTGOING_CALL");
            filter.AddAction("android.net.conn.CONNECTIVITY_CHANGE");
            filter.AddAction("android.intent.category.DEFAULT");
            RegisterReceiver(myBroadcastReceive, filter);

            // This starts at 10 and is overwritten with the music volume percentage whenever
            // ActioRinging runs.
            int beforeValue = 10;

            MyBroadcastReceive.ActionIdle = () =>
            {
                Android.Media.AudioManager audioManager = (Android.Media.AudioManager)this.GetSystemService(Context.AudioService);
                // The volume is converted to a percentage of the stream maximum and truncated.
                // Example: level 7 of a maximum of 15 gives 7*100/15 = 46.67, which becomes 46.
                var value = (int)(audioManager.GetStreamVolume(Android.Media.Stream.Music) * 100f / audioManager.GetStreamMaxVolume(Android.Media.Stream.Music));
                // VolumeChange is called only when a handler is set and the current percentage
                // differs from beforeValue. The value passed is beforeValue, the one captured by
                // ActioRinging.
                if (com.renveto.on.Volume.VolumeChange != null && beforeValue != value)
                {
                    com.renveto.on.Volume.VolumeChange(beforeValue);
                }
            };
            MyBroadcastReceive.ActioRinging = () =>
            {
                Android.Media.AudioManager audioManager = (Android.Media.AudioManager)this.GetSystemService(Context.AudioService);
                // Records the music volume percentage at the time ActioRinging runs, so that
                // ActionIdle can compare against it later.
                beforeValue = (int)(audioManager.GetStreamVolume(Android.Media.Stream.Music) * 100f / audioManager.GetStreamMaxVolume(Android.Media.Stream.Music));
            };
        }

        private Action<bool> contactsAction = null;
        public void SetContactsPermission(Action<bool> action)
        {
            contactsAction = action;
            if (BuildVersionCodes.M <= Android.OS.Build.VERSION.SdkInt && CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == Android.Content.PM.Permission.Denied)
            {
                // Code 254 keeps this read-only contacts request apart from ReadWriteContact's 255
                // request for the same permission.
                RequestPermissions(new string[] { Android.Manifest.Permission.ReadContacts }, 254);
            }
            else
            {
                if (contactsAction != null)
                {
                    contactsAction(true);
                    contactsAction = null;
                }
            }
        }

        /// <summary>
        /// Resolves permission results in two independent passes. First, a SetPermission callback
        /// is looked up by request code and answered from the first grant result. Then every
        /// returned permission name is checked, and the matching single-field callback is answered
        /// and cleared. Both passes run for every result.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            if (permissionLists.ContainsKey(requestCode))
            {
                var action = permissionLists[requestCode];
                permissionLists.Remove(requestCode);
                // An empty result array, which is delivered when the request is interrupted,
                // counts as a denial here, so the callback gets false.
                if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    if (action != null)
                    {
                        action(true);
                    }
                }
                else
                {
                    if (action != null)
                    {
                        action(false);
                    }
                }
            }
            // Permissions without a case here, such as ReadExternalStorage or CallPhone, fall to
            // default. Their grants are not checked on their own; each group's callback depends on
            // the one permission named in its case.
            for (int i = 0; i < permissions.Length; i++)
            {
                switch (permissions[i])
                {
                    case Android.Manifest.Permission.AccessFineLocation://获取GPS定位权限
                        if (grantResults[i] == Android.Content.PM.Permission.Granted)
                        {
                            if (gpsLocationAction != null)
                            {
                                gpsLocationAction(true);
                            }
                            gpsLocationAction = null;
                        }
                        else
                        {
                            gpsLocationAction?.Invoke(false);
                            gpsLocationAction = null;
                        }
                        break;
                    case Android.Manifest.Permission.ReadPhoneState:
                        if (readPhoneStateAction != null)
                        {
                            if (grantResults[i] == Android.Content.PM.Permission.Granted)
                            {
                                readPhoneStateAction(true);
                            }
                            else
                            {
                                readPhoneStateAction(false);
                            }
                            readPhoneStateAction = null;
                        }
                        break;
                    case Android.Manifest.Permission.ReadContacts:
                        // Both contact requests ask for ReadContacts, so the request code decides
                        // whether the plain contacts callback or the read/write callback is
                        // answered.
                        if (requestCode == 254)
                        {
                            if (grantResults[i] == Android.Content.PM.Permission.Granted)
                            {
                                contactsAction?.Invoke(true);
                            }
                            else
                            {
                                contactsAction?.Invoke(false);
                            }
                            contactsAction = null;
                        }
                        if (requestCode == 255)
                        {
                            if (grantResults[i] == Android.Content.PM.Permission.Granted)
                            {
                                readWriteContactAction?.Invoke(true);
                            }
                            else
                            {
                                readWriteContactAction?.Invoke(false);
                            }
                            readWriteContactAction = null;
                        }
                        break;
                    case Android.Manifest.Permission.RecordAudio:
                        if (audioRecordAction != null)
                        {
                            if (grantResults[i] == Android.Content.PM.Permission.Granted)
                            {
                                audioRecordAction(true);
                            }
                            else
                            {
                                audioRecordAction(false);
                            }
                            audioRecordAction = null;
                        }
                        break;
                    case Android.Manifest.Permission.Camera:
                        if (cameraAction != null)
                        {
                            if (grantResults[i] == Android.Content.PM.Permission.Granted)
                            {
                                cameraAction(true);
                            }
                            else
                            {
                                cameraAction(false);
                            }
                            cameraAction = null;
                        }
                        break;
                    case Android.Manifest.Permission.WriteExternalStorage://有一个结果就返回，若需要两个权限同时存在，则把这两个权限合并成一个权限来判断
                        if (imageAction != null)
                        {
                            if (grantResults[i] == Android.Content.PM.Permission.Granted)
                            {
                                imageAction(true);
                            }
                            else
                            {
                                imageAction(false);
                            }
                            imageAction = null;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on every return to the foreground, not only the first, so subscribers must
            // allow repeated calls.
            OnResumeAction?.Invoke(this);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            // The null check makes the asset unpack and first UI refresh happen only on the first
            // focus gain. Later focus changes do nothing here.
            if (hasFocus && Shared.Application.RootFrameLayout == null)
            {
                initImages(() =>
                {
                    // initImages calls back from a worker thread. Post moves publishing the frame
                    // and RefreshUIAction onto the UI thread, after the frame has been laid out.
                    mainFrameLayout.Post(() =>
                    {
                        Shared.Application.RootFrameLayout = mainFrameLayout;
                        RefreshUIAction?.Invoke(this);
                    });
                });
            }
        }

        public static System.Action BackKeyAction;

        /// <summary>
        /// OnKeyDown compares this with DateTime.MaxValue. Only when other code has set it to that
        /// value does the back key move the task to the background.
        /// </summary>
        public static DateTime VerifyDateTime = DateTime.Now;

        /// <summary>
        /// Every back-key press fires BackKeyAction, and the event still continues down the normal
        /// dispatch, so OnKeyDown also sees it.
        /// </summary>
        public override bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Down)
            {
                BackKeyAction?.Invoke();
            }
            return base.DispatchKeyEvent(e);
        }

        //框架底层有捕获返回键操作，如需继续处理返回键逻辑，可重写此方法
        public override bool OnKeyDown([Android.Runtime.GeneratedEnum]Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                // The back key is always reported as handled, so the activity never finishes
                // through it. When the flag is MaxValue it is reset to MinValue, so one press
                // sends the task back and further presses do nothing until the flag is set again.
                if (VerifyDateTime == DateTime.MaxValue)
                {
                    VerifyDateTime = DateTime.MinValue;
                    MoveTaskToBack(false);
                }
                return true;
            }
            // Other keys go on to the default Activity handling, so the volume keys still change
            // the volume.
            return base.OnKeyDown(keyCode, e);
        }

        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                // A result with code 48 is read as a picked contact. Without data the callback
                // receives two nulls.
                case 48:
                    {
                        if (data == null)
                        {
                            Contacts.ContactAction?.Invoke(null, null);
                        }
                        else
                        {
                            String phoneResult = null; String nameResult = null;
                            ICursor cursor = null;
                            if (data.Data != null)
                                cursor = ContentResolver.Query(data.Data, new string[] { ContactsContract.Contacts.InterfaceConsts.DisplayName, ContactsContract.CommonDataKinds.Phone.Number }, null, null, null);
                            if (cursor != null)
                            {
                                // If the cursor holds several rows, each one overwrites the last,
                                // so the values from the final row are reported.
                                while (cursor.MoveToNext())
                                {
                                    nameResult = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.DisplayName));
                                    phoneResult = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number));
                                }
                                cursor.Close();
                            }
                            if (phoneResult != null)
                            {
                                // Dashes become spaces and then all spaces are removed. Example:
                                // "12-34 56" becomes "12 34 56" and then "123456".
                                phoneResult = phoneResult.Replace("-", " ");
                                phoneResult = phoneResult.Replace(" ", "");
                            }
                            Contacts.ContactAction?.Invoke(nameResult, phoneResult);
                        }
                    }
                    break;
            }
        }

        protected override void OnDestroy()
        {
            // Clean-up runs in the reverse spirit of OnCreate: subscribers first, then the
            // service, lock, receiver and observer are released.
            base.OnDestroy();
            OnDestroyAction?.Invoke(this);
            StopService(new Intent(this, typeof(MusicService)));

            if (multicastLock != null)
            {
                multicastLock.Release();
            }
            UnregisterReceiver(myBroadcastReceive);

            SettingsContentObserver.UnregisterVolumeChangeReceiver();

            // Ending the process means every static value here, such as the callbacks, TopMargin
            // and VerifyDateTime, starts fresh on the next launch rather than surviving from this
            // one.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        private void initLanguage()
        {
            // Only the language part of the default locale is checked. Example: a Chinese locale
            // with any region gives "zh" and selects Chinese, while "fr" or "en" select English.
            String currentLanguage = Java.Util.Locale.Default.Language;

            if ("zh" == currentLanguage)
            {
                Language.CurrentLanguage = "Chinese";
            }
            else
            {
                Language.CurrentLanguage = "English";
            }
        }

        /// <summary>
        /// Set by writeFiles when any asset fails to copy. initImages reads it to decide whether to
        /// store the version.
        /// </summary>
        private bool unpackFailed;
        /// <summary>
        /// Copies the asset tree under path into Shared.Application.RootPath, recursing into
        /// folders. Entries named license, images or webkit and any .zip are skipped. A name
        /// containing a dot, or starting with the given prefix, is treated as a file; anything else
        /// is treated as a folder.
        /// </summary>
        private void writeFiles(String path)
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Shared.Application.RootPath, path));
            foreach (var file in this.Assets.List(path))
            {
                String fileLower = file.ToLower();
                if (fileLower == "license" || fileLower == "images" || fileLower == "webkit")
                {
                    continue;
                }
                if (file.EndsWith(".zip"))
                {
                    continue;
                }

                if (fileLower.Split('.').Length > 1 || fileLower.StartsWith("linphonerc_"))
                {
                    System.IO.Stream assetStream = null;
                    try
                    {
                        // Only nested paths are written. A file at the asset root, where path is
                        // empty, is passed over.
                        if (path != "")
                        {
                            assetStream = this.Assets.Open(path + "/" + file);

                            // A false return or an exception marks the whole unpack as failed, but
                            // the loop continues with the remaining assets.
                            if (!IO.FileUtils.WriteFileByInputStream(path + "/" + file, assetStream))
                            {
                                unpackFailed = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        unpackFailed = true;
                    }
                    finally
                    {
                        if (assetStream != null)
                        {
                            assetStream.Close();
                        }
                    }
                }
                else
                {
                    // The empty root path is not joined with a slash, so child paths look like
                    // "dir/sub" rather than "/dir".
                    if (path == "")
                    {
                        writeFiles(file);
                    }
                    else
                    {
                        writeFiles(path + "/" + file);
                    }
                }
            }
        }

        private void initImages(Action action)
        {
            // The package version code decides whether assets need unpacking. A stored value equal
            // to it means an earlier unpack already finished for this build.
            int version = PackageManager.GetPackageInfo(this.Application.PackageName, 0).VersionCode;

            // The copying runs on a worker thread, so the UI thread is not blocked during a large
            // unpack.
            Task.Run(() =>
            {
                try
                {
                    ISharedPreferences sp = GetSharedPreferences("PrivateData", FileCreationMode.Private);
                    if (sp.GetInt("Version", -1) == version)
                    {
                        return;
                    }

                    // The version is stored only after every file was copied, so a failed copy
                    // leaves the old value and the unpack runs again on the next start.
                    writeFiles("");
                    if (unpackFailed)
                    {
                        return;
                    }
                    ISharedPreferencesEditor editor = sp.Edit();
                    editor.PutInt("Version", version);
                    // Apply queues the write, and Commit then writes synchronously before the
                    // callback runs.
                    editor.Apply();
                    editor.Commit();
                }
                catch (Exception e)
                {

                }
                finally
                {
                    // The callback runs in every case: when the version already matches, after a
                    // successful or failed unpack, and after an exception. The first UI refresh
                    // therefore always happens.
                    action();
                }
            });
        }

        /// <summary>
        ///     This is a public function that allow xplatform to control monitor scene !
        /// </summary>
        /// <param name="p0"></param>
        public void ControlMonitorScene(MonitorData p0)
        {
            // Implements the interface call by forwarding the data to whichever static handler
            // shared code has set. If none is set, nothing happens.
            Shared.BaseActivity.ControlMonitorSceneAction?.Invoke(p0);
        }

        /// <summary>
        ///     Get xplatform message push content.
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        public void MonitorMessagePush(string p0, string p1)
        {
            // Forwards the pushed message's two strings unchanged to MonitorMessagePushAction.
            Shared.BaseActivity.MonitorMessagePushAction?.Invoke(p0, p1);
        }

        /// <summary>
        /// 控制房间
        /// </summary>
        public static Action<MonitorData> ControlMonitorSceneAction;

        /// <summary>
        /// 消息更新出去
        /// </summary>
        public static Action<string, string> MonitorMessagePushAction;

        /// <summary>
        /// 点击房间的时候调用,如果是安防界面返回,btns的Style返回安防得bypass类型
        /// </summary>
        public static Action<MonitorData> MonitorSceneDataAction;

        /// <summary>
        ///     Passes the monitor scene data on.
        /// </summary>
        /// <param name="p0"></param>
        public void MonitorSceneData(MonitorData p0)
        {
            // Forwards to MonitorSceneDataAction in the same way as the other interface methods.
            Shared.BaseActivity.MonitorSceneDataAction?.Invoke(p0);
        }

        /// <summary>
        /// Shifts the root frame up just enough to keep the focused text field above the keyboard,
        /// then reapplies the immersive flags if they are in use.
        /// </summary>
        public void OnGlobalLayout()
        {
            Rect visibleBounds = new Rect();
            mainFrameLayout.GetWindowVisibleDisplayFrame(visibleBounds);
            //计算非EditView区域高度
            int heightDifference = metric.HeightPixels - (visibleBounds.Bottom - visibleBounds.Top);
            // The height the window loses is added to the focus bottom, then the screen height is
            // subtracted. Example: screen 1920, visible 1120 tall gives a difference of 800. A
            // focus bottom of 1500 gives 1500+800-1920 = 380, so the frame moves to TopMargin-390;
            // a focus bottom of 1000 gives -120, so the frame stays at TopMargin.
            int distance = Math.Max(EditText.FocusBottom, EditTextView.FocusBottom) + heightDifference - metric.HeightPixels;
            if (0 < distance)
            {

                mainFrameLayout.SetY(TopMargin - distance - 10);
            }
            else
            {
                mainFrameLayout.SetY(TopMargin);
            }

            if (IsHideVirualButtons)
            {
                HideVirtualButtons(this);
            }
        }

        public void MoveToFront()
        {
            // Hands off to SystemHelper, which does nothing when the app is already in the
            // foreground.
            SystemHelper.SetTopApp(BaseContext);
        }

        private enum RequestCode
        {
            ActionLocationSourceSettings = 100,
        }
    }

    /// <summary>
    /// Watches system settings for changes while no call is active, and reports the music volume as
    /// a percentage through VolumeChange. The observer and its context are static, so one
    /// registration is active at a time, and Unregister removes the latest one.
    /// </summary>
    class SettingsContentObserver : ContentObserver
    {
        private static SettingsContentObserver settingsContentObserver;
        private static Context context;
        public SettingsContentObserver(Context c, Handler handler) : base(handler)
        {
            // The static context is written here, which is why RegisterVolumeChangeReceiver can
            // use it right after constructing the observer.
            context = c;
        }

        public override void OnChange(bool selfChange)
        {
            base.OnChange(selfChange);
            // Volume changes during a call are ignored; the receiver's idle and ringing hooks
            // handle the call period instead.
            if (MyBroadcastReceive.IsCalling)
            {
                return;
            }
            Android.Media.AudioManager audioManager = (Android.Media.AudioManager)context.GetSystemService(Context.AudioService);
            float currentVolume = audioManager.GetStreamVolume(Android.Media.Stream.Music) * 100f / audioManager.GetStreamMaxVolume(Android.Media.Stream.Music);
            if (com.renveto.on.Volume.VolumeChange != null)
            {
                RENVETOUtils.WriteLine($"媒体音量变化Volume:{currentVolume}");
                com.renveto.on.Volume.VolumeChange((int)currentVolume);
            }
        }

        public static void RegisterVolumeChangeReceiver()
        {
            settingsContentObserver = new SettingsContentObserver(Shared.Application.Activity, new Handler());
            // Passing true also watches the URIs below the settings root, so volume changes stored
            // there trigger OnChange.
            context.ContentResolver.RegisterContentObserver(Settings.System.ContentUri, true, settingsContentObserver);
        }

        public static void UnregisterVolumeChangeReceiver()
        {
            context.ContentResolver.UnregisterContentObserver(settingsContentObserver);
        }
    }

    static class SystemHelper
    {
        /// <summary>
        /// 判断是否存在APP
        /// </summary>
        public static bool AppIsExist(Context context, string packageNameTarget)
        {
            return true;
        }

        /// <summary>
        /// Does nothing when the app is already in the foreground. Otherwise it checks up to 100
        /// running tasks and moves to the front the first one whose top activity belongs to this
        /// package.
        /// </summary>
        public static void SetTopApp(Context context)
        {
            if (isRunningForeground(context))
            {
                return;
            }
            ActivityManager activityManager = (ActivityManager)context.GetSystemService(Context.ActivityService);
            IList<ActivityManager.RunningTaskInfo> tasksInfo = activityManager.GetRunningTasks(100);
            if (tasksInfo.Count > 0)
            {
                foreach (ActivityManager.RunningTaskInfo item in tasksInfo)
                {
                    if (item.TopActivity.PackageName == context.PackageName)
                    {
                        activityManager.MoveTaskToFront(item.Id, 0);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 应用程序是否运行在前台
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private static bool isRunningForeground(Context context)
        {
            // The app counts as foreground when any process with foreground importance has this
            // app's process name. Without such a process, false is returned.
            ActivityManager activityManager = (ActivityManager)context.GetSystemService(Context.ActivityService);
            IList<ActivityManager.RunningAppProcessInfo> appProcessInfos =
                activityManager.RunningAppProcesses;
            foreach (ActivityManager.RunningAppProcessInfo appProcess in appProcessInfos)
            {
                if (appProcess.Importance == Importance.Foreground)
                {
                    if (appProcess.ProcessName == context.ApplicationInfo.ProcessName)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Describes one audio entry. The static constructor starts a background scan of local audio
    /// the first time the type is used, so MusicInfoList is empty until that scan finishes. The
    /// scan needs Application.Activity to be set already.
    /// </summary>
    [Serializable]
    public class MusicInfo
    {
        /// <summary>
        /// 数据够用就行
        /// </summary>
        private static volatile List<MusicInfo> musicInfoList = new List<MusicInfo>();
        /// <summary>
        /// Returns whichever list reference is current. Callers holding an earlier reference keep
        /// the empty list rather than seeing the loaded one.
        /// </summary>
        public static List<MusicInfo> MusicInfoList
        {
            get
            {
                return musicInfoList;
            }
        }

        static MusicInfo()
        {
            Task.Run(() =>
            {
                var list = new List<MusicInfo>();
                ICursor cursor = Application.Activity.ContentResolver.Query(MediaStore.Audio.Media.ExternalContentUri, new String[] { "_id", /*歌曲编号*/ "title", /*歌曲标题*/"artist", /*歌手*/"album", /*专辑*/ "album_id",/*专辑编号*/ "_data", /*路径*/"_size" /*文件大小*/, "duration"/*时长*/ }, null, null, null);
                // The query runs on a worker thread when the type is first touched; the list is
                // filled aside and then takes MusicInfoList's place, so a reader sees it empty or
                // whole, never while it is being filled.
                cursor.MoveToFirst();
                while (!cursor.IsAfterLast)
                {
                    list.Add(new MusicInfo()
                    {
                        SourceType = "Local",
                        ID = cursor.GetString(cursor.GetColumnIndex("_id"))?.Trim('<').Trim('>').Replace("&", ""),
                        Title = cursor.GetString(cursor.GetColumnIndex("title"))?.Trim('<').Trim('>').Replace("&", ""),
                        Artist = cursor.GetString(cursor.GetColumnIndex("artist"))?.Trim('<').Trim('>').Replace("&", ""),
                        Album = cursor.GetString(cursor.GetColumnIndex("album"))?.Trim('<').Trim('>').Replace("&", ""),
                        AlbumId = cursor.GetString(cursor.GetColumnIndex("album_id"))?.Trim('<').Trim('>').Replace("&", ""),
                        Data = cursor.GetString(cursor.GetColumnIndex("_data"))?.Replace("&", ""),
                        Size = cursor.GetString(cursor.GetColumnIndex("_size"))?.Trim('<').Trim('>').Replace("&", ""),
                        Duration = cursor.GetString(cursor.GetColumnIndex("duration"))?.Trim('<').Trim('>').Replace("&", "")
                    });
                    // Loading stops once 500 entries have been collected, so larger libraries are
                    // cut off at that count.
                    if (500 <= list.Count)
                    {
                        break;
                    }
                    cursor.MoveToNext();
                }
                cursor.Close();
                musicInfoList = list;
            });
        }
        /// <summary>
        /// 是目录，与文件相对应
        /// </summary>
        public bool IsDirectory = true;
        public String Title;//标题  
        public String Artist;//歌手  
        public String Album;//专辑  
        public String AlbumId;//专辑ID,专辑图片  
        public String Data;//歌曲文件路径  
        public String Size;//歌曲文件大小String电影音质  
        public String Duration;//歌曲时间长度String电影时间  
        public String ID;//音乐文件ID，DLNA：objectid  
        public String URL;//DLNA:resurl  
        public String filename;//DNLA:filename  
        public string dlnalistName;  //区分不同的DLNA  

        public String Image;
        public String Cntype;
        public String Cnkey;
        public String SourceType;
        public String SourceName;
        public object Tag;
    }

    /// <summary>
    /// Starts other apps by package name and starts activities by intent action, using the activity
    /// stored in Shared.Application.
    /// </summary>
    public class CommonClass
    {
        public static void OpenApp(string packetName)
        {
            // It returns quietly when there is no activity, no name, or the package is not
            // installed, so callers get no signal of failure.
            if (Application.Activity == null || packetName == null)
            {
                return;
            }
            if (!isAvilible(Application.Activity, packetName))
            {
                return;
            }
            var info = Application.Activity.PackageManager.GetPackageInfo(packetName, 0);
            if (info == null)
            {
                return;
            }
            //创建要跳转APP的intent
            Intent i = new Intent(Intent.ActionMain, null);
            i.AddCategory(Intent.CategoryLauncher);
            i.SetPackage(info.PackageName);
            // Only launcher activities of the target package are matched; the first match is
            // started. A package without one is not launched.
            IList<Android.Content.PM.ResolveInfo> list = Application.Activity.PackageManager.QueryIntentActivities(i, 0);
            if (list.Count>0)
            {
                Android.Content.PM.ResolveInfo resolve = list[0];
                string packageName = resolve.ActivityInfo.PackageName;//获得该应用程序的启动Activity的包名
                string className = resolve.ActivityInfo.Name;//获得应用程序的启动Activity name属性

                var LaunchIntent = new Intent(Intent.ActionMain);
                LaunchIntent.AddCategory(Intent.CategoryLauncher);
                LaunchIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ResetTaskIfNeeded);
                // SetAction replaces the main action given to the constructor, so the started
                // intent carries the view action with the launcher category and an explicit
                // component.
                LaunchIntent.SetAction(Intent.ActionView);
                Android.Content.ComponentName cn = new Android.Content.ComponentName(packageName, className);
                LaunchIntent.SetComponent(cn);
                Application.Activity.StartActivity(LaunchIntent);
            }
        }

        /**
         * 判断手机是否安装某个应用
         * 
         * @param context
         * @param packageName
         *            应用包名
         * @return
         */
        public static bool isAvilible(Context context, string packageName)
        {
            //获取packagemanager
            var packageManager = context.PackageManager;
            //获取所有已安装程序的包信息
            var packageInfos = packageManager.GetInstalledPackages(0);
            //用于存储所有已安装程序的包名
            List<string> packageNames = new List<string>();
            //从pinfo中将包名字逐一取出，压入pName list中
            if (packageInfos != null)
            {
                // Every installed package name is collected and then searched, so the cost grows
                // with the number of installed apps. A null package list gives false.
                for (int i = 0; i < packageInfos.Count; i++)
                {
                    packageNames.Add(packageInfos[i].PackageName);
                }
            }
            //判断packageNames中是否有目标程序的包名，有TRUE，没有FALSE
            return packageNames.Contains(packageName);
        }

        public static void OpenAction(string action)
        {
            try
            {
                // Starts whatever activity handles the action string. Any failure, such as no
                // handler for the action or no current activity, is swallowed.
                Application.Activity.StartActivity(new Intent(action));
            }
            catch
            {

            }
        }
    }

}
