/*
 * The song library the app delegate saves on its way to the background: the current song group
 * with its pending Pizzas, kept in the settings (NSUserDefaults, in the data folder), and the state
 * of the song being worked on.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Zendelix.Services;

namespace Zendelix.Songs
{
	public sealed class DomainSettings
	{
		public static DomainSettings Current { get; set; }

		public ISettingsManager Settings { get; }

		public DomainSettings(ISettingsManager settings)
		{
			Settings = settings;
		}
	}

	public sealed class UnfinishedWork
	{
		public string Document { get; set; }
	}

	public sealed class SongGroup
	{
		public bool Exists { get; set; }

		public int[] Pizzas { get; set; } = new int[0];

		public UnfinishedWork UnfinishedWork { get; set; }
	}

	public sealed class SongLibrary
	{
		const string PizzasKey = "songGroupPizzas";

		static SongLibrary _instance;

		public static SongLibrary Instance
		{
			get { return _instance?._settings == DomainSettings.Current.Settings ? _instance : (_instance = new SongLibrary(DomainSettings.Current.Settings)); }
		}

		public static SongGroup CurrentGroup
		{
			get { return Instance.Group; }
		}

		public SongGroup Group { get; } = new SongGroup { Exists = true };

		readonly ISettingsManager _settings;

		SongLibrary(ISettingsManager settings)
		{
			_settings = settings;
			var saved = settings.GetString(PizzasKey);
			if (!string.IsNullOrEmpty(saved))
				Group.Pizzas = saved.Split(',').Select(int.Parse).ToArray();
		}

		public void Save(ISettingsManager settings)
		{
			settings.SetString(PizzasKey, string.Join(",", Group.Pizzas));
		}
	}

	public sealed class SongState
	{
		public string Document { get; set; }
	}

	/// <summary>
	/// Asks the song design for the state of the song being worked on.
	/// </summary>
	public sealed class CommandRequestActualState
	{
	}

	public sealed class SongDesign
	{
		public object Run(object command)
		{
			if (command is CommandRequestActualState)
				return new SongState { Document = string.Join(",", SongLibrary.CurrentGroup.Pizzas) };
			throw new NotSupportedException(command.GetType().Name);
		}
	}

	public sealed class PianoSong
	{
		public static SongDesign Design { get; } = new SongDesign();

		public bool IsPlaying { get; set; }
	}

	public sealed class PianoSongWrapper
	{
		public static PianoSongWrapper SharedInstance { get; set; }

		public PianoSong Song { get; set; }

		public void Destroy()
		{
			if (Song != null)
				Song.IsPlaying = false;
			SharedInstance = null;
		}
	}

	public static class SongNotationIO
	{
		public static SongState DeserializeSong(string document)
		{
			return new SongState { Document = document };
		}
	}

	/// <summary>
	/// Where songs are downloaded from: the Zendelix web service.
	/// </summary>
	public static class SongDownload
	{
		public static string ServiceUrl { get; private set; }

		public static Task Init(string url)
		{
			ServiceUrl = url;
			return Task.CompletedTask;
		}
	}
}
