// Stands in for iOS ObjCRuntime: the device's machine name and architecture (a simulator), selectors,
// the callback attribute.
namespace ObjCRuntime
{
	public static class Runtime
	{
		public static string MachineName => "iPad6,8";
		public static Arch Arch => Arch.SIMULATOR;
	}

	public enum Arch { DEVICE, SIMULATOR }

	public sealed class Selector
	{
		public Selector (string name) { Name = name; }
		public string Name { get; }
	}

	[System.AttributeUsage (System.AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : System.Attribute
	{
		public MonoPInvokeCallbackAttribute (System.Type t) { }
	}
}
