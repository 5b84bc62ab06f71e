/*
 * Splits the fifth byte of a packet into the eight bit fields of a Status_PGM value, going through
 * the byte's hex text and hex_binario.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace TCP_CALLAZO
{
	internal partial class Callazo_ATM
	{
		public Callazo_ATM.Status_PGM Trata_status_pgm(byte[] pacote_)
		{
			Callazo_ATM.Status_PGM result = default(Callazo_ATM.Status_PGM);
			// pacote_ needs at least five bytes; bit0 takes character 7 of the hex_binario string
			// and bit7 takes character 0, so that string must have eight or more characters.
			result.bit0 = Conversions.ToInteger(hex_binario(Conversion.Hex(pacote_[4])).Substring(7, 1));
			result.bit1 = Conversions.ToInteger(hex_binario(Conversion.Hex(pacote_[4])).Substring(6, 1));
			result.bit2 = Conversions.ToInteger(hex_binario(Conversion.Hex(pacote_[4])).Substring(5, 1));
			result.bit3 = Conversions.ToInteger(hex_binario(Conversion.Hex(pacote_[4])).Substring(4, 1));
			result.bit4 = Conversions.ToInteger(hex_binario(Conversion.Hex(pacote_[4])).Substring(3, 1));
			result.bit5 = Conversions.ToInteger(hex_binario(Conversion.Hex(pacote_[4])).Substring(2, 1));
			result.bit6 = Conversions.ToInteger(hex_binario(Conversion.Hex(pacote_[4])).Substring(1, 1));
			result.bit7 = Conversions.ToInteger(hex_binario(Conversion.Hex(pacote_[4])).Substring(0, 1));
			return result;
		}
	}
}
