/*
 * Tests that reach the RalvaVio supervisor through reflection. R is the RalvaVio.RalvaVio type,
 * and its static fields parametros, rootPath, ParandoServidor, Processos and aTimer are read and
 * written directly. Preparar resets those fields and the test rows in sysmon_db before each test,
 * and Encerrar stops the timer and kills every tracked program. Espera polls for results because
 * the supervisor acts from its timer, from child processes and from the database, not from the
 * call that starts it. All console output of the test process goes into Saida, so a test records
 * its length before acting and inspects only the text written after that point. Remote commands
 * are written to the comandos table and picked up by calling BuscaComandos.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Xunit;

namespace RalvaVio.Tests
{
    // The supervisor's jobs, behind its licence check: the start (Main) is run as a process and stops
    // at the licence; every other test enters through the methods Main calls after the check.
    // Client accounts and service ids 7000-7999. Programs are started from out/.
    public class RalvaVioTests
    {
        static readonly Type R = Assembly.Load("RalvaVio").GetType("RalvaVio.RalvaVio");
        /// <summary>
        /// Found once, by walking up from the test assembly's folder.
        /// </summary>
        static readonly string Out = AcharOut();
        static readonly Captura Saida = new Captura();

        static RalvaVioTests()
        {
            // From the first use of this class on, every Console write in the process, the
            // supervisor's included, goes into Saida, whose text only grows.
            Console.SetOut(Saida);
        }

        [Fact]
        public void Inicio_para_na_licenca_recusada()
        {
            // Main runs in its own mono process. Closing stdin makes any read there see end of
            // input, and reading stdout to the end before WaitForExit keeps a full pipe from
            // stalling the child.
            var psi = new ProcessStartInfo("mono", "RalvaVio.exe") { WorkingDirectory = Out, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true };
            using (var p = Process.Start(psi))
            {
                p.StandardInput.Close();
                string texto = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(30000));
                // The dot in "licen.a" matches the accented letter whatever encoding the output
                // comes in.
                Assert.Matches("Validando licen.a, aguarde!.*\\[ FALHA \\]", texto);
                Assert.DoesNotContain("Carregando Configura", texto);
            }
        }

        [Fact]
        public void CarregaServicos_inicia_receptores_ativos_e_marca_iniciados()
        {
            Preparar();
            int porta = PortaLivre();
            // Both rows use the same port, but only the active 7001 is expected to start; 7002
            // must keep status 0.
            Sql("INSERT INTO servicos (id, tipo, ativo, status, porta, tempo_ack, descricao) VALUES (7001, 3, 1, 0, @p, 30, 'Callazo 7001'), (7002, 3, 0, 0, @p, 30, 'Callazo 7002 inativo')", P("@p", porta));
            JanelaSegura();
            try
            {
                Chama("CarregaServicos");
                // The tracked entry's Argumentos holds the port, then the server IP.
                Assert.True(Espera(() => Rastreados("TCP_Callazo").Any(p => (string)Campo(p, "Argumentos") == porta + " 127.0.0.1")));
                Assert.True(Espera(() => Conecta(porta)));
                Assert.True(Espera(() => Valor("SELECT status FROM servicos WHERE id=7001") == 1));
                Assert.Equal(0, Valor("SELECT status FROM servicos WHERE id=7002"));
            }
            finally { Encerrar(); }
        }

        [Fact]
        public void Timer_inicia_os_programas_nas_suas_horas()
        {
            Preparar();
            while (DateTime.Now.Second >= 10 && DateTime.Now.Second < 22) Thread.Sleep(200);
            DateTime alvo = DateTime.Now.Second < 10 ? DateTime.Now : DateTime.Now.AddMinutes(1);
            var par = Parametros();
            SetCampo(ref par, "hora_processamento", alvo.ToString("HH:mm"));
            SetCampo(ref par, "analise_ocorrencias", true);
            SetCampo(ref par, "analise_disparos", true);
            R.GetField("parametros").SetValue(null, par);
            int inicio = Saida.Texto.Length;
            try
            {
                Chama("novo_timer");
                // moncompartilhado (second 12) really runs from out/: its own output comes back.
                Assert.True(Espera(() => Saida.Texto.Substring(inicio).Contains("Monitoramento Compartilhado, Atualizado!"), 75));
                // From here on an empty folder: tarefas_diarias (15) and auto_analise (hora_processamento + ":20")
                // are only tried, so they change nothing in the database.
                R.GetField("rootPath").SetValue(null, Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ralvavio_vazio")).FullName);
                Assert.True(Espera(() => Saida.Texto.Substring(inicio).Contains("Carregando auto_analise"), 15));
                string texto = Saida.Texto.Substring(inicio);
                // Each pattern starts with the target's HH:mm, so every line must be logged in
                // that exact minute at the given second.
                foreach (string hora in new[] { ":12 - .*> Carregando moncompartilhado", ":15 - .*> Carregando tarefas_diarias", ":20 - .*> Carregando auto_analise" })
                    Assert.Matches(alvo.ToString("HH:mm") + hora, texto);
            }
            finally { Encerrar(); }
        }

        [Fact]
        public void Programa_supervisionado_que_para_e_iniciado_de_novo()
        {
            Preparar();
            int porta = PortaLivre();
            try
            {
                // The arguments are name, IP, port and an ACK of 30.
                Chama("executa_Receptor", "TCP_Callazo", "127.0.0.1", porta, 30);
                Assert.True(Espera(() => Rastreados("TCP_Callazo").Any() && Conecta(porta)));
                // Its output lines count as the heartbeat: ACK goes back to servicos_tempo_supervisao.
                Assert.True(Espera(() => (bool)Campo(Rastreados("TCP_Callazo").Single(), "Supervisao")));
                // 20 is the servicos_tempo_supervisao value that Preparar writes, not the 30
                // passed at start.
                Assert.Equal(20, Campo(Rastreados("TCP_Callazo").Single(), "ACK"));
                var antes = (Process)Campo(Rastreados("TCP_Callazo").Single(), "_Processo");
                antes.Kill();
                // A new entry with another process id shows the killed program was started again,
                // within 20 seconds.
                Assert.True(Espera(() => Rastreados("TCP_Callazo").Any(p => (int)Campo(p, "id") != antes.Id), 20));
                Assert.True(Espera(() => Conecta(porta)));
                Assert.Contains("-R " + porta + " 127.0.0.1 false", ((Process)Campo(Rastreados("TCP_Callazo").Single(), "_Processo")).StartInfo.Arguments);

                // One that hangs (writes nothing until its ACK runs out) is killed and started again with a full ACK.
                string pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ralvavio_calado")).FullName;
                // A shell script named calado.exe that only sleeps, so it never writes a line.
                File.WriteAllText(Path.Combine(pasta, "calado.exe"), "#!/bin/sh\nexec sleep 60\n");
                Process.Start("chmod", "+x " + pasta + "/calado.exe").WaitForExit();
                R.GetField("rootPath").SetValue(null, pasta);
                Chama("executa_Receptor", "calado", "127.0.0.1", 0, 0);
                Assert.True(Espera(() => Rastreados("calado").Any()));
                object calado = Rastreados("calado").Single();
                // Supervisao is set by hand, because this program never produces the output that
                // sets it, and Processa_ACK is then called directly rather than waiting for the
                // timer.
                calado.GetType().GetField("Supervisao").SetValue(calado, true);
                Chama("Processa_ACK");
                Assert.True(Espera(() => Rastreados("calado").Any(p => p != calado), 15));
                // Every replacement must start with the full ACK of 20.
                Assert.All(Rastreados("calado").Where(p => p != calado), p => Assert.Equal(20, Campo(p, "ACK")));
            }
            finally { Encerrar(); }
        }

        [Fact]
        public void Comandos_remotos_fecham_os_receptores_de_cada_codigo()
        {
            Preparar();
            var casos = new[]
            {
                new { Codigo = 4, Nomes = new[] { "PortCOMM" } },
                new { Codigo = 5, Nomes = new[] { "TCP_Callazo", "TCP_JFL", "TCP_PPA", "TCP_KEYID", "TCP_Viaweb", "VideoDeviceGateway" } },
                new { Codigo = 7, Nomes = new[] { "TCP_Callazo" } },
                new { Codigo = 8, Nomes = new[] { "TCP_JFL" } },
                new { Codigo = 9, Nomes = new[] { "TCP_PPA" } },
                new { Codigo = 11, Nomes = new[] { "TCP_KEYID" } },
                new { Codigo = 12, Nomes = new[] { "TCP_Viaweb" } },
                new { Codigo = 13, Nomes = new[] { "VideoDeviceGateway" } },
            };
            // Every receiver name is running in each round, so a command that closes too many
            // names fails too.
            string[] todos = { "PortCOMM", "TCP_Callazo", "TCP_JFL", "TCP_PPA", "TCP_KEYID", "TCP_Viaweb", "VideoDeviceGateway" };
            try
            {
                foreach (var caso in casos)
                {
                    // Each name runs as a tracked program (a sleep standing in for the receiver).
                    var rodando = todos.ToDictionary(n => n, n => Rastrear(n));
                    Comando(caso.Codigo);
                    // Names expected to exit are checked first. By the time the others are checked
                    // the command has done its work, so a wrong kill shows up as a failure.
                    foreach (string nome in todos.OrderBy(n => !caso.Nomes.Contains(n)))
                        Assert.True(Espera(() => rodando[nome].HasExited == caso.Nomes.Contains(nome), 5), "codigo " + caso.Codigo + ": " + nome);
                    // Encerrar kills what survived and Preparar resets, so each code starts from
                    // the same seven running programs.
                    Encerrar();
                    Preparar();
                }
            }
            finally { Encerrar(); }
        }

        [Fact]
        public void Comandos_remotos_param_iniciam_recarregam_e_fazem_backup()
        {
            Preparar();
            int porta = PortaLivre();
            Sql("INSERT INTO servicos (id, tipo, ativo, status, porta, tempo_ack, descricao) VALUES (7003, 3, 1, 0, @p, 30, 'Callazo 7003')", P("@p", porta));
            string backup = Path.Combine(Path.GetTempPath(), "ralvavio_backup");
            if (Directory.Exists(backup)) Directory.Delete(backup, true);
            // The database gets 45 here, while parametros keeps the 20 from Preparar until code 10
            // reloads it.
            Sql("UPDATE configuracoes SET backup_diretorio=@d, servicos_tempo_supervisao=45", P("@d", backup));
            JanelaSegura();
            try
            {
                Comando(3);   // inicia
                Assert.True(Espera(() => Valor("SELECT status FROM servicos WHERE id=7003") == 1 && Conecta(porta)));
                Comando(2);   // para
                Assert.True(Espera(() => Valor("SELECT status FROM servicos WHERE id=7003") == 0));
                // After code 2 the timer is off, and the loaded parameters are unchanged.
                Assert.False(Timer().Enabled);
                Assert.Equal(20, Campo(Parametros(), "servicos_tempo_supervisao"));
                Comando(3);   // inicia de novo: exits are restarted again
                Assert.True(Espera(() => Valor("SELECT status FROM servicos WHERE id=7003") == 1 && !(bool)R.GetField("ParandoServidor").GetValue(null)));
                Comando(10);  // novas configuracoes
                Assert.Equal(45, Campo(Parametros(), "servicos_tempo_supervisao"));
                Comando(15);  // backup manual, from out/BackupDataBase.exe
                // Exactly one .sql file must appear in the manual subfolder, and a dump may take
                // up to 60 seconds.
                Assert.True(Espera(() => Directory.Exists(Path.Combine(backup, "manual")) && Directory.GetFiles(Path.Combine(backup, "manual"), "*.sql").Length == 1, 60));
            }
            finally { Encerrar(); }
        }

        [Fact]
        public void Comandos_remotos_de_reinicio_vao_so_ate_a_chamada_que_reiniciaria()
        {
            Preparar();
            int inicio = Saida.Texto.Length;
            Comando(1);
            // Stops the server, then starts reboot_server.exe, which this source doesn't hold.
            string texto = Saida.Texto.Substring(inicio);
            Assert.Contains("Parando serviços", texto);
            // The error line shows that processing of code 1 ended in a caught error after the
            // services were stopped.
            Assert.Contains("Erro Busca Comandos", texto);

            // Code 14 would run "shutdown -r": the console write just before that call throws here, so
            // shutdown is never started (and, should it be, PATH finds a harmless one first).
            Preparar();
            inicio = Saida.Texto.Length;
            // The fake shutdown writes its arguments to "chamado", and the file is deleted first
            // so one left from an earlier run cannot fail this one.
            string falso = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ralvavio_shutdown")).FullName;
            File.WriteAllText(Path.Combine(falso, "shutdown"), "#!/bin/sh\necho \"$@\" > " + falso + "/chamado\n");
            File.Delete(Path.Combine(falso, "chamado"));
            Process.Start("chmod", "+x " + falso + "/shutdown").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The temp folder goes first on PATH, so its shutdown is found before the system's.
            Environment.SetEnvironmentVariable("PATH", falso + ":" + path);
            Saida.Barrar = "Reiniciando sistema operacional...";
            try { Comando(14); }
            finally { Saida.Barrar = null; Environment.SetEnvironmentVariable("PATH", path); }
            Assert.Contains("Reiniciando sistema operacional...", Saida.Tentado);
            // The logged error ends with the IOException message that Captura throws.
            Assert.Contains("Erro Busca Comandos, parado antes do shutdown", Saida.Texto.Substring(inicio));
            Assert.True(Espera(() => Saida.Texto.Substring(inicio).Contains("Parando serviços")));
            // The fake never ran, so shutdown was not reached.
            Assert.False(File.Exists(Path.Combine(falso, "chamado")));
        }

        [Fact]
        public void Evento_manual_do_menu_grava_o_evento()
        {
            Preparar();
            // Client 7001 is recreated and its old events cleared, so the count below can only be
            // 1.
            Sql("DELETE FROM clientes WHERE id=7001");
            Sql("INSERT INTO clientes (id, conta, ativo) VALUES (7001, '7001', 1)");
            Sql("DELETE FROM eventos_chegada WHERE conta='7001'");
            // The form runs on its own STA thread, which WinForms needs. A Forms timer created on
            // that same thread finds Form_menu once it is open, fills in its fields and presses
            // its accept button.
            var t = new Thread(() =>
            {
                var relogio = new System.Windows.Forms.Timer() { Interval = 200 };
                relogio.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "Form_menu");
                    if (f == null) return;
                    relogio.Stop();
                    foreach (var c in new[] { "Conta=7001", "Area=01", "Evento=E130", "Validador=003" })
                        f.GetType().GetProperty(c.Split('=')[0]).SetValue(f, c.Split('=')[1]);
                    ((Button)f.AcceptButton).PerformClick();
                };
                relogio.Start();
                // Chama runs on this thread, so the timer's ticks are what complete the form.
                Chama("mnuEventoManual_Click", null, EventArgs.Empty);
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // The thread must finish within 30 seconds, which also means the form was closed.
            Assert.True(t.Join(30000));
            // The event is stored with partition '01' and linha 'Manual'.
            Assert.Equal(1, Valor("SELECT COUNT(*) FROM eventos_chegada WHERE conta='7001' AND evento='E130' AND particao='01' AND linha='Manual'"));
        }

        [Fact]
        public void PararServidor_para_o_timer_e_marca_os_servicos_parados()
        {
            Preparar();
            // The service starts with status 1, so the change to 0 comes from PararServidor.
            Sql("INSERT INTO servicos (id, tipo, ativo, status, porta, tempo_ack, descricao) VALUES (7004, 3, 1, 1, 0, 30, 'Callazo 7004')");
            JanelaSegura();
            Chama("novo_timer");
            Assert.True(Timer().Enabled);
            Chama("PararServidor");
            Assert.False(Timer().Enabled);
            Assert.True((bool)R.GetField("ParandoServidor").GetValue(null));
            Assert.True(Espera(() => Valor("SELECT status FROM servicos WHERE id=7004") == 0));
            // Started again (tray Iniciar, remote command 3) late in a second: the timer still ticks
            // once a second, and after its first tick early in each second, so drift skips none.
            R.GetField("ParandoServidor").SetValue(null, false);
            JanelaSegura();
            while (DateTime.Now.Millisecond < 600) Thread.Sleep(10);
            Chama("novo_timer");
            var batidas = new System.Collections.Generic.List<DateTime>();
            System.Timers.ElapsedEventHandler batida = (s, e) => { lock (batidas) batidas.Add(DateTime.Now); };
            Timer().Elapsed += batida;
            Rastrear("contagem");
            Thread.Sleep(4000);
            Timer().Elapsed -= batida;
            // Rastrear starts ACK at 60, so after four seconds the range 54 to 59 allows between
            // one and six decrements.
            Assert.InRange((int)Campo(Rastreados("contagem").Single(), "ACK"), 54, 59);
            // The first beat is skipped, and every later one must fall in the first half of its
            // second.
            lock (batidas) Assert.All(batidas.Skip(1), b => Assert.InRange(b.Millisecond, 0, 500));
            Encerrar();
        }

        // ---- set-up, as Main leaves the server after the licence check ----

        static void Preparar()
        {
            Encerrar();
            // Only service ids 7000-7999 are cleared, leaving other rows in the table alone.
            Sql("DELETE FROM servicos WHERE id BETWEEN 7000 AND 7999");
            R.GetField("ParandoServidor").SetValue(null, false);
            R.GetField("rootPath").SetValue(null, Out);
            // The one configuracoes row is shared with the other parts' tests: set it until it reads back.
            var configs = R.GetProperty("configs_", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            Assert.True(Espera(() =>
            {
                // A row is inserted only when the table is empty, so the UPDATE always has one to
                // change.
                Sql("INSERT INTO configuracoes (backup) SELECT 0 FROM DUAL WHERE NOT EXISTS (SELECT * FROM configuracoes)");
                Sql("UPDATE configuracoes SET IP_SERVER_GPRS_ETH='127.0.0.1', servicos_tempo_supervisao=20, internet_verificar_conexao=0, servidor_reciclar_processos_tcp=0, servidor_reinicio_automatico_software=0");
                R.GetField("parametros").SetValue(null, configs.GetType().GetMethod("configuracoes").Invoke(configs, null));
                // The loop ends only when the reloaded parameters show this test's IP.
                return (string)Campo(Parametros(), "IP_SERVER_GPRS_ETH") == "127.0.0.1";
            }));
            // While the timer runs in a test it starts only what that test is about.
            var par = Parametros();
            // SetCampo changes the boxed value and SetValue stores it back, which works whether
            // parametros is a class or a struct.
            foreach (string flag in new[] { "supervisao_automatica", "controla_atrasos", "backup", "analise_ocorrencias" })
                SetCampo(ref par, flag, false);
            R.GetField("parametros").SetValue(null, par);
        }

        // Stops the timer (and drops its tick handler) and every tracked program.
        static void Encerrar()
        {
            var timer = Timer();
            timer.Stop();
            // Removing a delegate built again for the same static method detaches the one added by
            // the supervisor, because delegates to the same static method are equal.
            var tick = Delegate.CreateDelegate(typeof(System.Timers.ElapsedEventHandler), R.GetMethod("tick", BindingFlags.NonPublic | BindingFlags.Static));
            timer.Elapsed -= (System.Timers.ElapsedEventHandler)tick;
            // Set before the kills; the restart test shows that programs that exit while it is
            // false are started again.
            R.GetField("ParandoServidor").SetValue(null, true);
            var lista = (IList)R.GetField("Processos").GetValue(null);
            // The list is copied before the loop; kill errors, such as on a process that has
            // already exited, are ignored.
            foreach (object p in lista.Cast<object>().ToArray())
                try { ((Process)Campo(p, "_Processo")).Kill(); } catch (Exception) { }
            Thread.Sleep(300);
            lista.Clear();
            // Clears any pending command so the next test starts with none.
            Sql("UPDATE comandos SET servidor=0");
        }

        // Waits for a second of the minute at which the timer starts no program.
        static void JanelaSegura()
        {
            while (DateTime.Now.Second < 23 || DateTime.Now.Second > 50) Thread.Sleep(200);
        }

        /// <summary>
        /// Finds the static method by name whatever its access. Arguments must match its
        /// parameters, and an exception it throws arrives wrapped in a TargetInvocationException.
        /// </summary>
        static object Chama(string metodo, params object[] args) =>
            R.GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).Invoke(null, args);

        /// <summary>
        /// Leaves a single command row, runs BuscaComandos once, then asserts that the row's
        /// servidor went back to 0 within 10 seconds.
        /// </summary>
        static void Comando(int codigo)
        {
            Sql("DELETE FROM comandos");
            Sql("INSERT INTO comandos (servidor) VALUES (@c)", P("@c", codigo));
            Chama("BuscaComandos");
            Assert.True(Espera(() => Valor("SELECT servidor FROM comandos") == 0));
        }

        static System.Timers.Timer Timer() => (System.Timers.Timer)R.GetField("aTimer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        static object Parametros() => R.GetField("parametros").GetValue(null);
        static object Campo(object o, string nome) => o.GetType().GetField(nome).GetValue(o);
        static void SetCampo(ref object o, string nome, object v) => o.GetType().GetField(nome).SetValue(o, v);

        /// <summary>
        /// The list is copied before filtering, since the supervisor may change it meanwhile.
        /// </summary>
        static object[] Rastreados(string nome) =>
            ((IList)R.GetField("Processos").GetValue(null)).Cast<object>().ToArray().Where(p => (string)Campo(p, "Nome") == nome).ToArray();

        /// <summary>
        /// Adds a real sleep 60 process to Processos as a Processo entry with ACK 60 and empty
        /// arguments, and returns the process so tests can check HasExited.
        /// </summary>
        static Process Rastrear(string nome)
        {
            var processo = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            object p = Activator.CreateInstance(R.Assembly.GetType("RalvaVio.Processo"));
            foreach (var c in new (string, object)[] { ("Nome", nome), ("Argumentos", ""), ("ACK", 60), ("id", processo.Id), ("_Processo", processo) })
                p.GetType().GetField(c.Item1).SetValue(p, c.Item2);
            ((IList)R.GetField("Processos").GetValue(null)).Add(p);
            return processo;
        }

        static bool Espera(Func<bool> condicao, int segundos = 10)
        {
            // The condition is polled every 200 ms, and an exception counts as false. The last
            // check after the deadline lets a late true pass and lets an exception surface.
            for (DateTime fim = DateTime.Now.AddSeconds(segundos); DateTime.Now < fim; Thread.Sleep(200))
                try { if (condicao()) return true; } catch (Exception) { }
            return condicao();
        }

        static int PortaLivre()
        {
            // Port 0 lets the system pick a free port, which is released again so the code under
            // test can bind it.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }

        static bool Conecta(int porta)
        {
            // True only when a TCP connection to the port succeeds.
            try { using (new TcpClient("127.0.0.1", porta)) return true; }
            catch (SocketException) { return false; }
        }

        static MySqlParameter P(string nome, object valor) => new MySqlParameter(nome, valor);

        static void Sql(string sql, params MySqlParameter[] ps)
        {
            // Each call opens its own connection to sysmon_db and closes it at the end of the
            // using block.
            using (var c = new MySqlConnection("server=127.0.0.1;user id=sysmon;password=sysmon;database=sysmon_db"))
            {
                c.Open();
                var cmd = new MySqlCommand(sql, c);
                cmd.Parameters.AddRange(ps);
                cmd.ExecuteNonQuery();
            }
        }

        static long Valor(string sql)
        {
            using (var c = new MySqlConnection("server=127.0.0.1;user id=sysmon;password=sysmon;database=sysmon_db"))
            {
                c.Open();
                // A null result converts to 0, while a DBNull result throws, which Espera treats
                // as false.
                return Convert.ToInt64(new MySqlCommand(sql, c).ExecuteScalar());
            }
        }

        static string AcharOut()
        {
            var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(d.FullName, "out"))) d = d.Parent;
            return Path.Combine(d.FullName, "out");
        }

        // The console as the tests read it; Barrar makes the write of that text throw.
        class Captura : StringWriter
        {
            /// <summary>
            /// Written by the test thread and read by any thread that writes to the console.
            /// </summary>
            public volatile string Barrar, Tentado = "";
            public string Texto { get { lock (this) return ToString(); } }
            public override void Write(char value) { lock (this) base.Write(value); }
            public override void Write(string value)
            {
                // The check comes before the lock and throws instead of writing, so the blocked
                // text never reaches Texto; Tentado keeps it for the assertion.
                if (Barrar != null && value != null && value.Contains(Barrar)) { Tentado = value; throw new IOException("parado antes do shutdown"); }
                lock (this) base.Write(value);
            }
            public override void Write(char[] buffer, int index, int count)
            {
                string s = new string(buffer, index, count);
                // The same check on the char-array path, so the text is blocked whichever Write
                // overload carries it.
                if (Barrar != null && s.Contains(Barrar)) { Tentado = s; throw new IOException("parado antes do shutdown"); }
                lock (this) base.Write(buffer, index, count);
            }
        }
    }
}
