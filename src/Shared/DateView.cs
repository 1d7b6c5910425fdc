/*
 * Read-only date view: it hosts a native Android DatePicker inside the shared View model and
 * exposes the picked year, month and day.
 */
using Android.Content;
using Android.Widget;

namespace Shared
{
    public class DateView : View
    {
        /// <summary>
        /// Typed access to the base AndroidView; null if it holds another widget.
        /// </summary>
        private AndroidDatePicker currentAndroidDatePicker
        {
            get
            {
                return AndroidView as AndroidDatePicker;
            }
            set
            {
                AndroidView = value;
            }
        }
        public int Year
        {
            get
            {
                return currentAndroidDatePicker.Year;
            }
        }
        public int Month
        {
            get
            {
                // Comes straight from Android's DatePicker, whose months are zero-based: January
                // is 0 and December is 11.
                return currentAndroidDatePicker.Month;
            }
        }
        public int Day
        {
            get
            {
                return currentAndroidDatePicker.DayOfMonth;
            }
        }
        public DateView()
            : base()
        {
            currentAndroidDatePicker = new AndroidDatePicker(Application.Activity);
        }
        private class AndroidDatePicker : Android.Widget.DatePicker
        {
            public AndroidDatePicker(Context context)
                : base(context)
            {
            }
        }
    }
}
