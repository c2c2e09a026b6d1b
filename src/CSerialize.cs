/// <summary>
/// Serialize object
/// </summary>
public class CSerialize
{
	/// <summary>Reverses the byte order: 0x12345678 gives 0x78563412.</summary>
	public static unsafe int swap( int value)
	{
		Program.big_little_swap( &value, 4);
		return value;
	}

	public static byte[] serialize( uint inputCell)
	{
		int index;
		byte[] output = null;
		// ____________________
		output = new byte[sizeof( uint)];
		for( index =0; index < sizeof( uint); index++)
		{
			// Writes the lowest byte first (little-endian), so 0x12345678 becomes 78 56 34 12.
			output[index] = (byte)((inputCell >> (index * 8))& 0xFF);
		}
		return output;
	}

	public static byte[] serialize( string str)
	{
		int index;
		byte[] output = null;
		// ____________________
		output = new byte[str.Length];
		for( index =0; index < str.Length; index++)
		{
			// Keeps only the low 8 bits of each char, so a char above 0xFF loses its high byte:
			// 0x0141 is stored as 0x41.
			output[index] = (byte) (str[index] & 0x000000FF);
		}
		return output;
	}

	public static int[] serialize( byte[] input)
	{
		int index;
		int[] output = null;
		// ____________________
		output = new int[input.Length / sizeof(int)];
		// Integer division drops any trailing one to three bytes: a 10-byte input gives two ints,
		// and bytes 8 and 9 are ignored.
		for( index = 0; index < output.Length; index++)
		{
			// Rebuilds each int little-endian, with the lowest byte first, so it reverses
			// serialize(int[]). For example, bytes 78 56 34 12 give 0x12345678.
			output [index] =
				( input [( 4 * index)]
				| ( input [( 4 * index) + 1] << 8)
				| ( input [( 4 * index) + 2] << 16)
				| ( input [( 4 * index) + 3] << 24));
		}		
		return output;
	}

	public static byte[] serialize( int[] input)
	{
		int index;
		byte[] output = null;
		// ____________________
		output = new byte[input.Length * sizeof( int)];
		for( index = 0; index < input.Length; index++)
		{
			// Each byte cast keeps the low 8 bits of the shifted value, so the bytes come out in
			// the same order serialize(byte[]) reads them.
			output [ 4 * index ] = (byte)input [index];
			output [(4 * index) + 1] = (byte)(input [index] >> 8);
			output [(4 * index) + 2] = (byte)(input [index] >> 16);
			output [(4 * index) + 3] = (byte)(input [index] >> 24);
		}		
		return output;
	}
}
