// Stand-in of the Java side of MyJar/Common: HideVirtualButtons(activity) hides the navigation bar
// by setting the activity's DecorView system UI flags.
using Android.App;
using Android.Runtime;
using Android.Views;

namespace MyJar.JavaSide
{
    public sealed class Common : JavaClass
    {
        public Common() : base("MyJar/Common")
        {
            Methods["<init>.()V"] = (self, args) => null;
            StaticMethods["HideVirtualButtons.(Landroid/app/Activity;)V"] = args =>
            {
                var activity = (Activity)((JavaInstance)args[0]).Peer;
                activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.HideNavigation | SystemUiFlags.ImmersiveSticky);
                return null;
            };
        }
    }
}
