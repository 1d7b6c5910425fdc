/*
 * Presents an Android support DrawerLayout as a shared ViewGroup with a main content area and a
 * left drawer. The constructor makes the drawer layout the outer view, adds a full-size
 * FrameLayout as content and adds a LinearLayout as the start-side drawer. The class then locks,
 * opens and closes the drawer, fills it with views, and keeps the drawer layout's size in step
 * with the shared Width and Height.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Shared
{
    public class UIDrawerLayout : ViewGroup
    {
        AndroidDrawerLayout androidDrawerLayout;
        LinearLayout leftLinarLayout;
        Android.Widget.FrameLayout mainFrameLayout;



        public UIDrawerLayout()
        {
            androidDrawerLayout = new AndroidDrawerLayout(Application.Activity, this);
            // viewGroup is the drawer layout itself, while realViewGroup below is the content
            // frame inside it.
            viewGroup = androidDrawerLayout;


            leftLinarLayout = new LinearLayout(Application.Activity) { Alpha = 1 };
            mainFrameLayout = new Android.Widget.FrameLayout(Application.Activity) { Alpha = 1 };
            realViewGroup = mainFrameLayout;

            Android.Support.V4.Widget.DrawerLayout.LayoutParams mainLayout =
            new Android.Support.V4.Widget.DrawerLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);
            androidDrawerLayout.AddView(mainFrameLayout, mainLayout); //content view 必须在第一位


            // The drawer is Application.CurrentWidth wide and full height. Start gravity places it
            // on the leading edge, which is the left in left-to-right layouts.
            Android.Support.V4.Widget.DrawerLayout.LayoutParams leftLayout = new Android.Support.V4.Widget.DrawerLayout.LayoutParams(Application.CurrentWidth, Android.Views.ViewGroup.LayoutParams.MatchParent);

            leftLayout.Gravity = (int)GravityFlags.Start;
            androidDrawerLayout.AddView(leftLinarLayout, leftLayout);
        }

        bool _IsDrawerLockMode;

        public bool IsDrawerLockMode
        {
            get => _IsDrawerLockMode;
            set
            {
                _IsDrawerLockMode = value;
                // Locked closed keeps the user from opening the drawer by gesture, though
                // OpenLeftMenu can still open it; unlocked restores the gesture.
                if (_IsDrawerLockMode)
                {
                    androidDrawerLayout.SetDrawerLockMode(Android.Support.V4.Widget.DrawerLayout.LockModeLockedClosed);
                }
                else
                {
                    androidDrawerLayout.SetDrawerLockMode(Android.Support.V4.Widget.DrawerLayout.LockModeUnlocked);
                }
            }
        }

        public override int Width
        {
            get => base.Width;
            set
            {

                base.Width = value;


                // While IsCanRefresh is false, only the base size is stored and the drawer layout
                // is not resized.
                if(!IsCanRefresh) { return; }
                // The params object is changed and then assigned back, because assigning it is
                // what makes the view lay itself out again.
                var layoutParams = androidDrawerLayout.LayoutParameters;
                layoutParams.Width = this.Width;
                androidDrawerLayout.LayoutParameters = layoutParams;  
            }
        }

        public override int Height
        {
            get => base.Height;

            set
            {
                base.Height = value;

                if (!IsCanRefresh) { return; }

                var layoutParams = androidDrawerLayout.LayoutParameters;
                layoutParams.Height = this.Height;
                androidDrawerLayout.LayoutParameters = layoutParams;
            }
        }



        public void OpenLeftMenu()
        {
            // Checking the state first makes the call do nothing when the drawer is already open.
            if (!(androidDrawerLayout.IsDrawerOpen((int)GravityFlags.Start)))
            {
                androidDrawerLayout.OpenDrawer((int)GravityFlags.Start);
            }
        }

        public void CloseLeftMenu()
        {
            if (androidDrawerLayout.IsDrawerOpen((int)GravityFlags.Start))
            {
                androidDrawerLayout.CloseDrawer((int)GravityFlags.Start);
            }
        }

        public void AddLeftView(View view)
        {
            view.Parent = this;
            // An Android view can have only one parent, so it is detached from any previous parent
            // before being added here.
            if (view.AndroidView.Parent != null)
            {
                (view.AndroidView.Parent as Android.Views.ViewGroup)?.RemoveView(view.AndroidView);
            }

            // The drawer container's params are the DrawerLayout params set in the constructor, so
            // each view added here is sized CurrentWidth by MatchParent.
            leftLinarLayout.AddView(view.AndroidView, new Android.Views.ViewGroup.LayoutParams(leftLinarLayout.LayoutParameters.Width, leftLinarLayout.LayoutParameters.Height));
        }
        public void LeftViewRemoveAllViews()
        {
            if (leftLinarLayout == null) return;
            leftLinarLayout.RemoveAllViews();
        }

        class AndroidDrawerLayout : Android.Support.V4.Widget.DrawerLayout
        {

            View _view;
            /// <summary>
            /// Recomputed from the system view configuration on every read.
            /// </summary>
            int mTouchSlop
            {
                get
                {
                    ViewConfiguration viewConfiguration = ViewConfiguration.Get(Context);
                    return viewConfiguration.ScaledTouchSlop;
                }
            }

            public AndroidDrawerLayout(Context context, View view) : base(context)
            {
                _view = view;
            }


        }

    }
}
