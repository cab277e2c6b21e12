/*
 * Stands in for the Sonorous music theory library: the scale types, numbered as the app's scale table.
 */
namespace Sonorous.Theory
{
	public enum ScaleType { Major = 1 }
}
