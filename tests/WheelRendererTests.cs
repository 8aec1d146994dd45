/*
 * Runs the Forms WheelPicker against its native wheel through WheelPickerRenderer on the test
 * phone. The bonus page's picker is spun and its landing row is checked on the native view, the
 * element and the page's model, along with a single change event. Its templated rows are built
 * through the renderer, and property changes on a picker made in the test are checked as they
 * reach the native view, including the error when wheel definitions and collections differ in
 * number.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Valvonix.WheelPickerCore;
using Valvonix.WheelPickerForms;
using Valvonix.WheelPickerForms.Droid;
using Xamarin.Forms;
using Xunit;
using AndroidPlatform = Xamarin.Forms.Platform.Android.Platform;
using IVisualElementRenderer = Xamarin.Forms.Platform.Android.IVisualElementRenderer;

namespace UltimateTexasHoldem.Tests
{
    // The Forms WheelPicker on the native wheel, joined by WheelPickerRenderer as the phone joins them.
    public class WheelRendererTests
    {
        private static (BonusPage, WheelPicker) OpenBonusPage(TestPhone phone)
        {
            // The page is built and pushed modally on the phone's thread before its picker's
            // renderer is looked up.
            var page = phone.Phone.Invoke(() => new BonusPage(phone.Main));
            phone.Phone.Invoke(() => phone.Main.Navigation.PushModalAsync(page));
            return (page, page.FindByName<WheelPicker>("SlotPicker"));
        }

        [Fact]
        public void Spin_LandsOnTheWrappedRow_AndReportsItToTheElementAndItsCommand()
        {
            using var phone = new TestPhone();
            var (page, picker) = OpenBonusPage(phone);
            var native = phone.Phone.Invoke(() => (WheelPickerRenderer)AndroidPlatform.GetRenderer(picker));
            var reported = new List<WheelChangedEventArgs>();
            picker.SelectedItemIndexChanged += (sender, e) => reported.Add(e);

            // A negative step count wraps around the wheel's rows.
            phone.Phone.Invoke(() => picker.Spin(-101, 0));
            // The sleep happens off the phone's thread, so the spin can finish before anything is
            // read.
            Thread.Sleep(4000);

            Assert.Equal(4, phone.Phone.Invoke(() => native.SelectedItemsIndex[0]));
            Assert.Equal(4, phone.Phone.Invoke(() => picker.SelectedItemsIndex[0]));
            // The landing row also reaches the page model's Slot as its text.
            Assert.Equal("4", phone.Phone.Invoke(() => ((BonusPageModel)page.BindingContext).Slot.SelectedItem));
            var report = Assert.Single(reported);
            Assert.Equal((0, 4), (report.WheelIndex, report.SelectedItemIndex));
        }

        [Fact]
        public void TemplatedRow_IsBuiltThroughTheRenderer_WithItsRowsDataAsBindingContext()
        {
            using var phone = new TestPhone();
            var (page, picker) = OpenBonusPage(phone);

            var row = phone.Phone.Invoke(() =>
            {
                var native = (WheelPickerRenderer)AndroidPlatform.GetRenderer(picker);
                var data = picker.ItemsSourceMulti[0][2];
                // Asks the renderer's template for wheel 0, row 2; the native view it returns is
                // itself a renderer, whose Element is the Forms row.
                var view = native.ItemsSimpleTemplates[0](native.Context, 0, 2, null, true, data, new Android.Graphics.Rect(0, 0, 200, 100), (v, invalidate) => { });
                return ((IVisualElementRenderer)view).Element;
            });

            Assert.Equal("Free300", ((CustomItemModel)row.BindingContext).ImageRef);
            Assert.Equal("Free300", ((FileImageSource)((Image)((Grid)row).Children[0]).Source).File);
        }

        [Fact]
        public void ElementChanges_ReachTheNativeView()
        {
            using var phone = new TestPhone();
            phone.Phone.Invoke(() =>
            {
                var picker = new WheelPicker
                {
                    ItemsSourceSimple = new List<object> { "a", "b", "c" },
                    WheelDefinitions = new List<WheelDefinition> { new WheelDefinition { ItemTemplate = new DataTemplate(typeof(Label)) } },
                    ItemTextFont = Font.SystemFontOfSize(20),
                };
                var native = (WheelPickerRenderer)AndroidPlatform.CreateRendererWithContext(picker, new Android.Content.Context());
                // 20 scaled points at the phone's density of 2, as when the font changes later
                Assert.Equal(40, native.ItemTextSize);

                // rows of definitions without a template are drawn as text again
                picker.WheelDefinitions = new List<WheelDefinition> { new WheelDefinition() };
                native.Draw(new Android.Graphics.Canvas());

                picker.SelectedItemsIndex = new IntegerList { 2 };
                Assert.Equal(new[] { 2 }, native.SelectedItemsIndex);

                // Two collections are accepted here even though one definition is set; the count
                // is checked only when definitions are set.
                picker.ItemsSourceMulti = new List<IList<object>> { new List<object> { "x", "y" }, new List<object> { 1, 2, 3 } };
                Assert.Equal(2, native.WheelsCount);
                Assert.Equal(new object[] { 1, 2, 3 }, native.ItemsSourceMulti[1]);

                // With two collections now, setting a single definition fails.
                var error = Assert.Throws<Exception>(() => picker.WheelDefinitions = new List<WheelDefinition> { new WheelDefinition() });
                Assert.Contains("must be equal to the number of **collections**", error.Message);
            });
        }
    }
}
