/*
 * Declares the value types that Callazo_ATM uses to hold command replies and panel status, plus a
 * few number-conversion helpers. Most message structs share one layout: an Operador byte, a
 * Comando byte, a payload and a CKS byte. The two status structs are built from many eight-field
 * groups, each covering eight zones, partitions or flag positions. The structs carry no logic; the
 * helper methods at the end are the only executable code. They turn integers into packed-BCD or
 * ASCII-digit bytes, parse hex text, and convert between hex text, binary text and bytes.
 */
using System;
using MySql.Data.MySqlClient;

namespace TCP_CALLAZO
{
    partial class Callazo_ATM
    {
        #region Void_ACK_DATA_HORA
        /// <summary>
        /// Holds the date and time twice, as a DateTime and as separate DATA_ and HORA_ strings.
        /// Nothing here keeps the two forms in step, so code that sets one must set the other.
        /// </summary>
        public struct DATA_HORA_
        {
            public byte Operador;
            public byte Comando;
            public DateTime DATA_TIME;
            public string DATA_;
            public string HORA_;
            public byte CKS;
        }
        #endregion MyRegion

        #region status_
        /// <summary>
        /// Status snapshot for up to 48 zones: eighteen eight-zone groups (six abertas, six
        /// violadas, six anuladas), followed by central, clock, power, keypad, fault, tamper,
        /// short, siren/PGM and RF battery fields.
        /// </summary>
        public struct Status_parcial_
        {
            public Callazo_ATM.Status_zonas_abertas_ status_1_abertas_1_8;
            public Callazo_ATM.Status_zonas_abertas_ status_2_abertas_9_16;
            public Callazo_ATM.Status_zonas_abertas_ status_3_abertas_17_24;
            public Callazo_ATM.Status_zonas_abertas_ status_4_abertas_25_32;
            public Callazo_ATM.Status_zonas_abertas_ status_5_abertas_33_40;
            public Callazo_ATM.Status_zonas_abertas_ status_6_abertas_41_48;
            public Callazo_ATM.Status_zonas_violadas_ status_7_violadas_1_8;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_8_violadas_9_16;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_9_violadas_17_24;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_10_violadas_25_32;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_11_violadas_33_40;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_12_violadas_41_48;//tamper
            public Callazo_ATM.Status_zonas_anuladas_ status_13_anuladas_1_8;
            public Callazo_ATM.Status_zonas_anuladas_ status_14_anuladas_9_16;
            public Callazo_ATM.Status_zonas_anuladas_ status_15_anuladas_17_24;
            public Callazo_ATM.Status_zonas_anuladas_ status_16_anuladas_25_32;
            public Callazo_ATM.Status_zonas_anuladas_ status_17_anuladas_33_40;
            public Callazo_ATM.Status_zonas_anuladas_ status_18_anuladas_41_48;
            public byte modelo_central;
            public byte versao;
            public byte particao_habilitada;
            public Callazo_ATM.particoes_ativas_ particoes_ativadas;
            public byte Status_geral;
            /// <summary>
            /// The clock parts are separate strings, so no date check or arithmetic happens on them
            /// here.
            /// </summary>
            public string hora;
            public string minuto;
            public string dia;
            public string mes;
            public string ano;
            public Callazo_ATM.falhas_energia_ falhas_energia;
            public Callazo_ATM.prbl_teclados_recep problemas_teclados;
            /// <summary>
            /// nivel_bateria is decimal, so it can hold a fractional level, unlike the byte and int
            /// fields around it.
            /// </summary>
            public decimal nivel_bateria;
            public byte tamper_teclado;
            public Callazo_ATM.falhas_ falhas;
            /// <summary>
            /// Tamper and short state each come in two eight-entry groups here, sixteen entries of
            /// each kind, against a single group each in Status_Completo_.
            /// </summary>
            public Callazo_ATM.Tamper_zonas_ tamper_zona_1_8;
            public Callazo_ATM.Tamper_zonas_ tamper_zona_11_18;
            public Callazo_ATM.Curto_zonas_ Curto_zona_1_8;
            public Callazo_ATM.Curto_zonas_ Curto_Zonas_11_18;
            public Callazo_ATM.Status_PGM_Sirene_ Status_PGM_Sirene;
            /// <summary>
            /// RF battery state covers five groups, zones 1 to 40, one group fewer than the 48
            /// zones of the status groups above.
            /// </summary>
            public Callazo_ATM.Bateria_zona_rf_ Status_Bat_RF_zona_1_8;
            public Callazo_ATM.Bateria_zona_rf_ Status_Bat_RF_zona_9_16;
            public Callazo_ATM.Bateria_zona_rf_ Status_Bat_RF_zona_17_24;
            public Callazo_ATM.Bateria_zona_rf_ Status_Bat_RF_zona_25_32;
            public Callazo_ATM.Bateria_zona_rf_ Status_Bat_RF_zona_33_40;
        }
        /// <summary>
        /// Same idea as Status_parcial_ widened to 64 zones: eight groups each of abertas, violadas
        /// and anuladas, partition state split into status_AB and status_CD, expander problem flags
        /// and two Status_PGM groups. Several fields are named differently from Status_parcial_
        /// (versao_central, Tamper_teclado, tamper), so copying between the two must map each field
        /// by hand.
        /// </summary>
        public struct Status_Completo_
        {
            public Callazo_ATM.Status_zonas_abertas_ status_1_abertas_1_8;
            public Callazo_ATM.Status_zonas_abertas_ status_2_abertas_9_16;
            public Callazo_ATM.Status_zonas_abertas_ status_3_abertas_17_24;
            public Callazo_ATM.Status_zonas_abertas_ status_4_abertas_25_32;
            public Callazo_ATM.Status_zonas_abertas_ status_5_abertas_33_40;
            public Callazo_ATM.Status_zonas_abertas_ status_6_abertas_41_48;
            public Callazo_ATM.Status_zonas_abertas_ status_7_abertas_49_56;
            public Callazo_ATM.Status_zonas_abertas_ status_8_abertas_57_64;
            public Callazo_ATM.Status_zonas_violadas_ status_9_violadas_1_8; //tamper
            public Callazo_ATM.Status_zonas_violadas_ status_10_violadas_9_16;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_11_violadas_17_24;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_12_violadas_25_32;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_13_violadas_33_40;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_14_violadas_41_48;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_15_violadas_49_56;//tamper
            public Callazo_ATM.Status_zonas_violadas_ status_16_violadas_56_64;//tamper
            public Callazo_ATM.Status_zonas_anuladas_ status_17_anuladas_1_8;
            public Callazo_ATM.Status_zonas_anuladas_ status_18_anuladas_9_16;
            public Callazo_ATM.Status_zonas_anuladas_ status_19_anuladas_17_24;
            public Callazo_ATM.Status_zonas_anuladas_ status_20_anuladas_25_32;
            public Callazo_ATM.Status_zonas_anuladas_ status_21_anuladas_33_40;
            public Callazo_ATM.Status_zonas_anuladas_ status_22_anuladas_41_48;
            public Callazo_ATM.Status_zonas_anuladas_ status_23_anuladas_49_56;
            public Callazo_ATM.Status_zonas_anuladas_ status_24_anuladas_57_64;
            public byte modelo_central;
            public byte versao_central;
            public byte central_particionada;
            public Callazo_ATM.status_AB Status_AB;
            public Callazo_ATM.status_CD Status_CD;
            public byte Status_geral;
            public string hora;
            public string minuto;
            public string dia;
            public string mes;
            public string ano;
            public Callazo_ATM.falhas_energia_ falhas_energia;
            public Callazo_ATM.prbl_teclados_recep problemas_teclados;
            public Callazo_ATM.PRBL_expansores Expansores1;
            public Callazo_ATM.PRBL_expansores2 Expansores2;
            public byte Status_40;
            public decimal nivel_bateria;
            public byte Tamper_teclado;
            public Callazo_ATM.falhas_ falhas;
            /// <summary>
            /// Only one Tamper_zonas_ and one Curto_zonas_ group here, so these hold eight entries
            /// each.
            /// </summary>
            public Callazo_ATM.Tamper_zonas_ tamper;
            public Callazo_ATM.Curto_zonas_ curto_zonas;
            public Callazo_ATM.Status_PGM_Sirene_ Status_Sirene_PGM;
            /// <summary>
            /// RF battery groups start at zones 17 to 24 here; no field holds zones 1 to 16.
            /// </summary>
            public Callazo_ATM.Bateria_zona_rf_ Bateria_RF_zonas_17_24;
            public Callazo_ATM.Bateria_zona_rf_ Bateria_RF_zonas_25_32;
            public Callazo_ATM.Bateria_zona_rf_ Bateria_RF_zonas_33_40;
            public Callazo_ATM.Bateria_zona_rf_ Bateria_RF_zonas_41_48;
            public Callazo_ATM.Bateria_zona_rf_ Bateria_RF_zonas_49_56;
            public Callazo_ATM.Bateria_zona_rf_ Bateria_RF_zonas_57_64;
            public Callazo_ATM.Status_PGM Status_PGM_4_11;
            public Callazo_ATM.Status_PGM Status_PGM_12_19;
        }
        /// <summary>
        /// Eight int entries, zona_1 to zona_8, for one group of eight zones. The same layout
        /// repeats in Curto_zonas_, Bateria_zona_rf_ and the three zone-status structs. They are
        /// still distinct types, so a group of one kind cannot be assigned to a field of another.
        /// </summary>
        public struct Tamper_zonas_
        {
            public int zona_1;
            public int zona_2;
            public int zona_3;
            public int zona_4;
            public int zona_5;
            public int zona_6;
            public int zona_7;
            public int zona_8;
        }
        public struct Curto_zonas_
        {
            public int zona_1;
            public int zona_2;
            public int zona_3;
            public int zona_4;
            public int zona_5;
            public int zona_6;
            public int zona_7;
            public int zona_8;
        }
        public struct Bateria_zona_rf_
        {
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
        /// Being a struct, each group is copied on assignment, so changing a zone in a copy leaves
        /// the status struct it came from unchanged.
        /// </summary>
        public struct Status_zonas_abertas_
        {
            public int zona_1;
            public int zona_2;
            public int zona_3;
            public int zona_4;
            public int zona_5;
            public int zona_6;
            public int zona_7;
            public int zona_8;
        }
        public struct Status_zonas_violadas_
        {
            public int zona_1;
            public int zona_2;
            public int zona_3;
            public int zona_4;
            public int zona_5;
            public int zona_6;
            public int zona_7;
            public int zona_8;
        }
        public struct Status_zonas_anuladas_
        {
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
        /// One int per partition, eight in all, whereas Status_Completo_ carries partitions through
        /// status_AB and status_CD instead.
        /// </summary>
        public struct particoes_ativas_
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
        /// Four keypad and four receiver entries share one eight-field group.
        /// </summary>
        public struct prbl_teclados_recep
        {
            public int teclado1;
            public int teclado2;
            public int teclado3;
            public int teclado4;
            public int receptor1;
            public int receptor2;
            public int receptor3;
            public int receptor4;
        }
        /// <summary>
        /// Field names follow bit positions 0 to 7 of one byte, and none of them is given a meaning
        /// here.
        /// </summary>
        public struct Status_PGM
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
        /// Same eight-position layout as Status_PGM, with some positions named: position 1 for the
        /// siren and positions 4 to 6 for PGM outputs, in descending PGM order. The rest stay bitN.
        /// </summary>
        public struct Status_PGM_Sirene_
        {
            public int bit0;
            public int Sirente_ligada;
            public int bit2;
            public int bit3;
            public int bit4_pgm3;
            public int PGM2_ligada;
            public int PGM1_ligada;
            public int bit7;
        }
        /// <summary>
        /// Five named power conditions take positions 0 to 4; positions 5 to 7 are left unnamed.
        /// </summary>
        public struct falhas_energia_
        {
            public int falha_ac;
            public int bateria_baixa;
            public int bateria_ausente;
            public int bateria_em_curto;
            public int sobre_carga_aux;
            public int bit_5;
            public int bit_6;
            public int bit_7;
        }
        /// <summary>
        /// Four named faults take positions 0 to 3; positions 4 to 7 are left unnamed.
        /// </summary>
        public struct falhas_
        {
            public int falha_sirene;
            public int curto_sirene;
            public int corte_linha_telefonica;
            public int falha_envio_evento;
            public int bit4;
            public int bit5;
            public int bit6;
            public int bit7;
        }
        /// <summary>
        /// The four PGM and four zone expander entries fill a full eight-field group, so zone
        /// expanders 5 and 6 sit in the separate two-field PRBL_expansores2.
        /// </summary>
        public struct PRBL_expansores
        {
            public int Expansor_pgm1;
            public int Expansor_pgm2;
            public int Expansor_pgm3;
            public int Expansor_pgm4;
            public int Expansor_zonas1;
            public int Expansor_zonas2;
            public int Expansor_zonas3;
            public int Expansor_zonas4;
        }
        public struct PRBL_expansores2
        {
            public int Expansor_zonas5;
            public int Expansor_zonas6;
        }
        /// <summary>
        /// Partitions A and B share one struct and C and D another, giving four partitions in
        /// Status_Completo_.
        /// </summary>
        public struct status_AB
        {
            public int ParticaoA;
            public int ParticaoB;
        }
        public struct status_CD
        {
            public int ParticaoC;
            public int ParticaoD;
        }
        #endregion MyRegion
        #region MAC_
        /// <summary>
        /// Operador and Comando bytes, the MAC as text, then CKS. IMEI_, Modelo_, RESPOSTA_H2_,
        /// MODEM_GPRS_ and Versao_ repeat this layout with a different string payload.
        /// </summary>
        public struct MAC_
        {
            public byte Operador;
            public byte Comando;
            public string MAC;
            public byte CKS;
        }
        #endregion

        #region IMEI_
        public struct IMEI_
        {
            public byte Operador;
            public byte Comando;
            public string IMEI;
            public byte CKS;
        }
        #endregion

        #region Modelo_
        public struct Modelo_
        {
            public byte Operador;
            public byte Comando;
            public string Modelo;
            public byte CKS;
        }
        #endregion

        #region RESPOSTA_H2
        public struct RESPOSTA_H2_
        {
            public byte Operador;
            public byte Comando;
            public string REPOSTA;
            public byte CKS;
        }
        #endregion

        #region MODEM_GPRS_
        public struct MODEM_GPRS_
        {
            public byte Operador;
            public byte Comando;
            public string PRESENTE;
            public byte CKS;
        }
        #endregion

        #region conexao_
        /// <summary>
        /// Adds a canal byte and a conta string before the MAC. Its field names start in lower
        /// case, unlike most other message structs.
        /// </summary>
        public struct conexao_
        {
            public byte operador;
            public byte comando;
            public byte canal;
            public string conta;
            public string MAC;
            public byte CKS;
        }
        #endregion

        #region SOLICITADA_DATA_HORA_
        /// <summary>
        /// Three bytes only and, unlike the other message structs, no CKS field.
        /// </summary>
        public struct SOLICITADA_DATA_HORA_
        {
            public byte Operador;
            public byte Comando;
            public byte Funcao;
        }
        #endregion

        #region evento_
        /// <summary>
        /// Every payload field, CANAL included, is a string here, whereas conexao_ keeps canal as a
        /// byte.
        /// </summary>
        public struct evento_
        {
            public byte operador;
            public byte Comando;
            public string CANAL;
            public string Conta;
            public string Protocolo;
            public string Evento;
            public string Particao;
            public string Us_Zn;
            public byte CKS;
        }
        #endregion

        #region Versao_
        public struct Versao_
        {
            public byte Operador;
            public byte Comando;
            public string versao;
            public byte CKS;
        }
        #endregion

        #region Funcoes
        /// <summary>
        /// Encodes 0 to 99 as packed BCD, one decimal digit per nibble, which equals (dezena / 10)
        /// * 16 + dezena % 10. For example, 37 gives 0x37 (55 as a number) and 9 gives 0x09. The
        /// cases are tested one by one, so larger inputs take more comparisons.
        /// </summary>
        public byte Dec_Byte_(int dezena)
        {
            if (dezena == 0) return 0;
            if (dezena == 1) return 1;
            if (dezena == 2) return 2;
            if (dezena == 3) return 3;
            if (dezena == 4) return 4;
            if (dezena == 5) return 5;
            if (dezena == 6) return 6;
            if (dezena == 7) return 7;
            if (dezena == 8) return 8;
            if (dezena == 9) return 9;
            if (dezena == 10) return 0x10;
            if (dezena == 11) return 0x11;
            if (dezena == 12) return 0x12;
            if (dezena == 13) return 0x13;
            if (dezena == 14) return 0x14;
            if (dezena == 15) return 0x15;
            if (dezena == 16) return 0x16;
            if (dezena == 17) return 0x17;
            if (dezena == 18) return 0x18;
            if (dezena == 19) return 0x19;
            if (dezena == 20) return 0x20;
            if (dezena == 21) return 0x21;
            if (dezena == 22) return 0x22;
            if (dezena == 23) return 0x23;
            if (dezena == 24) return 0x24;
            if (dezena == 25) return 0x25;
            if (dezena == 26) return 0x26;
            if (dezena == 27) return 0x27;
            if (dezena == 28) return 0x28;
            if (dezena == 29) return 0x29;
            if (dezena == 30) return 0x30;
            if (dezena == 31) return 0x31;
            if (dezena == 32) return 0x32;
            if (dezena == 33) return 0x33;
            if (dezena == 34) return 0x34;
            if (dezena == 35) return 0x35;
            if (dezena == 36) return 0x36;
            if (dezena == 37) return 0x37;
            if (dezena == 38) return 0x38;
            if (dezena == 39) return 0x39;
            if (dezena == 40) return 0x40;
            if (dezena == 41) return 0x41;
            if (dezena == 42) return 0x42;
            if (dezena == 43) return 0x43;
            if (dezena == 44) return 0x44;
            if (dezena == 45) return 0x45;
            if (dezena == 46) return 0x46;
            if (dezena == 47) return 0x47;
            if (dezena == 48) return 0x48;
            if (dezena == 49) return 0x49;
            if (dezena == 50) return 0x50;
            if (dezena == 51) return 0x51;
            if (dezena == 52) return 0x52;
            if (dezena == 53) return 0x53;
            if (dezena == 54) return 0x54;
            if (dezena == 55) return 0x55;
            if (dezena == 56) return 0x56;
            if (dezena == 57) return 0x57;
            if (dezena == 58) return 0x58;
            if (dezena == 59) return 0x59;
            if (dezena == 60) return 0x60;
            if (dezena == 61) return 0x61;//97
            if (dezena == 62) return 0x62;//98
            if (dezena == 63) return 0x63;//99
            if (dezena == 64) return 0x64;//100
            if (dezena == 65) return 0x65;
            if (dezena == 66) return 0x66;
            if (dezena == 67) return 0x67;
            if (dezena == 68) return 0x68;
            if (dezena == 69) return 0x69;
            if (dezena == 70) return 0x70;
            if (dezena == 71) return 0x71;
            if (dezena == 72) return 0x72;
            if (dezena == 73) return 0x73;
            if (dezena == 74) return 0x74;
            if (dezena == 75) return 0x75;
            if (dezena == 76) return 0x76;
            if (dezena == 77) return 0x77;
            if (dezena == 78) return 0x78;
            if (dezena == 79) return 0x79;
            if (dezena == 80) return 0x80;
            if (dezena == 81) return 0x81;
            if (dezena == 82) return 0x82;
            if (dezena == 83) return 0x83;
            if (dezena == 84) return 0x84;
            if (dezena == 85) return 0x85;
            if (dezena == 86) return 0x86;
            if (dezena == 87) return 0x87;
            if (dezena == 88) return 0x88;
            if (dezena == 89) return 0x89;
            if (dezena == 90) return 0x90;
            if (dezena == 91) return 0x91;
            if (dezena == 92) return 0x92;
            if (dezena == 93) return 0x93;
            if (dezena == 94) return 0x94;
            if (dezena == 95) return 0x95;
            if (dezena == 96) return 0x96;
            if (dezena == 97) return 0x97;
            if (dezena == 98) return 0x98;
            if (dezena == 99) return 0x99;
            // Reached for anything below 0 or above 99, so a bad input gives the same 0 as an
            // input of 0 and callers cannot tell them apart.
            return 0;
        }
        /// <summary>
        /// Returns the ASCII code of a single decimal digit: 0 gives 0x30 ('0') and 7 gives 0x37
        /// ('7'). Values outside 0 to 9 give 0, a NUL byte, which differs from the 0x30 returned
        /// for 0.
        /// </summary>
        private byte To_byte(int valor)
        {
            if (valor == 0) return 0x30;
            if (valor == 1) return 0x31;
            if (valor == 2) return 0x32;
            if (valor == 3) return 0x33;
            if (valor == 4) return 0x34;
            if (valor == 5) return 0x35;
            if (valor == 6) return 0x36;
            if (valor == 7) return 0x37;
            if (valor == 8) return 0x38;
            if (valor == 9) return 0x39;
            return 0;
        }
        /// <summary>
        /// Parses hex text such as "1A" into 26. Convert.ToInt32 in base 16 accepts the added "0X"
        /// prefix, so the argument itself must not carry one. The text is read as a 32-bit
        /// two's-complement value, so "FFFFFFFF" gives -1, and non-hex digits throw
        /// FormatException.
        /// </summary>
        public int hex_to_Dec_(string hex)
        {
            return Convert.ToInt32("0X" + hex, 16);
        }
        /// <summary>
        /// Joins the eight strings, most significant first, and parses the result in base 2:
        /// "0","0","0","0","1","0","1","0" gives 10 (0x0A). The result is the numeric byte, not hex
        /// text. Each argument must be "0" or "1"; other digits throw. Because only the joined text
        /// is parsed, an empty or longer argument shifts every bit after it. More than eight
        /// significant bits throws OverflowException.
        /// </summary>
        private byte BinToHex(string bit_7, string bit_6, string bit_5, string bit_4, string bit_3, string bit_2, string bit_1, string bit_0)
        {
            return Convert.ToByte(bit_7 + bit_6 + bit_5 + bit_4 + bit_3 + bit_2 + bit_1 + bit_0, 2);
        }
        /// <summary>
        /// Turns hex text into binary text padded on the left with zeros to eight characters.
        /// Convert.ToString in base 2 drops leading zeros, so "A" becomes "1010".
        /// </summary>
        private string hex_binario(string dado)
        {
            string dado_ = Convert.ToString(Convert.ToInt32(dado, 16), 2);

            // b is one less than the number of zeros needed, and the <= in the loop makes up the
            // difference. For "1010", b is 3 and i runs 0 to 3, inserting four zeros to give
            // "00001010". For "FF" the length is already 8, b is -1 and nothing is added. A result
            // longer than eight bits, such as "1FF" (nine characters), is returned unpadded.
            int b = 7 - dado_.Length;
            for (int i = 0; i <= b; i++)
            {
                dado_ = dado_.Insert(0, "0");
            }
            return dado_;
        }

        #endregion
    }
}
