/*
 * Big-endian byte conversions for the MIDI file header and chunk lengths.
 */
namespace NAudio.Utils
{
    /// <summary>
    /// Converts numbers to big-endian bytes
    /// </summary>
    internal static class BitConverterBE
    {
        /// <summary>
        /// Gets the big-endian bytes of a 32-bit value
        /// </summary>
        public static byte[] GetBytes(uint value)
        {
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// Gets the big-endian bytes of a 16-bit value
        /// </summary>
        public static byte[] GetBytes(ushort value)
        {
            return new byte[] { (byte)(value >> 8), (byte)value };
        }
    }
}
