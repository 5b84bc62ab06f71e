/*
 * Decodes one fixed-layout status packet, passed in as a byte array, into a single Status_parcial_
 * value. Trata_Status_parcial reads bytes 2 through 44, one fixed index per field, and never looks
 * at bytes 0 and 1 or anything past index 44. Most bytes are bit fields. Each of these is rendered
 * by Conversion.Hex, expanded by hex_binario, and split character by character into eight 0/1
 * integers for zones, partitions, keypads, receivers, faults or outputs. A few bytes are stored
 * whole, the five clock bytes are kept as hex text, and byte 32 goes through
 * processa_nivel_bateria. The method keeps nothing between calls, and all it decodes ends up in
 * the returned value.
 */
using System;
using Microsoft.VisualBasic;

namespace TCP_CALLAZO
{
    partial class Callazo_ATM
    {
        #region STATUS PARCIAL DO SISTEMA ALARM OFF -ON

        /// <summary>
        /// pacote_ must hold at least 45 bytes, because the highest index read is 44. A shorter
        /// array throws IndexOutOfRangeException partway through, and a null array throws
        /// NullReferenceException on the first read, so a partial result is never returned. There
        /// is no try/catch, so exceptions from Substring, Convert.ToInt32 or the helpers pass
        /// straight to the caller. Bytes 0 and 1 are not read, so the decode does not depend on
        /// what they hold.
        /// </summary>
        public Status_parcial_ Trata_Status_parcial(byte[] pacote_)
        {
            // A new instance is built on every call, so flags decoded from one packet cannot leak
            // into the result for the next one.
            TCP_CALLAZO.Callazo_ATM.Status_parcial_ status_;
            status_ = new Callazo_ATM.Status_parcial_();


            // Every flag line uses the same chain. Conversion.Hex turns the byte into uppercase
            // hex text with no leading zero (0x05 gives "5", 0xA0 gives "A0"), and hex_binario
            // expands that text. Substring then takes one character, and Convert.ToInt32 parses
            // it. Substring(7, 1) needs the expanded text to be at least eight characters long, or
            // it throws ArgumentOutOfRangeException. Any character other than a digit makes
            // Convert.ToInt32 throw FormatException.
            status_.status_1_abertas_1_8.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[2])).Substring(7, 1));
            status_.status_1_abertas_1_8.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[2])).Substring(6, 1));
            // Field zona_n reads character 8 − n, so zona_1 takes index 7 and zona_8 takes index
            // 0. If hex_binario yields 00000101 for 0x05, then zona_1 and zona_3 become 1 and the
            // other six become 0.
            status_.status_1_abertas_1_8.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[2])).Substring(5, 1));
            status_.status_1_abertas_1_8.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[2])).Substring(4, 1));
            status_.status_1_abertas_1_8.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[2])).Substring(3, 1));
            status_.status_1_abertas_1_8.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[2])).Substring(2, 1));
            status_.status_1_abertas_1_8.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[2])).Substring(1, 1));
            // zona_8 takes the first character of the expanded text. If hex_binario writes the
            // most significant bit first, this is bit 7 of byte 2, which fits the bitN field names
            // used for bytes 30, 34 and 39.
            status_.status_1_abertas_1_8.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[2])).Substring(0, 1));

            // Bytes 2 to 7 fill the six abertas groups, eight flags each and 48 in all. Inside a
            // group, zona_1 to zona_8 are positions within that one byte, and the range is carried
            // only by the group name. For example, status_2_abertas_9_16.zona_1 is character 7 of
            // byte 3.
            status_.status_2_abertas_9_16.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[3])).Substring(7, 1));
            status_.status_2_abertas_9_16.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[3])).Substring(6, 1));
            status_.status_2_abertas_9_16.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[3])).Substring(5, 1));
            status_.status_2_abertas_9_16.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[3])).Substring(4, 1));
            status_.status_2_abertas_9_16.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[3])).Substring(3, 1));
            status_.status_2_abertas_9_16.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[3])).Substring(2, 1));
            status_.status_2_abertas_9_16.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[3])).Substring(1, 1));
            status_.status_2_abertas_9_16.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[3])).Substring(0, 1));

            // Each line converts its byte again on its own, so lines inside a block can be
            // reordered or removed without changing any other field.
            status_.status_3_abertas_17_24.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[4])).Substring(7, 1));
            status_.status_3_abertas_17_24.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[4])).Substring(6, 1));
            status_.status_3_abertas_17_24.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[4])).Substring(5, 1));
            status_.status_3_abertas_17_24.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[4])).Substring(4, 1));
            status_.status_3_abertas_17_24.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[4])).Substring(3, 1));
            status_.status_3_abertas_17_24.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[4])).Substring(2, 1));
            status_.status_3_abertas_17_24.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[4])).Substring(1, 1));
            status_.status_3_abertas_17_24.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[4])).Substring(0, 1));

            // The status_N prefix tracks the byte index through all eighteen zone groups: status_N
            // always reads byte N + 1, and here status_4 reads byte 5.
            status_.status_4_abertas_25_32.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[5])).Substring(7, 1));
            status_.status_4_abertas_25_32.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[5])).Substring(6, 1));
            status_.status_4_abertas_25_32.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[5])).Substring(5, 1));
            status_.status_4_abertas_25_32.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[5])).Substring(4, 1));
            status_.status_4_abertas_25_32.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[5])).Substring(3, 1));
            status_.status_4_abertas_25_32.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[5])).Substring(2, 1));
            status_.status_4_abertas_25_32.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[5])).Substring(1, 1));
            status_.status_4_abertas_25_32.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[5])).Substring(0, 1));

            // status_5 reads byte 6 with the same 8 − n character mapping as the groups before it.
            status_.status_5_abertas_33_40.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[6])).Substring(7, 1));
            status_.status_5_abertas_33_40.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[6])).Substring(6, 1));
            status_.status_5_abertas_33_40.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[6])).Substring(5, 1));
            status_.status_5_abertas_33_40.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[6])).Substring(4, 1));
            status_.status_5_abertas_33_40.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[6])).Substring(3, 1));
            status_.status_5_abertas_33_40.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[6])).Substring(2, 1));
            status_.status_5_abertas_33_40.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[6])).Substring(1, 1));
            status_.status_5_abertas_33_40.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[6])).Substring(0, 1));

            // Byte 7 closes the abertas run. The groups that follow start at byte 8.
            status_.status_6_abertas_41_48.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[7])).Substring(7, 1));
            status_.status_6_abertas_41_48.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[7])).Substring(6, 1));
            status_.status_6_abertas_41_48.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[7])).Substring(5, 1));
            status_.status_6_abertas_41_48.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[7])).Substring(4, 1));
            status_.status_6_abertas_41_48.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[7])).Substring(3, 1));
            status_.status_6_abertas_41_48.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[7])).Substring(2, 1));
            status_.status_6_abertas_41_48.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[7])).Substring(1, 1));
            status_.status_6_abertas_41_48.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[7])).Substring(0, 1));

            // Bytes 8 to 13 fill the six violadas groups in the same way. status_7 reads byte 8
            // and status_12 reads byte 13, which keeps the N + 1 rule.
            status_.status_7_violadas_1_8.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[8])).Substring(7, 1));
            status_.status_7_violadas_1_8.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[8])).Substring(6, 1));
            status_.status_7_violadas_1_8.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[8])).Substring(5, 1));
            status_.status_7_violadas_1_8.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[8])).Substring(4, 1));
            status_.status_7_violadas_1_8.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[8])).Substring(3, 1));
            status_.status_7_violadas_1_8.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[8])).Substring(2, 1));
            status_.status_7_violadas_1_8.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[8])).Substring(1, 1));
            status_.status_7_violadas_1_8.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[8])).Substring(0, 1));

            status_.status_8_violadas_9_16.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[9])).Substring(7, 1));
            status_.status_8_violadas_9_16.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[9])).Substring(6, 1));
            status_.status_8_violadas_9_16.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[9])).Substring(5, 1));
            status_.status_8_violadas_9_16.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[9])).Substring(4, 1));
            status_.status_8_violadas_9_16.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[9])).Substring(3, 1));
            status_.status_8_violadas_9_16.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[9])).Substring(2, 1));
            status_.status_8_violadas_9_16.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[9])).Substring(1, 1));
            status_.status_8_violadas_9_16.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[9])).Substring(0, 1));

            // status_9 reads byte 10, and zona_1 to zona_8 again map to characters 7 down to 0.
            status_.status_9_violadas_17_24.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[10])).Substring(7, 1));
            status_.status_9_violadas_17_24.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[10])).Substring(6, 1));
            status_.status_9_violadas_17_24.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[10])).Substring(5, 1));
            status_.status_9_violadas_17_24.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[10])).Substring(4, 1));
            status_.status_9_violadas_17_24.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[10])).Substring(3, 1));
            status_.status_9_violadas_17_24.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[10])).Substring(2, 1));
            status_.status_9_violadas_17_24.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[10])).Substring(1, 1));
            status_.status_9_violadas_17_24.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[10])).Substring(0, 1));

            status_.status_10_violadas_25_32.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[11])).Substring(7, 1));
            status_.status_10_violadas_25_32.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[11])).Substring(6, 1));
            status_.status_10_violadas_25_32.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[11])).Substring(5, 1));
            status_.status_10_violadas_25_32.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[11])).Substring(4, 1));
            status_.status_10_violadas_25_32.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[11])).Substring(3, 1));
            status_.status_10_violadas_25_32.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[11])).Substring(2, 1));
            status_.status_10_violadas_25_32.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[11])).Substring(1, 1));
            status_.status_10_violadas_25_32.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[11])).Substring(0, 1));

            // status_11 reads byte 12, following the same pattern.
            status_.status_11_violadas_33_40.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[12])).Substring(7, 1));
            status_.status_11_violadas_33_40.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[12])).Substring(6, 1));
            status_.status_11_violadas_33_40.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[12])).Substring(5, 1));
            status_.status_11_violadas_33_40.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[12])).Substring(4, 1));
            status_.status_11_violadas_33_40.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[12])).Substring(3, 1));
            status_.status_11_violadas_33_40.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[12])).Substring(2, 1));
            status_.status_11_violadas_33_40.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[12])).Substring(1, 1));
            status_.status_11_violadas_33_40.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[12])).Substring(0, 1));

            // Byte 13 is the last violadas byte. If hex_binario writes the high bit first, a value
            // of 0x80 sets only zona_8 in this group.
            status_.status_12_violadas_41_48.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[13])).Substring(7, 1));
            status_.status_12_violadas_41_48.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[13])).Substring(6, 1));
            status_.status_12_violadas_41_48.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[13])).Substring(5, 1));
            status_.status_12_violadas_41_48.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[13])).Substring(4, 1));
            status_.status_12_violadas_41_48.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[13])).Substring(3, 1));
            status_.status_12_violadas_41_48.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[13])).Substring(2, 1));
            status_.status_12_violadas_41_48.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[13])).Substring(1, 1));
            status_.status_12_violadas_41_48.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[13])).Substring(0, 1));



            // Bytes 14 to 19 fill the six anuladas groups. status_13 reads byte 14 and status_18
            // reads byte 19, which ends the eighteen-byte run of zone flags that began at byte 2.
            status_.status_13_anuladas_1_8.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[14])).Substring(7, 1));
            status_.status_13_anuladas_1_8.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[14])).Substring(6, 1));
            status_.status_13_anuladas_1_8.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[14])).Substring(5, 1));
            status_.status_13_anuladas_1_8.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[14])).Substring(4, 1));
            status_.status_13_anuladas_1_8.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[14])).Substring(3, 1));
            status_.status_13_anuladas_1_8.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[14])).Substring(2, 1));
            status_.status_13_anuladas_1_8.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[14])).Substring(1, 1));
            status_.status_13_anuladas_1_8.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[14])).Substring(0, 1));

            status_.status_14_anuladas_9_16.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[15])).Substring(7, 1));
            status_.status_14_anuladas_9_16.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[15])).Substring(6, 1));
            status_.status_14_anuladas_9_16.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[15])).Substring(5, 1));
            status_.status_14_anuladas_9_16.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[15])).Substring(4, 1));
            status_.status_14_anuladas_9_16.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[15])).Substring(3, 1));
            status_.status_14_anuladas_9_16.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[15])).Substring(2, 1));
            status_.status_14_anuladas_9_16.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[15])).Substring(1, 1));
            status_.status_14_anuladas_9_16.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[15])).Substring(0, 1));

            // status_15 reads byte 16 under the same N + 1 rule.
            status_.status_15_anuladas_17_24.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[16])).Substring(7, 1));
            status_.status_15_anuladas_17_24.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[16])).Substring(6, 1));
            status_.status_15_anuladas_17_24.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[16])).Substring(5, 1));
            status_.status_15_anuladas_17_24.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[16])).Substring(4, 1));
            status_.status_15_anuladas_17_24.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[16])).Substring(3, 1));
            status_.status_15_anuladas_17_24.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[16])).Substring(2, 1));
            status_.status_15_anuladas_17_24.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[16])).Substring(1, 1));
            status_.status_15_anuladas_17_24.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[16])).Substring(0, 1));

            status_.status_16_anuladas_25_32.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[17])).Substring(7, 1));
            status_.status_16_anuladas_25_32.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[17])).Substring(6, 1));
            status_.status_16_anuladas_25_32.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[17])).Substring(5, 1));
            status_.status_16_anuladas_25_32.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[17])).Substring(4, 1));
            status_.status_16_anuladas_25_32.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[17])).Substring(3, 1));
            status_.status_16_anuladas_25_32.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[17])).Substring(2, 1));
            status_.status_16_anuladas_25_32.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[17])).Substring(1, 1));
            status_.status_16_anuladas_25_32.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[17])).Substring(0, 1));

            // status_17 reads byte 18, the second-to-last anuladas byte.
            status_.status_17_anuladas_33_40.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[18])).Substring(7, 1));
            status_.status_17_anuladas_33_40.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[18])).Substring(6, 1));
            status_.status_17_anuladas_33_40.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[18])).Substring(5, 1));
            status_.status_17_anuladas_33_40.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[18])).Substring(4, 1));
            status_.status_17_anuladas_33_40.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[18])).Substring(3, 1));
            status_.status_17_anuladas_33_40.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[18])).Substring(2, 1));
            status_.status_17_anuladas_33_40.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[18])).Substring(1, 1));
            status_.status_17_anuladas_33_40.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[18])).Substring(0, 1));

            // Byte 19 fills status_18, the last of the per-zone groups indexed by status_N.
            status_.status_18_anuladas_41_48.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[19])).Substring(7, 1));
            status_.status_18_anuladas_41_48.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[19])).Substring(6, 1));
            status_.status_18_anuladas_41_48.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[19])).Substring(5, 1));
            status_.status_18_anuladas_41_48.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[19])).Substring(4, 1));
            status_.status_18_anuladas_41_48.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[19])).Substring(3, 1));
            status_.status_18_anuladas_41_48.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[19])).Substring(2, 1));
            status_.status_18_anuladas_41_48.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[19])).Substring(1, 1));
            status_.status_18_anuladas_41_48.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[19])).Substring(0, 1));

            // Bytes 20, 21 and 22 are copied without bit splitting, so modelo_central, versao and
            // particao_habilitada keep the raw byte value from 0 to 255.
            status_.modelo_central = pacote_[20];

            // versao comes straight from byte 21 with no conversion. How to read the number is
            // left to whoever uses the result.
            status_.versao = pacote_[21];

            // particao_habilitada keeps byte 22 whole, while the next byte, 23, is split into
            // eight partition flags.
            status_.particao_habilitada = pacote_[22];

            // Byte 23 uses the zone groups' character mapping: Particao_1 reads character 7 and
            // Particao_8 reads character 0.
            status_.particoes_ativadas.Particao_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[23])).Substring(7, 1));
            status_.particoes_ativadas.Particao_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[23])).Substring(6, 1));
            status_.particoes_ativadas.Particao_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[23])).Substring(5, 1));
            status_.particoes_ativadas.Particao_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[23])).Substring(4, 1));
            status_.particoes_ativadas.Particao_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[23])).Substring(3, 1));
            status_.particoes_ativadas.Particao_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[23])).Substring(2, 1));
            status_.particoes_ativadas.Particao_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[23])).Substring(1, 1));
            status_.particoes_ativadas.Particao_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[23])).Substring(0, 1));

            // Status_geral keeps byte 24 whole, unlike the bit-field bytes on either side of it.
            status_.Status_geral = pacote_[24];

            // The clock bytes 25 to 29 are stored as hex text, not as numbers. 0x23 becomes "23",
            // 0x05 becomes "5" with no leading zero, and 0x3B becomes "3B". Code that formats
            // these values has to pad single characters and cannot parse them as decimal without
            // checking.
            status_.hora = Conversion.Hex(pacote_[25]);

            // minuto is Conversion.Hex of byte 26, so it can be one or two characters long, for
            // example "7" for 0x07.
            status_.minuto = Conversion.Hex(pacote_[26]);

            // dia comes from byte 27 through the same hex rendering as hora and minuto.
            status_.dia = Conversion.Hex(pacote_[27]);

            // mes comes from byte 28, also as hex text without padding.
            status_.mes = Conversion.Hex(pacote_[28]);

            // ano comes from a single byte, so it holds at most two hex digits. For example, 0x24
            // yields "24", and no other year digits are read.
            status_.ano = Conversion.Hex(pacote_[29]);

            // Byte 30 holds power flags. falha_ac reads character 7, bateria_baixa reads 6,
            // bateria_ausente reads 5, bateria_em_curto reads 4 and sobre_carga_aux reads 3.
            status_.falhas_energia.falha_ac = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[30])).Substring(7, 1));
            status_.falhas_energia.bateria_baixa = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[30])).Substring(6, 1));
            status_.falhas_energia.bateria_ausente = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[30])).Substring(5, 1));
            status_.falhas_energia.bateria_em_curto = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[30])).Substring(4, 1));
            status_.falhas_energia.sobre_carga_aux = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[30])).Substring(3, 1));
            // bit_5, bit_6 and bit_7 sit at characters 2, 1 and 0. This is the same "bit n at
            // character 7 − n" placement that every flag block in the method uses.
            status_.falhas_energia.bit_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[30])).Substring(2, 1));
            status_.falhas_energia.bit_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[30])).Substring(1, 1));
            status_.falhas_energia.bit_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[30])).Substring(0, 1));

            // Byte 31 packs two sets of flags. teclado1 to teclado4 take characters 7 to 4, and
            // receptor1 to receptor4 take characters 3 to 0.
            status_.problemas_teclados.teclado1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[31])).Substring(7, 1));
            status_.problemas_teclados.teclado2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[31])).Substring(6, 1));
            status_.problemas_teclados.teclado3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[31])).Substring(5, 1));
            status_.problemas_teclados.teclado4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[31])).Substring(4, 1));
            // receptor1 starts the upper half of byte 31 at character 3, right after teclado4 at
            // character 4.
            status_.problemas_teclados.receptor1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[31])).Substring(3, 1));
            status_.problemas_teclados.receptor2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[31])).Substring(2, 1));
            status_.problemas_teclados.receptor3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[31])).Substring(1, 1));
            status_.problemas_teclados.receptor4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[31])).Substring(0, 1));

            // Byte 32 is the only byte handed to a helper other than hex_binario. nivel_bateria
            // receives whatever processa_nivel_bateria returns for the raw byte, and any exception
            // from that helper ends the decode.
            status_.nivel_bateria = processa_nivel_bateria(pacote_[32]);

            // tamper_teclado keeps byte 33 whole, rather than splitting it per keypad the way byte
            // 31 is split.
            status_.tamper_teclado = pacote_[33];

            // Byte 34 holds fault flags. falha_sirene is at character 7, curto_sirene at 6,
            // corte_linha_telefonica at 5 and falha_envio_evento at 4.
            status_.falhas.falha_sirene = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[34])).Substring(7, 1));
            status_.falhas.curto_sirene = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[34])).Substring(6, 1));
            status_.falhas.corte_linha_telefonica = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[34])).Substring(5, 1));
            status_.falhas.falha_envio_evento = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[34])).Substring(4, 1));
            // The upper four characters of byte 34 fill bit4 to bit7, again at character 7 − n for
            // bit n.
            status_.falhas.bit4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[34])).Substring(3, 1));
            status_.falhas.bit5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[34])).Substring(2, 1));
            status_.falhas.bit6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[34])).Substring(1, 1));
            status_.falhas.bit7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[34])).Substring(0, 1));

            // Bytes 35 and 36 hold tamper flags, eight per byte, with zona_1 at character 7 and
            // zona_8 at character 0.
            status_.tamper_zona_1_8.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[35])).Substring(7, 1));
            status_.tamper_zona_1_8.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[35])).Substring(6, 1));
            status_.tamper_zona_1_8.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[35])).Substring(5, 1));
            status_.tamper_zona_1_8.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[35])).Substring(4, 1));
            status_.tamper_zona_1_8.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[35])).Substring(3, 1));
            status_.tamper_zona_1_8.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[35])).Substring(2, 1));
            status_.tamper_zona_1_8.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[35])).Substring(1, 1));
            status_.tamper_zona_1_8.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[35])).Substring(0, 1));

            // Byte 36 fills tamper_zona_11_18 with exactly the same per-character layout as byte
            // 35.
            status_.tamper_zona_11_18.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[36])).Substring(7, 1));
            status_.tamper_zona_11_18.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[36])).Substring(6, 1));
            status_.tamper_zona_11_18.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[36])).Substring(5, 1));
            status_.tamper_zona_11_18.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[36])).Substring(4, 1));
            status_.tamper_zona_11_18.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[36])).Substring(3, 1));
            status_.tamper_zona_11_18.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[36])).Substring(2, 1));
            status_.tamper_zona_11_18.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[36])).Substring(1, 1));
            status_.tamper_zona_11_18.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[36])).Substring(0, 1));


            // Bytes 37 and 38 hold the Curto flags in the same two-byte layout as the tamper pair:
            // Curto_zona_1_8 from byte 37 and Curto_Zonas_11_18 from byte 38.
            status_.Curto_zona_1_8.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[37])).Substring(7, 1));
            status_.Curto_zona_1_8.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[37])).Substring(6, 1));
            status_.Curto_zona_1_8.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[37])).Substring(5, 1));
            status_.Curto_zona_1_8.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[37])).Substring(4, 1));
            status_.Curto_zona_1_8.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[37])).Substring(3, 1));
            status_.Curto_zona_1_8.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[37])).Substring(2, 1));
            status_.Curto_zona_1_8.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[37])).Substring(1, 1));
            status_.Curto_zona_1_8.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[37])).Substring(0, 1));

            // Curto_Zonas_11_18 reads byte 38, the last of the two Curto bytes.
            status_.Curto_Zonas_11_18.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[38])).Substring(7, 1));
            status_.Curto_Zonas_11_18.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[38])).Substring(6, 1));
            status_.Curto_Zonas_11_18.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[38])).Substring(5, 1));
            status_.Curto_Zonas_11_18.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[38])).Substring(4, 1));
            status_.Curto_Zonas_11_18.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[38])).Substring(3, 1));
            status_.Curto_Zonas_11_18.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[38])).Substring(2, 1));
            status_.Curto_Zonas_11_18.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[38])).Substring(1, 1));
            status_.Curto_Zonas_11_18.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[38])).Substring(0, 1));

            // Byte 39 mixes named outputs with spare bits. bit0 is at character 7, Sirente_ligada
            // at 6, bit2 and bit3 at 5 and 4, bit4_pgm3 at 3, PGM2_ligada at 2, PGM1_ligada at 1
            // and bit7 at 0.
            status_.Status_PGM_Sirene.bit0 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[39])).Substring(7, 1));
            status_.Status_PGM_Sirene.Sirente_ligada = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[39])).Substring(6, 1));
            status_.Status_PGM_Sirene.bit2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[39])).Substring(5, 1));
            status_.Status_PGM_Sirene.bit3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[39])).Substring(4, 1));
            status_.Status_PGM_Sirene.bit4_pgm3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[39])).Substring(3, 1));
            // If hex_binario yields 01000000 for 0x40, then only PGM1_ligada, which reads
            // character 1, becomes 1, and every other field from byte 39 is 0.
            status_.Status_PGM_Sirene.PGM2_ligada = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[39])).Substring(2, 1));
            status_.Status_PGM_Sirene.PGM1_ligada = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[39])).Substring(1, 1));
            status_.Status_PGM_Sirene.bit7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[39])).Substring(0, 1));

            // Bytes 40 to 44 fill five Status_Bat_RF groups, 40 flags in all, eight per byte in
            // the same character order as the zone groups.
            status_.Status_Bat_RF_zona_1_8.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[40])).Substring(7, 1));
            status_.Status_Bat_RF_zona_1_8.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[40])).Substring(6, 1));
            status_.Status_Bat_RF_zona_1_8.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[40])).Substring(5, 1));
            status_.Status_Bat_RF_zona_1_8.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[40])).Substring(4, 1));
            status_.Status_Bat_RF_zona_1_8.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[40])).Substring(3, 1));
            status_.Status_Bat_RF_zona_1_8.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[40])).Substring(2, 1));
            status_.Status_Bat_RF_zona_1_8.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[40])).Substring(1, 1));
            status_.Status_Bat_RF_zona_1_8.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[40])).Substring(0, 1));

            // Status_Bat_RF_zona_9_16 reads byte 41, the second of the five battery flag bytes.
            status_.Status_Bat_RF_zona_9_16.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[41])).Substring(7, 1));
            status_.Status_Bat_RF_zona_9_16.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[41])).Substring(6, 1));
            status_.Status_Bat_RF_zona_9_16.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[41])).Substring(5, 1));
            status_.Status_Bat_RF_zona_9_16.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[41])).Substring(4, 1));
            status_.Status_Bat_RF_zona_9_16.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[41])).Substring(3, 1));
            status_.Status_Bat_RF_zona_9_16.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[41])).Substring(2, 1));
            status_.Status_Bat_RF_zona_9_16.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[41])).Substring(1, 1));
            status_.Status_Bat_RF_zona_9_16.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[41])).Substring(0, 1));

            // Status_Bat_RF_zona_17_24 reads byte 42 with zona_1 at character 7.
            status_.Status_Bat_RF_zona_17_24.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[42])).Substring(7, 1));
            status_.Status_Bat_RF_zona_17_24.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[42])).Substring(6, 1));
            status_.Status_Bat_RF_zona_17_24.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[42])).Substring(5, 1));
            status_.Status_Bat_RF_zona_17_24.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[42])).Substring(4, 1));
            status_.Status_Bat_RF_zona_17_24.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[42])).Substring(3, 1));
            status_.Status_Bat_RF_zona_17_24.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[42])).Substring(2, 1));
            status_.Status_Bat_RF_zona_17_24.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[42])).Substring(1, 1));
            status_.Status_Bat_RF_zona_17_24.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[42])).Substring(0, 1));

            // Status_Bat_RF_zona_25_32 reads byte 43, the second-to-last byte the method uses.
            status_.Status_Bat_RF_zona_25_32.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[43])).Substring(7, 1));
            status_.Status_Bat_RF_zona_25_32.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[43])).Substring(6, 1));
            status_.Status_Bat_RF_zona_25_32.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[43])).Substring(5, 1));
            status_.Status_Bat_RF_zona_25_32.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[43])).Substring(4, 1));
            status_.Status_Bat_RF_zona_25_32.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[43])).Substring(3, 1));
            status_.Status_Bat_RF_zona_25_32.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[43])).Substring(2, 1));
            status_.Status_Bat_RF_zona_25_32.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[43])).Substring(1, 1));
            status_.Status_Bat_RF_zona_25_32.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[43])).Substring(0, 1));

            // Byte 44 is the highest index read anywhere in the method. A 44-byte packet passes
            // every earlier line and then throws IndexOutOfRangeException here.
            status_.Status_Bat_RF_zona_33_40.zona_1 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[44])).Substring(7, 1));
            status_.Status_Bat_RF_zona_33_40.zona_2 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[44])).Substring(6, 1));
            status_.Status_Bat_RF_zona_33_40.zona_3 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[44])).Substring(5, 1));
            status_.Status_Bat_RF_zona_33_40.zona_4 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[44])).Substring(4, 1));
            status_.Status_Bat_RF_zona_33_40.zona_5 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[44])).Substring(3, 1));
            status_.Status_Bat_RF_zona_33_40.zona_6 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[44])).Substring(2, 1));
            status_.Status_Bat_RF_zona_33_40.zona_7 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[44])).Substring(1, 1));
            status_.Status_Bat_RF_zona_33_40.zona_8 = Convert.ToInt32(hex_binario(Conversion.Hex(pacote_[44])).Substring(0, 1));



            // The returned value is built only from indices 2 to 44. Bytes 0 and 1, and any bytes
            // after index 44, have no effect on it.
            return status_;
        }

        #endregion
    }
}
