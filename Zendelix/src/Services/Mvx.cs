namespace Zendelix
{
	/// <summary>The MvvmCross locator as the code calls it: a reader of the app's registry.</summary>
	public static class Mvx<T>
	{
		public static T Instance {
			get { return Zendelix.Services.Container.Instance.Get<T> (); }
		}
	}
}
