/*
 * Lists horizontal alignments for wheel items; Center is the default value.
 */
namespace Valvonix.WheelPickerCore
{
    public enum WheelItemAlign
    {
        Center = 0,
        Left = 1,
        Right= 2
    }
}
