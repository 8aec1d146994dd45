/*
 * Declares two callback signatures: a factory that returns an item View given wheel and item
 * indexes, a reusable view, selection state, data and a Rect, and the MeasureItem callback passed
 * into it.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Valvonix
{
	public delegate View ItemFactoryDelegate(Context context, int wheelIndex, int itemIndex, View reusableView, bool isSelected, object data, Rect rect, MeasureItem childChanged);

	public delegate void MeasureItem(View view, bool shouldInvalidate);
}
