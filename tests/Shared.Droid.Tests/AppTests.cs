/*
 * Exercises the app-wide services of the shared library against a launched TestActivity: language
 * lookup from the assets ini, file helpers under the root path, first-start unpacking and
 * lifecycle hooks, back key handling, system bar flags, permission requests, volume, connectivity,
 * the media store track list and opening other apps. Each test runs its body on the UI thread
 * through App.Run, which keeps one activity for the whole run. So any static hook, locale, granted
 * set or network a test changes is put back in a finally block before the next test sees it. Host
 * drives the device side: it launches activities, sends broadcasts and key presses, and runs
 * queued work with RunPending or RunUntil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Views;
using Xunit;
using Path = System.IO.Path;
using Stream = Android.Media.Stream;

namespace Shared.Droid.Tests
{
    public class AppTests
    {
        /// <summary>Launches a second activity of the app, as a screen opening another, and closes it.</summary>
        static TestActivity LaunchAndClose(Action<TestActivity> whileOpen = null)
        {
            // Host.Launch starts a new TestActivity on top of App.Activity. Finishing it right
            // after is what the lifecycle test expects to end in one more resume.
            var activity = Host.Launch<TestActivity>();
            // The optional callback sees the new activity while it is still open, before Finish is
            // called.
            whileOpen?.Invoke(activity);
            activity.Finish();
            return activity;
        }

        [Fact]
        public void LanguageReadsTheAssetsIniInTheLocalesSection()
        {
            App.Run(() =>
            {
                // With the English locale the English section is in use. ID 12 reads Cancel, and
                // an ID with no entry, such as 99, reads as the empty string instead of throwing.
                Assert.Equal("English", Language.CurrentLanguage);
                Assert.Equal(new[] { "English", "Chinese" }, Language.GetAllLanguage());
                Assert.Equal("Cancel", Language.StringByID(12));
                Assert.Equal("", Language.StringByID(99));
                // Controls given a TextID take their text from the same table, so the button shows
                // entry 1 and the text view entry 12.
                var button = new Button { TextID = 1 };
                var text = new TextView { TextID = 12 };
                Assert.Equal(new[] { "Save", "Cancel" }, new[] { button.Text, text.Text });

                // Changing the locale alone does not switch the language; it is read again when an
                // activity is created, so a second activity is launched and closed before
                // checking. The Chinese section has no entry 12, which reads as empty.
                Host.Locale = new Java.Util.Locale("zh", "CN");
                try
                {
                    LaunchAndClose();
                    Assert.Equal("Chinese", Language.CurrentLanguage);
                    Assert.Equal("保存", Language.StringByID(1));
                    Assert.Equal("", Language.StringByID(12));
                }
                finally
                {
                    // Both the locale and CurrentLanguage are reset, since the shared activity and
                    // later tests expect English.
                    Host.Locale = new Java.Util.Locale("en", "US");
                    Language.CurrentLanguage = "English";
                }
            });
        }

        [Fact]
        public void FileUtilsWriteReadAndDeleteUnderRootPath()
        {
            App.Run(() =>
            {
                // Names are relative to Application.RootPath; the three bytes read back unchanged,
                // the newline in the middle included.
                Assert.True(IO.FileUtils.WriteFileByBytes("bytes.txt", new byte[] { 65, 10, 66 }));
                Assert.Equal(new byte[] { 65, 10, 66 }, IO.FileUtils.ReadFile("bytes.txt"));
                // A resource stream can be copied to a file, and the copy's first line is the
                // [English] section header.
                Assert.True(IO.FileUtils.WriteFileByInputStream("lines.txt", IO.FileUtils.GetStreamFromResource("Language.ini")));
                Assert.Equal("[English]", IO.FileUtils.ReadStringList("lines.txt", System.Text.Encoding.UTF8)[0]);
                // A name of a single space is expected to fail and report false rather than throw.
                Assert.False(IO.FileUtils.WriteFileByBytes(" ", new byte[0]));
                // Unlike the write and read helpers, DeleteFile is given the full path.
                IO.FileUtils.DeleteFile(Path.Combine(Application.RootPath, "bytes.txt"));
                Assert.False(File.Exists(Path.Combine(Application.RootPath, "bytes.txt")));
            });
        }

        [Fact]
        public void StartUpUnpacksAssetFoldersOnceAndRaisesTheLifecycleActions()
        {
            App.Run(() =>
            {
                // Asset folders were copied under the root path on first start, but Language.ini
                // is expected to stay in the assets only.
                Assert.Equal("unpacked\n", File.ReadAllText(Path.Combine(Application.RootPath, "Data", "note.txt")));
                Assert.False(File.Exists(Path.Combine(Application.RootPath, "Language.ini")));
                // The app records the version code in the PrivateData preferences; reading the -1
                // default would mean the key was never written.
                Assert.Equal(Host.VersionCode, App.Activity.GetSharedPreferences("PrivateData", FileCreationMode.Private).GetInt("Version", -1));

                // The hooks are static on BaseActivity, so they fire for the second activity
                // launched below and must be cleared afterwards.
                var steps = new List<string>();
                BaseActivity.OnCreateActoin = (a, app) => steps.Add("create");
                BaseActivity.OnResumeAction = a => steps.Add("resume");
                BaseActivity.OnDestroyAction = a => steps.Add("destroy");
                try
                {
                    LaunchAndClose();
                    // Expected order is the new activity's create and resume, then its destroy,
                    // then one more resume as App.Activity returns.
                    Assert.Equal(new[] { "create", "resume", "destroy", "resume" }, steps);
                }
                finally
                {
                    BaseActivity.OnCreateActoin = null;
                    BaseActivity.OnResumeAction = null;
                    BaseActivity.OnDestroyAction = null;
                }
            });
        }

        [Fact]
        public void BackPressRaisesBackKeyActionAndMovesTheTaskBackOnlyWhenVerified()
        {
            App.Run(() =>
            {
                int backs = 0;
                BaseActivity.BackKeyAction = () => backs++;
                try
                {
                    // A plain back press only raises BackKeyAction: the app stays in the
                    // foreground and the activity is not finishing.
                    Host.Back();
                    Assert.Equal(1, backs);
                    Assert.True(Host.InForeground);
                    Assert.False(App.Activity.IsFinishing);

                    // Once VerifyDateTime is set to a non-default value, the next back press moves
                    // the task to the back and resets VerifyDateTime to DateTime.MinValue.
                    BaseActivity.VerifyDateTime = DateTime.MaxValue;
                    Host.Back();
                    Assert.False(Host.InForeground);
                    Assert.Equal(DateTime.MinValue, BaseActivity.VerifyDateTime);
                    // The task is brought back to the front so later tests find the app in the
                    // foreground.
                    App.Activity.MoveToFront();
                    Assert.True(Host.InForeground);
                }
                finally
                {
                    BaseActivity.BackKeyAction = null;
                }
            });
        }

        [Fact]
        public void SystemBarFlagsAreSetOnTheDecorView()
        {
            App.Run(() =>
            {
                // HasFlag with a combined value passes only when every bit of it is set.
                var decor = Application.Activity.Window.DecorView;
                BaseActivity.HideVirtualButtons(Application.Activity);
                Assert.True(((SystemUiFlags)decor.SystemUiVisibility).HasFlag(SystemUiFlags.HideNavigation | SystemUiFlags.ImmersiveSticky));
                // Toggling black status bar text adds and then removes only LightStatusBar;
                // LayoutStable and HideNavigation are still set afterwards.
                Application.SetStatusBarTextBlack(true);
                Assert.True(((SystemUiFlags)decor.SystemUiVisibility).HasFlag(SystemUiFlags.LightStatusBar));
                Application.SetStatusBarTextBlack(false);
                Assert.False(((SystemUiFlags)decor.SystemUiVisibility).HasFlag(SystemUiFlags.LightStatusBar));
                Assert.True(((SystemUiFlags)decor.SystemUiVisibility).HasFlag(SystemUiFlags.LayoutStable | SystemUiFlags.HideNavigation));
            });
        }

        [Fact]
        public void PermissionsCallBackAtOnceWhenGrantedElseAsTheDeviceAnswers()
        {
            App.Run(() =>
            {
                var answers = new List<string>();
                // The host's granted set is copied for the finally block; clearing it makes every
                // request below go through the device prompt.
                var granted = new HashSet<string>(Host.Granted);
                try
                {
                    Host.Granted.Clear();
                    // The prompt answers yes to everything but the camera.
                    Host.PermissionAnswer = p => p != Android.Manifest.Permission.Camera;
                    App.Activity.SetCamera(ok => answers.Add("camera " + ok));
                    App.Activity.AudioRecord(ok => answers.Add("audio " + ok));
                    App.Activity.SetPermission(ok => answers.Add("custom " + ok), "android.permission.CUSTOM");
                    App.Activity.SetGPSLocationPermission(ok => answers.Add("gps " + ok));
                    // Nothing is called back yet. A permission not already granted waits for the
                    // device's answer, which comes when RunPending runs, and the answers arrive in
                    // request order.
                    Assert.Empty(answers);
                    Host.RunPending();
                    Assert.Equal(new[] { "camera False", "audio True", "custom True", "gps True" }, answers);

                    answers.Clear();
                    // Audio was granted in the round before, so this callback runs at once, inside
                    // the call.
                    App.Activity.AudioRecord(ok => answers.Add("audio " + ok));
                    Assert.Equal(new[] { "audio True" }, answers);

                    answers.Clear();
                    Host.Granted.Clear();
                    // With every answer no, each of the five requests, contact read-write
                    // included, reports false.
                    Host.PermissionAnswer = p => false;
                    App.Activity.SetGPSLocationPermission(ok => answers.Add("gps " + ok));
                    App.Activity.SetImagePermission(ok => answers.Add("image " + ok));
                    App.Activity.SetContactsPermission(ok => answers.Add("contacts " + ok));
                    App.Activity.ReadWriteContact(ok => answers.Add("contacts rw " + ok));
                    App.Activity.SetPhoneState(ok => answers.Add("phone " + ok));
                    Host.RunPending();
                    Assert.Equal(new[] { "gps False", "image False", "contacts False", "contacts rw False", "phone False" }, answers);
                }
                finally
                {
                    // The prompt goes back to granting everything, and the original grants are put
                    // back for later tests.
                    Host.PermissionAnswer = p => true;
                    foreach (var p in granted) Host.Granted.Add(p);
                }
            });
        }

        [Fact]
        public void VolumeFollowsTheMusicStreamExceptDuringACall()
        {
            App.Run(() =>
            {
                // The host's AudioManager holds the music stream level that the Volume class sets
                // and reads.
                var audio = Host.Service<AudioManager>(Context.AudioService);
                var changes = new List<int>();
                com.renveto.on.Volume.VolumeChange = v => changes.Add(v);
                try
                {
                    // The activity sends hardware volume keys to the music stream.
                    Assert.Equal(Stream.Music, App.Activity.VolumeControlStream);
                    // MusicVolume is a percentage applied when pending work runs. 80 becomes level
                    // 12 and, further down, 60 becomes 9, both consistent with a maximum of 15.
                    com.renveto.on.Volume.MusicVolume = 80;
                    Host.RunPending();
                    Assert.Equal(12, audio.GetStreamVolume(Stream.Music));
                    Assert.Equal(new[] { 80 }, changes);

                    // While ringing, an outside change to level 3 is reported as 20. Once off
                    // hook, the change to 6 is not reported, and going idle reports 80 again.
                    Host.SendBroadcast(new Intent("android.intent.action.PHONE_STATE").PutExtra("state", "RINGING"));
                    audio.SetStreamVolume(Stream.Music, 3, 0);
                    Host.RunPending();
                    Host.SendBroadcast(new Intent("android.intent.action.PHONE_STATE").PutExtra("state", "OFFHOOK"));
                    audio.SetStreamVolume(Stream.Music, 6, 0);
                    Host.RunPending();
                    Host.SendBroadcast(new Intent("android.intent.action.PHONE_STATE").PutExtra("state", "IDLE"));
                    Assert.Equal(new[] { 80, 20, 80 }, changes);

                    com.renveto.on.Volume.MusicVolume = 60;
                    Host.RunPending();
                    Assert.Equal(9, audio.GetStreamVolume(Stream.Music));
                    // Volume up moves the stream from 9 to 10, reported as 66, since 10 of 15 is
                    // 66.7 and the fraction is dropped.
                    Host.PressKey(Keycode.VolumeUp);
                    Assert.Equal(10, audio.GetStreamVolume(Stream.Music));
                    Assert.Equal(new[] { 80, 20, 80, 60, 66 }, changes);
                }
                finally
                {
                    com.renveto.on.Volume.VolumeChange = null;
                }
            });
        }

        [Fact]
        public void ConnectivityBroadcastsRaiseNetworkStateChanged()
        {
            App.Run(() =>
            {
                var states = new List<int>();
                BaseActivity.NetworkStateChanged = s => states.Add(s);
                var network = Host.ActiveNetwork;
                try
                {
                    // The host starts with Wi-Fi as the active network, so the first broadcast
                    // reports state 1 and IsWifi. With no active network the next one reports -1.
                    Host.SendBroadcast(new Intent("android.net.conn.CONNECTIVITY_CHANGE"));
                    Assert.True(Application.IsWifi);
                    Host.ActiveNetwork = null;
                    Host.SendBroadcast(new Intent("android.net.conn.CONNECTIVITY_CHANGE"));
                    Assert.False(Application.IsWifi);
                    Assert.Equal(new[] { 1, -1 }, states);
                }
                finally
                {
                    BaseActivity.NetworkStateChanged = null;
                    // The hook is cleared and the original network restored for later tests.
                    Host.ActiveNetwork = network;
                }
            });
        }

        [Fact]
        public void MusicInfoListFillsFromTheMediaStoreUpTo500Tracks()
        {
            App.Run(() =>
            {
                // The media table filled in App.Run has 501 rows, but the list is expected to stop
                // at 500. It fills after launch, hence RunUntil.
                Assert.True(Host.RunUntil(() => MusicInfo.MusicInfoList.Count == 500));
                var first = MusicInfo.MusicInfoList[0];
                // Title and artist lose their angle brackets and ampersand: <Song 0> reads Song 0,
                // and Band&Co reads BandCo.
                Assert.Equal(new[] { "0", "Song 0", "BandCo" }, new[] { first.ID, first.Title, first.Artist });
                Assert.Equal("Local", first.SourceType);
                Assert.EndsWith("song0.mp3", first.Data);
            });
        }

        [Fact]
        public void OtherAppsOpenThroughTheirLauncherAndIntentsAreRecorded()
        {
            App.Run(() =>
            {
                // A package installed with a launcher activity makes isAvilible true; an unknown
                // package is false.
                Host.InstallPackage("com.other.app", "com.other.app.MainActivity");
                Assert.True(CommonClass.isAvilible(App.Activity, "com.other.app"));
                Assert.False(CommonClass.isAvilible(App.Activity, "com.missing.app"));
                Host.StartedIntents.Clear();

                // OpenApp for a missing package starts nothing. That leaves four intents: the
                // other app's launcher component, the settings action, a view intent for the URL,
                // and the launch from OpenAppWithPackageName, in that order.
                CommonClass.OpenApp("com.other.app");
                CommonClass.OpenApp("com.missing.app");
                CommonClass.OpenAction("android.settings.SETTINGS");
                RENVETOUtils.OpenUrl("https://example.com/page");
                Assert.True(RENVETOUtils.OpenAppWithPackageName("com.other.app"));
                Assert.False(RENVETOUtils.OpenAppWithPackageName("com.missing.app"));
                var started = Host.StartedIntents.ToList();
                Assert.Equal("com.other.app/com.other.app.MainActivity", started[0].Component.FlattenToString());
                Assert.Equal("android.settings.SETTINGS", started[1].Action);
                Assert.Equal(new[] { Intent.ActionView, "https://example.com/page" }, new[] { started[2].Action, started[2].Data.ToString() });
                Assert.Equal("com.other.app", started[3].Component.PackageName);
                Assert.Equal(4, started.Count);

                // SetAuthoritiesName passes the file provider authority on to the Java-side
                // utility class.
                RENVETOUtils.SetAuthoritiesName("com.example.app.fileprovider");
                Assert.Equal("com.example.app.fileprovider", Com.Renveto.Widget.RENVETOUtlisXM.MAuthorityNAME);
                Host.StartedIntents.Clear();
                // RestartApp starts the app's launcher intent and then asks the host to kill the
                // process.
                RENVETOUtils.RestartApp();
                Assert.True(Host.StartedIntents.Single().HasCategory(Intent.CategoryLauncher));
                Assert.True(Host.KillRequested);
            });
        }
    }
}
