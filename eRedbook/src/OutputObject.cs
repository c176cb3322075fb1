/*
 * Carries one result row's header, label text, displayed value and background color.
 */
using Xamarin.Forms;

namespace eRedbook
{
	public class OutputObject
	{
		public string header { get; set; }
		public string labelText { get; set; }
		public string outputValue { get; set; }
		public Color rowColor { get; set; }
	}
}
