/*
 * A button that opens a list of AdapterStr entries over the whole screen. On mouse-up it adds a
 * translucent scroll view to the root frame holding white item buttons with grey 1dp separators,
 * and slides it up from the bottom over 500 ms. When the list is shorter than the screen, a filler
 * view above it pushes the items to the bottom and closes the overlay when tapped. Choosing an
 * item removes the overlay; if SelectedItemChanged has a handler, it is called and CurrentRow then
 * updates the button text.
 */
using Android.Widget;
using System;


namespace Shared
{
    /// <summary>
    /// 下拉选择
    /// </summary>
    public class Spinner : Button
    {
        private int currentRow = 0;
        public Action<View, int> SelectedItemChanged;
        /// <summary>
        /// 下拉选择
        /// </summary>
        public Spinner()
        {
            this.MouseUpEventHandler += (sender, e) =>
            {
                // With a null or empty adapter, a tap shows nothing.
                if (AdapterStr == null || AdapterStr.Length == 0)
                {
                    return;
                }
                var tempScrolView = new ScrollView(Shared.Application.Activity);
                tempScrolView.VerticalScrollBarEnabled = false;
                // The overlay covers Application.CurrentWidth by CurrentHeight and is brought to
                // the front of the root frame.
                Shared.Application.RootFrameLayout.AddView(tempScrolView, new Android.Views.ViewGroup.LayoutParams(Shared.Application.CurrentWidth, Shared.Application.CurrentHeight));
                tempScrolView.BringToFront();
                tempScrolView.Alpha = 0.94f;

                var tempLinearLayout = new LinearLayout(Shared.Application.Activity);
                tempLinearLayout.Orientation = Orientation.Vertical;
                tempScrolView.AddView(tempLinearLayout, new Android.Views.ViewGroup.LayoutParams(tempScrolView.LayoutParameters.Width, Android.Views.ViewGroup.LayoutParams.WrapContent));

                int itemHeight = 40;
                // Each entry is counted as 40dp of button plus a 1dp separator. For example, 5
                // entries give 5 × Dip2Px(41) pixels.
                int listHeight = AdapterStr.Length * Shared.DensityUtil.Dip2Px(itemHeight + 1);
                // The filler is only added when the items would not fill the overlay. Its height
                // is the leftover space, so the items sit at the bottom.
                if (listHeight < tempScrolView.LayoutParameters.Height)
                {
                    var fillerView = new Android.Widget.TextView(Shared.Application.Activity);
                    fillerView.Touch += (sender1, e1) =>
                    {
                        // The filler reacts only to finger-up, so a drag that began elsewhere and
                        // ends on it still closes the list.
                        if (e1.Event.Action == Android.Views.MotionEventActions.Up)
                        {
                            (tempScrolView.Parent as Android.Views.ViewGroup).RemoveView(tempScrolView);
                        }
                    };
                    tempLinearLayout.AddView(fillerView, new Android.Views.ViewGroup.LayoutParams(tempScrolView.LayoutParameters.Width, tempScrolView.LayoutParameters.Height - listHeight));
                }
                var linear = new LinearLayout(Shared.Application.Activity);
                linear.Orientation = Orientation.Vertical;
                tempLinearLayout.AddView(linear, new Android.Views.ViewGroup.LayoutParams(tempLinearLayout.LayoutParameters.Width, Android.Views.ViewGroup.LayoutParams.WrapContent));
                for (int i = 0; i < AdapterStr.Length; i++)
                {
                    var button = new Android.Widget.Button(Shared.Application.Activity);
                    button.Text = AdapterStr[i];
                    button.SetTextColor(new Android.Graphics.Color(109, 109, 114));
                    button.SetBackgroundColor(Android.Graphics.Color.White);
                    // The index is stored in Tag so the click handler can report which row was
                    // picked.
                    button.Tag = i;
                    button.Click += (sender1, e1) =>
                    {
                        (tempScrolView.Parent as Android.Views.ViewGroup).RemoveView(tempScrolView);
                        // The button text and CurrentRow change only when a listener is attached;
                        // without one the pick just closes the list.
                        if (SelectedItemChanged != null)
                        {
                            SelectedItemChanged(this, (int)button.Tag);
                            this.CurrentRow = (int)button.Tag;
                        }
                    };
                    linear.AddView(button, new Android.Views.ViewGroup.LayoutParams(linear.LayoutParameters.Width, Shared.DensityUtil.Dip2Px(itemHeight)));

                    // The last item gets no separator beneath it.
                    if (i == AdapterStr.Length - 1) continue;
                    var v = new Android.Widget.TextView(Shared.Application.Activity);
                    v.SetBackgroundColor(new Android.Graphics.Color(221, 221, 221));
                    linear.AddView(v, new Android.Views.ViewGroup.LayoutParams( Android.Views.ViewGroup.LayoutParams.MatchParent, Shared.DensityUtil.Dip2Px(1)));
                }
                // The Y offset runs from 1 (a full parent height below) to 0, so the list rises
                // from the bottom of the screen.
                tempScrolView.Animation = new Android.Views.Animations.TranslateAnimation(Android.Views.Animations.Dimension.RelativeToParent, 0f, Android.Views.Animations.Dimension.RelativeToParent, 0f,
                Android.Views.Animations.Dimension.RelativeToParent, 1f, Android.Views.Animations.Dimension.RelativeToParent, 0);
                tempScrolView.Animation.Duration = 500;
                tempScrolView.Animation.StartNow();
            };
            // Default look of the spinner button: blue text, rounded corners and a 1dp border.
            TextColor = 0xFF007AFF;
            Radius = 10;
            BorderWidth = (uint)Shared.DensityUtil.Dip2Px(1);
        }

        public int CurrentRow
        {
            get { return currentRow; }
            set
            {
                // A null adapter or an index outside 0..Length-1 is ignored, and the text stays as
                // it was. With 3 entries, setting 3 or -1 does nothing.
                if (AdapterStr == null || value < 0 || value > AdapterStr.Length - 1)
                    return;
                currentRow = value;
                this.Text = AdapterStr[value];
            }
        }

        public string[] AdapterStr
        {
            get;
            set;
        }


        /// <summary>
        /// After a refresh the selection goes back to row 0, which shows the first entry whenever
        /// AdapterStr has at least one item.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            this.CurrentRow = 0;
        }
    }
}
