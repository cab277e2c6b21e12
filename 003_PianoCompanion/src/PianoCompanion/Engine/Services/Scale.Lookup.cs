namespace PianoCompanion.Engine.Services {
	public sealed partial class Scale
	{
		/// <summary>The root a chord picked for this scale is looked up on, when one is set.</summary>
		public int? RootNote { get; set; }
	}
}
