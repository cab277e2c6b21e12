/*
 * Defines the twelve pitch classes as shared Note instances with values 0 through 11. Values lists
 * them in ascending order, so Values[n].Value equals n. The name passed to the constructor is not
 * stored.
 */
namespace PianoCompanion.Engine.Services {
	public sealed class Note {
		public static readonly Note C = new Note (0, "C");

		public static readonly Note CSharp = new Note (1, "C#");

		public static readonly Note D = new Note (2, "D");

		public static readonly Note EFlat = new Note (3, "Eb");

		public static readonly Note E = new Note (4, "E");

		public static readonly Note F = new Note (5, "F");

		public static readonly Note FSharp = new Note (6, "F#");

		public static readonly Note G = new Note (7, "G");

		public static readonly Note AFlat = new Note (8, "Ab");

		public static readonly Note A = new Note (9, "A");

		public static readonly Note BFlat = new Note (10, "Bb");

		public static readonly Note B = new Note (11, "B");

		public static readonly Note[] Values = new Note[] { C, CSharp, D, EFlat, E, F, FSharp, G, AFlat, A, BFlat, B };

		int value;

		public int Value {
			get {
				return value;
			}
			set {
				this.value = value;
			}
		}

		/// <summary>
		/// This flag is static and can only be switched on, so once set it holds for every caller
		/// in the process.
		/// </summary>
		public static bool SharpsOnly { get; private set; }

		public static void SetSharpsOnly ()
		{
			SharpsOnly = true;
		}

		public Note (int value, string name)
		{
			Value = value;
		}
	}
}
