// Stand-in for Mono.Android: only the Android types and members that the project's Android code calls.
// Nothing reaches a screen: views measure, lay out and draw onto a canvas that keeps no pixels.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		private readonly object value;

		public Object()
		{
		}

		private Object(object value)
		{
			this.value = value;
		}

		public static implicit operator Object(int value) => new Object(value);

		public override string ToString() => value?.ToString() ?? base.ToString();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		// Resource ids are fixed here: there are no library resources to renumber.
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Util
{
	public class DisplayMetrics
	{
		/// <summary>
		/// Fixed at 2 in this stub. On Android it reports the density of the device's screen, so
		/// dp-to-px results here hold only for that factor.
		/// </summary>
		public float Density { get; set; } = 2f;
	}
}

namespace Android.Content.Res
{
	public class Resources
	{
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
	}
}

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public virtual Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
	}

	public class Activity : Android.Content.Context
	{
		internal void Create(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);

		protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
		{
		}
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		public Color(int r, int g, int b, int a = 255)
		{
			R = (byte)r;
			G = (byte)g;
			B = (byte)b;
			A = (byte)a;
		}

		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }

		public static Color Black => new Color(0, 0, 0);
		public static Color White => new Color(255, 255, 255);

		public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldItalic = 3
	}

	public class Typeface : Java.Lang.Object
	{
		public static Typeface Default { get; } = new Typeface();

		// Without a font engine, every family and style draws alike.
		public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface();
	}

	public class Rect : Java.Lang.Object
	{
		public Rect(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }

		public int Width() => Right - Left;
		public int Height() => Bottom - Top;
	}

	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; } = Color.Black;
		public float TextSize { get; set; } = 12;
		public Typeface Typeface { get; private set; } = Typeface.Default;

		public void SetTypeface(Typeface typeface) => Typeface = typeface ?? Typeface.Default;

		// Without a font renderer, a glyph is taken as wide as half the text size.
		public float MeasureText(string text) => (text?.Length ?? 0) * TextSize / 2;
	}

	// Keeps no pixels: there is no screen.
	public class Canvas : Java.Lang.Object
	{
		public void DrawText(string text, float x, float y, Paint paint)
		{
		}

		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
		{
		}

		public void Save()
		{
		}

		public void Restore()
		{
		}

		public void Translate(float dx, float dy)
		{
		}
	}
}

namespace Android.Views
{
	using Android.Content;
	using Android.Graphics;

	public class View : Java.Lang.Object
	{
		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; }
		public int Id { get; set; }
		public Java.Lang.Object Tag { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public string ContentDescription { get; set; }
		public int LabelFor { get; set; }
		public int MinimumWidth { get; set; }
		public int MinimumHeight { get; set; }
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }

		public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			// Every mode takes the larger of the minimum and the spec size here. Android's default
			// instead gives the spec size for Exactly and AtMost, and the suggested minimum for
			// Unspecified.
			SetMeasuredDimension(Math.Max(MinimumWidth, MeasureSpec.GetSize(widthMeasureSpec)), Math.Max(MinimumHeight, MeasureSpec.GetSize(heightMeasureSpec)));
		}

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			MeasuredWidth = measuredWidth;
			MeasuredHeight = measuredHeight;
		}

		public void Layout(int l, int t, int r, int b)
		{
			// Only the size is kept; unlike Android, the position passed in is not stored.
			var changed = Width != r - l || Height != b - t;
			Width = r - l;
			Height = b - t;
			OnLayout(changed, l, t, r, b);
		}

		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
		}

		public void Draw(Canvas canvas) => OnDraw(canvas);

		protected virtual void OnDraw(Canvas canvas)
		{
		}

		// Redraws later on the calling thread's message loop, as Android does on its UI thread.
		public void Invalidate() => PostDelayed(() => Draw(new Canvas()), 0);

		public bool PostDelayed(Action action, long delayMillis)
		{
			// Posts to the calling thread's SynchronizationContext rather than the view's
			// UI-thread queue. It gives false when the thread has none, and in that case nothing
			// runs later.
			var context = SynchronizationContext.Current;
			if (context == null)
				return false;
			Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => context.Post(a => ((Action)a)(), action));
			return true;
		}
	}

	public class ViewGroup : View
	{
		public ViewGroup(Context context) : base(context)
		{
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}
	}

	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 1 << 30,
		AtMost = 2 << 30
	}

	public static class MeasureSpec
	{
		private const int ModeMask = 3 << 30;

		public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);

		public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;

		public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
	}
}
