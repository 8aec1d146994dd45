/*
 * Draws one or more wheel columns on an Android view, each showing rows from its item list around
 * a selected row, with two lines framing the selected row. Setting ItemsSourceMulti or
 * ItemsSourceSimple defines the wheels and resets the selections, the spin offsets and the cached
 * item views. SelectedItemsIndex and Spin move a selection, and Clamp wraps circular wheels and
 * bounds the others. OnMeasure and OnDraw both size the wheels through WheelWidths. DrawWheel then
 * draws each row as text or through a per-wheel factory, and Spin animates in posted steps before
 * reporting the change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Valvonix.WheelPickerCore;

namespace Valvonix
{
	/// <summary>
	/// The native wheel view: one or more wheels side by side, each a column of rows around its selected row.
	/// </summary>
	public class WheelPicker : View
	{
		/// <summary>
		/// Sets the height: OnMeasure makes the view this many rows tall. It also sets the slot
		/// range that DrawWheel walks.
		/// </summary>
		private const int VisibleRows = 5;
		private const float DefaultRowHeightDp = 40;
		private const int SpinDurationMs = 3000;
		private const int SpinStepMs = 16;

		private readonly Paint paint = new Paint();
		/// <summary>
		/// Keyed by wheel and by slot relative to the selected row, not by item. A slot's view is
		/// therefore offered back for whatever row next falls into that slot.
		/// </summary>
		private readonly Dictionary<(int wheel, int slot), View> reusableViews = new Dictionary<(int wheel, int slot), View>();
		private IList<IList<object>> itemsSource = new List<IList<object>>();
		private List<int> selectedItemsIndex = new List<int>();
		/// <summary>
		/// For each wheel, the part of a row that a running Spin has moved past the selected index.
		/// DrawWheel shifts every row up by this amount times the row height.
		/// </summary>
		private float[] spinOffsets = new float[0];

		public WheelPicker(Context context) : base(context)
		{
		}

		public event EventHandler<WheelChangedEventArgs> SelectedItemIndexChanged;

		public ICommand SelectedItemIndexChangedCommand { get; set; }
		public bool EnableTrace { get; set; }
		public float HorizontalSpaceBetweenWheels { get; set; }
		public Color SelectionLinesColor { get; set; } = Color.Black;
		public float ItemTextSize { get; set; } = 14;
		public Typeface ItemTextTypeface { get; set; } = Typeface.Default;
		public Color ItemTextColor { get; set; } = Color.Black;
		public Color ItemTextSelectedColor { get; set; } = Color.Black;
		public IList<WheelItemAlign> ItemAligns { get; set; }
		/// <summary>One width a wheel, as "Auto * 2.5* 80": the widest row, a share of the space left, or dp.</summary>
		public string ItemWidths { get; set; }
		public IList<WheelItemAlign> Alignments { get; set; }
		/// <summary>One row height a wheel in dp; 0 takes a default.</summary>
		public IList<double> ItemHeights { get; set; }
		public IList<bool> IsWheelCircular { get; set; }
		public IList<ItemFactoryDelegate> ItemsSimpleTemplates { get; set; }

		public int WheelsCount => itemsSource.Count;

		public IList<object> ItemsSourceSimple
		{
			get { return itemsSource.FirstOrDefault(); }
			set { ItemsSourceMulti = value == null ? null : new List<IList<object>> { value }; }
		}

		public IList<IList<object>> ItemsSourceMulti
		{
			get { return itemsSource; }
			set
			{
				itemsSource = value ?? new List<IList<object>>();
				// This runs after itemsSource is replaced, so Clamp sees the new row counts. Each
				// wheel keeps its old selection, brought into range, and a newly added wheel
				// starts at 0.
				selectedItemsIndex = itemsSource.Select((items, wheel) => Clamp(wheel, selectedItemsIndex.ElementAtOrDefault(wheel))).ToList();
				spinOffsets = new float[itemsSource.Count];
				reusableViews.Clear();
				Trace(() => $"{WheelsCount} wheels, rows {string.Join(",", itemsSource.Select(i => i?.Count ?? 0))}");
				Invalidate();
			}
		}

		/// <summary>The selected row of each wheel; a value out of range is brought into the wheel's rows.</summary>
		public IList<int> SelectedItemsIndex
		{
			get { return selectedItemsIndex.ToList(); }
			set
			{
				// A null list selects row 0 on every wheel, a missing entry gives 0 and extra
				// entries are ignored. With three rows, 5 becomes 2, or -1 becomes 2 on a circular
				// wheel. Unlike Spin, this setter raises no change event.
				selectedItemsIndex = itemsSource.Select((items, wheel) => Clamp(wheel, value?.ElementAtOrDefault(wheel) ?? 0)).ToList();
				Trace(() => $"selected {string.Join(",", selectedItemsIndex)}");
				Invalidate();
			}
		}

		public float DpToPx(float dp)
		{
			return dp * Context.Resources.DisplayMetrics.Density;
		}

		/// <summary>
		/// Turns a circular wheel by <paramref name="items"/> rows (a negative count the other way) in steps the view
		/// posts to itself, and stops on the row it lands on, which it reports as a new selection.
		/// </summary>
		public void Spin(int items, int wheelIndex)
		{
			// A wheel with no items, including an index past the last wheel, returns here before
			// the selection list is indexed.
			var count = RowCount(wheelIndex);
			if (count == 0)
				return;
			var start = selectedItemsIndex[wheelIndex];
			var target = Clamp(wheelIndex, start + items);
			Trace(() => $"spin wheel {wheelIndex} by {items} from {start} to {target}");
			var clock = Stopwatch.StartNew();
			Action step = null;
			step = () =>
			{
				var t = Math.Min(1.0, clock.ElapsedMilliseconds / (double)SpinDurationMs);
				// A cubic ease-out that starts fast and slows to a stop. For items = 10 at t =
				// 0.5, travelled = 10 × 0.875 = 8.75, so the selection moves 8 rows and the offset
				// is 0.75. Truncate rounds toward zero, so -8.75 gives -8 and -0.75.
				var travelled = items * (1 - Math.Pow(1 - t, 3));
				var whole = (int)Math.Truncate(travelled);
				selectedItemsIndex[wheelIndex] = Clamp(wheelIndex, start + whole);
				spinOffsets[wheelIndex] = (float)(travelled - whole);
				// Steps continue until the duration has passed. If a step cannot be posted, the
				// spin finishes at once on the lines below, landing on the clamped target with no
				// offset.
				if (t < 1 && PostDelayed(step, SpinStepMs))
				{
					Draw(new Canvas());
					return;
				}
				spinOffsets[wheelIndex] = 0;
				selectedItemsIndex[wheelIndex] = target;
				Draw(new Canvas());
				OnSelectedItemIndexChanged(wheelIndex, target);
			};
			step();
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			// With unbounded space, WheelWidths gives each star wheel its Auto width. Gaps are
			// counted only between wheels.
			var width = WheelWidths(float.PositiveInfinity).Sum() + HorizontalSpaceBetweenWheels * Math.Max(0, WheelsCount - 1);
			// The tallest row height among the wheels sets the height. With no wheels, the 40 dp
			// default applies: at density 2 that is 80 px, so the view is 400 px tall.
			var height = VisibleRows * Enumerable.Range(0, WheelsCount).Select(RowHeight).DefaultIfEmpty(DpToPx(DefaultRowHeightDp)).Max();
			SetMeasuredDimension(Resolve(width, widthMeasureSpec), Resolve(height, heightMeasureSpec));
		}

		protected override void OnDraw(Canvas canvas)
		{
			var widths = WheelWidths(Width - HorizontalSpaceBetweenWheels * Math.Max(0, WheelsCount - 1));
			float left = 0;
			for (var wheel = 0; wheel < WheelsCount; wheel++)
			{
				DrawWheel(canvas, wheel, left, widths[wheel]);
				left += widths[wheel] + HorizontalSpaceBetweenWheels;
			}
		}

		private void DrawWheel(Canvas canvas, int wheel, float left, float width)
		{
			var rowHeight = RowHeight(wheel);
			var selectedTop = (Height - rowHeight) / 2;
			var count = RowCount(wheel);
			// The content block is no wider than the widest row and is placed within the wheel by
			// Alignments. ItemAligns then places the text inside that block.
			var contentWidth = Math.Min(width, AutoWidth(wheel));
			var contentLeft = left + Offset(Alignments, wheel, width - contentWidth);
			var factory = ItemsSimpleTemplates?.ElementAtOrDefault(wheel);
			// Slots run from -3 to 3. The extra slot at each end fills the space uncovered when
			// spinOffsets shifts the rows by part of a row. The count check ends the loop at once
			// for an empty wheel.
			for (var slot = -VisibleRows / 2 - 1; slot <= VisibleRows / 2 + 1 && count > 0; slot++)
			{
				var row = selectedItemsIndex[wheel] + slot;
				if (IsCircular(wheel))
					row = Wrap(row, count);
				else if (row < 0 || row >= count)
					continue;
				// With an offset of 0.75, slot 1 sits a quarter row below the selected row's top.
				var top = selectedTop + (slot - spinOffsets[wheel]) * rowHeight;
				var rect = new Rect((int)contentLeft, (int)top, (int)(contentLeft + contentWidth), (int)(top + rowHeight));
				var data = itemsSource[wheel][row];
				if (factory != null)
					DrawView(canvas, factory, wheel, slot, row, data, rect);
				else
					DrawText(canvas, wheel, slot == 0, data, rect);
			}

			paint.Color = SelectionLinesColor;
			canvas.DrawLine(left, selectedTop, left + width, selectedTop, paint);
			canvas.DrawLine(left, selectedTop + rowHeight, left + width, selectedTop + rowHeight, paint);
		}

		private void DrawView(Canvas canvas, ItemFactoryDelegate factory, int wheel, int slot, int row, object data, Rect rect)
		{
			reusableViews.TryGetValue((wheel, slot), out var reusable);
			// The factory receives the view cached for this slot, if there is one, and a callback
			// through which it can ask this view to redraw.
			var view = factory(Context, wheel, row, reusable, slot == 0, data, rect, (child, shouldInvalidate) =>
			{
				if (shouldInvalidate)
					Invalidate();
			});
			if (view == null)
				return;
			reusableViews[(wheel, slot)] = view;
			// The item view is sized exactly to the row and laid out at its own origin. It is then
			// drawn with the canvas moved to the row's corner, and the canvas is restored
			// afterwards.
			view.Measure(MeasureSpec.MakeMeasureSpec(rect.Width(), MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(rect.Height(), MeasureSpecMode.Exactly));
			view.Layout(0, 0, rect.Width(), rect.Height());
			canvas.Save();
			canvas.Translate(rect.Left, rect.Top);
			view.Draw(canvas);
			canvas.Restore();
		}

		private void DrawText(Canvas canvas, int wheel, bool isSelected, object data, Rect rect)
		{
			var text = Convert.ToString(data, CultureInfo.CurrentCulture) ?? "";
			paint.Color = isSelected ? ItemTextSelectedColor : ItemTextColor;
			paint.TextSize = ItemTextSize;
			paint.SetTypeface(ItemTextTypeface);
			var x = rect.Left + Offset(ItemAligns, wheel, rect.Width() - paint.MeasureText(text));
			// The baseline sits half the text size below the row's middle, which roughly centres
			// the text. A row 80 px tall at top 0 with text size 14 gives y = 47.
			canvas.DrawText(text, x, rect.Top + (rect.Height() + ItemTextSize) / 2, paint);
		}

		private void OnSelectedItemIndexChanged(int wheel, int row)
		{
			Trace(() => $"wheel {wheel} selected {row}");
			// The event is raised first. The command then runs only when CanExecute returns true,
			// and it receives the wheel, the row and a copy of every wheel's selection.
			SelectedItemIndexChanged?.Invoke(this, new WheelChangedEventArgs(wheel, row));
			var parameter = Tuple.Create(wheel, row, (IList<int>)SelectedItemsIndex);
			if (SelectedItemIndexChangedCommand?.CanExecute(parameter) == true)
				SelectedItemIndexChangedCommand.Execute(parameter);
		}

		/// <summary>Each wheel's width in px: Auto is its widest row, a number is dp, and stars share what is left of <paramref name="available"/>.</summary>
		private float[] WheelWidths(float available)
		{
			// Specs are matched to wheels by position. A missing spec counts as one star, and a
			// number that does not parse throws.
			var specs = (ItemWidths ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			var widths = new float[WheelsCount];
			var stars = new float[WheelsCount];
			for (var wheel = 0; wheel < WheelsCount; wheel++)
			{
				var spec = specs.ElementAtOrDefault(wheel) ?? "*";
				if (spec.EndsWith("*"))
					stars[wheel] = spec == "*" ? 1 : float.Parse(spec.TrimEnd('*'), CultureInfo.InvariantCulture);
				else if (spec == "Auto")
					widths[wheel] = AutoWidth(wheel);
				else
					widths[wheel] = DpToPx(float.Parse(spec, CultureInfo.InvariantCulture));
			}
			// Take "Auto * 2.5* 80" in 1000 px at density 2, with the Auto wheel 120 px wide.
			// Fixed widths total 280 px, leaving 720 px, so the 1* wheel gets about 206 px and the
			// 2.5* wheel about 514 px. If the leftover space is negative, star wheels get 0.
			var left = available - widths.Sum();
			for (var wheel = 0; wheel < WheelsCount; wheel++)
				if (stars[wheel] > 0)
					widths[wheel] = float.IsInfinity(left) ? AutoWidth(wheel) : Math.Max(0, left) * stars[wheel] / stars.Sum();
			return widths;
		}

		private float AutoWidth(int wheel)
		{
			// A wheel with an item factory gets a fixed 100 dp. Any other wheel gets the pixel
			// width of its widest text, or 0 when it has no items.
			if (ItemsSimpleTemplates?.ElementAtOrDefault(wheel) != null)
				return DpToPx(100);
			paint.TextSize = ItemTextSize;
			return itemsSource[wheel]?.Select(i => paint.MeasureText(Convert.ToString(i, CultureInfo.CurrentCulture))).DefaultIfEmpty(0).Max() ?? 0;
		}

		private static float Offset(IList<WheelItemAlign> aligns, int wheel, float space)
		{
			// A wheel with no alignment set is left-aligned. Negative space, from content wider
			// than the wheel, gives no offset.
			switch (aligns?.ElementAtOrDefault(wheel) ?? WheelItemAlign.Left)
			{
				case WheelItemAlign.Center: return Math.Max(0, space) / 2;
				case WheelItemAlign.Right: return Math.Max(0, space);
				default: return 0;
			}
		}

		private static int Resolve(float size, int measureSpec)
		{
			// Exactly takes the parent's size, and AtMost takes the smaller of that size and the
			// wanted size rounded up. Any other mode takes the wanted size rounded up.
			switch (MeasureSpec.GetMode(measureSpec))
			{
				case MeasureSpecMode.Exactly: return MeasureSpec.GetSize(measureSpec);
				case MeasureSpecMode.AtMost: return Math.Min((int)Math.Ceiling(size), MeasureSpec.GetSize(measureSpec));
				default: return (int)Math.Ceiling(size);
			}
		}

		private float RowHeight(int wheel)
		{
			var dp = ItemHeights?.ElementAtOrDefault(wheel) ?? 0;
			return DpToPx(dp > 0 ? (float)dp : DefaultRowHeightDp);
		}

		private int RowCount(int wheel) => itemsSource.ElementAtOrDefault(wheel)?.Count ?? 0;

		private bool IsCircular(int wheel) => IsWheelCircular?.ElementAtOrDefault(wheel) ?? false;

		/// <summary>
		/// In C#, % keeps the sign of its left operand, so the count is added before the second %.
		/// For example, row -1 of 5 gives 4.
		/// </summary>
		private static int Wrap(int row, int count) => (row % count + count) % count;

		private int Clamp(int wheel, int row)
		{
			var count = RowCount(wheel);
			if (count == 0)
				return 0;
			return IsCircular(wheel) ? Wrap(row, count) : Math.Max(0, Math.Min(count - 1, row));
		}

		private void Trace(Func<string> message)
		{
			Config.NativeLogger.Trace(message, EnableTrace);
		}
	}
}
