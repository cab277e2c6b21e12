namespace PianoCompanion.Controls
{
	/// <summary>A dialog row whose change marks the dialog's item as changed.</summary>
	public interface IBadgable
	{
	}
}
