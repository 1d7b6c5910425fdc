/*
 * Checks the touch and value behaviour of the gesture lock, picker wheels, cover flow, and the
 * date and time views. Add places each view at a fixed position and size on the main page, so the
 * screen coordinates given to Host.Touch, Drag and Tap map to known points and rows inside the
 * view. Each test then compares the reported events with the expected sequence.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Xunit;

namespace Shared.Droid.Tests
{
    public class PickerTests
    {
        /// <summary>
        /// The frame is set before the view is added to MainPage, and every coordinate used in the
        /// tests depends on these values.
        /// </summary>
        static T Add<T>(T view, int x, int y, int width, int height) where T : View
        {
            view.X = x; view.Y = y; view.Width = width; view.Height = height;
            Shared.Application.MainPage.AddChidren(view);
            return view;
        }

        [Fact]
        public void GestureLockReportsThePatternWhenTheFingerLifts()
        {
            App.Run(() =>
            {
                // The square sits at (200, 300) and is 600 px wide. The two uint colours are ARGB
                // and are checked against Green and Red below.
                var lockView = Add(new GestureLockView { LockViewCorrectColor = 0xFF00FF00, LockViewErrorColor = 0xFFFF0000 }, 200, 300, 600, 600);
                string pattern = null; int count = 0;
                lockView.OnLockVerifyEvent = (p, n) => { pattern = p; count = n; };
                // Points stand at 100, 300 and 500 px of the 600 px square: 1, 2, 3 along the top, then 5.
                Host.Touch(MotionEventActions.Down, 300, 400);
                // Screen (500, 400) is point 2 and (700, 400) is point 3.
                Host.Touch(MotionEventActions.Move, 500, 400);
                Host.Touch(MotionEventActions.Move, 700, 400);
                // Nothing is reported while the finger is still down.
                Assert.Null(pattern);
                // (500, 600) is the centre of the square.
                Host.Touch(MotionEventActions.Move, 500, 600);
                Host.Touch(MotionEventActions.Up, 500, 600);
                // The report comes on Up: pattern "1235", made of 4 points.
                Assert.Equal(("1235", 4), (pattern, count));

                var w = (Com.Renveto.Widget.Gesturelock.GestureLockView)lockView.AndroidView;
                // Reporting a wrong pattern leaves the wrapped widget unmatched.
                lockView.showCorrectStatus(false);
                Assert.False(w.MatchedState);
                Assert.Equal(Android.Graphics.Color.Green, w.TouchedPathColor);
                Assert.Equal(Android.Graphics.Color.Red, w.UnmatchedPathColor);
            });
        }

        [Fact]
        public void PickerWheelsMoveByWholeRowsAndTheSecondFollowsTheFirst()
        {
            App.Run(() =>
            {
                var picker = Add(new UIPickerView(), 0, 400, 600, 500);   // five rows of 100 px
                var changes = new List<(int, int, int)>();
                picker.OnSelectChangeEvent = (a, b, c) => changes.Add((a, b, c));
                // Two wheels: the first lists "A", "B" and "C", and the second shows the list at
                // the first wheel's index.
                picker.setPicker(new List<string> { "A", "B", "C" },
                    new List<List<string>> { new List<string> { "a1", "a2", "a3" }, new List<string> { "b1", "b2" }, new List<string> { "c1" } });
                Host.Drag(150, 700, 150, 590);   // first wheel up one row
                Host.Drag(450, 700, 450, 300);   // second wheel up four rows: "b1", "b2" has two
                Host.Drag(450, 700, 450, 680);   // less than half a row: no change
                // Replaces the wheels with three lists of their own.
                picker.setNPicker(new List<string> { "x", "y" }, new List<string> { "1", "2" }, new List<string> { "p", "q", "r" });
                // Set from code; the expected list shows no report for this call.
                picker.setCurrentItems(1, 0, 0);
                Host.Drag(500, 500, 500, 700);   // third wheel down two rows: stays at the first
                Host.Drag(500, 700, 500, 500);   // then up two rows
                // (1, 0, 0) comes from the first drag. (1, 1, 0) follows because four rows clamp
                // to the last of "B"'s two entries. The short drag, setCurrentItems and the
                // blocked downward drag report nothing, and (1, 0, 2) lands on "r".
                Assert.Equal(new[] { (1, 0, 0), (1, 1, 0), (1, 0, 2) }, changes);
            });
        }

        [Fact]
        public void CoverFlowSwipesBetweenPagesAndReportsTaps()
        {
            App.Run(() =>
            {
                // The view is 900 px wide at x = 90, so half the width is 450 px. The first 500 px
                // drag passes that mark and the 40 px drag does not.
                var flow = Add(new UICoverFlowView(), 90, 300, 900, 600);
                var pages = new[] { new Button { Text = "P0" }, new Button { Text = "P1" }, new Button { Text = "P2" }, new Button { Text = "P3" } };
                foreach (var p in pages) flow.AddChidren(p);
                var selected = new List<int>(); var clicked = new List<int>();
                flow.OnSelectChangeEvent = i => selected.Add(i);
                flow.OnCoverFlowViewClickEvent = i => clicked.Add(i);
                // A tap on the first page reports click 0 without changing the page.
                Host.Tap(500, 600);
                Host.Drag(800, 600, 300, 600, 300);   // a slow drag over half the width: next page
                Host.Drag(500, 600, 460, 600, 500);   // a short slow drag: stays
                Host.Tap(500, 600);
                Assert.Equal(new[] { 1 }, selected);
                Assert.Equal(new[] { 0, 1 }, clicked);
                Assert.Equal(1, flow.PageIndex);

                // Removing P0 and then P3 leaves P1 and P2 at indexes 0 and 1.
                flow.RemoveAt(0);
                flow.Remove(pages[3]);
                Assert.Equal(pages[2], flow.GetChildren(1));
                Assert.Null(flow.GetChildren(2));
                // Set from code, the index still raises the select event, with 0.
                flow.PageIndex = 0;
                Host.Tap(500, 600);
                Assert.Equal(new[] { 1, 0 }, selected);
                Assert.Equal(new[] { 0, 1, 0 }, clicked);
                // Index 2 is out of range with two pages left, so the index stays 0.
                flow.PageIndex = 2;
                Assert.Equal(0, flow.PageIndex);
                flow.RemoveAll();
                Assert.Null(flow.GetChildren(0));
            });
        }

        [Fact]
        public void DateViewShowsTodayWithAZeroBasedMonth()
        {
            App.Run(() =>
            {
                var date = Add(new DateView(), 0, 0, 600, 400);
                var today = DateTime.Today;
                // The wrapped picker appears in the dump with the frame given to Add.
                Assert.Contains("AndroidDatePicker [0,0 600x400]", Host.Dump());
                // Month is compared with today.Month - 1, so January is 0.
                Assert.Equal((today.Year, today.Month - 1, today.Day), (date.Year, date.Month, date.Day));
            });
        }

        [Fact]
        public void TimeViewHourAndMinuteSetThePicker()
        {
            App.Run(() =>
            {
                var time = Add(new TimeView(), 0, 0, 600, 400);
                time.Hour = 21;
                time.Minute = 5;
                Assert.Equal((21, 5), (time.Hour, time.Minute));
                // The hour reaches the wrapped TimePicker's CurrentHour.
                Assert.Equal(21, ((Android.Widget.TimePicker)time.AndroidView).CurrentHour.IntValue());
            });
        }
    }
}
