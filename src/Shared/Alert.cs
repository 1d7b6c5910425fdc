/*
 * Wraps a modal Android alert dialog, built once in the constructor from a title, message and
 * button texts. Button presses report back through ResultEventHandler, with true for OK and false
 * for cancel.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Shared
{
    public class Alert
    {
        private AlertDialog.Builder builder;
        private AlertDialog mAlertDialog;
        public System.Action<Alert, bool> ResultEventHandler;
        public Alert(string title, string message, string cancelButtonText, string okButtonText)
        {
            builder = new AlertDialog.Builder(new ContextThemeWrapper(Application.Activity, 16974123));
            builder.SetMessage(message);
            builder.SetTitle(title);
            // Not cancelable, so the dialog closes only through one of its buttons.
            builder.SetCancelable(false);
            builder.SetPositiveButton(okButtonText, (sender, e) =>
            {
                ResultEventHandler?.Invoke(this, true);
            });
            // With no cancel text there is no negative button, which is how the three-argument
            // constructor makes an OK-only alert.
            if (null != cancelButtonText)
            {
                builder.SetNegativeButton(cancelButtonText, (sender, e) =>
                {
                    ResultEventHandler?.Invoke(this, false);
                });
            }
            mAlertDialog = builder.Create();
        }
        public Alert(string title, string message, string okButtonText)
            :this(title,message,null,okButtonText)
        {            
        }

        public void Show()
        {
            if (null != mAlertDialog)
            {
                // A dialog already on screen is dismissed first, then shown again.
                if (mAlertDialog.IsShowing)
                {
                    mAlertDialog.Dismiss();
                }
                mAlertDialog.Show();
            }
        }

        public void Dismiss()
        {
            if (null != mAlertDialog && mAlertDialog.IsShowing)
            {
                mAlertDialog.Dismiss();
            }
        }
    }
}
