/*
 * Carries one flag, true when the view has just gained focus.
 */
using System;

namespace Shared
{
    public class FocusEventArgs : EventArgs
    {
        public bool Focus;
    }
}
