/*
 * Runs the panel receiver inside the test process and drives it over TCP the way a panel would.
 * The receiver is started once through its own Main on a free loopback port, and every test class
 * instance shares it. Tests build connection, event, keep-alive and status frames byte by byte,
 * then poll MySQL until the receiver's writes appear. Each test that connects uses its own account
 * number and first clears and re-inserts that account's rows. The remaining tests call the
 * receiver's static frame builders and converters directly by reflection. Most frames checked here
 * end in a byte that makes the XOR of the whole frame zero.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using MySql.Data.MySqlClient;
using Xunit;

namespace TCP_JFL.Tests
{
    /// <summary>Starts the receiver once, through its own Main, on a free port of 127.0.0.1.</summary>
    public class Receptor
    {
        /// <summary>
        /// The receiver class is looked up by name in the assembly that holds DRALELIN_100_Bus. If
        /// the name does not match, GetType returns null and every reflective call below fails.
        /// </summary>
        public static readonly Type Tipo = typeof(DRALELIN_100_Bus).Assembly.GetType("TCP_DRALELIN");
        public readonly int Porta;

        public Receptor()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped right
            // away so the receiver can bind that same port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // Main is not public, so it is found with NonPublic binding.
            var main = Tipo.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            // Main gets the same arguments as a command line: -I, the port, the host and "false".
            // It runs on a background thread so it does not keep the test process alive after the
            // tests end.
            new Thread(() => main.Invoke(null, new object[] { new[] { "-I", Porta.ToString(), "127.0.0.1", "false" } })) { IsBackground = true }.Start();
            // Conecta retries until the receiver accepts, so the constructor returns only once the
            // receiver is listening. The probe connection is closed at once.
            Conecta().Close();
            // The command poller is run by the command test itself, so it only talks to the API while that test holds it.
            ((System.Timers.Timer)Tipo.GetField("aTimer", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Stop();
        }

        public TcpClient Conecta()
        {
            // There are up to 101 attempts, 100 ms apart (about 10 s). The filter lets the
            // exception from attempt i = 100 propagate, so the test fails instead of waiting
            // forever.
            for (int i = 0; ; i++)
            {
                // The 30 s receive timeout makes a read with no reply throw instead of hanging the
                // test.
                try { var c = new TcpClient("127.0.0.1", Porta); c.ReceiveTimeout = 30000; return c; }
                catch (SocketException) when (i < 100) { Thread.Sleep(100); }
            }
        }

        public static object Chama(string metodo, params object[] argumentos)
        {
            // The method is found by name whether public or not. Value-type results come back
            // boxed, which is why callers compare them against casts such as (byte)0x45.
            return Tipo.GetMethod(metodo, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, argumentos);
        }
    }


    public class TCP_JFLTests : IClassFixture<Receptor>
    {
        readonly Receptor receptor;
        public TCP_JFLTests(Receptor r) { receptor = r; }

        // ---------- the panel's side ----------

        /// <summary>Bus (7B) connection request 21 of an Active panel: NS, IMEI, MAC, model A0, version 050, ETH/IP1/SIM1, account at bytes 52-53.</summary>
        static byte[] Central(string ns, int conta)
        {
            // Byte 0 is the 0x7B start, byte 1 the total length (101), byte 2 the sequence and
            // byte 3 the command 0x21.
            var f = new byte[101];
            f[0] = 0x7B; f[1] = 101; f[2] = 1; f[3] = 0x21;
            Encoding.ASCII.GetBytes(ns).CopyTo(f, 4);
            Encoding.ASCII.GetBytes("351234567890123").CopyTo(f, 14);
            Encoding.ASCII.GetBytes("AABBCCDDEEFF").CopyTo(f, 29);
            f[41] = 0xA0; Encoding.ASCII.GetBytes("050").CopyTo(f, 42);
            f[45] = 1; f[46] = 1; f[47] = 1; f[48] = 2; f[49] = 0x20; f[51] = 1;
            // The account is packed as four BCD digits in two bytes. For 4001: 4001/100 = 40 gives
            // 4*16+0 = 0x40, and 4001%100 = 1 gives 0*16+1 = 0x01.
            f[52] = (byte)(conta / 100 / 10 * 16 + conta / 100 % 10); f[53] = (byte)(conta % 100 / 10 * 16 + conta % 10);
            return f;
        }

        /// <summary>Active (21) connection over Ethernet, identified by its MAC (bytes 16-21, "&lt;conta&gt;AABBCCDD"): account c1 c2, version 30, model 04.</summary>
        static byte[] Ultra(byte c1, byte c2)
        {
            var f = new byte[30];
            f[0] = 0x21;
            // The MAC bytes begin with the account bytes. Ultra(0x40, 0x11) yields 40 11 AA BB CC
            // DD, which the first test registers as the text '4011AABBCCDD'.
            new byte[] { c1, c2, 0xAA, 0xBB, 0xCC, 0xDD }.CopyTo(f, 16);
            // Bytes 22-23 repeat the account, and bytes 26 and 27 appear in the pending-module
            // test as versao "30" and modelo "04".
            f[22] = c1; f[23] = c2; f[26] = 0x30; f[27] = 0x04;
            return f;
        }

        static byte[] Le(TcpClient c, int n)
        {
            var b = new byte[n];
            // A single Read may return fewer bytes than asked for, so the loop keeps reading until
            // all n bytes have arrived.
            for (int lidos = 0; lidos < n;) lidos += c.GetStream().Read(b, lidos, n - lidos);
            return b;
        }

        static void Envia(TcpClient c, params byte[] dados) { c.GetStream().Write(dados, 0, dados.Length); }

        /// <summary>
        /// For a frame whose last byte is the XOR of the others, the result here is 0.
        /// </summary>
        static byte Xor(byte[] b) { byte x = 0; foreach (var y in b) x ^= y; return x; }

        /// <summary>Registers the client and connects its panel; returns the open connection.</summary>
        TcpClient Conectado(int conta)
        {
            Cliente(conta);
            var c = receptor.Conecta();
            // The serial "NS<conta>0001" matches the NUMERO_SERIE that Cliente just inserted,
            // which is how the receiver finds the client.
            Envia(c, Central("NS" + conta + "0001", conta));
            var ack = Le(c, 7);
            // The ack is 7 bytes: start, length 7, any sequence byte, command 0x21 and two 0x01
            // bytes, closed by a checksum.
            Assert.Equal(new byte[] { 0x7B, 0x07, ack[2], 0x21, 0x01, 0x01 }, ack.Take(6));
            Assert.Equal(0, Xor(ack));
            // After the ack, the receiver sends a 5-byte command 0x93 frame of its own. Its last
            // byte 0xEE is 0x7B^0x05^0x03^0x93.
            Assert.Equal(new byte[] { 0x7B, 0x05, 0x03, 0x93, 0xEE }, Le(c, 5));
            return c;
        }

        // ---------- the database's side ----------

        static object Sql(string sql, params object[] valores)
        {
            // Each call opens its own connection. ExecuteScalar returns the first column of the
            // first row, so a multi-statement string yields the first SELECT's value, or null if
            // no statement returns rows.
            using (var conexao = new MySqlConnection(new Conecta_dados().Conection_string))
            {
                conexao.Open();
                var comando = new MySqlCommand(sql, conexao);
                // Values bind in order as @p0, @p1 and so on.
                for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("@p" + i, valores[i]);
                return comando.ExecuteScalar();
            }
        }

        static void Cliente(int conta)
        {
            // Rows are deleted by id or by account, and so are the account's earlier events, so
            // counts in Espera start from zero on every run. Model A0 is inserted only when
            // missing.
            Sql("DELETE FROM clientes WHERE id=@p0 OR conta=@p1; DELETE FROM eventos_chegada WHERE conta=@p1; " +
                "INSERT INTO clientes (id, conta, NUMERO_SERIE, cliente_ip, ativo, status_conexao_ip, Supervisao_Keep_live) VALUES (@p0, @p1, @p2, 1, 1, 1, 300);" +
                "INSERT INTO modelos_jfl (codigo) SELECT 'A0' FROM DUAL WHERE NOT EXISTS (SELECT * FROM modelos_jfl WHERE codigo='A0');",
                conta, conta.ToString(), "NS" + conta + "0001");
        }

        /// <summary>
        /// Polls up to 150 times, 100 ms apart (about 15 s). Both sides are compared as strings, so
        /// a long COUNT(*) matches the int 1, and null reads as "".
        /// </summary>
        static void Espera(string sql, object esperado, params object[] valores)
        {
            object valor = null;
            for (int i = 0; i < 150; i++)
            {
                valor = Sql(sql, valores);
                if (Convert.ToString(valor) == Convert.ToString(esperado)) return;
                Thread.Sleep(100);
            }
            // On timeout this fails and shows the last value read.
            Assert.Equal(Convert.ToString(esperado), Convert.ToString(valor));
        }

        // ---------- one test a job ----------

        [Fact]
        public void Conexao_de_modulo_cadastrado_e_aceita_e_fica_no_cliente()
        {
            using (Conectado(4001))
            {
                Espera("SELECT CONCAT(status_conexao_ip, jfl_modelo, jfl_versao, host, LENGTH(GuidConexao)) FROM clientes WHERE id=4001", "2A0050127.0.0.136");
                Espera("SELECT COUNT(*) FROM eventos_chegada WHERE conta='4001' AND evento='R250'", 1);
            }
            // an Active (21) panel of another model, registered by its MAC: accepted, R250 too
            Cliente(4011);
            // This MAC matches the bytes Ultra(0x40, 0x11) sends.
            Sql("UPDATE clientes SET MAC='4011AABBCCDD' WHERE id=4011");
            using (var c = receptor.Conecta())
            {
                Envia(c, Ultra(0x40, 0x11));
                // An accepted Ultra connection is answered with the single byte 0x2B; the refused
                // one in the next test gets 0x2D.
                Assert.Equal(new byte[] { 0x2B }, Le(c, 1));
                Espera("SELECT COUNT(*) FROM eventos_chegada WHERE conta='4011' AND evento='R250'", 1);
            }
        }

        [Fact]
        public void Modulo_desconhecido_e_recusado_e_fica_pendente()
        {
            // Type 2 must exist in tipo_modulo_ip, because the pending row is expected to carry
            // tipo 2.
            Sql("DELETE FROM modulos_pendentes WHERE MAC='4999AABBCCDD'; INSERT INTO tipo_modulo_ip (tipo, descricao) SELECT 2, 'JFL' FROM DUAL WHERE NOT EXISTS (SELECT * FROM tipo_modulo_ip WHERE tipo=2);");
            using (var c = receptor.Conecta())
            {
                Envia(c, Ultra(0x49, 0x99));
                Assert.Equal(new byte[] { 0x2D }, Le(c, 1));
                // Expected: Conta 4999, tipo 2, modelo "04" from byte 27, versao "30" from byte
                // 26.
                Espera("SELECT CONCAT(Conta, tipo, modelo, versao) FROM modulos_pendentes WHERE MAC='4999AABBCCDD'", "49992" + "04" + "30");
            }
        }

        [Fact]
        public void Evento_e_gravado_e_confirmado()
        {
            using (var c = Conectado(4003))
            {
                var f = new byte[24];
                f[0] = 0x7B; f[1] = 24; f[2] = 2; f[3] = 0x24;
                // The text at bytes 4-16 is account 4003, code 1130, partition 01 and validator
                // 003. Code 1130 is expected to be stored as evento E130.
                Encoding.ASCII.GetBytes("40031130" + "01" + "003").CopyTo(f, 4);
                // These four counter bytes come back in the ack and are stored as contador "1234".
                new byte[] { 1, 2, 3, 4 }.CopyTo(f, 17);
                Envia(c, f);
                var ack = Le(c, 10);
                // The ack is 10 bytes: start, length 0x0A, sequence, command 0x24, 0x01, then the
                // counter bytes echoed.
                Assert.Equal(new byte[] { 0x7B, 0x0A, ack[2], 0x24, 0x01, 1, 2, 3, 4 }, ack.Take(9));
                Assert.Equal(0, Xor(ack));
                // Expected fields, in order: id_cliente 4003, E130, partition 01, validator 003,
                // the line text, and contador 1234.
                Espera("SELECT CONCAT(id_cliente, evento, particao, validador, linha, contador) FROM eventos_chegada WHERE conta='4003' AND evento='E130'",
                    "4003E13001003DRALELIN - ETH IP11234");
            }
        }

        [Fact]
        public void Keep_alive_e_relogio_sao_respondidos()
        {
            using (var c = Conectado(4002))
            {
                // Setting an old date means the check below only passes if the keep-alive wrote a
                // fresh one.
                Sql("UPDATE clientes SET ultimo_keep_live='2000-01-01' WHERE id=4002");
                // The keep-alive is start, length 6, sequence 3, command 0x40, one zero byte and
                // the XOR of the first four.
                Envia(c, 0x7B, 0x06, 0x03, 0x40, 0x00, 0x7B ^ 0x06 ^ 0x03 ^ 0x40);
                var keep = Le(c, 6);
                // Supervisao_Keep_live 300 s = 5 min, sent as 5 - 1.
                Assert.Equal(new byte[] { 0x7B, 0x06, keep[2], 0x40, 0x04 }, keep.Take(5));
                Assert.Equal(0, Xor(keep));
                Espera("SELECT ultimo_keep_live > NOW() - INTERVAL 1 MINUTE FROM clientes WHERE id=4002", 1);

                // A bare 0x40 byte with no framing gets the two-byte reply 0x40 and the same
                // minute count 0x04.
                Envia(c, 0x40);
                Assert.Equal(new byte[] { 0x40, 0x04 }, Le(c, 2));

                Envia(c, 0x49);
                // The clock reply is 10 bytes: the header B3 CA DB, then seconds, minutes, hour,
                // day, month and year-2000 in BCD at bytes 3-8, and a checksum.
                var relogio = Le(c, 10);
                Assert.Equal(new byte[] { 0xB3, 0xCA, 0xDB }, relogio.Take(3));
                Assert.Equal(0, Xor(relogio));
                // This turns BCD back to decimal, e.g. 0x45 to 4*10+5 = 45.
                Func<int, int> bcd = i => relogio[i] / 16 * 10 + relogio[i] % 16;
                var hora = new DateTime(2000 + bcd(8), bcd(7), bcd(6), bcd(5), bcd(4), bcd(3));
                // The panel time is accepted if it is up to 5 s ahead of the test's clock or up to
                // 65 s behind it.
                Assert.InRange((DateTime.Now - hora).TotalSeconds, -5, 65);
            }
        }

        [Fact]
        public void Resposta_de_status_atualiza_cliente_particoes_zonas_e_pgms()
        {
            // The partition, zone and PGM rows are seeded first, so the reply has rows to update.
            // Zone 9 checks the second byte of bypass permissions.
            Sql("DELETE FROM particoes WHERE id_cliente=4004; DELETE FROM zonas WHERE id_cliente=4004; DELETE FROM pgm WHERE id_cliente=4004;" +
                "INSERT INTO particoes (id_cliente, numero_particao) VALUES (4004, 1), (4004, 2);" +
                "INSERT INTO zonas (id_cliente, zona, ativa) VALUES (4004, 1, 1), (4004, 2, 1), (4004, 3, 1), (4004, 9, 1);" +
                "INSERT INTO pgm (id_cliente, PGM) VALUES (4004, 1), (4004, 2), (4004, 3);");
            using (var c = Conectado(4004))
            {
                // Reply 4D of an A0 panel: clock 14/12/26 16:30:00, PGMs 1 and 3 on, partition 1 armed in alarm (0x53), 2 in stay (3),
                // zones 1 open (1), 2 closed (2), 3 off (0), partition 1 may be disarmed, zones 1-8 may not be bypassed, 9-16 may.
                var f = new byte[117];
                f[0] = 0x7B; f[1] = 117; f[2] = 4; f[3] = 0x4D;
                new byte[] { 0x14, 0x12, 0x26, 0x16, 0x30, 0x00 }.CopyTo(f, 6);
                // 0x05 is binary 101, bits 0 and 2, meaning PGMs 1 and 3, matching the expected
                // "1,0,1".
                f[12] = 0x8C; f[13] = 0x05; f[14] = 0x53; f[15] = 0x03; f[31] = 0x12; f[88] = 0x01; f[105] = 0xFF;
                Envia(c, f);
                // Partition 1 gives status 2, alarm 1 and disarm 1; partition 2 gives status 2,
                // alarm 0 and disarm 0. This agrees with converte_status_particao mapping both
                // 0x53 and 3 to 2.
                Espera("SELECT GROUP_CONCAT(status_, alarme, permissao_desarma ORDER BY numero_particao) FROM particoes WHERE id_cliente=4004", "211,200");
                // Each item is status_zona, status_alarme and ativa for zones 1, 2, 3 and 9 in
                // order. Zones 3 and 9 end up inactive.
                Espera("SELECT GROUP_CONCAT(status_zona, status_alarme, ativa ORDER BY zona) FROM zonas WHERE id_cliente=4004", "121,211,000,000");
                Espera("SELECT GROUP_CONCAT(permissao_anula ORDER BY zona) FROM zonas WHERE id_cliente=4004", "0,0,0,1");
                Espera("SELECT GROUP_CONCAT(status_ ORDER BY PGM) FROM pgm WHERE id_cliente=4004", "1,0,1");
                Espera("SELECT data_hora_painel LIKE '%16:30:00%' FROM clientes WHERE id=4004", 1);
            }
        }

        [Fact]
        public void Comando_da_API_e_montado_para_o_modelo_enviado_e_marcado()
        {
            using (var c = Conectado(4005))
            {
                // The GUID was written when this connection was made; the command carries it so it
                // reaches this connection.
                var guid = (string)Sql("SELECT GuidConexao FROM clientes WHERE id=4005");
                var api = new ApiComandos.Servidor();
                api.Start();
                try
                {
                    long id = api.AdicionaComando(new ApiComandos.ComandoTCP { tipo_modulo = 2, conta = "4005", comando = "STATUS", GuidConexao = guid, modelo = "A0", versao = 50, porta_destino = 1234 });
                    // The fixture stopped the poller's timer, so the poll is run here by hand,
                    // after the command has been added.
                    Receptor.Chama("busca_comandos_");
                    // A0 from version 50 on: the 5.x encoder.
                    Assert.Equal(new byte[] { 0x7B, 0x05, 0x07, 0x93, 0x7B ^ 0x05 ^ 0x07 ^ 0x93 }, Le(c, 5));
                    var linha = api.Comandos.Single(l => l.id == id);
                    Assert.True(linha.status_comando);
                    // Once sent, the row is expected to be marked done with the reply "FF".
                    Assert.Equal("FF", linha.resposta);
                }
                finally { api.Stop(); }
            }
        }

        // ---------- the frame builders' rules ----------

        [Fact]
        public void Relogio_em_BCD_e_contador_por_porta_que_nunca_da_zero()
        {
            // Two decimal digits are packed into one BCD byte: 45 becomes 0x45.
            Assert.Equal((byte)0x00, Receptor.Chama("Dec_Byte_time", 0));
            Assert.Equal((byte)0x09, Receptor.Chama("Dec_Byte_time", 9));
            Assert.Equal((byte)0x45, Receptor.Chama("Dec_Byte_time", 45));
            Assert.Equal((byte)0x99, Receptor.Chama("Dec_Byte_time", 99));
            // 100 gives 0x00, so only the two low digits are kept.
            Assert.Equal((byte)0x00, Receptor.Chama("Dec_Byte_time", 100));

            // contador is a static per-port array, so this changes the same state the live
            // connections use.
            var contador = (byte[])Receptor.Tipo.GetField("contador", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            contador[7] = 0xFE;
            // Starting from 0xFE, the next value is 0xFF, and the one after skips 0x00 and wraps
            // to 0x01.
            Assert.Equal((byte)0xFF, Receptor.Chama("Contador_Byte", 7));
            Assert.Equal((byte)0x01, Receptor.Chama("Contador_Byte", 7));
        }

        [Fact]
        public void Byte_de_keep_alive_e_minutos_menos_um_de_1_a_20()
        {
            // The same method of both models is checked.
            foreach (var b in new Func<int, byte>[] { new DRALELIN_100_Bus().byte_keep_live, new DRALELIN_Ultra().byte_keep_live })
            {
                // Minutes 2..21 map to 1..20; 1 and 22 fall outside and give 0.
                Assert.Equal(1, b(2));
                Assert.Equal(20, b(21));
                Assert.Equal(0, b(1));
                Assert.Equal(0, b(22));
            }
        }

        [Fact]
        public void Particao_e_alarme_vem_do_codigo_de_status()
        {
            // Partition status: 2 and 0x52 give 1, 3 and 0x53 give 2, and 0, 1, 4 and 9 give 0.
            // Alarm: 0x51 and 0x54 give 1, while 0, 3 and 0x55 give 0.
            Assert.Equal(new[] { 0, 0, 1, 2, 0, 1, 2, 0 }, new[] { 0, 1, 2, 3, 4, 0x52, 0x53, 9 }.Select(s => (int)Receptor.Chama("converte_status_particao", s)));
            Assert.Equal(new[] { 0, 0, 1, 1, 0 }, new[] { 0, 3, 0x51, 0x54, 0x55 }.Select(s => (int)Receptor.Chama("converte_status_particao_alarme", s)));
        }

        [Fact]
        public void Comandos_montados_por_geracao_fecham_com_xor()
        {
            var comandos = new DRALELIN_Comandos();
            // TELA in the 5.x format is a 5-byte frame: 0x7B, length 5, sequence 8, command 0x4D
            // and the XOR.
            Assert.Equal(new byte[] { 0x7B, 0x05, 0x08, 0x4D, 0x7B ^ 0x05 ^ 0x08 ^ 0x4D }, comandos.processa_5_x("TELA"));
            var tela_3x = comandos.processa_3_x("TELA");
            // The 3.x frame starts B3 36 18 followed by zeros, and closes with a byte that brings
            // its XOR to 0.
            Assert.Equal(new byte[] { 0xB3, 0x36, 0x18, 0, 0, 0, 0 }, tela_3x.Take(7));
            Assert.Equal(0, Xor(tela_3x));
            // An unknown command gives an empty array, not null.
            Assert.Empty(comandos.processa_3_x("DESCONHECIDO"));
            // 5.x frames carry their whole length in byte 1; the M300+ frames carry 1 in byte 2.
            foreach (var frame in new[] { comandos.processa_5_x("LOGAR"), comandos.processa_5_x("ANLR_SENHA,1,0,1234") })
                Assert.Equal(frame.Length, frame[1]);
            Assert.Equal(new byte[] { 1, 1 }, new[] { comandos.processa_m300_mais("TELA")[2], comandos.processa_m300_mais("TELA1")[2] });
        }

        [Fact]
        public void Data_do_painel_M300_lida_dia_mes_ano_em_qualquer_cultura()
        {
            // Seconds, minutes, hour at bytes 16-18, day, month, year at 19-21 (BCD): 14/12/26 16:30:00.
            var f = new byte[24];
            // The bytes hold 00 s, 30 min, 16 h, day 14, month 12 and year 26.
            new byte[] { 0x00, 0x30, 0x16, 0x14, 0x12, 0x26 }.CopyTo(f, 16);
            var cultura = Thread.CurrentThread.CurrentCulture;
            // en-US reads dates month first, so this checks that day 14 and month 12 still come
            // out right under it. The thread's culture is restored in finally so later tests on
            // this thread are unaffected.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try { Assert.Equal(new DateTime(2026, 12, 14, 16, 30, 0), new DRALELIN_M300().Trata_Resp_M300(f).DATA_TIME); }
            finally { Thread.CurrentThread.CurrentCulture = cultura; }
        }
    }
}
