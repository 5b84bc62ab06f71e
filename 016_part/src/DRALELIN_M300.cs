/*
 * Decodes byte packets from M300 devices into the structs declared at the top, and builds the
 * clock frame sent back to them. Each parser reads fixed indexes of the raw array, so a shorter
 * array throws IndexOutOfRangeException. Text fields come from Strings.Chr of each byte. Numeric
 * and date fields come from Conversion.Hex text, which for BCD bytes reads as the decimal value.
 * The helpers at the bottom pad that hex text (formata_zero), expand a byte into an 8-character
 * bit string (hex_binario) and encode decimal numbers as BCD (Dec_Byte_time); the class keeps no
 * fields, so calls can come in any order.
 */
using System;
using Microsoft.VisualBasic;
 
public class DRALELIN_M300
{
    #region ESTRUTURAS
    /// <summary>
    /// Eight flags, one per bit of a byte, each 0 or 1; binario_to_bit fills them with bit7 as the
    /// most significant bit.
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

    /// <summary>
    /// Flags decoded by MEIO_binario_, each 0 or 1, taken in the order of the bit string's
    /// characters, so bit_0_sem_uso is the most significant bit.
    /// </summary>
    public struct Bits_Meio
    {
        public int bit_0_sem_uso;
        public int bit_1_sem_uso;
        public int Conectado_GPRS;
        public int Conectado_ETH;
        public int bit_4_sem_uso;
        public int bit_5_sem_uso;
        public int bit_6_sem_uso;
        public int bit_7_sem_uso;
    }

    /// <summary>
    /// Result of Trata_Resp_M300; DATA_TIME and the DATA_/HORA_ strings carry the same date and
    /// time, once parsed and once as dd/MM/yy and HH:mm:ss text.
    /// </summary>
    public struct Resp_M300_ETH
    {
        public int ST; //Subtracao da hora para sincronizar
        public Bits_Meio MEIO;
        public int Nivel_GPRS;
        public System.DateTime DATA_TIME;
        public string DATA_;
        public string HORA_;
        //************************************
        //FUTURO CONTAS ANTENA 1 E 2
        public string Conta_A;
    }

    /// <summary>
    /// Flags from byte 4 of a Status_M300_ETH packet; unlike Bits_Meio, the field numbered bit_0
    /// here is the least significant bit, so IP_ is mask 0x02 and SIM_Card mask 0x04.
    /// </summary>
    public struct Status_M300_ETH_Detalhes_
    {
        public int bit_0_sem_uso;
        public int IP_;
        public int SIM_Card;
        public int bit_3_sem_uso;
        public int bit_4_sem_uso;
        public int bit_5_sem_uso;
        public int bit_6_sem_uso;
        public int bit_7_sem_uso;
    }

    /// <summary>
    /// Result of Status_M300_ETH: Comando, Estado_GPRS and K are the raw bytes 0, 1 and 5, while
    /// Nivel_Sinal and Operadora are two-character hex text.
    /// </summary>
    public struct Status_M300_ETH_
    {
        public byte Comando;
        public byte Estado_GPRS;
        public string Nivel_Sinal;
        public string Operadora;
        public Status_M300_ETH_Detalhes_ Detalhes;
        public byte K;
    }

    /// <summary>
    /// Result of Status_M300; Entrada, PGM, Download and Sinal are integers, VERSAO and Conta are
    /// hex text.
    /// </summary>
    public struct M300_status_
    {
        public int Entrada1;
        public int Entrada2;
        public int PGM1;
        public int PGM2;
        public int CHIP;
        public string VERSAO;
        public int Download;
        public int Sinal;
        public string Conta;
    }

    /// <summary>
    /// Event fields as ASCII text, each built by Evento_M300 from consecutive packet bytes.
    /// </summary>
    public struct M300_evento_
    {
        public string conta;
        public string particao;
        public string evento;
        public string usuario_zonas;
        public string contador;
    }

    #endregion

    #region FUNÇÕES_M300
    /// <summary>
    /// Reads bytes 1 to 6 as one character each and skips byte 0, so the packet needs at least 7
    /// bytes; 0x31 to 0x36 there give "123456".
    /// </summary>
    public string IMEI_M300(byte[] pacote_)
    {
        return Strings.Chr(pacote_[1]).ToString() + Strings.Chr(pacote_[2]).ToString() + Strings.Chr(pacote_[3]).ToString() + Strings.Chr(pacote_[4]).ToString() + Strings.Chr(pacote_[5]).ToString() + Strings.Chr(pacote_[6]).ToString();
    }
    /// <summary>
    /// Same as IMEI_M300 but only bytes 1 to 4, so 0x31 0x32 0x33 0x34 there give "1234".
    /// </summary>
    public string Conta_M300(byte[] pacote_)
    {
        return Strings.Chr(pacote_[1]).ToString() + Strings.Chr(pacote_[2]).ToString() + Strings.Chr(pacote_[3]).ToString() + Strings.Chr(pacote_[4]).ToString();
    }
    /// <summary>
    /// Slices bytes 1 to 15 into text, one character per byte, but not in field order: conta 1-4,
    /// evento 5-8, particao 9-10, usuario_zonas 11-13, contador 14-15. The packet needs at least 16
    /// bytes.
    /// </summary>
    public M300_evento_ Evento_M300(byte[] pacote_)
    {
       // 2F 31 31 31 32 34 34 0D 0A 33 30 30 30 30 32 32 30 37 32 0D OK
        //        9  10 1  2  3  4     8  9  10 2  0  0  0  2  2  0  7  2

        M300_evento_ evento_M300;
        evento_M300.conta = Strings.Chr(pacote_[1]).ToString() + Strings.Chr(pacote_[2]).ToString() + Strings.Chr(pacote_[3]).ToString() + Strings.Chr(pacote_[4]).ToString();
        evento_M300.particao = Strings.Chr(pacote_[9]).ToString() + Strings.Chr(pacote_[10]).ToString();//30
        evento_M300.evento = Strings.Chr(pacote_[5]).ToString() + Strings.Chr(pacote_[6]).ToString() + Strings.Chr(pacote_[7]).ToString() + Strings.Chr(pacote_[8]).ToString();
        evento_M300.usuario_zonas = Strings.Chr(pacote_[11]).ToString() + Strings.Chr(pacote_[12]).ToString() + Strings.Chr(pacote_[13]).ToString();
        evento_M300.contador = Strings.Chr(pacote_[14]).ToString() + Strings.Chr(pacote_[15]).ToString();

        return evento_M300;
    }
    /// <summary>
    /// Decodes a status packet of at least 11 bytes. Bytes 1-4 and 7 are each parsed as one decimal
    /// digit, so any byte there other than an ASCII digit makes int.Parse throw FormatException.
    /// </summary>
    public M300_status_ Status_M300(byte[] pacote_)
    {
       // 40 0D 0A 30 31 31 34 32 34 0D OK
       // 9  10 1  2  3  4  5  6  7  8

        M300_status_ status_M300;
        status_M300 = new M300_status_();

        status_M300.Entrada1 = int.Parse(Strings.Chr(pacote_[1]).ToString());
        status_M300.Entrada2 = int.Parse(Strings.Chr(pacote_[2]).ToString());
        status_M300.PGM1 = int.Parse(Strings.Chr(pacote_[3]).ToString());
        status_M300.PGM2 = int.Parse(Strings.Chr(pacote_[4]).ToString());

        // Byte 5 is the ASCII character '0' (48) for CHIP 1 or '1' (49) for CHIP 2; any other
        // value leaves CHIP at its default 0.
        if (pacote_[5] == 48)
        {
            status_M300.CHIP = 1;
        }
        if (pacote_[5] == 49)
        {
            status_M300.CHIP = 2;
        }

        // Hex text without padding, so 0x05 gives "5" and 0x12 gives "12".
        status_M300.VERSAO = Conversion.Hex(pacote_[6]);
        status_M300.Download = int.Parse(Strings.Chr(pacote_[7]).ToString());
        // The hex text is parsed as decimal, so a BCD byte 0x24 gives 24; a byte with a digit A-F
        // throws FormatException.
        status_M300.Sinal = int.Parse(Conversion.Hex(pacote_[8]));
        // Bytes 9 and 10 as padded hex text joined together: 0x01 and 0x23 give "0123".
        status_M300.Conta = formata_zero(Conversion.Hex(pacote_[9])) + formata_zero(Conversion.Hex(pacote_[10]));
        
        return status_M300;
    }
    /// <summary>
    /// Builds a 10-byte frame from the local clock: three fixed header bytes, then second, minute,
    /// hour, day, month and two-digit year, each as BCD, then an XOR check byte.
    /// </summary>
    public byte[] Relogio_M300()
    {
        byte SYNC_CONFIG_AC = 0xB3;
        byte SYNC_CONFIG_ENV = 0xCA;
        byte SYNC_OLD_ID = 0xDB;
        // Dec_Byte_time turns the decimal value into BCD, so 14:05:09 gives HORA 0x14, MIN 0x05
        // and SEG 0x09.
        byte SEG = Dec_Byte_time(System.DateTime.Now.Second);
        byte MIN = Dec_Byte_time(System.DateTime.Now.Minute);
        byte HORA = Dec_Byte_time(System.DateTime.Now.Hour);
        byte DIA = Dec_Byte_time(System.DateTime.Now.Day);
        byte MES = Dec_Byte_time(System.DateTime.Now.Month);
        // Keeps the year's last two digits, so a year ending in 24 gives 24 and then 0x24;
        // Substring(2, 2) assumes a four-digit year.
        byte ANO = Dec_Byte_time(System.Convert.ToInt32(System.DateTime.Now.Year.ToString().Substring(2, 2)));
        // XOR of the nine preceding bytes; the 0x0 at each end leaves the value unchanged, and
        // XORing all ten bytes of the frame gives zero.
        byte CRC = unchecked((byte)((((((((((0x0 ^ SYNC_CONFIG_AC ^ SYNC_CONFIG_ENV ^ SYNC_OLD_ID) ^ SEG) ^ MIN) ^ HORA) ^ DIA) ^ MES) ^ ANO) ^ 0x0))));
        return new byte[] { SYNC_CONFIG_AC, SYNC_CONFIG_ENV, SYNC_OLD_ID, SEG, MIN, HORA, DIA, MES, ANO, CRC };
    }
    #endregion

    #region FUNÇÕES_CIA300_MINIPLEX
    /// <summary>
    /// Expands a byte into flags by reading its 8-character bit string left to right, so character
    /// 0 is the most significant bit: 0x10 gives "00010000" and sets Conectado_ETH, while 0x20 sets
    /// Conectado_GPRS.
    /// </summary>
    private Bits_Meio MEIO_binario_(byte byte_)
    {
        Bits_Meio Meio_;

        Meio_ = new Bits_Meio();
        // Conversion.Hex gives one or two digits, and hex_binario pads the bits to 8 characters,
        // so each Substring below has a character to read.
        String st = hex_binario(Conversion.Hex(byte_));
        Meio_.bit_0_sem_uso = Convert.ToInt32(st.Substring(0, 1));
        Meio_.bit_1_sem_uso = Convert.ToInt32(st.Substring(1, 1));
        Meio_.Conectado_GPRS = Convert.ToInt32(st.Substring(2, 1));
        Meio_.Conectado_ETH = Convert.ToInt32(st.Substring(3, 1));
        Meio_.bit_4_sem_uso = Convert.ToInt32(st.Substring(4, 1));
        Meio_.bit_5_sem_uso = Convert.ToInt32(st.Substring(5, 1));
        Meio_.bit_6_sem_uso = Convert.ToInt32(st.Substring(6, 1));
        Meio_.bit_7_sem_uso = Convert.ToInt32(st.Substring(7, 1));

        return Meio_;
    }
    /// <summary>
    /// Decodes a response packet of at least 24 bytes, reading only bytes 7, 9 and 15 to 23. Bytes
    /// 16 to 21 must form a valid date and time, or ParseExact throws FormatException.
    /// </summary>
    public Resp_M300_ETH Trata_Resp_M300(byte[] pacote_)
    {

        //      7b D1 0D 0A 03 01 15 03 00 FF 10 13 23 98 67 20 18 04 05 04 02 04 7E 

        Resp_M300_ETH ASCII_M300_ETH;//Dados Transferidos PA3 01 00 39 18 03 29 20 00 01 06 03 00 19 53 00 20 01 15 29 50 00 20 18 03 29 18 53 33 50 0D OK

        // The hex text of byte 7 is parsed as decimal, reading it as BCD: 0x20 gives 20, and a
        // byte with a digit A-F throws.
        ASCII_M300_ETH.ST = Convert.ToInt32(Conversion.Hex(pacote_[7]));//ST   //Obtendo a hora 
        ASCII_M300_ETH.MEIO = MEIO_binario_(pacote_[9]);//MEIO

        // Unlike ST, byte 15 is converted as a true hex number: 0x20 gives 32 and 0x1F gives 31.
        ASCII_M300_ETH.Nivel_GPRS = hex_to_Dec_(Conversion.Hex(pacote_[15]));

        // The device sends these bytes as BCD, so the hex text of each byte is its decimal value
        // (0x23 gives "23"). Time is read backwards from byte 18 (hour) to 16 (second), date
        // forwards from 19 to 21, as day/month/year whatever the machine's regional settings.
        System.DateTime data_time = DateTime.ParseExact(formata_zero(Conversion.Hex(pacote_[19])) + "/" + formata_zero(Conversion.Hex(pacote_[20])) + "/" + formata_zero(Conversion.Hex(pacote_[21])) + " " + formata_zero(Conversion.Hex(pacote_[18])) + ":" + formata_zero(Conversion.Hex(pacote_[17])) + ":" + formata_zero(Conversion.Hex(pacote_[16])), "dd/MM/yy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        ASCII_M300_ETH.DATA_TIME = data_time;

        // Same text as used for DATA_TIME, kept as strings; padding turns 0x04 into "04" rather
        // than "4".
        ASCII_M300_ETH.DATA_ = formata_zero(Conversion.Hex(pacote_[19])) + "/" + formata_zero(Conversion.Hex(pacote_[20])) + "/" + formata_zero(Conversion.Hex(pacote_[21]));
        ASCII_M300_ETH.HORA_ = formata_zero(Conversion.Hex(pacote_[18])) + ":" + formata_zero(Conversion.Hex(pacote_[17])) + ":" + formata_zero(Conversion.Hex(pacote_[16]));//HORA

        // Bytes 22 and 23 as padded hex joined: 0x12 0x34 gives "1234".
        ASCII_M300_ETH.Conta_A = formata_zero(Conversion.Hex(pacote_[22])) + formata_zero(Conversion.Hex(pacote_[23]));//FUTURO CONTAS ANTENA 1 E 2
        

        return ASCII_M300_ETH;
    }
    /// <summary>
    /// Copies the first six bytes of a status packet; only bytes 2 and 3 become text and only byte
    /// 4 is split into flags.
    /// </summary>
    public Status_M300_ETH_ Status_M300_ETH(byte[] pacote_)
    {
        Status_M300_ETH_ aRetorno = new Status_M300_ETH_();

        aRetorno.Comando = pacote_[0];//Dados Transferidos 30 12 0B 07 01 02 02 03 01 11 00 FF 19 17 11 10 10 32 00 7D O
        aRetorno.Estado_GPRS = pacote_[1];
        // Two-character hex text, so 0x07 gives "07" and 0x1F gives "1F", not a decimal number.
        aRetorno.Nivel_Sinal = formata_zero(Conversion.Hex(pacote_[2]));
        aRetorno.Operadora = formata_zero(Conversion.Hex(pacote_[3]));
        aRetorno.Detalhes = Status_M300_ETH_Detalhes_Binario(pacote_[4]);
        aRetorno.K = pacote_[5];
        return aRetorno;
    }
    /// <summary>
    /// Splits a byte into flags reading the bit string right to left: character 7 is mask 0x01, so
    /// 0x06 gives "00000110", IP_ 1 and SIM_Card 1.
    /// </summary>
    public Status_M300_ETH_Detalhes_ Status_M300_ETH_Detalhes_Binario(byte byte_)
    {
        Status_M300_ETH_Detalhes_ aRetorno;

        aRetorno = new Status_M300_ETH_Detalhes_();
        String st = hex_binario(Conversion.Hex(byte_));
        aRetorno.bit_0_sem_uso = Convert.ToInt32(st.Substring(7, 1));
        aRetorno.IP_ = Convert.ToInt32(st.Substring(6, 1));
        aRetorno.SIM_Card = Convert.ToInt32(st.Substring(5, 1));
        aRetorno.bit_3_sem_uso = Convert.ToInt32(st.Substring(4, 1));
        aRetorno.bit_4_sem_uso = Convert.ToInt32(st.Substring(3, 1));
        aRetorno.bit_5_sem_uso = Convert.ToInt32(st.Substring(2, 1));
        aRetorno.bit_6_sem_uso = Convert.ToInt32(st.Substring(1, 1));
        aRetorno.bit_7_sem_uso = Convert.ToInt32(st.Substring(0, 1));
        return aRetorno;
    }
    #endregion

    #region FUNÇÕES_UTEIS
    /// <summary>
    /// Same layout as Status_M300_ETH_Detalhes_Binario: the string needs at least 8 characters of
    /// '0' or '1', character 0 going to bit7 and character 7 to bit0.
    /// </summary>
    private bit_ binario_to_bit(String binario)
    {
        return new bit_()
        {
            bit7 = Convert.ToInt32(binario.Substring(0, 1)),
            bit6 = Convert.ToInt32(binario.Substring(1, 1)),
            bit5 = Convert.ToInt32(binario.Substring(2, 1)),
            bit4 = Convert.ToInt32(binario.Substring(3, 1)),
            bit3 = Convert.ToInt32(binario.Substring(4, 1)),
            bit2 = Convert.ToInt32(binario.Substring(5, 1)),
            bit1 = Convert.ToInt32(binario.Substring(6, 1)),
            bit0 = Convert.ToInt32(binario.Substring(7, 1))
        };
    }

    /// <summary>
    /// Turns hex text into a binary string padded to 8 characters. The loop runs 8 minus the length
    /// times, so "5" gives "101" and then "00000101", and "0" gives "00000000"; values above 0xFF
    /// give more than 8 characters and get no padding.
    /// </summary>
    private String hex_binario(String dado)
    {
        var binario = Convert.ToString(Convert.ToInt32(dado, 16), 2);
        var diferenca = 7 - binario.Length;
        for (int i = 0; i <= diferenca; i++)
        {
            binario = binario.Insert(0,"0");
        }
        return binario;
    }

    /// <summary>
    /// Joins the unpadded hex text of bytes de to ate, both ends included; single-digit bytes stay
    /// one character, so 0x01 0x23 gives "123".
    /// </summary>
    private string parte(byte[] dados, int de, int ate)
    {
        int i;
        string str;
        str = string.Empty;
        for (i = de; i <= ate; i++)
        {
            str = str + Conversion.Hex(dados[i]);
        }
        return str;
    }

    /// <summary>
    /// Subtracts one, then returns that value as a byte when it lies in 1 to 20; an input of 2 to
    /// 21 gives 0x01 to 0x14, and any other input, including 1, gives 0x00.
    /// </summary>
    public byte byte_keep_live(int tempo)
    {
        tempo--;
        if (tempo == 1)
        {
            return 0x01;
        }

        if (tempo == 2)
        {
            return 0x02;
        }

        if (tempo == 3)
        {
            return 0x03;
        }

        if (tempo == 4)
        {
            return 0x04;
        }

        if (tempo == 5)
        {
            return 0x05;
        }

        if (tempo == 6)
        {
            return 0x06;
        }

        if (tempo == 7)
        {
            return 0x07;
        }

        if (tempo == 8)
        {
            return 0x08;
        }

        if (tempo == 9)
        {
            return 0x09;
        }
        if (tempo == 10)
        {
            return 0x0A;
        }
        if (tempo == 11)
        {
            return 0x0B;
        }
        if (tempo == 12)
        {
            return 0x0C;
        }
        if (tempo == 13)
        {
            return 0x0D;
        }
        if (tempo == 14)
        {
            return 0x0E;
        }
        if (tempo == 15)
        {
            return 0x0F;
        }
        if (tempo == 16)
        {
            return 0x10;
        }
        if (tempo == 17)
        {
            return 0x11;
        }
        if (tempo == 18)
        {
            return 0x12;
        }
        if (tempo == 19)
        {
            return 0x13;
        }
        if (tempo == 20)
        {
            return 0x14;
        }

        return 0x00;
    }

    /// <summary>
    /// Encodes 0 to 99 as a BCD byte, tens in the high nibble and units in the low: 59 gives 0x59
    /// and 7 gives 0x07. Anything outside that range returns 0x00, the same as an input of 0.
    /// </summary>
    private byte Dec_Byte_time(int dezena)
    {
        if (dezena == 0)
        {
            return 0x00;
        }

        if (dezena == 1)
        {
            return 0x01;
        }

        if (dezena == 2)
        {
            return 0x02;
        }

        if (dezena == 3)
        {
            return 0x03;
        }

        if (dezena == 4)
        {
            return 0x04;
        }

        if (dezena == 5)
        {
            return 0x05;
        }

        if (dezena == 6)
        {
            return 0x06;
        }

        if (dezena == 7)
        {
            return 0x07;
        }

        if (dezena == 8)
        {
            return 0x08;
        }

        if (dezena == 9)
        {
            return 0x09;
        }
        // From 10 up each return value repeats the decimal digits in hex notation, so 10 gives
        // 0x10, which is 16 as a number.
        if (dezena == 10)
        {
            return 0x10;
        }
        if (dezena == 11)
        {
            return 0x11;
        }
        if (dezena == 12)
        {
            return 0x12;
        }
        if (dezena == 13)
        {
            return 0x13;
        }
        if (dezena == 14)
        {
            return 0x14;
        }
        if (dezena == 15)
        {
            return 0x15;
        }
        if (dezena == 16)
        {
            return 0x16;
        }
        if (dezena == 17)
        {
            return 0x17;
        }
        if (dezena == 18)
        {
            return 0x18;
        }
        if (dezena == 19)
        {
            return 0x19;
        }
        if (dezena == 20)
        {
            return 0x20;
        }
        if (dezena == 21)
        {
            return 0x21;
        }
        if (dezena == 22)
        {
            return 0x22;
        }
        if (dezena == 23)
        {
            return 0x23;
        }
        if (dezena == 24)
        {
            return 0x24;
        }
        if (dezena == 25)
        {
            return 0x25;
        }
        if (dezena == 26)
        {
            return 0x26;
        }
        if (dezena == 27)
        {
            return 0x27;
        }
        if (dezena == 28)
        {
            return 0x28;
        }
        if (dezena == 29)
        {
            return 0x29;
        }
        if (dezena == 30)
        {
            return 0x30;
        }
        if (dezena == 31)
        {
            return 0x31;
        }
        if (dezena == 32)
        {
            return 0x32;
        }
        if (dezena == 33)
        {
            return 0x33;
        }
        if (dezena == 34)
        {
            return 0x34;
        }
        if (dezena == 35)
        {
            return 0x35;
        }
        if (dezena == 36)
        {
            return 0x36;
        }
        if (dezena == 37)
        {
            return 0x37;
        }
        if (dezena == 38)
        {
            return 0x38;
        }
        if (dezena == 39)
        {
            return 0x39;
        }

        if (dezena == 40)
        {
            return 0x40;
        }

        if (dezena == 41)
        {
            return 0x41;
        }

        if (dezena == 42)
        {
            return 0x42;
        }

        if (dezena == 43)
        {
            return 0x43;
        }

        if (dezena == 44)
        {
            return 0x44;
        }

        if (dezena == 45)
        {
            return 0x45;
        }

        if (dezena == 46)
        {
            return 0x46;
        }

        if (dezena == 47)
        {
            return 0x47;
        }

        if (dezena == 48)
        {
            return 0x48;
        }

        if (dezena == 49)
        {
            return 0x49;
        }

        if (dezena == 50)
        {
            return 0x50;
        }
        if (dezena == 51)
        {
            return 0x51;
        }
        if (dezena == 52)
        {
            return 0x52;
        }
        if (dezena == 53)
        {
            return 0x53;
        }
        if (dezena == 54)
        {
            return 0x54;
        }
        if (dezena == 55)
        {
            return 0x55;
        }
        if (dezena == 56)
        {
            return 0x56;
        }
        if (dezena == 57)
        {
            return 0x57;
        }
        if (dezena == 58)
        {
            return 0x58;
        }
        if (dezena == 59)
        {
            return 0x59;
        }

        if (dezena == 60)
        {
            return 0x60;
        }

        if (dezena == 61)
        {
            return 0x61;
        }

        if (dezena == 62)
        {
            return 0x62;
        }

        if (dezena == 63)
        {
            return 0x63;
        }

        if (dezena == 64)
        {
            return 0x64;
        }

        if (dezena == 65)
        {
            return 0x65;
        }

        if (dezena == 66)
        {
            return 0x66;
        }

        if (dezena == 67)
        {
            return 0x67;
        }

        if (dezena == 68)
        {
            return 0x68;
        }

        if (dezena == 69)
        {
            return 0x69;
        }

        if (dezena == 70)
        {
            return 0x70;
        }
        if (dezena == 71)
        {
            return 0x71;
        }
        if (dezena == 72)
        {
            return 0x72;
        }
        if (dezena == 73)
        {
            return 0x73;
        }
        if (dezena == 74)
        {
            return 0x74;
        }
        if (dezena == 75)
        {
            return 0x75;
        }
        if (dezena == 76)
        {
            return 0x76;
        }
        if (dezena == 77)
        {
            return 0x77;
        }
        if (dezena == 78)
        {
            return 0x78;
        }
        if (dezena == 79)
        {
            return 0x79;
        }

        if (dezena == 80)
        {
            return 0x80;
        }

        if (dezena == 81)
        {
            return 0x81;
        }

        if (dezena == 82)
        {
            return 0x82;
        }

        if (dezena == 83)
        {
            return 0x83;
        }

        if (dezena == 84)
        {
            return 0x84;
        }

        if (dezena == 85)
        {
            return 0x85;
        }

        if (dezena == 86)
        {
            return 0x86;
        }

        if (dezena == 87)
        {
            return 0x87;
        }

        if (dezena == 88)
        {
            return 0x88;
        }

        if (dezena == 89)
        {
            return 0x89;
        }

        if (dezena == 90)
        {
            return 0x90;
        }
        if (dezena == 91)
        {
            return 0x91;
        }
        if (dezena == 92)
        {
            return 0x92;
        }
        if (dezena == 93)
        {
            return 0x93;
        }
        if (dezena == 94)
        {
            return 0x94;
        }
        if (dezena == 95)
        {
            return 0x95;
        }
        if (dezena == 96)
        {
            return 0x96;
        }
        if (dezena == 97)
        {
            return 0x97;
        }
        if (dezena == 98)
        {
            return 0x98;
        }
        if (dezena == 99)
        {
            return 0x99;
        }

        return 0x00;
    }
    /// <summary>
    /// Left-pads text with zeros to at least two characters: "A" gives "0A", and text of two or
    /// more characters comes back unchanged because the loop bound is then negative. Callers use it
    /// on Conversion.Hex output, which has no leading zero.
    /// </summary>
    public String formata_zero(String valor)
    {
        var diferenca = 1 - valor.Length;
        for (int i = 0; i <= diferenca; i++)
        {
            valor = valor.Insert(0, "0");
        }
        return valor;
    }

    /// <summary>
    /// Reads the text two hex digits at a time and appends the character with that code: "4142"
    /// gives "AB". An odd length makes the last Substring throw ArgumentOutOfRangeException.
    /// </summary>
    private string hex_to_char_(string st)
    {
        string chars = String.Empty;
        for (int i = 0; i <= (st.Length - 1); i += 2)
        {
            string hexs = st.Substring(i, 2);
            chars += Convert.ToChar(Convert.ToUInt32(hexs, 16)).ToString();
        }
        return chars;
    }

    /// <summary>
    /// Parses hex text as a number; Convert.ToInt32 with base 16 accepts the "0X" prefix, so "1F"
    /// becomes "0X1F" and gives 31.
    /// </summary>
    public int hex_to_Dec_(String hex)
    {
        return Convert.ToInt32("0X" + hex, 16);
    }


    #endregion
}
