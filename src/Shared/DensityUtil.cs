/*
 * Converts between dp, px and sp using the current Activity's display metrics.
 */
using Android.Content.Res;

namespace Shared
{
    static class DensityUtil
    {
        public static int Dip2Px(float dpValue)
        {
            var density = Application.Activity.Resources.DisplayMetrics.Density;
            // Adding 0.5 before truncating rounds the result: 10.3 dp at density 2 gives 21.1, so
            // 21 px.
            return (int)(dpValue * density + 0.5f);
        }
        public static int Px2Dip(float pxValue)
        {
            var density = Application.Activity.Resources.DisplayMetrics.Density;
            return (int)(pxValue / density + 0.5f);
        }
        public static float Px2Sp(float pxValue)
        {
            return pxValue / Application.Activity.Resources.DisplayMetrics.ScaledDensity;
        }
    }
}
