/*
 * The Zendelix web service's songs that use a chord. Repository is a stand-in for that service,
 * which can't be had here: it knows no songs.
 */
using System.Collections.Generic;

namespace Zendelix.Cache
{
	public static class Repository
	{
		/// <summary>Songs with these chords, each "id;text" (or null: none known).</summary>
		public static string[] GetSimilarTweets(List<string> chords)
		{
			return null;
		}
	}
}
