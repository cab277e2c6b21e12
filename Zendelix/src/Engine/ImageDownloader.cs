/*
 * Creates an image cache folder when InitStorage is called; cachePath stays null until then.
 */
using System;
using System.IO;
using Zendelix;

namespace Zendelix.Engine
{
	public sealed class ImageDownloader 
	{
		private string cachePath;
		
		public void InitStorage(string directory = null)
		{
			// Steps up one level from the Personal folder into its sibling Library folder; a null
			// name falls back to MakamCache.
			cachePath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), 
			                          "..", "Library", directory ?? "MakamCache");
			if (!Directory.Exists (cachePath)) 
			{
				Directory.CreateDirectory (cachePath);
			}
			
			Console.WriteLine ("Image storage: {0}", cachePath);
		}
	}
}
