// Stand-in of the Java side of the WeChat SDK (com.tencent.mm), a sign-in and sharing service, kept
// plain: BuildConfig; MMAppMgr (activate keeps its flag, getPluginMgr gives a plugin manager for the
// context, getSharedPreferences the context's default preferences); ObserverPool with its Event and
// Listener (listeners by event id; publish calls each one's callback, then the event's onComplete;
// asyncPublish does it later on the looper's queue).
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Com.Tencent.MM.JavaSide
{
    public sealed class BuildConfig : JavaClass
    {
        public BuildConfig() : base("com/tencent/mm/BuildConfig") { Methods["<init>.()V"] = (self, args) => null; }
    }

    public sealed class MMAppMgr : JavaClass
    {
        public static bool Active;
        public MMAppMgr() : base("com/tencent/mm/sdk/MMAppMgr")
        {
            StaticMethods["activate.(Z)V"] = args => { Active = (bool)args[0]; return null; };
            StaticMethods["getPluginMgr.(Landroid/content/Context;)Lcom/tencent/mm/sdk/plugin/IMMPluginAPI;"] = args
                => JNIEnv.NewObject("com/tencent/mm/sdk/plugin/MMPluginAPIImpl", "(Landroid/content/Context;)V", args[0]);
            StaticMethods["getSharedPreferences.(Landroid/content/Context;I)Landroid/content/SharedPreferences;"] = args =>
            {
                var context = (Context)((JavaInstance)args[0]).Peer;
                return context.GetSharedPreferences(context.PackageName + "_preferences", (FileCreationMode)(int)args[1]);
            };
        }
    }

    /// <summary>The SDK's IMMPluginAPI for a context.</summary>
    public sealed class MMPluginAPIImpl : JavaClass
    {
        public MMPluginAPIImpl() : base("com/tencent/mm/sdk/plugin/MMPluginAPIImpl")
        {
            Interfaces.Add("com/tencent/mm/sdk/plugin/IMMPluginAPI");
            Methods["<init>.(Landroid/content/Context;)V"] = (self, args) => { self.Fields["context"] = args[0]; return null; };
        }
    }

    public sealed class ObserverPool : JavaClass
    {
        const string Pool = "com/tencent/mm/sdk/platformtools/ObserverPool", Event = "L" + Pool + "$Event;", Listener = "L" + Pool + "$Listener;";
        static Dictionary<string, List<JavaInstance>> Listeners(JavaInstance pool) => (Dictionary<string, List<JavaInstance>>)pool.Fields["listeners"];

        public ObserverPool() : base(Pool)
        {
            Methods["<init>.()V"] = (self, args) => { self.Fields["listeners"] = new Dictionary<string, List<JavaInstance>>(); return null; };
            Methods["add.(Ljava/lang/String;" + Listener + ")Z"] = (self, args) =>
            {
                var map = Listeners(self);
                if (!map.TryGetValue((string)args[0], out var list)) map[(string)args[0]] = list = new List<JavaInstance>();
                if (list.Contains((JavaInstance)args[1])) return false;
                list.Add((JavaInstance)args[1]);
                return true;
            };
            Methods["publish.(" + Event + ")Z"] = (self, args) => Publish(self, (JavaInstance)args[0]);
            Methods["asyncPublish.(" + Event + ")V"] = (self, args) => AsyncPublish(self, (JavaInstance)args[0], null);
            Methods["asyncPublish.(" + Event + "Landroid/os/Looper;)V"] = (self, args) => AsyncPublish(self, (JavaInstance)args[0], (JavaInstance)args[1]);
            Methods["remove.(Ljava/lang/String;)Z"] = (self, args) => Listeners(self).Remove((string)args[0]);
            Methods["remove.(Ljava/lang/String;" + Listener + ")Z"] = (self, args) => Listeners(self).TryGetValue((string)args[0], out var list) && list.Remove((JavaInstance)args[1]);
            Methods["release.()V"] = (self, args) => { Listeners(self).Clear(); return null; };
        }

        static bool Publish(JavaInstance pool, JavaInstance e)
        {
            bool taken = false;
            if (Listeners(pool).TryGetValue((string)e.Call("getId.()Ljava/lang/String;"), out var list))
                foreach (var listener in list.ToArray())
                    taken |= (bool)listener.Call("callback.(" + Event + ")Z", e);
            e.Call("onComplete.()V");
            return taken;
        }
        static object AsyncPublish(JavaInstance pool, JavaInstance e, JavaInstance looper)
        {
            new Handler((Looper)looper?.Peer ?? Looper.MainLooper).Post(() => Publish(pool, e));
            return null;
        }
    }

    public sealed class ObserverPoolEvent : JavaClass
    {
        public ObserverPoolEvent() : base("com/tencent/mm/sdk/platformtools/ObserverPool$Event")
        {
            Methods["<init>.(Ljava/lang/String;)V"] = (self, args) => { self.Fields["id.Ljava/lang/String;"] = args[0]; self.Fields["flag.I"] = 0; return null; };
            Methods["getId.()Ljava/lang/String;"] = (self, args) => self.Fields["id.Ljava/lang/String;"];
            Methods["getFlag.()I"] = (self, args) => self.Fields["flag.I"];
            Methods["setFlag.(I)Lcom/tencent/mm/sdk/platformtools/ObserverPool$Event;"] = (self, args) => { self.Fields["flag.I"] = args[0]; return self; };
            Methods["onComplete.()V"] = (self, args) => null;
        }
    }

    /// <summary>callback is abstract: the managed subclass's override answers it.</summary>
    public sealed class ObserverPoolListener : JavaClass
    {
        public ObserverPoolListener() : base("com/tencent/mm/sdk/platformtools/ObserverPool$Listener")
        {
            Methods["<init>.()V"] = (self, args) => { self.Fields["priority.I"] = 0; return null; };
            Methods["<init>.(I)V"] = (self, args) => { self.Fields["priority.I"] = args[0]; return null; };
            Methods["getPriority.()I"] = (self, args) => self.Fields["priority.I"];
        }
    }
}
