/*
 * Exercises the TCP_Callazo receiver the way a panel would. A class fixture starts its Main once
 * on a background thread; each test connects over loopback, sends frames built by Frame, and
 * checks both the reply bytes and the rows written to sysmon_db. Cliente recreates the client row
 * and clears its events before a test. Troca sends a frame and reads an exact number of reply
 * bytes. Espera polls a query until the expected value shows, since database writes may land after
 * the acknowledgement.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using MySql.Data.MySqlClient;
using Xunit;

namespace TCP_CALLAZO.Tests
{
    /// <summary>Starts TCP_Callazo's Main once, as the supervisor does, on a free port.</summary>
    public class Receptor
    {
        public int Porta;
        public Receptor()
        {
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            Porta = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            // Main is non-public static and is found by reflection; it receives -I, the port, the
            // IP and false.
            var main = typeof(TCP_Callazo).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            new Thread(() => main.Invoke(null, new object[] { new[] { "-I", Porta.ToString(), "127.0.0.1", "false" } })) { IsBackground = true }.Start();
        }
    }

    /// <summary>
    /// IClassFixture gives every test in the class the same Receptor, so the receiver starts only
    /// once.
    /// </summary>
    public class ReceptorTests : IClassFixture<Receptor>
    {
        readonly Receptor R;
        public ReceptorTests(Receptor r) { R = r; }

        // TAM, CMD, ..., CKS: TAM counts the bytes between itself and CKS; CKS = XOR of the others ^ 0xFF.
        internal static byte[] Frame(params byte[] corpo)
        {
            var f = new byte[corpo.Length + 2];
            // For example, Conexao's seven body bytes give TAM 6 and a nine-byte frame.
            f[0] = (byte)(corpo.Length - 1);
            corpo.CopyTo(f, 1);
            // XOR of TAM and the body, then inverted. For Frame(0x99): 0x00 ^ 0x99 = 0x99, then ^
            // 0xFF = 0x66, giving 00 99 66.
            f[f.Length - 1] = (byte)(f.Take(f.Length - 1).Aggregate(0, (x, b) => x ^ b) ^ 0xFF);
            return f;
        }

        internal static object Sql(string sql)
        {
            using (var c = new MySqlConnection("server=127.0.0.1;user id=sysmon;password=sysmon;database=sysmon_db"))
            {
                c.Open();
                // Several ;-separated statements in one string run in a single call, which Cliente
                // and the model setup rely on.
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        static string Espera(string sql, string esperado)
        {
            string v = null;
            // Up to 100 reads, 100 ms apart; the last value is returned so a failing assertion
            // shows what was found.
            for (int i = 0; i < 100 && v != esperado; i++) { v = Convert.ToString(Sql(sql)); if (v != esperado) Thread.Sleep(100); }
            return v;
        }

        static void Cliente(int id)
        {
            // Deletes the client with its arrival and buffer events, then inserts it again as
            // active with cliente_ip 1.
            Sql("delete from clientes where id=" + id + "; delete from eventos_chegada where conta='" + id + "'; delete from eventos_buffer where conta='" + id + "';" +
                "insert into clientes (id, conta, ativo, cliente_ip) values (" + id + ",'" + id + "',1,1);");
        }

        TcpClient Painel()
        {
            for (int i = 0; ; i++)
            {
                // Retries while the receiver may still be starting; reads on the connection time
                // out after 10 s.
                try { var t = new TcpClient("127.0.0.1", R.Porta); t.GetStream().ReadTimeout = 10000; return t; }
                catch (SocketException) when (i < 50) { Thread.Sleep(100); }
            }
        }

        static byte[] Troca(TcpClient painel, byte[] frame, int esperados)
        {
            var s = painel.GetStream();
            s.Write(frame, 0, frame.Length);
            var r = new byte[esperados];
            // Read may return fewer bytes than asked for, so it loops until the expected count has
            // arrived.
            for (int n = 0; n < esperados;) n += s.Read(r, n, esperados - n);
            return r;
        }

        // Conexão: conta 5101 in BCD, MAC AB CD EF, via 'E' (Ethernet).
        static byte[] Conexao(byte conta_hi, byte conta_lo) => Frame(0x43, (byte)'E', conta_hi, conta_lo, 0xAB, 0xCD, 0xEF);

        [Fact]
        public void Conexao_grava_o_modulo_no_cliente_e_confirma()
        {
            Cliente(5101);
            // A single 0xFE byte acknowledges the frame.
            using (var painel = Painel())
                Assert.Equal(new byte[] { 0xFE }, Troca(painel, Conexao(0x51, 0x01), 1));
            // The three MAC bytes are stored as the IMEI text ABCDEF.
            Assert.Equal("ABCDEF|3|1", Sql("select concat(IMEI,'|',tipo_mod_ip,'|',via_conexao) from clientes where id=5101"));
            Assert.Equal("R251", Sql("select evento from eventos_chegada where conta='5101'"));
        }

        [Fact]
        public void Evento_e_gravado_e_confirmado()
        {
            Cliente(5102);
            // Contact-ID digits, 0x0A standing for 0: conta 5102, qualifier 1 (E), code 602, partition 01, zone 003.
            var evento = Frame(0x46, 0x11, 0x05, 0x01, 0x0A, 0x02, 0x01, 0x08, 0x01, 0x06, 0x0A, 0x02, 0x0A, 0x01, 0x0A, 0x0A, 0x03);
            using (var painel = Painel())
                Assert.Equal(new byte[] { 0xFE }, Troca(painel, evento, 1));
            Assert.Equal("E602|01|003|ETH-IP1", Espera("select concat(evento,'|',particao,'|',validador,'|',linha) from eventos_chegada where conta='5102'", "E602|01|003|ETH-IP1"));
        }

        [Fact]
        public void Versao_e_modelo_respondidos_sao_gravados()
        {
            Cliente(5103);
            Sql("delete from modelos_callazo where id=5103; insert into modelos_callazo (id, codigo, controle_pgm, controle_remoto) values (5103,'TST5103',1,1);");
            using (var painel = Painel())
            {
                Troca(painel, Conexao(0x51, 0x03), 1);
                var s = painel.GetStream();
                // The version text 2.1.4 sent after command 0xC0 is stored with its dots dropped.
                var versao = Frame(new byte[] { 0xC0 }.Concat(System.Text.Encoding.ASCII.GetBytes("2.1.4")).ToArray());
                s.Write(versao, 0, versao.Length);
                Assert.Equal("214", Espera("select jfl_versao from clientes where id=5103", "214"));
                // The model name is stored without its space; with the modelos_callazo row seeded
                // above, permite_automacao_remota becomes 1.
                var modelo = Frame(new byte[] { 0xC2 }.Concat(System.Text.Encoding.ASCII.GetBytes("TST 5103")).ToArray());
                s.Write(modelo, 0, modelo.Length);
                Assert.Equal("TST5103|1", Espera("select concat(jfl_modelo,'|',permite_automacao_remota) from clientes where id=5103", "TST5103|1"));
            }
        }

        [Fact]
        public void Pedido_de_hora_e_respondido_com_o_relogio_e_comando_desconhecido_com_NACK()
        {
            using (var painel = Painel())
            {
                // Request 01 80 7E. The reply is ten bytes: TAM 08, command 80, seven clock bytes
                // and the checksum.
                var hora = Troca(painel, new byte[] { 0x01, 0x80, 0x7E }, 10);
                DateTime agora = DateTime.Now;
                Assert.Equal(new byte[] { 0x08, 0x80 }, hora.Take(2).ToArray());
                // Since CKS is the inverted XOR of the rest, the XOR over the whole reply is 0xFF.
                Assert.Equal(0xFF, hora.Aggregate(0, (x, b) => x ^ b));
                // Clock bytes are BCD: a value of 12 travels as 0x12, whose hex text is again
                // "12".
                Assert.Equal((agora.Year % 100).ToString(), hora[2].ToString("X"));
                Assert.Equal(agora.Month.ToString(), hora[3].ToString("X"));
                // Frame(0x99) is 00 99 66, an unknown command, answered with 0xE0.
                Assert.Equal(new byte[] { 0xE0 }, Troca(painel, Frame(0x99), 1));
            }
        }

        [Fact]
        public void Comando_na_fila_e_enviado_ao_painel()
        {
            Cliente(5105);
            using (var painel = Painel())
            {
                Troca(painel, Conexao(0x51, 0x05), 1);
                // The panel's own local endpoint identifies this connection to
                // enviar_comando_tcp_ATM.
                var local = (IPEndPoint)painel.Client.LocalEndPoint;
                new Funcoes.Funcoes_Callazo_ATM().enviar_comando_tcp_ATM(local.Address.ToString(), local.Port.ToString(), "VERSAO,0,0,1234");
                var s = painel.GetStream();
                var r = new byte[3];
                for (int n = 0; n < 3;) n += s.Read(r, n, 3 - n);
                // The VERSAO command reaches the panel as 01 C0 3E; its checksum is 0x01 ^ 0xC0 ^
                // 0xFF = 0x3E.
                Assert.Equal(new byte[] { 0x01, 0xC0, 0x3E }, r);
            }
            // comando_tcp is empty again once the command has been sent.
            Assert.Equal("", Sql("select comando_tcp from clientes where id=5105"));
        }
    }
}
