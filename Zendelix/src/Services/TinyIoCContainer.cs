namespace Zendelix
{
	/// <summary>The TinyIoC locator: a reader of the app's registry.</summary>
	public sealed class TinyIoCContainer
	{
		public static TinyIoCContainer Current { get; } = new TinyIoCContainer ();

		public T Resolve<T> ()
		{
			return Zendelix.Services.Container.Instance.Get<T> ();
		}
	}
}
