/*
 * Drives the shared view layer on the test host and checks that each setting reaches the wrapped
 * Android view: scaling, frames, gravity, touch events, backgrounds, animations, tags and
 * container children. Most tests place views through Add, which sets the frame before the view
 * gets a parent. Touches are given in screen coordinates and reach handlers relative to the view.
 */
using System.Collections.Generic;
using System.IO;
using Path = System.IO.Path;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.Animations;
using Xunit;

namespace Shared.Droid.Tests
{
    public class ViewTests
    {
        /// <summary>
        /// The frame is set before adding, so stored settings must be applied when the view joins
        /// the main page.
        /// </summary>
        static FrameLayout Add(int x, int y, int width, int height)
        {
            var view = new FrameLayout { X = x, Y = y, Width = width, Height = height };
            Application.MainPage.AddChidren(view);
            return view;
        }

        /// <summary>A control that shows an image on a view of its own, as a subclass does.</summary>
        class Framed : FrameLayout
        {
            public readonly Android.Views.View Image = new Android.Views.View(Application.Activity);
            /// <summary>
            /// Passing its own Image view puts the decoded bitmap on Image rather than on the
            /// control's AndroidView.
            /// </summary>
            public bool ShowImage(string path) => Background(path, Image);
        }

        [Fact]
        public void SizesComeFromTheDesignScaledToTheScreen()
        {
            App.Run(() =>
            {
                // At 100 design units width and height scale to 168 and 169, one apart, which
                // shows GetMinReal follows the height result and GetMinRealAverage the width
                // result here.
                Assert.Equal(168, Application.GetRealWidth(100));
                Assert.Equal(169, Application.GetRealHeight(100));
                Assert.Equal(169, Application.GetMinReal(100));
                Assert.Equal(168, Application.GetMinRealAverage(100));
            });
        }

        [Fact]
        public void StoredSettingsApplyOnceAddedAndMatchParentTakesTheParentsSize()
        {
            App.Run(() =>
            {
                var sizes = new List<Size>();
                var view = new FrameLayout { X = 30, Y = 40, Width = 300, Height = 200 };
                // Before the view has a parent its settings are only stored, so the Android view
                // still has width 0.
                Assert.Equal(0, view.AndroidView.Width);
                Application.MainPage.AddChidren(view);
                // Right and Bottom add size to position: 30 + 300 = 330 and 40 + 200 = 240.
                Assert.Equal(new[] { 30, 40, 300, 200, 330, 240 }, new[] { view.X, view.Y, view.Width, view.Height, view.Right, view.Bottom });
                int[] screen = new int[2];
                view.AndroidView.GetLocationOnScreen(screen);
                Assert.Equal(new[] { 30, 40 }, screen);

                var child = new FrameLayout();
                child.SizeChangeEventHandler += (s, size) => sizes.Add(size);
                view.AddChidren(child);
                // A child added with no size takes its parent's 300 by 200.
                Assert.Equal(new[] { 300, 200 }, new[] { child.Width, child.Height });
                child.Width = 100;
                child.Width = 100;
                // Three events in all, first at width 300 and last at 100; the count covers what
                // the add and both equal assignments raise together.
                Assert.Equal(new[] { 300, 100 }, new[] { sizes[0].Width, sizes[sizes.Count - 1].Width });
                Assert.Equal(3, sizes.Count);
            });
        }

        [Fact]
        public void EachGravityPlacesTheViewInItsParent()
        {
            App.Run(() =>
            {
                // A 50 by 20 view in a 101 by 61 parent centres at (101 - 50) / 2 = 25.5 and (61 -
                // 20) / 2 = 20.5, truncated to 25 and 20, and meets the far edges at 51 and 41.
                var parent = Add(0, 0, 101, 61);
                var view = new FrameLayout { Width = 50, Height = 20 };
                parent.AddChidren(view);
                var expected = new Dictionary<Gravity, int[]>
                {
                    [Gravity.TopLeft] = new[] { 0, 0 }, [Gravity.TopCenter] = new[] { 25, 0 }, [Gravity.TopRight] = new[] { 51, 0 },
                    [Gravity.CenterLeft] = new[] { 0, 20 }, [Gravity.Center] = new[] { 25, 20 }, [Gravity.CenterRight] = new[] { 51, 20 },
                    [Gravity.BottomLeft] = new[] { 0, 41 }, [Gravity.BottomCenter] = new[] { 25, 41 }, [Gravity.BottomRight] = new[] { 51, 41 },
                    [Gravity.CenterVertical] = new[] { 51, 20 }, [Gravity.CenterHorizontal] = new[] { 25, 20 }, [Gravity.Frame] = new[] { 25, 20 },
                };
                // CenterVertical sets only Y and CenterHorizontal only X, so their expected values
                // keep the other coordinate from the entry before; this relies on the dictionary
                // enumerating in insertion order, which holds since nothing is removed.
                foreach (var placement in expected)
                {
                    view.Gravity = placement.Key;
                    Assert.Equal(placement.Value, new[] { view.X, view.Y });
                }
            });
        }

        [Fact]
        public void TouchesRaiseMouseEventsInsideOutsideAndLong()
        {
            App.Run(() =>
            {
                var view = Add(100, 100, 200, 200);
                var events = new List<string>();
                view.MouseDownEventHandler += (s, e) => events.Add($"down {e.X},{e.Y}");
                view.MouseMoveEventHandler += (s, e) => events.Add($"move {e.X},{e.Y}");
                view.MouseUpEventHandler += (s, e) => events.Add($"up {e.X},{e.Y}");
                view.MouseUpOutsideEventHandler += (s, e) => events.Add("outside");

                // The view spans 100 to 300 on both axes, so a touch at 150,150 arrives as 50,50.
                Host.Touch(MotionEventActions.Down, 150, 150);
                Host.Touch(MotionEventActions.Move, 160, 170);
                Host.Touch(MotionEventActions.Up, 160, 170);
                Host.Touch(MotionEventActions.Down, 150, 150);
                // Releasing at 500,500, outside the view, raises the outside event and no up
                // event.
                Host.Touch(MotionEventActions.Up, 500, 500);
                Assert.Equal(new[] { "down 50,50", "move 60,70", "up 60,70", "down 50,50", "outside" }, events);

                events.Clear();
                view.MouseLongEventHandler += (s, e) => events.Add($"long {e.X},{e.Y}");
                Host.Touch(MotionEventActions.Down, 150, 150);
                Host.Touch(MotionEventActions.Move, 152, 156);
                // A 1000 ms hold after moving only 2 and 6 pixels fires the long event at the down
                // position, and the release after it raises no up event.
                Host.Run(1000);
                Host.Touch(MotionEventActions.Up, 152, 156);
                Assert.Equal(new[] { "down 50,50", "move 52,56", "long 50,50" }, events);

                events.Clear();
                view.Enable = false;
                Host.Tap(150, 150);
                Assert.Empty(events);
            });
        }

        [Fact]
        public void LooksEndInTheAndroidView()
        {
            App.Run(() =>
            {
                var view = Add(0, 0, 100, 100);
                view.BorderColor = 0xFF112233;
                view.BorderWidth = 3;
                view.Radius = 10;
                view.BackgroundColor = 0x80FF0000;
                var g = (GradientDrawable)view.AndroidView.Background;
                // ARGB values above int.MaxValue need unchecked casts to compare with the
                // drawable's int colours.
                Assert.Equal(new[] { unchecked((int)0x80FF0000), 3, unchecked((int)0xFF112233) }, new[] { g.Color, g.StrokeWidth, g.StrokeColor });
                Assert.Equal(10, g.CornerRadius);
                view.SetCornerWithSameRadius(8, RENVETOUtils.RectCornerTopLeft | RENVETOUtils.RectCornerBottomRight);
                Assert.Same(g, view.AndroidView.Background);
                // CornerRadii holds x,y pairs for top-left, top-right, bottom-right and
                // bottom-left, so top-left plus bottom-right gives 8,8,0,0,8,8,0,0.
                Assert.Equal(new float[] { 8, 8, 0, 0, 8, 8, 0, 0 }, g.CornerRadii);

                view.Visible = false;
                view.Alpha = 0.5f;
                view.SetRotation(30);
                view.SetViewShadow(true);
                Assert.Equal(ViewStates.Invisible, view.AndroidView.Visibility);
                // The shadow shows up as elevation 15.
                Assert.Equal(new[] { 0.5f, 30, 15 }, new[] { view.AndroidView.Alpha, view.AndroidView.Rotation, view.AndroidView.Elevation });

                view.Animate = Animate.DownToUp;
                var animation = (TranslateAnimation)view.AndroidView.Animation;
                Assert.Equal(new[] { 1f, 0 }, new[] { animation.FromY, animation.ToY });
                Assert.Equal(600, animation.Duration);
                var spun = Add(100, 200, 60, 40);
                spun.Animate = Animate.Rotation;
                var rotation = (RotateAnimation)spun.AndroidView.Animation;
                // The rotation pivots at the centre of the 60 by 40 view.
                Assert.Equal(new[] { 30f, 20 }, new[] { rotation.PivotX, rotation.PivotY });

                var other = Add(0, 0, 10, 10);
                // The view added after it was last until BringToFront moved this one to the end of
                // the Android children.
                view.BringToFront();
                var root = (Android.Views.ViewGroup)Application.MainPage.AndroidView;
                Assert.Same(view.AndroidView, root.GetChildAt(root.ChildCount - 1));

                view.AddTag("a", 1);
                view.AddTag("a", 2);
                view.AddTag("b", 3);
                view.RemoveTag("b");
                // A repeated key replaces the value, a removed key reads as null, and ClearTag
                // drops every key.
                Assert.Equal(new object[] { 2, null }, new[] { view.GetTagByKey("a"), view.GetTagByKey("b") });
                view.ClearTag();
                Assert.Null(view.GetTagByKey("a"));
            });
        }

        [Fact]
        public void BackgroundImagesDecodeScaledToTheViewAndAMissingFileClearsIt()
        {
            App.Run(() =>
            {
                var bitmap = Bitmap.CreateBitmap(400, 300, Bitmap.Config.Argb8888);
                bitmap.EraseColor(Color.Red);
                // Bare image names resolve under the Phone folder of RootPath.
                Directory.CreateDirectory(Path.Combine(Application.RootPath, "Phone"));
                using (var file = File.Create(Path.Combine(Application.RootPath, "Phone", "bg.png")))
                    bitmap.Compress(Bitmap.CompressFormat.Png, 100, file);

                var view = Add(0, 0, 100, 100);
                view.BackgroundImagePath = "bg.png";
                var drawable = (BitmapDrawable)view.AndroidView.Background;
                // The 400 by 300 bitmap is scaled to the 100 pixel height with its ratio kept: 400
                // * 100 / 300 = 133.3, so 133 by 100.
                Assert.Equal(new[] { 133, 100 }, new[] { drawable.Bitmap.Width, drawable.Bitmap.Height });
                Assert.Equal(Color.Red.ToArgb(), drawable.Bitmap.GetPixel(50, 50));
                var again = Add(0, 0, 100, 100);
                again.BackgroundImagePath = "bg.png";
                // The same path on another view yields the same drawable object.
                Assert.Same(drawable, again.AndroidView.Background);
                File.OpenWrite(Path.Combine(Application.RootPath, "Phone", "bg.png")).Dispose();   // the decode let go of the file

                var framed = new Framed { Width = 100, Height = 100 };
                Application.MainPage.AddChidren(framed);
                Assert.True(framed.ShowImage("bg.png"));
                Assert.IsType<BitmapDrawable>(framed.Image.Background);

                // A path with no file clears the background instead of keeping the previous image.
                view.BackgroundImagePath = "missing.png";
                Assert.Null(view.AndroidView.Background);
            });
        }

        [Fact]
        public void ContainersKeepTheSharedListAndTheAndroidChildrenInStep()
        {
            App.Run(() =>
            {
                var page = Add(0, 0, 500, 500);
                var android = (Android.Views.ViewGroup)page.AndroidView;
                object tag = "row";
                var tagged = new TextView { Tag = tag };
                page.AddChidren(tagged);
                page.AddChidren(new Button());
                page.AddChidren(new Button());
                page.AddChidren(new TextView());
                // Each add reaches both the shared list and the Android view group, so the counts
                // stay equal.
                Assert.Equal(new[] { 4, 4 }, new[] { page.ChildrenCount, android.ChildCount });
                Assert.Same(page, tagged.Parent);

                // Both buttons go by type and the tagged view by tag, leaving one child; a removed
                // view's Parent is cleared.
                page.RemoveViewByType(typeof(Button));
                page.RemoveViewByTag(tag);
                Assert.Equal(new[] { 1, 1 }, new[] { page.ChildrenCount, android.ChildCount });
                Assert.Null(tagged.Parent);
                // An index past the last child gives null rather than throwing.
                Assert.Null(page.GetChildren(1));

                page.RemoveAt(0);
                page.AddChidren(new TextView());
                page.AddChidren(new TextView());
                page.RemoveAll();
                Assert.Equal(new[] { 0, 0 }, new[] { page.ChildrenCount, android.ChildCount });

                var moved = new TextView();
                page.AddChidren(moved);
                var other = Add(0, 0, 100, 100);
                // Adding a view that already has a parent takes it out of the old parent in both
                // lists first.
                other.AddChidren(moved);
                Assert.Equal(new[] { 0, 0, 1 }, new[] { page.ChildrenCount, android.ChildCount, other.ChildrenCount });
                Assert.Same(other, moved.Parent);
            });
        }
    }
}
