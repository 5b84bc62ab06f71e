/*
 * Decodes byte packets from a device into status and module records, and builds a fixed five-byte
 * status request. Each received byte is read at a fixed offset and turned into hex text with
 * Conversion.Hex. That text is then read back as decimal digits, padded to two hex digits,
 * expanded into an eight-digit binary string to pick single flags, or paired into characters.
 * trata_modulo reuses trata_status_conexao_modulo on the same packet, and no state is kept between
 * calls.
 */
using System;

public class JFL_M300_MAIS
{
	/// <summary>
	/// Module identity decoded by trata_modulo; the text fields come from hex_to_char_ or
	/// formata_zero, and status_mod is filled from the packet's later bytes.
	/// </summary>
	public struct Modulo
	{
		public string NS_;
		public string IMEI_;
		public string MAC_;
		public string MODELO_;
		public string VERSAO_;
		public string IP_;
		public string SIMCARD_;
		public string VIA_;
		public string Operadora_;
		public status_modulo_ status_mod;
	}
	/// <summary>
	/// Counters here hold each byte's hex digits read as a decimal number, and CONTA holds four hex
	/// digits from two bytes.
	/// </summary>
	public struct status_modulo_
	{
		public int SINAL_GPRS_;
		public string CONTA;
		public int PGM1_;
		public int PGM2_;
		public int ENTRADA1;
		public int ENTRADA2;
		public int DOWNLOAD;
	}
	/// <summary>
	/// Filled by binario_to_bit, where bit0 is the least significant binary digit and bit7 the
	/// most.
	/// </summary>
	public struct bit_
	{
		public int bit0;
		public int bit1;
		public int bit2;
		public int bit3;
		public int bit4;
		public int bit5;
		public int bit6;
		public int bit7;
	}
	public struct _entradas_m300_mais
	{
		public int entrada_1;
		public int entrada_2;
		public int bit2;
		public int bit3;
		public int bit4;
		public int bit5;
		public int bit6;
		public int bit7;
	}
	public struct _PGM_m300_mais
	{
		public int PGM_1;
		public int PGM_2;
		public int bit2;
		public int bit3;
		public int bit4;
		public int bit5;
		public int bit6;
		public int bit7;
	}
	public struct _permissao_PGM_m300_mais
	{
		public int PGM_1;
		public int PGM_2;
		public int bit2;
		public int bit3;
		public int bit4;
		public int bit5;
		public int bit6;
		public int bit7;
	}
	public struct _Problemas_m300_mais
	{
		public int Supervisao_painel;
		public int linha_telefonica;
		public int IP_Destino_1;
		public int IP_Destino_2;
		public int Nivel_Sinal_operadora;
		public int Chip_Celular;
		public int bit6;
		public int bit7;
	}
	/// <summary>
	/// Trata_Status_m300_mais sets permite_download, both entradas flags, both PGM and
	/// Permissao_PGM flags, and Problemas.Supervisao_painel; every other field keeps its default of
	/// zero.
	/// </summary>
	public struct _m300_mais_status
	{
		public int tempo_download;
		public int permite_download;
		public _entradas_m300_mais entradas;
		public _PGM_m300_mais PGM;
		public _permissao_PGM_m300_mais Permissao_PGM;
		public _Problemas_m300_mais Problemas;
	}
	/// <summary>
	/// Reads bytes 6 to 10, so pacote_ needs at least 11 bytes or indexing throws
	/// IndexOutOfRangeException.
	/// </summary>
	public JFL_M300_MAIS._m300_mais_status Trata_Status_m300_mais(byte[] pacote_)
	{
		JFL_M300_MAIS._m300_mais_status result = default(JFL_M300_MAIS._m300_mais_status);
		// The hex text is parsed as a decimal number, so byte 0x12 gives 12. A byte with A to F in
		// either digit, such as 0x1A, makes Convert.ToInt32 throw FormatException.
		result.permite_download = System.Convert.ToInt32(Microsoft.VisualBasic.Conversion.Hex(pacote_[6]));
		// hex_binario always yields eight digits for a byte, with the most significant first, so
		// index 7 is bit 0 and index 6 is bit 1. For byte 5 the text is "00000101", so entrada_1
		// is 1 and entrada_2 is 0.
		result.entradas.entrada_1 = int.Parse(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(7, 1));
		result.entradas.entrada_2 = int.Parse(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(6, 1));
		result.PGM.PGM_1 = int.Parse(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(7, 1));
		result.PGM.PGM_2 = int.Parse(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(6, 1));
		result.Permissao_PGM.PGM_1 = int.Parse(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(7, 1));
		result.Permissao_PGM.PGM_2 = int.Parse(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(6, 1));
		result.Problemas.Supervisao_painel = int.Parse(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(7, 1));
		return result;
	}
	/// <summary>
	/// Each call returns a new array holding the same bytes.
	/// </summary>
	public byte[] solicita_status_m300_mais()
	{
		byte b = 123;
		byte b2 = 5;
		byte b3 = 1;
		byte b4 = 147;
		// The last byte is the XOR of the four before it; XOR with 0 changes nothing. 123^5 is
		// 126, 126^1 is 127, and 127^147 is 236, so the request is {123, 5, 1, 147, 236}.
		byte b5 = (byte)(b ^ b2 ^ b3 ^ b4 ^ 0);
		return new byte[]
		{
			b,
			b2,
			b3,
			b4,
			b5
		};
	}
	/// <summary>
	/// Reads up to index 56 through trata_status_conexao_modulo, so pacote_ needs at least 57
	/// bytes. Text fields take inclusive byte ranges, so NS_ uses the ten bytes 4 to 13.
	/// Single-byte fields become two hex digits, so byte 0x05 becomes "05".
	/// </summary>
	public JFL_M300_MAIS.Modulo trata_modulo(byte[] pacote_)
	{
		return new JFL_M300_MAIS.Modulo
		{
			NS_ = hex_to_char_(parte(pacote_, 4, 13)),
			IMEI_ = hex_to_char_(parte(pacote_, 14, 28)),
			MAC_ = hex_to_char_(parte(pacote_, 29, 40)),
			MODELO_ = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[41])),
			VERSAO_ = hex_to_char_(parte(pacote_, 42, 44)),
			IP_ = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[45])),
			SIMCARD_ = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[46])),
			VIA_ = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[47])),
			Operadora_ = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[48])),
			status_mod = trata_status_conexao_modulo(pacote_)
		};
	}
	/// <summary>
	/// CONTA joins two padded bytes, so 0x12 and 0x34 give "1234". The numeric fields parse hex
	/// text as decimal, just as permite_download does.
	/// </summary>
	public JFL_M300_MAIS.status_modulo_ trata_status_conexao_modulo(byte[] pacote_)
	{
		return new JFL_M300_MAIS.status_modulo_
		{
			SINAL_GPRS_ = System.Convert.ToInt32(Microsoft.VisualBasic.Conversion.Hex(pacote_[49])),
			CONTA = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[50])) + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[51])),
			PGM1_ = System.Convert.ToInt32(Microsoft.VisualBasic.Conversion.Hex(pacote_[52])),
			PGM2_ = System.Convert.ToInt32(Microsoft.VisualBasic.Conversion.Hex(pacote_[53])),
			ENTRADA1 = System.Convert.ToInt32(Microsoft.VisualBasic.Conversion.Hex(pacote_[54])),
			ENTRADA2 = System.Convert.ToInt32(Microsoft.VisualBasic.Conversion.Hex(pacote_[55])),
			DOWNLOAD = System.Convert.ToInt32(Microsoft.VisualBasic.Conversion.Hex(pacote_[56]))
		};
	}
	/// <summary>
	/// Pads the binary form on the left to eight digits. With len digits, num + 1 = 8 - len zeros
	/// are inserted. Hex "5" gives "101", three digits, and five zeros make "00000101"; values of
	/// 128 and up already have eight digits and get none.
	/// </summary>
	private string hex_binario(string dado)
	{
		string text = System.Convert.ToString(System.Convert.ToInt32(dado, 16), 2);
		int num = 7 - text.Length;
		for (int i = 0; i <= num; i++)
		{
			text = text.Insert(0, "0");
		}
		return text;
	}
	/// <summary>
	/// The string must hold at least eight characters, each "0" or "1"; its first character becomes
	/// bit7 and its eighth becomes bit0.
	/// </summary>
	private JFL_M300_MAIS.bit_ binario_to_bit(string binario)
	{
		return new JFL_M300_MAIS.bit_
		{
			bit7 = System.Convert.ToInt32(binario.Substring(0, 1)),
			bit6 = System.Convert.ToInt32(binario.Substring(1, 1)),
			bit5 = System.Convert.ToInt32(binario.Substring(2, 1)),
			bit4 = System.Convert.ToInt32(binario.Substring(3, 1)),
			bit3 = System.Convert.ToInt32(binario.Substring(4, 1)),
			bit2 = System.Convert.ToInt32(binario.Substring(5, 1)),
			bit1 = System.Convert.ToInt32(binario.Substring(6, 1)),
			bit0 = System.Convert.ToInt32(binario.Substring(7, 1))
		};
	}
	/// <summary>
	/// Both bounds are inclusive. Each byte adds its Hex text without padding, so it contributes
	/// one digit below 0x10 and two from 0x10 up.
	/// </summary>
	private string parte(byte[] dados, int de, int ate)
	{
		string text = string.Empty;
		for (int i = de; i <= ate; i++)
		{
			text += Microsoft.VisualBasic.Conversion.Hex(dados[i]);
		}
		return text;
	}
	/// <summary>
	/// Returns tempo minus one when that lands in 1 to 20, so tempo 10 gives 9. Any other value,
	/// including tempo 1, 0 or 22, gives 0.
	/// </summary>
	public byte byte_keep_live(int tempo)
	{
		tempo--;
		switch (tempo)
		{
		case 1:
			return 1;
		case 2:
			return 2;
		case 3:
			return 3;
		case 4:
			return 4;
		case 5:
			return 5;
		case 6:
			return 6;
		case 7:
			return 7;
		case 8:
			return 8;
		case 9:
			return 9;
		case 10:
			return 10;
		case 11:
			return 11;
		case 12:
			return 12;
		case 13:
			return 13;
		case 14:
			return 14;
		case 15:
			return 15;
		case 16:
			return 16;
		case 17:
			return 17;
		case 18:
			return 18;
		case 19:
			return 19;
		case 20:
			return 20;
		default:
			return 0;
		}
	}
	/// <summary>
	/// Packs 0 to 99 into one byte with the tens in the high four bits and the units in the low
	/// four. For example 47 gives 0x47, which is 71, and 99 gives 0x99, which is 153. Values
	/// outside 0 to 99 match no branch and leave result at 0.
	/// </summary>
	private byte Dec_Byte_time(int dezena)
	{
		byte result = 0;
		if (dezena == 0)
		{
			result = 0;
		}
		else if (dezena == 1)
		{
			result = 1;
		}
		else if (dezena == 2)
		{
			result = 2;
		}
		else if (dezena == 3)
		{
			result = 3;
		}
		else if (dezena == 4)
		{
			result = 4;
		}
		else if (dezena == 5)
		{
			result = 5;
		}
		else if (dezena == 6)
		{
			result = 6;
		}
		else if (dezena == 7)
		{
			result = 7;
		}
		else if (dezena == 8)
		{
			result = 8;
		}
		else if (dezena == 9)
		{
			result = 9;
		}
		else if (dezena == 10)
		{
			result = 16;
		}
		else if (dezena == 11)
		{
			result = 17;
		}
		else if (dezena == 12)
		{
			result = 18;
		}
		else if (dezena == 13)
		{
			result = 19;
		}
		else if (dezena == 14)
		{
			result = 20;
		}
		else if (dezena == 15)
		{
			result = 21;
		}
		else if (dezena == 16)
		{
			result = 22;
		}
		else if (dezena == 17)
		{
			result = 23;
		}
		else if (dezena == 18)
		{
			result = 24;
		}
		else if (dezena == 19)
		{
			result = 25;
		}
		else if (dezena == 20)
		{
			result = 32;
		}
		else if (dezena == 21)
		{
			result = 33;
		}
		else if (dezena == 22)
		{
			result = 34;
		}
		else if (dezena == 23)
		{
			result = 35;
		}
		else if (dezena == 24)
		{
			result = 36;
		}
		else if (dezena == 25)
		{
			result = 37;
		}
		else if (dezena == 26)
		{
			result = 38;
		}
		else if (dezena == 27)
		{
			result = 39;
		}
		else if (dezena == 28)
		{
			result = 40;
		}
		else if (dezena == 29)
		{
			result = 41;
		}
		else if (dezena == 30)
		{
			result = 48;
		}
		else if (dezena == 31)
		{
			result = 49;
		}
		else if (dezena == 32)
		{
			result = 50;
		}
		else if (dezena == 33)
		{
			result = 51;
		}
		else if (dezena == 34)
		{
			result = 52;
		}
		else if (dezena == 35)
		{
			result = 53;
		}
		else if (dezena == 36)
		{
			result = 54;
		}
		else if (dezena == 37)
		{
			result = 55;
		}
		else if (dezena == 38)
		{
			result = 56;
		}
		else if (dezena == 39)
		{
			result = 57;
		}
		else if (dezena == 40)
		{
			result = 64;
		}
		else if (dezena == 41)
		{
			result = 65;
		}
		else if (dezena == 42)
		{
			result = 66;
		}
		else if (dezena == 43)
		{
			result = 67;
		}
		else if (dezena == 44)
		{
			result = 68;
		}
		else if (dezena == 45)
		{
			result = 69;
		}
		else if (dezena == 46)
		{
			result = 70;
		}
		else if (dezena == 47)
		{
			result = 71;
		}
		else if (dezena == 48)
		{
			result = 72;
		}
		else if (dezena == 49)
		{
			result = 73;
		}
		else if (dezena == 50)
		{
			result = 80;
		}
		else if (dezena == 51)
		{
			result = 81;
		}
		else if (dezena == 52)
		{
			result = 82;
		}
		else if (dezena == 53)
		{
			result = 83;
		}
		else if (dezena == 54)
		{
			result = 84;
		}
		else if (dezena == 55)
		{
			result = 85;
		}
		else if (dezena == 56)
		{
			result = 86;
		}
		else if (dezena == 57)
		{
			result = 87;
		}
		else if (dezena == 58)
		{
			result = 88;
		}
		else if (dezena == 59)
		{
			result = 89;
		}
		else if (dezena == 60)
		{
			result = 96;
		}
		else if (dezena == 61)
		{
			result = 97;
		}
		else if (dezena == 62)
		{
			result = 98;
		}
		else if (dezena == 63)
		{
			result = 99;
		}
		else if (dezena == 64)
		{
			result = 100;
		}
		else if (dezena == 65)
		{
			result = 101;
		}
		else if (dezena == 66)
		{
			result = 102;
		}
		else if (dezena == 67)
		{
			result = 103;
		}
		else if (dezena == 68)
		{
			result = 104;
		}
		else if (dezena == 69)
		{
			result = 105;
		}
		else if (dezena == 70)
		{
			result = 112;
		}
		else if (dezena == 71)
		{
			result = 113;
		}
		else if (dezena == 72)
		{
			result = 114;
		}
		else if (dezena == 73)
		{
			result = 115;
		}
		else if (dezena == 74)
		{
			result = 116;
		}
		else if (dezena == 75)
		{
			result = 117;
		}
		else if (dezena == 76)
		{
			result = 118;
		}
		else if (dezena == 77)
		{
			result = 119;
		}
		else if (dezena == 78)
		{
			result = 120;
		}
		else if (dezena == 79)
		{
			result = 121;
		}
		else if (dezena == 80)
		{
			result = 128;
		}
		else if (dezena == 81)
		{
			result = 129;
		}
		else if (dezena == 82)
		{
			result = 130;
		}
		else if (dezena == 83)
		{
			result = 131;
		}
		else if (dezena == 84)
		{
			result = 132;
		}
		else if (dezena == 85)
		{
			result = 133;
		}
		else if (dezena == 86)
		{
			result = 134;
		}
		else if (dezena == 87)
		{
			result = 135;
		}
		else if (dezena == 88)
		{
			result = 136;
		}
		else if (dezena == 89)
		{
			result = 137;
		}
		else if (dezena == 90)
		{
			result = 144;
		}
		else if (dezena == 91)
		{
			result = 145;
		}
		else if (dezena == 92)
		{
			result = 146;
		}
		else if (dezena == 93)
		{
			result = 147;
		}
		else if (dezena == 94)
		{
			result = 148;
		}
		else if (dezena == 95)
		{
			result = 149;
		}
		else if (dezena == 96)
		{
			result = 150;
		}
		else if (dezena == 97)
		{
			result = 151;
		}
		else if (dezena == 98)
		{
			result = 152;
		}
		else if (dezena == 99)
		{
			result = 153;
		}
		return result;
	}
	/// <summary>
	/// Left-pads to at least two characters by inserting 2 minus Length zeros, so "5" becomes "05"
	/// and longer strings come back unchanged. A null argument throws NullReferenceException at
	/// valor.Length.
	/// </summary>
	public string formata_zero(string valor)
	{
		int num = 1 - valor.Length;
		for (int i = 0; i <= num; i++)
		{
			valor = valor.Insert(0, "0");
		}
		return valor;
	}
	/// <summary>
	/// Reads the text two hex digits at a time and turns each pair into one char code, so "4142"
	/// gives "AB". An odd length makes the last Substring throw ArgumentOutOfRangeException. The
	/// result matches the bytes only when every byte passed to parte was at least 0x10.
	/// </summary>
	private string hex_to_char_(string st)
	{
		string text = string.Empty;
		for (int i = 0; i <= st.Length - 1; i += 2)
		{
			string value = st.Substring(i, 2);
			text += System.Convert.ToChar(System.Convert.ToUInt32(value, 16)).ToString();
		}
		return text;
	}
	/// <summary>
	/// Convert.ToInt32 with base 16 accepts the "0X" prefix, so "1A" gives 26.
	/// </summary>
	public int hex_to_Dec_(string hex)
	{
		return System.Convert.ToInt32("0X" + hex, 16);
	}
}
