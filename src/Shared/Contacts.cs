/*
 * Opens the system picker for phone-number contact entries once the activity has contacts
 * permission; if permission is refused, it reports an empty result at once.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using System;

namespace Shared
{
    public static class Contacts
    {
        public static Action<string, string> ContactAction;

        public static void Open()
        {
            (Application.Activity as BaseActivity).SetContactsPermission(b =>
            {
                if (b)
                {
                    var intent = new Intent();
                    intent.SetAction(Intent.ActionPick);
                    intent.AddCategory("android.intent.category.DEFAULT");
                    intent.SetType("vnd.android.cursor.dir/phone_v2");
                    // Request code 48 identifies this pick when the result comes back to the
                    // activity.
                    Application.Activity.StartActivityForResult(intent, 48);
                }
                else
                {
                    // Two nulls signal that permission was refused.
                    ContactAction?.Invoke(null, null);
                }
            });
        }
    }
}
