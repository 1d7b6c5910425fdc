/*
 * Exercises the shared layout controls on the Android host. Each test adds a control to the main
 * page, sends synthetic touches through Host (Tap, Drag, Touch, Run) and then reads back the
 * native Android views: positions, scroll offsets, child counts, visibility and raised events.
 * Every test body runs inside App.Run. The touch coordinates are picked from the X, Y, Width and
 * Height given to each view, so changing a size or position also changes which view a touch lands
 * on. Native children are looked up by index, so the tests depend on the order in which each
 * control builds its native children.
 */
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Views;
using Xunit;

namespace Shared.Droid.Tests
{
    public class LayoutTests
    {
        /// <summary>
        /// Attaches the view to Application.MainPage and returns it with its own type, so a control
        /// can be built, attached and kept in a variable in one expression.
        /// </summary>
        static T Add<T>(T view) where T : View
        {
            Application.MainPage.AddChidren(view);
            return view;
        }

        /// <summary>
        /// Builds a 1080 x 150 row at the given y with a "Top" button on the left and a "Delete"
        /// button on the right. Opening either menu appends "open &lt;y&gt;" to the shared list, so
        /// a test can tell which row opened and in what order.
        /// </summary>
        static RowLayout Row(int y, List<string> seen)
        {
            var row = Add(new RowLayout { Y = y, Width = 1080, Height = 150 });
            row.AddLeftView(new Button { Text = "Top" });
            row.AddRightView(new Button { Text = "Delete" });
            row.OpenMenuAction += () => seen.Add("open " + y);
            return row;
        }

        [Fact]
        public void RowLayoutOpensAMenuOnASidewaysDragAndClosesTheOtherRow()
        {
            App.Run(() =>
            {
                var seen = new List<string>();
                var first = Row(0, seen);
                var second = Row(200, seen);
                // Native child 2 of the row is the content that slides sideways; its X is the menu
                // offset checked below.
                var content = (Android.Views.View)((Android.Views.ViewGroup)first.AndroidView).GetChildAt(2);
                first.MouseUpEventHandler += (s, e) => seen.Add("tap");

                // A tap at the middle of the first row (y 0 to 150) only raises MouseUp, so the
                // list starts with "tap" and no menu opens.
                Host.Tap(540, 75);
                // Dragging 300 px to the left shows the right menu, and the content rests at -300.
                Host.Drag(800, 75, 500, 75);
                Assert.True(first.IsShowRight);
                Assert.Equal(-300, content.GetX());

                // y 275 is the middle of the second row (y 200 to 350). Dragging it right opens
                // its left menu and closes the first row, whose content returns to 0.
                Host.Drag(300, 275, 700, 275);
                Assert.True(second.IsShowLeft);
                Assert.False(first.IsShowRight);
                Assert.Equal(0, content.GetX());

                // Dragging the open second row back to the left closes it. The list gains no entry
                // here, so closing a menu does not raise OpenMenuAction.
                Host.Drag(700, 275, 300, 275);
                Assert.False(second.IsShowLeft || second.IsShowRight);
                Assert.Equal(new[] { "tap", "open 0", "open 200" }, seen);

                // Opening from code gives the mirror of the drag: +300 for the left menu.
                first.OpenLeftMenu();
                Assert.Equal(300, content.GetX());
                first.HideLeftMenu();
                first.OpenRightMenu();
                first.HideMenu();
                Assert.False(first.IsShowLeft || first.IsShowRight);
                // 0xFF112233 is a uint while ToArgb returns a signed int, so the expected value is
                // cast unchecked to compare the same bits. Native child 3 is the divider line.
                first.LineColor = 0xFF112233;
                var line = ((Android.Views.ViewGroup)first.AndroidView).GetChildAt(3);
                Assert.Equal(unchecked((int)0xFF112233), ((ColorDrawable)line.Background).Color.ToArgb());
            });
        }

        [Fact]
        public void SwipeLayoutOpensASideOnAFlingAndATapClosesIt()
        {
            App.Run(() =>
            {
                var swipe = Add(new SwipeLayout { Width = 1080, Height = 150 });
                swipe.AddLeftView(new Button { Text = "Top" });
                swipe.AddRightView(new Button { Text = "Delete" });
                swipe.AddChidren(new Button { Width = 1080, Height = 150, Text = "Row" });
                var content = ((Android.Views.ViewGroup)swipe.AndroidView).GetChildAt(2);

                // This quick drag (the fling in the test name) covers 400 px, but the content
                // stops at -300, which is the menu width and not the drag distance.
                Host.Drag(900, 75, 500, 75, 60, 4);
                Assert.Equal(-300, content.GetX());
                // A tap on the open row closes it and returns the content to 0.
                Host.Tap(300, 75);
                Assert.Equal(0, content.GetX());
                Host.Drag(100, 75, 500, 75, 60, 4);
                Assert.Equal(300, content.GetX());
                // A further 80 px drag to the right while the left side is open leaves the offset
                // at 300, so it does not grow past the menu width.
                Host.Drag(500, 75, 580, 75, 60, 4);
                Assert.Equal(300, content.GetX());

                // A row with nothing on it that takes the touch.
                var bare = Add(new SwipeLayout { Y = 200, Width = 1080, Height = 150 });
                // Only a right view is added here, yet native child 2 still exists and moves by
                // the same -300 as in the full row.
                bare.AddRightView(new Button { Text = "Delete" });
                Host.Drag(900, 275, 500, 275, 60, 4);
                Assert.Equal(-300, ((Android.Views.ViewGroup)bare.AndroidView).GetChildAt(2).GetX());
            });
        }

        [Fact]
        public void PageLayoutSnapsToPagesAndKeepsOneDotAPage()
        {
            App.Run(() =>
            {
                // Native child 0 is the ViewFlow that scrolls, and child 1 holds the dots, one for
                // each added page.
                var pages = Add(new PageLayout { Width = 1080, Height = 600 });
                var changes = new List<int>();
                pages.PageChange += (p, i) => changes.Add(i);
                for (int i = 0; i < 3; i++) pages.AddChidren(new FrameLayout { Width = 1080, Height = 600 });
                var dots = (Android.Views.ViewGroup)((Android.Views.ViewGroup)pages.AndroidView).GetChildAt(1);
                var flow = (ViewFlow)((Android.Views.ViewGroup)pages.AndroidView).GetChildAt(0);
                Assert.Equal(3, dots.ChildCount);

                // A 300 px drag to the left on a 1080 px page, followed by 2500 ms of running for
                // the snap to finish, lands on page 1. ScrollX is then 1 x 1080, and dot 1 turns
                // GhostWhite.
                Host.Drag(900, 300, 600, 300, 60, 4);
                Host.Run(2500);
                Assert.Equal(1, pages.PageIndex);
                Assert.Equal(1080, flow.ScrollX);
                Assert.Equal(Android.Graphics.Color.GhostWhite.ToArgb(), ((GradientDrawable)dots.GetChildAt(1).Background).Color);
                // A slow 700 px drag to the right moves back to page 0.
                Host.Drag(200, 300, 900, 300, 1400, 20);
                Host.Run(1000);
                Assert.Equal(0, pages.PageIndex);
                // Setting PageIndex from code also raises PageChange, so the events read 1, 0, 2.
                pages.PageIndex = 2;
                Assert.Equal(new[] { 1, 0, 2 }, changes);
                pages.PageIndex = 0;

                // With scrolling disabled, an 800 px drag leaves the page at 0.
                pages.ScrollEnabled = false;
                Host.Drag(900, 300, 100, 300, 300);
                Host.Run(600);
                Assert.Equal(0, pages.PageIndex);
                // Hiding the dots sets their container to Invisible, not Gone.
                pages.IsShowPoint = false;
                Assert.Equal(ViewStates.Invisible, dots.Visibility);

                // RemoveAt and RemoveAll remove each page together with its dot, so both counts
                // stay equal.
                pages.RemoveAt(1);
                Assert.Equal(new[] { 2, 2 }, new[] { pages.ChildrenCount, dots.ChildCount });
                pages.RemoveAll();
                Assert.Equal(new[] { 0, 0 }, new[] { pages.ChildrenCount, dots.ChildCount });

                // A seek bar on a page in a scrolling list keeps a sideways drag that drifts down.
                var list = Add(new VerticalScrolViewLayout { Y = 650, Width = 1080, Height = 1000 });
                var nested = new PageLayout { Width = 1080, Height = 600 };
                list.AddChidren(nested);
                list.AddChidren(new FrameLayout { Width = 1080, Height = 600 });
                var page = new FrameLayout { Width = 1080, Height = 600 };
                nested.AddChidren(page);
                // The bar spans screen x 100 to 900 and y 850 to 950 (list at 650, page at 0, bar
                // at 200). The drag runs from its left end to x 899 and drifts 50 px down, so it
                // ends at MaxValue 100 and the list keeps ScrollY 0.
                var bar = new CurtainSingleSeekBar { X = 100, Y = 200, Width = 800, Height = 100, MinValue = 0, MaxValue = 100 };
                page.AddChidren(bar);
                var stops = new List<int>();
                bar.OnStopTrackingTouchEvent += (s, v) => stops.Add(v);
                Host.Drag(100, 880, 899, 930);
                Assert.Equal(new[] { 100 }, stops);
                Assert.Equal(0, list.AndroidView.ScrollY);
            });
        }

        [Fact]
        public void HorizontalPagesSnapOnePageAndReportEveryScroll()
        {
            App.Run(() =>
            {
                var pages = Add(new HorizontalPages { Width = 1080, Height = 600 });
                // With TCBJ 100, JMBJ 20 and 840 px pages, pages sit at 120, 980 and 1840: the
                // first at 100 + 20, then every 840 + 20 = 860.
                pages.TCBJ = 100;
                pages.JMBJ = 20;
                var seen = new List<string>();
                pages.StartScrollAction += () => seen.Add("start");
                pages.EndScrollAction += () => seen.Add("end");
                pages.PageChange += (p, i) => seen.Add("page " + i);
                var tagged = new FrameLayout { Tag = "R", Width = 840, Height = 600 };
                // Page 1 gets an untagged FrameLayout before the child tagged "R"; the other pages
                // get a single child tagged "x".
                for (int i = 0; i < 3; i++)
                {
                    var page = new FrameLayout { Width = 840, Height = 600 };
                    pages.AddChidren(page);
                    if (i == 1) page.AddChidren(new FrameLayout());
                    page.AddChidren(i == 1 ? tagged : new FrameLayout { Tag = "x" });
                }
                Assert.Equal(new[] { 120, 980, 1840 }, new[] { pages.GetChildren(0).X, pages.GetChildren(1).X, pages.GetChildren(2).X });
                // Only the current page keeps the full 600 px height. The others, and the "R"
                // child of page 1, shrink to 560 = 600 - 2 x 20.
                Assert.Equal(new[] { 600, 560, 560 }, new[] { pages.GetChildren(0).Height, pages.GetChildren(1).Height, tagged.Height });

                // ISScrolling is already true straight after the drag. After 700 ms the snap has
                // ended on page 1, Decelerating is false, and the heights swap so that page 1 and
                // its "R" child are 600 while page 0 is 560.
                Host.Drag(900, 300, 400, 300, 300);
                Assert.True(pages.ISScrolling);
                Host.Run(700);
                Assert.Equal(1, pages.PageIndex);
                Assert.False(pages.Decelerating);
                Assert.Equal(new[] { 600, 560, 600 }, new[] { pages.GetChildren(1).Height, pages.GetChildren(0).Height, tagged.Height });
                // A short 100 px quick drag still advances one page. Each scroll is reported as
                // start, page, end.
                Host.Drag(900, 300, 800, 300, 40, 4);
                Host.Run(700);
                Assert.Equal(new[] { "start", "page 1", "end", "start", "page 2", "end" }, seen);

                // While scrolling is disabled, the drag to the right leaves the index at 2.
                pages.ScrollEnabled = false;
                Host.Drag(200, 300, 900, 300, 300);
                Host.Run(700);
                Assert.Equal(2, pages.PageIndex);
                // A change made from code also raises PageChange; "page 0" is the next-to-last
                // entry once it settles.
                pages.PageIndex = 0;
                Host.Run(200);
                Assert.Equal(0, pages.PageIndex);
                Assert.Equal("page 0", seen[seen.Count - 2]);

                var framed = Add(new HorizontalPages { Width = 1080, Height = 600 });
                framed.TCBJ = 100;
                framed.JMBJ = 20;
                var left = new ImageView();
                var right = new ImageView();
                // The images are set before the two pages are added. Left = 120 - 860 = -740 and
                // right = 980 + 860 = 1840, sized like a side page.
                framed.SetLeftAndRightImageView(left, right);
                for (int i = 0; i < 2; i++) framed.AddChidren(new FrameLayout { Width = 840, Height = 600 });
                // Left just before the first page (x 120), right just after the second (x 980), both 840 x 560 at y 20.
                Assert.Equal(new[] { -740, 20, 840, 560, 1840, 20, 840, 560 }, new[] { left.X, left.Y, left.AndroidView.LayoutParameters.Width, left.AndroidView.LayoutParameters.Height,
                    right.X, right.Y, right.AndroidView.LayoutParameters.Width, right.AndroidView.LayoutParameters.Height });
            });
        }

        [Fact]
        public void HorizontalScrolViewLayoutScrollsItsRowAndGivesEdgeSwipesToTheOuterView()
        {
            App.Run(() =>
            {
                // The outer PageLayout is moved to page 1 so that a swipe to the right has a page
                // to go back to.
                var pages = Add(new PageLayout { Width = 1080, Height = 600 });
                pages.AddChidren(new FrameLayout { Width = 1080, Height = 600 });
                var page = new FrameLayout { Width = 1080, Height = 600 };
                pages.AddChidren(page);
                pages.PageIndex = 1;
                var row = new HorizontalScrolViewLayout { Width = 1080, Height = 300 };
                page.AddChidren(row);
                var moves = 0;
                row.MouseMoveEventHandler += (s, e) => moves++;
                // Four 500 px children sit at 0, 500, 1000 and 1500. The content is 2000 wide in a
                // 1080 viewport, so the largest ScrollX is 920.
                for (int i = 0; i < 4; i++) row.AddChidren(new FrameLayout { Width = 500, Height = 300 });
                var scroll = (Android.Views.ViewGroup)row.AndroidView;
                Assert.Equal(new[] { 0, 500, 1000, 1500 }, new[] { row.GetChildren(0).X, row.GetChildren(1).X, row.GetChildren(2).X, row.GetChildren(3).X });

                // The 400 px drag is finished by the separate Up sent after 200 ms, and it leaves
                // ScrollX between 300 and 400.
                Host.Drag(900, 150, 500, 150, 500, 10, false);
                Host.Run(200);
                Host.Touch(MotionEventActions.Up, 500, 150);
                Assert.InRange(scroll.ScrollX, 300, 400);
                Assert.True(moves > 0);
                // Child 2 starts at 1000, but the scroll is clamped to 920. ScrollToX(-5) is
                // clamped to 0.
                row.ScrollToViewIndex(2);
                Assert.Equal(920, scroll.ScrollX);
                row.ScrollToX(-5);
                Assert.Equal(0, scroll.ScrollX);

                // The row is already at its left edge, so a drag to the right goes to the outer
                // PageLayout, which moves back to page 0.
                Host.Drag(200, 150, 800, 150, 500);
                Host.Run(1500);
                Assert.Equal(0, pages.PageIndex);

                pages.PageIndex = 1;
                // While scrolling is disabled, a drag leaves ScrollX at 0; the scroll bar setting
                // still reads back as set.
                row.ScrollEnabled = false;
                row.HorizontalScrollBarEnabled = true;
                Assert.True(row.HorizontalScrollBarEnabled);
                Host.Drag(900, 150, 500, 150, 500);
                Assert.Equal(0, scroll.ScrollX);
            });
        }

        [Fact]
        public void VerticalScrolViewLayoutStacksScrollsAndHandsEdgeDragsToTheParent()
        {
            App.Run(() =>
            {
                var refresh = Add(new VerticalRefreshLayout { Width = 1080, Height = 1000 });
                int pulled = 0;
                refresh.BeginHeaderRefreshingAction += () => pulled++;
                var list = new VerticalScrolViewLayout { Width = 1080, Height = 1000 };
                refresh.AddChidren(list);
                for (int i = 0; i < 3; i++) list.AddChidren(new Button { Width = 1080, Height = 300 });
                var scroll = (Android.Views.ViewGroup)list.AndroidView;
                // Native child 0 of the scroll view is the container that stacks the items.
                var inner = (Android.Views.ViewGroup)scroll.GetChildAt(0);
                Assert.Equal(new[] { 0, 300, 600 }, new[] { list.GetChildren(0).AndroidView.Top, list.GetChildren(1).AndroidView.Top, list.GetChildren(2).AndroidView.Top });
                // Three 300 px buttons total 900 in a 1000 px view. A trailing filler of 110 makes
                // the stack 1010, just over the viewport. With six buttons (1800) the filler drops
                // to 0.
                Assert.Equal(4, inner.ChildCount);
                Assert.Equal(110, inner.GetChildAt(3).Height);
                for (int i = 0; i < 3; i++) list.AddChidren(new Button { Width = 1080, Height = 300 });
                Assert.Equal(7, inner.ChildCount);
                Assert.Equal(0, inner.GetChildAt(6).Height);

                // A 500 px upward drag, finished by the Up sent after 200 ms, scrolls 400 to 500
                // of the 800 px available.
                Host.Drag(540, 900, 540, 400, 500, 10, false);
                Host.Run(200);
                Host.Touch(MotionEventActions.Up, 540, 400);
                Assert.InRange(scroll.ScrollY, 400, 500);
                // Index 1 scrolls to that button's Top, which is 300.
                list.ScrollToViewIndex(1);
                Assert.Equal(300, scroll.ScrollY);
                // The list is not at the top, so this 200 px drag down only scrolls back part of
                // the way and the refresh is not started.
                Host.Drag(540, 300, 540, 500, 500);
                Assert.InRange(scroll.ScrollY, 1, 299);
                Assert.Equal(0, pulled);
                // Running 1000 ms lets the scroll settle before ScrollToY(-1), which is clamped to
                // 0.
                Host.Run(1000);
                list.ScrollToY(-1);
                Assert.Equal(0, scroll.ScrollY);
                // At the top a drag down is the parent's: the refresh layout pulls.
                Host.Drag(540, 300, 540, 800, 500);
                Assert.Equal((0, 1), (scroll.ScrollY, pulled));
                refresh.EndHeaderRefreshing();
                // Refreshing ends before scrolling is disabled; a later drag then leaves ScrollY
                // at 0, and the scroll bar flag passes through to the native view.
                list.ScrollEnabled = false;
                Host.Drag(540, 900, 540, 400, 500);
                Assert.Equal(0, scroll.ScrollY);
                list.VerticalScrollBarEnabled = false;
                Assert.False(scroll.VerticalScrollBarEnabled);
            });
        }

        [Fact]
        public void MusicListLiftsALongPressedItemAndReportsWhereItWasDropped()
        {
            App.Run(() =>
            {
                var list = Add(new MusicVerticalScrolViewLayout { Width = 1080, Height = 1500 });
                var items = new List<FrameLayout>();
                // The items are stacked at y 0, 300 and 600, each 300 high.
                for (int i = 0; i < 3; i++) { var item = new FrameLayout { Y = i * 300, Width = 1080, Height = 300 }; items.Add(item); list.AddChidren(item); }
                var seen = new List<string>();
                list.ReplaceChanged += (target, dragged) => seen.Add($"replace {items.IndexOf((FrameLayout)target)} {items.IndexOf((FrameLayout)dragged)}");
                list.LongPressAction += dragged => seen.Add($"long {items.IndexOf((FrameLayout)dragged)}");

                // Holding for 700 ms on item 0 lifts it, and an Animation is attached to its
                // native view.
                Host.Touch(MotionEventActions.Down, 540, 150);
                Host.Run(700);
                Assert.NotNull(items[0].AndroidView.Animation);
                // The item follows the finger: 450 - 150 = 300 px down, so Y is 300. On release it
                // goes back to 0.
                Host.Touch(MotionEventActions.Move, 540, 300);
                Host.Touch(MotionEventActions.Move, 540, 450);
                Assert.Equal(300, items[0].AndroidView.GetY());
                Host.Touch(MotionEventActions.Up, 540, 450);
                Assert.Equal(0, items[0].AndroidView.GetY());

                // The second drag carries item 0 below the last item (to y 1200) before release.
                Host.Touch(MotionEventActions.Down, 540, 150);
                Host.Run(700);
                Host.Touch(MotionEventActions.Move, 540, 1100);
                Host.Touch(MotionEventActions.Move, 540, 1200);
                Host.Touch(MotionEventActions.Up, 540, 1200);
                // After both gestures the list holds only these two entries: ReplaceChanged with
                // target item 1 and dragged item 0, then LongPressAction for item 0.
                Assert.Equal(new[] { "replace 1 0", "long 0" }, seen);
            });
        }

        [Fact]
        public void VerticalRefreshLayoutRefreshesOnAPullOrFromCodeUntilEnded()
        {
            App.Run(() =>
            {
                var refresh = Add(new VerticalRefreshLayout { Width = 1080, Height = 1200 });
                var tapped = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    int n = i;
                    var button = new Button { Width = 1080, Height = 300 };
                    button.MouseUpEventHandler += (s, e) => tapped.Add(n);
                    refresh.AddChidren(button);
                }
                int begun = 0;
                refresh.BeginHeaderRefreshingAction += () => begun++;
                // Native child 0 of the refresh layout is the header TextView.
                var header = (Android.Widget.TextView)((Android.Views.ViewGroup)refresh.AndroidView).GetChildAt(0);

                // y 450 falls in the middle of button 1 (300 to 600), so the header takes no space
                // before a pull.
                Host.Tap(540, 450);
                Assert.Equal(new[] { 1 }, tapped);
                // A 500 px pull down starts a refresh and sets the header text.
                Host.Drag(540, 200, 540, 700, 400);
                Assert.Equal(new object[] { 1, "Refreshing..." }, new object[] { begun, header.Text });
                // Calling Begin again during a refresh does not raise the action again. After End,
                // the header is Gone and Begin from code raises it once more.
                refresh.BeginHeaderRefreshing();
                Assert.Equal(1, begun);
                refresh.EndHeaderRefreshing();
                Assert.Equal(ViewStates.Gone, header.Visibility);
                refresh.BeginHeaderRefreshing();
                Assert.Equal(2, begun);
                refresh.EndHeaderRefreshing();
                // A 60 px pull is too short to start a refresh.
                Host.Drag(540, 200, 540, 260, 400);
                Assert.Equal(2, begun);
                refresh.VerticalScrollBarEnabled = false;
                Assert.False(refresh.VerticalScrollBarEnabled);
            });
        }

        [Fact]
        public void UIDrawerLayoutOpensItsLeftViewUnlessLockedClosed()
        {
            App.Run(() =>
            {
                var drawer = Add(new UIDrawerLayout { Width = 1080, Height = 1920 });
                var menu = new Button { Text = "Menu" };
                drawer.AddLeftView(menu);
                drawer.AddChidren(new FrameLayout { Width = 1080, Height = 1920 });
                int[] at = new int[2];

                // RunPending lets the opening finish, after which the menu sits at screen x 0.
                // Closing moves it to -1080 without waiting.
                drawer.OpenLeftMenu();
                Host.RunPending();
                menu.AndroidView.GetLocationOnScreen(at);
                Assert.Equal(0, at[0]);
                drawer.CloseLeftMenu();
                menu.AndroidView.GetLocationOnScreen(at);
                Assert.Equal(-1080, at[0]);

                // While the lock is on, a drag from the left edge leaves the menu closed; after
                // unlocking, the same drag opens it.
                drawer.IsDrawerLockMode = true;
                Host.Drag(10, 900, 700, 900, 300);
                menu.AndroidView.GetLocationOnScreen(at);
                Assert.Equal(-1080, at[0]);
                drawer.IsDrawerLockMode = false;
                Host.Drag(10, 900, 700, 900, 300);
                menu.AndroidView.GetLocationOnScreen(at);
                Assert.Equal(0, at[0]);
                // Removing the left views detaches the menu's native view.
                drawer.LeftViewRemoveAllViews();
                Assert.Null(menu.AndroidView.Parent);
            });
        }
    }
}
