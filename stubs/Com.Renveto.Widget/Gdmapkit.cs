// Stand-in of com.renveto.widget.gdmapkit: the geofence map screen. It shows the title and the
// save button that GDConst names and holds one circle (the preset home circle, or one set on
// the screen as the user would by moving the map); the save button hands that circle to
// MOnGeofenceCallback and closes the screen. No map is drawn.
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Com.Renveto.Widget.Gdmapkit
{
    public interface IOnGeofenceCallback : Android.Runtime.IJavaObject
    {
        void OnSaveCallback(double mLatitude, double mLongitude, float mRadius, string addressName);
    }

    /// <summary>Settings the map screen reads when it opens.</summary>
    public class GDConst : Java.Lang.Object
    {
        public static bool BMyHomeSet { get; set; }
        public static double MyHomeLatitude { get; set; }
        public static double MyHomeLongitude { get; set; }
        public static int MyHomeRadiusRange { get; set; }
        public static string MyTitleName { get; set; }
        public static string SaveButtonName { get; set; }
    }

    public class GDGeoFenceRoundActivity : Activity
    {
        public static IOnGeofenceCallback MOnGeofenceCallback { get; set; }

        public TextView TitleView { get; private set; }
        public Button SaveButton { get; private set; }
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public float Radius { get; private set; } = 500;
        public string Address { get; private set; } = "";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (GDConst.BMyHomeSet)
                SetCircle(GDConst.MyHomeLatitude, GDConst.MyHomeLongitude, GDConst.MyHomeRadiusRange, Address);
            var layout = new LinearLayout(this) { Orientation = Orientation.Vertical };
            TitleView = new TextView(this) { Text = GDConst.MyTitleName ?? "" };
            SaveButton = new Button(this) { Text = GDConst.SaveButtonName ?? "" };
            SaveButton.Click += (s, e) => Save();
            layout.AddView(TitleView, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 150));
            layout.AddView(SaveButton, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 150));
            SetContentView(layout);
        }

        /// <summary>The circle on the map, as the user places it.</summary>
        public void SetCircle(double latitude, double longitude, float radius, string address)
        {
            Latitude = latitude; Longitude = longitude; Radius = radius; Address = address;
        }

        void Save()
        {
            MOnGeofenceCallback?.OnSaveCallback(Latitude, Longitude, Radius, Address);
            Finish();
        }
    }
}
