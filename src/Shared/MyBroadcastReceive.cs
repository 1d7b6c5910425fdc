/*
 * Turns system broadcasts into shared static state and callbacks. A phone-state broadcast sets
 * IsCalling and fires ActioRinging or ActionIdle, and an outgoing call sets IsCalling. A
 * connectivity change updates Application.IsWifi and passes a network-type code to
 * BaseActivity.NetworkStateChanged. All of this state is static, so every receiver instance shares
 * it.
 */
using Android.Content;
using Android.Net;
using Android.Telephony;
using System;

namespace Shared
{
    /// <summary>
    /// Receives the phone-state, outgoing-call and connectivity broadcasts BaseActivity registers.
    /// </summary>
    public class MyBroadcastReceive : BroadcastReceiver
    {
        public static Action ActionIdle;
        public static Action ActioRinging;
        /// <summary>
        /// True from an outgoing call or off-hook until the phone is idle again.
        /// </summary>
        public static bool IsCalling;

        public override void OnReceive(Context context, Intent intent)
        {
            switch (intent.Action)
            {
                case "android.intent.action.PHONE_STATE":
                    var state = intent.GetStringExtra(TelephonyManager.ExtraState);
                    if (state == TelephonyManager.ExtraStateRinging)
                    {
                        ActioRinging?.Invoke();
                    }
                    else if (state == TelephonyManager.ExtraStateOffhook)
                    {
                        // Off-hook sets the flag without any callback. Only the idle state clears
                        // it, and ringing leaves it as it was.
                        IsCalling = true;
                    }
                    else if (state == TelephonyManager.ExtraStateIdle)
                    {
                        // Cleared before ActionIdle runs, so a handler already reads false.
                        IsCalling = false;
                        ActionIdle?.Invoke();
                    }
                    break;
                case "android.intent.action.NEW_OUTGOING_CALL":
                    IsCalling = true;
                    break;
                case "android.net.conn.CONNECTIVITY_CHANGE":
                    var info = ((ConnectivityManager)context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
                    // -1 when no network is active, otherwise the network's type (1 is Wi-Fi).
                    int type = info == null || !info.IsConnected ? -1 : (int)info.Type;
                    // Set before the callback so that its handlers read the new value. The type
                    // -1, meaning no connected network, makes it false.
                    Application.IsWifi = type == (int)ConnectivityType.Wifi;
                    BaseActivity.NetworkStateChanged?.Invoke(type);
                    break;
            }
        }
    }
}
