/*
 * Holds the settings of one wheel of a WheelPicker as bindable properties, so each can be set from
 * XAML or bound. The picker reads them through its Get methods into parallel lists, one entry per
 * definition, in definition order.
 */
using Xamarin.Forms;
using Valvonix.WheelPickerCore;

namespace Valvonix.WheelPickerForms
{
    public sealed class WheelDefinition : BindableObject
    {
        /// <summary>
        /// Defaults to a single star, which the picker's width string writes as "*".
        /// </summary>
        public static readonly BindableProperty WidthProperty = BindableProperty.Create<WheelDefinition, GridLength>(p => p.Width, GridLength.Star);
        public GridLength Width { get { return (GridLength)GetValue(WidthProperty); } set { SetValue(WidthProperty, value); } }

		/// <summary>
		/// Read by GetItemAligns; the separate Alignment below is read by GetWheelAlignments, and
		/// both default to Left.
		/// </summary>
		public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create<WheelDefinition, WheelItemAlign>(p => p.HorizontalOptions, WheelItemAlign.Left);
		public WheelItemAlign HorizontalOptions { get { return (WheelItemAlign)GetValue(HorizontalOptionsProperty); } set { SetValue(HorizontalOptionsProperty, value); } }

		public static readonly BindableProperty AlignmentProperty = BindableProperty.Create<WheelDefinition, WheelItemAlign>(p => p.Alignment, WheelItemAlign.Left);
		public WheelItemAlign Alignment { get { return (WheelItemAlign)GetValue(AlignmentProperty); } set { SetValue(AlignmentProperty, value); } }

		/// <summary>
		/// Spin on the picker throws ArgumentException for a wheel whose definition leaves this
		/// false.
		/// </summary>
		public static readonly BindableProperty IsCircularProperty = BindableProperty.Create<WheelDefinition, bool>(p => p.IsCircular, false);
		public bool IsCircular { get { return (bool)GetValue(IsCircularProperty); } set { SetValue(IsCircularProperty, value); } }

		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create<WheelDefinition, DataTemplate>(p => p.ItemTemplate, default(DataTemplate));
		public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } set { SetValue(ItemTemplateProperty, value); } }

        /// <summary>
        /// Defaults to zero; GetRowHeights passes each value on unchanged.
        /// </summary>
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create<WheelDefinition, double>(b => b.RowHeight, 0);
        public double RowHeight { get { return (double)GetValue(RowHeightProperty); } set { SetValue(RowHeightProperty, value); } }
    }
}
