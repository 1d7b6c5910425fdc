/*
 * Drives the app's contact picker, map-kit geofence screen, gallery crop and camera against a host
 * that answers started activities and permission requests through settable delegates. WithAnswer
 * installs one activity answer for a test body and clears it afterwards. Picture writes repeatable
 * red and blue PNG files, and Gives hands one back as a picked or captured file URI. Each test
 * starts the feature inside App.Run and waits with Host.RunUntil for the result callback. It then
 * checks the callback values, the last started intent and that the app's own activity is current
 * again.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Com.Renveto.Widget.Gdmapkit;
using Xunit;

namespace Shared.Droid.Tests
{
    /// <summary>The device's pickers, camera and map screen, answered as a user would answer them.</summary>
    public class PickTests
    {
        /// <summary>
        /// This is the content URI that the contacts answer returns. SetTable registers one row for
        /// it, so the picked name and number come from that row.
        /// </summary>
        const string PickedContact = "content://com.android.contacts/data/phones/5";

        /// <summary>Runs the body with the device answering other apps' activities (picker, camera) that way.</summary>
        static void WithAnswer(Func<Intent, (Result, Intent)> answer, Action body)
        {
            // The answer is cleared in finally, so a failing body does not leave it in place for
            // the next test, and tests run one at a time.
            Host.ActivityAnswer = answer;
            try { body(); } finally { Host.ActivityAnswer = null; }
        }

        static void TapCentre(Android.Views.View v)
        {
            var at = new int[2];
            v.GetLocationOnScreen(at);
            // Taps the view's centre in screen coordinates. For example, a 200 x 80 view at (40,
            // 900) is tapped at (140, 940).
            Host.Tap(at[0] + v.Width / 2, at[1] + v.Height / 2);
        }

        /// <summary>A PNG file red where told (by default its left half) and blue elsewhere, with a little noise.</summary>
        static string Picture(string name, int width, int height, int noise = 0, Func<int, int, bool> red = null)
        {
            // By default the columns below width / 2 are red: for 400 px, columns 0 to 199.
            red = red ?? ((x, y) => x < width / 2);
            var b = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            // The seed is fixed, so the same arguments always produce the same pixels.
            var random = new Random(7);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    // n lies in [0, noise). With noise 120, a red pixel keeps R of at least 136
                    // and G and B of at most 119, and a blue pixel the reverse, which the camera
                    // test's colour bounds allow for.
                    int n = noise == 0 ? 0 : random.Next(noise);
                    b.SetPixel(x, y, red(x, y) ? Color.Rgb(255 - n, n, n) : Color.Rgb(n, n, 255 - n));
                }
            var path = System.IO.Path.Combine(Host.Scratch("pictures"), name);
            using (var f = File.Create(path)) b.Compress(Bitmap.CompressFormat.Png, 100, f);
            return path;
        }

        /// <summary>
        /// An OK result whose data is a file URI for the given path, as a gallery or camera app
        /// would return it.
        /// </summary>
        static (Result, Intent) Gives(string file) => (Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(file))));

        [Fact]
        public void ContactsOpenPicksAPhoneNumberWithDigitsOnly()
        {
            // The stored number holds dashes and a space, and the test expects them stripped to
            // 13812345678.
            Host.SetTable(PickedContact, new[] { new System.Collections.Generic.Dictionary<string, object> { ["display_name"] = "Ann Lee", ["data1"] = "138-1234 5678" } });
            WithAnswer(i => (Result.Ok, new Intent().SetData(Android.Net.Uri.Parse(PickedContact))), () => App.Run(() =>
            {
                string[] got = null;
                Contacts.ContactAction = (name, phone) => got = new[] { name, phone };
                Contacts.Open();
                Assert.True(Host.RunUntil(() => got != null));
                Assert.Equal(new[] { "Ann Lee", "13812345678" }, got);
                var picker = Host.StartedIntents.Last();
                // The picker must be asked for phone entries, not for whole contacts.
                Assert.Equal(("android.intent.action.PICK", "vnd.android.cursor.dir/phone_v2"), (picker.Action, picker.Type));
            }));
        }

        [Fact]
        public void ContactsOpenWithNothingPickedGivesNulls()
        {
            // A cancelled pick has no data intent, yet the callback must still run, with both
            // values null.
            WithAnswer(i => (Result.Canceled, null), () => App.Run(() =>
            {
                string[] got = null;
                Contacts.ContactAction = (name, phone) => got = new[] { name, phone };
                Contacts.Open();
                Assert.True(Host.RunUntil(() => got != null));
                Assert.Equal(new string[] { null, null }, got);
            }));
        }

        [Fact]
        public void MapKitShowOpensTheMapWithTheHomeCircleAndSaveReturnsIt()
        {
            App.Run(() =>
            {
                object[] got = null;
                // Opens the map titled "Home" with a "Save" button, the home flag set and a circle
                // at 31.23, 121.47 of radius 300.
                GDMapKit.Show((lat, lon, radius, address) => got = new object[] { lat, lon, radius, address }, "Home", "Save", true, 31.23, 121.47, 300);
                Assert.True(Host.RunUntil(() => Host.Current is GDGeoFenceRoundActivity));
                var map = (GDGeoFenceRoundActivity)Host.Current;
                Assert.Equal(("Home", "Save"), (map.TitleView.Text, map.SaveButton.Text));
                TapCentre(map.SaveButton);
                // Saving without moving hands the given circle back unchanged, with an empty
                // address.
                Assert.Equal(new object[] { 31.23, 121.47, 300, "" }, got);
                // Saving closes the map and returns to the app's own activity.
                Assert.Same(App.Activity, Host.Current);
            });
        }

        [Fact]
        public void MapKitWithoutAHomeSavesTheCircleTheUserPlacesWithTheRadiusTruncated()
        {
            App.Run(() =>
            {
                object[] got = null;
                // With a zero latitude, the map opens at 0, 0 even though a longitude was passed.
                GDMapKit.Show((lat, lon, radius, address) => got = new object[] { lat, lon, radius, address }, bSetHome: true, mLatitude: 0, mLongitude: 121.47);
                Assert.True(Host.RunUntil(() => Host.Current is GDGeoFenceRoundActivity));
                var map = (GDGeoFenceRoundActivity)Host.Current;
                Assert.Equal((0.0, 0.0), (map.Latitude, map.Longitude));
                map.SetCircle(22.54, 114.06, 499.9f, "Futian");
                TapCentre(map.SaveButton);
                // 499.9 comes back as 499, so the radius is cut, not rounded to 500.
                Assert.Equal(new object[] { 22.54, 114.06, 499, "Futian" }, got);
            });
        }

        [Fact]
        public void CropImageSelectPictureCropsTheGalleryImageToTheRatioAndOutputHeight()
        {
            // The image is 400 x 200, red in the left 200 columns and blue in the right.
            var picture = Picture("wide.png", 400, 200);
            WithAnswer(i => Gives(picture), () => App.Run(() =>
            {
                string path = null;
                // Aspect 2:1 with output height 100, so the expected result is 200 x 100.
                CropImage.SelectPicture(p => path = p, "avatar.jpg", 2, 1, 100);
                Assert.True(Host.RunUntil(() => path != null));
                var gallery = Host.StartedIntents.Last();
                Assert.Equal((Intent.ActionPick, "image/*"), (gallery.Action, gallery.Type));
                var saved = BitmapFactory.DecodeFile(path);
                Assert.Equal((200, 100), (saved.Width, saved.Height));
                var left = new Color(saved.GetPixel(10, 50));
                var right = new Color(saved.GetPixel(190, 50));
                // After halving, x = 10 lies in the red half and x = 190 in the blue half. The
                // loose bounds allow for colour changes from saving.
                Assert.True(left.R > 200 && left.B < 60 && right.B > 200 && right.R < 60);
                Assert.Same(App.Activity, Host.Current);
            }));
        }

        [Fact]
        public void CameraTakePictureWritesTheCentre16By9UnderRootPathWithin200KB()
        {
            // Red only in the centre 16:9 band of rows, blue above and below it.
            var photo = Picture("photo.png", 1600, 1200, 120, (x, y) => y >= 150 && y < 1050);
            // This image is wider than 16:9, so its centre crop must trim columns instead of rows.
            // It is used for the second capture.
            var thumbnail = BitmapFactory.DecodeFile(Picture("thumbnail.png", 2000, 500));
            int asked = 0;
            // The first started activity gets the photo file back. Every later one gets an OK
            // result carrying the thumbnail bitmap as the "data" extra.
            WithAnswer(i => asked++ == 0 ? Gives(photo) : (Result.Ok, new Intent().PutExtra("data", thumbnail)), () => App.Run(() =>
            {
                string path = null;
                Camera.TakePicture(p => path = p, "photo.jpg");
                Assert.True(Host.RunUntil(() => path != null, 20000));
                Assert.Equal(Android.Provider.MediaStore.ActionImageCapture, Host.StartedIntents.Last().Action);
                // The result is written under Shared.Application.RootPath with the requested file
                // name.
                Assert.Equal(Shared.Application.RootPath + "photo.jpg", path);
                // The division is integer division, so any file up to 205823 bytes passes.
                Assert.True(new FileInfo(path).Length / 1024 <= 200);
                var saved = BitmapFactory.DecodeFile(path);
                var size = (Shared.Application.GetRealWidth(640), Shared.Application.GetRealHeight(360));
                Assert.Equal(size, (saved.Width, saved.Height));
                // Rows 150 to 1049 form exactly 1600 x 900, the centre 16:9 of 1600 x 1200. Rows 2
                // and height - 3 sit just inside the saved edges, so both must come from that red
                // band, not from the blue rows outside it.
                var top = new Color(saved.GetPixel(saved.Width / 2, 2));
                var bottom = new Color(saved.GetPixel(saved.Width / 2, saved.Height - 3));
                Assert.True(top.R > 100 && top.B < 150 && bottom.R > 100 && bottom.B < 150, top + " " + bottom);
                Assert.Same(App.Activity, Host.Current);

                path = null;
                Camera.TakePicture(p => path = p, "thumbnail.jpg");
                Assert.True(Host.RunUntil(() => path != null, 20000));
                saved = BitmapFactory.DecodeFile(path);
                // The crop keeps 888 whole columns of 888.9, scaled by 1080 / 888.9 and rounded.
                Assert.Equal((1079, size.Item2), (saved.Width, saved.Height));
            }));
        }

        [Fact]
        public void CameraGivesNullWhenCancelledOrRefused()
        {
            WithAnswer(i => (Result.Canceled, null), () => App.Run(() =>
            {
                var got = new System.Collections.Generic.List<string>();
                Camera.SelectPicture(p => got.Add(p), "x.jpg");
                // Selecting from the gallery, when cancelled, reports null.
                Assert.True(Host.RunUntil(() => got.Count == 1));

                lock (Host.Granted) Host.Granted.Remove(Android.Manifest.Permission.Camera);
                // With the camera permission removed and every request refused, TakePicture must
                // still call back, with null.
                Host.PermissionAnswer = p => false;
                try
                {
                    Camera.TakePicture(p => got.Add(p), "x.jpg");
                    Assert.True(Host.RunUntil(() => got.Count == 2));
                }
                finally { Host.PermissionAnswer = p => true; }
                Assert.Equal(new string[] { null, null }, got);
            }));
        }
    }
}
