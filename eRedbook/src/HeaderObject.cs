/*
 * Holds a single header string as a plain data object with no behavior.
 */
namespace eRedbook
{
	public class HeaderObject
	{
		public string header {get; set;}
	}
}
