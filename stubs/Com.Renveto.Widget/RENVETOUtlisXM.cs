// Stand-in of com.renveto.widget.RENVETOUtlisXM: relaunching the app asks the device to start its
// launcher as a new task and, when asked, to kill the process (both recorded by Host); the
// authority name is kept.
using Android.Content;

namespace Com.Renveto.Widget
{
    public class RENVETOUtlisXM : Java.Lang.Object
    {
        public static string MAuthorityNAME { get; set; }

        public static void RelaunchApp(Context context, bool isKillProcess)
        {
            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetPackage(context.PackageName);
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            context.StartActivity(intent);
            if (isKillProcess)
            {
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }
        }
    }
}
