/*
 * Defines a picker view made of one or more wheels. Bindable properties carry the items, the
 * selected indexes, text styling and a list of WheelDefinition objects, and internal Get methods
 * flatten those definitions into per-wheel lists and a width string. Spin checks its wheel and
 * raises an internal event for its subscribers, and FireSelectedItemIndexChanged passes selection
 * changes on to public subscribers. The first construction in the process checks once that a
 * renderer is registered for the type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Valvonix.WheelPickerCore;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Valvonix.WheelPickerForms
{
    /// <summary>
    /// Carries a Spin request to TriggerSpinWheel subscribers; Items is the count given to Spin.
    /// </summary>
    internal sealed class SpinWheelEventArgs : EventArgs
    {
        public int Items { get; }
        public int WheelIndex { get; set; } // can be changed by subscribers
        public SpinWheelEventArgs(int items, int wheelIndex)
        {
            Items = items;
            WheelIndex = wheelIndex;
        }
    }

    public class WheelPicker : View
    {
        /// <summary>
        /// Zero until the first constructor call sets it to one, so the renderer check runs once
        /// per process.
        /// </summary>
        private static int renderedVerified;
        /// <summary>
        /// Each instance atomically takes the next value of the shared counter; since the counter
        /// starts at 1, the first picker gets 2.
        /// </summary>
        internal readonly int ObjectIndex = Interlocked.Add(ref objectIndex, 1);
        private static int objectIndex = 1;

        public WheelPicker()
        {
            // CompareExchange returns the old value, so only the single call that sees 0 runs the
            // check, even when constructors run concurrently.
            if (Interlocked.CompareExchange(ref renderedVerified, 1, 0) == 0)
                VerifyRegisterRenderer();
        }
        /// <summary>
        /// Internal, so only code in this assembly can subscribe; Spin is what raises it.
        /// </summary>
        internal event EventHandler<SpinWheelEventArgs> TriggerSpinWheel;
        public event EventHandler<WheelChangedEventArgs> SelectedItemIndexChanged;

        public static readonly BindableProperty CommandProperty = BindableProperty.Create<WheelPicker, ICommand>(p => p.Command, default(ICommand));
        public static readonly BindableProperty HorizontalSpaceBetweenWheelsProperty = BindableProperty.Create<WheelPicker, double>(wp => wp.HorizontalSpaceBetweenWheels, 12.0);
        public static readonly BindableProperty SelectionLinesColorProperty = BindableProperty.Create<WheelPicker, Color>(wp => wp.SelectionLinesColor, Color.Default);
        public static readonly BindableProperty ItemsSourceSimpleProperty = BindableProperty.Create<WheelPicker, IList<object>>(wp => wp.ItemsSourceSimple, default(IList<object>));
        public static readonly BindableProperty ItemsSourceMultiProperty = BindableProperty.Create<WheelPicker, IList<IList<object>>>(wp => wp.ItemsSourceMulti, default(IList<IList<object>>));
        /// <summary>
        /// Typed as IntegerList so a XAML string such as "0, 3" goes through
        /// IntegerListTypeConverter.
        /// </summary>
        public static readonly BindableProperty SelectedItemsIndexProperty = BindableProperty.Create<WheelPicker, IntegerList>(p => p.SelectedItemsIndex, default(IntegerList));
        /// <summary>
        /// Null is rejected by validateValue, and the default creator gives each picker its own
        /// empty list instead of one shared instance.
        /// </summary>
        public static readonly BindableProperty WheelDefinitionsProperty = BindableProperty.Create<WheelPicker, IList<WheelDefinition>>(p => p.WheelDefinitions, default(IList<WheelDefinition>),
            validateValue: (b, v) => v != null,
            propertyChanged: (b, o, n) => ((WheelPicker)b).WheelDefinitions = n,
            defaultValueCreator: bindable => new List<WheelDefinition>());

        // text configuration
        public static readonly BindableProperty ItemTextFontProperty = BindableProperty.Create<WheelPicker, Font>(bindable => bindable.ItemTextFont, Font.Default);
        public static readonly BindableProperty ItemTextColorProperty = BindableProperty.Create<WheelPicker, Color>(bindable => bindable.ItemTextColor, Color.Default);
        public static readonly BindableProperty ItemTextSelectedColorProperty = BindableProperty.Create<WheelPicker, Color>(bindable => bindable.ItemTextSelectedColor, Color.Default);

        public IList<WheelDefinition> WheelDefinitions
        {
            get { return (IList<WheelDefinition>)GetValue(WheelDefinitionsProperty); }
            set { SetValue(WheelDefinitionsProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public double HorizontalSpaceBetweenWheels
        {
            get { return (double)GetValue(HorizontalSpaceBetweenWheelsProperty); }
            set { SetValue(HorizontalSpaceBetweenWheelsProperty, value); }
        }

        public Font ItemTextFont
        {
            get { return (Font)GetValue(ItemTextFontProperty); }
            set { SetValue(ItemTextFontProperty, value); }
        }

        public Color ItemTextColor
        {
            get { return (Color)GetValue(ItemTextColorProperty); }
            set { SetValue(ItemTextColorProperty, value); }
        }

        public Color ItemTextSelectedColor
        {
            get { return (Color)GetValue(ItemTextSelectedColorProperty); }
            set { SetValue(ItemTextSelectedColorProperty, value); }
        }

        public Color SelectionLinesColor
        {
            get { return (Color)GetValue(SelectionLinesColorProperty); }
            set { SetValue(SelectionLinesColorProperty, value); }
        }

        public IList<object> ItemsSourceSimple
        {
            get { return (IList<object>)GetValue(ItemsSourceSimpleProperty); }
            set { SetValue(ItemsSourceSimpleProperty, value); }
        }

        public IList<IList<object>> ItemsSourceMulti
        {
            get { return (IList<IList<object>>)GetValue(ItemsSourceMultiProperty); }
            set { SetValue(ItemsSourceMultiProperty, value); }
        }

        public IntegerList SelectedItemsIndex
        {
            get { return (IntegerList)GetValue(SelectedItemsIndexProperty); }
            set { SetValue(SelectedItemsIndexProperty, value); }
        }

        /// <summary>
        /// Checks the index against WheelDefinitions and requires a circular wheel before raising
        /// the event; with two definitions, wheelIndex 2 throws ArgumentOutOfRangeException.
        /// Without subscribers, nothing happens.
        /// </summary>
        public void Spin(int items, int wheelIndex = 0)
        {
            if (wheelIndex < 0 || wheelIndex >= WheelDefinitions.Count)
                throw new ArgumentOutOfRangeException("wheelIndex");

            if (!WheelDefinitions[wheelIndex].IsCircular)
                throw new ArgumentException(string.Format("Can not Spin(): wheel {0} is not circular. Set IsCircular=\"true\" on its WheelDefinition.", wheelIndex), "wheelIndex");

            // Subscribers may change WheelIndex on the args, but the value is not read back here.
            TriggerSpinWheel?.Invoke(this, new SpinWheelEventArgs(items, wheelIndex));
        }

        /// <summary>
        /// Asks the Xamarin.Forms registrar for a handler of this type and throws with setup
        /// instructions if none is found. An exception from the lookup itself counts as not
        /// missing, so only a null answer stops construction.
        /// </summary>
        private static void VerifyRegisterRenderer()
        {
            var isMissing = false;
            try
            {
                isMissing = Registrar.Registered.GetHandlerType(typeof(WheelPicker)) == null;
            }
            catch (Exception)
            {
                isMissing = false;
            }
            if (isMissing)
                throw new Exception("WheelPickerRenderer is not registered (bug in Xamarin.Forms). Fix it by adding this line to your startup project directly below the 'usings' definitions: [assembly: ExportRenderer(typeof(WheelPicker), typeof(WheelPickerRenderer))]");
        }

        /// <summary>
        /// Like the other Get methods, returns null when WheelDefinitions is null, otherwise one
        /// entry per definition in order.
        /// </summary>
        internal IList<WheelItemAlign> GetItemAligns()
        {
            return WheelDefinitions?.Select(e => e.HorizontalOptions).ToList();
        }

        /// <summary>
        /// Builds a space-separated string with the invariant culture: Auto stays "Auto", a star of
        /// 1 becomes "*", other stars "2.5*", absolute widths their bare number. For Auto, 1*, 2*
        /// and 80 it gives "Auto * 2* 80", with the trailing space trimmed.
        /// </summary>
        internal string GetItemWidths()
        {
            return WheelDefinitions?.Aggregate(new StringBuilder(), (sb, def) => sb.Append(def.Width.IsAuto
                ? "Auto"
                : def.Width.IsStar
                    ? def.Width.Value == 1.0 ? "*" : string.Format(CultureInfo.InvariantCulture, "{0}*", def.Width.Value)
                    : string.Format(CultureInfo.InvariantCulture, "{0}", def.Width.Value)).Append(" ")).ToString().TrimEnd();
        }

        /// <summary>
        /// Reads Alignment, unlike GetItemAligns, which reads HorizontalOptions.
        /// </summary>
        internal IList<WheelItemAlign> GetWheelAlignments()
        {
            return WheelDefinitions?.Select(e => e.Alignment).ToList();
        }

        internal IList<bool> GetIsWheelCircular()
        {
            return WheelDefinitions?.Select(e => e.IsCircular).ToList();
        }

        internal IList<DataTemplate> GetItemTemplates()
        {
            return WheelDefinitions?.Select(e => e.ItemTemplate).ToList();
        }

        internal IList<double> GetRowHeights()
        {
            return WheelDefinitions?.Select(e => e.RowHeight).ToList();
        }

        // event invocation
        internal void FireSelectedItemIndexChanged(WheelChangedEventArgs args)
        {
            SelectedItemIndexChanged?.Invoke(this, args);
        }
    }
}
