/*
 * Shows Text as an Android toast centred on screen; the static IsTipLong flag picks the long or
 * short duration for every tip.
 */
using Android.Widget;

namespace Shared
{
    public class Tip
    {
        public static bool IsTipLong = false;
        public Tip()
        {
            // Defaults: opaque dark grey background (0xff323232 in ARGB), close time 2 and maximum
            // width 100.
            BackgroundColor = 0xff323232;
            CloseTime = 2;
            MaxWidth = 100;
        }
        public int CloseTime { get; set; }
        public string Text { get; set; }
        public AMPopTipDirection Direction { get; set; }
        public int MaxWidth { get; set; }
        public uint BackgroundColor { get; set; }


        public void Show(View view)
        {
            var toastLength = IsTipLong ? ToastLength.Long : ToastLength.Short;
            var toast = Toast.MakeText(Application.Activity, Text, toastLength);
            toast.SetGravity(Android.Views.GravityFlags.Center, 0, 0);
            toast.Show();
        }
    }
}
