using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls
{
	/// <summary>The scale picked among those the keyboard's keys gave (Reverse Scale Lookup).</summary>
	public partial class VCPiano
	{
		public Scale SelectedScale { private get; set; }

		public Scale GetSelectedScale()
		{
			return SelectedScale;
		}
	}
}
