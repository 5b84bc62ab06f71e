/*
 * Decodes raw device packets into string fields. trata_conexao reads a connection packet of at
 * least 9 bytes and trata_evento an event packet of at least 19, and both skip byte 0.
 * Conversion.Hex first turns each byte into uppercase hex text without a leading zero. Connection
 * fields keep that text, while most event fields pass through converte_, which maps hex digits to
 * decimal digits. The other helpers pad, join and decode hex text.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace TCP_CALLAZO
{
    class Callazo_2018
    {
        public struct conexao_
        {
            public string inicio;
            public string modelo;
            public string conta;
            public string IMEI_MAC;
        }

        public struct evento_
        {
            public string byte_1; //“F” or “f” everything else is ignored.
            public string byte_2; // here refer to fixed code “0x0D”(13).
            public string conta; //Account code, high byte is followed by low byte.
            public string protocolo; //Protocol code “000” can be sent as SIA DCS,CID protocolos transmitted by TCP/IP.
            public string evento; //ex:“E”/“R”/“S”
            public string particao; //99 represents the host. 
            public string us_zn;//bye LSB having higher priority.
            public string validador;
        }

        public conexao_ trata_conexao(byte[] pacote_)
        {
            conexao_ conexao;
            // A short or null packet yields a default struct whose fields are all null.
            if (pacote_ == null || pacote_.Length < 9)
            {
                return new conexao_();
            }
            // Each account byte is padded to two hex digits, so bytes 0x12 and 0x05 give "1205".
            // The four IMEI_MAC bytes are joined without padding.
            return conexao = new conexao_()
            {
                inicio = Conversion.Hex(pacote_[1]),
                modelo = Conversion.Hex(pacote_[2]),
                conta = formata_zero(Conversion.Hex(pacote_[3])) + formata_zero(Conversion.Hex(pacote_[4])),
                IMEI_MAC = Conversion.Hex(pacote_[5]) + Conversion.Hex(pacote_[6]) + Conversion.Hex(pacote_[7]) + Conversion.Hex(pacote_[8])
            };
        }

        public evento_ trata_evento(byte[] pacote_)
        {

            evento_ _evento = new evento_();
            // The packet needs at least 19 bytes. Byte 0 is never read.
            if (pacote_ == null || pacote_.Length < 19)
            {
                return _evento;
            }
            _evento.byte_1 = Conversion.Hex(pacote_[1]);
            _evento.byte_2 = Conversion.Hex(pacote_[2]);
            _evento.conta = converte_(Conversion.Hex(pacote_[3])) + converte_(Conversion.Hex(pacote_[4])) + converte_(Conversion.Hex(pacote_[5])) + converte_(Conversion.Hex(pacote_[6]));
            _evento.protocolo = converte_(Conversion.Hex(pacote_[7])) + converte_(Conversion.Hex(pacote_[8]));
            var evt = "";
            // Byte 9 equal to 1 gives the prefix "E" and 3 gives "R". Any other value leaves no
            // prefix.
            if (Conversions.ToInteger(Conversion.Hex(pacote_[9])) == 1)
            {
                evt = "E";
            }
            if (Conversions.ToInteger(Conversion.Hex(pacote_[9])) == 3)
            {
                evt = "R";
            }
            _evento.evento = evt + converte_(Conversion.Hex(pacote_[10])) + converte_(Conversion.Hex(pacote_[11])) + converte_(Conversion.Hex(pacote_[12]));
            _evento.particao = converte_(Conversion.Hex(pacote_[13])) + converte_(Conversion.Hex(pacote_[14]));
            _evento.us_zn = converte_(Conversion.Hex(pacote_[15])) + converte_(Conversion.Hex(pacote_[16])) + converte_(Conversion.Hex(pacote_[17]));
            _evento.validador = Conversion.Hex(pacote_[18]);
            return _evento;
        }

        private string converte_(string byte_)
        {
            // Conversion.Hex gives one digit for values below 16, so 0x03 becomes "3", 0x0A
            // becomes "0" and 0x00 becomes an empty string. In two-digit text every 0 is dropped
            // before A turns into 0, so 0x1A gives "10".
            return byte_.Replace("0", "").Replace("A", "0");
        }


        public string formata_zero(string valor)
        {
            // Pads to two characters. "5" gets one zero and becomes "05", an empty string gets
            // two, and two or more characters are left unchanged.
            for (int i = 0, limite = 1 - valor.Length; i <= limite; i++)
            {
                valor = valor.Insert(0, "0");
            }
            return valor;
        }

        private string parte(byte[] dados, int de, int ate)
        {
            int i;
            string retorno = string.Empty;
            for (i = de; i <= ate; i++)
            {
                // Bytes de through ate, inclusive, are joined without padding, so 0x01 then 0xAB
                // gives "1AB".
                retorno += Conversion.Hex(dados[i]);
            }
            return retorno;
        }

        private string hex_to_char_(string st)
        {
            string convv = string.Empty;
            // Reads two hex digits at a time as one character code, so "4142" gives "AB". The
            // input needs an even length.
            for (int i = 0; i <= st.Length - 1; i += 2)
            {
                string Num;
                Num = st.Substring(i, 2);
                convv += Convert.ToChar(Convert.ToUInt32(Num, 16)).ToString();
            }
            return convv;
        }

        public int hex_to_Dec_(string hex)
        {
            // Convert.ToInt32 with base 16 accepts the 0X prefix, so "1F" gives 31.
            return Convert.ToInt32("0X" + hex, 16);
        }

    }
}
