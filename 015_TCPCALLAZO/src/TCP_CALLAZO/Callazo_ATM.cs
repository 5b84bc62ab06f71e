/*
 * Each method decodes one kind of received byte packet into a typed record. Every method reads the
 * operator from byte 0 and the command from byte 1, and later fields from fixed byte positions.
 * Numeric fields are built from the hex text of each byte, passed through the helpers
 * formata_zero, converte_ or hex_to_Dec_. Text fields turn each byte into one character. The
 * methods share no state, so the caller must pick the method that matches the packet and pass an
 * array long enough for it; a shorter array throws IndexOutOfRangeException and extra bytes are
 * ignored.
 */
using System;

namespace TCP_CALLAZO
{

    partial class Callazo_ATM
    {

        /// <summary>
        /// Needs at least 9 bytes. Conta joins bytes 3–4 and MAC joins bytes 5–7. Conversion.Hex
        /// gives no leading zero (0x05 gives "5"), so each piece goes through formata_zero before
        /// it is joined. Byte 8 is copied into CKS and nothing here compares it with the other
        /// bytes.
        /// </summary>
        public conexao_ conexao(byte[] pacote_)
        {
            conexao_ conexao_;
            conexao_ = new conexao_
            {
                operador = pacote_[0],
                comando = pacote_[1],
                canal = pacote_[2],
                conta = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[3])) + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[4])),
                MAC = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[5])) + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])) + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])),
                CKS = pacote_[8]
            };
            return conexao_;
        }


        /// <summary>
        /// Needs at least 19 bytes, with CKS at index 18. CANAL keeps the plain hex text of byte 2.
        /// The other fields join the converte_ result of each byte's hex text in packet order:
        /// Conta from bytes 3–6, Protocolo from 7–8, Evento from 9–12, Particao from 13–14 and
        /// Us_Zn from 15–17.
        /// </summary>
        public evento_ Evento(byte[] pacote_)
        {
            evento_ e = default;

            e.operador = pacote_[0];
            e.Comando = pacote_[1];
            e.CANAL = Microsoft.VisualBasic.Conversion.Hex(pacote_[2]);
            e.Conta = converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[3])) + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[4])) + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[5])) + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[6]));
            e.Protocolo = converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])) + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[8]));
            string proto = "";
            // The hex text of byte 9 is parsed as a decimal integer, so only 0x01 ("1") gives the
            // prefix "E" and only 0x03 ("3") gives "R". Any other value leaves proto empty, so
            // Evento then starts straight with the byte 10 digits.
            if (Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])) == 1)
            {
                proto = "E";
            }

            if (Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Microsoft.VisualBasic.Conversion.Hex(pacote_[9])) == 3)
            {
                proto = "R";
            }

            e.Evento = proto + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[10])) + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[11])) + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[12]));
            e.Particao = converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[13])) + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[14]));
            e.Us_Zn = converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[15])) + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[16])) + converte_(Microsoft.VisualBasic.Conversion.Hex(pacote_[17]));
            e.CKS = pacote_[18];
            return e;
        }

        /// <summary>
        /// Needs at least 8 bytes. Bytes 2–6 each become one character through Strings.Chr, giving
        /// a five-character versao. Byte codes above 127 are mapped through the system code page.
        /// </summary>
        public Versao_ Versao(byte[] pacote_)
        {
            Versao_ e_;

            e_ = new Versao_
            {
                Operador = pacote_[0],
                Comando = pacote_[1],
                versao = Microsoft.VisualBasic.Strings.Chr(pacote_[2]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[3]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[4]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[5]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[6]).ToString(),
                CKS = pacote_[7]
            };
            return e_;
        }


        /// <summary>
        /// Needs at least 11 bytes. Bytes 2–9 become the eight characters of Modelo, one per byte,
        /// and byte 10 is the CKS.
        /// </summary>
        public Modelo_ Modelo(byte[] pacote_)
        {
            Modelo_ e_;

            e_ = new Modelo_
            {
                Operador = pacote_[0],
                Comando = pacote_[1],
                Modelo = Microsoft.VisualBasic.Strings.Chr(pacote_[2]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[3]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[4]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[5]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[6]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[7]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[8]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[9]).ToString(),
                CKS = pacote_[10]
            };
            return e_;
        }


        /// <summary>
        /// Unlike conexao, which builds a MAC from hex digits, this reads bytes 2–7 as six
        /// characters through Chr. It needs at least 9 bytes.
        /// </summary>
        public MAC_ MAC(byte[] pacote_)
        {
            MAC_ e_;


            e_ = new MAC_
            {
                Operador = pacote_[0],
                Comando = pacote_[1],
                MAC = Microsoft.VisualBasic.Strings.Chr(pacote_[2]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[3]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[4]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[5]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[6]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[7]).ToString(),
                CKS = pacote_[8]
            };
            return e_;
        }


        /// <summary>
        /// Needs at least 18 bytes. Bytes 2–16 give a fifteen-character IMEI, one character per
        /// byte, and byte 17 is the CKS.
        /// </summary>
        public IMEI_ IMEI(byte[] pacote_)
        {
            IMEI_ e_;


            e_ = new IMEI_
            {
                Operador = pacote_[0],
                Comando = pacote_[1],
                IMEI = Microsoft.VisualBasic.Strings.Chr(pacote_[2]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[3]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[4]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[5]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[6]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[7]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[8]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[9]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[10]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[11]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[12]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[13]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[14]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[15]).ToString() + Microsoft.VisualBasic.Strings.Chr(pacote_[16]).ToString(),
                CKS = pacote_[17]
            };
            return e_;
        }


        /// <summary>
        /// A four-byte packet. The hex text of byte 2 goes to hex_to_Dec_, and its result is stored
        /// as a string in REPOSTA.
        /// </summary>
        public RESPOSTA_H2_ SINAL(byte[] pacote_)
        {
            RESPOSTA_H2_ e_;

            e_ = new RESPOSTA_H2_
            {
                Operador = pacote_[0],
                Comando = pacote_[1],
                REPOSTA = hex_to_Dec_(Microsoft.VisualBasic.Conversion.Hex(pacote_[2])).ToString(),
                CKS = pacote_[3]
            };
            return e_;
        }
        /// <summary>
        /// PRESENTE keeps the raw hex text of byte 2 with no padding, so 0x01 gives "1" and 0x0A
        /// gives "A".
        /// </summary>
        public MODEM_GPRS_ MODEM_GPRS(byte[] pacote_)
        {
            MODEM_GPRS_ e_;

            e_ = new MODEM_GPRS_
            {
                Operador = pacote_[0],
                Comando = pacote_[1],
                PRESENTE = Microsoft.VisualBasic.Conversion.Hex(pacote_[2]),
                CKS = pacote_[3]
            };
            return e_;
        }

        public DATA_HORA_ DATA_HORA(byte[] pacote_)
        {
            DATA_HORA_ e_;

            e_ = new DATA_HORA_
            {
                Operador = pacote_[0],
                Comando = pacote_[1]
            };
            // The bytes are read as packed decimal digits: the hex text of each byte is used as
            // two digits, so 0x25 gives "25", not 37. The order is pacote_[4]/[3]/[2], then
            // pacote_[6]:[7]:[8]; pacote_[5] is skipped. The text is parsed as day/month/year
            // whatever the machine's culture. Text that is not a valid date throws.
            e_.DATA_TIME = DateTime.ParseExact(formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[4])) + "/" + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[3])) + "/" + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[2])) + " " + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])) + ":" + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])) + ":" + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[8])), "dd/MM/yy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            // ParseExact runs first, so DATA_ and HORA_ are filled only when the bytes form a
            // valid date. They repeat the same text without parsing it.
            e_.DATA_ = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[4])) + "/" + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[3])) + "/" + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[2]));
            e_.HORA_ = formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[6])) + ":" + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[7])) + ":" + formata_zero(Microsoft.VisualBasic.Conversion.Hex(pacote_[8]));
            e_.CKS = pacote_[9];
            return e_;
        }
        /// <summary>
        /// Reads only bytes 0–2, with no CKS field, so a three-byte array is enough.
        /// </summary>
        public SOLICITADA_DATA_HORA_ SOLICITADA_DATA_HORA(byte[] pacote_)
        {
            SOLICITADA_DATA_HORA_ e_;

            e_ = new SOLICITADA_DATA_HORA_
            {
                Operador = pacote_[0],
                Comando = pacote_[1],
                Funcao = pacote_[2]
            };
            return e_;
        }
        /// <summary>
        /// The byte's hex text goes to hex_binario, and the result is matched against eight fixed
        /// 8-character patterns, each mapped to a decimal level between 10 and 14.
        /// </summary>
        public decimal processa_nivel_bateria(byte nivel)
        {
            var nivel_ = hex_binario(Microsoft.VisualBasic.Conversion.Hex(nivel));

            if (nivel_ == "00010001")
            {
                return 10m;
            }
            else if (nivel_ == "00000001")
            {
                return 10.5m;
            }
            else if (nivel_ == "00100011")
            {
                return 11m;
            }
            else if (nivel_ == "00000011")
            {
                return 11.5m;
            }
            else if (nivel_ == "01000111")
            {
                return 12m;
            }
            else if (nivel_ == "00000111")
            {
                return 12.5m;
            }
            else if (nivel_ == "10001111")
            {
                return 13m;
            }
            else if (nivel_ == "00001111")
            {
                return 14m;
            }
            // Any byte that matches none of the patterns returns 0, so callers cannot tell an
            // unknown code from a real zero level.
            return 0;
        }
    }
}
