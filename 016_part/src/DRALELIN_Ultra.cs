/*
 * Decodes fixed-layout byte packets into structs of strings and 0/1 flags, using fixed byte
 * offsets for each packet type. Single bytes are turned into text with Conversion.Hex, which gives
 * uppercase hex with no leading zero. formata_zero pads that text to two digits wherever a fixed
 * width is needed. For flag bytes, hex_binario turns the hex text into an eight-character binary
 * string, most significant bit first, and each character fills one struct field. Date and time
 * bytes are read by their hex digits, so 0x25 reads as "25". The class holds no fields, so calls
 * need no set order and share no state.
 */
using System;
using System.Text;
using Microsoft.VisualBasic;

/// <summary>
/// Every public decoder takes the whole packet and indexes it directly, with no length check. A
/// packet shorter than the highest offset read throws IndexOutOfRangeException.
/// </summary>
public class DRALELIN_Ultra
{
    /// <summary>
    /// Header filled by conexao_. All members are hex text taken from one fixed byte range, except
    /// Status, which is decoded flag by flag.
    /// </summary>
    public struct conexao_1_6_1_4
    {
        /// <summary>
        /// Hex of byte 0 without padding, so 0x0A gives "A" and 0x1F gives "1F".
        /// </summary>
        public string comando;
        /// <summary>
        /// Unpadded hex of bytes 1 to 15 joined together, so its length runs from 15 to 30
        /// characters depending on how many bytes are below 0x10.
        /// </summary>
        public string IMEI;
        /// <summary>
        /// Twelve hex digits, two per byte from bytes 16 to 21, each padded so the width stays
        /// fixed.
        /// </summary>
        public string MAC;
        /// <summary>
        /// Four hex digits from bytes 22 and 23; CONTA_B does the same with bytes 24 and 25.
        /// </summary>
        public string CONTA_A;
        public string CONTA_B;
        public string VERSAO;
        public string Modelo;
        public string Operadora;
        /// <summary>
        /// Bit flags of byte 29, unpacked by binario_to_status_conexao.
        /// </summary>
        public status_conexao Status;
    }
    /// <summary>
    /// Event record filled by evento_. Several members are ASCII text recovered from the packet,
    /// while contador and comando are hex text.
    /// </summary>
    public struct Evento
    {
        public string comando;
        /// <summary>
        /// Four characters recovered from bytes 1 to 4, each byte read as one character code.
        /// </summary>
        public string conta;
        /// <summary>
        /// Optional "E" or "R" prefix chosen by byte 5, followed by three characters from bytes 6
        /// to 8.
        /// </summary>
        public string evento;
        public string particao;
        public string us_zn;
        public string contador;
        /// <summary>
        /// status_1_6 and status_1_4 come from the same byte 15 read with two different bit
        /// layouts. The caller picks whichever layout fits the device.
        /// </summary>
        public status_2 status_1_6;
        public status_evento_1_4 status_1_4;
        /// <summary>
        /// Decimal text of byte 14, while contador holds the same byte as hex; 0x1F gives "31" here
        /// and "1F" there.
        /// </summary>
        public string Contador_;

    }
    /// <summary>
    /// Generic eight-flag holder filled by binario_to_bit, where bit7 is the most significant bit
    /// and bit0 the least.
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

    #region 1.6.1.4
    /// <summary>
    /// Reads the first eight characters of a binary string, with index 0 as the most significant
    /// bit. "00000101" gives Eth_gprs=1, SimCard=0 and ip_via=1, with the upper five flags at 0. A
    /// string shorter than eight characters throws ArgumentOutOfRangeException, and a character
    /// other than a digit throws FormatException.
    /// </summary>
    public status_conexao binario_to_status_conexao(string binario)
    {
        var status = new status_conexao
        {
            bit_7 = Convert.ToInt32(binario.Substring(0, 1)),
            bit_6 = Convert.ToInt32(binario.Substring(1, 1)),
            bit_5 = Convert.ToInt32(binario.Substring(2, 1)),
            bit_4 = Convert.ToInt32(binario.Substring(3, 1)),
            bit_3 = Convert.ToInt32(binario.Substring(4, 1)),
            Eth_gprs = Convert.ToInt32(binario.Substring(5, 1)),
            SimCard = Convert.ToInt32(binario.Substring(6, 1)),
            ip_via = Convert.ToInt32(binario.Substring(7, 1))
        };
        return status;
    }
    #endregion

    /// <summary>
    /// Decodes the connection header from bytes 0 to 29, so the packet needs at least 30 bytes.
    /// </summary>
    public conexao_1_6_1_4 conexao_(byte[] pacote_)
    {
        // Declared without new. The compiler accepts this only because every field is assigned
        // before the return, so any field added to the struct must also be assigned here.
        conexao_1_6_1_4 cabecalho;
        cabecalho.comando = Conversion.Hex(pacote_[0]);
        // parte does not pad, so IMEI length depends on the byte values and is not a fixed 30
        // characters.
        cabecalho.IMEI = parte(pacote_, 1, 15);
        // Each byte is padded to two digits, so 0x0A contributes "0A" and the result is always 12
        // characters.
        cabecalho.MAC = formata_zero(Conversion.Hex(pacote_[16])) + formata_zero(Conversion.Hex(pacote_[17])) + formata_zero(Conversion.Hex(pacote_[18])) +
            formata_zero(Conversion.Hex(pacote_[19])) + formata_zero(Conversion.Hex(pacote_[20])) + formata_zero(Conversion.Hex(pacote_[21]));
        cabecalho.CONTA_A = formata_zero(Conversion.Hex(pacote_[22])) + formata_zero(Conversion.Hex(pacote_[23]));
        cabecalho.CONTA_B = formata_zero(Conversion.Hex(pacote_[24])) + formata_zero(Conversion.Hex(pacote_[25]));
        cabecalho.VERSAO = formata_zero(Conversion.Hex(pacote_[26]));
        cabecalho.Modelo = formata_zero(Conversion.Hex(pacote_[27]));
        cabecalho.Operadora = formata_zero(Conversion.Hex(pacote_[28]));
        // Byte 29 goes through hex then binary, so 0x05 becomes "00000101" before the flags are
        // split.
        cabecalho.Status = binario_to_status_conexao(hex_binario(Conversion.Hex(pacote_[29])));
        return cabecalho;
    }


    /// <summary>
    /// Decodes an event from bytes 0 to 15, so the packet needs at least 16 bytes.
    /// </summary>
    public Evento evento_(byte[] pacote_)
    {
        Evento status_1_6_1_4;
        status_1_6_1_4 = new Evento();
        status_1_6_1_4.comando = Conversion.Hex(pacote_[0]);
        // Bytes 1 to 4 go to hex and back to characters. 0x31 0x32 0x33 0x34 gives "31323334" and
        // then "1234". Any byte below 0x10 yields a single hex digit, which shifts the pairs; an
        // odd total length makes hex_to_char_ throw.
        status_1_6_1_4.conta = hex_to_char_(parte(pacote_, 1, 4));
        string evt = "";
        // Byte 5 must be an ASCII digit. 0x31 becomes "31", then "1", then 1, selecting "E", and
        // 0x33 selects "R" on the next test. Other digits leave the prefix empty, and a non-digit
        // character makes Convert.ToInt32 throw FormatException.
        if (Convert.ToInt32(hex_to_char_(Conversion.Hex(pacote_[5])))==1)
            evt = "E";
        if (Convert.ToInt32(hex_to_char_(Conversion.Hex(pacote_[5])))==3)
            evt = "R"; 
        // The prefix is joined to three characters from bytes 6 to 8, so 0x31 0x33 0x30 after an
        // "E" prefix gives "E130".
        status_1_6_1_4.evento = evt + hex_to_char_(parte(pacote_, 6, 8));
        // Encoding.ASCII takes two bytes from offset 9, and us_zn takes three bytes from offset
        // 11. Bytes above 0x7F are replaced with '?'.
        status_1_6_1_4.particao = Encoding.ASCII.GetString(pacote_, 9, 2);
        status_1_6_1_4.us_zn = Encoding.ASCII.GetString(pacote_, 11, 3);
        status_1_6_1_4.contador = Conversion.Hex(pacote_[14]);
        // Both layouts read the same byte. For 0x05 ("00000101"), the 1.6 layout sets
        // particao_A_status and particao_C_status, while the 1.4 layout sets particao_A_status and
        // problemas.
        status_1_6_1_4.status_1_6 = binario_to_status_evento_1_6(hex_binario(Conversion.Hex(pacote_[15])));
        status_1_6_1_4.status_1_4 = binario_to_status_evento_1_4(hex_binario(Conversion.Hex(pacote_[15])));
        status_1_6_1_4.Contador_ = Convert.ToInt32(pacote_[14]).ToString();
        return status_1_6_1_4;
    }





    public struct outros_1_4
    {
        public int bit_0;
        public int IP_canal;
        public int SimCard;
        public int bit_3;
        public int bit_4;
        public int bit_5;
        public int bit_6;
        public int bit_7;
    }
    public struct status_1_4
    {
        public string comando;
        public string GRPS_status;
        public string GPRS_sinal;
        public string GPRS_operadora;
        public outros_1_4 status;
    }
    public struct status_1
    {
        public int sirene_A_tocando;
        public int sirene_B_tocando;
        public int sirene_C_tocando;
        public int sirene_D_tocando;
        public int ip_via;
        public int simcard_via;
        public int Eth_gprs;
        public int Bit_7;
    }
    /// <summary>
    /// Filled by binario_to_status_evento_1_6. Partition A is the least significant bit and bit_7
    /// the most significant.
    /// </summary>
    public struct status_2
    {
        public int particao_A_status;
        public int particao_B_status;
        public int particao_C_status;
        public int particao_D_status;
        public int problema;
        public int sirene_tocando;
        public int bit_6;
        public int bit_7;
    }
    public struct status_1_6
    {
        public string comando;
        public status_1 status_1;
        public string sinal_gprs;
        public int particoes;
        public status_2 status_2;
        public string Conta_A;
        public string Conta_B;
        public string Conta_C;
        public string Conta_D;
        public byte K_;
    }
    public struct status_adicional_1_6
    {
        public string comando;
        public status_1 status_1;
        public string sinal_gprs;
        public int particoes;
        public string status_2;
        public string Conta_C;
        public string Conta_D;

    }

    /// <summary>
    /// Filled by binario_to_status_conexao. ip_via is the least significant bit and bit_7 the most
    /// significant; field order here runs from low bit to high bit.
    /// </summary>
    public struct status_conexao
    {
        public int ip_via;
        public int SimCard;
        public int Eth_gprs;
        public int bit_3;
        public int bit_4;
        public int bit_5;
        public int bit_6;
        public int bit_7;
    }
    /// <summary>
    /// Filled by binario_to_status_evento_1_4. particao_A_status is the least significant bit and
    /// bit_7 the most significant.
    /// </summary>
    public struct status_evento_1_4
    {
        public int particao_A_status;
        public int particao_B_status;
        public int problemas;
        public int sirene_principal;
        public int sirene_b_tocando;
        public int sistema_particionado;
        public int bit_6;
        public int bit_7;
    }




    /// <summary>
    /// Maps an eight-character binary string from the top bit down. bit_7 and bit_6 come first,
    /// then problema, sirene_tocando, and partitions D, C, B and A in the low four bits; "00010001"
    /// sets sirene_tocando and particao_A_status.
    /// </summary>
    public status_2 binario_to_status_evento_1_6(string binario)
    {
        var status_2 = new status_2
        {
            bit_7 = Convert.ToInt32(binario.Substring(0, 1)),
            bit_6 = Convert.ToInt32(binario.Substring(1, 1)),
            problema = Convert.ToInt32(binario.Substring(2, 1)),
            sirene_tocando = Convert.ToInt32(binario.Substring(3, 1)),
            particao_D_status = Convert.ToInt32(binario.Substring(4, 1)),
            particao_C_status = Convert.ToInt32(binario.Substring(5, 1)),
            particao_B_status = Convert.ToInt32(binario.Substring(6, 1)),
            particao_A_status = Convert.ToInt32(binario.Substring(7, 1))
        };


        return status_2;

    }
    /// <summary>
    /// Maps the same kind of string with the 1.4 layout. Below bit_7 and bit_6 come
    /// sistema_particionado, sirene_b_tocando, sirene_principal, problemas, then partitions B and A
    /// in the two lowest bits.
    /// </summary>
    public status_evento_1_4 binario_to_status_evento_1_4(string binario)
    {
        var status_2 = new status_evento_1_4
        {
            bit_7 = Convert.ToInt32(binario.Substring(0, 1)),
            bit_6 = Convert.ToInt32(binario.Substring(1, 1)),
            sistema_particionado = Convert.ToInt32(binario.Substring(2, 1)),
            sirene_b_tocando = Convert.ToInt32(binario.Substring(3, 1)),
            sirene_principal = Convert.ToInt32(binario.Substring(4, 1)),
            problemas = Convert.ToInt32(binario.Substring(5, 1)),
            particao_B_status = Convert.ToInt32(binario.Substring(6, 1)),
            particao_A_status = Convert.ToInt32(binario.Substring(7, 1))
        };

        return status_2;

    }
    #region 2.1.7.0

    /// <summary>
    /// Eight zone flags from one byte, where zona1 is the most significant bit and zona8 the least.
    /// ZN2 and ZN3 continue the same order for zones 9 to 16 and 17 to 24.
    /// </summary>
    public struct Bits_ZN1
    {
        public int zona1;
        public int zona2;
        public int zona3;
        public int zona4;
        public int zona5;
        public int zona6;
        public int zona7;
        public int zona8;
    }
    public struct Bits_ZN2
    {
        public int zona9;
        public int zona10;
        public int zona11;
        public int zona12;
        public int zona13;
        public int zona14;
        public int zona15;
        public int zona16;
    }
    public struct Bits_ZN3
    {
        public int zona17;
        public int zona18;
        public int zona19;
        public int zona20;
        public int zona21;
        public int zona22;
        public int zona23;
        public int zona24;
    }
    /// <summary>
    /// Same zone-per-bit layout as the ZN structs, filled from the next three packet bytes by
    /// BP1_binario_ to BP3_binario_.
    /// </summary>
    public struct Bits_BP1
    {
        public int zona1;
        public int zona2;
        public int zona3;
        public int zona4;
        public int zona5;
        public int zona6;
        public int zona7;
        public int zona8;
    }
    public struct Bits_BP2
    {
        public int zona9;
        public int zona10;
        public int zona11;
        public int zona12;
        public int zona13;
        public int zona14;
        public int zona15;
        public int zona16;
    }
    public struct Bits_BP3
    {
        public int zona17;
        public int zona18;
        public int zona19;
        public int zona20;
        public int zona21;
        public int zona22;
        public int zona23;
        public int zona24;
    }
    /// <summary>
    /// Filled by ST_binario_ from the top bit down: partition A and its stay flag, partition B and
    /// its stay flag, then PGM1 to PGM4 in the low nibble.
    /// </summary>
    public struct Bits_STATUS
    {
        public int Particao_A;
        public int PArticao_A_Stay;
        public int Particao_B;
        public int particao_B_Stay;
        public int PGM1;
        public int PGM2;
        public int PGM3;
        public int PGM4;
    }
    /// <summary>
    /// Filled by PB_binario_, with AC as the most significant bit and Ethernet as the least.
    /// </summary>
    public struct Bits_PRBL
    {
        public int AC;
        public int BAT;
        public int Sirene;
        public int Teclado;
        public int Sensores;
        public int LT;
        public int GPRS;
        public int Ethernet;
    }
    /// <summary>
    /// Filled by OT_binario_, with AUX_Ativo as the most significant bit and Mod_celular_problema
    /// as the least.
    /// </summary>
    public struct Bits_OT
    {
        public int AUX_Ativo;
        public int SMS_Normal;
        public int GPRS_Conectado;
        public int ETH_Contectado;
        public int Sirene_A_Ativada;
        public int Sirene_B_Ativada;
        public int Senha_4_6_digitos;
        public int Mod_celular_problema;
    }
    /// <summary>
    /// Declaration order is not bit order. PM1_binario_ reads sirene_B from the second-highest bit
    /// and bit2_sem_uso from the third, so the assignments in that method, not this list, define
    /// the layout.
    /// </summary>
    public struct Bits_Permissao_1
    {
        public int arme_desarme_particao_B;
        public int bit2_sem_uso;
        public int sirene_B;
        public int bit3_sem_uso;
        public int controlar_PGM1;
        public int controlar_PGM2;
        public int controlar_PGM3;
        public int controlar_PGM4;

    }
    /// <summary>
    /// Filled by PM2_binario_, with Z1_anulavel as the most significant bit; PM3 and PM4 continue
    /// the zone numbering in the same order.
    /// </summary>
    public struct Bits_Permissao_2
    {
        public int Z1_anulavel;
        public int Z2_anulavel;
        public int Z3_anulavel;
        public int Z4_anulavel;
        public int Z5_anulavel;
        public int Z6_anulavel;
        public int Z7_anulavel;
        public int Z8_anulavel;
    }
    public struct Bits_Permissao_3
    {
        public int Z9_anulavel;
        public int Z10_anulavel;
        public int Z11_anulavel;
        public int Z12_anulavel;
        public int Z13_anulavel;
        public int Z14_anulavel;
        public int Z15_anulavel;
        public int Z16_anulavel;
    }
    public struct Bits_Permissao_4
    {
        public int Z17_anulavel;
        public int Z18_anulavel;
        public int Z19_anulavel;
        public int Z20_anulavel;
        public int Z21_anulavel;
        public int Z22_anulavel;
        public int Z23_anulavel;
        public int Z24_anulavel;
    }

    /// <summary>
    /// Result of Trata_Resp_Active_v2. The bracketed numbers mark the packet byte where the
    /// following group starts.
    /// </summary>
    public struct Resp_Active_v2
    {
        public Bits_ZN1 ZN1;
        public Bits_ZN2 ZN2;
        public Bits_ZN3 ZN3;
        public Bits_BP1 BP1;
        public Bits_BP2 BP2;
        public Bits_BP3 BP3;
        public Bits_STATUS ST;
        public Bits_PRBL PB;
        public Bits_OT OT;
        public Bits_Permissao_1 PM1;
        public Bits_Permissao_2 PM2;
        public Bits_Permissao_3 PM3;
        public Bits_Permissao_4 PM4;
        /// <summary>
        /// Raw byte 14 divided by 14 with integer division, so the fraction is dropped.
        /// </summary>
        public int BAT_Nivel;
        public int GPRS_SINAL;
        //[16]
        public DateTime DATA_TIME;
        public string DATA_;
        public string HORA_;
        //[22]
        public string Conta_A;
        //[24]
        public string Conta_B;
        //[26]
        public Bits_ZN1 ZN_Habilitadas_1;
        public Bits_ZN2 ZN_Habilitadas_2;
        public Bits_ZN3 ZN_Habilitadas_3;
    }

    /// <summary>
    /// Decodes bytes 1 to 28, so the packet needs at least 29 bytes; byte 0 is not read.
    /// </summary>
    public Resp_Active_v2 Trata_Resp_Active_v2(byte[] pacote_)
    {
        // Declared without new, so every member must be assigned before the return or the code
        // will not compile.
        Resp_Active_v2 _Resp_Active_v2;

        // Bytes 1 to 13 each fill one flag struct in order: zones, bypass, status, problems, other
        // flags and four permission bytes.
        _Resp_Active_v2.ZN1 = ZN1_binario_(pacote_[1]);
        _Resp_Active_v2.ZN2 = ZN2_binario_(pacote_[2]);
        _Resp_Active_v2.ZN3 = ZN3_binario_(pacote_[3]);
        _Resp_Active_v2.BP1 = BP1_binario_(pacote_[4]);
        _Resp_Active_v2.BP2 = BP2_binario_(pacote_[5]);
        _Resp_Active_v2.BP3 = BP3_binario_(pacote_[6]);
        _Resp_Active_v2.ST = ST_binario_(pacote_[7]);
        _Resp_Active_v2.PB = PB_binario_(pacote_[8]);
        _Resp_Active_v2.OT = OT_binario_(pacote_[9]);
        _Resp_Active_v2.PM1 = PM1_binario_(pacote_[10]);
        _Resp_Active_v2.PM2 = PM2_binario_(pacote_[11]);
        _Resp_Active_v2.PM3 = PM3_binario_(pacote_[12]);
        _Resp_Active_v2.PM4 = PM4_binario_(pacote_[13]);
        // 0xD2 is 210, and 210 / 14 gives 15; 0x0D is 13, which gives 0.
        _Resp_Active_v2.BAT_Nivel = hex_to_Dec_(Conversion.Hex(pacote_[14])) / 14;
        _Resp_Active_v2.GPRS_SINAL = hex_to_Dec_(Conversion.Hex(pacote_[15]));
        // Day, month and year come from bytes 19, 20 and 21, while hour, minute and second come
        // from bytes 18, 17 and 16, in reverse order. Bytes 0x30 0x15 0x09 0x25 0x12 0x23 at
        // offsets 16 to 21 give "25/12/23 09:15:30". A byte with a hex letter, or a value out of
        // range such as 0x32 for month, makes ParseExact throw FormatException.
        DateTime DateTime = DateTime.ParseExact(formata_zero(Conversion.Hex(pacote_[19])) + "/" + formata_zero(Conversion.Hex(pacote_[20])) + "/" + formata_zero(Conversion.Hex(pacote_[21])) + " " + formata_zero(Conversion.Hex(pacote_[18])) + ":" + formata_zero(Conversion.Hex(pacote_[17])) + ":" + formata_zero(Conversion.Hex(pacote_[16])), "dd/MM/yy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        _Resp_Active_v2.DATA_TIME = DateTime;
        // Built from the same bytes and order as the parse string above, so any change to one must
        // be copied to the others.
        _Resp_Active_v2.DATA_ = formata_zero(Conversion.Hex(pacote_[19])) + "/" + formata_zero(Conversion.Hex(pacote_[20])) + "/" + formata_zero(Conversion.Hex(pacote_[21]));
        _Resp_Active_v2.HORA_ = formata_zero(Conversion.Hex(pacote_[18])) + ":" + formata_zero(Conversion.Hex(pacote_[17])) + ":" + formata_zero(Conversion.Hex(pacote_[16]));


        // Two padded bytes give four digits, so 0x01 0x02 gives "0102" and 0x12 0x34 gives "1234".
        _Resp_Active_v2.Conta_A = formata_zero(Conversion.Hex(pacote_[22])) + formata_zero(Conversion.Hex(pacote_[23]));
        _Resp_Active_v2.Conta_B = formata_zero(Conversion.Hex(pacote_[24])) + formata_zero(Conversion.Hex(pacote_[25]));
        // Bytes 26 to 28 use the same MSB-first zone order as ZN1 to ZN3.
        _Resp_Active_v2.ZN_Habilitadas_1 = ZN_Habilitadas_1_binario_(pacote_[26]);
        _Resp_Active_v2.ZN_Habilitadas_2 = ZN_Habilitadas_2_binario_(pacote_[27]);
        _Resp_Active_v2.ZN_Habilitadas_3 = ZN_Habilitadas_3_binario_(pacote_[28]);

        return _Resp_Active_v2;
    }





    /// <summary>
    /// Index 0 of the string fills bit7 and index 7 fills bit0. The string needs at least eight
    /// characters of '0' or '1'.
    /// </summary>
    private bit_ binario_to_bit(string binario)
    {
        var status = new bit_
        {
            bit7 = Convert.ToInt32(binario.Substring(0, 1)),
            bit6 = Convert.ToInt32(binario.Substring(1, 1)),
            bit5 = Convert.ToInt32(binario.Substring(2, 1)),
            bit4 = Convert.ToInt32(binario.Substring(3, 1)),
            bit3 = Convert.ToInt32(binario.Substring(4, 1)),
            bit2 = Convert.ToInt32(binario.Substring(5, 1)),
            bit1 = Convert.ToInt32(binario.Substring(6, 1)),
            bit0 = Convert.ToInt32(binario.Substring(7, 1)),
        };


        return status;




    }
    /// <summary>
    /// Converts a hex string to binary and left-pads it to eight characters. "5" gives 5, then
    /// "101"; the loop limit is 8 - 3 - 1 = 4, so five zeros are inserted, giving "00000101". Input
    /// above FF yields more than eight characters and is not trimmed.
    /// </summary>
    private string hex_binario(string dado)
    {
        string valor_conv;
        valor_conv = Convert.ToString((Convert.ToInt32(dado, 16)), 2);

        // The limit is one less than the missing width because the loop runs inclusively. A full
        // eight-bit string makes the limit -1, so no zero is added.
        for (int limite = 8 - valor_conv.Length - 1, i = 0; i <= limite; i++)
        {
            valor_conv = valor_conv.Insert(0, "0");
        }
        return valor_conv;
    }
    /// <summary>
    /// Joins the unpadded hex of bytes de to ate, both included. 0x41 0x05 gives "415", so the
    /// result's length depends on the values, not only on the count.
    /// </summary>
    private string parte(byte[] dados, int de, int ate)
    {
        int i;
        string valor = string.Empty;
        for (i = de; i <= ate; i++)
        {
            valor = valor + Conversion.Hex(dados[i]);
        }
        return valor;
    }
    /// <summary>
    /// Returns tempo - 1 as a byte when that result lies between 1 and 20, and 0 otherwise. tempo 5
    /// returns 4, tempo 21 returns 20, and tempo 1 or 22 returns 0.
    /// </summary>
    public byte byte_keep_live(int tempo)
    {
        // The decrement comes before every comparison, so each branch tests the shifted value, not
        // the argument as passed.
        tempo = tempo - 1;
        if (tempo == 1)
        {
            return 1;
        }
        else if (tempo == 2)
        {
            return 2;
        }
        else if (tempo == 3)
        {
            return 3;
        }
        else if (tempo == 4)
        {
            return 4;
        }
        else if (tempo == 5)
        {
            return 5;
        }
        else if (tempo == 6)
        {
            return 6;
        }
        else if (tempo == 7)
        {
            return 7;
        }
        else if (tempo == 8)
        {
            return 8;
        }
        else if (tempo == 9)
        {
            return 9;
        }
        else if (tempo == 10)
        {
            return 10;
        }
        else if (tempo == 11)
        {
            return 11;
        }
        else if (tempo == 12)
        {
            return 12;
        }
        else if (tempo == 13)
        {
            return 13;
        }
        else if (tempo == 14)
        {
            return 14;
        }
        else if (tempo == 15)
        {
            return 15;
        }
        else if (tempo == 16)
        {
            return 16;
        }
        else if (tempo == 17)
        {
            return 17;
        }
        else if (tempo == 18)
        {
            return 18;
        }
        else if (tempo == 19)
        {
            return 19;
        }
        else if (tempo == 20)
        {
            return 20;
        }
        // Reached for any shifted value outside 1 to 20, including zero and negatives.
        return 0;
    }

    /// <summary>
    /// Splits one byte into zones 1 to 8, most significant bit first. 0x81 gives "10000001", so
    /// zona1 and zona8 are 1 and the rest are 0.
    /// </summary>
    public Bits_ZN1 ZN1_binario_(byte byte_)
    {
        Bits_ZN1 _ZN1;

        _ZN1 = new Bits_ZN1();

        string valor_conv;
        // Conversion.Hex drops leading zeros, so hex_binario must re-pad to eight bits before
        // fixed positions are read.
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _ZN1.zona1 = Convert.ToInt32(valor_conv.Substring(0, 1));
        _ZN1.zona2 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _ZN1.zona3 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _ZN1.zona4 = Convert.ToInt32(valor_conv.Substring(3, 1));
        _ZN1.zona5 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _ZN1.zona6 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _ZN1.zona7 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _ZN1.zona8 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _ZN1;
    }
    /// <summary>
    /// Same bit order as ZN1_binario_, for zones 9 to 16 from byte 2 of the v2 packet.
    /// </summary>
    public Bits_ZN2 ZN2_binario_(byte byte_)
    {
        Bits_ZN2 _ZN2;

        _ZN2 = new Bits_ZN2();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _ZN2.zona9 = Convert.ToInt32(valor_conv.Substring(0, 1));
        _ZN2.zona10 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _ZN2.zona11 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _ZN2.zona12 = Convert.ToInt32(valor_conv.Substring(3, 1));
        _ZN2.zona13 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _ZN2.zona14 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _ZN2.zona15 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _ZN2.zona16 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _ZN2;
    }
    /// <summary>
    /// Same bit order for zones 17 to 24, from byte 3 of the v2 packet.
    /// </summary>
    public Bits_ZN3 ZN3_binario_(byte byte_)
    {
        Bits_ZN3 _ZN3;

        _ZN3 = new Bits_ZN3();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _ZN3.zona17 = Convert.ToInt32(valor_conv.Substring(0, 1));
        _ZN3.zona18 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _ZN3.zona19 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _ZN3.zona20 = Convert.ToInt32(valor_conv.Substring(3, 1));
        _ZN3.zona21 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _ZN3.zona22 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _ZN3.zona23 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _ZN3.zona24 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _ZN3;
    }
    /// <summary>
    /// Bypass flags for zones 1 to 8 from byte 4, with zona1 at the most significant bit; BP2 and
    /// BP3 follow on bytes 5 and 6.
    /// </summary>
    public Bits_BP1 BP1_binario_(byte byte_)
    {
        Bits_BP1 _BYP1;

        _BYP1 = new Bits_BP1();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _BYP1.zona1 = Convert.ToInt32(valor_conv.Substring(0, 1));
        _BYP1.zona2 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _BYP1.zona3 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _BYP1.zona4 = Convert.ToInt32(valor_conv.Substring(3, 1));
        _BYP1.zona5 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _BYP1.zona6 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _BYP1.zona7 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _BYP1.zona8 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _BYP1;
    }
    public Bits_BP2 BP2_binario_(byte byte_)
    {
        Bits_BP2 _BYP2;

        _BYP2 = new Bits_BP2();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _BYP2.zona9 = Convert.ToInt32(valor_conv.Substring(0, 1));
        _BYP2.zona10 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _BYP2.zona11 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _BYP2.zona12 = Convert.ToInt32(valor_conv.Substring(3, 1));
        _BYP2.zona13 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _BYP2.zona14 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _BYP2.zona15 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _BYP2.zona16 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _BYP2;
    }
    public Bits_BP3 BP3_binario_(byte byte_)
    {
        Bits_BP3 _BYP3;

        _BYP3 = new Bits_BP3();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _BYP3.zona17 = Convert.ToInt32(valor_conv.Substring(0, 1));
        _BYP3.zona18 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _BYP3.zona19 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _BYP3.zona20 = Convert.ToInt32(valor_conv.Substring(3, 1));
        _BYP3.zona21 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _BYP3.zona22 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _BYP3.zona23 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _BYP3.zona24 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _BYP3;
    }
    /// <summary>
    /// 0xC1 gives "11000001", which sets Particao_A, PArticao_A_Stay and PGM4.
    /// </summary>
    public Bits_STATUS ST_binario_(byte byte_)
    {
        Bits_STATUS _ST;

        _ST = new Bits_STATUS();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _ST.Particao_A = Convert.ToInt32(valor_conv.Substring(0, 1));
        _ST.PArticao_A_Stay = Convert.ToInt32(valor_conv.Substring(1, 1));
        _ST.Particao_B = Convert.ToInt32(valor_conv.Substring(2, 1));
        _ST.particao_B_Stay = Convert.ToInt32(valor_conv.Substring(3, 1));
        _ST.PGM1 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _ST.PGM2 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _ST.PGM3 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _ST.PGM4 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _ST;
    }
    /// <summary>
    /// AC is read from the top bit and Ethernet from the bottom; 0x80 sets only AC.
    /// </summary>
    public Bits_PRBL PB_binario_(byte byte_)
    {
        Bits_PRBL _PB;

        _PB = new Bits_PRBL();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _PB.AC = Convert.ToInt32(valor_conv.Substring(0, 1));
        _PB.BAT = Convert.ToInt32(valor_conv.Substring(1, 1));
        _PB.Sirene = Convert.ToInt32(valor_conv.Substring(2, 1));
        _PB.Teclado = Convert.ToInt32(valor_conv.Substring(3, 1));
        _PB.Sensores = Convert.ToInt32(valor_conv.Substring(4, 1));
        _PB.LT = Convert.ToInt32(valor_conv.Substring(5, 1));
        _PB.GPRS = Convert.ToInt32(valor_conv.Substring(6, 1));
        _PB.Ethernet = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _PB;
    }
    /// <summary>
    /// 0x20 gives "00100000", which sets only GPRS_Conectado.
    /// </summary>
    public Bits_OT OT_binario_(byte byte_)
    {
        Bits_OT _OT;

        _OT = new Bits_OT();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _OT.AUX_Ativo = Convert.ToInt32(valor_conv.Substring(0, 1));
        _OT.SMS_Normal = Convert.ToInt32(valor_conv.Substring(1, 1));
        _OT.GPRS_Conectado = Convert.ToInt32(valor_conv.Substring(2, 1));
        _OT.ETH_Contectado = Convert.ToInt32(valor_conv.Substring(3, 1));
        _OT.Sirene_A_Ativada = Convert.ToInt32(valor_conv.Substring(4, 1));
        _OT.Sirene_B_Ativada = Convert.ToInt32(valor_conv.Substring(5, 1));
        _OT.Senha_4_6_digitos = Convert.ToInt32(valor_conv.Substring(6, 1));
        _OT.Mod_celular_problema = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _OT;
    }
    /// <summary>
    /// The assignments below fix the bit positions. sirene_B takes index 1 and bit2_sem_uso takes
    /// index 2, even though the struct lists them the other way round.
    /// </summary>
    public Bits_Permissao_1 PM1_binario_(byte byte_)
    {
        Bits_Permissao_1 _Bits_PM1;

        _Bits_PM1 = new Bits_Permissao_1();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _Bits_PM1.arme_desarme_particao_B = Convert.ToInt32(valor_conv.Substring(0, 1));
        _Bits_PM1.sirene_B = Convert.ToInt32(valor_conv.Substring(1, 1));
        _Bits_PM1.bit2_sem_uso = Convert.ToInt32(valor_conv.Substring(2, 1));
        _Bits_PM1.bit3_sem_uso = Convert.ToInt32(valor_conv.Substring(3, 1));
        _Bits_PM1.controlar_PGM1 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _Bits_PM1.controlar_PGM2 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _Bits_PM1.controlar_PGM3 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _Bits_PM1.controlar_PGM4 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _Bits_PM1;
    }
    /// <summary>
    /// Zone 1 is read from the most significant bit, as in the zone and bypass decoders; PM3 and
    /// PM4 continue with zones 9 to 24.
    /// </summary>
    public Bits_Permissao_2 PM2_binario_(byte byte_)
    {
        Bits_Permissao_2 _Bits_PM2;

        _Bits_PM2 = new Bits_Permissao_2();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _Bits_PM2.Z1_anulavel = Convert.ToInt32(valor_conv.Substring(0, 1));
        _Bits_PM2.Z2_anulavel = Convert.ToInt32(valor_conv.Substring(1, 1));
        _Bits_PM2.Z3_anulavel = Convert.ToInt32(valor_conv.Substring(2, 1));
        _Bits_PM2.Z4_anulavel = Convert.ToInt32(valor_conv.Substring(3, 1));
        _Bits_PM2.Z5_anulavel = Convert.ToInt32(valor_conv.Substring(4, 1));
        _Bits_PM2.Z6_anulavel = Convert.ToInt32(valor_conv.Substring(5, 1));
        _Bits_PM2.Z7_anulavel = Convert.ToInt32(valor_conv.Substring(6, 1));
        _Bits_PM2.Z8_anulavel = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _Bits_PM2;
    }
    public Bits_Permissao_3 PM3_binario_(byte byte_)
    {
        Bits_Permissao_3 _Bits_PM3;

        _Bits_PM3 = new Bits_Permissao_3();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _Bits_PM3.Z9_anulavel = Convert.ToInt32(valor_conv.Substring(0, 1));
        _Bits_PM3.Z10_anulavel = Convert.ToInt32(valor_conv.Substring(1, 1));
        _Bits_PM3.Z11_anulavel = Convert.ToInt32(valor_conv.Substring(2, 1));
        _Bits_PM3.Z12_anulavel = Convert.ToInt32(valor_conv.Substring(3, 1));
        _Bits_PM3.Z13_anulavel = Convert.ToInt32(valor_conv.Substring(4, 1));
        _Bits_PM3.Z14_anulavel = Convert.ToInt32(valor_conv.Substring(5, 1));
        _Bits_PM3.Z15_anulavel = Convert.ToInt32(valor_conv.Substring(6, 1));
        _Bits_PM3.Z16_anulavel = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _Bits_PM3;
    }
    public Bits_Permissao_4 PM4_binario_(byte byte_)
    {
        Bits_Permissao_4 _Bits_PM4;

        _Bits_PM4 = new Bits_Permissao_4();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _Bits_PM4.Z17_anulavel = Convert.ToInt32(valor_conv.Substring(0, 1));
        _Bits_PM4.Z18_anulavel = Convert.ToInt32(valor_conv.Substring(1, 1));
        _Bits_PM4.Z19_anulavel = Convert.ToInt32(valor_conv.Substring(2, 1));
        _Bits_PM4.Z20_anulavel = Convert.ToInt32(valor_conv.Substring(3, 1));
        _Bits_PM4.Z21_anulavel = Convert.ToInt32(valor_conv.Substring(4, 1));
        _Bits_PM4.Z22_anulavel = Convert.ToInt32(valor_conv.Substring(5, 1));
        _Bits_PM4.Z23_anulavel = Convert.ToInt32(valor_conv.Substring(6, 1));
        _Bits_PM4.Z24_anulavel = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _Bits_PM4;
    }
    /// <summary>
    /// Same mapping as ZN1_binario_, applied to the enabled-zone byte 26 of the v2 packet.
    /// </summary>
    public Bits_ZN1 ZN_Habilitadas_1_binario_(byte byte_)
    {
        Bits_ZN1 _ZN1;

        _ZN1 = new Bits_ZN1();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _ZN1.zona1 = Convert.ToInt32(valor_conv.Substring(0, 1));
        _ZN1.zona2 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _ZN1.zona3 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _ZN1.zona4 = Convert.ToInt32(valor_conv.Substring(3, 1));
        _ZN1.zona5 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _ZN1.zona6 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _ZN1.zona7 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _ZN1.zona8 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _ZN1;
    }
    /// <summary>
    /// Same mapping as ZN2_binario_, applied to byte 27.
    /// </summary>
    public Bits_ZN2 ZN_Habilitadas_2_binario_(byte byte_)
    {
        Bits_ZN2 _ZN2;

        _ZN2 = new Bits_ZN2();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _ZN2.zona9 = Convert.ToInt32(valor_conv.Substring(0, 1));
        _ZN2.zona10 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _ZN2.zona11 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _ZN2.zona12 = Convert.ToInt32(valor_conv.Substring(3, 1));
        _ZN2.zona13 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _ZN2.zona14 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _ZN2.zona15 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _ZN2.zona16 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _ZN2;
    }
    /// <summary>
    /// Same mapping as ZN3_binario_, applied to byte 28.
    /// </summary>
    public Bits_ZN3 ZN_Habilitadas_3_binario_(byte byte_)
    {
        Bits_ZN3 _ZN3;

        _ZN3 = new Bits_ZN3();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));

        _ZN3.zona17 = Convert.ToInt32(valor_conv.Substring(0, 1));
        _ZN3.zona18 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _ZN3.zona19 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _ZN3.zona20 = Convert.ToInt32(valor_conv.Substring(3, 1));
        _ZN3.zona21 = Convert.ToInt32(valor_conv.Substring(4, 1));
        _ZN3.zona22 = Convert.ToInt32(valor_conv.Substring(5, 1));
        _ZN3.zona23 = Convert.ToInt32(valor_conv.Substring(6, 1));
        _ZN3.zona24 = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _ZN3;
    }

    #endregion

    #region 3.x.y.z

    /// <summary>
    /// Result of Trata_Resp_Active_v3_v4. Most members are hex text, padded or unpadded as set in
    /// that method.
    /// </summary>
    public struct Resp_Active_v3_v4
    {
        public string MODELO;
        public string PARTICOES;
        public DateTime DATA_HORA;
        public string Data;
        public string Hora;
        public int Bateria_nivel;
        public Bits_PRBL_1_ problema1;
        public Bits_PRBL_2_ problema2;
        public Bits_PRBL_3_ problema3;
        public Bits_PRBL_4_ problema4;
        public Bits_Status_PGM_ PGMs;
        public string Operadora;
        public string Tipo_conexao_IP1;
        public string Tipo_conexao_IP2;
        public string Conta_A;
        public string Conta_B;
        public string Conta_C;
        public string Conta_D;
        public string Status_A;
        public string Status_B;
        public string status_C; // dispoíveis na particionada para as particoes C
        public string status_D; // dispoíveis na particionada para as particoes D
        /// <summary>
        /// Index 0 holds an empty string, so Zonas[n] is zone n for n from 1 to 32. The array holds
        /// 33 entries.
        /// </summary>
        public string[] Zonas;
        public string Eletrificador;
    }
    public struct Bits_PRBL_1_
    {
        public int bateria_rf;
        public int supervisao_rf;
        public int sobrecarga_aux;
        public int tamper;
        public int DHCP;
        public int cabo_ethernet;
        public int modulo_gsm;
        public int sms;
    };
    public struct Bits_PRBL_2_
    {
        public int ethernet;
        public int GPRS;
        public int linha_telefonica;
        public int curto_zona;
        public int teclado;
        public int sirene;
        public int bateria;
        public int AC;
    };
    public struct Bits_PRBL_3_
    {
        public int bateria_invertida_curto;
        public int problema_ip_2;
        public int problema_ip_1;
        public int problema_dns;
        public int falta_ac_teclado;
        public int _uso_futuro;
        public int senha_wifi_invalida;
        public int falha_na_autenticacao_wifi;
    }
    public struct Bits_PRBL_4_
    {
        public int problema_SSID_nao_encontrado_wifi;
        public int conflito_ip;
        public int uso_futuro_3;
        public int problema_ddns;
        public int problema_nofiticacao;
        public int problema_modulo_ethernet;
        public int nivel_sinal_gsm;
        public int sim_card_invalido; //1 --> problema com o sim card
    }

    public struct Bits_Status_PGM_
    {
        public int PGM1_Habilitada;
        public int PGM2_Habilitada;
        public int PGM3_Habilitada;
        public int PGM4_Habilitada;
        public int PGM1_Acionada;
        public int PGM2_Acionada;
        public int PGM3_Acionada;
        public int PGM4_Acionada;
    };
    /// <summary>
    /// Result of Trata_Resp_Active_v3_v4_senha; each member is the unpadded hex of one of the first
    /// five bytes.
    /// </summary>
    public struct Resp_Active_v3_v4_senha
    {
        public string Operador;
        public string Segundo;
        public string Comando;
        public string Resposta;
        public string _K;
    };
    /// <summary>
    /// Reads up to byte 64, so the packet needs at least 65 bytes. Bytes 0 and 16 are not read.
    /// </summary>
    public Resp_Active_v3_v4 Trata_Resp_Active_v3_v4(byte[] pacote_)
    {
        Resp_Active_v3_v4 _Resp_Active_v3_v4;

        _Resp_Active_v3_v4.MODELO = Conversion.Hex(pacote_[1]);
        _Resp_Active_v3_v4.PARTICOES = Conversion.Hex(pacote_[2]);
        // Unlike v2, the time bytes run in order: bytes 3, 4 and 5 are hour, minute and second,
        // and bytes 6, 7 and 8 are day, month and year. 0x09 0x15 0x30 0x25 0x12 0x23 gives
        // "25/12/23 09:15:30".
        DateTime DateTime = DateTime.ParseExact(formata_zero(Conversion.Hex(pacote_[6])) + "/" + formata_zero(Conversion.Hex(pacote_[7])) + "/" + formata_zero(Conversion.Hex(pacote_[8])) + " " + formata_zero(Conversion.Hex(pacote_[3])) + ":" + formata_zero(Conversion.Hex(pacote_[4])) + ":" + formata_zero(Conversion.Hex(pacote_[5])), "dd/MM/yy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        _Resp_Active_v3_v4.DATA_HORA = DateTime;
        _Resp_Active_v3_v4.Data = formata_zero(Conversion.Hex(pacote_[6])) + "/" + formata_zero(Conversion.Hex(pacote_[7])) + "/" + formata_zero(Conversion.Hex(pacote_[8]));
        _Resp_Active_v3_v4.Hora = formata_zero(Conversion.Hex(pacote_[3])) + ":" + formata_zero(Conversion.Hex(pacote_[4])) + ":" + formata_zero(Conversion.Hex(pacote_[5]));
        // Same scaling as v2: byte 9 is divided by 14 with integer division, so 0xD2 gives 15.
        _Resp_Active_v3_v4.Bateria_nivel = hex_to_Dec_(Conversion.Hex(pacote_[9])) / 14;

        // Bytes 10 to 13 each carry eight problem flags, and byte 14 carries PGM state.
        _Resp_Active_v3_v4.problema1 = problema1_binario_(pacote_[10]);
        _Resp_Active_v3_v4.problema2 = problema2_binario_(pacote_[11]);
        _Resp_Active_v3_v4.problema3 = problema3_binario_(pacote_[12]);
        _Resp_Active_v3_v4.problema4 = problema4_binario_(pacote_[13]);

        _Resp_Active_v3_v4.PGMs = Bits_Status_PGM_binario_(pacote_[14]);
        _Resp_Active_v3_v4.Operadora = formata_zero(Conversion.Hex(pacote_[15]));

        // Left unpadded, so a connection type byte 0x01 is stored as "1", not "01".
        _Resp_Active_v3_v4.Tipo_conexao_IP1 = Conversion.Hex(pacote_[17]);
        _Resp_Active_v3_v4.Tipo_conexao_IP2 = Conversion.Hex(pacote_[18]);

        // Accounts A to D take two bytes each from offsets 19 to 26 and give four padded hex
        // digits.
        _Resp_Active_v3_v4.Conta_A = formata_zero(Conversion.Hex(pacote_[19])) + formata_zero(Conversion.Hex(pacote_[20]));
        _Resp_Active_v3_v4.Conta_B = formata_zero(Conversion.Hex(pacote_[21])) + formata_zero(Conversion.Hex(pacote_[22]));
        _Resp_Active_v3_v4.Conta_C = formata_zero(Conversion.Hex(pacote_[23])) + formata_zero(Conversion.Hex(pacote_[24]));
        _Resp_Active_v3_v4.Conta_D = formata_zero(Conversion.Hex(pacote_[25])) + formata_zero(Conversion.Hex(pacote_[26]));

        // Status bytes 27 to 30 are padded to two digits, so 0x03 gives "03".
        _Resp_Active_v3_v4.Status_A = formata_zero(Conversion.Hex(pacote_[27]));
        _Resp_Active_v3_v4.Status_B = formata_zero(Conversion.Hex(pacote_[28]));
        _Resp_Active_v3_v4.status_C = formata_zero(Conversion.Hex(pacote_[29]));
        _Resp_Active_v3_v4.status_D = formata_zero(Conversion.Hex(pacote_[30]));

        // Byte 31 is stored in Zonas[1] and byte 62 in Zonas[32]. Values are unpadded hex, so 0x0A
        // is stored as "A".
        _Resp_Active_v3_v4.Zonas = new string[] {
"", Conversion.Hex(pacote_[31]),
Conversion.Hex(pacote_[32]),
Conversion.Hex(pacote_[33]),
 Conversion.Hex(pacote_[34]),
 Conversion.Hex(pacote_[35]),
Conversion.Hex(pacote_[36]),
Conversion.Hex(pacote_[37]),
Conversion.Hex(pacote_[38]),
Conversion.Hex(pacote_[39]),
 Conversion.Hex(pacote_[40]),
Conversion.Hex(pacote_[41]),
Conversion.Hex(pacote_[42]),
 Conversion.Hex(pacote_[43]),
Conversion.Hex(pacote_[44]),
 Conversion.Hex(pacote_[45]),
Conversion.Hex(pacote_[46]),
Conversion.Hex(pacote_[47]),
Conversion.Hex(pacote_[48]),
Conversion.Hex(pacote_[49]),
Conversion.Hex(pacote_[50]),
Conversion.Hex(pacote_[51]),
Conversion.Hex(pacote_[52]),
Conversion.Hex(pacote_[53]),
Conversion.Hex(pacote_[54]),
Conversion.Hex(pacote_[55]),
Conversion.Hex(pacote_[56]),
Conversion.Hex(pacote_[57]),
Conversion.Hex(pacote_[58]),
Conversion.Hex(pacote_[59]),
Conversion.Hex(pacote_[60]),
Conversion.Hex(pacote_[61]),
Conversion.Hex(pacote_[62])};

        _Resp_Active_v3_v4.Eletrificador = Conversion.Hex(pacote_[63]);
        _Resp_Active_v3_v4.Eletrificador = Conversion.Hex(pacote_[64]);

        return _Resp_Active_v3_v4;
    }
    /// <summary>
    /// Needs at least five bytes. Each of bytes 0 to 4 becomes unpadded hex text.
    /// </summary>
    public Resp_Active_v3_v4_senha Trata_Resp_Active_v3_v4_senha(byte[] pacote_)// senha 4 digitos
    {
        Resp_Active_v3_v4_senha _Resp_Active_v3_v4_senha;
        _Resp_Active_v3_v4_senha.Operador = Conversion.Hex(pacote_[0]);
        _Resp_Active_v3_v4_senha.Segundo = Conversion.Hex(pacote_[1]);
        _Resp_Active_v3_v4_senha.Comando = Conversion.Hex(pacote_[2]);
        _Resp_Active_v3_v4_senha.Resposta = Conversion.Hex(pacote_[3]);
        _Resp_Active_v3_v4_senha._K = Conversion.Hex(pacote_[4]);
        return _Resp_Active_v3_v4_senha;
    }

    /// <summary>
    /// bateria_rf is read from the most significant bit and sms from the least; 0x10 sets only
    /// tamper.
    /// </summary>
    private Bits_PRBL_1_ problema1_binario_(byte byte_)
    {
        Bits_PRBL_1_ _Bits_PRBL_1_;

        _Bits_PRBL_1_ = new Bits_PRBL_1_();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));


        _Bits_PRBL_1_.bateria_rf = Convert.ToInt32(valor_conv.Substring(0, 1));
        _Bits_PRBL_1_.supervisao_rf = Convert.ToInt32(valor_conv.Substring(1, 1));
        _Bits_PRBL_1_.sobrecarga_aux = Convert.ToInt32(valor_conv.Substring(2, 1));
        _Bits_PRBL_1_.tamper = Convert.ToInt32(valor_conv.Substring(3, 1));
        _Bits_PRBL_1_.DHCP = Convert.ToInt32(valor_conv.Substring(4, 1));
        _Bits_PRBL_1_.cabo_ethernet = Convert.ToInt32(valor_conv.Substring(5, 1));
        _Bits_PRBL_1_.modulo_gsm = Convert.ToInt32(valor_conv.Substring(6, 1));
        _Bits_PRBL_1_.sms = Convert.ToInt32(valor_conv.Substring(7, 1));


        return _Bits_PRBL_1_;
    }
    /// <summary>
    /// ethernet is read from the most significant bit and AC from the least; 0x03 sets bateria and
    /// AC.
    /// </summary>
    private Bits_PRBL_2_ problema2_binario_(byte byte_)
    {
        Bits_PRBL_2_ _Bits_PRBL_1_;

        _Bits_PRBL_1_ = new Bits_PRBL_2_();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));


        _Bits_PRBL_1_.ethernet = Convert.ToInt32(valor_conv.Substring(0, 1));
        _Bits_PRBL_1_.GPRS = Convert.ToInt32(valor_conv.Substring(1, 1));
        _Bits_PRBL_1_.linha_telefonica = Convert.ToInt32(valor_conv.Substring(2, 1));
        _Bits_PRBL_1_.curto_zona = Convert.ToInt32(valor_conv.Substring(3, 1));
        _Bits_PRBL_1_.teclado = Convert.ToInt32(valor_conv.Substring(4, 1));
        _Bits_PRBL_1_.sirene = Convert.ToInt32(valor_conv.Substring(5, 1));
        _Bits_PRBL_1_.bateria = Convert.ToInt32(valor_conv.Substring(6, 1));
        _Bits_PRBL_1_.AC = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _Bits_PRBL_1_;
    }
    /// <summary>
    /// bateria_invertida_curto is read from the most significant bit and falha_na_autenticacao_wifi
    /// from the least.
    /// </summary>
    private Bits_PRBL_3_ problema3_binario_(byte byte_)
    {
        Bits_PRBL_3_ _Bits_PRBL_1_;

        _Bits_PRBL_1_ = new Bits_PRBL_3_();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));


        _Bits_PRBL_1_.bateria_invertida_curto = Convert.ToInt32(valor_conv.Substring(0, 1));
        _Bits_PRBL_1_.problema_ip_2 = Convert.ToInt32(valor_conv.Substring(1, 1));
        _Bits_PRBL_1_.problema_ip_1 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _Bits_PRBL_1_.problema_dns = Convert.ToInt32(valor_conv.Substring(3, 1));
        _Bits_PRBL_1_.falta_ac_teclado = Convert.ToInt32(valor_conv.Substring(4, 1));
        _Bits_PRBL_1_._uso_futuro = Convert.ToInt32(valor_conv.Substring(5, 1));
        _Bits_PRBL_1_.senha_wifi_invalida = Convert.ToInt32(valor_conv.Substring(6, 1));
        _Bits_PRBL_1_.falha_na_autenticacao_wifi = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _Bits_PRBL_1_;
    }
    /// <summary>
    /// problema_SSID_nao_encontrado_wifi is read from the most significant bit and
    /// sim_card_invalido from the least.
    /// </summary>
    private Bits_PRBL_4_ problema4_binario_(byte byte_)
    {
        Bits_PRBL_4_ _Bits_PRBL_1_;

        _Bits_PRBL_1_ = new Bits_PRBL_4_();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));


        _Bits_PRBL_1_.problema_SSID_nao_encontrado_wifi = Convert.ToInt32(valor_conv.Substring(0, 1));
        _Bits_PRBL_1_.conflito_ip = Convert.ToInt32(valor_conv.Substring(1, 1));
        _Bits_PRBL_1_.uso_futuro_3 = Convert.ToInt32(valor_conv.Substring(2, 1));
        _Bits_PRBL_1_.problema_ddns = Convert.ToInt32(valor_conv.Substring(3, 1));
        _Bits_PRBL_1_.problema_nofiticacao = Convert.ToInt32(valor_conv.Substring(4, 1));
        _Bits_PRBL_1_.problema_modulo_ethernet = Convert.ToInt32(valor_conv.Substring(5, 1));
        _Bits_PRBL_1_.nivel_sinal_gsm = Convert.ToInt32(valor_conv.Substring(6, 1));
        _Bits_PRBL_1_.sim_card_invalido = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _Bits_PRBL_1_;
    }
    /// <summary>
    /// The high nibble holds the enabled flags for PGM1 to PGM4 and the low nibble the active
    /// flags, PGM1 first in each. 0x91 gives "10010001", which sets PGM1_Habilitada,
    /// PGM4_Habilitada and PGM4_Acionada.
    /// </summary>
    private Bits_Status_PGM_ Bits_Status_PGM_binario_(byte byte_)
    {
        Bits_Status_PGM_ _Bits_Status_PGM_;

        _Bits_Status_PGM_ = new Bits_Status_PGM_();

        String valor_conv;
        valor_conv = hex_binario(Conversion.Hex(byte_));


        _Bits_Status_PGM_.PGM1_Habilitada = Convert.ToInt32(valor_conv.Substring(0, 1));
        _Bits_Status_PGM_.PGM2_Habilitada = Convert.ToInt32(valor_conv.Substring(1, 1));
        _Bits_Status_PGM_.PGM3_Habilitada = Convert.ToInt32(valor_conv.Substring(2, 1));
        _Bits_Status_PGM_.PGM4_Habilitada = Convert.ToInt32(valor_conv.Substring(3, 1));
        _Bits_Status_PGM_.PGM1_Acionada = Convert.ToInt32(valor_conv.Substring(4, 1));
        _Bits_Status_PGM_.PGM2_Acionada = Convert.ToInt32(valor_conv.Substring(5, 1));
        _Bits_Status_PGM_.PGM3_Acionada = Convert.ToInt32(valor_conv.Substring(6, 1));
        _Bits_Status_PGM_.PGM4_Acionada = Convert.ToInt32(valor_conv.Substring(7, 1));

        return _Bits_Status_PGM_;
    }
    #endregion
    /// <summary>
    /// Left-pads with zeros to two characters. "A" gives "0A", an empty string gives "00", and
    /// strings of two or more characters are returned unchanged.
    /// </summary>
    public string formata_zero(string valor)
    {
        for (int i = 0; i <= 2 - valor.Length - 1; i++)
        {
            valor = valor.Insert(0, "0");
        }
        return valor;
    }
    /// <summary>
    /// Reads the string two hex digits at a time and turns each pair into the character with that
    /// code. "4142" gives "AB", and an empty string gives an empty result. An odd length makes the
    /// last Substring throw ArgumentOutOfRangeException.
    /// </summary>
    private string hex_to_char_(string st)
    {
        string text = string.Empty;
        for (int i = 0; i <= st.Length - 1; i += 2)
        {
            string value = st.Substring(i, 2);
            text += Convert.ToChar(Convert.ToUInt32(value, 16)).ToString();
        }
        return text;
    }
    /// <summary>
    /// Convert.ToInt32 with base 16 accepts a leading "0X", so "D2" becomes "0XD2" and returns 210.
    /// For output of Conversion.Hex on a byte, the result is simply the byte's value, from 0 to
    /// 255.
    /// </summary>
    public int hex_to_Dec_(string hex)
    {
        return Convert.ToInt32("0X" + hex, 16);
    }
}
