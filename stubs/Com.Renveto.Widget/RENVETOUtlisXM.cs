// Stand-in of com.renveto.widget.RENVETOUtlisXM: relaunching the app restarts its launcher
// activity through the device; the authority name is kept.
using Android.App;
using Android.Content;

namespace Com.Renveto.Widget
{
    public class RENVETOUtlisXM : Java.Lang.Object
    {
        public static string MAuthorityNAME { get; set; }

        /// <summary>Starts the activity again as a new task, as relaunching the app does.</summary>
        public static void RelaunchApp(Context context, bool isKillProcess)
        {
            var activity = context as Activity;
            var intent = new Intent(context, activity.GetType());
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            activity.Finish();
            context.StartActivity(intent);
        }
    }
}
