using System;
using System.Linq;
using PianoCompanion.Engine.Services;
using UIKit;
using Xunit;
using Zendelix.Services;

namespace PianoCompanion.Tests
{
	public class ProgressionItemTests
	{
		static Scale Key(int id, Semitone root) => ScaleTable.Scales.ElementAt(id - 1).At(root);

		static string Suggested(string chord, Scale key, int section = 0, Scale from = null) =>
			string.Join(" ", ChordService.Suggest(ChordService.KeyChords(from ?? key).First(c => c.Name == chord), key)[section].Chords.Select(c => c.Name));

		[Fact]
		public void SuggestionsFollowTheDegreeOfTheChordInTheKey()
		{
			Assert.Equal("C Dm Em F G Am Bdim", string.Join(" ", ChordService.KeyChords(Key(1, Semitone.C)).Select(c => c.Name)));
			Assert.Equal("G C Dm Bdim", Suggested("F", Key(1, Semitone.C)));
			Assert.Equal("F G Am Dm Em", Suggested("C", Key(1, Semitone.C)));
			Assert.Equal("C Bdim", Suggested("C", Key(1, Semitone.C), 1));
			Assert.Equal("C Am", Suggested("G", Key(1, Semitone.C)));
			Assert.Equal("D F♯dim", Suggested("Am", Key(1, Semitone.G)));
			Assert.Equal("F Dm", Suggested("C", Key(2, Semitone.A)));
			Assert.Equal("C G", Suggested("D♭", Key(1, Semitone.C), 0, Key(1, Semitone.DFlat)));
			Assert.Empty(ChordService.Suggest(ChordService.KeyChords(Key(1, Semitone.C))[0], Key(15, Semitone.C)));
		}
	}
}
