using System;
using System.Linq;
using Xunit;

namespace TCP_CALLAZO.Tests
{
    public class Callazo_ATMTests
    {
        readonly Callazo_ATM C = new Callazo_ATM();
        static int Xor(byte[] f) => f.Aggregate(0, (x, b) => x ^ b);

        [Theory]
        [InlineData("TELA,0,0,1234")]
        [InlineData("TELA,0,0,123456")]
        [InlineData("ARM,2,0,1234")]
        [InlineData("DSM,0,0,123456")]
        [InlineData("PGM,10,A,1234")]
        [InlineData("ANLR,3:1.10:1,A,1234")]
        [InlineData("TIME,0,0,1234")]
        public void Quadros_montados_fecham_o_checksum(string comando)
        {
            // A whole valid frame XORs to 0xFF and TAM counts the bytes between itself and CKS.
            foreach (var f in new[] { C.Comandos_rev_5(comando), C.Comandos_rev_1(comando) })
            {
                Assert.Equal(0xFF, Xor(f));
                Assert.Equal(f.Length - 2, f[0]);
            }
            foreach (var f in new[] { C.Solicita_versao(), C.Solicita_modelo(), C.Solicita_MAC(), C.Solicita_IMEI(), C.Solicita_Nivel_Sinal(), C.Solicita_GPRS_Presente(), C.Solicita_Data_Hora(), C.Envia_Data_Hora_() })
                Assert.Equal(0xFF, Xor(f));
            Assert.Empty(C.Comandos_rev_5("NADA,0,0,1234"));
        }

        [Fact]
        public void Relogio_em_BCD()
        {
            Assert.Equal(0x47, C.Dec_Byte_(47));
            Assert.Equal(0x09, C.Dec_Byte_(9));
            Assert.Equal(0, C.Dec_Byte_(100));
            // Year 26, month 12, day 14, weekday, 16:18:35: each byte's hex text is the number.
            var pacote = new byte[] { 0x08, 0x80, 0x26, 0x12, 0x14, 0x01, 0x16, 0x18, 0x35, 0x6D };
            var d = C.DATA_HORA(pacote);
            Assert.Equal("14/12/26 16:18:35", d.DATA_ + " " + d.HORA_);
            Assert.Equal(new DateTime(2026, 12, 14, 16, 18, 35), d.DATA_TIME);
            // The panel's order holds on a host whose culture puts the month first.
            var cultura = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try { Assert.Equal(new DateTime(2026, 12, 14, 16, 18, 35), C.DATA_HORA(pacote).DATA_TIME); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = cultura; }
        }

        [Fact]
        public void Digitos_Contact_ID_e_conta_BCD()
        {
            // 0x0A is the digit 0; qualifier 1 gives "E", 3 gives "R".
            var e = C.Evento(new byte[] { 0x10, 0x46, 0x21, 0x0A, 0x09, 0x0A, 0x01, 0x01, 0x08, 0x03, 0x04, 0x0A, 0x01, 0x0A, 0x02, 0x01, 0x02, 0x0A, 0 });
            Assert.Equal(new[] { "0901", "R401", "02", "120", "GPRS-IP1" }, new[] { e.Conta, e.Evento, e.Particao, e.Us_Zn, C.Evento_canal(e.CANAL) });
            // Any other qualifier leaves the event code without prefix.
            Assert.Equal("111", C.Evento(new byte[] { 0x10, 0x46, 0x11, 1, 1, 1, 1, 1, 8, 0x02, 1, 1, 1, 1, 1, 1, 1, 1, 0 }).Evento);
            // The connection frame carries the account in BCD and the MAC as hex.
            var c = C.conexao(new byte[] { 0x07, 0x43, (byte)'G', 0x09, 0x05, 0x0A, 0x0B, 0x0C, 0 });
            Assert.Equal("0905|0A0B0C", c.conta + "|" + c.MAC);
        }
    }
}
