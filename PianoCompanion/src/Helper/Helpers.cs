/*
 * MIDI status bytes: the command is the high nibble, the channel (0 to 15) the low one.
 */
namespace PianoCompanion.Helper
{
	public static class Helpers
	{
		public static void GetProperCode(int code, out byte channel, out byte realCode)
		{
			channel = (byte)(code & 0x0F);
			realCode = (byte)(code & 0xF0);
		}
	}
}
