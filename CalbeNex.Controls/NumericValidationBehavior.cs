/*
 * Keeps the text of a TelnotraEntry's inner StandardEntry numeric by hooking its TextChanged on
 * attach and unhooking it on detach.
 */
using System.Linq;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
	public class NumericValidationBehavior : Behavior<TelnotraEntry>
	{
		protected override void OnAttachedTo(TelnotraEntry bindable)
		{
			bindable.StandardEntry.TextChanged += OnEntryTextChanged;
			base.OnAttachedTo(bindable);
		}

		protected override void OnDetachingFrom(TelnotraEntry bindable)
		{
			bindable.StandardEntry.TextChanged -= OnEntryTextChanged;
			base.OnDetachingFrom(bindable);
		}

		static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
		{
			if (!string.IsNullOrWhiteSpace(args.NewTextValue))
			{
				// Empty or whitespace text passes untouched; otherwise any non-digit fails the
				// check and only the last character is dropped, so "12a" becomes "12".
				bool isValid = args.NewTextValue.ToCharArray().All(x => char.IsDigit(x)); //Make sure all characters are numbers
				(sender as StandardEntry).Text = isValid ? args.NewTextValue : args.NewTextValue.Remove(args.NewTextValue.Length - 1);
			}
		}
	}
}
