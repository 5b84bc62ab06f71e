/*
 * Decodes a partial status packet from a byte array into a Status_parcial_inf_2000_3000 value, one
 * method filling one nested struct. Trata_Status_parcial_inf_2000_3000 reads fixed byte offsets of
 * pacote_. Bytes 4 and 5 are copied as whole numbers, byte 6 is split into eight partition flags,
 * and bytes 7 through 18 are each split into eight zone flags. Every split works the same way:
 * Conversion.Hex turns the byte into a hex string, the class's hex_binario turns that into a
 * string, and single characters at indexes 7 down to 0 become int fields. The finished struct is
 * returned by value.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Net.Sockets;

namespace TCP_CALLAZO
{
    partial class Callazo_ATM
    {


        /// <summary>
        /// Flat record of one decoded status packet: eighteen groups of eight zone flags, eight
        /// partition flags and three scalar values. Because it is a struct, a fresh instance has
        /// every int at 0 and nivel_bateria at 0m, so any field the decoder leaves unset reads as
        /// zero, never null.
        /// </summary>
        public struct Status_parcial_inf_2000_3000
        {
            /// <summary>
            /// Eight flags taken from one packet byte. zona_1 comes from the character at index 7
            /// of the bit string and zona_8 from index 0. The zone numbers restart at 1 in every
            /// group, so the absolute zone range is known only from the name of the field that
            /// holds the group.
            /// </summary>
            public struct _status
            {
                /// <summary>
                /// Each zona field holds whatever Convert.ToInt32 parses from a single character,
                /// so a string of 0s and 1s gives only 0 or 1.
                /// </summary>
                public int zona_1;
                public int zona_2;
                public int zona_3;
                public int zona_4;
                public int zona_5;
                public int zona_6;
                public int zona_7;
                public int zona_8;
            }

            /// <summary>
            /// These six groups are filled from the odd packet bytes 7, 9, 11, 13, 15 and 17, in
            /// that order, covering zones 1-8 up to zones 41-48.
            /// </summary>
            public _status status_1_abertas_1_8;
            public _status status_2_abertas_9_16;
            public _status status_3_abertas_17_24;
            public _status status_4_abertas_25_32;
            public _status status_5_abertas_33_40;
            public _status status_6_abertas_41_48;

            /// <summary>
            /// These six groups are filled from the even bytes 8, 10, 12, 14, 16 and 18. Each one
            /// pairs with the abertas group of the same zone range, which is read from the byte
            /// just before it.
            /// </summary>
            public _status status_7_violadas_1_8;
            public _status status_8_violadas_9_16;
            public _status status_9_violadas_17_24;
            public _status status_10_violadas_25_32;
            public _status status_11_violadas_33_40;
            public _status status_12_violadas_41_48;

            /// <summary>
            /// The decoder fills these six groups from bytes 8 through 18, the same bytes the
            /// violadas groups use. Each anuladas group therefore holds the same flags as the
            /// violadas group for the same zone range.
            /// </summary>
            public _status status_13_anuladas_1_8;
            public _status status_14_anuladas_9_16;
            public _status status_15_anuladas_17_24;
            public _status status_16_anuladas_25_32;
            public _status status_17_anuladas_33_40;
            public _status status_18_anuladas_41_48;

            /// <summary>
            /// Raw value of packet byte 4, from 0 to 255, stored without any bit splitting.
            /// </summary>
            public int modelo_central;
            /// <summary>
            /// Raw value of packet byte 5, from 0 to 255, stored as is.
            /// </summary>
            public int versao;

            /// <summary>
            /// Eight flags from packet byte 6, split the same way as the zone groups: Particao_1
            /// comes from index 7 of the bit string and Particao_8 from index 0.
            /// </summary>
            public struct _particoes
            {
                public int Particao_1;
                public int Particao_2;
                public int Particao_3;
                public int Particao_4;
                public int Particao_5;
                public int Particao_6;
                public int Particao_7;
                public int Particao_8;
            }

            /// <summary>
            /// Only this one instance of _particoes exists in the record, and it is filled from
            /// byte 6.
            /// </summary>
            public _particoes particoes_ativadas;

            /// <summary>
            /// The decoder always sets this to 0 and reads no packet byte for it. Callers see 0 for
            /// every packet decoded here.
            /// </summary>
            public decimal nivel_bateria;
        }

        /// <summary>
        /// Builds the record from a received packet. pacote_ must hold at least 19 bytes, since 18
        /// is the highest offset read; a shorter array throws IndexOutOfRangeException partway
        /// through, and nothing is returned. Bytes 0 to 3 are never read. hex_binario is called
        /// once per flag, which makes 152 calls per packet: eight for each of the eighteen zone
        /// groups and eight for the partitions. The same byte is converted eight times per group.
        /// Each assignment reads only pacote_ and writes one field, so the order of the blocks does
        /// not change the result.
        /// </summary>
        public Status_parcial_inf_2000_3000 Trata_Status_parcial_inf_2000_3000(byte[] pacote_)
        {

            // Starting from the default value leaves nivel_bateria, and any field not assigned
            // below, at zero.
            Status_parcial_inf_2000_3000 os = new Status_parcial_inf_2000_3000();

            // Every flag below follows this pattern. Conversion.Hex(pacote_[7]) gives uppercase
            // hex with no leading zeros, so 0x05 gives 5 and 0x2C gives 2C. hex_binario maps that
            // to a string, Substring(7, 1) takes one character, and Convert.ToInt32 parses it.
            // Substring throws ArgumentOutOfRangeException if the string is shorter than 8
            // characters, and Convert.ToInt32 throws FormatException on a non-numeric character.
            os.status_1_abertas_1_8.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(7, 1));
            os.status_1_abertas_1_8.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(6, 1));
            os.status_1_abertas_1_8.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(5, 1));
            os.status_1_abertas_1_8.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(4, 1));
            os.status_1_abertas_1_8.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(3, 1));
            os.status_1_abertas_1_8.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(2, 1));
            os.status_1_abertas_1_8.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(1, 1));
            // Index 0 is the leftmost character. If hex_binario writes eight bits with the most
            // significant first, zona_8 is bit 7 and zona_1 is bit 0. Under that reading, byte
            // 0x05 becomes 00000101, which gives zona_1 = 1, zona_3 = 1 and 0 for the other six.
            os.status_1_abertas_1_8.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])).Substring(0, 1));


            // Zones 9-16 come from byte 9. Byte 8, between the two abertas bytes, feeds the
            // violadas and anuladas groups.
            os.status_2_abertas_9_16.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(7, 1));
            os.status_2_abertas_9_16.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(6, 1));
            os.status_2_abertas_9_16.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(5, 1));
            os.status_2_abertas_9_16.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(4, 1));
            os.status_2_abertas_9_16.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(3, 1));
            os.status_2_abertas_9_16.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(2, 1));
            os.status_2_abertas_9_16.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(1, 1));
            os.status_2_abertas_9_16.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])).Substring(0, 1));


            // Zones 17-24 come from byte 11, again stepping two bytes past the previous abertas
            // group.
            os.status_3_abertas_17_24.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[11])).Substring(7, 1));
            os.status_3_abertas_17_24.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[11])).Substring(6, 1));
            os.status_3_abertas_17_24.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[11])).Substring(5, 1));
            os.status_3_abertas_17_24.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[11])).Substring(4, 1));
            os.status_3_abertas_17_24.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[11])).Substring(3, 1));
            os.status_3_abertas_17_24.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[11])).Substring(2, 1));
            os.status_3_abertas_17_24.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[11])).Substring(1, 1));
            os.status_3_abertas_17_24.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[11])).Substring(0, 1));


            // Zones 25-32 come from byte 13, with the same character order, index 7 for zona_1
            // down to index 0 for zona_8.
            os.status_4_abertas_25_32.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[13])).Substring(7, 1));
            os.status_4_abertas_25_32.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[13])).Substring(6, 1));
            os.status_4_abertas_25_32.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[13])).Substring(5, 1));
            os.status_4_abertas_25_32.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[13])).Substring(4, 1));
            os.status_4_abertas_25_32.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[13])).Substring(3, 1));
            os.status_4_abertas_25_32.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[13])).Substring(2, 1));
            os.status_4_abertas_25_32.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[13])).Substring(1, 1));
            os.status_4_abertas_25_32.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[13])).Substring(0, 1));


            // Zones 33-40 come from byte 15.
            os.status_5_abertas_33_40.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[15])).Substring(7, 1));
            os.status_5_abertas_33_40.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[15])).Substring(6, 1));
            os.status_5_abertas_33_40.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[15])).Substring(5, 1));
            os.status_5_abertas_33_40.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[15])).Substring(4, 1));
            os.status_5_abertas_33_40.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[15])).Substring(3, 1));
            os.status_5_abertas_33_40.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[15])).Substring(2, 1));
            os.status_5_abertas_33_40.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[15])).Substring(1, 1));
            os.status_5_abertas_33_40.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[15])).Substring(0, 1));


            // Zones 41-48 come from byte 17, the last odd byte read. The following byte, 18,
            // belongs to the violadas and anuladas groups for the same zones.
            os.status_6_abertas_41_48.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[17])).Substring(7, 1));
            os.status_6_abertas_41_48.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[17])).Substring(6, 1));
            os.status_6_abertas_41_48.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[17])).Substring(5, 1));
            os.status_6_abertas_41_48.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[17])).Substring(4, 1));
            os.status_6_abertas_41_48.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[17])).Substring(3, 1));
            os.status_6_abertas_41_48.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[17])).Substring(2, 1));
            os.status_6_abertas_41_48.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[17])).Substring(1, 1));
            os.status_6_abertas_41_48.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[17])).Substring(0, 1));

            //--------------------


            os.status_7_violadas_1_8.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(7, 1));
            // The violadas series starts at byte 8, and zona_1 on the line above reads index 7 of
            // that byte's string. This line reads index 6 for zona_2, continuing down to index 0
            // for zona_8.
            os.status_7_violadas_1_8.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(6, 1));
            os.status_7_violadas_1_8.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(5, 1));
            os.status_7_violadas_1_8.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(4, 1));
            os.status_7_violadas_1_8.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(3, 1));
            os.status_7_violadas_1_8.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(2, 1));
            os.status_7_violadas_1_8.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(1, 1));
            os.status_7_violadas_1_8.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(0, 1));


            // Violadas zones 9-16 come from byte 10, the even byte right after the abertas byte 9.
            os.status_8_violadas_9_16.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(7, 1));
            os.status_8_violadas_9_16.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(6, 1));
            os.status_8_violadas_9_16.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(5, 1));
            os.status_8_violadas_9_16.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(4, 1));
            os.status_8_violadas_9_16.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(3, 1));
            os.status_8_violadas_9_16.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(2, 1));
            os.status_8_violadas_9_16.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(1, 1));
            os.status_8_violadas_9_16.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(0, 1));


            // Violadas zones 17-24 come from byte 12.
            os.status_9_violadas_17_24.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(7, 1));
            os.status_9_violadas_17_24.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(6, 1));
            os.status_9_violadas_17_24.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(5, 1));
            os.status_9_violadas_17_24.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(4, 1));
            os.status_9_violadas_17_24.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(3, 1));
            os.status_9_violadas_17_24.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(2, 1));
            os.status_9_violadas_17_24.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(1, 1));
            os.status_9_violadas_17_24.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(0, 1));


            // Violadas zones 25-32 come from byte 14.
            os.status_10_violadas_25_32.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(7, 1));
            os.status_10_violadas_25_32.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(6, 1));
            os.status_10_violadas_25_32.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(5, 1));
            os.status_10_violadas_25_32.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(4, 1));
            os.status_10_violadas_25_32.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(3, 1));
            os.status_10_violadas_25_32.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(2, 1));
            os.status_10_violadas_25_32.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(1, 1));
            os.status_10_violadas_25_32.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(0, 1));


            // Violadas zones 33-40 come from byte 16.
            os.status_11_violadas_33_40.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(7, 1));
            os.status_11_violadas_33_40.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(6, 1));
            os.status_11_violadas_33_40.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(5, 1));
            os.status_11_violadas_33_40.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(4, 1));
            os.status_11_violadas_33_40.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(3, 1));
            os.status_11_violadas_33_40.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(2, 1));
            os.status_11_violadas_33_40.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(1, 1));
            os.status_11_violadas_33_40.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(0, 1));


            // Violadas zones 41-48 come from byte 18, the highest offset the method reads, which
            // sets the 19-byte minimum length of pacote_.
            os.status_12_violadas_41_48.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(7, 1));
            os.status_12_violadas_41_48.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(6, 1));
            os.status_12_violadas_41_48.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(5, 1));
            os.status_12_violadas_41_48.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(4, 1));
            os.status_12_violadas_41_48.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(3, 1));
            os.status_12_violadas_41_48.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(2, 1));
            os.status_12_violadas_41_48.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(1, 1));
            os.status_12_violadas_41_48.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(0, 1));

            //--------------------------------------

            os.status_13_anuladas_1_8.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(7, 1));
            // The anuladas series reads byte 8 again, with zona_1 on the line above at index 7.
            // This line reads index 6, exactly as status_7_violadas_1_8.zona_2 does, so the two
            // fields always get equal values.
            os.status_13_anuladas_1_8.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(6, 1));
            os.status_13_anuladas_1_8.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(5, 1));
            os.status_13_anuladas_1_8.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(4, 1));
            os.status_13_anuladas_1_8.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(3, 1));
            os.status_13_anuladas_1_8.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(2, 1));
            os.status_13_anuladas_1_8.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(1, 1));
            os.status_13_anuladas_1_8.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])).Substring(0, 1));


            // Byte 10 again, the same source as status_8_violadas_9_16.
            os.status_14_anuladas_9_16.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(7, 1));
            os.status_14_anuladas_9_16.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(6, 1));
            os.status_14_anuladas_9_16.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(5, 1));
            os.status_14_anuladas_9_16.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(4, 1));
            os.status_14_anuladas_9_16.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(3, 1));
            os.status_14_anuladas_9_16.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(2, 1));
            os.status_14_anuladas_9_16.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(1, 1));
            os.status_14_anuladas_9_16.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])).Substring(0, 1));


            // Byte 12 again, the same source as status_9_violadas_17_24.
            os.status_15_anuladas_17_24.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(7, 1));
            os.status_15_anuladas_17_24.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(6, 1));
            os.status_15_anuladas_17_24.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(5, 1));
            os.status_15_anuladas_17_24.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(4, 1));
            os.status_15_anuladas_17_24.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(3, 1));
            os.status_15_anuladas_17_24.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(2, 1));
            os.status_15_anuladas_17_24.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(1, 1));
            os.status_15_anuladas_17_24.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[12])).Substring(0, 1));


            // Byte 14 again, the same source as status_10_violadas_25_32.
            os.status_16_anuladas_25_32.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(7, 1));
            os.status_16_anuladas_25_32.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(6, 1));
            os.status_16_anuladas_25_32.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(5, 1));
            os.status_16_anuladas_25_32.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(4, 1));
            os.status_16_anuladas_25_32.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(3, 1));
            os.status_16_anuladas_25_32.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(2, 1));
            os.status_16_anuladas_25_32.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(1, 1));
            os.status_16_anuladas_25_32.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[14])).Substring(0, 1));


            // Byte 16 again, the same source as status_11_violadas_33_40.
            os.status_17_anuladas_33_40.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(7, 1));
            os.status_17_anuladas_33_40.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(6, 1));
            os.status_17_anuladas_33_40.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(5, 1));
            os.status_17_anuladas_33_40.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(4, 1));
            os.status_17_anuladas_33_40.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(3, 1));
            os.status_17_anuladas_33_40.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(2, 1));
            os.status_17_anuladas_33_40.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(1, 1));
            os.status_17_anuladas_33_40.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])).Substring(0, 1));


            // Byte 18 again, the same source as status_12_violadas_41_48, and the last zone group
            // filled.
            os.status_18_anuladas_41_48.zona_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(7, 1));
            os.status_18_anuladas_41_48.zona_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(6, 1));
            os.status_18_anuladas_41_48.zona_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(5, 1));
            os.status_18_anuladas_41_48.zona_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(4, 1));
            os.status_18_anuladas_41_48.zona_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(3, 1));
            os.status_18_anuladas_41_48.zona_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(2, 1));
            os.status_18_anuladas_41_48.zona_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(1, 1));
            os.status_18_anuladas_41_48.zona_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[18])).Substring(0, 1));


            // Byte 4 is widened from byte to int without loss, so modelo_central ranges from 0 to
            // 255 and does not go through hex_binario.
            os.modelo_central = pacote_[4];
            // Byte 5 is stored the same way, from 0 to 255.
            os.versao = pacote_[5];

            //--------------------------------------------------------------

            os.particoes_ativadas.Particao_1 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])).Substring(7, 1));
            // Partition flags come from byte 6, and Particao_1 on the line above reads index 7.
            // This line reads index 6 for Particao_2, the same character order as the zone groups.
            // Under the most-significant-first reading, byte 0x03 would set Particao_1 and
            // Particao_2 to 1 and the rest to 0.
            os.particoes_ativadas.Particao_2 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])).Substring(6, 1));
            os.particoes_ativadas.Particao_3 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])).Substring(5, 1));
            os.particoes_ativadas.Particao_4 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])).Substring(4, 1));
            os.particoes_ativadas.Particao_5 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])).Substring(3, 1));
            os.particoes_ativadas.Particao_6 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])).Substring(2, 1));
            os.particoes_ativadas.Particao_7 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])).Substring(1, 1));
            os.particoes_ativadas.Particao_8 = Convert.ToInt32(hex_binario(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])).Substring(0, 1));

            // An explicit zero, the same as the default. No packet byte is read for the battery
            // level.
            os.nivel_bateria = 0;


            // The struct is returned by value, so the caller receives its own copy of all eighteen
            // groups, the partitions and the scalars.
            return os;
        }
    }
}
