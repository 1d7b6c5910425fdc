/*
 * Base for wrapper containers that keep a list of wrapper children alongside the matching Android
 * views. viewGroup is the outer Android view exposed as AndroidView, while children are added to
 * realViewGroup, which subclasses may nest inside it. AddChidren keeps both sides in step, relinks
 * Parent pointers through the whole subtree and refreshes the new child. The removal helpers go
 * through each child's RemoveFromParent.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Views.Animations;
using System.Threading;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Provider;
using Android.Graphics;
using Environment = System.Environment;
using Java.IO;
using Android.Net;
using Android.Graphics.Drawables;
using Android.Database;
using Android.Views.InputMethods;

namespace Shared
{
    public class ViewGroup : View
    {
        /// <summary>
        /// Wrapper children in insertion order; the indexes used by GetChildren and RemoveAt refer
        /// to this list, not to realViewGroup, which can also hold a filler view.
        /// </summary>
        internal List<View> viewList = new List<View>();
        internal Android.Views.ViewGroup realViewGroup;

        private string backgroundImagePath;
        internal Android.Views.ViewGroup viewGroup
        {
            get
            {
                return AndroidView as Android.Views.ViewGroup;
            }
            set { AndroidView = value; }
        }
        public virtual void AddChidren(View view)
        {
            // A child that still belongs to a group is taken out of that group's list first.
            view.Parent?.Remove(view);
            view.Parent = this;
            viewList.Add(view);
            // This is an exact type match, so subclasses of VerticalScrolViewLayout do not get the
            // filler handling.
            if (GetType() == typeof(VerticalScrolViewLayout))
            {
                if (0 < realViewGroup.ChildCount && realViewGroup.GetChildAt(realViewGroup.ChildCount - 1).Tag != null && realViewGroup.GetChildAt(realViewGroup.ChildCount - 1).Tag.ToString() == "填充")
                {
                    //先删除空白的linearLayout，再添加布局
                    realViewGroup.RemoveViewAt(realViewGroup.ChildCount - 1);
                }
            }
            // An Android view can have only one parent, so it is detached from its old container
            // before AddView.
            if (view.AndroidView.Parent != null)
            {
                (view.AndroidView.Parent as Android.Views.ViewGroup)?.RemoveView(view.AndroidView);
            }
            realViewGroup.AddView(view.AndroidView);
            // With refreshing off, the child is added but not refreshed, and Parent links in its
            // subtree are not reset.
            if (!IsCanRefresh)
                return;
            view.Refresh();
            if (view is GestureLockView)
            {
                new Thread(new ThreadStart(() =>
                {
                    Thread.Sleep(100);
                    Application.RunOnMainThread(() =>
                    {
                        // Changing the height up and back by one pixel, 100 ms later on the UI
                        // thread, gives the gesture view two size updates once it is attached.
                        view.Height = view.Height + 1;
                        view.Height = view.Height - 1;
                    });
                })).Start();
            }
            if (GetType() == typeof(VerticalScrolViewLayout))
            {
                //		使用空白的linearlayout填充滚动区域
                int totalheight = -10;//需要减去上下导航栏的高度
                foreach (View subview in viewList)
                {
                    totalheight += subview.Height;
                }
                // Filler example: children of height 200 and 300 give -10 + 500 = 490, so in an
                // 800-pixel content area the filler is 310 high; once the children reach that
                // height the filler is 0.
                realViewGroup.AddView(new LinearLayout(Application.Activity) { Tag = "填充" }, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, totalheight < realViewGroup.LayoutParameters.Height ? realViewGroup.LayoutParameters.Height - totalheight : 0));
            }
            addParentToAllSubViews(view);
            if (view is ViewGroup)
            {
                var viewgroup = (ViewGroup)view;
                for (var i = 0; i < viewgroup.ChildrenCount; i++)
                    viewgroup.GetChildren(i).Refresh();
            }
        }
        /// <summary>
        /// Recursively sets each descendant's Parent to the group that lists it, skipping null
        /// entries.
        /// </summary>
        internal void addParentToAllSubViews(View view)
        {
            if (view is ViewGroup)
            {
                var viewgroup = (view as ViewGroup);
                for (var i = 0; i < viewgroup.viewList.Count; i++)
                {
                    var subview = viewgroup.viewList[i];
                    if (subview == null)
                        continue;
                    subview.Parent = viewgroup;
                    addParentToAllSubViews(subview);
                }
            }
        }
        public int ChildrenCount => viewList.Count;
        public virtual string BackgroundImagePath
        {
            get { return backgroundImagePath; }
            set
            {
                backgroundImagePath = value;
                // The path is stored even when it can't be applied yet, and Refresh applies it
                // again later; a view with a nonzero Radius never gets an image background here.
                if (!IsCanRefresh || backgroundImagePath == null || Radius != 0)
                    return;
                Background(backgroundImagePath);
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            BackgroundImagePath = backgroundImagePath;
        }

        /// <summary>
        /// Undoes AddChidren for one child: its list entry, its Android view and its Parent link. A
        /// null view is ignored.
        /// </summary>
        internal virtual void Remove(View view)
        {
            if (view == null)
                return;
            viewList.Remove(view);
            realViewGroup.RemoveView(view.AndroidView);
            view.Parent = null;
        }

        /// <summary>
        /// Clears Parent on every descendant, depth first, but leaves the lists and Android views
        /// in place.
        /// </summary>
        internal virtual void removeChildParent()
        {
            for (var i = 0; i < viewList.Count; i++)
            {
                var view = viewList[i];
                if (view == null)
                    continue;
                if (view is ViewGroup)
                    (view as ViewGroup).removeChildParent();
                view.Parent = null;
            }
        }

        public override void RemoveFromParent()
        {
            removeChildParent();
            base.RemoveFromParent();
        }

        public virtual void RemoveAll()
        {
            // The loop ends only once each child's RemoveFromParent has taken it out of viewList.
            while (0 < viewList.Count)
                GetChildren(0)?.RemoveFromParent();
        }

        public virtual void RemoveAt(int index)
        {
            GetChildren(index)?.RemoveFromParent();
        }

        public View GetChildren(int index)
        {
            // Out-of-range indexes, including negative ones, return null instead of throwing.
            if (viewList.Count - 1 < index || index < 0)
                return null;
            return viewList[index];
        }

        public void RemoveViewByType(Type type)
        {
            for (var i = 0; i < viewList.Count; i++)
            {
                if (viewList[i].GetType() == type)
                {
                    viewList[i].RemoveFromParent();
                    // Stepping back makes the loop check the index again, because the next child
                    // has moved into it after the removal; the type must match exactly.
                    i--;
                }
            }
        }

        public void RemoveViewByTag(object tag)
        {
            for (var i = 0; i < viewList.Count; i++)
            {
                // Tags are compared with object ==, that is by reference.
                if (viewList[i].Tag == tag)
                {
                    viewList[i].RemoveFromParent();
                    i--;
                }
            }
        }
    }
}
