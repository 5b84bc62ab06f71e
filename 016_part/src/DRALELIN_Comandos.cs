/*
 * Turns a comma-separated command string into the byte frame for one of several device protocol
 * families, with one public method per family. Each method splits the text on commas and compares
 * the first field with its keywords. The one block that matches fills a new array from fixed
 * bytes, parameters parsed from later fields and, except in processa_m300, a last byte that is the
 * XOR of all bytes before it. Clock and password digits go through Dec_Byte_, which packs 0–99 as
 * two decimal digits in one byte, and bit lists go through BinToHex. No state is kept between
 * calls, so the methods can be called in any order; an unknown keyword returns an empty array,
 * while missing fields or non-numeric text raise exceptions.
 */
using MySql.Data.MySqlClient;
using System;
using System.Linq;
using TCPServer;

/// <summary>
/// Has no fields. Each call works only on its argument and the current clock, and returns an array
/// allocated for that call, so one instance can be shared freely.
/// </summary>
public class DRALELIN_Comandos
{
    /// <summary>
    /// Builds eight-byte frames that start 179, 54, plus a 28-byte clock frame. The first field
    /// picks the command; later fields are read only by the block that needs them, so the number of
    /// commas required depends on the keyword.
    /// </summary>
    public byte[] processa_2_x(String dados_)
    {
       
        // Stays empty when no keyword block matches; that empty array is what the caller receives
        // for an unknown or misspelled command.
        byte[] dados = new byte[0];
        // Split keeps empty fields, so "ARM,,x" yields an empty second field rather than dropping
        // it. Blocks index fields directly: "ARM" with no comma throws IndexOutOfRangeException at
        // sub_dados[1], and a null argument throws NullReferenceException here.
        String[] sub_dados = dados_.Split(',');

        // String == is exact and case-sensitive with no trimming, so "arm" or "ARM " match
        // nothing. The blocks are separate ifs, but the keywords in this method all differ, so at
        // most one of them assigns dados.
        if (sub_dados[0] == "ARM")
        {                                
            // Second field picks k: "1" gives 0 and "2" gives 1. Any other text also leaves 0,
            // which produces the same frame as "1".
            byte p_ = 0;

            if (sub_dados[1] == "1")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 1;
            }

            // Bytes h and i are fixed for every frame of this kind, j is the command byte (1 for
            // ARM), and l, m and n are always zero in this block.
            byte h = 179;
            byte i = 54;
            byte j = 1;
            byte k = p_;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            // The checksum is the XOR of the seven bytes before it; the trailing ^ 0 has no
            // effect. Worked: 179 ^ 54 = 133, ^ 1 = 132, so k = 0 ends the frame in 132 and k = 1
            // in 133. XOR of bytes stays within 0–255, so Convert.ToByte cannot overflow.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);

            // Final layout is two fixed bytes, command, parameter, three zero bytes and the
            // checksum, eight bytes in all.
            dados = new byte[8] { h, i, j, k, l, m, n, s };
           
        }

        // Same parameter rule as ARM: second field "1" gives 0, "2" gives 1, anything else 0.
        if (sub_dados[0] == "DSM")
        {            
            byte p_ = 0;

            if (sub_dados[1] == "1")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 1;
            }

            byte h = 179;
            byte i = 54;
            // Only the command byte differs from ARM, so for second field "1" the checksum becomes
            // 133 ^ 2 = 135 instead of 132.
            byte j = 2;
            byte k = p_;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);            
            dados = new byte[8] { h, i, j, k, l, m, n, s };
            
        }

        // Needs three fields: a dot-separated list of index:value pairs, then an option letter.
        // The pairs are read only when the option is exactly "A"; any other option sends all three
        // bitmap bytes as zero.
        if (sub_dados[0] == "ANLR")
        {          
            // Slot 0 is never sent; slots 1–24 become three bytes. A pair whose index is above 24
            // or negative throws IndexOutOfRangeException.
            int[] datahex = new int[25];

            String opcao = sub_dados[2];
            // For example the field "1:1.3:1.9:1" splits into "1:1", "3:1" and "9:1"; an empty
            // field gives one empty string, which then fails in the index lookup below.
            String[] sub_símbolos = sub_dados[1].Split(new[] { "." }, StringSplitOptions.None);

            if (opcao == "A")
            {                
                for (int indice = 0; indice <= sub_símbolos.Count() - 1; indice++)
                {
                    String[] sub_símbolo = sub_símbolos[indice].Split(new[] { ":" }, StringSplitOptions.None);
                    // The text before the colon is the slot and the text after it the bit. A
                    // repeated slot keeps the last value seen. A missing colon throws
                    // IndexOutOfRangeException, and non-integer text throws FormatException.
                    // Values other than 0 or 1 are stored here but make BinToHex throw.
                    datahex[Convert.ToInt32(sub_símbolo[0])] = Int32.Parse(sub_símbolo[1]);
                }
            }

            byte h = 179;
            byte i = 54;
            byte j = 5;
            // Arguments run from the highest slot to the lowest, so slot 1 is the low bit and slot
            // 8 the high bit. With slots 1 and 3 set the text is "00000101" and k = 5; slot 9
            // alone gives l = 1, and slot 24 alone gives m = 128.
            byte k = this.BinToHex(datahex[8], datahex[7], datahex[6], datahex[5], datahex[4], datahex[3], datahex[2], datahex[1]);
            byte l = this.BinToHex(datahex[16], datahex[15], datahex[14], datahex[13], datahex[12], datahex[11], datahex[10], datahex[9]);
            byte m = this.BinToHex(datahex[24], datahex[23], datahex[22], datahex[21], datahex[20], datahex[19], datahex[18], datahex[17]);
            // Only three bitmap bytes fit this frame, so n stays zero.
            byte n = 0;

            // With no slots set the checksum is 179 ^ 54 ^ 5 = 128; each set bit then flips the
            // matching bit of that value.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);            
            dados = new byte[8] { h, i, j, k, l, m, n, s };
           
        }

        // Needs three fields: output number, then action letter. Outputs "1"–"4" go into k
        // unchanged; any other text gives 0.
        if (sub_dados[0] == "PGM")
        {
            byte p_ = 0;

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            // Action "A" makes the command byte 3 and "D" makes it 4; any other letter leaves j at
            // 0.
            byte p__ = 0;

            if (sub_dados[2] == "A")
            {
                p__ = 3;
            }

            if (sub_dados[2] == "D")
            {
                p__ = 4;
            }

            byte h = 179;
            byte i = 54;
            byte j = p__;
            byte k = p_;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            // Worked for "PGM,2,A": 179 ^ 54 = 133, ^ 3 = 134, ^ 2 = 132.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);
            dados = new byte[8] { h, i, j, k, l, m, n, s };
           
        }

        // Both keywords build the same clock frame from the local time at the moment of the call;
        // other fields are not read, so "TIME" with no comma is enough.
        if (sub_dados[0] == "TIME" || sub_dados[0] == "TELA")
        {
            byte h = 179;
            // The second and third bytes differ from the eight-byte frames, so this frame is told
            // apart from them by its first three bytes.
            byte i = 202;
            byte j = 219;
            // Each clock field is stored as two decimal digits in one byte by Dec_Byte_, e.g.
            // second 45 becomes 0x45 = 69. Order is second, minute, hour, day, month, two-digit
            // year.
            byte k = this.Dec_Byte_(DateTime.Now.Second);
            byte l = this.Dec_Byte_(DateTime.Now.Minute);
            byte m = this.Dec_Byte_(DateTime.Now.Hour);
            byte n = this.Dec_Byte_(DateTime.Now.Day);
            byte o = this.Dec_Byte_(DateTime.Now.Month);
            // Characters 2 and 3 of the year text are the last two digits of a four-digit year, so
            // the value passed on stays within 0–99, the range Dec_Byte_ encodes.
            byte p = this.Dec_Byte_(Convert.ToInt32(DateTime.Now.Year.ToString().Substring(2, 2)));
            byte q = 0;            
            
            // All the q terms are zero and leave the XOR unchanged, so the checksum equals h ^ i ^
            // j ^ k ^ l ^ m ^ n ^ o ^ p.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ o ^ p ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ 0);
            // Twenty-eight bytes: three fixed, six clock bytes, eighteen zero bytes and the
            // checksum last.
            dados = new byte[28] { h, i, j, k, l, m, n, o, p, q, q, q, q, q, q, q, q, q, q, q, q, q, q, q, q, q, q, s };
           
        }

        // Every path returns a new array; length 0 means no keyword matched.
        return dados;

    }

    /// <summary>
    /// Builds frames for a wider keyword set than processa_2_x. The plain commands use the same
    /// eight-byte layout; the four keywords ending in _SENHA build a ten-byte layout that carries a
    /// password from the fourth field.
    /// </summary>
    public byte[] processa_3_x(String dados_)
    {

        byte[] dados = new byte[0];
        String[] sub_dados = dados_.Split(',');

        // Unlike processa_2_x, where TELA gives the clock frame, here it gives a plain eight-byte
        // frame with command byte 24 and no parameters; checksum 133 ^ 24 = 157.
        if (sub_dados[0] == "TELA")
        {
            byte h = 179;
            byte i = 54;
            byte j = 24;
            byte k = 0;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);            
            dados = new byte[8] { h, i, j, k, l, m, n, s };
           
        }

        // Same clock frame as in processa_2_x, field for field.
        if (sub_dados[0] == "TIME")
        {
            byte h = 179;
            byte i = 202;
            byte j = 219;
            byte k = this.Dec_Byte_(DateTime.Now.Second);
            byte l = this.Dec_Byte_(DateTime.Now.Minute);
            byte m = this.Dec_Byte_(DateTime.Now.Hour);
            byte n = this.Dec_Byte_(DateTime.Now.Day);
            byte o = this.Dec_Byte_(DateTime.Now.Month);
            byte p = this.Dec_Byte_(Convert.ToInt32(DateTime.Now.Year.ToString().Substring(2, 2)));
            byte q = 0;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ o ^ p ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ q ^ 0);
            dados = new byte[28] { h, i, j, k, l, m, n, o, p, q, q, q, q, q, q, q, q, q, q, q, q, q, q, q, q, q, q, s };
           
        }

        if (sub_dados[0] == "ARM")
        {
            // Second field "0"–"4" is sent as the same number, and "63" is sent as 99. Unknown
            // text gives 0, the same as "0".
            byte p_ = 0;

            if (sub_dados[1] == "0")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            if (sub_dados[1] == "63")
            {
                p_ = 99;
            }

            byte h = 179;
            byte i = 54;
            byte j = 1;
            byte k = p_;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            // Worked with "63": 179 ^ 54 ^ 1 = 132, and 132 ^ 99 = 231, so the frame ends in 231.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);            
            dados = new byte[8] { h, i, j, k, l, m, n, s };
            
        }

        if (sub_dados[0] == "DSM")
        {
            // Same mapping as ARM above, including "63" to 99; only the command byte (2) differs.
            byte p_ = 0;

            if (sub_dados[1] == "0")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            if (sub_dados[1] == "63")
            {
                p_ = 99;
            }
                        
            byte h = 179;
            byte i = 54;
            byte j = 2;
            byte k = p_;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);           
            dados = new byte[8] { h, i, j, k, l, m, n, s };
            
        }

        // Same rules as the PGM block in processa_2_x: outputs "1"–"4", action "A" gives command 3
        // and "D" gives 4.
        if (sub_dados[0] == "PGM")
        {
            byte p_ = 0;

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            byte p__ = 0;

            if (sub_dados[2] == "A")
            {
                p__ = 3;
            }

            if (sub_dados[2] == "D")
            {
                p__ = 4;
            }

            byte h = 179;
            byte i = 54;
            byte j = p__;
            byte k = p_;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);
            dados = new byte[8] { h, i, j, k, l, m, n, s };
            
        }

        if (sub_dados[0] == "ANLR")
        {
            // 65 slots: indices 1–32 feed four bytes. Indices 33–64 are accepted without error but
            // are not sent, and index 65 or above throws.
            int[] datahex = new int[65];

            String opcao = sub_dados[2];
            String[] sub_símbolos = sub_dados[1].Split(new[] { "." }, StringSplitOptions.None);

            // As in processa_2_x, pairs are read only for option "A", and the option is the third
            // field, so that field must exist even when no bits are set.
            if (opcao == "A")
            {
                for (int indice = 0; indice <= sub_símbolos.Count() - 1; indice++)
                {
                    String[] sub_símbolo = sub_símbolos[indice].Split(new[] { ":" }, StringSplitOptions.None);
                    datahex[Convert.ToInt32(sub_símbolo[0])] = Int32.Parse(sub_símbolo[1]);
                }
            }

            byte h = 179;
            byte i = 54;
            byte j = 5;
            // Highest slot first again: slot 1 is the low bit of k, and slot 8 its high bit.
            byte k = this.BinToHex(datahex[8], datahex[7], datahex[6], datahex[5], datahex[4], datahex[3], datahex[2], datahex[1]);
            byte l = this.BinToHex(datahex[16], datahex[15], datahex[14], datahex[13], datahex[12], datahex[11], datahex[10], datahex[9]);
            byte m = this.BinToHex(datahex[24], datahex[23], datahex[22], datahex[21], datahex[20], datahex[19], datahex[18], datahex[17]);
            // This fourth bitmap byte carries slots 25–32, slot 32 in the high bit, where
            // processa_2_x leaves n at zero.
            byte n = this.BinToHex(datahex[32], datahex[31], datahex[30], datahex[29], datahex[28], datahex[27], datahex[26], datahex[25]);

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);            
            dados = new byte[8] { h, i, j, k, l, m, n, s };
            
        }

        // Comandos com senha
        if (sub_dados[0] == "ARM_SENHA")
        {
            // Second field "0"–"16" or "99" is sent as the same value in r; any other text gives
            // 0. The third field is not read, but it must exist because the password is taken from
            // the fourth.
            byte p_ = 0;

            if (sub_dados[1] == "0")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            if (sub_dados[1] == "5")
            {
                p_ = 5;
            }

            if (sub_dados[1] == "6")
            {
                p_ = 6;
            }

            if (sub_dados[1] == "7")
            {
                p_ = 7;
            }

            if (sub_dados[1] == "8")
            {
                p_ = 8;
            }

            if (sub_dados[1] == "9")
            {
                p_ = 9;
            }

            if (sub_dados[1] == "10")
            {
                p_ = 10;
            }

            if (sub_dados[1] == "11")
            {
                p_ = 11;
            }

            if (sub_dados[1] == "12")
            {
                p_ = 12;
            }

            if (sub_dados[1] == "13")
            {
                p_ = 13;
            }

            if (sub_dados[1] == "14")
            {
                p_ = 14;
            }

            if (sub_dados[1] == "15")
            {
                p_ = 15;
            }

            if (sub_dados[1] == "16")
            {
                p_ = 16;
            }

            if (sub_dados[1] == "99")
            {
                p_ = 99;
            }

            // Password frames use 55 as the second byte where the plain frames use 54, a fixed 7
            // in j, and a sub-command in k: 193 here and in DSM_SENHA, 195 for ANLR_SENHA, 199 for
            // PGM_SENHA.
            byte h = 179;
            byte i = 55;
            byte j = 7;
            byte k = 193;
            byte l = 0;
            byte m = 0;
            byte n = 0;


            // Fourth field is the password, read two digits at a time into packed decimal. Four
            // digits fill l and m and set n to 255; six fill all three. Example "1234" gives l =
            // 0x12 = 18, m = 0x34 = 52, n = 255. Any other length leaves all three at 0, and
            // non-digit text throws FormatException.
            if (sub_dados[3].Length == 4)
            { 
                l = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                m = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                n = 255;
            }
            else if (sub_dados[3].Length == 6)
            { 
                l = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                m = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(4, 2)));
            }


            // q = 1 is the only byte that tells this frame apart from DSM_SENHA, which builds the
            // same layout with q = 0.
            byte q = 1;
            byte r = p_;
            


            // Worked for "ARM_SENHA,1,x,1234": 179 ^ 55 = 132, ^ 7 = 131, ^ 193 = 66, ^ 18 = 80, ^
            // 52 = 100, ^ 255 = 155, ^ 1 = 154, ^ 1 = 155.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ q ^ r ^ 0);         
            // Ten bytes: four fixed, three password bytes, flag q, value r, checksum.
            dados = new byte[10] { h, i, j, k, l, m, n, q, r, s };
            
        }

        if (sub_dados[0] == "DSM_SENHA")
        {
            // Same 0–16 and 99 mapping as ARM_SENHA; unknown text sends 0.
            byte p_ = 0;

            if (sub_dados[1] == "0")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            if (sub_dados[1] == "5")
            {
                p_ = 5;
            }

            if (sub_dados[1] == "6")
            {
                p_ = 6;
            }

            if (sub_dados[1] == "7")
            {
                p_ = 7;
            }

            if (sub_dados[1] == "8")
            {
                p_ = 8;
            }

            if (sub_dados[1] == "9")
            {
                p_ = 9;
            }

            if (sub_dados[1] == "10")
            {
                p_ = 10;
            }

            if (sub_dados[1] == "11")
            {
                p_ = 11;
            }

            if (sub_dados[1] == "12")
            {
                p_ = 12;
            }

            if (sub_dados[1] == "13")
            {
                p_ = 13;
            }

            if (sub_dados[1] == "14")
            {
                p_ = 14;
            }

            if (sub_dados[1] == "15")
            {
                p_ = 15;
            }

            if (sub_dados[1] == "16")
            {
                p_ = 16;
            }

            if (sub_dados[1] == "99")
            {
                p_ = 99;
            }

            byte h = 179;
            byte i = 55;
            byte j = 7;
            byte k = 193;
            byte l = 0;
            byte m = 0;
            byte n = 0;


            if (sub_dados[3].Length == 4)
            {
                l = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                m = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                n = 255;
            }
            else if (sub_dados[3].Length == 6)
            {
                l = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                m = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(4, 2)));
            }


            // q = 0 here, against 1 in ARM_SENHA; all other bytes follow the same rules.
            byte q = 0;            
            byte r = p_;
           


            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ q ^ r ^ 0);
            dados = new byte[10] { h, i, j, k, l, m, n, q, r, s };
            
        }

        // Reads the second field as an integer and the fourth as the password; the third is not
        // read but must exist. An empty or non-numeric second field throws FormatException.
        if (sub_dados[0] == "ANLR_SENHA")
        {          
            byte h = 179;
            byte i = 55;
            byte j = 7;
            byte k = 195;
            byte l = 0;
            byte m = 0;
            byte n = 0;


            if (sub_dados[3].Length == 4)
            {
                l = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                m = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                n = 255;
            }
            else if (sub_dados[3].Length == 6)
            {
                l = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                m = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(4, 2)));
            }

            // Decimal_ turns the number into a single byte without digit packing (10 gives 10, not
            // 16); numbers outside 0–99 give 0. r stays zero in this frame.
            byte q = this.Decimal_(Int32.Parse(sub_dados[1]));
            byte r = 0;
            
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ q ^ r ^ 0);
            dados = new byte[10] { h, i, j, k, l, m, n, q, r, s };
            
        }

        // Action "A" sets q to 1. "D" or any other text leaves q at 0, so an unrecognised action
        // builds the same frame as "D".
        if (sub_dados[0] == "PGM_SENHA")
        {
            byte p_ = 0;

            if (sub_dados[2] == "A")
            {
                p_ = 1;
            }
            else if (sub_dados[2] == "D")
            {
                p_ = 0;
            }

            byte h = 179;
            byte i = 55;
            byte j = 7;
            byte k = 199;
            byte l = 0;
            byte m = 0;
            byte n = 0;


            if (sub_dados[3].Length == 4)
            {
                l = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                m = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                n = 255;
            }
            else if (sub_dados[3].Length == 6)
            {
                l = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                m = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(4, 2)));
            }

            byte q = p_;
            // The output number goes through Decimal_, so "12" sends 12; anything outside 0–99
            // sends 0.
            byte r = this.Decimal_(Int32.Parse(sub_dados[1]));
            
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ q ^ r ^ 0);
            dados = new byte[10] { h, i, j, k, l, m, n, q, r, s };
            
        }

        return dados;

    }

    /// <summary>
    /// Builds frames that start with 123. In every frame of this method the second byte equals the
    /// array length (8 for LOGAR, 5 for TELA and STATUS, 6 for ARM, DSM and PGM, 18 for ANLR, 11
    /// for TIME and ANLR_SENHA, 12 for the other password commands), so a change to a frame's size
    /// means changing that byte too.
    /// </summary>
    public byte[] processa_5_x(String dados_)
    {
               
        byte[] dados = new byte[0];
        String[] sub_dados = dados_.Split(',');

        // Reads no field but the keyword, so "LOGAR" alone is enough.
        if (sub_dados[0] == "LOGAR")
        {
            byte h = 123;
            byte i = 8;
            byte j = 8;
            byte k = 67;
            byte l = 255;
            byte n = 255;
            // l, n and m are declared out of order, but all three are 255, so their order in the
            // array makes no difference.
            byte m = 255;

            // 8 ^ 8 cancels, and three 255s XOR to 255, so the checksum is 123 ^ 67 ^ 255 = 56 ^
            // 255 = 199.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);
            dados = new byte[8] { h, i, j, k, l, m, n, s };            
        }

        if (sub_dados[0] == "TELA")
        {
            byte h = 123;
            byte i = 5;
            byte j = 8;
            byte k = 77;

            // Four-byte body plus checksum: 123 ^ 5 = 126, ^ 8 = 118, ^ 77 = 59.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ 0);
            dados = new byte[5] { h, i, j, k, s };            
        }

        // Same five-byte shape as TELA with a different pair of j and k bytes.
        if (sub_dados[0] == "STATUS")
        {
            byte h = 123;
            byte i = 5;
            byte j = 7;
            byte k = 147;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ 0);
            dados = new byte[5] { h, i, j, k, s };           
        }

        // Needs three fields. The second, "0"–"16" or "99", becomes l with the same value; other
        // text gives 0.
        if (sub_dados[0] == "ARM")
        {
            byte p_ = 0;

            if (sub_dados[1] == "0")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            if (sub_dados[1] == "5")
            {
                p_ = 5;
            }

            if (sub_dados[1] == "6")
            {
                p_ = 6;
            }

            if (sub_dados[1] == "7")
            {
                p_ = 7;
            }

            if (sub_dados[1] == "8")
            {
                p_ = 8;
            }

            if (sub_dados[1] == "9")
            {
                p_ = 9;
            }

            if (sub_dados[1] == "10")
            {
                p_ = 10;
            }

            if (sub_dados[1] == "11")
            {
                p_ = 11;
            }

            if (sub_dados[1] == "12")
            {
                p_ = 12;
            }

            if (sub_dados[1] == "13")
            {
                p_ = 13;
            }

            if (sub_dados[1] == "14")
            {
                p_ = 14;
            }

            if (sub_dados[1] == "15")
            {
                p_ = 15;
            }

            if (sub_dados[1] == "16")
            {
                p_ = 16;
            }

            if (sub_dados[1] == "99")
            {
                p_ = 99;
            }


            // Third field picks k: "NRM" and "FORCE" both give 78, "STAY" 83, "AWAY" 84; any other
            // text leaves 0.
            byte p__ = 0;

            if (sub_dados[2] == "NRM")
            {
                p__ = 78;
            }

            if (sub_dados[2] == "FORCE")
            {
                p__ = 78;
            }

            if (sub_dados[2] == "STAY")
            {
                p__ = 83;
            }

            if (sub_dados[2] == "AWAY")
            {
                p__ = 84;
            }

            byte h = 123;
            byte i = 6;
            byte j = 8;
            byte k = p__;
            byte l = p_;

            // Worked for "ARM,1,STAY": 123 ^ 6 = 125, ^ 8 = 117, ^ 83 = 38, ^ 1 = 39.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ 0);
            dados = new byte[6] { h, i, j, k, l, s };
            
        }

        // Needs only two fields: k is fixed at 79 and the second field goes into l with the same
        // 0–16 and 99 mapping as ARM.
        if (sub_dados[0] == "DSM")
        {
            byte p_ = 0;

            if (sub_dados[1] == "0")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            if (sub_dados[1] == "5")
            {
                p_ = 5;
            }

            if (sub_dados[1] == "6")
            {
                p_ = 6;
            }

            if (sub_dados[1] == "7")
            {
                p_ = 7;
            }

            if (sub_dados[1] == "8")
            {
                p_ = 8;
            }

            if (sub_dados[1] == "9")
            {
                p_ = 9;
            }

            if (sub_dados[1] == "10")
            {
                p_ = 10;
            }

            if (sub_dados[1] == "11")
            {
                p_ = 11;
            }

            if (sub_dados[1] == "12")
            {
                p_ = 12;
            }

            if (sub_dados[1] == "13")
            {
                p_ = 13;
            }

            if (sub_dados[1] == "14")
            {
                p_ = 14;
            }

            if (sub_dados[1] == "15")
            {
                p_ = 15;
            }

            if (sub_dados[1] == "16")
            {
                p_ = 16;
            }

            if (sub_dados[1] == "99")
            {
                p_ = 99;
            }


            byte h = 123;
            byte i = 6;
            byte j = 7;
            byte k = 79;
            byte l = p_;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ 0);
            dados = new byte[6] { h, i, j, k, l, s };            
        }

        // Outputs "1"–"16" go into l as the same number, "0" and unknown text give 0. The third
        // field must exist: "A" gives k = 80, "D" gives 81, anything else 0.
        if (sub_dados[0] == "PGM")
        {
            byte p_ = 0;

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            if (sub_dados[1] == "5")
            {
                p_ = 5;
            }

            if (sub_dados[1] == "6")
            {
                p_ = 6;
            }

            if (sub_dados[1] == "7")
            {
                p_ = 7;
            }

            if (sub_dados[1] == "8")
            {
                p_ = 8;
            }

            if (sub_dados[1] == "9")
            {
                p_ = 9;
            }

            if (sub_dados[1] == "10")
            {
                p_ = 10;
            }

            if (sub_dados[1] == "11")
            {
                p_ = 11;
            }

            if (sub_dados[1] == "12")
            {
                p_ = 12;
            }

            if (sub_dados[1] == "13")
            {
                p_ = 13;
            }

            if (sub_dados[1] == "14")
            {
                p_ = 14;
            }

            if (sub_dados[1] == "15")
            {
                p_ = 15;
            }

            if (sub_dados[1] == "16")
            {
                p_ = 16;
            }

            byte p__ = 0;

            if (sub_dados[2] == "A")
            {
                p__ = 80;
            }

            if (sub_dados[2] == "D")
            {
                p__ = 81;
            }
            

            byte h = 123;
            byte i = 6;
            byte j = 8;
            byte k = p__;
            byte l = p_;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ 0);
            dados = new byte[6] { h, i, j, k, l, s };
            
        }

        if (sub_dados[0] == "ANLR")
        {
            // 129 slots: indices 1–104 feed thirteen bytes. 105–128 are accepted but not sent, and
            // 129 or above throws.
            int[] datahex = new int[129];

            String opcao = sub_dados[2];
            String[] sub_símbolos = sub_dados[1].Split(new[] { "." }, StringSplitOptions.None);

            // Bits are loaded only for option "A"; otherwise all thirteen bitmap bytes are zero.
            if (opcao == "A")
            {
                for (int indice = 0; indice <= sub_símbolos.Count() - 1; indice++)
                {
                    String[] sub_símbolo = sub_símbolos[indice].Split(new[] { ":" }, StringSplitOptions.None);
                    datahex[Convert.ToInt32(sub_símbolo[0])] = Int32.Parse(sub_símbolo[1]);
                }
            }

            byte h = 123;
            byte i = 18;
            byte j = 9;
            byte k = 82;
            // Argument order is reversed from the other ANLR blocks: slot 1 is the high bit and
            // slot 8 the low bit. Slots 1 and 3 set give "10100000" = 160, where processa_2_x
            // would give 5.
            byte l = this.BinToHex(datahex[1], datahex[2], datahex[3], datahex[4], datahex[5], datahex[6], datahex[7], datahex[8]);
            byte m = this.BinToHex(datahex[9], datahex[10], datahex[11], datahex[12], datahex[13], datahex[14], datahex[15], datahex[16]);
            byte n = this.BinToHex(datahex[17], datahex[18], datahex[19], datahex[20], datahex[21], datahex[22], datahex[23], datahex[24]);
            byte o = this.BinToHex(datahex[25], datahex[26], datahex[27], datahex[28], datahex[29], datahex[30], datahex[31], datahex[32]);
            byte p = this.BinToHex(datahex[33], datahex[34], datahex[35], datahex[36], datahex[37], datahex[38], datahex[39], datahex[40]);
            byte q = this.BinToHex(datahex[41], datahex[42], datahex[43], datahex[44], datahex[45], datahex[46], datahex[47], datahex[48]);
            byte r = this.BinToHex(datahex[49], datahex[50], datahex[51], datahex[52], datahex[53], datahex[54], datahex[55], datahex[56]);
            // In this block s holds a bitmap byte (slots 57–64) and the checksum is aa.
            byte s = this.BinToHex(datahex[57], datahex[58], datahex[59], datahex[60], datahex[61], datahex[62], datahex[63], datahex[64]);
            byte v = this.BinToHex(datahex[65], datahex[66], datahex[67], datahex[68], datahex[69], datahex[70], datahex[71], datahex[72]);
            byte u = this.BinToHex(datahex[73], datahex[74], datahex[75], datahex[76], datahex[77], datahex[78], datahex[79], datahex[80]);
            byte x = this.BinToHex(datahex[81], datahex[82], datahex[83], datahex[84], datahex[85], datahex[86], datahex[87], datahex[88]);
            byte w = this.BinToHex(datahex[89], datahex[90], datahex[91], datahex[92], datahex[93], datahex[94], datahex[95], datahex[96]);
            byte z = this.BinToHex(datahex[97], datahex[98], datahex[99], datahex[100], datahex[101], datahex[102], datahex[103], datahex[104]);

            // Checksum over all seventeen bytes before it.
            byte aa = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ o ^ p ^ q ^ r ^ s ^ v ^ u ^ x ^ w ^ z ^ 0);
            // Eighteen bytes: four fixed, thirteen bitmap bytes in slot order, checksum last. The
            // variables v, u, x, w are placed exactly as declared, so slot 65–72 comes before
            // 73–80.
            dados = new byte[18] { h, i, j, k, l, m, n, o, p, q, r, s, v, u, x, w, z, aa };
           
        }

        // Clock order here is hour, minute, second, day, month, year, the reverse for the time
        // part of the 28-byte frame in processa_2_x and processa_3_x; values are packed by
        // Dec_Byte_ in the same way.
        if (sub_dados[0] == "TIME")
        {
            byte h = 123;
            byte i = 11;
            byte j = 9;
            byte k = 85;
            byte l = this.Dec_Byte_(DateTime.Now.Hour);
            byte m = this.Dec_Byte_(DateTime.Now.Minute);
            byte n = this.Dec_Byte_(DateTime.Now.Second);
            byte o = this.Dec_Byte_(DateTime.Now.Day);
            byte p = this.Dec_Byte_(DateTime.Now.Month);
            byte q = this.Dec_Byte_(Convert.ToInt32(DateTime.Now.Year.ToString().Substring(2, 2)));

            // The checksum is named r in this block and sits at index 10 of the eleven bytes.
            byte r = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ o ^ p ^ q ^ 0);
            dados = new byte[11] { h, i, j, k, l, m, n, o, p, q, r };
            
        }

        // Comandos com senha
        if (sub_dados[0] == "ARM_SENHA")
        {
            byte p_ = 0;

            if (sub_dados[1] == "0")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            if (sub_dados[1] == "5")
            {
                p_ = 5;
            }

            if (sub_dados[1] == "6")
            {
                p_ = 6;
            }

            if (sub_dados[1] == "7")
            {
                p_ = 7;
            }

            if (sub_dados[1] == "8")
            {
                p_ = 8;
            }

            if (sub_dados[1] == "9")
            {
                p_ = 9;
            }

            if (sub_dados[1] == "10")
            {
                p_ = 10;
            }

            if (sub_dados[1] == "11")
            {
                p_ = 11;
            }

            if (sub_dados[1] == "12")
            {
                p_ = 12;
            }

            if (sub_dados[1] == "13")
            {
                p_ = 13;
            }

            if (sub_dados[1] == "14")
            {
                p_ = 14;
            }

            if (sub_dados[1] == "15")
            {
                p_ = 15;
            }

            if (sub_dados[1] == "16")
            {
                p_ = 16;
            }

            if (sub_dados[1] == "99")
            {
                p_ = 99;
            }

            // Password frames here start 123, 12, then three more fixed bytes, 55, 7 and 193,
            // which are the second to fourth bytes of the processa_3_x password frame.
            byte h = 123;
            byte i = 12;
            byte j = 1;
            byte k = 55;
            byte l = 7;
            byte m = 193;
            byte n = 0;
            byte o = 0;
            byte p = 0;


            // Same password rule as in processa_3_x, shifted into n, o and p: "1234" gives 18, 52,
            // 255, and "123456" gives 18, 52, 86.
            if (sub_dados[3].Length == 4)
            {
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                o = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                p = 255;
            }
            else if (sub_dados[3].Length == 6)
            {
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                o = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                p = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(4, 2)));
            }


            // Flag 1 here and 0 in DSM_SENHA; this is the only byte that differs between the two
            // frames for the same input.
            byte q = 1;
            byte r = p_;
            

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ o ^ p ^ q ^ r ^ 0);            
            // Twelve bytes: six fixed, three password, flag q, value r, checksum.
            dados = new byte[12] { h, i, j, k, l, m, n, o, p, q, r, s };
            
        }

        if (sub_dados[0] == "DSM_SENHA")
        {
            // Same 0–16 and 99 mapping as ARM_SENHA.
            byte p_ = 0;

            if (sub_dados[1] == "0")
            {
                p_ = 0;
            }

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            if (sub_dados[1] == "3")
            {
                p_ = 3;
            }

            if (sub_dados[1] == "4")
            {
                p_ = 4;
            }

            if (sub_dados[1] == "5")
            {
                p_ = 5;
            }

            if (sub_dados[1] == "6")
            {
                p_ = 6;
            }

            if (sub_dados[1] == "7")
            {
                p_ = 7;
            }

            if (sub_dados[1] == "8")
            {
                p_ = 8;
            }

            if (sub_dados[1] == "9")
            {
                p_ = 9;
            }

            if (sub_dados[1] == "10")
            {
                p_ = 10;
            }

            if (sub_dados[1] == "11")
            {
                p_ = 11;
            }

            if (sub_dados[1] == "12")
            {
                p_ = 12;
            }

            if (sub_dados[1] == "13")
            {
                p_ = 13;
            }

            if (sub_dados[1] == "14")
            {
                p_ = 14;
            }

            if (sub_dados[1] == "15")
            {
                p_ = 15;
            }

            if (sub_dados[1] == "16")
            {
                p_ = 16;
            }

            if (sub_dados[1] == "99")
            {
                p_ = 99;
            }

            byte h = 123;
            byte i = 12;
            byte j = 1;
            byte k = 55;
            byte l = 7;
            byte m = 193;
            byte n = 0;
            byte o = 0;
            byte p = 0;


            if (sub_dados[3].Length == 4)
            {
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                o = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                p = 255;
            }
            else if (sub_dados[3].Length == 6)
            {
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                o = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                p = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(4, 2)));
            }


            byte q = 0;
            byte r = p_;
            

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ o ^ p ^ q ^ r ^ 0);
            dados = new byte[12] { h, i, j, k, l, m, n, o, p, q, r, s };
            
        }

        // Eleven bytes rather than twelve: there is no r, and the second byte is 11 to match.
        if (sub_dados[0] == "ANLR_SENHA")
        {
            byte h = 123;
            byte i = 11;
            byte j = 1;
            byte k = 55;
            byte l = 7;
            byte m = 195;
            byte n = 0;
            byte o = 0;
            byte p = 0;


            if (sub_dados[3].Length == 4)
            {
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                o = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                p = 255;
            }
            else if (sub_dados[3].Length == 6)
            {
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                o = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                p = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(4, 2)));
            }

            // Second field through Decimal_, so values outside 0–99 become 0 and non-numeric text
            // throws.
            byte q = this.Decimal_(Int32.Parse(sub_dados[1]));            
           
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ o ^ p ^ q ^ 0);
            dados = new byte[11] { h, i, j, k, l, m, n, o, p, q, s };
        }

        // "A" gives q = 1; "D" and unknown text give 0. The output number goes into r through
        // Decimal_.
        if (sub_dados[0] == "PGM_SENHA")
        {
            byte p_ = 0;

            if (sub_dados[2] == "A")
            {
                p_ = 1;
            }
            else if (sub_dados[2] == "D")
            {
                p_ = 0;
            }


            byte h = 123;
            byte i = 12;
            byte j = 1;
            byte k = 55;
            byte l = 7;
            byte m = 199;
            byte n = 0;
            byte o = 0;
            byte p = 0;

            if (sub_dados[3].Length == 4)
            {
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                o = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                p = 255;
            }
            else if (sub_dados[3].Length == 6)
            {
                n = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(0, 2)));
                o = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(2, 2)));
                p = this.Dec_Byte_(Int32.Parse(sub_dados[3].Substring(4, 2)));
            }


            byte q = p_;
            byte r = this.Decimal_(Int32.Parse(sub_dados[1]));
            
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ o ^ p ^ q ^ r ^ 0);
            dados = new byte[12] { h, i, j, k, l, m, n, o, p, q, r, s };
      
        }

        return dados ;

    }

    /// <summary>
    /// Builds single-byte commands with no checksum: each keyword maps to one fixed byte. Fields
    /// beyond the first are read only by PGM.
    /// </summary>
    public byte[] processa_m300(String dados_)
    {

        byte[] dados = new byte[0];
        String[] sub_dados = dados_.Split(',');

        if (sub_dados[0] == "DOWNLOAD")
        {
            byte h = 68;
            dados = new byte[1] { h };
        }

        if (sub_dados[0] == "CANCELA")
        {
            byte h = 72;
            dados = new byte[1] { h };
        }

        if (sub_dados[0] == "PGM")
        {
            byte p_ = 0;

            // For output "1" either "A" or "D" gives 79, and for "2" either gives 143. Any other
            // output or action leaves 0.
            if (sub_dados[1] == "1")
            {
                if (sub_dados[2] == "A")
                {
                    p_ = 79;
                }

                if (sub_dados[2] == "D")
                {
                    p_ = 79;
                }
            }
            else if (sub_dados[1] == "2")
            {
                if (sub_dados[2] == "A")
                {
                    p_ = 143;
                }

                if (sub_dados[2] == "D")
                {
                    p_ = 143;
                }
            }

            // PGM always returns one byte, 0 when nothing matched, so here an empty array means
            // only that the keyword itself was unknown.
            dados = new byte[1] { p_ };
        }

        if (sub_dados[0] == "RESET")
        {
            byte h = 75;
            dados = new byte[1] { h };
        }
        
        if (sub_dados[0] == "IMEI")
        {
            byte h = 66;
            dados = new byte[1] { h };
        }

        if (sub_dados[0] == "TELA")
        {
            byte h = 65;
            dados = new byte[1] { h };
        }


        return dados;

    }

    /// <summary>
    /// Builds eight-byte frames with the same layout and checksum as processa_2_x. Only the keyword
    /// is read; no further fields are needed.
    /// </summary>
    public byte[] processa_m300_eth(String dados_)
    {

        byte[] dados = new byte[0];
        String[] sub_dados = dados_.Split(',');

        if (sub_dados[0] == "DOWNLOAD")
        {
            byte h = 179;
            byte i = 54;
            byte j = 1;
            byte k = 0;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            // These bytes match the processa_2_x ARM frame for second field "1", so the checksum
            // is the same 132.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);         
            dados = new byte[8] { h, i, j, k, l, m, n, s };

        }

        if (sub_dados[0] == "CANCELA")
        {
            byte h = 179;
            byte i = 54;
            byte j = 2;
            byte k = 0;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);
            dados = new byte[8] { h, i, j, k, l, m, n, s };

        }

        // PGM reads no output or action field here: it always sends command byte 3 with zero
        // parameters.
        if (sub_dados[0] == "PGM")
        {
            byte h = 179;
            byte i = 54;
            byte j = 3;
            byte k = 0;
            byte l = 0;
            byte m = 0;
            byte n = 0;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);
            dados = new byte[8] { h, i, j, k, l, m, n, s };

        }

        if (sub_dados[0] == "TELA")
        {
            byte h = 179;
            byte i = 147;
            byte j = 255;
            byte k = 255;
            byte l = 255;
            byte m = 255;
            byte n = 255;

            // The five 255s XOR to 255, so the checksum is 179 ^ 147 ^ 255 = 32 ^ 255 = 223.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ m ^ n ^ 0);
            dados = new byte[8] { h, i, j, k, l, m, n, s };

        }

        return dados;

    }

    /// <summary>
    /// Builds frames that start with 123 and whose second byte equals the array length, as in
    /// processa_5_x, but with 1 as the third byte throughout.
    /// </summary>
    public byte[] processa_m300_mais(String dados_)
    {

        byte[] dados = new byte[0];
        String[] sub_dados = dados_.Split(',');

        if (sub_dados[0] == "DOWNLOAD")
        {
            byte h = 123;
            byte i = 5;
            byte j = 1;
            byte k = 87;

            // Worked: 123 ^ 5 = 126, ^ 1 = 127, ^ 87 = 40.
            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ 0);
            dados = new byte[5] { h, i, j, k, s };

        }

        // Only outputs "1" and "2" are mapped; other text sends 0. Action "A" gives k = 80 and "D"
        // gives 81, the same codes as the PGM block in processa_5_x.
        if (sub_dados[0] == "PGM")
        {
            byte p_ = 0;

            if (sub_dados[1] == "1")
            {
                p_ = 1;
            }

            if (sub_dados[1] == "2")
            {
                p_ = 2;
            }

            byte p__ = 0;

            if (sub_dados[2] == "A")
            {
                p__ = 80;
            }

            if (sub_dados[2] == "D")
            {
                p__ = 81;
            }

            byte h = 123;
            byte i = 6;
            byte j = 1;          
            byte k = p__;
            byte l = p_;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ l ^ 0);
            dados = new byte[6] { h, i, j, k, l, s };

        }

        // TELA1 and TELA differ only in k, 147 against 86; both are exact matches, so "TELA1"
        // never reaches the TELA block.
        if (sub_dados[0] == "TELA1")
        {
            byte h = 123;
            byte i = 5;
            byte j = 1;
            byte k = 147;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ 0);
            dados = new byte[5] { h, i, j, k, s };

        }

        if (sub_dados[0] == "TELA")
        {
            byte h = 123;
            byte i = 5;
            byte j = 1;
            byte k = 86;

            byte s = Convert.ToByte(h ^ i ^ j ^ k ^ 0);
            dados = new byte[5] { h, i, j, k, s };

        }

        
        return dados;

    }

    /// <summary>
    /// Concatenates the eight arguments as decimal text, first argument leftmost, and parses the
    /// text as base 2, so the first argument becomes the high bit. (0,0,0,0,0,1,0,1) gives
    /// "00000101" = 5. Each argument must be 0 or 1: a 2 makes the text invalid for base 2 and
    /// Convert.ToByte throws FormatException.
    /// </summary>
    byte BinToHex(int bit_7, int bit_6, int bit_5, int bit_4, int bit_3, int bit_2, int bit_1, int bit_0)
    {
        return Convert.ToByte(bit_7.ToString() + bit_6.ToString() + bit_5.ToString() + bit_4.ToString() + bit_3.ToString() + bit_2.ToString() + bit_1.ToString() + bit_0.ToString(), 2);
    }
   
    /// <summary>
    /// Packs a number 0–99 as two decimal digits in one byte, tens in the high four bits and units
    /// in the low four, the same as (n / 10) * 16 + n % 10. Examples: 7 gives 7, 23 gives 0x23 =
    /// 35, 59 gives 0x59 = 89, 99 gives 0x99 = 153. Input outside 0–99, negatives included, returns
    /// 0, the same byte as an input of 0.
    /// </summary>
    byte Dec_Byte_(int dezena)
    {
        byte retorno = 0;
        if (dezena == 0)
        {
            retorno = 0;
        }
        else if (dezena == 1)
        {
            retorno = 1;
        }
        else if (dezena == 2)
        {
            retorno = 2;
        }
        else if (dezena == 3)
        {
            retorno = 3;
        }
        else if (dezena == 4)
        {
            retorno = 4;
        }
        else if (dezena == 5)
        {
            retorno = 5;
        }
        else if (dezena == 6)
        {
            retorno = 6;
        }
        else if (dezena == 7)
        {
            retorno = 7;
        }
        else if (dezena == 8)
        {
            retorno = 8;
        }
        else if (dezena == 9)
        {
            retorno = 9;
        }
        else if (dezena == 10)
        {
            // From 10 on the byte jumps to 16: the tens digit moves into the high four bits, and
            // the values 10–15 of the low four bits are never produced.
            retorno = 16;
        }
        else if (dezena == 11)
        {
            retorno = 17;
        }
        else if (dezena == 12)
        {
            retorno = 18;
        }
        else if (dezena == 13)
        {
            retorno = 19;
        }
        else if (dezena == 14)
        {
            retorno = 20;
        }
        else if (dezena == 15)
        {
            retorno = 21;
        }
        else if (dezena == 16)
        {
            retorno = 22;
        }
        else if (dezena == 17)
        {
            retorno = 23;
        }
        else if (dezena == 18)
        {
            retorno = 24;
        }
        else if (dezena == 19)
        {
            retorno = 25;
        }
        else if (dezena == 20)
        {
            retorno = 32;
        }
        else if (dezena == 21)
        {
            retorno = 33;
        }
        else if (dezena == 22)
        {
            retorno = 34;
        }
        else if (dezena == 23)
        {
            retorno = 35;
        }
        else if (dezena == 24)
        {
            retorno = 36;
        }
        else if (dezena == 25)
        {
            retorno = 37;
        }
        else if (dezena == 26)
        {
            retorno = 38;
        }
        else if (dezena == 27)
        {
            retorno = 39;
        }
        else if (dezena == 28)
        {
            retorno = 40;
        }
        else if (dezena == 29)
        {
            retorno = 41;
        }
        else if (dezena == 30)
        {
            retorno = 48;
        }
        else if (dezena == 31)
        {
            retorno = 49;
        }
        else if (dezena == 32)
        {
            retorno = 50;
        }
        else if (dezena == 33)
        {
            retorno = 51;
        }
        else if (dezena == 34)
        {
            retorno = 52;
        }
        else if (dezena == 35)
        {
            retorno = 53;
        }
        else if (dezena == 36)
        {
            retorno = 54;
        }
        else if (dezena == 37)
        {
            retorno = 55;
        }
        else if (dezena == 38)
        {
            retorno = 56;
        }
        else if (dezena == 39)
        {
            retorno = 57;
        }
        else if (dezena == 40)
        {
            retorno = 64;
        }
        else if (dezena == 41)
        {
            retorno = 65;
        }
        else if (dezena == 42)
        {
            retorno = 66;
        }
        else if (dezena == 43)
        {
            retorno = 67;
        }
        else if (dezena == 44)
        {
            retorno = 68;
        }
        else if (dezena == 45)
        {
            retorno = 69;
        }
        else if (dezena == 46)
        {
            retorno = 70;
        }
        else if (dezena == 47)
        {
            retorno = 71;
        }
        else if (dezena == 48)
        {
            retorno = 72;
        }
        else if (dezena == 49)
        {
            retorno = 73;
        }
        else if (dezena == 50)
        {
            retorno = 80;
        }
        else if (dezena == 51)
        {
            retorno = 81;
        }
        else if (dezena == 52)
        {
            retorno = 82;
        }
        else if (dezena == 53)
        {
            retorno = 83;
        }
        else if (dezena == 54)
        {
            retorno = 84;
        }
        else if (dezena == 55)
        {
            retorno = 85;
        }
        else if (dezena == 56)
        {
            retorno = 86;
        }
        else if (dezena == 57)
        {
            retorno = 87;
        }
        else if (dezena == 58)
        {
            retorno = 88;
        }
        else if (dezena == 59)
        {
            retorno = 89;
        }
        else if (dezena == 60)
        {
            retorno = 96;
        }
        else if (dezena == 61)
        {
            retorno = 97;
        }
        else if (dezena == 62)
        {
            retorno = 98;
        }
        else if (dezena == 63)
        {
            retorno = 99;
        }
        else if (dezena == 64)
        {
            retorno = 100;
        }
        else if (dezena == 65)
        {
            retorno = 101;
        }
        else if (dezena == 66)
        {
            retorno = 102;
        }
        else if (dezena == 67)
        {
            retorno = 103;
        }
        else if (dezena == 68)
        {
            retorno = 104;
        }
        else if (dezena == 69)
        {
            retorno = 105;
        }
        else if (dezena == 70)
        {
            retorno = 112;
        }
        else if (dezena == 71)
        {
            retorno = 113;
        }
        else if (dezena == 72)
        {
            retorno = 114;
        }
        else if (dezena == 73)
        {
            retorno = 115;
        }
        else if (dezena == 74)
        {
            retorno = 116;
        }
        else if (dezena == 75)
        {
            retorno = 117;
        }
        else if (dezena == 76)
        {
            retorno = 118;
        }
        else if (dezena == 77)
        {
            retorno = 119;
        }
        else if (dezena == 78)
        {
            retorno = 120;
        }
        else if (dezena == 79)
        {
            retorno = 121;
        }
        else if (dezena == 80)
        {
            retorno = 128;
        }
        else if (dezena == 81)
        {
            retorno = 129;
        }
        else if (dezena == 82)
        {
            retorno = 130;
        }
        else if (dezena == 83)
        {
            retorno = 131;
        }
        else if (dezena == 84)
        {
            retorno = 132;
        }
        else if (dezena == 85)
        {
            retorno = 133;
        }
        else if (dezena == 86)
        {
            retorno = 134;
        }
        else if (dezena == 87)
        {
            retorno = 135;
        }
        else if (dezena == 88)
        {
            retorno = 136;
        }
        else if (dezena == 89)
        {
            retorno = 137;
        }
        else if (dezena == 90)
        {
            retorno = 144;
        }
        else if (dezena == 91)
        {
            retorno = 145;
        }
        else if (dezena == 92)
        {
            retorno = 146;
        }
        else if (dezena == 93)
        {
            retorno = 147;
        }
        else if (dezena == 94)
        {
            retorno = 148;
        }
        else if (dezena == 95)
        {
            retorno = 149;
        }
        else if (dezena == 96)
        {
            retorno = 150;
        }
        else if (dezena == 97)
        {
            retorno = 151;
        }
        else if (dezena == 98)
        {
            retorno = 152;
        }
        else if (dezena == 99)
        {
            retorno = 153;
        }
        // Reached with 0 when no branch matched, so out-of-range input cannot throw here.
        return retorno;
    }

    /// <summary>
    /// Turns a number into a single byte without the digit packing of Dec_Byte_: 10 gives 10 and 99
    /// gives 99, where Dec_Byte_ would give 16 and 153. Input outside 0–99 returns 0.
    /// </summary>
    byte Decimal_(int dezena)
    {
        byte retorno = 0;
        if (dezena == 0)
        {
            retorno = 0;
        }
        else if (dezena == 1)
        {
            retorno = 1;
        }
        else if (dezena == 2)
        {
            retorno = 2;
        }
        else if (dezena == 3)
        {
            retorno = 3;
        }
        else if (dezena == 4)
        {
            retorno = 4;
        }
        else if (dezena == 5)
        {
            retorno = 5;
        }
        else if (dezena == 6)
        {
            retorno = 6;
        }
        else if (dezena == 7)
        {
            retorno = 7;
        }
        else if (dezena == 8)
        {
            retorno = 8;
        }
        else if (dezena == 9)
        {
            retorno = 9;
        }
        else if (dezena == 10)
        {
            retorno = 10;
        }
        else if (dezena == 11)
        {
            retorno = 11;
        }
        else if (dezena == 12)
        {
            retorno = 12;
        }
        else if (dezena == 13)
        {
            retorno = 13;
        }
        else if (dezena == 14)
        {
            retorno = 14;
        }
        else if (dezena == 15)
        {
            retorno = 15;
        }
        else if (dezena == 16)
        {
            retorno = 16;
        }
        else if (dezena == 17)
        {
            retorno = 17;
        }
        else if (dezena == 18)
        {
            retorno = 18;
        }
        else if (dezena == 19)
        {
            retorno = 19;
        }
        else if (dezena == 20)
        {
            retorno = 20;
        }
        else if (dezena == 21)
        {
            retorno = 21;
        }
        else if (dezena == 22)
        {
            retorno = 22;
        }
        else if (dezena == 23)
        {
            retorno = 23;
        }
        else if (dezena == 24)
        {
            retorno = 24;
        }
        else if (dezena == 25)
        {
            retorno = 25;
        }
        else if (dezena == 26)
        {
            retorno = 26;
        }
        else if (dezena == 27)
        {
            retorno = 27;
        }
        else if (dezena == 28)
        {
            retorno = 1;
        }
        else if (dezena == 29)
        {
            retorno = 29;
        }
        else if (dezena == 30)
        {
            retorno = 30;
        }
        else if (dezena == 31)
        {
            retorno = 31;
        }
        else if (dezena == 32)
        {
            retorno = 32;
        }
        else if (dezena == 33)
        {
            retorno = 33;
        }
        else if (dezena == 34)
        {
            retorno = 34;
        }
        else if (dezena == 35)
        {
            retorno = 35;
        }
        else if (dezena == 36)
        {
            retorno = 36;
        }
        else if (dezena == 37)
        {
            retorno = 37;
        }
        else if (dezena == 38)
        {
            retorno = 38;
        }
        else if (dezena == 39)
        {
            retorno = 39;
        }
        else if (dezena == 40)
        {
            retorno = 40;
        }
        else if (dezena == 41)
        {
            retorno = 41;
        }
        else if (dezena == 42)
        {
            retorno = 42;
        }
        else if (dezena == 43)
        {
            retorno = 43;
        }
        else if (dezena == 44)
        {
            retorno = 2;
        }
        else if (dezena == 45)
        {
            retorno = 45;
        }
        else if (dezena == 46)
        {
            retorno = 46;
        }
        else if (dezena == 47)
        {
            retorno = 47;
        }
        else if (dezena == 48)
        {
            retorno = 48;
        }
        else if (dezena == 49)
        {
            retorno = 49;
        }
        else if (dezena == 50)
        {
            retorno = 50;
        }
        else if (dezena == 51)
        {
            retorno = 51;
        }
        else if (dezena == 52)
        {
            retorno = 52;
        }
        else if (dezena == 53)
        {
            retorno = 53;
        }
        else if (dezena == 54)
        {
            retorno = 54;
        }
        else if (dezena == 55)
        {
            retorno = 55;
        }
        else if (dezena == 56)
        {
            retorno = 56;
        }
        else if (dezena == 57)
        {
            retorno = 57;
        }
        else if (dezena == 58)
        {
            retorno = 58;
        }
        else if (dezena == 59)
        {
            retorno = 59;
        }
        else if (dezena == 60)
        {
            retorno = 3;
        }
        else if (dezena == 61)
        {
            retorno = 61;
        }
        else if (dezena == 62)
        {
            retorno = 62;
        }
        else if (dezena == 63)
        {
            retorno = 63;
        }
        else if (dezena == 64)
        {
            retorno = 64;
        }
        else if (dezena == 65)
        {
            retorno = 65;
        }
        else if (dezena == 66)
        {
            retorno = 66;
        }
        else if (dezena == 67)
        {
            retorno = 67;
        }
        else if (dezena == 68)
        {
            retorno = 68;
        }
        else if (dezena == 69)
        {
            retorno = 69;
        }
        else if (dezena == 70)
        {
            retorno = 70;
        }
        else if (dezena == 71)
        {
            retorno = 71;
        }
        else if (dezena == 72)
        {
            retorno = 72;
        }
        else if (dezena == 73)
        {
            retorno = 73;
        }
        else if (dezena == 74)
        {
            retorno = 74;
        }
        else if (dezena == 75)
        {
            retorno = 75;
        }
        else if (dezena == 76)
        {
            retorno = 4;
        }
        else if (dezena == 77)
        {
            retorno = 77;
        }
        else if (dezena == 78)
        {
            retorno = 78;
        }
        else if (dezena == 79)
        {
            retorno = 79;
        }
        else if (dezena == 80)
        {
            retorno = 80;
        }
        else if (dezena == 81)
        {
            retorno = 81;
        }
        else if (dezena == 82)
        {
            retorno = 82;
        }
        else if (dezena == 83)
        {
            retorno = 83;
        }
        else if (dezena == 84)
        {
            retorno = 84;
        }
        else if (dezena == 85)
        {
            retorno = 85;
        }
        else if (dezena == 86)
        {
            retorno = 86;
        }
        else if (dezena == 87)
        {
            retorno = 87;
        }
        else if (dezena == 88)
        {
            retorno = 88;
        }
        else if (dezena == 89)
        {
            retorno = 89;
        }
        else if (dezena == 90)
        {
            retorno = 90;
        }
        else if (dezena == 91)
        {
            retorno = 91;
        }
        else if (dezena == 92)
        {
            retorno = 5;
        }
        else if (dezena == 93)
        {
            retorno = 93;
        }
        else if (dezena == 94)
        {
            retorno = 94;
        }
        else if (dezena == 95)
        {
            retorno = 95;
        }
        else if (dezena == 96)
        {
            retorno = 96;
        }
        else if (dezena == 97)
        {
            retorno = 97;
        }
        else if (dezena == 98)
        {
            retorno = 98;
        }
        else if (dezena == 99)
        {
            retorno = 99;
        }
        // Returns 0 for input no branch matched, so callers cannot tell out-of-range input from 0.
        return retorno;

    }
}
