/*
 * Shows a panel over the main page. The constructor adds a full-size dim button and a frame layout
 * to Application.MainPage, and both start hidden. The property wrappers forward styling and
 * geometry to the frame, and AddChidren puts content into it. Show makes both visible, centres the
 * frame and raises first the dim layer, then the frame. Close detaches both views.
 */
namespace Shared
{
    public class Dialog
    {
        /// <summary>
        /// Full-size layer behind the frame while the dialog is shown, sized with
        /// LayoutParams.MatchParent in both directions.
        /// </summary>
        private Button dimButton;
        private FrameLayout mainFrameLayout;
        public Dialog()
        {
            // Both views are added at construction, so creating a Dialog already places them on
            // the main page, hidden; the dim layer is added first.
            Application.MainPage.AddChidren(this.dimButton = new Button
            {
                Visible = false,
                Width = LayoutParams.MatchParent,
                Height = LayoutParams.MatchParent,
                BackgroundColor = 0x88323232,
            });

            Application.MainPage.AddChidren(this.mainFrameLayout = new FrameLayout
            {
                Visible = false,
                Tag = "Dialog",
            });
        }
        public uint BackgroundColor
        {
            get => mainFrameLayout.BackgroundColor;
            set => mainFrameLayout.BackgroundColor = value;
        }
        public uint Radius
        {
            get => mainFrameLayout.Radius;
            set => mainFrameLayout.Radius = value;
        }

        public uint BorderWidth
        {
            get => mainFrameLayout.BorderWidth;
            set => mainFrameLayout.BorderWidth = value;
        }

        public void AddChidren(View view)
        {
            this.mainFrameLayout.AddChidren(view);
        }
        public string BackgroundImagePath
        {
            get => mainFrameLayout.BackgroundImagePath;
            set => mainFrameLayout.BackgroundImagePath = value;
        }
        public int Width
        {
            get => mainFrameLayout.Width;
            set => mainFrameLayout.Width = value;
        }
        public int Height
        {
            get => mainFrameLayout.Height;
            set => mainFrameLayout.Height = value;
        }
        public int X
        {
            get => mainFrameLayout.X;
            set => mainFrameLayout.X = value;
        }
        public int Y
        {
            get => mainFrameLayout.Y;
            set => mainFrameLayout.Y = value;
        }

        public void Show()
        {
            dimButton.Visible = true;
            mainFrameLayout.Visible = true;
            mainFrameLayout.Gravity = Gravity.Center;
            // Order matters: the frame is brought forward last so it ends up above the dim layer.
            this.dimButton.BringToFront();
            this.mainFrameLayout.BringToFront();
        }
        public void Close()
        {
            // Both views are removed from their parent rather than hidden.
            dimButton.RemoveFromParent();
            mainFrameLayout.RemoveFromParent();
        }
    }
}
