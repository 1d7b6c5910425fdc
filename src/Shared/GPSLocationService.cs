/*
 * Runs a started Android service that feeds GPS fixes to Application.LocationAction. On creation,
 * if the app-level GPS switch is on, it asks the current BaseActivity for location permission. On
 * grant, it registers a listener with the GPS provider and, on Android 8.0 and later, moves itself
 * to the foreground with an ongoing notification built through NotificationUtils. On destruction,
 * it unregisters the listener and leaves the foreground if it entered it. The static IsTest flag
 * chooses the update interval and distance.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Widget;


namespace Shared
{
    [Service]
    public class GPSLocationService : Service
    {

        LocationManager locationManager;
        locationChange listener = new locationChange();

        /// <summary>
        /// Binding is not supported, so the service can only be started.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        /// <summary>
        /// This flag is read when initLocation runs after permission is granted, so it must be set
        /// before the service is created to take effect.
        /// </summary>
        public static bool IsTest;

        public override void OnCreate()
        {
            base.OnCreate();

            // When the switch is off or permission is refused, no listener is registered and no
            // notification is shown.
            if (Application.IsGpsEnable)
            {
                (Application.Activity as BaseActivity).SetGPSLocationPermission((result) =>
                {
                    if (result)
                    {
                        initLocation();
                        notification();
                    }

                });
            }


        }

        /// <summary>
        /// Set only just before StartForeground is called, so OnDestroy leaves the foreground only
        /// after having entered it.
        /// </summary>
        bool IsStopForeground = false;
        public override void OnDestroy()
        {
            // The updates asked for in initLocation stop with the service.
            locationManager?.RemoveUpdates(listener);

            if (IsStopForeground)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    IsStopForeground = false;
                    StopForeground(true);
                }
            }


            base.OnDestroy();
        }

        [Obsolete]
        void notification()
        {


            // The foreground start with a channel notification happens only on API 26 and above;
            // on older versions the service runs without a notification.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                IsStopForeground = true;
                //8.0 以上的 notification
                NotificationUtils notificationUtils = new NotificationUtils(this);
                var intent = new Intent(this, typeof(BaseActivity));
                // Tapping the notification opens BaseActivity. UpdateCurrent makes a pending
                // intent with the same request code take this intent's extras.
                var pendingIntent = PendingIntent.GetActivity(this, 3, intent, PendingIntentFlags.UpdateCurrent);
                Notification.Builder notificationBuilder = notificationUtils.getAndroidChannelNotification(Language.CurrentLanguage == "Chinese" ? "获取定位信息" : "Get Location Information", "", pendingIntent);
                // Notification id 1 stays attached to the service until StopForeground(true) in
                // OnDestroy removes it.
                StartForeground(1, notificationBuilder.Build());
            }


        }



        private void initLocation()
        {
            locationManager = GetSystemService(Context.LocationService).JavaCast<LocationManager>();
            // If the GPS provider is off, only a toast in the current language is shown and no
            // updates are requested. Nothing here asks again when the provider is switched on
            // later.
            if (!(locationManager.IsProviderEnabled(LocationManager.GpsProvider)))
            {

                if (Language.CurrentLanguage == "Chinese")
                {
                    Toast.MakeText(this, "请打开GPS...", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this, "Please open GPS...", ToastLength.Long).Show();
                }


            }
            else
            {

                // Test mode asks for a fix at most every 1000 ms or every 10 m of movement, while
                // normal mode uses 30000 ms or 100 m.
                if (IsTest)
                {
                    locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 1000, 10f, listener);

                    Console.WriteLine("RequestLocationUpdates 1秒 10米");
                }
                else
                {
                    locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 30000, 100f, listener);
                }


            }


        }

        public void OnLocationChanged(Android.Locations.Location location)
        {
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }


        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {

            // Sticky asks Android to recreate the service after it is killed. OnCreate then runs
            // again and repeats the permission request.
            return StartCommandResult.Sticky;
        }


        /// <summary>
        /// Receives fixes from LocationManager; only OnLocationChanged does anything.
        /// </summary>
        class locationChange : Java.Lang.Object, ILocationListener
        {


            public void OnLocationChanged(Android.Locations.Location location)
            {
                // Passes longitude first and latitude second, which is the reverse of the order
                // GDMapKit uses in its callback.
                Application.LocationAction?.Invoke(location.Longitude, location.Latitude);
            }

            public void OnProviderDisabled(string provider)
            {
            }

            public void OnProviderEnabled(string provider)
            {
            }

            public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
            {

            }
        }


        /// <summary>
        /// Creates the notification channel when constructed and builds notifications on that
        /// channel.
        /// </summary>
        class NotificationUtils
            : Notification.Builder
        {
            public static string channelId = "85521566";
            public static string channelName = "RENVETOChanneName";

            Android.App.NotificationManager mManager;
            Android.Content.Context context;

            [Obsolete]
            public NotificationUtils(Context context) : base(context)
            {
                this.context = context;
                createChannels();

            }


            public void createChannels()
            {

                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // The channel shows the package name as its name and uses high importance with
                    // no lights or vibration. Creating a channel whose id already exists does not
                    // add a duplicate.
                    NotificationChannel channel = new NotificationChannel(channelId, context.PackageName, NotificationImportance.High);
                    channel.EnableLights(false);
                    channel.EnableVibration(false);
                    channel.SetVibrationPattern(new long[] { 0 });
                    channel.LightColor = 0x38FF1234;
                    channel.LockscreenVisibility = NotificationVisibility.Private;
                    getManager().CreateNotificationChannel(channel);
                }
            }

            /// <summary>
            /// Looks up the system NotificationManager on first use and caches it for later calls.
            /// </summary>
            private NotificationManager getManager()
            {
                if (mManager == null)
                {
                    mManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

                }
                return mManager;
            }

            //获取Android8.0以上的 通知
            public Notification.Builder getAndroidChannelNotification(string title, string body, PendingIntent pendingIntent)
            {
                // notification calls this only on API 26 and above. The small icon is built from
                // the application icon's bitmap, and the notification is ongoing.
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    return new Notification.Builder(context, channelId)
              .SetContentTitle(title)
              .SetContentText(body)
              .SetContentIntent(pendingIntent)
              .SetSmallIcon(Android.Graphics.Drawables.Icon.CreateWithBitmap(((Android.Graphics.Drawables.BitmapDrawable)context.PackageManager.GetApplicationIcon(context.PackageManager.GetApplicationInfo(context.PackageName, 0))).Bitmap))
              .SetOngoing(true)
              .SetChannelId(channelId)
              .SetAutoCancel(true);

                }
                else
                {
                    return new Notification.Builder(context, channelId);
                }

            }
        }
    }
}
