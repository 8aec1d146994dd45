/*
 * Carries which wheel changed and the index of its newly selected item, both fixed at
 * construction.
 */
using System;

namespace Valvonix.WheelPickerCore
{
    public class WheelChangedEventArgs : EventArgs
    {
        public int WheelIndex { get; }
        public int SelectedItemIndex { get; }

        public WheelChangedEventArgs(int wheelIndex, int selectedItemIndex)
        {
            WheelIndex = wheelIndex;
            SelectedItemIndex = selectedItemIndex;
        }
    }
}
