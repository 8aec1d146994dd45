/*
 * Lets XAML set an integer list from text: the converter splits on commas and spaces, parses each
 * piece with the invariant culture and wraps the numbers in an IntegerList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System;
using System.Globalization;

namespace Valvonix.WheelPickerForms
{
    [TypeConverter(typeof(IntegerListTypeConverter))]
    public class IntegerList : List<int>
    {
        public IntegerList() : base()
        {
        }

        public IntegerList(IEnumerable<int> list) : base(list)
        {
        }
    }

    public class IntegerListTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value != null)
            {
                try
                {
                    return new IntegerList(value
                        .Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(v => int.Parse(v, CultureInfo.InvariantCulture))
                    );
                }
                catch (Exception)
                {
                }
            }
            // Reached for null input and for any parse failure that the empty catch swallows, e.g.
            // "1, x"; an empty string instead yields an empty list.
            throw new InvalidOperationException(string.Format("Cannot convert \"{0}\" into IntegerList", value));
        }
    }
}
