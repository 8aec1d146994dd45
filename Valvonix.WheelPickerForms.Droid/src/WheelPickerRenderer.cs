/*
 * Binds a Xamarin.Forms WheelPicker element to the native Android wheel view that this class
 * derives from, so that one object is both the renderer and the control. When an element is
 * attached, CreateNative copies its properties onto the native view, and OnElementPropertyChanged
 * then mirrors later changes one property at a time. Selection changes travel the other way: a
 * native selection change is written back to the element under a flag, so that the property change
 * it causes is not sent back to the native view. Wheels that have item templates get their rows
 * from GetView, which builds Forms content, caches its renderers under integer keys kept in the
 * Android view Tag, and rebinds them when a view is reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Valvonix.WheelPickerCore;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Font = Xamarin.Forms.Font;

namespace Valvonix.WheelPickerForms.Droid
{
// ReSharper disable once InconsistentNaming
	public class WheelPickerRenderer : Valvonix.WheelPicker, IVisualElementRenderer, IEffectControlProvider
	{
		private readonly ILogger logger;
		private WheelPicker element;
		private VisualElementTracker visualElementTracker;
		private int? defaultLabelFor;
		/// <summary>
		/// Maps the integer keys stored in View.Tag to the item renderers that GetView creates. The
		/// cache is emptied and its renderers disposed when wheel definitions change or when this
		/// renderer is disposed.
		/// </summary>
		private readonly Dictionary<int, IVisualElementRenderer> cache = new Dictionary<int, IVisualElementRenderer>();
		/// <summary>
		/// The next cache key. It starts at 1, goes back to 1 whenever the cache is cleared, and
		/// increases by one for each new renderer.
		/// </summary>
		private int cacheIndex = 1;
		/// <summary>
		/// True while WpOnSelectedItemIndexChanged writes the element, so OnElementPropertyChanged
		/// does not copy that same value back to the native view.
		/// </summary>
		private bool isSelectedItemIndexChangedFiring;
		/// <summary>
		/// The element that GetView is binding at the moment. Its BindingContext change is ignored
		/// by the per-item PropertyChanged handler.
		/// </summary>
		private VisualElement isInGetView;

		// ReSharper disable once InconsistentNaming
		public WheelPickerRenderer(Context context) : base(context)
		{
			// Falls back to the native logger when no ILogger is registered with
			// DependencyService.
			logger = DependencyService.Get<ILogger>() ?? Config.NativeLogger;
			logger.Trace(() => $"WheelPicker renderer created");
		}

// ReSharper disable once InconsistentNaming
		public static void InitializeForms()
		{
			// Forms reads these flags when it initializes, so this has to run before Forms.Init.
			global::Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental");
		}

		private void OnElementChanged(ElementChangedEventArgs<WheelPicker> e)
		{
			logger.Trace(() => $"WheelPicker{e.NewElement?.ObjectIndex} renderer Element Changed hasNew:{e.NewElement!=null} hasOld:{e.OldElement!=null}");

			// Listeners are notified before the handlers on the old element are detached and those
			// on the new element are attached.
			ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(e.OldElement, e.NewElement));

			if (e.OldElement != null)
			{
				e.OldElement.TriggerSpinWheel -= OnTriggerSpinWheel;
				e.OldElement.PropertyChanged -= OnElementPropertyChanged;

				SelectedItemIndexChanged -= WpOnSelectedItemIndexChanged;
				// Clears the old element's command so that it does not fire for later native
				// selections.
				SelectedItemIndexChangedCommand = null;
			}

			if (e.NewElement != null)
			{
				this.EnsureId();

				// The tracker is created once and kept across element changes.
				if (visualElementTracker == null)
				{
					visualElementTracker = new VisualElementTracker(this);
				}

				// Runs before the PropertyChanged subscription, so the first copy of all
				// properties does not pass through OnElementPropertyChanged.
				CreateNative();

				e.NewElement.TriggerSpinWheel += OnTriggerSpinWheel;
				e.NewElement.PropertyChanged += OnElementPropertyChanged;
			}

			EffectUtilities.RegisterEffectControlProvider(this, e.OldElement, e.NewElement);
		}

		private void OnTriggerSpinWheel(object? sender, SpinWheelEventArgs spinWheelEventArgs)
		{
			Spin(spinWheelEventArgs.Items, spinWheelEventArgs.WheelIndex);
		}

		/// <summary>
		/// Each recognised property is copied and the method returns. Property names it does not
		/// know are ignored.
		/// </summary>
		private void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ElementPropertyChanged?.Invoke(this, e);

			if (e.PropertyName == WheelPicker.ItemsSourceSimpleProperty.PropertyName)
			{
				ItemsSourceSimple = element.ItemsSourceSimple;
				return;
			}
			if (e.PropertyName == WheelPicker.ItemsSourceMultiProperty.PropertyName)
			{
				ItemsSourceMulti = element.ItemsSourceMulti;
				return;
			}
			if (e.PropertyName == WheelPicker.CommandProperty.PropertyName)
			{
				SelectedItemIndexChangedCommand = element.Command;
				return;
			}
			if (e.PropertyName == WheelPicker.HorizontalSpaceBetweenWheelsProperty.PropertyName)
			{
				// The element value is in device-independent units and the native view takes
				// pixels.
				HorizontalSpaceBetweenWheels = DpToPx((float)element.HorizontalSpaceBetweenWheels);
				return;
			}
			if (e.PropertyName == WheelPicker.WheelDefinitionsProperty.PropertyName)
			{
				OnWheelDefinitionsChanged();
				return;
			}
			if (e.PropertyName == WheelPicker.SelectionLinesColorProperty.PropertyName)
			{
				// Color.Default means "not set", so the native view keeps its current color.
				if (element.SelectionLinesColor != Xamarin.Forms.Color.Default)
					SelectionLinesColor = element.SelectionLinesColor.ToAndroid();
				return;
			}
			if (e.PropertyName == WheelPicker.SelectedItemsIndexProperty.PropertyName)
			{
				// Skipped while the native view is the source of the change, which stops the value
				// from echoing back.
				if (element.SelectedItemsIndex != null && !isSelectedItemIndexChangedFiring)
					SelectedItemsIndex = element.SelectedItemsIndex;
				return;
			}
			if (e.PropertyName == WheelPicker.ItemTextFontProperty.PropertyName)
			{
				ItemTextSize = DpToPx(element.ItemTextFont.ToScaledPixel());
				ItemTextTypeface = element.ItemTextFont.ToTypeface();
				return;
			}
			if (e.PropertyName == WheelPicker.ItemTextColorProperty.PropertyName)
			{
				if (element.ItemTextColor != Xamarin.Forms.Color.Default)
					ItemTextColor = element.ItemTextColor.ToAndroid();
				return;
			}
			if (e.PropertyName == WheelPicker.ItemTextSelectedColorProperty.PropertyName)
			{
				if (element.ItemTextSelectedColor != Xamarin.Forms.Color.Default)
					ItemTextSelectedColor = element.ItemTextSelectedColor.ToAndroid();
				return;
			}
		}

		private void CreateNative()
		{
			SelectedItemIndexChangedCommand = element.Command;
			EnableTrace = logger.TraceEnabled;
			SelectedItemIndexChanged += WpOnSelectedItemIndexChanged;
			HorizontalSpaceBetweenWheels = DpToPx((float)element.HorizontalSpaceBetweenWheels);

			// ItemsSourceSimple takes priority over ItemsSourceMulti. When neither is set, one
			// empty list is made per wheel definition (3 definitions give 3 empty lists), so
			// WheelsCount matches the check in OnWheelDefinitionsChanged.
			if (element.ItemsSourceSimple != null)
			{
				ItemsSourceSimple = element.ItemsSourceSimple;
			}
			else if (element.ItemsSourceMulti != null)
			{
				ItemsSourceMulti = element.ItemsSourceMulti;
			}
			else if (element.WheelDefinitions != null)
			{
				ItemsSourceMulti = element.WheelDefinitions.Select(wd => (IList<object>) new List<object>()).ToList();
			}

			// Must follow the items source assignment, because OnWheelDefinitionsChanged compares
			// WheelsCount with the number of definitions.
			if (element.WheelDefinitions != null)
			{
				OnWheelDefinitionsChanged();
			}

			if (element.SelectionLinesColor != Xamarin.Forms.Color.Default)
				SelectionLinesColor = element.SelectionLinesColor.ToAndroid();

			if (element.SelectedItemsIndex is { })
				SelectedItemsIndex = element.SelectedItemsIndex;

			if (element.ItemTextColor != Xamarin.Forms.Color.Default)
				ItemTextColor = element.ItemTextColor.ToAndroid();

			if (element.ItemTextSelectedColor != Xamarin.Forms.Color.Default)
				ItemTextSelectedColor = element.ItemTextSelectedColor.ToAndroid();

			// The font is always applied. Its scaled size is converted to pixels.
			ItemTextSize = DpToPx(element.ItemTextFont.ToScaledPixel());
			ItemTextTypeface = element.ItemTextFont.ToTypeface();
		}

		protected override void Dispose(bool disposing)
		{
// ReSharper disable once ConditionIsAlwaysTrueOrFalse
			if (disposing)
			{
// ReSharper disable once ConditionIsAlwaysTrueOrFalse
				if (element != null)
				{
					SelectedItemIndexChanged -= WpOnSelectedItemIndexChanged;
					element.PropertyChanged -= OnElementPropertyChanged;
					element.TriggerSpinWheel -= OnTriggerSpinWheel;
				}
				// Disposes every item renderer that GetView created before the cache is released.
				foreach (var v in cache)
					v.Value.Dispose();
				cache.Clear();
				visualElementTracker?.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Measures the native view and reports the measured size as the request and
		/// MinimumWidth/MinimumHeight as the minimum.
		/// </summary>
		SizeRequest IVisualElementRenderer.GetDesiredSize(int widthConstraint, int heightConstraint)
		{
			Measure(widthConstraint, heightConstraint);
			return new SizeRequest(new Size(MeasuredWidth, MeasuredHeight), new Size(MinimumWidth, MinimumHeight));
		}

		void IVisualElementRenderer.SetElement(VisualElement el)
		{
			if (el is WheelPicker picker)
			{
				// Setting Element runs OnElementChanged through the property setter.
				Element = picker;
			}
			else
				throw new ArgumentException("Element must be of type WheelPicker");

			if (string.IsNullOrEmpty(Element.AutomationId) == false)
			{
				ContentDescription = Element.AutomationId;
			}
		}

		void IVisualElementRenderer.SetLabelFor(int? id)
		{
			// The first call saves the view's original LabelFor, so that a later null id restores
			// it.
			if (defaultLabelFor == null)
			{
				defaultLabelFor = LabelFor;
			}

			LabelFor = (int) (id ?? defaultLabelFor);
		}

		void IVisualElementRenderer.UpdateLayout()
		{
			visualElementTracker?.UpdateLayout();
		}

		public event EventHandler<VisualElementChangedEventArgs> ElementChanged;
		public event EventHandler<PropertyChangedEventArgs> ElementPropertyChanged;

		VisualElement IVisualElementRenderer.Element => Element;

		VisualElementTracker IVisualElementRenderer.Tracker => visualElementTracker;

		public global::Android.Views.View View => this;

		/// <summary>
		/// This renderer is a single view and has no container, so ViewGroup is null.
		/// </summary>
		public global::Android.Views.ViewGroup ViewGroup => null;

		private WheelPicker Element
		{
			get => element;
			set
			{
				if (element == value)
					return;
				// The first argument reads the old element and the second assigns the field and
				// passes the new one. The field is therefore already updated when OnElementChanged
				// and CreateNative run.
				OnElementChanged(new ElementChangedEventArgs<WheelPicker>(element, element = value));
			}
		}

		void IEffectControlProvider.RegisterEffect(Effect effect)
		{
			// A new provider is made for each effect. It attaches this view as the control, with
			// no container.
			new MyEffectControlProvider(this).RegisterEffect(effect);
		}

		void WpOnSelectedItemIndexChanged(object? sender, WheelChangedEventArgs wheelChangedEventArgs)
		{
			isSelectedItemIndexChangedFiring = true;
			// Copies the native indices into a new IntegerList, so the element does not share the
			// native view's list.
			Element.SelectedItemsIndex = new IntegerList(SelectedItemsIndex);
			Element.FireSelectedItemIndexChanged(wheelChangedEventArgs);
			isSelectedItemIndexChangedFiring = false;
		}

		private void OnWheelDefinitionsChanged()
		{
			// Existing item renderers were built from the previous templates, so they are disposed
			// and the key counter is reset.
			foreach (var v in cache)
				v.Value.Dispose();
			cache.Clear();
			cacheIndex = 1;

			// For example, two collections in the data source with three definitions throws here.
			if (WheelsCount != (element.WheelDefinitions?.Count ?? 0))
				throw new Exception($"The number of items in WheelDefinitions (currently {element.WheelDefinitions?.Count ?? 0}) must be equal to the number of **collections** in the data source which currently is {WheelsCount}. Collections are set in ItemsSourceSimple (for 1 collection) or ItemsSourceMulti (for more collections)");

			ItemAligns = element.GetItemAligns();
			ItemWidths = element.GetItemWidths();
			Alignments = element.GetWheelAlignments();
			ItemHeights = element.GetRowHeights();
			IsWheelCircular = element.GetIsWheelCircular();
			var itemTemplates = element.GetItemTemplates();
			// When at least one wheel has a template, each wheel gets either the GetView delegate
			// or null. When none has a template, no templates are set.
			if (itemTemplates != null)
			{
				if(itemTemplates.Any(t => t != null))
					ItemsSimpleTemplates = element.WheelDefinitions.Select(wheelDefinition => wheelDefinition.ItemTemplate != null ? (ItemFactoryDelegate) GetView : null).ToList();
				else
					ItemsSimpleTemplates = null;
			}
		}

		private global::Android.Views.View GetView(Context context, int wheelIndex, int itemIndex, global::Android.Views.View reusableView, bool isSelected, object data, Android.Graphics.Rect rect,
			MeasureItem childChanged)
		{
		    var template = element.WheelDefinitions[wheelIndex].ItemTemplate;
			IVisualElementRenderer renderer;
			// A reused view carries its cache key in Tag. If the key parses and is found in the
			// cache, that renderer is bound again with the new data.
			if (reusableView?.Tag?.ToString() is {} tag
			    && int.TryParse(tag, out var index)
			    && cache.TryGetValue(index, out renderer))
				// ok, we can reuse
			{}
			else
			{
				// we create a content, not a view directly to allow any view to be the root
				var content = (View) template.CreateContent();
				// Null content gives null, and no view is produced for that row.
				if (content == null)
					return null;

				// An existing renderer for the content is used first, and a new one is created
				// only when none exists.
				renderer = Platform.GetRenderer(content);
				if (renderer == null)
				{
					renderer = Platform.CreateRendererWithContext(content, context);
					if (renderer == null)
						return null;

					Platform.SetRenderer(content, renderer);

                    // The item view fills the rectangle that the native wheel gives it.
                    renderer.View.LayoutParameters = new global::Android.Views.ViewGroup.LayoutParams(global::Android.Views.ViewGroup.LayoutParams.MatchParent, global::Android.Views.ViewGroup.LayoutParams.MatchParent);

                    ((BindableObject) renderer.Element).PropertyChanged += (sender, args) =>
                    {
	                    // This handler is attached once, when the renderer is created. Any change
	                    // except the BindingContext set inside GetView asks the wheel to remeasure
	                    // the item and lays it out again.
	                    if(isInGetView == sender && args.PropertyName == "BindingContext")
		                    return; // there, we already managed data binding

                        if (sender is Image image)
                        {
                            // Images are remeasured only after loading finishes, when their final
                            // size is known.
                            if (image.IsLoading == false)
                            {
                                childChanged(renderer.View, true);
                                Update(renderer);
                            }
                        }
                        else
                        {
                            childChanged(renderer.View, true);
                            Update(renderer);
                        }
                    };
				}

				cache.Add(cacheIndex, renderer);
				// Tag holds the boxed int, which is later read back through ToString and
				// int.TryParse.
				renderer.View.Tag = cacheIndex++;
			}

			isInGetView = renderer.Element;
			renderer.Element.BindingContext = data;
			// Rect is in pixels and Forms layout uses device-independent units. For example, a
			// width of 300 px at density 2 lays out at 150.
			renderer.Element.Layout(new Rectangle(0, 0, Context.FromPixels(rect.Width()), Context.FromPixels(rect.Height())));
			if (renderer.Element is Layout layout)
				layout.ForceLayout();
            isInGetView = null;

            return renderer.View;
		}

		private void Update(IVisualElementRenderer renderer)
		{
			// Lays the Forms element out again at the native view's current size, converted from
			// pixels.
			renderer.Element.Layout(new Rectangle(0, 0, Context.FromPixels(renderer.View.Width), Context.FromPixels(renderer.View.Height)));
			if (renderer.Element is Layout layout)
				layout.ForceLayout();
		}

		private class MyEffectControlProvider : IEffectControlProvider
		{
			private readonly global::Android.Views.View control;
			private readonly global::Android.Views.ViewGroup container;

			public MyEffectControlProvider(global::Android.Views.View control, global::Android.Views.ViewGroup container = null)
			{
				this.control = control;
				this.container = container;
			}

			public void RegisterEffect(Effect effect)
			{
				// Effects that are not a PlatformEffect are ignored.
				var renderer = effect as PlatformEffect;

				if (renderer != null)
				{
					renderer.SetControl(this.control);
					renderer.SetContainer(this.container);
				}
			}
		}
	}
}
