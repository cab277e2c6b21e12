namespace Zendelix
{
	/// <summary>The MvvmCross locator: a reader of the app's registry.</summary>
	public static class Mvx<T>
	{
		public static T Instance {
			get { return Zendelix.Services.Container.Instance.Get<T> (); }
		}
	}
}
