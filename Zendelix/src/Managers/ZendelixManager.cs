/*
 * The Zendelix account and its Facebook sign-in. ZendelixManager is a stand-in for the sign-in
 * service, which can't be had here: it answers as a fresh user who has not signed in, unless the
 * environment variable PIANOCOMPANION_USER names the user signed in.
 */
namespace Zendelix.Managers
{
	public interface IZendelixManager
	{
		bool FbSignedIn();
	}

	public sealed class ZendelixManager : IZendelixManager
	{
		/// <summary>The signed-in user's identity, or null (PIANOCOMPANION_USER unset or empty).</summary>
		public static string User => System.Environment.GetEnvironmentVariable("PIANOCOMPANION_USER") is { Length: > 0 } user ? user : null;

		public bool FbSignedIn()
		{
			return User != null;
		}
	}
}
