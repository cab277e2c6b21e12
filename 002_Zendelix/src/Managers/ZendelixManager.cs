/*
 * The Zendelix account and its Facebook sign-in. ZendelixManager is a stand-in for the sign-in
 * service, which can't be had here: it answers as a fresh user who has not signed in.
 */
namespace Zendelix.Managers
{
	public interface IZendelixManager
	{
		bool FbSignedIn();
	}

	public sealed class ZendelixManager : IZendelixManager
	{
		public bool FbSignedIn()
		{
			return false;
		}
	}
}
