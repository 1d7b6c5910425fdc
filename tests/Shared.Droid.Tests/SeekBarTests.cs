/*
 * Exercises the seek bar types: drags, taps and values set from code must raise start, change and
 * stop events with values inside the range, end where the touch ends, and place the thumb where
 * expected. Log attaches handlers by reflection to three event fields found by name, and Set does
 * the same for properties, so one theory serves every bar type. Positions come from Add's frame,
 * and DragAroundArc traces the arc of a 600 x 600 bar. Some tests inspect the wrapped Android
 * widget through AndroidView. HorizontalSeekBar and VerticalSeekBar use their own ProgressChanged
 * callback, and BaseSeekBar's throttle is checked on its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Com.Renveto.Widget;
using Xunit;

namespace Shared.Droid.Tests
{
    public class SeekBarTests
    {
        /// <summary>
        /// As in the picker tests, the frame is set first and the view is then added to the main
        /// page.
        /// </summary>
        static T Add<T>(T view, int x, int y, int width, int height) where T : View
        {
            view.X = x; view.Y = y; view.Width = width; view.Height = height;
            Shared.Application.MainPage.AddChidren(view);
            return view;
        }

        /// <summary>Logs "start", "change N" and "stop N" from a wrapped bar's three event fields.</summary>
        static List<string> Log(View bar)
        {
            var log = new List<string>();
            var t = bar.GetType();
            // The fields are looked up on the runtime type. Each handler type must match the
            // field's declared type exactly or SetValue throws, and a missing field yields null,
            // which then throws a NullReferenceException.
            t.GetField("OnStartTrackingTouchEvent").SetValue(bar, (EventHandler<bool>)((s, e) => log.Add("start")));
            t.GetField("OnProgressChangedEvent").SetValue(bar, (EventHandler<int>)((s, v) => log.Add("change " + v)));
            t.GetField("OnStopTrackingTouchEvent").SetValue(bar, (EventHandler<int>)((s, v) => log.Add("stop " + v)));
            return log;
        }
        /// <summary>
        /// Reflection lets the theory set MinValue and MaxValue on types it only knows as View.
        /// </summary>
        static void Set(View bar, string property, object value) => bar.GetType().GetProperty(property).SetValue(bar, value);

        /// <summary>A finger going round the arc of a 600 x 600 bar at (100, 200), clockwise from just past the gap.</summary>
        static void DragAroundArc()
        {
            // The centre is the bar's middle, (100 + 300, 200 + 300), and r = 250 keeps the finger
            // inside the 300 px half-width.
            float cx = 400, cy = 500, r = 250;
            for (int deg = 50; deg <= 320; deg += 27)
            {
                double a = deg * Math.PI / 180;
                // Angle 0 lies straight below the centre at (400, 750), 90 to the left at (150,
                // 500), and 180 at the top, (400, 250). Steps of 27 from 50 give 11 points ending
                // at 320, so the finger runs clockwise from one side of the bottom gap round to
                // the other.
                Host.Touch(deg == 50 ? MotionEventActions.Down : MotionEventActions.Move, cx - r * (float)Math.Sin(a), cy + r * (float)Math.Cos(a));
            }
            // The finger lifts at 320 degrees, where the last move ended.
            Host.Touch(MotionEventActions.Up, cx - r * (float)Math.Sin(320 * Math.PI / 180), cy + r * (float)Math.Cos(320 * Math.PI / 180));
        }

        [Theory]
        [InlineData(typeof(CurtainSeekBar), "across")]
        [InlineData(typeof(CurtainSeekBarOn), "across")]
        [InlineData(typeof(CurtainSingleSeekBar), "across")]
        [InlineData(typeof(DiyImageSeekBar), "across")]
        [InlineData(typeof(CurtainRollSeekBar), "down")]
        [InlineData(typeof(CurtainRollSeekBarOn), "down")]
        [InlineData(typeof(DiyImageVerticalSeekBar), "up")]
        [InlineData(typeof(WaveSeekBar), "up")]
        [InlineData(typeof(WaveSeekBarOn), "up")]
        [InlineData(typeof(ArcScaleSeekBar), "arc")]
        [InlineData(typeof(DiyArcSeekBar), "arc")]
        public void ADragAlongTheBarRaisesStartChangesAndTheEndValue(Type type, string along)
        {
            App.Run(() =>
            {
                var bar = (View)Activator.CreateInstance(type);
                // The range is 10 to 60, so any change outside it fails the test.
                Set(bar, "MinValue", 10);
                Set(bar, "MaxValue", 60);
                var log = Log(bar);
                switch (along)
                {
                    // Horizontal bars are dragged along the middle row, y = 250, from the left
                    // edge to the last pixel, 899.
                    case "across": Add(bar, 100, 200, 800, 100); Host.Drag(100, 250, 899, 250); break;
                    case "down": Add(bar, 100, 200, 100, 800); Host.Drag(150, 200, 150, 999); break;
                    // Rising bars are dragged from the bottom pixel, 999, to the top edge.
                    case "up": Add(bar, 100, 200, 100, 800); Host.Drag(150, 999, 150, 200); break;
                    default: Add(bar, 100, 200, 600, 600); DragAroundArc(); break;
                }
                Assert.Equal("start", log.First());
                var changes = log.Where(l => l.StartsWith("change")).Select(l => int.Parse(l.Substring(7))).ToList();
                Assert.True(changes.Count >= 2 && changes.All(v => v >= 10 && v <= 60), string.Join(", ", log));
                // Changes must never go down during a one-way drag.
                Assert.Equal(changes, changes.OrderBy(v => v).ToList());
                // The drag ends at the maximum, so the last change and the stop both carry 60.
                Assert.Equal(new[] { "change 60", "stop 60" }, log.Skip(log.Count - 2));
                Assert.Equal(60, (int)type.GetProperty("Progress").GetValue(bar));
            });
        }

        [Fact]
        public void ThrottledBarsPassOneChangePerDelayWhileCurtainsPassEach()
        {
            App.Run(() =>
            {
                // The delay is 1000 ms against a 200 ms drag, so only the first of the 8 moves
                // gets through, plus the release.
                var image = Add(new DiyImageSeekBar { ProgressChangeDelayTime = 1000 }, 100, 200, 800, 100);
                var curtain = Add(new CurtainSeekBar(), 100, 400, 800, 100);
                var imageLog = Log(image);
                var curtainLog = Log(curtain);
                Host.Drag(100, 250, 899, 250, 200, 8);
                Host.Drag(100, 450, 899, 450, 200, 8);
                // The first move reports 12 and the release reports 100.
                Assert.Equal(new[] { "start", "change 12", "change 100", "stop 100" }, imageLog);
                Assert.Equal(8 + 1, curtainLog.Count(l => l.StartsWith("change")));   // each move, then the release
            });
        }

        [Fact]
        public void OnReleaseDiyArcRaisesOnlyTheStopWhereOthersRepeatTheValue()
        {
            App.Run(() =>
            {
                var arc = Add(new DiyArcSeekBar(), 100, 200, 600, 600);
                var wave = Add(new WaveSeekBar(), 800, 200, 100, 800);
                var arcLog = Log(arc);
                var waveLog = Log(wave);
                Host.Tap(400, 250);   // the top of the arc: half way
                Host.Tap(850, 600);   // half way up the wave
                Assert.Equal(new[] { "start", "change 50", "stop 50" }, arcLog);
                // The wave repeats the value on release as a change before the stop.
                Assert.Equal(new[] { "start", "change 50", "change 50", "stop 50" }, waveLog);
            });
        }

        [Fact]
        public void ProgressFromCodeIsClampedReportedAndPlacesTheThumb()
        {
            App.Run(() =>
            {
                // The range is 0 to 200 over 800 px, so each unit is 4 px.
                var curtain = Add(new CurtainSeekBarOn { MinValue = 0, MaxValue = 200 }, 100, 200, 800, 100);
                var roll = Add(new CurtainRollSeekBar(), 100, 400, 100, 800);
                var log = Log(curtain);
                curtain.Progress = 500;
                Assert.Equal(200, curtain.Progress);
                // The clamped value 200 puts the thumb at the right end, 800.
                Assert.Equal(800, curtain.NowProgressX);
                curtain.IsInvertedProgress = true;
                curtain.Progress = 50;
                // Inverted, 50 of 200 lies at 800 - 50 × 4 = 600.
                Assert.Equal(600, curtain.NowProgressX);
                // Values set from code raise change events but no start or stop.
                Assert.Equal(new[] { "change 200", "change 50" }, log);
                roll.Progress = -5;
                Assert.Equal(0, roll.Progress);
                roll.Progress = 25;
                // A value of 25 puts the thumb 200 px down the 800 px height.
                Assert.Equal(200, roll.NowProgressY);
            });
        }

        [Fact]
        public void IsClickableFalseIgnoresTouches()
        {
            App.Run(() =>
            {
                // IsClickable is set in the initializer, before the bar is added.
                var bar = Add(new DiyImageVerticalSeekBar { IsClickable = false }, 100, 200, 100, 800);
                var log = Log(bar);
                Host.Drag(150, 999, 150, 200);
                // Neither events nor progress result from the drag.
                Assert.Empty(log);
                Assert.Equal(0, bar.Progress);
            });
        }

        [Fact]
        public void SettersReachTheWidgetWithColoursAndTheThumbImageDecoded()
        {
            App.Run(() =>
            {
                var thumb = Bitmap.CreateBitmap(40, 30, Bitmap.Config.Argb8888);
                thumb.SetPixel(5, 5, Color.Argb(255, 10, 200, 30));
                var path = System.IO.Path.Combine(Host.Scratch("seekbar"), "thumb.png");
                using (var f = File.Create(path)) thumb.Compress(Bitmap.CompressFormat.Png, 100, f);

                var image = Add(new DiyImageSeekBar(), 100, 200, 800, 100);
                // Colours are uint ARGB, so 0x80FF0000 becomes alpha 0x80 red, as the assertion
                // shows.
                image.ProgressTextColor = 0x80FF0000;
                image.SeekBarBackgroundColor = 0xFF123456;
                image.ProgressBarUnitSring = "%";
                image.IsOffline = true;
                image.ThumbImagePath = path;
                var w = (RENVETODiyImageSeekBar)image.AndroidView;
                Assert.Equal(Color.Argb(0x80, 0xFF, 0, 0), w.ProgressTextColor);
                Assert.Equal(Color.Argb(0xFF, 0x12, 0x34, 0x56), w.BarBackgroundColor);
                Assert.Equal("%", w.UnitString);
                Assert.True(w.Offline);
                Assert.Equal((40, 30), (w.BgBitmapButton.Width, w.BgBitmapButton.Height));
                // The thumb file is decoded: its size and the marked pixel are kept.
                Assert.Equal(Color.Argb(255, 10, 200, 30).ToArgb(), w.BgBitmapButton.GetPixel(5, 5));

                // This bar is never added to the page, so the setters reach the wrapped widget
                // without any layout.
                var arc = new DiyArcSeekBar { ArcColor = 0xFF3366CC, OpenAngle = 120 };
                arc.SetProgressBarColors(0xFF000001, 0x80020304);
                var a = (RENVETODiyArcSeekBar)arc.AndroidView;
                Assert.Equal(Color.Argb(0xFF, 0x33, 0x66, 0xCC), a.ArcColor);
                // The two uint colours come back as int ARGB values, in order.
                Assert.Equal(new[] { Color.Argb(0xFF, 0, 0, 1).ToArgb(), Color.Argb(0x80, 2, 3, 4).ToArgb() }, a.ProgressBarColors);
            });
        }

        [Fact]
        public void HorizontalSeekBarReportsADragSpacedBySleepTimeAndIgnoresCodeRightAfterATouch()
        {
            App.Run(() =>
            {
                var bar = Add(new HorizontalSeekBar { SleepTime = 100 }, 100, 200, 800, 100);
                var values = new List<int>();
                bar.ProgressChanged = (v, p) => values.Add(p);
                Host.Drag(100, 250, 899, 250, 400, 16);
                Assert.InRange(values.Count, 2, 8);   // 16 moves 25 ms apart, then the release
                Assert.Equal(100, values.Last());
                Host.Tap(100 + 370, 250);              // the thumb (60 px) leaves 740 px of track
                Assert.Equal(50, values.Last());
                // The thumb's left edge is at 100 + 370 = 470, and its top at 200 + (100 - 60) / 2
                // = 220.
                Assert.Contains(" Button [470,220 60x60]", Host.Dump());
                // Progress set from code right after a touch is ignored; after 150 ms, beyond
                // SleepTime 100, it applies.
                bar.Progress = 10;
                Assert.Equal(50, bar.Progress);
                Host.Run(150);
                bar.Progress = 10;
                Assert.Equal(10, bar.Progress);
                // Turning scrolling off removes the thumb button, and a full drag then changes
                // nothing.
                bar.IsCanScrolled = false;
                Assert.DoesNotContain(" Button [", Host.Dump());
                var reports = values.Count;
                Host.Drag(100, 250, 899, 250);
                Assert.Equal(new[] { reports, 10 }, new[] { values.Count, bar.Progress });
            });
        }

        [Fact]
        public void VerticalSeekBarHasMaxAtTheTopAndReportsOnlyChanges()
        {
            App.Run(() =>
            {
                var bar = Add(new VerticalSeekBar(), 100, 200, 100, 800);
                var values = new List<int>();
                bar.ProgressChanged = (v, p) => values.Add(p);
                // Tapping the top gives 100, and the same tap again reports nothing.
                Host.Tap(150, 200);
                Host.Tap(150, 200);
                Host.Tap(150, 200 + 364);              // half of the 728 px the 72 px thumb travels
                Assert.Equal(new[] { 100, 50 }, values);
                // After waiting past the hold that follows the tap, code may set progress.
                Host.Run(150);
                bar.Progress = 25;
                Assert.Equal(25, bar.Progress);
            });
        }

        [Fact]
        public void BaseSeekBarThrottleLetsTheFirstCallThroughThenHoldsForTheDelay()
        {
            // The bar is used without App.Run or a page, so only the throttle is checked.
            var bar = new BaseSeekBar { ProgressChangeDelayTime = 100 };
            // False means the call is let through: the first call passes, a second within 100 ms
            // is held, and one after 120 ms passes again.
            Assert.False(bar.IsProgressChangeDelay());
            Assert.True(bar.IsProgressChangeDelay());
            System.Threading.Thread.Sleep(120);
            Assert.False(bar.IsProgressChangeDelay());
        }
    }
}
