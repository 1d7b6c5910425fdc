/*
 * Opens a map screen for picking a round geofence and passes the chosen centre, radius and address
 * back to the caller. Show writes the title, button text and optional home point into static
 * GDConst fields that GDGeoFenceRoundActivity reads. It then stores the callback in that
 * activity's static slot and starts the activity.
 */
using System;
using Android.Content;
using Com.Renveto.Widget.Gdmapkit;

namespace Shared
{
    public class GDMapKit
    {
        public static void Show(Action<double, double, int, string> action, string titleName = "", string saveName = "保存", bool bSetHome = false, double mLatitude = 0, double mLongitude = 0, int mRadius = 500)
        {

            // A zero latitude or longitude counts as unset, so a home exactly on the equator or
            // prime meridian is dropped and the flag is cleared.
            if (bSetHome && mLatitude != 0 && mLongitude != 0)
            {
                GDConst.BMyHomeSet = true;
                GDConst.MyHomeLatitude = mLatitude;
                GDConst.MyHomeLongitude = mLongitude;
                GDConst.MyHomeRadiusRange = mRadius;

            }
            else
            {
                GDConst.BMyHomeSet = false;
            }

            GDConst.MyTitleName = titleName;
            GDConst.SaveButtonName = saveName;

            GDGeoFenceRoundActivity.MOnGeofenceCallback = new OnGeofenceCallback(action);

            Intent intent = new Intent(Application.Activity, typeof(GDGeoFenceRoundActivity));
            Application.Activity.StartActivity(intent);

        }

        public class OnGeofenceCallback : Java.Lang.Object, IOnGeofenceCallback
        {
            Action<double, double, int, string> mAction;

            public OnGeofenceCallback(Action<double, double, int, string> action)
            {
                mAction = action;
            }
            public void OnSaveCallback(double mLatitude, double mLongitude, float mRadius, string addressName)
            {
                // The radius is truncated toward zero, so 512.7 becomes 512.
                mAction?.Invoke(mLatitude, mLongitude, (int)mRadius, addressName);
            }
        }
    }


}
