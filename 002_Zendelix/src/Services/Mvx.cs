namespace Zendelix
{
	/// <summary>MvvmCross's service locator, reading the project's registry.</summary>
	public static class Mvx<T> { public static T Instance => Zendelix.Services.Container.Instance.Get<T>(); }
}
