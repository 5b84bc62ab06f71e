/*
 * Tests run TCP_Viaweb's Main inside the test process against a local receiver and a local command
 * API, after seeding clients 3001 and 3002 and registering three panels with the receiver. Panel
 * VW3999 has no client row. The receiver object records each JSON message the program sends
 * (Recebidos) and lets tests send messages (Envia) or wait for one containing given text
 * (Aguarda). Database effects are polled through Db. The fixture waits for listarClientes, the
 * pending VW3999 row and the R250 event before any test runs, so every test starts after startup
 * is finished.
 */
using System;
using System.Reflection;
using System.Threading;
using ApiComandos;
using MySql.Data.MySqlClient;
using ViawebReceptor;
using Xunit;

namespace TCP_Viaweb.Tests
{
    /// <summary>TCP_Viaweb started by its Main against the two stand-ins (receiver 127.0.0.1:2700, web API :3001).</summary>
    public class Programa : IDisposable
    {
        public readonly Receptor Receptor = new Receptor();
        public readonly Servidor Api = new Servidor();
        /// <summary>
        /// The type is resolved by assembly-qualified name; it is null if that assembly cannot be
        /// loaded.
        /// </summary>
        static readonly Type tipo = Type.GetType("TCP_Viaweb.TCP_Viaweb, TCP_Viaweb");

        public Programa()
        {
            // The cleanup covers ids 3000-3999 and four-character accounts starting with 3
            // ('3___'), the range these tests use.
            Db.Exec("delete from clientes where id between 3000 and 3999; delete from modulos_pendentes where NUMERO_SERIE like 'VW3%';" +
                    "delete from eventos_chegada where conta like '3___'; delete from eventos_buffer where conta like '3___';" +
                    "insert into clientes(id, conta, ativo, cliente_ip, MAC, NUMERO_SERIE, status_conexao_ip) values" +
                    " (3001, '3001', 1, 1, 'VW3001', 'VW3001', 1), (3002, '3002', 1, 1, 'VW3002', 'VW3002', 1);");
            // VW3001 and VW3002 have client rows, with autorizacao 1 and 2. VW3999 has none, so it
            // is expected to end up pending.
            Receptor.AdicionaPainel(new Painel { idISEP = "VW3001", numSerie = "VW3001", autorizacao = 1 });
            Receptor.AdicionaPainel(new Painel { idISEP = "VW3002", numSerie = "VW3002", autorizacao = 2 });
            Receptor.AdicionaPainel(new Painel { idISEP = "VW3999", numSerie = "VW3999", autorizacao = 2 });
            Receptor.Start();
            Api.Start();
            // Main runs on the test thread, so it returns after starting its work. The port 3500
            // passed here must come back in salvarVIAWEB.
            tipo.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "-I", "3500", "127.0.0.1", "false" } });
            // the panel list is taken in before the tests send anything
            Receptor.Aguarda("listarClientes");
            // The R250 event for 3001 shows the panel list was processed and the known panel
            // connected.
            Db.Aguarda("select count(*) from modulos_pendentes where NUMERO_SERIE='VW3999'", 1);
            Db.Aguarda("select count(*) from eventos_chegada where conta='3001' and evento='R250'", 1);
        }

        public void Dispose()
        {
            ((System.Timers.Timer)tipo.GetField("aTimer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Stop();
            Receptor.Stop();
            Api.Stop();
        }
    }

    static class Db
    {
        const string conexao = "server=127.0.0.1;user=sysmon;password=sysmon;database=sysmon_db";

        public static void Exec(string sql)
        {
            using (var c = new MySqlConnection(conexao)) { c.Open(); new MySqlCommand(sql, c).ExecuteNonQuery(); }
        }

        public static string Valor(string sql)
        {
            // Convert.ToString turns null or DBNull into "", so a query with no row reads as an
            // empty string.
            using (var c = new MySqlConnection(conexao)) { c.Open(); return Convert.ToString(new MySqlCommand(sql, c).ExecuteScalar()); }
        }

        /// <summary>Polls until the query gives the value (the program writes from its own tasks).</summary>
        public static string Aguarda(string sql, object esperado, int ms = 20000)
        {
            // Polls every 200 ms until the text equals esperado.ToString() or the time is up (20 s
            // by default). It returns the last value without failing, so callers assert on it.
            DateTime limite = DateTime.Now.AddMilliseconds(ms);
            string valor = Valor(sql);
            while (valor != esperado.ToString() && DateTime.Now < limite) { Thread.Sleep(200); valor = Valor(sql); }
            return valor;
        }
    }

    public class TCP_ViawebTests : IClassFixture<Programa>
    {
        readonly Receptor receptor;
        readonly Servidor api;

        public TCP_ViawebTests(Programa programa)
        {
            receptor = programa.Receptor;
            api = programa.Api;
        }

        /// <summary>
        /// Builds one operation as raw JSON by concatenation, so values must not contain quotes.
        /// The tests use eventoInterno 0 for an event, 1 for online, 2 for offline and 3 for an
        /// unknown panel's event.
        /// </summary>
        static string Evento(string id, int interno, string isep, string conta = "", string codigo = "", int particao = 0, int zona = 0)
        {
            // The isep value is sent as both isep and numSerie.
            return "{\"oper\":[{\"id\":\"" + id + "\",\"acao\":\"evento\",\"eventoInterno\":" + interno + ",\"isep\":\"" + isep + "\",\"numSerie\":\"" + isep +
                   "\",\"contaCliente\":\"" + conta + "\",\"codigoEvento\":\"" + codigo + "\",\"particao\":" + particao + ",\"zonaUsuario\":" + zona +
                   ",\"ip\":\"127.0.0.1\",\"meio\":\"ETH\",\"modelo\":\"VW16\"}]}";
        }

        [Fact]
        public void Conexao_ident_salvarVIAWEB_listarClientes_em_ordem()
        {
            // The indexes depend on the startup order the fixture waited for: ident, then
            // salvarVIAWEB, then listarClientes.
            var recebidos = receptor.Recebidos;
            Assert.Contains("\"acao\":\"ident\"", recebidos[0]);
            Assert.Contains("\"acao\":\"salvarVIAWEB\"", recebidos[1]);
            Assert.Contains("\"porta\":3500", recebidos[1]);
            Assert.Contains("\"acao\":\"listarClientes\"", recebidos[2]);
            Assert.Equal(3500, receptor.PortaMonitoramento);
        }

        [Fact]
        public void Lista_de_paineis_conecta_os_conhecidos_e_registra_o_desconhecido_pendente()
        {
            Assert.Equal("2", Db.Aguarda("select status_conexao_ip from clientes where id=3001", 2));
            // Panels of this program are stored as tipo_mod_ip 5, the same tipo 5 the pending row
            // gets.
            Assert.Equal("5", Db.Valor("select tipo_mod_ip from clientes where id=3001"));
            Assert.Equal("1", Db.Valor("select count(*) > 0 from eventos_chegada where conta='3001' and evento='R250'"));
            // autorização pelo usuário: o conhecido é conectado e salvo no receptor, o desconhecido fica pendente
            Assert.Equal("2", Db.Aguarda("select status_conexao_ip from clientes where id=3002", 2));
            Assert.NotNull(receptor.Aguarda("\"acao\":\"salvarCliente\",\"operacao\":2,\"idISEP\":\"VW3002\""));
            Assert.Equal("1", Db.Valor("select count(*) from modulos_pendentes where NUMERO_SERIE='VW3999' and tipo='5'"));
            // Waits only 500 ms, expecting that no message names the unknown panel.
            Assert.Null(receptor.Aguarda("\"idISEP\":\"VW3999\"", 500));
        }

        [Fact]
        public void Eventos_gravados_por_add_evento_e_respondidos()
        {
            // Clears this test's event codes so the counts below start at zero.
            Db.Exec("delete from eventos_chegada where conta='3001' and evento in ('E130','R401')");
            // an event and a ping in one write: both are handled and answered
            receptor.Envia(Evento("ev3001", 0, "VW3001", "3001", "1130", 1, 3) + "{\"oper\":[{\"id\":\"p3001\",\"acao\":\"ping\"}]}");
            Assert.NotNull(receptor.Aguarda("{\"resp\":[{\"id\":\"ev3001\"}]}"));
            Assert.NotNull(receptor.Aguarda("{\"oper\":[{\"id\":\"p3001\",\"acao\":\"ping\"}]}"));
            receptor.Envia(Evento("ev3002", 0, "VW3001", "3001", "3401", 1, 7));
            Assert.NotNull(receptor.Aguarda("{\"resp\":[{\"id\":\"ev3002\"}]}"));
            // an event split over two writes is read whole
            byte[] partes = System.Text.Encoding.UTF8.GetBytes(Evento("ev3003", 0, "VW3001", "3001", "1130", 1, 4));
            // The receiver's private connection is reached by reflection so raw bytes can be
            // written directly.
            var socket = ((System.Net.Sockets.TcpClient)typeof(Receptor).GetField("cliente", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(receptor)).GetStream();
            // The event is written in two parts, split at byte 40 with a 500 ms pause, so it
            // arrives in separate reads.
            socket.Write(partes, 0, 40);
            Thread.Sleep(500);
            socket.Write(partes, 40, partes.Length - 40);
            Assert.NotNull(receptor.Aguarda("{\"resp\":[{\"id\":\"ev3003\"}]}"));
            // Codes 1130 with zone 3 (ev3001) and zone 4 (ev3003) both become E130 on partition 1,
            // hence 2 rows. Code 3401 becomes R401 with validator 7.
            Assert.Equal("2", Db.Aguarda("select count(*) from eventos_chegada where conta='3001' and evento='E130' and particao='1' and validador in (3, 4)", 2));
            Assert.Equal("1", Db.Aguarda("select count(*) from eventos_chegada where conta='3001' and evento='R401' and validador=7", 1));
            // Pendentes holds ids the receiver still waits on; answered ones must be gone.
            Assert.DoesNotContain("ev3001", receptor.Pendentes);
            Assert.DoesNotContain("p3001", receptor.Pendentes);
        }

        [Fact]
        public void Paineis_offline_e_online_desconectam_e_conectam()
        {
            Db.Exec("delete from eventos_chegada where conta='3001' and evento='E250'");
            // eventoInterno 2 (offline) is expected to set status_conexao_ip to 1 and store E250.
            // eventoInterno 1 below sets it back to 2.
            receptor.Envia(Evento("off3001", 2, "VW3001"));
            Assert.NotNull(receptor.Aguarda("\"off3001\""));
            Assert.Equal("1", Db.Aguarda("select status_conexao_ip from clientes where id=3001", 1));
            Assert.Equal("1", Db.Aguarda("select count(*) from eventos_chegada where conta='3001' and evento='E250'", 1));

            receptor.Envia(Evento("on3001", 1, "VW3001"));
            Assert.NotNull(receptor.Aguarda("\"on3001\""));
            Assert.Equal("2", Db.Aguarda("select status_conexao_ip from clientes where id=3001", 2));
        }

        [Fact]
        public void Evento_de_painel_desconhecido_fica_pendente()
        {
            Db.Exec("delete from modulos_pendentes where NUMERO_SERIE='VW3998'");
            // eventoInterno 3 from a panel with no client row is expected to add a pending row
            // that keeps its account.
            receptor.Envia(Evento("novo3998", 3, "VW3998", "3998"));
            Assert.Equal("1", Db.Aguarda("select count(*) from modulos_pendentes where NUMERO_SERIE='VW3998' and Conta='3998'", 1));
        }

        [Fact]
        public void Comandos_da_API_enviados_ao_receptor_marcados_e_os_antigos_apagados()
        {
            api.AdicionaComando(new ComandoTCP { id = 3101, tipo_modulo = 5, conta = "3001", comando = "TELA", GuidConexao = "VW3001", id_cliente = 3001 });
            api.AdicionaComando(new ComandoTCP { id = 3102, tipo_modulo = 5, conta = "3001", comando = "ANLR,3:1.4:0,A", GuidConexao = "VW3001", id_cliente = 3001 });
            // Dated five minutes back, this command is never sent to the receiver and is removed
            // from the API within the 3 s wait.
            api.AdicionaComando(new ComandoTCP { id = 3103, tipo_modulo = 5, conta = "3001", comando = "TIME", GuidConexao = "VW3001", id_cliente = 3001, data = DateTime.Now.AddMinutes(-5) });

            // TELA is sent as an executar operation for VW3001 carrying the recursos command.
            Assert.Contains("\"idISEP\":\"VW3001\",\"comando\":[{\"cmd\":\"recursos\"}", receptor.Aguarda("\"id\":3101,\"acao\":\"executar\""));
            Assert.Null(receptor.Aguarda("\"id\":3103", 100));
            Thread.Sleep(3000);
            Assert.True(api.Comandos.Find(c => c.id == 3101).status_comando);
            // The bypass of zone 3 is not sent on its own; the API row only gets this reply text.
            Assert.Equal("A anulação sera efetivada na proxima ativação da área!", api.Comandos.Find(c => c.id == 3102).resposta);
            Assert.Null(api.Comandos.Find(c => c.id == 3103));

            // a ativação leva as zonas anuladas antes
            api.AdicionaComando(new ComandoTCP { id = 3104, tipo_modulo = 5, conta = "3001", comando = "ARM,1,NRM,1234", GuidConexao = "VW3001", id_cliente = 3001 });
            string armar = receptor.Aguarda("\"id\":3104,\"acao\":\"executar\"");
            Assert.Contains("\"cmd\":\"armar\",\"password\":1234,\"forcado\":0,\"inibir\":[3],\"particoes\":[1]", armar);
        }

        [Fact]
        public void Resposta_de_comando_gravada_por_MonitorarPainel()
        {
            // Rows are seeded with neutral values and bat_nivel and ac are reset, so the values
            // asserted below can only come from the reply.
            Db.Exec("delete from particoes where id_cliente=3001; delete from zonas where id_cliente=3001; delete from pgm where id_cliente=3001;" +
                    "insert into particoes(id_cliente, numero_particao) values (3001, 1); insert into zonas(id_cliente, zona) values (3001, 3);" +
                    "insert into pgm(id_cliente, conta, PGM, status_) values (3001, '3001', 1, 0); update clientes set bat_nivel='', ac=0 where id=3001;");
            api.AdicionaComando(new ComandoTCP { id = 3201, tipo_modulo = 5, conta = "3001", comando = "STATUS", GuidConexao = "VW3001", id_cliente = 3001 });
            Assert.NotNull(receptor.Aguarda("\"id\":3201,\"acao\":\"executar\""));

            // The reply's id "3201" is a string, yet it must match command 3201. It carries one
            // partition, one zone, the power supply and one PGM.
            receptor.Envia("{\"resp\":[{\"id\":\"3201\",\"resposta\":[{\"cmd\":\"particoes\",\"pos\":1,\"armado\":1,\"disparado\":1}," +
                           "{\"cmd\":\"zonas\",\"pos\":3,\"aberta\":1,\"disparada\":1},{\"cmd\":\"fontes\",\"tensao\":13.2,\"falha_ac\":1}," +
                           "{\"cmd\":\"pgms\",\"pos\":1,\"acionado\":1}]}]}");

            Assert.Equal("1", Db.Aguarda("select status_ from pgm where id_cliente=3001 and PGM=1", 1));
            Assert.Equal("1 1", Db.Aguarda("select concat(status_, ' ', alarme) from particoes where id_cliente=3001", "1 1"));
            Assert.Equal("1 7", Db.Aguarda("select concat(status_alarme, ' ', status_zona) from zonas where id_cliente=3001", "1 7"));
            Assert.Equal("13.2 1", Db.Aguarda("select concat(bat_nivel, ' ', ac) from clientes where id=3001", "13.2 1"));
            // status_resposta is set asynchronously, so it is polled for up to 10 s.
            DateTime limite = DateTime.Now.AddSeconds(10);
            while (!api.Comandos.Find(c => c.id == 3201).status_resposta && DateTime.Now < limite) Thread.Sleep(100);
            Assert.True(api.Comandos.Find(c => c.id == 3201).status_resposta);
        }
    }
}
