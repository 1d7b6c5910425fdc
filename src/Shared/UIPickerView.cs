/*
 * Wraps a picker view from the widget library that can show up to three wheels. It forwards data,
 * colors and text size to the native picker and reports selection changes through
 * OnSelectChangeEvent. setPicker joins each second-level list into one string, with SPLIT_FLAG
 * after every item, before handing it over. setNPicker passes three independent lists unchanged.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Com.Renveto.Widget.Pickerview.Listener;
using Com.Renveto.Widget.Pickerview.View;

namespace Shared
{
    public class UIPickerView : View
    {
        /// <summary>
        /// Separator that setPicker appends after each second-level item.
        /// </summary>
        static string SPLIT_FLAG = ">-<";
        public Action<int, int, int> OnSelectChangeEvent;
        OnSelectChangeListener mOnSelectChangeListener;
        RENVETOPickerViewNT mPickerViewNT { get => AndroidView as RENVETOPickerViewNT; set => AndroidView = value; }


        uint pickerBackgroundColor;
        public UIPickerView()
        {
            mPickerViewNT = new RENVETOPickerViewNT(Application.Activity);
            mOnSelectChangeListener = new OnSelectChangeListener(this);
            mPickerViewNT.SetOptionsSelectChangeListener(mOnSelectChangeListener);
        }

        public void setCurrentItems(int option1, int option2, int option3)
        {
            mPickerViewNT.SetCurrentItems(option1, option2, option3);
        }

        public void setPicker(List<string> mFirstList, List<List<string>> mSecondList)
        {

            // Each first-level entry needs exactly one second-level list, so when the counts
            // differ the picker is left unchanged.
            if (mFirstList == null) return;
            if (mFirstList.Count != mSecondList.Count) return;
            List<string> secondList = new List<string>();
            for (int i = 0; i < mSecondList.Count; i++)
            {
                string item = "";
                for (int k = 0; k < mSecondList[i].Count; k++)
                {
                    // Every item is followed by the separator, so ["a","b"] becomes "a>-<b>-<".
                    item = item + mSecondList[i][k] + SPLIT_FLAG;
                }
                secondList.Add(item);
            }
            mPickerViewNT.SetPickerString(mFirstList, secondList);
        }

        public void setNPicker(List<string> mFirstList, List<string> mSecondList, List<string> mThirdList)
        {
            mPickerViewNT.SetNPicker(mFirstList, mSecondList, mThirdList);
        }

        public uint PickerBackgroundColor
        {
            set
            {
                pickerBackgroundColor = value;
                // The uint is read as 0xAARRGGBB; for example, 0xFF202020 gives a = 0xFF and r, g
                // and b all 0x20.
                byte r = (byte)((pickerBackgroundColor / 256 / 256) % 256);
                byte g = (byte)((pickerBackgroundColor / 256) % 256);
                byte b = (byte)(pickerBackgroundColor % 256);
                byte a = (byte)((pickerBackgroundColor / 256 / 256 / 256) % 256);
                mPickerViewNT.SetPickerBackgroundColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }

        public void setTextColorCenter(uint mColor, int indexID)
        {
            byte r = (byte)((mColor / 256 / 256) % 256);
            byte g = (byte)((mColor / 256) % 256);
            byte b = (byte)(mColor % 256);
            byte a = (byte)((mColor / 256 / 256 / 256) % 256);
            // indexID is passed to the native picker unchanged.
            mPickerViewNT.SetTextColorCenter(Android.Graphics.Color.Argb(a, r, g, b), indexID);
        }

        public float TextSize
        {
            set
            {
                mPickerViewNT.SetTextContentSize(value);
            }
        }

        public class OnSelectChangeListener : Java.Lang.Object, IOnOptionsSelectChangeListener
        {
            UIPickerView _UIPickerView;
            public OnSelectChangeListener(UIPickerView view)
            {
                _UIPickerView = view;
            }
            public void OnOptionsSelectChanged(int selectIndex1, int selectIndex2, int selectIndex3)
            {
                // Reports the three wheel indexes exactly as the library gives them.
                _UIPickerView.OnSelectChangeEvent?.Invoke(selectIndex1, selectIndex2, selectIndex3);
            }


        }
    }
}
