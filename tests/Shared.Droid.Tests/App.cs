using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.OS;
using Shared;

namespace Shared.Droid.Tests
{
    /// <summary>
    /// The app the tests drive: an activity derived from BaseActivity, launched once per test run
    /// (as a process launches it once), with all UI work on one thread, the device's UI thread.
    /// </summary>
    [Activity(MainLauncher = true)]
    public class TestActivity : BaseActivity
    {
        public static int RefreshThread;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RefreshUIAction = activity => RefreshThread = Thread.CurrentThread.ManagedThreadId;
            base.OnCreate(savedInstanceState);
        }
    }

    public static class App
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public static int UiThread;
        public static TestActivity Activity;

        static App()
        {
            var thread = new Thread(() => { foreach (var a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            thread.Start();
            UiThread = thread.ManagedThreadId;
        }

        /// <summary>Runs the body on the UI thread, with the app launched and MainPage cleared.</summary>
        public static void Run(Action body)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        if (Activity == null)
                        {
                            Host.SetTable("content://media/external/audio/media", Enumerable.Range(0, 501).Select(i => new Dictionary<string, object>
                            {
                                ["_id"] = i, ["title"] = "<Song " + i + ">", ["artist"] = "Band&Co", ["_data"] = System.IO.Path.Combine(Shared.Application.RootPath, "Music", "song" + i + ".mp3"),
                            }));
                            Activity = Host.Launch<TestActivity>();
                            Host.RunUntil(() => Shared.Application.MainPage != null);
                        }
                        Shared.Application.MainPage.RemoveAll();
                        body();
                    }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) throw new AggregateException(error);
        }
    }
}
