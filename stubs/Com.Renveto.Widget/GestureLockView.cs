// Stand-in of com.renveto.widget.gesturelock.GestureLockView: a 3 x 3 grid of points laid over
// the view; a touch that crosses points collects them and the lift reports them to the listener.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Com.Renveto.Widget.Gesturelock
{
    public class GestureLockView : View
    {
        public interface IOnLockVerifyListener : Android.Runtime.IJavaObject
        {
            void OnGestureSelected(int p0);
            void OnGestureFinished(string selectNumStr, int selectCount);
        }

        IOnLockVerifyListener listener;
        readonly List<int> selected = new List<int>();
        public GestureLockView(Context context) : base(context) { }

        /// <summary>
        /// In this stub the colours, the solid type and the matched state are only stored, and
        /// nothing is drawn because no drawing is overridden. The library's lock view draws its
        /// points and the touched path with these settings.
        /// </summary>
        public Color MatchedPathColor { get; private set; }
        public Color TouchedPathColor { get; private set; }
        public Color UnmatchedPathColor { get; private set; }
        public Color BorderColor { get; private set; }
        public bool SolidType { get; private set; }
        /// <summary>Null while no result is shown; true for the matched look, false for the unmatched.</summary>
        public bool? MatchedState { get; private set; }

        public void SetOnLockVerifyListener(IOnLockVerifyListener l) => listener = l;
        public void SetMatchedPathColor(Color c) => MatchedPathColor = c;
        public void SetTouchedPathColor(Color c) => TouchedPathColor = c;
        public void SetUnmatchedPathColor(Color c) => UnmatchedPathColor = c;
        public void SetBorderColor(Color c) => BorderColor = c;
        public void SetSolidType(bool solid) => SolidType = solid;
        public void SetLockViewMatchedState(Java.Lang.Boolean matched) { MatchedState = matched.BooleanValue(); Invalidate(); }

        /// <summary>The point (1..9) whose circle holds (x, y), or 0.</summary>
        int PointAt(float x, float y)
        {
            float cell = Math.Min(Width, Height) / 3f;
            if (cell <= 0) return 0;
            float left = (Width - cell * 3) / 2, top = (Height - cell * 3) / 2;
            int col = (int)Math.Floor((x - left) / cell), row = (int)Math.Floor((y - top) / cell);
            if (col < 0 || col > 2 || row < 0 || row > 2) return 0;
            float cx = left + (col + 0.5f) * cell, cy = top + (row + 0.5f) * cell;
            return (x - cx) * (x - cx) + (y - cy) * (y - cy) <= cell * cell * 0.16f ? row * 3 + col + 1 : 0;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    selected.Clear();
                    MatchedState = null;
                    goto case MotionEventActions.Move;
                case MotionEventActions.Move:
                    int p = PointAt(e.GetX(), e.GetY());
                    if (p != 0 && !selected.Contains(p))
                    {
                        selected.Add(p);
                        listener?.OnGestureSelected(p);
                    }
                    break;
                case MotionEventActions.Up:
                    if (selected.Count > 0) listener?.OnGestureFinished(string.Concat(selected), selected.Count);
                    break;
            }
            Invalidate();
            return true;
        }
    }
}
