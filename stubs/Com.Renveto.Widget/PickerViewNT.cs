// Stand-in of com.renveto.widget.pickerview.view.RENVETOPickerViewNT: up to three wheels side by
// side, each showing five rows; a vertical drag on a wheel moves its selection by whole rows
// (finger up: later items) and, when the finger lifts with a selection changed, the listener hears
// the three selected indexes. SetPickerString links the second wheel to the first: its items are
// the first item's string split at ">-<", and a change of the first wheel starts it again at 0.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Com.Renveto.Widget.Pickerview.Listener;

namespace Com.Renveto.Widget.Pickerview.Listener
{
    public interface IOnOptionsSelectChangeListener : Android.Runtime.IJavaObject
    {
        void OnOptionsSelectChanged(int p0, int p1, int p2);
    }
}

namespace Com.Renveto.Widget.Pickerview.View
{
    public class RENVETOPickerViewNT : Android.Views.View
    {
        const int VisibleRows = 5;
        const string SplitFlag = ">-<";
        IOnOptionsSelectChangeListener listener;
        IList<string> linked;
        readonly IList<string>[] wheels = new IList<string>[3];
        readonly int[] selected = new int[3];
        int touchedWheel = -1, downSelection;
        float downY;

        public RENVETOPickerViewNT(Context context) : base(context) { }

        /// <summary>
        /// The background colour, the centre text colour and the text size are only stored, and
        /// this stub draws no wheels at all. The library's picker draws its wheels with these
        /// settings.
        /// </summary>
        public Color PickerBackgroundColor { get; private set; }
        public Color TextColorCenter { get; private set; }
        public int TextColorCenterIndex { get; private set; }
        public float TextContentSize { get; private set; }

        public void SetOptionsSelectChangeListener(IOnOptionsSelectChangeListener l) => listener = l;
        public void SetPickerBackgroundColor(Color color) => PickerBackgroundColor = color;
        public void SetTextColorCenter(Color color, int index) { TextColorCenter = color; TextColorCenterIndex = index; }
        public void SetTextContentSize(float size) => TextContentSize = size;

        public void SetPickerString(IList<string> first, IList<string> second)
        {
            linked = second;
            wheels[0] = first; wheels[2] = null;
            selected[0] = selected[1] = selected[2] = 0;
            LinkSecond();
        }
        public void SetNPicker(IList<string> first, IList<string> second, IList<string> third)
        {
            linked = null;
            wheels[0] = first; wheels[1] = second; wheels[2] = third;
            selected[0] = selected[1] = selected[2] = 0;
        }
        public void SetCurrentItems(int option1, int option2, int option3)
        {
            selected[0] = Clamp(0, option1);
            if (linked != null) LinkSecond();
            selected[1] = Clamp(1, option2);
            selected[2] = Clamp(2, option3);
        }

        void LinkSecond()
        {
            var s = linked != null && selected[0] < linked.Count ? linked[selected[0]] : "";
            wheels[1] = s.Split(new[] { SplitFlag }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
        int Clamp(int wheel, int index) => Math.Max(0, Math.Min((wheels[wheel]?.Count ?? 0) - 1, index));
        int WheelCount => wheels[2] != null && wheels[2].Count > 0 ? 3 : wheels[1] != null ? 2 : wheels[0] != null ? 1 : 0;

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    if (WheelCount == 0) return false;
                    Parent?.RequestDisallowInterceptTouchEvent(true);
                    touchedWheel = Math.Max(0, Math.Min(WheelCount - 1, (int)(e.GetX() * WheelCount / Math.Max(1, Width))));
                    downSelection = selected[touchedWheel];
                    downY = e.GetY();
                    break;
                case MotionEventActions.Move:
                case MotionEventActions.Up:
                    if (touchedWheel < 0) return false;
                    float rowHeight = Math.Max(1f, Height / (float)VisibleRows);
                    int index = Clamp(touchedWheel, downSelection + (int)Math.Round((downY - e.GetY()) / rowHeight));
                    if (index != selected[touchedWheel])
                    {
                        selected[touchedWheel] = index;
                        if (touchedWheel == 0 && linked != null) { LinkSecond(); selected[1] = 0; }
                    }
                    if (e.Action == MotionEventActions.Up)
                    {
                        if (index != downSelection) listener?.OnOptionsSelectChanged(selected[0], selected[1], selected[2]);
                        touchedWheel = -1;
                    }
                    break;
                case MotionEventActions.Cancel:
                    touchedWheel = -1;
                    break;
            }
            return true;
        }
    }
}
