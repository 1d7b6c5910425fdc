// Stand-in of the Java side of the com.renveto.on monitor library: MonitorData, whose public String
// fields (ControlType, FileName, ID, ImagePath, Remark, SelectedImagePath, Type) live in its Java
// object's field store; the SceneInfo interface.
using Android.Runtime;

namespace Com.Renveto.ON.JavaSide
{
    /// <summary>com.renveto.on.MonitorData: a no-argument constructor; its fields start null.</summary>
    public sealed class MonitorData : JavaClass
    {
        public MonitorData() : base("com/renveto/on/MonitorData") { Methods["<init>.()V"] = (self, args) => null; }
    }

    /// <summary>com.renveto.on.SceneInfo: an interface with no members.</summary>
    public sealed class SceneInfo : JavaClass
    {
        public SceneInfo() : base("com/renveto/on/SceneInfo", null) { }
    }
}
