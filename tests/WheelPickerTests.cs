/*
 * Covers WheelPicker's Forms side: the type converter that turns a list of integers written as
 * text into an IntegerList, the argument checks in Spin, and the width string built from the wheel
 * definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvonix.WheelPickerForms;
using Xamarin.Forms;
using Xunit;

namespace UltimateTexasHoldem.Tests
{
    public class WheelPickerTests
    {
        [Fact]
        public void IntegerListTypeConverter_SplitsOnCommasAndSpaces_AndRejectsWhatIsNoInteger()
        {
            var converter = new IntegerListTypeConverter();

            // Commas and runs of spaces both separate values.
            Assert.Equal(new[] { 0, 3, 7 }, (IntegerList)converter.ConvertFromInvariantString("0, 3  7"));
            // A value that is not a whole number, and a null string, both raise
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => converter.ConvertFromInvariantString("1.5"));
            Assert.Throws<InvalidOperationException>(() => converter.ConvertFromInvariantString(null));
        }

        [Fact]
        public void Spin_ThrowsForAWheelOutOfRangeOrNotCircular()
        {
            using var phone = new TestPhone();
            var picker = phone.Phone.Invoke(() => new WheelPicker { WheelDefinitions = new List<WheelDefinition> { new WheelDefinition() } });

            // With one wheel, index 1 is out of range; wheel 0 is in range but, with default
            // settings, is refused as not circular.
            Assert.Throws<ArgumentOutOfRangeException>(() => picker.Spin(3, 1));
            Assert.Throws<ArgumentException>(() => picker.Spin(3, 0));
        }

        [Fact]
        public void GetItemWidths_WritesAutoStarsAndAbsoluteWidths()
        {
            using var phone = new TestPhone();
            var picker = phone.Phone.Invoke(() => new WheelPicker
            {
                WheelDefinitions = new List<WheelDefinition>
                {
                    new WheelDefinition { Width = GridLength.Auto },
                    new WheelDefinition { Width = GridLength.Star },
                    new WheelDefinition { Width = new GridLength(2.5, GridUnitType.Star) },
                    new WheelDefinition { Width = new GridLength(80) },
                }
            });

            // Auto gives "Auto", a star of 1 gives "*", other stars keep their factor, absolute
            // widths give the number, all joined by spaces.
            Assert.Equal("Auto * 2.5* 80", picker.GetItemWidths());
        }
    }
}
