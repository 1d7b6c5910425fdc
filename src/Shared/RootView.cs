/*
 * Declares an internal ViewGroup subclass whose only member is an empty parameterless constructor.
 */
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.OS;

namespace Shared
{
    internal class RootView : ViewGroup
    {
        public RootView()
        {
        }
    }
}
