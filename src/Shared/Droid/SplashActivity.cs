/*
 * An activity whose creation only runs the base Activity setup and sets no content view.
 */
using Android.App;
using Android.OS;
using Android.Util;


namespace Shared.Droid
{
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
