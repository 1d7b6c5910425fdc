/*
 * Checks the managed bindings over the Java libraries. Wrappers keep their state in the Java
 * object that a JNIEnv handle resolves to, and Java-side calls reach managed overrides and
 * interface implementations. Casts to a bound interface succeed only for Java classes that list
 * it. The nested Taker, Completed and WeChatHandler classes are managed subclasses whose overrides
 * record what the Java side calls into. Tests that touch the activity or queued work run inside
 * App.Run; the rest use JNIEnv directly on the test thread.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Com.Renveto.ON;
using Com.Tencent.MM;
using Com.Tencent.MM.Sdk;
using Com.Tencent.MM.Sdk.Openapi;
using Com.Tencent.MM.Sdk.Platformtools;
using Com.Tencent.MM.Sdk.Plugin;
using Xunit;

namespace Shared.Droid.Tests
{
    public class BindingTests
    {
        /// <summary>
        /// A Listener subclass that records the ids of the events it gets, and whether the last
        /// call came in through the generated connector method.
        /// </summary>
        class Taker : ObserverPool.Listener
        {
            public readonly List<string> Got = new List<string>();
            public bool ThroughConnector;
            public Taker(int priority) : base(priority) { }
            public override bool Callback(ObserverPool.Event e)
            {
                // Finding the connector's frame on the stack shows the callback was dispatched
                // from the Java side rather than called directly from managed code.
                ThroughConnector = Array.Exists(new System.Diagnostics.StackTrace().GetFrames(), f => f.GetMethod().Name == "n_Callback_Lcom_tencent_mm_sdk_platformtools_ObserverPool_Event_");
                Got.Add(e.Id);
                return true;
            }
        }

        /// <summary>
        /// An Event subclass that marks itself done when the pool calls OnComplete after publishing
        /// it.
        /// </summary>
        class Completed : ObserverPool.Event
        {
            public bool Done;
            public Completed(string id) : base(id) { }
            public override void OnComplete() => Done = true;
        }

        /// <summary>
        /// A handler that keeps the last response the Java side passes to OnResp.
        /// </summary>
        class WeChatHandler : Java.Lang.Object, IWXAPIEventHandler
        {
            public BaseResp Resp;
            public void OnReq(BaseReq p0) { }
            public void OnResp(BaseResp p0) => Resp = p0;
        }

        [Fact]
        public void MonitorDataKeepsItsFieldsInItsOwnJavaObject()
        {
            // Each wrapper gets its own Java object, so setting a leaves b untouched, and b's
            // unset fields read null.
            var a = new MonitorData { ControlType = "1", FileName = "f", Id = "7", ImagePath = "i", Remark = "r", SelectedImagePath = "s", Type = "t" };
            var b = new MonitorData { Id = "8" };
            Assert.Equal(new[] { "1", "f", "7", "i", "r", "s", "t" }, new[] { a.ControlType, a.FileName, a.Id, a.ImagePath, a.Remark, a.SelectedImagePath, a.Type });
            // Fields live on the Java instance under name-dot-signature keys; the Id property maps
            // to the String field ID.
            Assert.Equal("7", ((JavaInstance)JNIEnv.Resolve(a.Handle)).Fields["ID.Ljava/lang/String;"]);
            Assert.Equal("8", b.Id);
            Assert.Null(b.Remark);
        }

        [Fact]
        public void MonitorLibraryCallbacksReachTheLaunchedActivity()
        {
            App.Run(() =>
            {
                MonitorData scene = null, data = null;
                string[] push = null;
                BaseActivity.ControlMonitorSceneAction = d => scene = d;
                BaseActivity.MonitorSceneDataAction = d => data = d;
                BaseActivity.MonitorMessagePushAction = (title, text) => push = new[] { title, text };
                // The Java library holds the activity as its ICommon and sends a MonitorData it made.
                var common = (JavaInstance)JNIEnv.Resolve(App.Activity.Handle);
                // The Java side builds its own MonitorData and sets ID directly, with no managed
                // wrapper involved.
                var sent = JNIEnv.NewObject("com/renveto/on/MonitorData", "()V");
                sent.Fields["ID.Ljava/lang/String;"] = "12";
                common.Call("ControlMonitorScene.(Lcom/renveto/on/MonitorData;)V", sent);
                common.Call("MonitorSceneData.(Lcom/renveto/on/MonitorData;)V", sent);
                common.Call("MonitorMessagePush.(Ljava/lang/String;Ljava/lang/String;)V", "alarm", "door open");
                // The actions are cleared before the asserts, so a failing assert cannot leave
                // them set for later tests.
                BaseActivity.ControlMonitorSceneAction = BaseActivity.MonitorSceneDataAction = null;
                BaseActivity.MonitorMessagePushAction = null;
                Assert.Equal("12", scene.Id);
                // Both callbacks got the same Java object, and the binding hands back the same
                // managed wrapper for it.
                Assert.Same(scene, data);
                Assert.Equal(new[] { "alarm", "door open" }, push);
            });
        }

        [Fact]
        public void SceneInfoWrapsOnlyJavaObjectsThatImplementIt()
        {
            // A Java class registered with only the interface name and no managed type still
            // converts to ISceneInfo, because the check goes by the interfaces the Java class
            // lists.
            var scene = new JavaClass("test/Scene");
            scene.Interfaces.Add("com/renveto/on/SceneInfo");
            JNIEnv.RegisterClass(scene);
            var handle = JNIEnv.NewRef(JNIEnv.NewObject("test/Scene", "()V"));
            Assert.IsAssignableFrom<ISceneInfo>(Java.Lang.Object.GetObject<ISceneInfo>(handle, JniHandleOwnership.DoNotTransfer));
            // MonitorData and java.lang.String do not list the interface, so the conversion
            // throws. The message names the Java type with slashes and the interface with dots.
            var e = Assert.Throws<InvalidCastException>(() => Java.Lang.Object.GetObject<ISceneInfo>(new MonitorData().Handle, JniHandleOwnership.DoNotTransfer));
            Assert.Equal("Unable to convert instance of type 'com/renveto/on/MonitorData' to type 'com.renveto.on.SceneInfo'.", e.Message);
            e = Assert.Throws<InvalidCastException>(() => Java.Lang.Object.GetObject<ISceneInfo>(JNIEnv.NewString("scene"), JniHandleOwnership.TransferLocalRef));
            Assert.Equal("Unable to convert instance of type 'java/lang/String' to type 'com.renveto.on.SceneInfo'.", e.Message);
        }

        [Fact]
        public void HideVirtualButtonsHidesTheNavigationBar()
        {
            App.Run(() =>
            {
                var decor = App.Activity.Window.DecorView;
                // The flags are reset first, so the assert shows this call's effect rather than an
                // earlier test's.
                decor.SystemUiVisibility = StatusBarVisibility.Visible;
                // Constructing the Common wrapper is expected to create a Java object with a
                // non-zero handle.
                Assert.NotEqual(IntPtr.Zero, new MyJar.Common().Handle);
                MyJar.Common.HideVirtualButtons(App.Activity);
                Assert.True(((SystemUiFlags)decor.SystemUiVisibility).HasFlag(SystemUiFlags.HideNavigation));
            });
        }

        [Fact]
        public void WeChatAppMgrGivesAPluginManagerAndWorkingPreferences()
        {
            App.Run(() =>
            {
                // Activate sets and then clears the Java side's Active flag.
                MMAppMgr.Activate(true);
                Assert.True(Com.Tencent.MM.JavaSide.MMAppMgr.Active);
                MMAppMgr.Activate(false);
                Assert.False(Com.Tencent.MM.JavaSide.MMAppMgr.Active);
                Assert.IsAssignableFrom<IMMPluginAPI>(MMAppMgr.GetPluginMgr(App.Activity));
                // A committed value in these preferences is there for a later read.
                MMAppMgr.GetSharedPreferences(App.Activity, 0).Edit().PutString("openid", "o1").Commit();
                Assert.Equal("o1", MMAppMgr.GetSharedPreferences(App.Activity, 0).GetString("openid", null));
            });
        }

        [Fact]
        public void ObserverPoolCallsTheListenersOfAnEventsId()
        {
            App.Run(() =>
            {
                var pool = new ObserverPool();
                var taker = new Taker(3);
                var login = new Completed("login");
                pool.Add("login", taker);
                // Publish returns true when a listener is registered for the event's id, and it
                // completes the event.
                Assert.True(pool.Publish(login));
                Assert.True(login.Done);
                Assert.True(taker.ThroughConnector);
                // No listener is registered for share, so Publish reports false.
                Assert.False(pool.Publish(new ObserverPool.Event("share")));
                // AsyncPublish only queues the delivery: the listener still has one entry until
                // RunPending runs it.
                pool.AsyncPublish(new ObserverPool.Event("login"));
                Assert.Single(taker.Got);
                Host.RunPending();
                Assert.Equal(new[] { "login", "login" }, taker.Got);
                // Removing a listener returns true, and the next publish of login finds none.
                Assert.True(pool.Remove("login", taker));
                Assert.False(pool.Publish(login));
                pool.Add("login", taker);
                pool.Add("share", taker);
                // Remove by id drops the login listeners, and Release drops the rest, so share has
                // no listener either.
                Assert.True(pool.Remove("login"));
                pool.Release();
                Assert.False(pool.Publish(new ObserverPool.Event("share")));
            });
        }

        [Fact]
        public void JavaMembersASubclassDoesNotOverrideAnswerFromJavaState()
        {
            // Completed and Taker do not override these members, so they read the state held by
            // the Java object.
            var e = new Completed("id");
            var data = new Android.OS.Bundle();
            e.Data = data;
            // SetFlag returns the same event, so calls can be chained.
            Assert.Same(e, e.SetFlag(ObserverPool.Event.FlagOrderExe));
            Assert.Equal(ObserverPool.Event.FlagOrderExe, e.Flag);
            Assert.Equal("id", e.Id);
            Assert.Same(data, e.Data);
            Assert.Equal(3, new Taker(3).Priority);
        }

        [Fact]
        public void WeChatResponseMadeOnTheJavaSideReachesTheEventHandler()
        {
            // test/Resp is registered as a Java subclass of BaseResp that has no managed type of
            // its own.
            JNIEnv.RegisterClass(new JavaClass("test/Resp", "com/tencent/mm/sdk/openapi/BaseResp"));
            var sent = JNIEnv.NewObject("test/Resp", "()V");
            var handler = new WeChatHandler();
            ((JavaInstance)JNIEnv.Resolve(handler.Handle)).Call("onResp.(Lcom/tencent/mm/sdk/openapi/BaseResp;)V", sent);
            // The managed Resp wraps the very Java object that was passed in.
            Assert.Same(sent, JNIEnv.Resolve(handler.Resp.Handle));
        }

        [Fact]
        public void BuildConfigObjectIsOfItsJavaClass()
        {
            // The BuildConfig wrapper creates an object of its own Java class.
            Assert.Equal("com/tencent/mm/BuildConfig", JNIEnv.GetClassNameFromInstance(new BuildConfig().Handle));
        }
    }
}
