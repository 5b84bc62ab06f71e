/*
 * Turns one received status packet, held as a byte array, into a Status_Completo_ value. Most
 * bytes are split into eight (sometimes two or four) single-digit flags: each byte goes through
 * Conversion.Hex, then hex_binario, and single characters of the result are read with
 * Convert.ToInt16. A few bytes are kept whole, the clock bytes are kept as hex text, and one byte
 * goes through processa_nivel_bateria. Trata_Status_Completo reads nothing but its argument and
 * the two helpers, writes no shared state, and only hands the filled value back to its caller.
 */
using System;

using System.Net.Sockets;

using TCPServer;
using MySql.Data.MySqlClient;
using log4net;
using log4net.Repository.Hierarchy;
using log4net.Plugin;
using log4net.Util;
using log4net.Core;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Timers;
using CRC16;
using Newtonsoft.Json;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters.Binary;

using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.Data.Common;

using Microsoft.VisualBasic;


namespace TCP_CALLAZO

{
    partial class Callazo_ATM

    {
        /// <summary>
        /// Reads only fixed positions 2 through 55 of pacote_, so the array must hold at least 56
        /// bytes; a shorter array throws IndexOutOfRangeException part way through and nothing is
        /// returned. Bytes 0 and 1 and anything past 55 are never looked at, and their content does
        /// not affect the result. No length or checksum test is made here, so any check of the
        /// packet has to happen before this call.
        /// </summary>
        private Status_Completo_ Trata_Status_Completo(byte[] pacote_)
        {

            // Starts from the type's default value. Every member this method does not assign below
            // keeps that default in the returned value.
            Status_Completo_ status_lido = default;

            // Byte 2 gives the eight flags of status_1_abertas_1_8. Conversion.Hex writes the byte
            // as uppercase hex without a leading zero (0x05 gives "5", 0xA0 gives "A0"), so
            // hex_binario receives one or two characters. Its result must be at least eight
            // characters long, and each character used must be a decimal digit, or Substring or
            // Convert.ToInt16 throws.
            status_lido.status_1_abertas_1_8.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[2])).Substring(7, 1));
            // The character order is reversed against the zone order: index 7, the last of eight,
            // fills zona_1, and index 0 fills zona_8. If the string for this byte were "00000101",
            // zona_1 would be 1, zona_2 0, zona_3 1 and zona_4 to zona_8 0.
            status_lido.status_1_abertas_1_8.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[2])).Substring(6, 1));
            status_lido.status_1_abertas_1_8.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[2])).Substring(5, 1));
            status_lido.status_1_abertas_1_8.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[2])).Substring(4, 1));
            status_lido.status_1_abertas_1_8.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[2])).Substring(3, 1));
            status_lido.status_1_abertas_1_8.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[2])).Substring(2, 1));
            status_lido.status_1_abertas_1_8.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[2])).Substring(1, 1));
            // zona_8 of each group always comes from index 0, the first character. Together with
            // zona_1 at index 7, the rule is that zona_k reads index 8 − k; the same rule holds in
            // every eight-flag group in this method.
            status_lido.status_1_abertas_1_8.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[2])).Substring(0, 1));

            // The open-zone groups run one per byte: group n, with n from 1 to 8, is read from
            // byte n + 1 and covers zones 8(n − 1) + 1 to 8n. Byte 3 therefore holds zones 9 to
            // 16, so zona_1 here stands for zone 9.
            status_lido.status_2_abertas_9_16.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[3])).Substring(7, 1));
            status_lido.status_2_abertas_9_16.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[3])).Substring(6, 1));
            status_lido.status_2_abertas_9_16.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[3])).Substring(5, 1));
            status_lido.status_2_abertas_9_16.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[3])).Substring(4, 1));
            status_lido.status_2_abertas_9_16.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[3])).Substring(3, 1));
            status_lido.status_2_abertas_9_16.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[3])).Substring(2, 1));
            status_lido.status_2_abertas_9_16.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[3])).Substring(1, 1));
            status_lido.status_2_abertas_9_16.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[3])).Substring(0, 1));

            // Byte 4 covers zones 17 to 24. Worked case: zone 20 is zona_4 of this group, which
            // reads index 8 − 4 = 4, the same Substring(4, 1) used on the zona_4 line.
            status_lido.status_3_abertas_17_24.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[4])).Substring(7, 1));
            status_lido.status_3_abertas_17_24.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[4])).Substring(6, 1));
            status_lido.status_3_abertas_17_24.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[4])).Substring(5, 1));
            status_lido.status_3_abertas_17_24.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[4])).Substring(4, 1));
            status_lido.status_3_abertas_17_24.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[4])).Substring(3, 1));
            status_lido.status_3_abertas_17_24.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[4])).Substring(2, 1));
            status_lido.status_3_abertas_17_24.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[4])).Substring(1, 1));
            status_lido.status_3_abertas_17_24.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[4])).Substring(0, 1));

            // Byte 5 fills the group for zones 25 to 32. The nested member is written through
            // status_lido, so the returned value carries these flags and the input array is not
            // changed.
            status_lido.status_4_abertas_25_32.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[5])).Substring(7, 1));
            status_lido.status_4_abertas_25_32.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[5])).Substring(6, 1));
            status_lido.status_4_abertas_25_32.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[5])).Substring(5, 1));
            status_lido.status_4_abertas_25_32.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[5])).Substring(4, 1));
            status_lido.status_4_abertas_25_32.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[5])).Substring(3, 1));
            status_lido.status_4_abertas_25_32.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[5])).Substring(2, 1));
            status_lido.status_4_abertas_25_32.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[5])).Substring(1, 1));
            status_lido.status_4_abertas_25_32.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[5])).Substring(0, 1));

            // Byte 6 covers zones 33 to 40. The byte is converted again on each of the eight
            // lines, so all eight flags come from the same text.
            status_lido.status_5_abertas_33_40.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[6])).Substring(7, 1));
            status_lido.status_5_abertas_33_40.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[6])).Substring(6, 1));
            status_lido.status_5_abertas_33_40.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[6])).Substring(5, 1));
            status_lido.status_5_abertas_33_40.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[6])).Substring(4, 1));
            status_lido.status_5_abertas_33_40.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[6])).Substring(3, 1));
            status_lido.status_5_abertas_33_40.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[6])).Substring(2, 1));
            status_lido.status_5_abertas_33_40.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[6])).Substring(1, 1));
            status_lido.status_5_abertas_33_40.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[6])).Substring(0, 1));

            // Byte 7 gives the group for zones 41 to 48. Changing which byte a group reads means
            // changing all eight lines of that group, since the index is repeated on each.
            status_lido.status_6_abertas_41_48.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[7])).Substring(7, 1));
            status_lido.status_6_abertas_41_48.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[7])).Substring(6, 1));
            status_lido.status_6_abertas_41_48.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[7])).Substring(5, 1));
            status_lido.status_6_abertas_41_48.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[7])).Substring(4, 1));
            status_lido.status_6_abertas_41_48.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[7])).Substring(3, 1));
            status_lido.status_6_abertas_41_48.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[7])).Substring(2, 1));
            status_lido.status_6_abertas_41_48.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[7])).Substring(1, 1));
            status_lido.status_6_abertas_41_48.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[7])).Substring(0, 1));

            // Byte 8 fills zones 49 to 56 of the open-zone series.
            status_lido.status_7_abertas_49_56.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[8])).Substring(7, 1));
            status_lido.status_7_abertas_49_56.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[8])).Substring(6, 1));
            status_lido.status_7_abertas_49_56.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[8])).Substring(5, 1));
            status_lido.status_7_abertas_49_56.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[8])).Substring(4, 1));
            status_lido.status_7_abertas_49_56.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[8])).Substring(3, 1));
            status_lido.status_7_abertas_49_56.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[8])).Substring(2, 1));
            status_lido.status_7_abertas_49_56.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[8])).Substring(1, 1));
            status_lido.status_7_abertas_49_56.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[8])).Substring(0, 1));

            // Byte 9 is the last of the eight open-zone bytes, zones 57 to 64; zona_8 here, index
            // 0, is zone 64. Bytes 2 to 9 together hold 64 flags.
            status_lido.status_8_abertas_57_64.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[9])).Substring(7, 1));
            status_lido.status_8_abertas_57_64.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[9])).Substring(6, 1));
            status_lido.status_8_abertas_57_64.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[9])).Substring(5, 1));
            status_lido.status_8_abertas_57_64.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[9])).Substring(4, 1));
            status_lido.status_8_abertas_57_64.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[9])).Substring(3, 1));
            status_lido.status_8_abertas_57_64.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[9])).Substring(2, 1));
            status_lido.status_8_abertas_57_64.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[9])).Substring(1, 1));
            status_lido.status_8_abertas_57_64.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[9])).Substring(0, 1));


            // The violated-zone series starts here and has the same layout shifted by eight bytes:
            // zone z is in byte 9 + ⌈z/8⌉. Zone 1 is in byte 10 and zone 64 in byte 17, at index 8
            // − (z − 8(⌈z/8⌉ − 1)).
            status_lido.status_9_violadas_1_8.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[10])).Substring(7, 1));
            status_lido.status_9_violadas_1_8.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[10])).Substring(6, 1));
            status_lido.status_9_violadas_1_8.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[10])).Substring(5, 1));
            status_lido.status_9_violadas_1_8.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[10])).Substring(4, 1));
            status_lido.status_9_violadas_1_8.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[10])).Substring(3, 1));
            status_lido.status_9_violadas_1_8.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[10])).Substring(2, 1));
            status_lido.status_9_violadas_1_8.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[10])).Substring(1, 1));
            status_lido.status_9_violadas_1_8.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[10])).Substring(0, 1));



            // Byte 11 fills the violated group for zones 9 to 16. Worked case: zone 13 is zona_5,
            // which reads index 3.
            status_lido.status_10_violadas_9_16.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[11])).Substring(7, 1));
            status_lido.status_10_violadas_9_16.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[11])).Substring(6, 1));
            status_lido.status_10_violadas_9_16.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[11])).Substring(5, 1));
            status_lido.status_10_violadas_9_16.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[11])).Substring(4, 1));
            status_lido.status_10_violadas_9_16.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[11])).Substring(3, 1));
            status_lido.status_10_violadas_9_16.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[11])).Substring(2, 1));
            status_lido.status_10_violadas_9_16.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[11])).Substring(1, 1));
            status_lido.status_10_violadas_9_16.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[11])).Substring(0, 1));


            // Byte 12 covers violated zones 17 to 24.
            status_lido.status_11_violadas_17_24.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[12])).Substring(7, 1));
            status_lido.status_11_violadas_17_24.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[12])).Substring(6, 1));
            status_lido.status_11_violadas_17_24.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[12])).Substring(5, 1));
            status_lido.status_11_violadas_17_24.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[12])).Substring(4, 1));
            status_lido.status_11_violadas_17_24.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[12])).Substring(3, 1));
            status_lido.status_11_violadas_17_24.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[12])).Substring(2, 1));
            status_lido.status_11_violadas_17_24.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[12])).Substring(1, 1));
            status_lido.status_11_violadas_17_24.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[12])).Substring(0, 1));

            // Byte 13 fills violated zones 25 to 32, again with zona_1 from index 7.
            status_lido.status_12_violadas_25_32.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[13])).Substring(7, 1));
            status_lido.status_12_violadas_25_32.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[13])).Substring(6, 1));
            status_lido.status_12_violadas_25_32.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[13])).Substring(5, 1));
            status_lido.status_12_violadas_25_32.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[13])).Substring(4, 1));
            status_lido.status_12_violadas_25_32.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[13])).Substring(3, 1));
            status_lido.status_12_violadas_25_32.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[13])).Substring(2, 1));
            status_lido.status_12_violadas_25_32.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[13])).Substring(1, 1));
            status_lido.status_12_violadas_25_32.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[13])).Substring(0, 1));


            // Byte 14 covers violated zones 33 to 40.
            status_lido.status_13_violadas_33_40.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[14])).Substring(7, 1));
            status_lido.status_13_violadas_33_40.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[14])).Substring(6, 1));
            status_lido.status_13_violadas_33_40.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[14])).Substring(5, 1));
            status_lido.status_13_violadas_33_40.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[14])).Substring(4, 1));
            status_lido.status_13_violadas_33_40.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[14])).Substring(3, 1));
            status_lido.status_13_violadas_33_40.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[14])).Substring(2, 1));
            status_lido.status_13_violadas_33_40.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[14])).Substring(1, 1));
            status_lido.status_13_violadas_33_40.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[14])).Substring(0, 1));

            // Byte 15 fills violated zones 41 to 48.
            status_lido.status_14_violadas_41_48.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[15])).Substring(7, 1));
            status_lido.status_14_violadas_41_48.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[15])).Substring(6, 1));
            status_lido.status_14_violadas_41_48.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[15])).Substring(5, 1));
            status_lido.status_14_violadas_41_48.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[15])).Substring(4, 1));
            status_lido.status_14_violadas_41_48.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[15])).Substring(3, 1));
            status_lido.status_14_violadas_41_48.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[15])).Substring(2, 1));
            status_lido.status_14_violadas_41_48.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[15])).Substring(1, 1));
            status_lido.status_14_violadas_41_48.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[15])).Substring(0, 1));

            // Byte 16 covers violated zones 49 to 56.
            status_lido.status_15_violadas_49_56.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[16])).Substring(7, 1));
            status_lido.status_15_violadas_49_56.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[16])).Substring(6, 1));
            status_lido.status_15_violadas_49_56.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[16])).Substring(5, 1));
            status_lido.status_15_violadas_49_56.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[16])).Substring(4, 1));
            status_lido.status_15_violadas_49_56.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[16])).Substring(3, 1));
            status_lido.status_15_violadas_49_56.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[16])).Substring(2, 1));
            status_lido.status_15_violadas_49_56.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[16])).Substring(1, 1));
            status_lido.status_15_violadas_49_56.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[16])).Substring(0, 1));

            // Byte 17 is the last violated-zone byte and fills the member named
            // status_16_violadas_56_64, using the same eight-index pattern as the other groups.
            status_lido.status_16_violadas_56_64.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[17])).Substring(7, 1));
            status_lido.status_16_violadas_56_64.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[17])).Substring(6, 1));
            status_lido.status_16_violadas_56_64.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[17])).Substring(5, 1));
            status_lido.status_16_violadas_56_64.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[17])).Substring(4, 1));
            status_lido.status_16_violadas_56_64.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[17])).Substring(3, 1));
            status_lido.status_16_violadas_56_64.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[17])).Substring(2, 1));
            status_lido.status_16_violadas_56_64.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[17])).Substring(1, 1));
            status_lido.status_16_violadas_56_64.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[17])).Substring(0, 1));




            // The anuladas series takes bytes 18 to 25 in the same order: zone z is in byte 17 +
            // ⌈z/8⌉. Byte 18 fills zones 1 to 8, with zona_1 from index 7.
            status_lido.status_17_anuladas_1_8.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[18])).Substring(7, 1));
            status_lido.status_17_anuladas_1_8.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[18])).Substring(6, 1));
            status_lido.status_17_anuladas_1_8.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[18])).Substring(5, 1));
            status_lido.status_17_anuladas_1_8.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[18])).Substring(4, 1));
            status_lido.status_17_anuladas_1_8.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[18])).Substring(3, 1));
            status_lido.status_17_anuladas_1_8.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[18])).Substring(2, 1));
            status_lido.status_17_anuladas_1_8.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[18])).Substring(1, 1));
            status_lido.status_17_anuladas_1_8.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[18])).Substring(0, 1));


            // Byte 19 fills the anuladas group for zones 9 to 16. Worked case: zone 16 is zona_8,
            // which reads index 0, the first character.
            status_lido.status_18_anuladas_9_16.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[19])).Substring(7, 1));
            status_lido.status_18_anuladas_9_16.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[19])).Substring(6, 1));
            status_lido.status_18_anuladas_9_16.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[19])).Substring(5, 1));
            status_lido.status_18_anuladas_9_16.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[19])).Substring(4, 1));
            status_lido.status_18_anuladas_9_16.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[19])).Substring(3, 1));
            status_lido.status_18_anuladas_9_16.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[19])).Substring(2, 1));
            status_lido.status_18_anuladas_9_16.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[19])).Substring(1, 1));
            status_lido.status_18_anuladas_9_16.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[19])).Substring(0, 1));




            // Byte 20 covers anuladas zones 17 to 24.
            status_lido.status_19_anuladas_17_24.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[20])).Substring(7, 1));
            status_lido.status_19_anuladas_17_24.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[20])).Substring(6, 1));
            status_lido.status_19_anuladas_17_24.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[20])).Substring(5, 1));
            status_lido.status_19_anuladas_17_24.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[20])).Substring(4, 1));
            status_lido.status_19_anuladas_17_24.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[20])).Substring(3, 1));
            status_lido.status_19_anuladas_17_24.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[20])).Substring(2, 1));
            status_lido.status_19_anuladas_17_24.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[20])).Substring(1, 1));
            status_lido.status_19_anuladas_17_24.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[20])).Substring(0, 1));


            // Byte 21 fills anuladas zones 25 to 32.
            status_lido.status_20_anuladas_25_32.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[21])).Substring(7, 1));
            status_lido.status_20_anuladas_25_32.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[21])).Substring(6, 1));
            status_lido.status_20_anuladas_25_32.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[21])).Substring(5, 1));
            status_lido.status_20_anuladas_25_32.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[21])).Substring(4, 1));
            status_lido.status_20_anuladas_25_32.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[21])).Substring(3, 1));
            status_lido.status_20_anuladas_25_32.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[21])).Substring(2, 1));
            status_lido.status_20_anuladas_25_32.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[21])).Substring(1, 1));
            status_lido.status_20_anuladas_25_32.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[21])).Substring(0, 1));



            // Byte 22 covers anuladas zones 33 to 40.
            status_lido.status_21_anuladas_33_40.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[22])).Substring(7, 1));
            status_lido.status_21_anuladas_33_40.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[22])).Substring(6, 1));
            status_lido.status_21_anuladas_33_40.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[22])).Substring(5, 1));
            status_lido.status_21_anuladas_33_40.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[22])).Substring(4, 1));
            status_lido.status_21_anuladas_33_40.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[22])).Substring(3, 1));
            status_lido.status_21_anuladas_33_40.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[22])).Substring(2, 1));
            status_lido.status_21_anuladas_33_40.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[22])).Substring(1, 1));
            status_lido.status_21_anuladas_33_40.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[22])).Substring(0, 1));

            // Byte 23 fills anuladas zones 41 to 48.
            status_lido.status_22_anuladas_41_48.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[23])).Substring(7, 1));
            status_lido.status_22_anuladas_41_48.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[23])).Substring(6, 1));
            status_lido.status_22_anuladas_41_48.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[23])).Substring(5, 1));
            status_lido.status_22_anuladas_41_48.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[23])).Substring(4, 1));
            status_lido.status_22_anuladas_41_48.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[23])).Substring(3, 1));
            status_lido.status_22_anuladas_41_48.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[23])).Substring(2, 1));
            status_lido.status_22_anuladas_41_48.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[23])).Substring(1, 1));
            status_lido.status_22_anuladas_41_48.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[23])).Substring(0, 1));


            // Byte 24 covers anuladas zones 49 to 56.
            status_lido.status_23_anuladas_49_56.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[24])).Substring(7, 1));
            status_lido.status_23_anuladas_49_56.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[24])).Substring(6, 1));
            status_lido.status_23_anuladas_49_56.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[24])).Substring(5, 1));
            status_lido.status_23_anuladas_49_56.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[24])).Substring(4, 1));
            status_lido.status_23_anuladas_49_56.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[24])).Substring(3, 1));
            status_lido.status_23_anuladas_49_56.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[24])).Substring(2, 1));
            status_lido.status_23_anuladas_49_56.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[24])).Substring(1, 1));
            status_lido.status_23_anuladas_49_56.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[24])).Substring(0, 1));


            // Byte 25 closes the three 64-zone series. Bytes 2 to 25 are 24 bytes of eight flags
            // each, 192 flags in all.
            status_lido.status_24_anuladas_57_64.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[25])).Substring(7, 1));
            status_lido.status_24_anuladas_57_64.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[25])).Substring(6, 1));
            status_lido.status_24_anuladas_57_64.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[25])).Substring(5, 1));
            status_lido.status_24_anuladas_57_64.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[25])).Substring(4, 1));
            status_lido.status_24_anuladas_57_64.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[25])).Substring(3, 1));
            status_lido.status_24_anuladas_57_64.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[25])).Substring(2, 1));
            status_lido.status_24_anuladas_57_64.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[25])).Substring(1, 1));
            status_lido.status_24_anuladas_57_64.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[25])).Substring(0, 1));

            // Bytes 26 and 27 are stored as raw byte values without being split into bits, so any
            // reading of them is left to whoever uses the result.
            status_lido.modelo_central = pacote_[26];
            status_lido.versao_central = pacote_[27];

            // Byte 28 is also kept whole, as a number, instead of being split into flags like the
            // partition bytes that follow.
            status_lido.central_particionada = pacote_[28];

            // From byte 29 only the last two characters are read: index 7 gives ParticaoA and
            // index 6 gives ParticaoB. Indexes 0 to 5 are ignored, so the byte's other bits never
            // reach the result.
            status_lido.Status_AB.ParticaoA = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[29])).Substring(7, 1));
            status_lido.Status_AB.ParticaoB = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[29])).Substring(6, 1));

            // Byte 30 follows the same two-flag rule: index 7 fills ParticaoC and index 6 fills
            // ParticaoD, and the other six characters are dropped.
            status_lido.Status_CD.ParticaoC = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[30])).Substring(7, 1));
            status_lido.Status_CD.ParticaoD = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[30])).Substring(6, 1));

            // Byte 31 is copied unchanged into Status_geral.
            status_lido.Status_geral = pacote_[31];

            // Bytes 32 to 36 are kept as the hex text of each byte, not as numbers. Byte 0x23
            // becomes "23" and 0x07 becomes "7" with no leading zero, while a byte such as 0x1A
            // becomes "1A". Any padding or numeric parsing of hora is left to the caller.
            status_lido.hora = Conversion.Hex(pacote_[32]);
            status_lido.minuto = Conversion.Hex(pacote_[33]);
            status_lido.dia = Conversion.Hex(pacote_[34]);
            status_lido.mes = Conversion.Hex(pacote_[35]);
            // ano is built the same way from byte 36, so it holds at most two hex characters.
            // Adding a century, if needed, is left to the caller.
            status_lido.ano = Conversion.Hex(pacote_[36]);


            // Byte 37 fills falhas_energia with the usual reversed order: index 7 gives falha_ac,
            // index 6 bateria_baixa, index 5 bateria_ausente and index 4 bateria_em_curto.
            status_lido.falhas_energia.falha_ac = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[37])).Substring(7, 1));
            status_lido.falhas_energia.bateria_baixa = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[37])).Substring(6, 1));
            status_lido.falhas_energia.bateria_ausente = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[37])).Substring(5, 1));
            status_lido.falhas_energia.bateria_em_curto = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[37])).Substring(4, 1));
            // Index 3 gives sobre_carga_aux. The remaining three characters, indexes 2 to 0, are
            // still stored in bit_5, bit_6 and bit_7, so the whole byte is kept in the result.
            status_lido.falhas_energia.sobre_carga_aux = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[37])).Substring(3, 1));
            status_lido.falhas_energia.bit_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[37])).Substring(2, 1));
            status_lido.falhas_energia.bit_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[37])).Substring(1, 1));
            status_lido.falhas_energia.bit_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[37])).Substring(0, 1));

            // Byte 38 holds two sets of four: indexes 7 to 4 fill teclado1 to teclado4 in that
            // order.
            status_lido.problemas_teclados.teclado1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[38])).Substring(7, 1));
            status_lido.problemas_teclados.teclado2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[38])).Substring(6, 1));
            status_lido.problemas_teclados.teclado3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[38])).Substring(5, 1));
            status_lido.problemas_teclados.teclado4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[38])).Substring(4, 1));

            // Indexes 3 to 0 of byte 38 fill receptor1 to receptor4. Receptor1 comes from index 3
            // and receptor4 from index 0, the first character.
            status_lido.problemas_teclados.receptor1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[38])).Substring(3, 1));
            status_lido.problemas_teclados.receptor2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[38])).Substring(2, 1));
            status_lido.problemas_teclados.receptor3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[38])).Substring(1, 1));
            status_lido.problemas_teclados.receptor4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[38])).Substring(0, 1));

            
            // Byte 39 is split the same way: indexes 7 to 4 give Expansor_pgm1 to Expansor_pgm4.
            status_lido.Expansores1.Expansor_pgm1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[39])).Substring(7, 1));
            status_lido.Expansores1.Expansor_pgm2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[39])).Substring(6, 1));
            status_lido.Expansores1.Expansor_pgm3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[39])).Substring(5, 1));
            status_lido.Expansores1.Expansor_pgm4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[39])).Substring(4, 1));

            // Indexes 3 to 0 of byte 39 give Expansor_zonas1 to Expansor_zonas4. The series
            // continues in byte 40 with zonas5 and zonas6.
            status_lido.Expansores1.Expansor_zonas1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[39])).Substring(3, 1));
            status_lido.Expansores1.Expansor_zonas2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[39])).Substring(2, 1));
            status_lido.Expansores1.Expansor_zonas3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[39])).Substring(1, 1));
            status_lido.Expansores1.Expansor_zonas4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[39])).Substring(0, 1));




            // From byte 40 only indexes 7 and 6 are used, for Expansor_zonas5 and Expansor_zonas6.
            // The other six characters are ignored.
            status_lido.Expansores2.Expansor_zonas5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[40])).Substring(7, 1));
            status_lido.Expansores2.Expansor_zonas6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[40])).Substring(6, 1));

            // Byte 41 is kept whole in Status_40.
            status_lido.Status_40 = pacote_[41];

            // Byte 42 is the only byte handed to processa_nivel_bateria, and whatever it returns
            // is stored as nivel_bateria. Any exception it throws leaves this method without a
            // result.
            status_lido.nivel_bateria = processa_nivel_bateria(pacote_[42]);


            // Byte 43 is stored as a raw value in Tamper_teclado, not split into flags.
            status_lido.Tamper_teclado = pacote_[43];

            // Byte 44 fills falhas: index 7 gives falha_sirene, index 6 curto_sirene, index 5
            // corte_linha_telefonica and index 4 falha_envio_evento.
            status_lido.falhas.falha_sirene = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[44])).Substring(7, 1));
            status_lido.falhas.curto_sirene = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[44])).Substring(6, 1));
            status_lido.falhas.corte_linha_telefonica = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[44])).Substring(5, 1));
            status_lido.falhas.falha_envio_evento = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[44])).Substring(4, 1));
            // Indexes 3 to 0 of byte 44 are still copied into bit4 to bit7, so all eight
            // characters are kept even though only four have descriptive names.
            status_lido.falhas.bit4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[44])).Substring(3, 1));
            status_lido.falhas.bit5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[44])).Substring(2, 1));
            status_lido.falhas.bit6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[44])).Substring(1, 1));
            status_lido.falhas.bit7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[44])).Substring(0, 1));



            // Byte 45 fills the tamper group for eight zones, zona_1 from index 7 to zona_8 from
            // index 0. This is one byte, so it has no counterpart for zones above 8.
            status_lido.tamper.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[45])).Substring(7, 1));
            status_lido.tamper.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[45])).Substring(6, 1));
            status_lido.tamper.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[45])).Substring(5, 1));
            status_lido.tamper.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[45])).Substring(4, 1));
            status_lido.tamper.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[45])).Substring(3, 1));
            status_lido.tamper.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[45])).Substring(2, 1));
            status_lido.tamper.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[45])).Substring(1, 1));
            status_lido.tamper.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[45])).Substring(0, 1));

            // Byte 46 fills curto_zonas for eight zones with the same index order as the tamper
            // group above.
            status_lido.curto_zonas.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[46])).Substring(7, 1));
            status_lido.curto_zonas.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[46])).Substring(6, 1));
            status_lido.curto_zonas.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[46])).Substring(5, 1));
            status_lido.curto_zonas.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[46])).Substring(4, 1));
            status_lido.curto_zonas.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[46])).Substring(3, 1));
            status_lido.curto_zonas.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[46])).Substring(2, 1));
            status_lido.curto_zonas.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[46])).Substring(1, 1));
            status_lido.curto_zonas.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[46])).Substring(0, 1));


            // Byte 47 mixes named and numbered members: index 7 goes to bit0 and index 6 to
            // Sirente_ligada, so a maintainer has to follow the index, not the member number.
            status_lido.Status_Sirene_PGM.bit0 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[47])).Substring(7, 1));
            status_lido.Status_Sirene_PGM.Sirente_ligada = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[47])).Substring(6, 1));
            status_lido.Status_Sirene_PGM.bit2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[47])).Substring(5, 1));
            status_lido.Status_Sirene_PGM.bit3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[47])).Substring(4, 1));
            // Index 3 goes to bit4_pgm3. Then index 2 gives PGM2_ligada, index 1 gives PGM1_ligada
            // and index 0 gives bit7, so the PGM numbers fall as the index falls.
            status_lido.Status_Sirene_PGM.bit4_pgm3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[47])).Substring(3, 1));

            status_lido.Status_Sirene_PGM.PGM2_ligada = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[47])).Substring(2, 1));
            status_lido.Status_Sirene_PGM.PGM1_ligada = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[47])).Substring(1, 1));
            status_lido.Status_Sirene_PGM.bit7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[47])).Substring(0, 1));


            // The RF battery flags start at zones 17 to 24, in byte 48. No Bateria_RF group for
            // zones 1 to 16 is filled in this method, so any such member keeps its default.
            status_lido.Bateria_RF_zonas_17_24.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[48])).Substring(7, 1));
            status_lido.Bateria_RF_zonas_17_24.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[48])).Substring(6, 1));
            status_lido.Bateria_RF_zonas_17_24.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[48])).Substring(5, 1));
            status_lido.Bateria_RF_zonas_17_24.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[48])).Substring(4, 1));
            status_lido.Bateria_RF_zonas_17_24.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[48])).Substring(3, 1));
            status_lido.Bateria_RF_zonas_17_24.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[48])).Substring(2, 1));
            status_lido.Bateria_RF_zonas_17_24.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[48])).Substring(1, 1));
            status_lido.Bateria_RF_zonas_17_24.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[48])).Substring(0, 1));



            // Byte 49 covers RF battery zones 25 to 32. Zone z here is in byte 45 + ⌈z/8⌉; zone 30
            // is zona_6, at index 2.
            status_lido.Bateria_RF_zonas_25_32.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[49])).Substring(7, 1));
            status_lido.Bateria_RF_zonas_25_32.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[49])).Substring(6, 1));
            status_lido.Bateria_RF_zonas_25_32.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[49])).Substring(5, 1));
            status_lido.Bateria_RF_zonas_25_32.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[49])).Substring(4, 1));
            status_lido.Bateria_RF_zonas_25_32.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[49])).Substring(3, 1));
            status_lido.Bateria_RF_zonas_25_32.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[49])).Substring(2, 1));
            status_lido.Bateria_RF_zonas_25_32.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[49])).Substring(1, 1));
            status_lido.Bateria_RF_zonas_25_32.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[49])).Substring(0, 1));




            // Byte 50 fills RF battery zones 33 to 40.
            status_lido.Bateria_RF_zonas_33_40.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[50])).Substring(7, 1));
            status_lido.Bateria_RF_zonas_33_40.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[50])).Substring(6, 1));
            status_lido.Bateria_RF_zonas_33_40.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[50])).Substring(5, 1));
            status_lido.Bateria_RF_zonas_33_40.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[50])).Substring(4, 1));
            status_lido.Bateria_RF_zonas_33_40.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[50])).Substring(3, 1));
            status_lido.Bateria_RF_zonas_33_40.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[50])).Substring(2, 1));
            status_lido.Bateria_RF_zonas_33_40.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[50])).Substring(1, 1));
            status_lido.Bateria_RF_zonas_33_40.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[50])).Substring(0, 1));



            // Byte 51 covers RF battery zones 41 to 48.
            status_lido.Bateria_RF_zonas_41_48.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[51])).Substring(7, 1));
            status_lido.Bateria_RF_zonas_41_48.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[51])).Substring(6, 1));
            status_lido.Bateria_RF_zonas_41_48.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[51])).Substring(5, 1));
            status_lido.Bateria_RF_zonas_41_48.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[51])).Substring(4, 1));
            status_lido.Bateria_RF_zonas_41_48.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[51])).Substring(3, 1));
            status_lido.Bateria_RF_zonas_41_48.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[51])).Substring(2, 1));
            status_lido.Bateria_RF_zonas_41_48.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[51])).Substring(1, 1));
            status_lido.Bateria_RF_zonas_41_48.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[51])).Substring(0, 1));



            // Byte 52 fills RF battery zones 49 to 56.
            status_lido.Bateria_RF_zonas_49_56.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[52])).Substring(7, 1));
            status_lido.Bateria_RF_zonas_49_56.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[52])).Substring(6, 1));
            status_lido.Bateria_RF_zonas_49_56.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[52])).Substring(5, 1));
            status_lido.Bateria_RF_zonas_49_56.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[52])).Substring(4, 1));
            status_lido.Bateria_RF_zonas_49_56.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[52])).Substring(3, 1));
            status_lido.Bateria_RF_zonas_49_56.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[52])).Substring(2, 1));
            status_lido.Bateria_RF_zonas_49_56.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[52])).Substring(1, 1));
            status_lido.Bateria_RF_zonas_49_56.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[52])).Substring(0, 1));



            // Byte 53 is the last RF battery byte and covers zones 57 to 64. Bytes 48 to 53 give
            // 48 flags for zones 17 to 64.
            status_lido.Bateria_RF_zonas_57_64.zona_1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[53])).Substring(7, 1));
            status_lido.Bateria_RF_zonas_57_64.zona_2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[53])).Substring(6, 1));
            status_lido.Bateria_RF_zonas_57_64.zona_3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[53])).Substring(5, 1));
            status_lido.Bateria_RF_zonas_57_64.zona_4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[53])).Substring(4, 1));
            status_lido.Bateria_RF_zonas_57_64.zona_5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[53])).Substring(3, 1));
            status_lido.Bateria_RF_zonas_57_64.zona_6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[53])).Substring(2, 1));
            status_lido.Bateria_RF_zonas_57_64.zona_7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[53])).Substring(1, 1));
            status_lido.Bateria_RF_zonas_57_64.zona_8 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[53])).Substring(0, 1));




            // Byte 54 fills Status_PGM_4_11 with bit0 from index 7 up to bit7 from index 0, so
            // bitN reads index 7 − N.
            status_lido.Status_PGM_4_11.bit0 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[54])).Substring(7, 1));
            status_lido.Status_PGM_4_11.bit1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[54])).Substring(6, 1));
            status_lido.Status_PGM_4_11.bit2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[54])).Substring(5, 1));
            status_lido.Status_PGM_4_11.bit3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[54])).Substring(4, 1));
            status_lido.Status_PGM_4_11.bit4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[54])).Substring(3, 1));
            status_lido.Status_PGM_4_11.bit5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[54])).Substring(2, 1));
            status_lido.Status_PGM_4_11.bit6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[54])).Substring(1, 1));
            status_lido.Status_PGM_4_11.bit7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[54])).Substring(0, 1));


            // Byte 55, the last byte read, fills Status_PGM_12_19 in the same order. This is the
            // byte that sets the minimum length of 56 for pacote_.
            status_lido.Status_PGM_12_19.bit0 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[55])).Substring(7, 1));
            status_lido.Status_PGM_12_19.bit1 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[55])).Substring(6, 1));
            status_lido.Status_PGM_12_19.bit2 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[55])).Substring(5, 1));
            status_lido.Status_PGM_12_19.bit3 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[55])).Substring(4, 1));
            status_lido.Status_PGM_12_19.bit4 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[55])).Substring(3, 1));
            status_lido.Status_PGM_12_19.bit5 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[55])).Substring(2, 1));
            status_lido.Status_PGM_12_19.bit6 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[55])).Substring(1, 1));
            status_lido.Status_PGM_12_19.bit7 = Convert.ToInt16(hex_binario(Conversion.Hex(pacote_[55])).Substring(0, 1));

            // Returns the filled value. Because every step above either finishes or throws, a
            // returned value always has all members from bytes 2 to 55 filled.
            return status_lido;
        }
    }
}
