/*
 * Decodes fixed-layout binary packets from a device into plain structs. Bytes 0 to 3 form a header
 * read by trata_cabecalho, and each other trata_ method reads its payload from fixed offsets
 * starting at byte 4. Most fields are built by turning a byte into hexadecimal text with
 * Conversion.Hex and then handling that text in one of three ways. The text is padded to two
 * digits, read back in pairs as ASCII characters, or expanded into an eight-character bit string
 * that fills the bit0 to bit7 fields of a flag struct. Each method expects the packet to reach the
 * highest offset it reads; a shorter array throws IndexOutOfRangeException.
 */
using System;
using System.Text;
using Microsoft.VisualBasic;

public class DRALELIN_100_Bus
{

    /// ======================================================================================
    /// STRUCT
    /// ======================================================================================

    public struct resposta_
    {
        public string KP;
        /// <summary>
        /// Built from six bytes read as two-digit hex text, so a byte 0x31 contributes the digits
        /// 31 rather than the value 49.
        /// </summary>
        public DateTime HORA;
        /// <summary>
        /// The raw byte value divided by 14 with integer division, e.g. 0xA8 is 168, giving 12.
        /// </summary>
        public int BAT;
        public PGM_s_ PGM;
        /// <summary>
        /// Filled from index 1 upward in a 100-slot array; index 0 and every slot past the decoded
        /// bytes keep their default values.
        /// </summary>
        public int[] PART_;
        public string ELETRIFICADOR;
        /// <summary>
        /// Two-digit hex strings at indexes 1 to 50; P_PART_ holds 16 and P_ANLR 13 flag structs
        /// laid out the same way.
        /// </summary>
        public string[] ZONAS_;

        public PRBL_ PRBL_1;
        public PRBL_ PRBL_2;
        public PRBL_ PRBL_3;
        public PRBL_ PRBL_4;
        public PRBL_ PRBL_5;

        public permissoes_ P_ELET;
        public permissoes_ P_PGM;
        public permissoes_[] P_PART_;       
        public permissoes_[] P_ANLR;

        /// <summary>
        /// PGM_2, P_PGM_2, Panico, PA_SIR and ATUALIZ are not set by trata_resposta_comando and
        /// stay at their default values.
        /// </summary>
        public PGM_s_ PGM_2;
        public permissoes_ P_PGM_2;

        public byte Panico;
        public byte PA_SIR;
        public byte ATUALIZ;


    }

    public struct cabecalho
    {
        public string funcao_;
        public string tamanho_;
        public string sequencial_;
        public string comando_;
    }

    public struct reposta_logar_
    {
        public string MODELO_;
        public string VERSAO_;
        public string RESULTADO;
        public string KP;
        public string NS_;
        public string IMEI_;
        public string MAC_;
        public string NOTIF;
        public permissoes_ PERMISSAO;
        
    }

    public struct central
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
        public status status_;
    }

    public struct status
    {

        public string SINAL_GPRS_;
        public string PROBLEMA_;
        /// <summary>
        /// Parsed from the byte's hex text as a decimal number, so 0x12 gives 12; a byte whose hex
        /// text contains a letter, such as 0x0A, makes int.Parse throw.
        /// </summary>
        public int PARTICOES_;
        /// <summary>
        /// Index 0 is an empty string; indexes 1 to 16 each hold four hex digits built from two
        /// consecutive bytes.
        /// </summary>
        public string[] CONTAS;
        public string ELETRIFICAROR;        
        /// <summary>
        /// Index 0 is an empty string; indexes 1 to 16 hold the unpadded hex of one byte each.
        /// </summary>
        public string[] STATUS_PARTICAO;
    }

    public struct evento
    {
        public string Conta;
        public string Evento;
        public string Particao;
        public string us_zn;
        public byte Contador_A;
        public byte contador_B;
        public byte contador_C;
        public byte contador_D;
        /// <summary>
        /// Decimal values of the four counter bytes joined by ProcessaContador.
        /// </summary>
        public string Contador;
        public string Status_particao;
        public string Status_problema;        
    }

    public struct resposta_comando_senha
    {
        public string Byte_4;
        public string Funcao;
        public string Reposta;
        public string K;
    }

    public struct permissoes_
    {
        /// <summary>
        /// Each bit field holds 0 or 1, taken from one character of the eight-character string
        /// built by hex_binario; the trailing masks show which bit of the source byte it comes
        /// from.
        /// </summary>
        public int bit0; //0x01                        
        public int bit1; //0x02        
        public int bit2; //0x04
        public int bit3; //0x08
        public int bit4; //0x10
        public int bit5; //0x20
        public int bit6; //0x40
        public int bit7; //0x80
    }

    public struct PGM_s_
    {
        public int bit0; //0x01                        
        public int bit1; //0x02        
        public int bit2; //0x04
        public int bit3; //0x08
        public int bit4; //0x10
        public int bit5; //0x20
        public int bit6; //0x40
        public int bit7; //0x80
    }

    public struct PRBL_
    {
        public int bit0; //0x01                        
        public int bit1; //0x02        
        public int bit2; //0x04
        public int bit3; //0x08
        public int bit4; //0x10
        public int bit5; //0x20
        public int bit6; //0x40
        public int bit7; //0x80
    }


  

    /// ======================================================================================
    /// FUNÇÕES
    /// ======================================================================================

    public resposta_ trata_resposta_comando(byte[] pacote_)
    {    

        // Reads bytes 4 to 116, so the packet must hold at least 117 bytes. KP and HORA use padded
        // hex, two digits per byte. PGM, the five PRBL_ bytes and the single permission bytes each
        // become one flag struct through hex_binario.
        return new resposta_
        {

            KP = parte_2(pacote_, 4, 5),
            HORA = ConverteHora(parte_2(pacote_, 6, 11)),
            BAT = hex_to_Dec_(Conversion.Hex(pacote_[12])) / 14,
            PGM = binario_to_pgm(hex_binario(Conversion.Hex(pacote_[13]))),
            PART_ = parte_array_integer(pacote_, 14, 29),
            ELETRIFICADOR = Conversion.Hex(pacote_[30]),
            ZONAS_ = parte_array_string(pacote_, 31, 80),
            PRBL_1 = binario_to_prbl(hex_binario(Conversion.Hex(pacote_[81]))),
            PRBL_2 = binario_to_prbl(hex_binario(Conversion.Hex(pacote_[82]))),
            PRBL_3 = binario_to_prbl(hex_binario(Conversion.Hex(pacote_[83]))),
            PRBL_4 = binario_to_prbl(hex_binario(Conversion.Hex(pacote_[84]))),
            PRBL_5 = binario_to_prbl(hex_binario(Conversion.Hex(pacote_[85]))),
            P_ELET = binario_to_permissoes(hex_binario(Conversion.Hex(pacote_[86]))),
            P_PGM = binario_to_permissoes(hex_binario(Conversion.Hex(pacote_[87]))),
            P_PART_ = parte_array_permissoes(pacote_, 88, 103),
            P_ANLR = parte_array_permissoes(pacote_, 104, 116),                                                                                        
            
        };
    }

    /// <summary>
    /// Needs at least 50 bytes. MODELO_ and NOTIF are unpadded hex, so a byte below 0x10 gives a
    /// single digit, while RESULTADO is padded to two.
    /// </summary>
    public reposta_logar_ trata_resposta_login (byte[] pacote_)
    {        
        // NS_ (bytes 11..20), IMEI_ (21..35) and MAC_ (36..47) follow each other without overlap;
        // parte takes an inclusive end index.
        return new reposta_logar_ {

            MODELO_ =  Conversion.Hex(pacote_[4]),
            VERSAO_ = parte_2(pacote_, 5, 7),
            RESULTADO = formata_zero(Conversion.Hex(pacote_[8])),
            KP = hex_to_char_(parte(pacote_, 9, 10)),
            NS_ = hex_to_char_(parte(pacote_, 11, 20)),
            IMEI_ = hex_to_char_(parte(pacote_, 21, 35)),
            MAC_ = hex_to_char_(parte(pacote_, 36, 47)),
            NOTIF = Conversion.Hex(pacote_[48]),
            PERMISSAO = binario_to_permissoes(hex_binario(Conversion.Hex(pacote_[49])))
           
        };
    }

    /// <summary>
    /// Each of bytes 0 to 3 becomes unpadded hex, e.g. 0x05 becomes "5", not "05".
    /// </summary>
    public cabecalho trata_cabecalho(byte[] pacote_)
    {        
        return new cabecalho {

            funcao_ = Conversion.Hex(pacote_[0]),
            tamanho_ = Conversion.Hex(pacote_[1]),
            sequencial_ = Conversion.Hex(pacote_[2]),
            comando_ = Conversion.Hex(pacote_[3]),

        };
    }

    /// <summary>
    /// Identity fields come from bytes 4 to 48 and the status block from bytes 49 to 100, so the
    /// packet needs at least 101 bytes.
    /// </summary>
    public central trata_central (byte[] pacote_)
    {
        return new central { 

            NS_ = hex_to_char_(parte(pacote_, 4,13)),
            IMEI_ = hex_to_char_(parte(pacote_, 14,28)),
            MAC_ = hex_to_char_(parte(pacote_, 29,40)),
            MODELO_ = formata_zero(Conversion.Hex(pacote_[41])),
            VERSAO_ = hex_to_char_(parte(pacote_, 42, 44)),
            IP_ = formata_zero(Conversion.Hex(pacote_[45])),
            SIMCARD_ = formata_zero(Conversion.Hex(pacote_[46])),
            VIA_ = formata_zero(Conversion.Hex(pacote_[47])),
            Operadora_ = formata_zero(Conversion.Hex(pacote_[48])),
            status_ = trata_status_conexao(pacote_),
            

        };
    }

    /// <summary>
    /// Same field set as trata_status, but every offset is shifted by 45 bytes to sit after the
    /// identity data, e.g. signal at 49 instead of 4 and accounts from 52 instead of 7.
    /// </summary>
    private status trata_status_conexao(byte [] pacote_)
    {        

        status status_tmp =  new status
        {
                                    
            SINAL_GPRS_ = formata_zero(Conversion.Hex(pacote_[49])),
            PROBLEMA_ = formata_zero(Conversion.Hex(pacote_[50])),
            PARTICOES_ = int.Parse(Conversion.Hex(pacote_[51])),
            CONTAS = contas_conexao(pacote_),
            ELETRIFICAROR = formata_zero(Conversion.Hex(pacote_[84])),
            STATUS_PARTICAO = status_part_conexao(pacote_)

        };

        return status_tmp;            

    }


    /// <summary>
    /// Bytes 4 to 7, each as unpadded hex.
    /// </summary>
    public resposta_comando_senha trata_resposta_comando_senha(byte[] pacote_)
    {         
       
        return new resposta_comando_senha{

            Byte_4 = Conversion.Hex(pacote_[4]),
            Funcao = Conversion.Hex(pacote_[5]),
            Reposta = Conversion.Hex(pacote_[6]),
            K = Conversion.Hex(pacote_[7])

        };
    }

    /// <summary>
    /// Needs at least 56 bytes; accounts come from bytes 7 to 38 and partition states from bytes 40
    /// to 55.
    /// </summary>
    public status trata_status(byte[] pacote_)
    {       

        return new status()
        {
            
            SINAL_GPRS_ = formata_zero(Conversion.Hex(pacote_[4])),
            PROBLEMA_ = formata_zero(Conversion.Hex(pacote_[5])),
            PARTICOES_ = int.Parse(Conversion.Hex(pacote_[6])),
            CONTAS = contas_(pacote_),
            ELETRIFICAROR = formata_zero(Conversion.Hex(pacote_[39])),
            STATUS_PARTICAO = status_part_(pacote_),

        };
        
    }

    /// <summary>
    /// Needs at least 23 bytes. The account arrives as ASCII and is turned back into characters via
    /// hex pairs, while Particao and us_zn are decoded directly as ASCII.
    /// </summary>
    public evento trata_evento(byte [] pacote_)
    {

        evento eve = new evento();

        eve.Conta = hex_to_char_(parte(pacote_, 4, 7));

        string tipo_ = "";

        // Byte 8 is read as one ASCII character: 0x31 yields '1' and type E, 0x33 yields '3' and
        // type R. Any other digit leaves the prefix empty, and a non-digit character makes
        // Convert.ToInt32 throw.
        if (Convert.ToInt32(hex_to_char_(Conversion.Hex(pacote_[8]))) == 1)
        {
            tipo_ = "E";
        }

        if (Convert.ToInt32(hex_to_char_(Conversion.Hex(pacote_[8]))) == 3)
        {
            tipo_ = "R";
        }

        // The event code is the prefix followed by three ASCII characters from bytes 9 to 11.
        eve.Evento      = tipo_ + hex_to_char_(parte(pacote_, 9, 11));
        eve.Particao    = System.Text.Encoding.ASCII.GetString(pacote_, 12, 2);
        eve.us_zn       = System.Text.Encoding.ASCII.GetString(pacote_, 14, 3);

        eve.Contador_A  = pacote_[17];
        eve.contador_B  = pacote_[18];
        eve.contador_C  = pacote_[19];
        eve.contador_D  = pacote_[20];

        eve.Status_particao = Conversion.Hex(pacote_[21]);
        eve.Status_problema = Conversion.Hex(pacote_[22]);
        
        // Computed from the same four bytes just copied into the counter fields.
        eve.Contador                    = ProcessaContador(pacote_[17], pacote_[18], pacote_[19], pacote_[20]);
        
        return (eve);

    }

    /// <summary>
    /// Joins the decimal values with no padding or separator, e.g. 1, 2, 3, 4 gives "1234" and 0,
    /// 12, 0, 5 gives "01205".
    /// </summary>
    private static string ProcessaContador(byte A, byte B, byte C, byte D)
    {
        return
        Convert.ToDecimal(A).ToString() + Convert.ToDecimal(B).ToString() +
        Convert.ToDecimal(C).ToString() + Convert.ToDecimal(D).ToString();
    }

    /// <summary>
    /// Index 0 is left empty so that account n sits at index n. Each entry joins two padded bytes,
    /// e.g. 0x12 and 0x04 give "1204".
    /// </summary>
    private string[] contas_conexao(byte[] dados)
    {
        return new string[] {

          "",
          formata_zero(Conversion.Hex(dados[52])) + formata_zero(Conversion.Hex(dados[53])),
          formata_zero(Conversion.Hex(dados[54])) + formata_zero(Conversion.Hex(dados[55])),
          formata_zero(Conversion.Hex(dados[56])) + formata_zero(Conversion.Hex(dados[57])),
          formata_zero(Conversion.Hex(dados[58])) + formata_zero(Conversion.Hex(dados[59])),
          formata_zero(Conversion.Hex(dados[60])) + formata_zero(Conversion.Hex(dados[61])),
          formata_zero(Conversion.Hex(dados[62])) + formata_zero(Conversion.Hex(dados[63])),
          formata_zero(Conversion.Hex(dados[64])) + formata_zero(Conversion.Hex(dados[65])),
          formata_zero(Conversion.Hex(dados[66])) + formata_zero(Conversion.Hex(dados[67])),
          formata_zero(Conversion.Hex(dados[68])) + formata_zero(Conversion.Hex(dados[69])),
          formata_zero(Conversion.Hex(dados[70])) + formata_zero(Conversion.Hex(dados[71])),
          formata_zero(Conversion.Hex(dados[72])) + formata_zero(Conversion.Hex(dados[73])),
          formata_zero(Conversion.Hex(dados[74])) + formata_zero(Conversion.Hex(dados[75])),
          formata_zero(Conversion.Hex(dados[76])) + formata_zero(Conversion.Hex(dados[77])),
          formata_zero(Conversion.Hex(dados[78])) + formata_zero(Conversion.Hex(dados[79])),
          formata_zero(Conversion.Hex(dados[80])) + formata_zero(Conversion.Hex(dados[81])),
          formata_zero(Conversion.Hex(dados[82])) + formata_zero(Conversion.Hex(dados[83])),
          
        };
    }

    /// <summary>
    /// Same layout as contas_conexao, starting at byte 7 instead of byte 52.
    /// </summary>
    private string[] contas_(byte[] dados)
    {
        return new string[] {

          "",
          formata_zero(Conversion.Hex(dados[7])) + formata_zero(Conversion.Hex(dados[8])),
          formata_zero(Conversion.Hex(dados[9])) + formata_zero(Conversion.Hex(dados[10])),
          formata_zero(Conversion.Hex(dados[11])) + formata_zero(Conversion.Hex(dados[12])),
          formata_zero(Conversion.Hex(dados[13])) + formata_zero(Conversion.Hex(dados[14])),
          formata_zero(Conversion.Hex(dados[15])) + formata_zero(Conversion.Hex(dados[16])),
          formata_zero(Conversion.Hex(dados[17])) + formata_zero(Conversion.Hex(dados[18])),
          formata_zero(Conversion.Hex(dados[19])) + formata_zero(Conversion.Hex(dados[20])),
          formata_zero(Conversion.Hex(dados[21])) + formata_zero(Conversion.Hex(dados[22])),
          formata_zero(Conversion.Hex(dados[23])) + formata_zero(Conversion.Hex(dados[24])),
          formata_zero(Conversion.Hex(dados[25])) + formata_zero(Conversion.Hex(dados[26])),
          formata_zero(Conversion.Hex(dados[27])) + formata_zero(Conversion.Hex(dados[28])),
          formata_zero(Conversion.Hex(dados[29])) + formata_zero(Conversion.Hex(dados[30])),
          formata_zero(Conversion.Hex(dados[31])) + formata_zero(Conversion.Hex(dados[32])),
          formata_zero(Conversion.Hex(dados[33])) + formata_zero(Conversion.Hex(dados[34])),
          formata_zero(Conversion.Hex(dados[35])) + formata_zero(Conversion.Hex(dados[36])),
          formata_zero(Conversion.Hex(dados[37])) + formata_zero(Conversion.Hex(dados[38])),

        };
    }

    /// <summary>
    /// Index 0 is empty; indexes 1 to 16 hold the unpadded hex of bytes 85 to 100.
    /// </summary>
    private string[] status_part_conexao(Byte[] dados)
    {
        return new string[] {

            "",
            Conversion.Hex(dados[85]),
            Conversion.Hex(dados[86]),
            Conversion.Hex(dados[87]),
            Conversion.Hex(dados[88]),
            Conversion.Hex(dados[89]),
            Conversion.Hex(dados[90]),
            Conversion.Hex(dados[91]),
            Conversion.Hex(dados[92]),
            Conversion.Hex(dados[93]),
            Conversion.Hex(dados[94]),
            Conversion.Hex(dados[95]),
            Conversion.Hex(dados[96]),
            Conversion.Hex(dados[97]),
            Conversion.Hex(dados[98]),
            Conversion.Hex(dados[99]),
            Conversion.Hex(dados[100]),

        };

    }

    /// <summary>
    /// Same layout as status_part_conexao, reading bytes 40 to 55.
    /// </summary>
    private string[] status_part_(Byte[] dados)
    {

        return new string[] {

            "",
            Conversion.Hex(dados[40]),
            Conversion.Hex(dados[41]),
            Conversion.Hex(dados[42]),
            Conversion.Hex(dados[43]),
            Conversion.Hex(dados[44]),
            Conversion.Hex(dados[45]),
            Conversion.Hex(dados[46]),
            Conversion.Hex(dados[47]),
            Conversion.Hex(dados[48]),
            Conversion.Hex(dados[49]),
            Conversion.Hex(dados[50]),
            Conversion.Hex(dados[51]),
            Conversion.Hex(dados[52]),
            Conversion.Hex(dados[53]),
            Conversion.Hex(dados[54]),
            Conversion.Hex(dados[55]),

        };
    }

    /// <summary>
    /// Joins unpadded hex for bytes de through ate inclusive. Bytes of 0x10 and above give two
    /// digits and smaller ones give one, so printable ASCII text always yields exact pairs for
    /// hex_to_char_.
    /// </summary>
    private string parte(byte[] dados, int de, int ate) { string valores = string.Empty; for (int c = de; c <= ate; c++) { valores += Conversion.Hex(dados[c]); } return valores; }

    /// <summary>
    /// Padded variant that always gives two digits per byte, e.g. 0x01 and 0x2A give "012A".
    /// </summary>
    private string parte_2(byte[] dados, int de, int ate) { string valores = ""; for (int c = de; c <= ate; c++) { valores += formata_zero(Conversion.Hex(dados[c])); } return valores; }

    private int[] parte_array_integer(byte[] dados, int de, int ate)
    {

        int i = 0;
        // The size is fixed at 100 whatever the range. Because i is incremented before use,
        // filling starts at index 1 and index 0 keeps its default.
        int[] valor = new int[100];

        for (int c = de; c <= ate; c++)
        {

            i = i + 1;
            // Turns the hex text back into the byte's numeric value, 0 to 255.
            valor.SetValue(Convert.ToInt32(Conversion.Hex(dados[c]), 16), i);

        }

        return valor;

    }

    private string[] parte_array_string(byte[] dados, int de, int ate)
    {

        int i = 0;
        // Same indexing as parte_array_integer, so slot 0 and unused slots stay null.
        string[] valor = new string[100];

        for (int c = de; c <= ate; c++)
        {

            i = i + 1;
            valor.SetValue(formata_zero(Conversion.Hex(dados[c])), i);

        }

        return valor;

    }

    private permissoes_[] parte_array_permissoes(byte[] dados, int de, int ate)
    {

        int i = 0;
        // Same indexing as parte_array_integer, so slot 0 and unused slots hold all-zero structs.
        permissoes_[] valor = new permissoes_[100];

        for (int c = de; c <= ate; c++)
        {

            i = i + 1;
            // Each byte expands into one flag struct.
            valor.SetValue(binario_to_permissoes(hex_binario(Conversion.Hex(dados[c]))), i);

        }

        return valor;

    }

    /// <summary>
    /// Returns tempo minus one when that lands in 1 to 20, otherwise 0. For example, 5 gives 4 and
    /// 21 gives 20, while 1 and 22 both give 0.
    /// </summary>
    public byte byte_keep_live(int tempo)
    {
        byte valor;

        tempo = tempo - 1;

        if (tempo == 1)
        {
            valor = 1;
        }
        else if (tempo == 2)
        {
            valor = 2;
        }
        else if (tempo == 3)
        {
            valor = 3;
        }
        else if (tempo == 4)
        {
            valor = 4;
        }
        else if (tempo == 5)
        {
            valor = 5;
        }
        else if (tempo == 6)
        {
            valor = 6;
        }
        else if (tempo == 7)
        {
            valor = 7;
        }
        else if (tempo == 8)
        {
            valor = 8;
        }
        else if (tempo == 9)
        {
            valor = 9;
        }
        else if (tempo == 10)
        {
            valor = 10;
        }
        else if (tempo == 11)
        {
            valor = 11;
        }
        else if (tempo == 12)
        {
            valor = 12;
        }
        else if (tempo == 13)
        {
            valor = 13;
        }
        else if (tempo == 14)
        {
            valor = 14;
        }
        else if (tempo == 15)
        {
            valor = 15;
        }
        else if (tempo == 16)
        {
            valor = 16;
        }
        else if (tempo == 17)
        {
            valor = 17;
        }
        else if (tempo == 18)
        {
            valor = 18;
        }
        else if (tempo == 19)
        {
            valor = 19;
        }
        else if (tempo == 20)
        {
            valor = 20;
        }
        else
        {
            valor = 0;
        }

        return valor;

    }
   
    /// <summary>
    /// Quando o número formatado de HEX vier com um só dígito deixa o mesmo preenchido 
    /// com ZERO a esquerda (1 -> 01)
    /// </summary>
    public string formata_zero(string valor)
    {
        // limite is 1 minus the length, so a one-character input gets one leading zero and an
        // empty input gets two. Inputs of two or more characters are returned unchanged.
        for (int limite = 1 - valor.Length, i = 0; i <= limite; i++)
        {
            valor = valor.Insert(0, "0");
        }

        return valor;
    }
        
    private string hex_binario(string dado)
    {
        // Parses the hex text and writes the value in base 2 without leading zeros, e.g. "5"
        // becomes "101".
        string valor = Convert.ToString(Convert.ToInt32(dado, 16), 2);
        // Pads to eight characters: for "101" limite is 4, so five zeros are inserted, giving
        // "00000101".
        for (int limite = 7 - valor.Length, i = 0; i <= limite; i++)
        {
            valor = valor.Insert(0, "0");
        }

        return valor;
    }

    /// <summary>
    /// Converte recebido em formato HEX no formato correto ASCII para ler
    /// </summary>
    private string hex_to_char_(string st)
    {

        string temp = string.Empty;
        // Reads two hex digits per character, e.g. "4142" gives "AB"; an odd length makes the last
        // Substring throw.
        for (int i = 0; i <= st.Length - 1; i += 2)
        {
            string s = st.Substring(i, 2); temp += Convert.ToChar(Convert.ToUInt32(s, 16)).ToString();
        }

        return temp;

    }

    public int hex_to_Dec_(string hex)
    {
        // Convert.ToInt32 with base 16 accepts the 0X prefix, so "A8" and "0XA8" both give 168.
        return Convert.ToInt32("0X" + hex, 16);
    }

    /// <summary>
    /// Expects at least 12 digits laid out as day, month, two-digit year, hour, minute and second;
    /// any other layout or an out-of-range value makes ParseExact throw FormatException.
    /// </summary>
    public DateTime ConverteHora(string dados) { return DateTime.ParseExact(dados.Substring(0, 2) + "/" + dados.Substring(2, 2) + "/" + dados.Substring(4, 2) + " " + dados.Substring(6, 2) + ":" + dados.Substring(8, 2) + ":" + dados.Substring(10, 2), "dd/MM/yy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture); }

    /// <summary>
    /// The first character of the string is the most significant bit, so "00000101" sets bit0 and
    /// bit2 to 1. The input must have at least eight characters, and the two methods below apply
    /// the same mapping to PGM_s_ and PRBL_.
    /// </summary>
    private permissoes_ binario_to_permissoes(string binario) { return new permissoes_(){bit7 = Convert.ToInt32(binario.Substring(0, 1)), bit6 = Convert.ToInt32(binario.Substring(1, 1)), bit5 = Convert.ToInt32(binario.Substring(2, 1)), bit4 = Convert.ToInt32(binario.Substring(3, 1)), bit3 = Convert.ToInt32(binario.Substring(4, 1)), bit2 = Convert.ToInt32(binario.Substring(5, 1)), bit1 = Convert.ToInt32(binario.Substring(6, 1)), bit0 = Convert.ToInt32(binario.Substring(7, 1)) }; }
    private PGM_s_ binario_to_pgm(string binario) { return new PGM_s_() { bit7 = Convert.ToInt32(binario.Substring(0, 1)), bit6 = Convert.ToInt32(binario.Substring(1, 1)), bit5 = Convert.ToInt32(binario.Substring(2, 1)), bit4 = Convert.ToInt32(binario.Substring(3, 1)), bit3 = Convert.ToInt32(binario.Substring(4, 1)), bit2 = Convert.ToInt32(binario.Substring(5, 1)), bit1 = Convert.ToInt32(binario.Substring(6, 1)), bit0 = Convert.ToInt32(binario.Substring(7, 1)) }; }
    private PRBL_ binario_to_prbl(string binario) { return new PRBL_() { bit7 = Convert.ToInt32(binario.Substring(0, 1)), bit6 = Convert.ToInt32(binario.Substring(1, 1)), bit5 = Convert.ToInt32(binario.Substring(2, 1)), bit4 = Convert.ToInt32(binario.Substring(3, 1)), bit3 = Convert.ToInt32(binario.Substring(4, 1)), bit2 = Convert.ToInt32(binario.Substring(5, 1)), bit1 = Convert.ToInt32(binario.Substring(6, 1)), bit0 = Convert.ToInt32(binario.Substring(7, 1)) }; }

}
