/*
 * Keeps the scale catalogue in memory, keyed by id, after seeding local storage from ScaleTable on
 * first use. It serves lookups over that catalogue: popular and favourite lists, searches by
 * notes, similar scales, and right-hand fingerings fetched from the service. The constructor fills
 * Scales, the named scales and the popular list through LoadScales, then rebuilds favourites from
 * settings. Custom scales are saved to storage and mirrored in Scales. Fingerings share one
 * per-scale cache that both upload and fetch fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zendelix.Services;
using PianoCompanion.Dto;
using PianoCompanion.Engine.Sequencer;
using System.Threading.Tasks;
using Zendelix.Dto;

namespace PianoCompanion.Engine.Services
{
	public sealed class ScaleService
	{
		private Dictionary<int, Scale> scales;

		public Dictionary<int, Scale> Scales
		{
			get { return scales; }
			private set { scales = value; }
		}

		private List<Scale> allScales;

		/// <summary>
		/// Order of the popular list: sortPopular keeps this sequence, not the order of Scales.
		/// </summary>
		public readonly static int[] PopularScalesIds = { 1, 19, 121, 122, 4, 5, 6, 29, 15, 25, 130 };

		private List<Scale> popularScales;

		public IList<Scale> PopularScales
		{
			get { return popularScales; }
		}

		public Scale Major { get; private set; }

		public Scale NaturalMinor { get; private set; }

		public Scale HarmonicMinor { get; private set; }

		ILocalStorage _localStorage;

		ISettingsManager _settingsManager;

		ServiceClient _serviceClient;

		Settings _settings;

		List<Scale> _favouriteScales;

		event EventHandler<EventArgs> favouriteScalesChanged;

		/// <summary>
		/// Server fingerings per scale id; a list is replaced on each fetch and appended to on
		/// upload.
		/// </summary>
		Dictionary<int, List<FingeringShortDto>> fetchedFingeringCache = new Dictionary<int, List<FingeringShortDto>>(100);

		static Dictionary<string, List<Chord>> _generateChordListCache = new Dictionary<string, List<Chord>>();

		Dictionary<string, AccidentalPosition[]> _majorDegrees;

		public ScaleService(ISettingsManager settingsManager, ILocalStorage localStorage, ServiceClient serviceClient, Settings settings)
		{
			_localStorage = localStorage;
			_settingsManager = settingsManager;
			_serviceClient = serviceClient;
			_settings = settings;

			_settingsManager.SetSerializer<List<int>>();
			if (!_localStorage.HasScales)
				_localStorage.AddScales(ScaleTable.Scales);
			LoadScales();
			var favourites = _settingsManager.GetObject<List<int>>("UserFavouriteScalesIds") ?? new List<int>();
			// Saved ids no longer in Scales, such as removed custom scales, are dropped here; with
			// no saved list the favourites start empty.
			_favouriteScales = favourites.Where(Scales.ContainsKey).Select(o => Scales[o]).ToList();
		}

		void LoadScales()
		{
			allScales = _localStorage.GetScales().ToList();

			Scales = new Dictionary<int, Scale>(allScales.Count);

			for (int i = 0; i < allScales.Count; i++)
			{
				// Ids past the built-in table's row count are taken as user-made, which relies on
				// AddCustomScale issuing ids above every stored one.
				allScales[i].IsCustom = allScales[i].Id > ScaleTable.Rows.Length;
				Scales.Add(allScales[i].Id, allScales[i]);
				// Fixed ids 1, 2 and 22 pick major, natural minor and harmonic minor; if storage
				// lacks one, that property stays null.
				if (allScales[i].Id == 1)
				{
					Major = allScales[i];
				}
				else if (allScales[i].Id == 2)
				{
					NaturalMinor = allScales[i];
				}
				else if (allScales[i].Id == 22)
				{
					HarmonicMinor = allScales[i];
				}
			}

			popularScales = new List<Scale>();
			sortPopular(PopularScalesIds, popularScales);
		}

		public event EventHandler<EventArgs> FavouriteScalesChanged
		{
			add
			{
				favouriteScalesChanged += value;
			}
			remove
			{
				favouriteScalesChanged -= value;
			}
		}

		public void AddRemoveFavouriteScale(int scaleId, bool isFavourite)
		{
			// The flag gives the current state: true removes the scale from favourites, false adds
			// it; adding an id not in Scales throws KeyNotFoundException.
			if (isFavourite)
			{
				_favouriteScales.RemoveAll(o => o.Id == scaleId);
			}
			else
			{
				_favouriteScales.Add(Scales[scaleId]);
			}

			_settingsManager.Save(_favouriteScales.Select(o => o.Id).ToList(), settings => settings.UserFavouriteScalesIds);

			if (favouriteScalesChanged != null)
			{
				favouriteScalesChanged(this, new EventArgs());
			}
		}

		public void AddCustomScale(Scale scale)
		{
			// The next id is one past the highest stored, removed scales included, so a removed
			// scale's id is not issued again.
			scale.Id = _localStorage.GetScales(includeRemoved: true).Max(o => o.Id) + 1;
			scale.IsCustom = true;
			_localStorage.SaveScale(scale);
			Scales.Add(scale.Id, scale);
		}

		public void UpdateCustomScale(Scale scale)
		{
			_localStorage.SaveScale(scale);
			Scales[scale.Id] = scale;
		}

		public void RemoveCustomScale(Scale scale)
		{
			// Soft removal: the scale stays in storage flagged, is taken out of favourites (saving
			// them and raising the event), then leaves Scales.
			scale.IsRemoved = true;
			_localStorage.SaveScale(scale);
			if (_favouriteScales.Any(o => o.Id == scale.Id))
				AddRemoveFavouriteScale(scale.Id, true);
			Scales.Remove(scale.Id);
		}

		/// <summary>The table's scales on every root (spelled as <see cref="Scale.AtSpelled"/> does) whose notes hold all the given pitch classes; none when none are given.</summary>
		public List<Scale> FindScales(IEnumerable<int> pitchClasses)
		{
			// Pitch classes are reduced modulo 12 and deduplicated, so 12 and 0 count as one; each
			// non-removed scale is tried on every sharp-named root and kept if its notes hold all
			// wanted ones.
			var wanted = pitchClasses.Select(o => o % 12).Distinct().ToArray();
			return wanted.Length == 0 ? new List<Scale>() : Scales.Values.Where(o => !o.IsRemoved).SelectMany(o => Semitone.NotesWithSharps.Select(o.AtSpelled))
				.Where(o => wanted.All(o.PitchClasses.Contains)).ToList();
		}

		public IEnumerable<Scale> FavouriteScales
		{
			get
			{
				return _favouriteScales;
			}
		}

		void sortPopular(int [] neededScales, List<Scale> popular)
		{
			foreach (var s in Scales.Values)
			{
				if (neededScales.Contains(s.Id))
				{
					popular.Add(s);
				}
			}
			popular.Sort(new ScaleComparer(neededScales, this));
		}

		/// <summary>The other scales placed on the scale's root that share most of its notes, with their share, most alike first.</summary>
		public List<KeyValuePair<Scale, int>> GetSimilarScales(Scale scale, int count = 10)
		{
			// SharedPercent compares steps from each root, so placing a scale on the root changes
			// only its names; major against natural minor shares 0, 2, 5 and 7, giving 100 * 4 / 7
			// = 57 by integer division. Ties go to the lower id.
			return Scales.Values.Where(o => o.Id != scale.Id && !o.IsRemoved).Select(o => new KeyValuePair<Scale, int>(o.At(scale.Root), scale.SharedPercent(o)))
				.OrderByDescending(o => o.Value).ThenBy(o => o.Key.Id).Take(count).ToList();
		}

		public async Task<FingeringShortDto> GetScaleFingering(int scaleId)
		{
			// Reads the cache only, never the service: the result is null until a fetch or upload
			// for the scale has run, else the first instrument 34 fingering.
			if (fetchedFingeringCache.ContainsKey(scaleId))
			{
				return fetchedFingeringCache[scaleId].Where(o=>o.InstrumentId == 34).FirstOrDefault();
			}
			return null;
		}

		public async Task<FingeringShortDto> UploadFingering(FingeringDto fingeringDto, int scaleId)
		{
			if (_settings.UserProfile.Identity == null)
				return null;

			var result = await _serviceClient.ScaleFingerings.Save(fingeringDto, Scales[scaleId], _settings.UserProfile.Identity);

			if (!fetchedFingeringCache.ContainsKey(scaleId))
			{
				fetchedFingeringCache.Add(scaleId, new List<FingeringShortDto>());
			}

			// The saved result joins the cache, so the id-only GetScaleFingering finds it without
			// a fetch.
			fetchedFingeringCache[scaleId].Add(result);

			return result;
		}

		public async Task<FingeringShortDto> GetScaleFingering(Scale scale, bool forceFetch = false)
		{
			string socialId = _settings.UserProfile.Identity;

			if (!fetchedFingeringCache.ContainsKey(scale.Id) || forceFetch)
			{
			    // A forced fetch replaces the cached list; each fetched fingering is merged into
			    // the scale's own list, which skips ids it already has.
			    fetchedFingeringCache[scale.Id] =
			        await _serviceClient.ScaleFingerings.ShortList(scale,
			            _settingsManager.Settings.UserProfile.Identity);
			    foreach (var fingering in fetchedFingeringCache[scale.Id])
			        scale.AddFingering(fingering);
			}

			var hasFingering = fetchedFingeringCache[scale.Id].Any(o => o.InstrumentId == 34);

			// Preference among instrument 34 fingerings: the signed-in user's own, then one with
			// no identity, else null.
			var result = hasFingering ? fetchedFingeringCache[scale.Id].FirstOrDefault(o => o.InstrumentId == 34 && o.Identity == socialId) : null;

			if (result != null)
			{
				return result;
			}
			else
			{
				return hasFingering ? fetchedFingeringCache[scale.Id].FirstOrDefault(o => o.InstrumentId == 34 && o.Identity == null) : null;
			}
		}
		public sealed class ScaleComparer : IComparer<Scale>
		{
			int[] _neededScales;
			ScaleService _scaleService;

			public ScaleComparer(int[] neededScales, ScaleService scaleService)
			{
				_neededScales = neededScales;
				_scaleService = scaleService;
			}
			#region IComparer implementation

			public int Compare(Scale x, Scale y)
			{
				// Ids not in the list get index -1 and sort before all listed ones.
				return Array.IndexOf(_neededScales, x.Id).CompareTo(Array.IndexOf(_neededScales, y.Id));
			}

			#endregion
		}

		public sealed class WeightedScale
		{
			Scale _scale;
			public Scale Scale { set { _scale = value; } }
			float _weight;
			public float Weight { set { _weight = value; } }
			public WeightedScale(Scale scale, float weight)
			{
				_scale = scale;
				_weight = weight;
			}
		}
	}
}
