// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): only the types and members that the
// project's Android code calls. Renderers are found through Xamarin.Forms' own Registrar.
using System;
using System.ComponentModel;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
		{
		}
	}

	public static class Forms
	{
		public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

		// Gives Xamarin.Forms the phone's platform services and registers the exported renderers.
		public static void Init(Context activity, Bundle bundle) => Platform.Android.Phone.Current.InitForms(activity);
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public interface IVisualElementRenderer : IRegisterable, IDisposable
	{
		VisualElement Element { get; }
		VisualElementTracker Tracker { get; }
		AView View { get; }
		AViewGroup ViewGroup { get; }
		event EventHandler<VisualElementChangedEventArgs> ElementChanged;
		event EventHandler<PropertyChangedEventArgs> ElementPropertyChanged;
		SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint);
		void SetElement(VisualElement element);
		void SetLabelFor(int? id);
		void UpdateLayout();
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
	{
		public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
		{
		}
	}

	public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView>
	{
	}

	// Keeps a renderer's native view where Xamarin.Forms laid out its element.
	public class VisualElementTracker : IDisposable
	{
		private IVisualElementRenderer renderer;

		public VisualElementTracker(IVisualElementRenderer renderer)
		{
			this.renderer = renderer;
		}

		/// <summary>
		/// Only sets the view's size and position from the element's bounds, while the
		/// Xamarin.Forms tracker also carries over opacity, rotation, scale, translation and
		/// visibility.
		/// </summary>
		public void UpdateLayout()
		{
			var element = renderer?.Element;
			if (element == null)
				return;
			var view = renderer.View;
			var width = (int)view.Context.ToPixels(element.Width);
			var height = (int)view.Context.ToPixels(element.Height);
			view.Measure(global::Android.Views.MeasureSpec.MakeMeasureSpec(width, global::Android.Views.MeasureSpecMode.Exactly), global::Android.Views.MeasureSpec.MakeMeasureSpec(height, global::Android.Views.MeasureSpecMode.Exactly));
			var x = (int)view.Context.ToPixels(element.X);
			var y = (int)view.Context.ToPixels(element.Y);
			view.Layout(x, y, x + width, y + height);
		}

		public void Dispose()
		{
			renderer = null;
		}
	}

	public static class Platform
	{
		public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null,
			propertyChanged: (bindable, oldValue, newValue) => ((VisualElement)bindable).IsPlatformEnabled = newValue != null);

		public static IVisualElementRenderer GetRenderer(VisualElement element) => (IVisualElementRenderer)element.GetValue(RendererProperty);

		public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer) => element.SetValue(RendererProperty, renderer);

		// The renderer registered for the element's type, or a plain default one, with its element set.
		public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
		{
			var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context) ?? new DefaultRenderer(context);
			renderer.SetElement(element);
			return renderer;
		}
	}

	public class DefaultRenderer : AViewGroup, IVisualElementRenderer
	{
		private VisualElement element;

		public DefaultRenderer(Context context) : base(context)
		{
			Tracker = new VisualElementTracker(this);
		}

		public VisualElement Element => element;
		public VisualElementTracker Tracker { get; }
		public AView View => this;
		public AViewGroup ViewGroup => this;
		public event EventHandler<VisualElementChangedEventArgs> ElementChanged;
		public event EventHandler<PropertyChangedEventArgs> ElementPropertyChanged;

		public SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
		{
			var request = element.Measure(Context.FromPixels(global::Android.Views.MeasureSpec.GetSize(widthConstraint)), Context.FromPixels(global::Android.Views.MeasureSpec.GetSize(heightConstraint)));
			return new SizeRequest(new Size(Context.ToPixels(request.Request.Width), Context.ToPixels(request.Request.Height)));
		}

		public void SetElement(VisualElement newElement)
		{
			var oldElement = element;
			if (oldElement != null)
				oldElement.PropertyChanged -= OnElementPropertyChanged;
			element = newElement;
			if (newElement != null)
				newElement.PropertyChanged += OnElementPropertyChanged;
			ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(oldElement, newElement));
		}

		public void SetLabelFor(int? id) => LabelFor = id ?? 0;

		public void UpdateLayout() => Tracker.UpdateLayout();

		private void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) => ElementPropertyChanged?.Invoke(this, e);
	}

	public static class ColorExtensions
	{
		public static global::Android.Graphics.Color ToAndroid(this Color color) =>
			new global::Android.Graphics.Color((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), (int)(color.A * 255));
	}

	public static class FontExtensions
	{
		public static float ToScaledPixel(this Font font) =>
			font.UseNamedSize ? (float)Device.GetNamedSize(font.NamedSize, typeof(Label), false) : (float)font.FontSize;

		/// <summary>
		/// Ignores the font's family and always builds on the default typeface, unlike
		/// Xamarin.Forms, which loads the named family when one is set.
		/// </summary>
		public static global::Android.Graphics.Typeface ToTypeface(this Font font)
		{
			var style = global::Android.Graphics.TypefaceStyle.Normal;
			if ((font.FontAttributes & FontAttributes.Bold) != 0)
				style |= global::Android.Graphics.TypefaceStyle.Bold;
			if ((font.FontAttributes & FontAttributes.Italic) != 0)
				style |= global::Android.Graphics.TypefaceStyle.Italic;
			return global::Android.Graphics.Typeface.Create(global::Android.Graphics.Typeface.Default, style);
		}
	}

	public static class ContextExtensions
	{
		public static double FromPixels(this Context context, double pixels) => pixels / context.Resources.DisplayMetrics.Density;

		public static double ToPixels(this Context context, double dp) => dp * context.Resources.DisplayMetrics.Density;
	}

	public static class ViewExtensions
	{
		private static int lastId;

		public static void EnsureId(this AView view)
		{
			if (view.Id <= 0)
				view.Id = System.Threading.Interlocked.Increment(ref lastId);
		}
	}

	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		/// <summary>
		/// Hands the application to the text-mode phone, where Xamarin.Forms builds a platform for
		/// it and makes that the activity's content view.
		/// </summary>
		protected void LoadApplication(Application application) => Phone.Current.Show(application);
	}
}
