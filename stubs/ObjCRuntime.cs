// Stands in for iOS ObjCRuntime: the device's machine name.
namespace ObjCRuntime
{
	public static class Runtime
	{
		public static string MachineName => "iPad6,8";
	}
}
