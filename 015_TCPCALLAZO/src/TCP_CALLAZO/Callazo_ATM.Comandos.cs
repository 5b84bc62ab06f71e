/*
 * Builds the byte arrays this class sends, either from fixed constants or from a comma-separated
 * text command, a password and the clock. Every frame has the same shape: a TAM byte equal to the
 * number of bytes between it and the final byte, then a command byte and its payload, then CKS,
 * the XOR of all earlier bytes XORed again with 0xFF. Comandos_rev_5 and Comandos_rev_1 parse the
 * same keywords but emit two different layouts. The rev_1 layout also carries a two-byte value
 * from CRC16.CDC16. No method here keeps state between calls, and input that matches no case
 * yields an empty array.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace TCP_CALLAZO
{
    internal partial class Callazo_ATM
    {

        /// <summary>
        /// Each fixed request is three bytes: TAM 0x01 (only the command byte follows), the
        /// command, then CKS. For this one, 0x01 ^ 0xC0 = 0xC1, and 0xC1 ^ 0xFF = 0x3E. Changing a
        /// command byte means recomputing the last byte the same way.
        /// </summary>
        public byte[] Solicita_versao() 
        {
            return new byte[] {0x01,0xC0,0x3E};
        }
        public byte[] Solicita_modelo()
        {
            return new byte[] { 0x01, 0xC2, 0x3C };
        }
        public byte[] Solicita_MAC()
        {
            return new byte[] { 0x01, 0xC4, 0x3A };
        }
        /// <summary>
        /// Same rule as the other fixed requests: 0x01 ^ 0xC5 = 0xC4, and inverting it gives 0x3B.
        /// </summary>
        public byte[] Solicita_IMEI()
        {
            return new byte[] { 0x01, 0xC5, 0x3B};
        }
        public byte[] Solicita_Nivel_Sinal()
        {
            return new byte[] { 0x01, 0xD1, 0x2F };
        }
        public byte[] Solicita_GPRS_Presente()
        {
            return new byte[] { 0x01, 0xD3, 0x2D };
        }

        /// <summary>
        /// Uses command 0x80, the same command byte that Envia_Data_Hora_ sends with a payload. The
        /// trailing byte is 0x01 ^ 0x80 = 0x81, inverted to 0x7E.
        /// </summary>
        public byte[] Solicita_Data_Hora()
        {
            return new byte[] { 0x01,0x80,0x7E };
        }
        /// <summary>
        /// Reads the local clock and returns a 10-byte frame: TAM, 0x80, seven date and time
        /// fields, then CKS.
        /// </summary>
        public byte[] Envia_Data_Hora_()
        {
            byte[] comando_;

            // TAM 8 counts CON plus the seven date and time fields.
            byte TAM = 8;
            byte CON = 0x80;
            byte segundo = Dec_Byte_(DateTime.Now.Second);
            byte minuto = Dec_Byte_(DateTime.Now.Minute);
            byte hora = Dec_Byte_(DateTime.Now.Hour);
            byte dia = Dec_Byte_(DateTime.Now.Day);
            // The DayOfWeek enum numbers Sunday as 0 and Saturday as 6. That integer is what
            // Dec_Byte_ receives.
            byte dia_semana = Dec_Byte_(Convert.ToInt32(DateTime.Now.DayOfWeek));
            byte mes = Dec_Byte_(DateTime.Now.Month);
            // Keeps only the last two digits of the year text. For the year 2024,
            // "2024".Substring(2, 2) gives "24", so Dec_Byte_ receives 24. This relies on the year
            // being written with four digits.
            byte ano = Dec_Byte_(Convert.ToInt32(DateTime.Now.Year.ToString().Substring(2, 2)));
            // XOR over every byte placed before CKS, then inverted with 0xFF. The receiver can
            // check a frame by XORing all of its bytes: the result must be 0xFF.
            byte CKS = (byte)(TAM ^ CON ^ ano ^ mes ^ dia ^ dia_semana ^ hora ^ minuto ^ segundo ^ 0xFF);

            // Wire order runs from year down to seconds, the reverse of the order in which the
            // fields are read above.
            comando_ = new byte[] { TAM, CON, ano, mes, dia, dia_semana, hora, minuto, segundo, CKS };

            return comando_;
        }
        /// <summary>
        /// Builds the TELA-style password frame. The password length chooses between a 4-digit
        /// layout (10 bytes) and a 6-digit layout (12 bytes).
        /// </summary>
        public byte[] Solicita_status_parcial(string senha)
        {
            // Holds the length minus one: 3 for a four-character password, 5 for a six-character
            // one. Every later branch tests these two values.
            int len_senha = senha.Length - 1;
            byte TAM4 = 0x08;
            byte TAM6 = 0x0A;
            byte[] comando_=new byte[] {  };
            byte TAM;
            if (len_senha == 3)
            { TAM = TAM4; }
            else if (len_senha == 5)
            { TAM = TAM6; }
            else { TAM = 0x00; }                                                                         //TAM 
            byte CON = 0xE9;                                                                             //CON
            byte CON1= 0x21;                                                                             //CON1
            // Each character is parsed on its own with Convert.ToInt32, so a non-digit throws
            // FormatException. A password shorter than four characters throws
            // ArgumentOutOfRangeException from Substring before any length check is used.
            byte SEN1 = To_byte(Convert.ToInt32(senha.Substring(0, 1)));                                 //SEN1
            byte SEN2 = To_byte(Convert.ToInt32(senha.Substring(1, 1)));                                 //SEN2
            byte SEN3 = To_byte(Convert.ToInt32(senha.Substring(2, 1)));                                 //SEN3
            byte SEN4 = To_byte(Convert.ToInt32(senha.Substring(3, 1)));                                 //SEN4
            // These stay 0x00 and are read only by the six-digit branch.
            byte SEN5 = 0x00;
            byte SEN6 = 0x00;
            if(len_senha == 5)
            {
                SEN5= To_byte(Convert.ToInt32(senha.Substring(4, 1)));                                 //SEN5
                SEN6 = To_byte(Convert.ToInt32(senha.Substring(5, 1)));                                 //SEN6
            }
            byte CON2= 0x5A;                                                                             //CON2
            byte CON3= 0x21;                                                                             //CON3
            // CKS is computed over exactly the bytes placed in the chosen frame, so the four-digit
            // sum leaves SEN5 and SEN6 out.
            byte CKS;                                                                                   //CHKSUM
            if (len_senha == 3) 
            {
                CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ CON2 ^ CON3 ^ 0xFF);
                comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, CON2, CON3, CKS };
            }
            else if (len_senha == 5)
            {
                CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ SEN5 ^ SEN6 ^ CON2 ^ CON3 ^ 0xFF);
                comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, SEN5, SEN6, CON2, CON3, CKS };
            }
            // Still the empty array when the password length is neither 4 nor 6.
            return comando_;
        }
        /// <summary>
        /// Parses "KEYWORD,arg1,arg2,password" and builds the matching frame. Field 3 is read
        /// before any dispatch, so every keyword, including VERSAO and MODELO, needs at least four
        /// comma-separated fields. With fewer, the indexing throws IndexOutOfRangeException.
        /// Keyword comparison is exact and case-sensitive.
        /// </summary>
        public byte[] Comandos_rev_5(string dados_)
        {
            string[] quebra_dados_ = dados_.Split(',');
            string senha = quebra_dados_[3];
            int len_senha = senha.Length - 1;
            // These values, 9 and 11, are used only by the ARM and DSM variants that carry one
            // extra selector byte. The other branches declare their own TAM40 and TAM60.
            byte TAM4 = 0x09;
            byte TAM6 = 0x0B;
            // Returned unchanged when the keyword matches nothing or the password length is not 4
            // or 6.
            byte[] comando_=new byte[] { };
            // Produces exactly the frame that Solicita_status_parcial builds for the same
            // password.
            if (quebra_dados_[0] == "TELA")
            {
               
                

                byte TAM40 = 0x08;
                byte TAM60 = 0x0A;
                byte TAM;
                if (len_senha == 3)
                { TAM = TAM40; }
                else if (len_senha == 5)
                { TAM = TAM60; }
                else { TAM = 0x00; }                                                                         //TAM 
                byte CON = 0xE9;                                                                             //CON
                byte CON1 = 0x21;                                                                             //CON1
                byte SEN1 = To_byte(Convert.ToInt32(senha.Substring(0, 1)));                                 //SEN1
                byte SEN2 = To_byte(Convert.ToInt32(senha.Substring(1, 1)));                                 //SEN2
                byte SEN3 = To_byte(Convert.ToInt32(senha.Substring(2, 1)));                                 //SEN3
                byte SEN4 = To_byte(Convert.ToInt32(senha.Substring(3, 1)));                                 //SEN4
                byte SEN5 = 0x00;
                byte SEN6 = 0x00;
                if (len_senha == 5)
                {
                    SEN5 = To_byte(Convert.ToInt32(senha.Substring(4, 1)));                                 //SEN5
                    SEN6 = To_byte(Convert.ToInt32(senha.Substring(5, 1)));                                 //SEN6
                }
                byte CON2 = 0x5A;                                                                             //CON2
                byte CON3 = 0x21;                                                                             //CON3
                byte CKS;                                                                                   //CHKSUM
                if (len_senha == 3)
                {
                    CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ CON2 ^ CON3 ^ 0xFF);
                    comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, CON2, CON3, CKS };
                }
                else if (len_senha == 5)
                {
                    CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ SEN5 ^ SEN6 ^ CON2 ^ CON3 ^ 0xFF);
                    comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, SEN5, SEN6, CON2, CON3, CKS };
                }
                
            }

            else if (quebra_dados_[0] == "TIME")
            {
                
                // Produces the same frame as Envia_Data_Hora_. The password field is read but does
                // not enter this frame.
                byte TAM = 0x08;
                byte CON = 0x80;
                byte segundo = Dec_Byte_(DateTime.Now.Second);
                byte minuto = Dec_Byte_(DateTime.Now.Minute);
                byte hora = Dec_Byte_(DateTime.Now.Hour);
                byte dia = Dec_Byte_(DateTime.Now.Day);
                byte dia_semana = Dec_Byte_(Convert.ToInt32(DateTime.Now.DayOfWeek));
                byte mes = Dec_Byte_(DateTime.Now.Month);
                byte ano = Dec_Byte_(Convert.ToInt32(DateTime.Now.Year.ToString().Substring(2, 2)));
                byte CKS = (byte)(TAM ^ CON ^ ano ^ mes ^ dia ^ dia_semana ^ hora ^ minuto ^ segundo ^ 0xFF);

                comando_ = new byte[] { TAM, CON, ano, mes, dia, dia_semana, hora, minuto, segundo, CKS };
                
            }

            else if (quebra_dados_[0] == "PGM") 
            {

                // Two more than the TELA sizes (10 and 12) because ACAO and PGMR are added to the
                // frame.
                byte TAM40 = 0x0A;
                byte TAM60 = 0x0C;
                byte PGMR = 0x00;
                // The text "1" through "19" maps to 0x30 plus the number, so "12" gives 0x3C. Any
                // other text leaves 0x00, which is still placed in the frame.
                if (quebra_dados_[1] == "1") { PGMR = 0x31; }
                if (quebra_dados_[1] == "2") { PGMR = 0x32; }
                if (quebra_dados_[1] == "3") { PGMR = 0x33; }
                if (quebra_dados_[1] == "4") { PGMR = 0x34; }
                if (quebra_dados_[1] == "5") { PGMR = 0x35; }
                if (quebra_dados_[1] == "6") { PGMR = 0x36; }
                if (quebra_dados_[1] == "7") { PGMR = 0x37; }
                if (quebra_dados_[1] == "8") { PGMR = 0x38; }
                if (quebra_dados_[1] == "9") { PGMR = 0x39; }
                if (quebra_dados_[1] == "10") { PGMR = 0x3A; }
                if (quebra_dados_[1] == "11") { PGMR = 0x3B; }
                if (quebra_dados_[1] == "12") { PGMR = 0x3C; }
                if (quebra_dados_[1] == "13") { PGMR = 0x3D; }
                if (quebra_dados_[1] == "14") { PGMR = 0x3E; }
                if (quebra_dados_[1] == "15") { PGMR = 0x3F; }
                if (quebra_dados_[1] == "16") { PGMR = 0x40; }
                if (quebra_dados_[1] == "17") { PGMR = 0x41; }
                if (quebra_dados_[1] == "18") { PGMR = 0x42; }
                if (quebra_dados_[1] == "19") { PGMR = 0x43; }

                byte ACAO = 0x00;
                // "A" gives 0x4C and "D" gives 0x44. Any other value leaves 0x00.
                if (quebra_dados_[2] == "A") { ACAO = 0x4C; }
                if (quebra_dados_[2] == "D") { ACAO = 0x44; }



                byte TAM;
                if (len_senha == 3)
                { TAM = TAM40; }
                else if (len_senha == 5)
                { TAM = TAM60; }
                else { TAM = 0x00; }                                                                         //TAM 
                byte CON = 0xE9;                                                                             //CON
                byte CON1 = 0x21;                                                                             //CON1
                byte SEN1 = To_byte(Convert.ToInt32(senha.Substring(0, 1)));                                 //SEN1
                byte SEN2 = To_byte(Convert.ToInt32(senha.Substring(1, 1)));                                 //SEN2
                byte SEN3 = To_byte(Convert.ToInt32(senha.Substring(2, 1)));                                 //SEN3
                byte SEN4 = To_byte(Convert.ToInt32(senha.Substring(3, 1)));                                 //SEN4
                byte SEN5 = 0x00;
                byte SEN6 = 0x00;
                if (len_senha == 5)
                {
                    SEN5 = To_byte(Convert.ToInt32(senha.Substring(4, 1)));                                 //SEN5
                    SEN6 = To_byte(Convert.ToInt32(senha.Substring(5, 1)));                                 //SEN6
                }
                // In the frame, the action byte (CON4) comes before the PGMR byte (CON3), despite
                // the numbering. The order is 0x50, ACAO, PGMR, 0x21.
                byte CON2 = 0x50;                                                                             //CON2
                byte CON4 = ACAO;                                                                            //ACAO
                byte CON3 = PGMR;                                                                             //PGMR
                byte CON5 = 0x21;                                                                             //CON5
                byte CKS;                                                                                   //CHKSUM
                if (len_senha == 3)
                {
                    CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ CON2 ^ CON4 ^ CON3 ^ CON5 ^ 0xFF);              
                    comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, CON2, CON4, CON3, CON5, CKS };
                }
                else if (len_senha == 5)
                {
                    CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ SEN5 ^ SEN6 ^ CON2 ^ CON4 ^ CON3 ^ CON5 ^ 0xFF);
                    comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, SEN5, SEN6, CON2, CON4, CON3, CON5, CKS };
                }
              
            } 
            else if (quebra_dados_[0] == "ARM")
            {
                byte ARMB = 0x00;
                // Argument "0" builds the short frame with no selector byte, so it uses TAM 8 or
                // 10.
                if(quebra_dados_[1] == "0") 
                { 
                 
                    byte TAM40 = 0x08;
                    byte TAM60 = 0x0A;
                    byte TAM;
                    if (len_senha == 3)
                    { TAM = TAM40; }
                    else if (len_senha == 5)
                    { TAM = TAM60; }
                    else { TAM = 0x00; }                                                                         //TAM 
                    byte CON = 0xE9;                                                                             //CON
                    byte CON1 = 0x21;                                                                             //CON1
                    byte SEN1 = To_byte(Convert.ToInt32(senha.Substring(0, 1)));                                 //SEN1
                    byte SEN2 = To_byte(Convert.ToInt32(senha.Substring(1, 1)));                                 //SEN2
                    byte SEN3 = To_byte(Convert.ToInt32(senha.Substring(2, 1)));                                 //SEN3
                    byte SEN4 = To_byte(Convert.ToInt32(senha.Substring(3, 1)));                                 //SEN4
                    byte SEN5 = 0x00;
                    byte SEN6 = 0x00;
                    if (len_senha == 5)
                    {
                        SEN5 = To_byte(Convert.ToInt32(senha.Substring(4, 1)));                                 //SEN5
                        SEN6 = To_byte(Convert.ToInt32(senha.Substring(5, 1)));                                 //SEN6
                    }
                    byte CON2 = 0x41;                                                                             //CON2
                    byte CON3 = 0x21;                                                                             //CON3
                    byte CKS;                                                                                   //CHKSUM
                    if (len_senha == 3)
                    {
                        CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ CON2 ^ CON3 ^ 0xFF);
                        comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, CON2, CON3, CKS };
                    }
                    else if (len_senha == 5)
                    {
                        CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ SEN5 ^ SEN6 ^ CON2 ^ CON3 ^ 0xFF);
                        comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, SEN5, SEN6, CON2, CON3, CKS };
                    }
                }
                else 
                {
                    // "1" through "4" map to 0x41 through 0x44. Any other non-"0" value leaves
                    // ARMB at 0x00, which is still sent. This branch uses TAM4 or TAM6 (9 or 11)
                    // because of that extra byte.
                    if (quebra_dados_[1] == "1") { ARMB = 0x41; }
                    if (quebra_dados_[1] == "2") { ARMB = 0x42; }
                    if (quebra_dados_[1] == "3") { ARMB = 0x43; }
                    if (quebra_dados_[1] == "4") { ARMB = 0x44; }

                    byte TAM;
                    if (len_senha == 3)
                    { TAM = TAM4; }
                    else if (len_senha == 5)
                    { TAM = TAM6; }
                    else { TAM = 0x00; }                                                                         //TAM 
                    byte CON = 0xE9;                                                                             //CON
                    byte CON1 = 0x21;                                                                             //CON1
                    byte SEN1 = To_byte(Convert.ToInt32(senha.Substring(0, 1)));                                 //SEN1
                    byte SEN2 = To_byte(Convert.ToInt32(senha.Substring(1, 1)));                                 //SEN2
                    byte SEN3 = To_byte(Convert.ToInt32(senha.Substring(2, 1)));                                 //SEN3
                    byte SEN4 = To_byte(Convert.ToInt32(senha.Substring(3, 1)));                                 //SEN4
                    byte SEN5 = 0x00;
                    byte SEN6 = 0x00;
                    if (len_senha == 5)
                    {
                        SEN5 = To_byte(Convert.ToInt32(senha.Substring(4, 1)));                                 //SEN5
                        SEN6 = To_byte(Convert.ToInt32(senha.Substring(5, 1)));                                 //SEN6
                    }
                    byte CON2 = 0x41;                                                                             //CON2
                    // The selector sits between the 0x41 code byte and the closing 0x21.
                    byte CON3 = ARMB;
                    byte CON4 = 0x21;
                    byte CKS;                                                                                   //CHKSUM
                    if (len_senha == 3)
                    {
                        CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ CON2 ^ CON3 ^ CON4 ^ 0xFF);
                        comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, CON2, CON3, CON4, CKS };
                    }
                    else if (len_senha == 5)
                    {
                        CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ SEN5 ^ SEN6 ^ CON2 ^ CON3 ^ CON4 ^ 0xFF);
                        comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, SEN5, SEN6, CON2, CON3, CON4, CKS };
                    } 
                }

            }

            else if (quebra_dados_[0] == "DSM")
            {
                // Built the same way as ARM, with 0x44 in place of 0x41 as the code byte, in both
                // the "0" form and the selector form.
                if (quebra_dados_[1] == "0")
                {

                    byte TAM40 = 0x08;
                    byte TAM60 = 0x0A;
                    byte TAM;
                    if (len_senha == 3)
                    { TAM = TAM40; }
                    else if (len_senha == 5)
                    { TAM = TAM60; }
                    else { TAM = 0x00; }                                                                         //TAM 
                    byte CON = 0xE9;                                                                             //CON
                    byte CON1 = 0x21;                                                                             //CON1
                    byte SEN1 = To_byte(Convert.ToInt32(senha.Substring(0, 1)));                                 //SEN1
                    byte SEN2 = To_byte(Convert.ToInt32(senha.Substring(1, 1)));                                 //SEN2
                    byte SEN3 = To_byte(Convert.ToInt32(senha.Substring(2, 1)));                                 //SEN3
                    byte SEN4 = To_byte(Convert.ToInt32(senha.Substring(3, 1)));                                 //SEN4
                    byte SEN5 = 0x00;
                    byte SEN6 = 0x00;
                    if (len_senha == 5)
                    {
                        SEN5 = To_byte(Convert.ToInt32(senha.Substring(4, 1)));                                 //SEN5
                        SEN6 = To_byte(Convert.ToInt32(senha.Substring(5, 1)));                                 //SEN6
                    }
                    byte CON2 = 0x44;                                                                             //CON2
                    byte CON4 = 0x21;
                    byte CKS;
                    if (len_senha == 3)
                    {
                        CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ CON2 ^ CON4 ^ 0xFF);
                        comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, CON2, CON4, CKS };
                    }
                    else if (len_senha == 5)
                    {
                        CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ SEN5 ^ SEN6 ^ CON2 ^ CON4 ^ 0xFF);
                        comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, SEN5, SEN6, CON2, CON4, CKS };
                    }
                }
                else 
                {
                    // Same "1" to "4" → 0x41 to 0x44 mapping as ARMB. Other text leaves 0x00.
                    byte DSML = 0x00;
                    if (quebra_dados_[1] == "1") { DSML = 0x41; }
                    if (quebra_dados_[1] == "2") { DSML = 0x42; }
                    if (quebra_dados_[1] == "3") { DSML = 0x43; }
                    if (quebra_dados_[1] == "4") { DSML = 0x44; }


                    byte TAM;
                    if (len_senha == 3)
                    { TAM = TAM4; }
                    else if (len_senha == 5)
                    { TAM = TAM6; }
                    else { TAM = 0x00; }                                                                         //TAM 
                    byte CON = 0xE9;                                                                             //CON
                    byte CON1 = 0x21;                                                                             //CON1
                    byte SEN1 = To_byte(Convert.ToInt32(senha.Substring(0, 1)));                                 //SEN1
                    byte SEN2 = To_byte(Convert.ToInt32(senha.Substring(1, 1)));                                 //SEN2
                    byte SEN3 = To_byte(Convert.ToInt32(senha.Substring(2, 1)));                                 //SEN3
                    byte SEN4 = To_byte(Convert.ToInt32(senha.Substring(3, 1)));                                 //SEN4
                    byte SEN5 = 0x00;
                    byte SEN6 = 0x00;
                    if (len_senha == 5)
                    {
                        SEN5 = To_byte(Convert.ToInt32(senha.Substring(4, 1)));                                 //SEN5
                        SEN6 = To_byte(Convert.ToInt32(senha.Substring(5, 1)));                                 //SEN6
                    }
                    byte CON2 = 0x44;                                                                             //CON2
                    byte CON3 = DSML;
                    byte CON4 = 0x21;
                    byte CKS;                                                                                   //CHKSUM
                    if (len_senha == 3)
                    {
                        CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ CON2 ^ CON3 ^ CON4 ^ 0xFF);
                        comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, CON2, CON3, CON4, CKS };
                    }
                    else if (len_senha == 5)
                    {
                        CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ SEN5 ^ SEN6 ^ CON2 ^ CON3 ^ CON4 ^ 0xFF);
                        comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, SEN5, SEN6, CON2, CON3, CON4, CKS };
                    }
                }

            }

            else if (quebra_dados_[0] == "ANLR")
            {
                // TAM 16 counts CON, CON1, four digits, CON2, eight mask bytes and CON11; two more
                // digits make 18.
                byte TAM40 = 0x10;
                byte TAM60 = 0x12;
                // Slots run from 0 to 128, but only slots 1 through 64 feed the mask bytes. An
                // index outside 0 to 128 throws IndexOutOfRangeException. Slots not named in the
                // input stay 0.
                int[] auxMapaTelaBin = new int[129];

                byte TAM;
                if (len_senha == 3)
                { TAM = TAM40; }
                else if (len_senha == 5)
                { TAM = TAM60; }
                else { TAM = 0x00; }                                                                         //TAM 

                byte CON = 0xE9;                                                                             //CON
                byte CON1 = 0x21;                                                                             //CON1
                byte SEN1 = To_byte(Convert.ToInt32(senha.Substring(0, 1)));                                 //SEN1
                byte SEN2 = To_byte(Convert.ToInt32(senha.Substring(1, 1)));                                 //SEN2
                byte SEN3 = To_byte(Convert.ToInt32(senha.Substring(2, 1)));                                 //SEN3
                byte SEN4 = To_byte(Convert.ToInt32(senha.Substring(3, 1)));                                 //SEN4
                byte SEN5 = 0x00;
                byte SEN6 = 0x00;
                if (len_senha == 5)
                {
                    SEN5 = To_byte(Convert.ToInt32(senha.Substring(4, 1)));                                 //SEN5
                    SEN6 = To_byte(Convert.ToInt32(senha.Substring(5, 1)));                                 //SEN6
                }
                byte CON2 = 0x42;
                // The pair list is parsed only when field 2 is exactly "A". Otherwise all eight
                // mask bytes are built from zeros.
                string zonaMapaTela = quebra_dados_[2];
                // Field 1 is a '.'-separated list of "index:value" pairs, for example "1:1.3:1".
                string[] zonaMapaTelaArr = quebra_dados_[1].Split('.');
                if (zonaMapaTela == "A")
                {
                    for (int i = 0; i <= zonaMapaTelaArr.Count() - 1; i++)
                    {
                        string[] indZona = zonaMapaTelaArr[i].Split(':');
                        // A repeated index keeps the last value given. A pair without ':' throws
                        // IndexOutOfRangeException at indZona[1], and non-numeric text throws
                        // FormatException.
                        auxMapaTelaBin[Convert.ToInt32(indZona[0])] = Convert.ToInt32(indZona[1]);
                    }
                }
                // Each mask byte takes eight consecutive slots, passed to BinToHex from the
                // highest index down. CON3 uses slots 8 to 1 and CON10 uses slots 64 to 57. With
                // "1:1.3:1", CON3 receives "0","0","0","0","0","1","0","1" and the other seven
                // receive all "0".
                byte CON3 = BinToHex(auxMapaTelaBin[8].ToString(), auxMapaTelaBin[7].ToString(), auxMapaTelaBin[6].ToString(), auxMapaTelaBin[5].ToString(), auxMapaTelaBin[4].ToString(), auxMapaTelaBin[3].ToString(), auxMapaTelaBin[2].ToString(), auxMapaTelaBin[1].ToString()); ;
                byte CON4 = BinToHex(auxMapaTelaBin[16].ToString(), auxMapaTelaBin[15].ToString(), auxMapaTelaBin[14].ToString(), auxMapaTelaBin[13].ToString(), auxMapaTelaBin[12].ToString(), auxMapaTelaBin[11].ToString(), auxMapaTelaBin[10].ToString(), auxMapaTelaBin[9].ToString()); ;
                byte CON5 = BinToHex(auxMapaTelaBin[24].ToString(), auxMapaTelaBin[23].ToString(), auxMapaTelaBin[22].ToString(), auxMapaTelaBin[21].ToString(), auxMapaTelaBin[20].ToString(), auxMapaTelaBin[19].ToString(), auxMapaTelaBin[18].ToString(), auxMapaTelaBin[17].ToString()); ;
                byte CON6 = BinToHex(auxMapaTelaBin[32].ToString(), auxMapaTelaBin[31].ToString(), auxMapaTelaBin[30].ToString(), auxMapaTelaBin[29].ToString(), auxMapaTelaBin[28].ToString(), auxMapaTelaBin[27].ToString(), auxMapaTelaBin[26].ToString(), auxMapaTelaBin[25].ToString()); ;
                byte CON7 = BinToHex(auxMapaTelaBin[40].ToString(), auxMapaTelaBin[39].ToString(), auxMapaTelaBin[38].ToString(), auxMapaTelaBin[37].ToString(), auxMapaTelaBin[36].ToString(), auxMapaTelaBin[35].ToString(), auxMapaTelaBin[34].ToString(), auxMapaTelaBin[33].ToString()); ;
                byte CON8 = BinToHex(auxMapaTelaBin[48].ToString(), auxMapaTelaBin[47].ToString(), auxMapaTelaBin[46].ToString(), auxMapaTelaBin[45].ToString(), auxMapaTelaBin[44].ToString(), auxMapaTelaBin[43].ToString(), auxMapaTelaBin[42].ToString(), auxMapaTelaBin[41].ToString()); ;
                byte CON9 = BinToHex(auxMapaTelaBin[56].ToString(), auxMapaTelaBin[55].ToString(), auxMapaTelaBin[54].ToString(), auxMapaTelaBin[53].ToString(), auxMapaTelaBin[52].ToString(), auxMapaTelaBin[51].ToString(), auxMapaTelaBin[50].ToString(), auxMapaTelaBin[49].ToString()); ;
                byte CON10 = BinToHex(auxMapaTelaBin[64].ToString(), auxMapaTelaBin[63].ToString(), auxMapaTelaBin[62].ToString(), auxMapaTelaBin[61].ToString(), auxMapaTelaBin[60].ToString(), auxMapaTelaBin[59].ToString(), auxMapaTelaBin[58].ToString(), auxMapaTelaBin[57].ToString()); ;

                // Fixed trailing byte before CKS, as in the other password frames.
                byte CON11 = 0x21;

                byte CKS;                                                                                   //CHKSUM
                if (len_senha == 3)
                {
                    CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ CON2 ^ CON3 ^ CON4 ^ CON5 ^ CON6 ^ CON7 ^ CON8 ^ CON9 ^ CON10 ^ CON11 ^ 0xFF);
                    comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, CON2, CON3, CON4, CON5, CON6, CON7, CON8, CON9, CON10, CON11, CKS };
                }
                else if (len_senha == 5)
                {
                    CKS = (byte)(TAM ^ CON ^ CON1 ^ SEN1 ^ SEN2 ^ SEN3 ^ SEN4 ^ SEN5 ^ SEN6 ^ CON2 ^ CON3 ^ CON4 ^ CON5 ^ CON6 ^ CON7 ^ CON8 ^ CON9 ^ CON10 ^ CON11 ^ 0xFF);
                    comando_ = new byte[] { TAM, CON, CON1, SEN1, SEN2, SEN3, SEN4, SEN5, SEN6, CON2, CON3, CON4, CON5, CON6, CON7, CON8, CON9, CON10, CON11, CKS };
                }

            }
            else if (quebra_dados_[0] == "VERSAO") 
            {
                // A fresh instance is created only to call Solicita_versao. The result is the
                // fixed three-byte request regardless of fields 1 to 3.
                Callazo_ATM Dados_ = new Callazo_ATM();
                comando_ = Dados_.Solicita_versao();
            } 
            else if (quebra_dados_[0] == "MODELO") 
            {
                Callazo_ATM Dados_ = new Callazo_ATM();
                comando_ = Dados_.Solicita_modelo();
            } 
            // Empty for an unknown keyword. For the password-based keywords, it is also empty when
            // the password length is neither 4 nor 6.
            return comando_;
        }
        /// <summary>
        /// Parses the same "KEYWORD,arg1,arg2,password" text into the 0xE7 layout: TAM, 0xE7, a
        /// count byte named padding, a code byte CON4, data, for TIME and ANLR two CRC bytes, then
        /// CKS. Field 3 must exist because it is read first, but it does not enter any frame here.
        /// </summary>
        public byte[] Comandos_rev_1(string dados_)
        {
            // One instance per call, used only by the TIME and ANLR branches.
            CRC16.CDC16 crc = new CRC16.CDC16();  
            string[] quebra_dados_ = dados_.Split(',');
            string senha = quebra_dados_[3];
            byte[] comando_ = new byte[]{};
            if (quebra_dados_[0] == "TELA")
            {

                // A fixed frame: TAM 5 counts CON through PGMR. In every branch, padding is one
                // less than the number of bytes between CON4 and CKS; here that is two bytes, so
                // padding is 1.
                byte TAM = 0x05;
                byte CON = 0xE7;
                byte padding = 0x01;
                byte CON4 = 0x17;
                byte CON5 = 0x86;
                byte PGMR = 0x71;
                byte CKS = (byte)(TAM ^ CON ^ padding ^ CON4 ^ CON5 ^ PGMR ^ 0xFF);
                comando_ = new byte[] { TAM, CON, padding, CON4, CON5, PGMR, CKS };
            }

            else if (quebra_dados_[0] == "TIME")
            {
                // This placeholder is replaced by the CRC result below.
                byte[] retorno_ = new byte[] { };
                byte segundo = Dec_Byte_(DateTime.Now.Second);
                byte minuto = Dec_Byte_(DateTime.Now.Minute);
                byte hora = Dec_Byte_(DateTime.Now.Hour);
                byte dia = Dec_Byte_(DateTime.Now.Day);
                byte dia_semana = Dec_Byte_(Convert.ToInt32(DateTime.Now.DayOfWeek));
                byte mes = Dec_Byte_(DateTime.Now.Month);
                byte ano = Dec_Byte_(Convert.ToInt32(DateTime.Now.Year.ToString().Substring(2, 2)));

                // TAM 11 counts CON, padding, CON4, six date and time fields and the two CRC
                // bytes. The weekday is not sent in this layout.
                byte TAM = 0x0B;
                byte CON = 0xE7;
                // The six fields plus two CRC bytes make eight bytes after CON4; minus one gives
                // 7.
                byte padding = 0x07;
                byte CON4 = 0x18;
                byte CON5 = ano;
                byte CON6 = mes;
                byte DIA = dia;
                byte HORA = hora;
                byte MINUTO = minuto;
                byte SEGUNDOS = segundo;


                // This first array holds only padding through SEGUNDOS, so the CRC covers those
                // eight bytes and not TAM or CON. The array is then rebuilt as the full frame.
                comando_ = new byte[] { padding, CON4, CON5, CON6, DIA, HORA, MINUTO, SEGUNDOS};
                retorno_ = crc.ComputeChecksumBytes(comando_);
                // The two returned bytes go into the frame in the order ComputeChecksumBytes
                // returns them.
                byte CRC_1 = retorno_[0];
                byte CRC_2 = retorno_[1];
                // CKS also covers the two CRC bytes.
                byte CKS = (byte)(TAM ^ CON ^padding ^ CON4 ^ CON5 ^ CON6 ^ DIA ^ HORA ^ MINUTO ^ SEGUNDOS ^ CRC_1 ^ CRC_2 ^ 0xFF);
                comando_ = new byte[] { TAM, CON, padding, CON4, CON5, CON6, DIA, HORA, MINUTO, SEGUNDOS, CRC_1, CRC_2, CKS };
            }

            else if (quebra_dados_[0] == "PGM")
            {

                byte PGMR = 0x00;
                byte PGML = 0x00;
                byte PGMD = 0x00;
                // Only "1", "2" and "3" select a data triplet. Any other argument sends three 0x00
                // bytes.
                if (quebra_dados_[1] == "1") { PGMR = 0x60; PGML = 0x57; PGMD = 0x68; }
                if (quebra_dados_[1] == "2") { PGMR = 0x80; PGML = 0xD5; PGMD = 0x2B; }
                if (quebra_dados_[1] == "3") { PGMR = 0xC0; PGML = 0xD5; PGMD = 0x2B; }

                // TAM 6 counts CON, padding, CON4 and three data bytes. This branch has no CRC.
                byte TAM = 0x06;
                byte CON = 0xE7;
                byte padding = 0x02;
                byte CON4 = 0x19;
                byte CON5 = PGMR;
                byte CON6 = PGML;
                byte CON7 = PGMD;
                byte CKS = (byte)(TAM ^ CON ^ padding ^ CON4 ^ CON5 ^ CON6 ^ CON7 ^ 0xFF);

                comando_ = new byte[] { TAM, CON, padding, CON4, CON5, CON6, CON7, CKS };


            }
            else if (quebra_dados_[0] == "ARM")
            {

                byte ARML = 0x00;
                byte ARMMT = 0x00;
                byte ARMMF = 0x00;
                // Levels 0x00, 0x01, 0x02, 0x04 and 0x08 for "0" to "4": one bit each for "1" to
                // "4". Each level comes with two further bytes. Unmatched text leaves all three at
                // 0x00.
                if (quebra_dados_[1] == "0")
                {
                    ARML = 0x0;
                    ARMMT = 0x74;
                    ARMMF = 0x28;
                }
                else if (quebra_dados_[1] == "1") 
                { 
                ARML = 0x01; 
                ARMMT = 0xF4;
                ARMMF = 0x2D;
                }
                else if (quebra_dados_[1] == "2")
                {
                ARML = 0x02;
                ARMMT = 0xF4;
                ARMMF = 0x27;
                }
                else if (quebra_dados_[1] == "3") 
                { 
                ARML = 0x04;
                ARMMT = 0x74;
                ARMMF = 0x28;
                }

                else if (quebra_dados_[1] == "4") 
                { 
                ARML = 0x08; 
                ARMMT = 0x74;
                ARMMF = 0x28;
                }
                byte TAM = 0x06;
                byte CON = 0xE7;
                byte padding = 0x02;
                byte CON4 = 0x16;
                byte CON5 = ARML;
                byte CON6 = ARMMT;
                byte CON7 = ARMMF;
                byte CKS = (byte)(TAM ^ CON ^ padding ^ CON4 ^ CON5 ^ CON6 ^ CON7 ^ 0xFF);

                comando_ = new byte[] { TAM, CON, padding, CON4, CON5, CON6, CON7, CKS };


            }
            else if (quebra_dados_[0] == "DSM")
            {
                byte DSML = 0x00;
                byte DSMMT = 0x00;
                byte DSMMF = 0x00;
                // These are separate ifs rather than else-if, but the values are exclusive, so at
                // most one block runs.
                if (quebra_dados_[1] == "0")
                {
                    DSML = 0x00;
                    DSMMT = 0x74;
                    DSMMF = 0x28;
                }
                if (quebra_dados_[1] == "1")
                {
                    DSML = 0x01;
                    DSMMT = 0xF4;
                    DSMMF = 0x2D;
                }
                if( quebra_dados_[1] == "2")
                {
                    DSML = 0x02;
                    DSMMT = 0xF4;
                    DSMMF = 0x27;
                }
                if(quebra_dados_[1] == "3")
                {
                    DSML = 0x04;
                    DSMMT = 0x74;
                    DSMMF = 0x28;
                }

                if (quebra_dados_[1] == "4")
                {
                    DSML = 0x08;
                    DSMMT = 0x74;
                    DSMMF = 0x28;
                }
                byte TAM = 0x06;
                byte CON = 0xE7;
                byte padding = 0x02;
                byte CON4 = 0x16;
                byte CON5 = DSML;
                byte CON6 = DSMMT;
                byte CON7 = DSMMF;
                byte CKS = (byte)(TAM ^ CON ^ padding ^ CON4 ^ CON5 ^ CON6 ^ CON7 ^ 0xFF);

                comando_ = new byte[] { TAM, CON, padding, CON4, CON5, CON6, CON7, CKS };

            }
            else if (quebra_dados_[0] == "ANLR")
            {
                // This layout sends only six mask bytes, so only slots 1 to 48 matter. Slots up to
                // 128 are accepted.
                int[] auxMapaTelaBin = new int[129];

                byte TAM = 0x0B;
                byte CON = 0xE7;
                byte padding = 0x07;
                byte CON4 = 0x1B;
                string zonaMapaTela = quebra_dados_[2];
                string[] zonaMapaTelaArr = quebra_dados_[1].Split('.');
                if (zonaMapaTela == "A")
                {
                    for (int i = 0; i <= zonaMapaTelaArr.Count() - 1; i++)
                    {
                        string[] indZona = zonaMapaTelaArr[i].Split(':');
                        auxMapaTelaBin[Convert.ToInt32(indZona[0])] = Convert.ToInt32(indZona[1]);
                    }
                }
                // Same slot order as in Comandos_rev_5: CON5 takes slots 8 down to 1, and CON10
                // takes slots 48 down to 41.
                byte CON5 = BinToHex(auxMapaTelaBin[8].ToString(), auxMapaTelaBin[7].ToString(), auxMapaTelaBin[6].ToString(), auxMapaTelaBin[5].ToString(), auxMapaTelaBin[4].ToString(), auxMapaTelaBin[3].ToString(), auxMapaTelaBin[2].ToString(), auxMapaTelaBin[1].ToString()); ;
                byte CON6 = BinToHex(auxMapaTelaBin[16].ToString(), auxMapaTelaBin[15].ToString(), auxMapaTelaBin[14].ToString(), auxMapaTelaBin[13].ToString(), auxMapaTelaBin[12].ToString(), auxMapaTelaBin[11].ToString(), auxMapaTelaBin[10].ToString(), auxMapaTelaBin[9].ToString()); ;
                byte CON7 = BinToHex(auxMapaTelaBin[24].ToString(), auxMapaTelaBin[23].ToString(), auxMapaTelaBin[22].ToString(), auxMapaTelaBin[21].ToString(), auxMapaTelaBin[20].ToString(), auxMapaTelaBin[19].ToString(), auxMapaTelaBin[18].ToString(), auxMapaTelaBin[17].ToString()); ;
                byte CON8 = BinToHex(auxMapaTelaBin[32].ToString(), auxMapaTelaBin[31].ToString(), auxMapaTelaBin[30].ToString(), auxMapaTelaBin[29].ToString(), auxMapaTelaBin[28].ToString(), auxMapaTelaBin[27].ToString(), auxMapaTelaBin[26].ToString(), auxMapaTelaBin[25].ToString()); ;
                byte CON9 = BinToHex(auxMapaTelaBin[40].ToString(), auxMapaTelaBin[39].ToString(), auxMapaTelaBin[38].ToString(), auxMapaTelaBin[37].ToString(), auxMapaTelaBin[36].ToString(), auxMapaTelaBin[35].ToString(), auxMapaTelaBin[34].ToString(), auxMapaTelaBin[33].ToString()); ;
                byte CON10 = BinToHex(auxMapaTelaBin[48].ToString(), auxMapaTelaBin[47].ToString(), auxMapaTelaBin[46].ToString(), auxMapaTelaBin[45].ToString(), auxMapaTelaBin[44].ToString(), auxMapaTelaBin[43].ToString(), auxMapaTelaBin[42].ToString(), auxMapaTelaBin[41].ToString()); ;
    

                // The CRC covers the eight bytes from padding through CON10. retorno_ is then
                // overwritten with the CRC result.
                byte[] retorno_ = new byte[] { padding, CON4, CON5, CON6, CON7, CON8, CON9, CON10};
                retorno_ = crc.ComputeChecksumBytes(retorno_);
                byte CRC_1 = retorno_[0];
                byte CRC_2 = retorno_[1];
               

                // CKS covers the CRC bytes as well as the header and the data.
                byte CKS = (byte)(TAM ^ CON ^ padding ^ CON4 ^ CON5 ^ CON6 ^ CON7 ^ CON8 ^ CON9 ^ CON10 ^ CRC_1 ^ CRC_2 ^ 0xFF);


                comando_ = new byte[] { TAM, CON, padding, CON4, CON5, CON6, CON7, CON8, CON9, CON10, CRC_1, CRC_2, CKS };


            }
            else if (quebra_dados_[0] == "VERSAO")
            {
                // Same fixed three-byte request as in Comandos_rev_5.
                Callazo_ATM Dados_ = new Callazo_ATM();
                comando_ = Dados_.Solicita_versao();
            }
            else if (quebra_dados_[0] == "MODELO")
            {
                Callazo_ATM Dados_ = new Callazo_ATM();
                comando_ = Dados_.Solicita_modelo();
            }
            // Empty when the keyword matches no branch.
            return comando_;
        }
        /// <summary>
        /// A single bare byte with no TAM or CKS framing, unlike every other value built here.
        /// NACK_ below returns 0xE0 in the same way.
        /// </summary>
        public byte ACK_()
        {
            return 0xFE;
        }
        public byte NACK_()
        {
            return 0xE0;
        }


        /// <summary>
        /// Maps a two-character channel code to a label. Matching is exact, and anything else,
        /// including null, gives "N-ID".
        /// </summary>
        public string Evento_canal(string canal)
        {
            string retorno_ = "";
            if (canal == "11") { retorno_ = "ETH-IP1"; }
            else if (canal == "12") { retorno_ = "ETH-IP2"; }
            else if (canal == "21") { retorno_ = "GPRS-IP1"; }
            else if (canal == "22") { retorno_ = "GPRS-IP2"; }
            else { retorno_ = "N-ID"; }
            return retorno_;
        }
        private string converte_(string byte_)
        {
           // Order matters. Every '0' is removed first, and then 'A' becomes '0': "A0B0" → "AB" →
           // "0B". Doing the steps the other way round would delete the zeros just created.
           return byte_.Replace("0", "").Replace("A","0");
        }

        /// <summary>
        /// Left-pads to two characters. pulso is 1 minus the length, and the loop inserts pulso + 1
        /// zeros. So "" gives "00", "5" gives "05", and a string of two or more characters is
        /// returned unchanged. Null throws on .Length.
        /// </summary>
        public string formata_zero(string valor)   //STRING
        {
            int pulso = (1 - valor.Length);
            for (int i = 0; i <= pulso; i++)
            {
                valor = valor.Insert(0, "0");
            }
            return valor;
        }

    }
}
