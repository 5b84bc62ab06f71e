/*
 * Runs a console supervisor for a set of helper executables. At start-up it checks that only one
 * copy is running, finds its config file, validates the licence and loads settings. It then starts
 * the receptor and decoder programs listed as active in a MySQL services table, and drives
 * everything else from a one-second timer. Each tick starts scheduled jobs by wall-clock second or
 * time text, polls a commands table for remote orders, and calls Processa_ACK, which counts down
 * every tracked child and kills or restarts the ones that stop writing output. Children live in
 * the shared Processos list: their output refills the countdown, and their exit handler restarts
 * supervisable ones unless PararServidor has set ParandoServidor.
 */
using System;
using System.Windows.Forms;
using System.Timers;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using MySql.Data.MySqlClient;
using Log4Net;

namespace RalvaVio
{
    /// <summary>
    /// Holds all server state in static fields, shared by the tray thread, the timer's thread-pool
    /// ticks and the many tasks they start.
    /// </summary>
    class RalvaVio
    {

        /// <summary>
        /// With MF_BYCOMMAND (0), DeleteMenu reads nPosition as a command id, here SC_CLOSE, and
        /// not as a position in the menu.
        /// </summary>
        private const int MF_BYCOMMAND = 0;
        public const int SC_CLOSE = 0xF060;

        /// <summary>
        /// Main uses these three imports together to take the Close command off the console
        /// window's system menu. After that, the window's close button no longer ends the process,
        /// and the tray items and Ctrl+C are left.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int DeleteMenu(IntPtr hMenu, int nPosition, int wFlags);

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("kernel32.dll", ExactSpelling = true)]
        private static extern IntPtr GetConsoleWindow();

        /// <summary>
        /// The one timer shared by novo_timer, tick and PararServidor. It is created here but only
        /// started by novo_timer, which CarregaServicos_ calls from its finally block.
        /// </summary>
        private static System.Timers.Timer aTimer = new System.Timers.Timer();

        private static Funcoes.Funcoes_comum _Funcoes_;
        private static Funcoes.Funcoes_Eventos _Funcoes_Eventos_;
        /// <summary>
        /// Base folder for every child executable and their working directory. TestaArquivoConfig
        /// may replace it with a folder under Program Files before any process is started.
        /// </summary>
        public static String rootPath = System.Environment.CurrentDirectory;
        
        private static Funcoes.Configuracoes _configs_;
        private static Licenca _licenca_;

        /// <summary>
        /// Read from the executing assembly's version on each get; Abertura prints it in the
        /// banner.
        /// </summary>
        private static String AppVersion
        {
            get
            {
                AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
                return assemblyName.Version.ToString();
            }
        }

        /// <summary>
        /// Settings loaded in Main and reloaded by remote command 10. Receptor start-up, the ping,
        /// tick and the ACK code all read it, so it must be set before CarregaServicos runs.
        /// </summary>
        public static Funcoes.Configuracoes.parametros_ parametros;
        /// <summary>
        /// Every child started through executa_processo or executa_processo_decodificadora, matched
        /// to OS processes by id. Adds and removes lock the list; Processa_ACK and ProcessosPorNome
        /// walk a ToArray copy, while the output and exit handlers search it directly.
        /// </summary>
        public static List<Processo> Processos = new List<Processo>();

        /// <summary>
        /// Built on the tray thread in Main. notificationIcon is disposed by the exit and restart
        /// paths before Application.Exit.
        /// </summary>
        public static ContextMenu menu;
        public static MenuItem mnuExit;
        public static MenuItem mnuReiniciar;
        public static MenuItem mnuIniciar;
        public static MenuItem mnuParar;
        public static MenuItem mnuEventoManual;
        public static NotifyIcon notificationIcon;

        /// <summary>
        /// PararServidor sets this before it kills anything, so proc_Exited skips the restart of
        /// supervisable children. Only the tray Start item and remote command 3 clear it again.
        /// </summary>
        public static Boolean ParandoServidor = false;
        /// <summary>
        /// Tick count for the TCP recycling block in tick. It grows by one per tick while recycling
        /// is on and drops back at the end of each cycle.
        /// </summary>
        public static Int64 ContadorReciclarServidores = 0;
        /// <summary>
        /// Moment the class was initialised; tick subtracts it from now to decide the automatic
        /// software restart.
        /// </summary>
        public static DateTime start_servidor = DateTime.Now;

        /// <summary>
        /// Runs before Main. Assigning through the property setters, and not the fields, wires the
        /// Erro_ and Log_ events of both helper objects to the console handlers at the end of the
        /// class.
        /// </summary>
        static RalvaVio()
        {
            Funcoes_ = new Funcoes.Funcoes_comum();
            Funcoes_Eventos_ = new Funcoes.Funcoes_Eventos();

            configs_ = new Funcoes.Configuracoes();
            Licenca_ = new Licenca();

            LogHelper.Setup("server");
        }

        /// <summary>
        /// Synchronized on a static accessor locks on the type. As a result, the gets and sets of
        /// all four properties here are serialised against each other.
        /// </summary>
        public static Funcoes.Funcoes_comum Funcoes_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Funcoes_;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Detaching from the old instance before attaching to the new one means a replaced
                // object stops writing to the console, and the handlers are never added twice.
                // Null on either side is allowed.
                if (_Funcoes_ != null)
                {
                    _Funcoes_.Erro_ -= Funcoes__Erro_;
                    _Funcoes_.Log_ -= Funcoes__Log_;
                }
                _Funcoes_ = value;
                if (_Funcoes_ != null)
                {
                    _Funcoes_.Erro_ += Funcoes__Erro_;
                    _Funcoes_.Log_ += Funcoes__Log_;
                }
            }
        }
        /// <summary>
        /// Same detach-then-attach pattern as Funcoes_, for the events object that ExecutaPing and
        /// the manual-event menu item use to record events.
        /// </summary>
        public static Funcoes.Funcoes_Eventos Funcoes_Eventos_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Funcoes_Eventos_;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_Funcoes_Eventos_ != null)
                {
                    _Funcoes_Eventos_.Erro_ -= Funcoes_Eventos__Erro_;
                    _Funcoes_Eventos_.Log_ -= Funcoes_Eventos__Log_;
                }
                _Funcoes_Eventos_ = value;
                if (_Funcoes_Eventos_ != null)
                {
                    _Funcoes_Eventos_.Erro_ += Funcoes_Eventos__Erro_;
                    _Funcoes_Eventos_.Log_ += Funcoes_Eventos__Log_;
                }
            }
        }
        /// <summary>
        /// Plain synchronised holder; the loaded settings themselves live in parametros, not here.
        /// </summary>
        public static Funcoes.Configuracoes configs_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _configs_;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _configs_ = value;
            }
        }
        public static Licenca Licenca_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _licenca_;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _licenca_ = value;
            }
        }
        
        /// <summary>
        /// Start-up sequence, where order matters. TestaArquivoConfig fixes rootPath, then the
        /// licence is checked, then parametros is loaded, because the internet test and
        /// CarregaServicos both read it. The tray thread starts only after all of this succeeds. It
        /// is a foreground thread, so after Main returns the process stays alive on its message
        /// loop while the timer keeps ticking.
        /// </summary>
        static void Main(string[] args)
        {
            // Exits quietly when more than one process carries this assembly's name. The current
            // process is counted too, so it goes on only when it is the sole one.
            Assembly a = Assembly.GetAssembly(typeof(RalvaVio));
            if (System.Diagnostics.Process.GetProcessesByName(a.GetName().Name ).Length > 1)
            {
                System.Environment.Exit(0);
            }

            DeleteMenu(GetSystemMenu(GetConsoleWindow(), false), SC_CLOSE, MF_BYCOMMAND);

            // Tray UI thread. NotifyIcon needs a thread with a message loop, so the menu and icon
            // are built here, and Application.Run() without a form keeps this thread pumping
            // messages until Application.Exit.
            Thread objThread = new Thread(delegate ()
            {
                // Each item is inserted at index 0, so the menu shows them in reverse order of
                // creation: Evento Manual, Parar, Iniciar, Reiniciar, Sair.
                menu = new ContextMenu();
                mnuExit = new MenuItem("Sair");
                menu.MenuItems.Add(0, mnuExit);
                mnuReiniciar = new MenuItem("Reiniciar");
                menu.MenuItems.Add(0, mnuReiniciar);
                mnuIniciar = new MenuItem("Iniciar");
                menu.MenuItems.Add(0, mnuIniciar);
                mnuParar = new MenuItem("Parar");
                menu.MenuItems.Add(0, mnuParar);
                mnuEventoManual = new MenuItem("Evento Manual");
                menu.MenuItems.Add(0, mnuEventoManual);

                notificationIcon = new NotifyIcon()
                {
                    Icon = Properties.Resources.tortaren_servidor_128,
                    ContextMenu = menu,
                    Text = "Servidor do TORTAREN"
                };

                mnuExit.Click += new System.EventHandler(mnuExit_Click);
                mnuReiniciar.Click += new System.EventHandler(mnuReiniciar_Click);
                mnuIniciar.Click += new System.EventHandler(mnuIniciar_Click);
                mnuParar.Click += new System.EventHandler(mnuParar_Click);
                mnuEventoManual.Click += new System.EventHandler(mnuEventoManual_Click);

                notificationIcon.Visible = true;

                System.Windows.Forms.Application.Run();
            });

            try
            {
                // With 110 columns, SaidaColuna puts its status text at column 80 (110 − 30); the
                // buffer keeps 300 lines.
                Console.SetWindowSize(110, 35);
                Console.SetBufferSize(110, 300);

                String aplicacao = Path.GetFileNameWithoutExtension(a.FullName);
                // Abertura overwrites this title with the assembly name straight away. Every later
                // log line uses Console.Title as its prefix.
                Console.Title = "TORTAREN";

                Abertura(a);

                // When no config file is found, the program waits for a key and exits without
                // starting the tray thread or the timer.
                if (TestaArquivoConfig())
                {
                    // May end the process itself. Returning means the licence was accepted or was
                    // not due for a check.
                    ValidaLicenca();

                    SaidaLinha("Carregando Configurações do Servidor:");
                    parametros = configs_.configuracoes();
                    SaidaColuna("OK", ConsoleColor.Green);                    
                    SaidaLinha("Removendo Comandos antigos:");
                    // Clears commands left in the commands table from before this start, so
                    // BuscaComandos does not act on them. The task is not awaited, so OK is
                    // printed before the update finishes.
                    Task tarefa_4 = new Task(() => { RedefineComandoRemoto(); });
                    tarefa_4.Start();
                    SaidaColuna("OK", ConsoleColor.Green);

                    TestaConexaoInternt();

                    // Blocks until every active service row has been handled, then the timer is
                    // running.
                    CarregaServicos();
                }
                else
                {
                    Console.WriteLine("Pressione qualquer tecla para sair...");
                    Console.ReadKey(true);
                    Environment.Exit(0);
                }

                // Reached only when the whole try block succeeded. An exception above leaves the
                // tray unstarted, and Main ends after a key press.
                objThread.Start();

                Console.WriteLine();
                Console.WriteLine( "Servidor iniciado, Pressione Ctrl C para parar [Abortar]." );
                Console.WriteLine();
                Console.WriteLine( DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> ");
            }
            catch (Exception e)
            {
                Console.WriteLine(Console.Title + "> Não foi possivel iniciar o servidor - erro: " + e.Message);
                Console.WriteLine("Pressione qualquer tecla para sair...");
                Console.ReadKey(true);
            }
        }
        /// <summary>
        /// Runs on the tray thread. It stops the services and waits for a key in the console, then
        /// disposes the icon so it leaves the tray before the message loop and the process end.
        /// </summary>
        private static void mnuExit_Click(Object sender, EventArgs e)
        {
            PararServidor();
            
            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\>" );
            Console.WriteLine("Pressione qualquer tecla para sair...");
            // ReadKey blocks the tray thread, so the tray menu does not respond until a key is
            // pressed in the console.
            Console.ReadKey(true);

            notificationIcon.Dispose();

            Application.Exit();

            Environment.Exit(0);
        }
        /// <summary>
        /// Stops the services and launches reboot_server.exe from the current directory, not
        /// rootPath, then ends this process. Bringing the server back is left to that program.
        /// </summary>
        private static void mnuReiniciar_Click(Object sender, EventArgs e)
        {
            PararServidor();

            System.Diagnostics.Process.Start( Environment.CurrentDirectory + "\\reboot_server.exe");
            notificationIcon.Dispose();
            Application.Exit();
            Environment.Exit(0);
        }
        /// <summary>
        /// Clears the stop flag before CarregaServicos, so children that exit afterwards are
        /// restarted again. CarregaServicos blocks the tray thread until the service rows are
        /// handled, and its finally block restarts the timer.
        /// </summary>
        private static void mnuIniciar_Click(Object sender, EventArgs e)
        {
            ParandoServidor = false;
            CarregaServicos();
        }
        private static void mnuParar_Click(Object sender, EventArgs e)
        {
            PararServidor();
        }
        /// <summary>
        /// Modal form on the tray thread. Only an OK result records an event, passing the form's
        /// Conta, Evento, Area and Validador to add_evento as conta, evento, particao and zona, in
        /// that order; the form is disposed on both paths.
        /// </summary>
        private static void mnuEventoManual_Click(Object sender, EventArgs e)
        {
            Form_menu menu = new Form_menu();
            menu.ShowDialog();

            if (menu.DialogResult == DialogResult.OK)
            {
                String conta = menu.Conta;
                String particao = menu.Area;
                String evento = menu.Evento;
                String zona = menu.Validador;

                Funcoes_Eventos_.add_evento(new Guid(), null, conta, evento, particao, zona, "0", "Manual", "0");
                menu.Dispose();
            }
            else
            {
                menu.Dispose();
            }
        }

        /// <summary>
        /// Checks the licence only when testa_periodo returns 1; any other value skips the check
        /// entirely. Of the status strings from valida_licenca, only "1" and "2" let start-up go
        /// on; "0", "3", "4" and anything else wait for a key and end the process.
        /// </summary>
        private static void ValidaLicenca()
        {
            if (Licenca_.testa_periodo() == 1)
            {
                SaidaLinha("Validando licença, aguarde!");
                String status_licenca = Licenca_.valida_licenca();
                if (status_licenca == "0")
                {
                    SaidaColuna("FALHA", ConsoleColor.Red);
                    Console.WriteLine("Pressione qualquer tecla para sair...");
                    Console.ReadKey(true);
                    Environment.Exit(0);
                }
                else if (status_licenca == "1")
                {
                    SaidaColuna("OK", ConsoleColor.Green);
                }
                else if (status_licenca == "2")
                {
                    SaidaColuna("FREE KEY LIC", ConsoleColor.Magenta);
                }
                else if (status_licenca == "3")
                {
                    SaidaColuna("INVALID KEY", ConsoleColor.DarkYellow);
                    Console.WriteLine("Pressione qualquer tecla para sair...");
                    Console.ReadKey(true);
                    Environment.Exit(0);
                }
                else if (status_licenca == "4")
                {
                    SaidaColuna("BAD INSTALL ID", ConsoleColor.DarkYellow);
                    Console.WriteLine("Pressione qualquer tecla para sair...");
                    Console.ReadKey(true);
                    Environment.Exit(0);
                }
                else
                {
                    SaidaColuna("UNKNOWN ERROR", ConsoleColor.DarkYellow);
                    Console.WriteLine("Pressione qualquer tecla para sair...");
                    Console.ReadKey(true);
                    Environment.Exit(0);
                }
            }
        }
        private static void TestaConexaoInternt()
        {
            String  _internet_url_destino =  parametros.internet_url_destino;
            _internet_url_destino = _internet_url_destino.Replace("http://", "");
            _internet_url_destino = _internet_url_destino.Replace("https://", "");
            _internet_url_destino = _internet_url_destino.Replace("/", "");

            Ping pingSender = new Ping();
            SaidaLinha("Testando Conexão Internet:");
            try
            {
                // Timeout is 3000 ms. A host name that can't be resolved makes Send throw, so it
                // shows as ERRO and not as OFF LINE.
                if (pingSender.Send(_internet_url_destino, 3000).Status == IPStatus.Success)
                {
                    SaidaColuna("ON-LINE", ConsoleColor.Green);
                }
                else
                {
                    SaidaColuna("OFF LINE", ConsoleColor.Red);
                }
            }
            catch (Exception ex)
            {
                SaidaColuna("ERRO", ConsoleColor.Red);
                LogErro("Erro Ping, " + ex.Message);
                LogHelper.WriteLog(typeof(RalvaVio), ex);
            }
        }

        /// <summary>
        /// Runs the loader on a background thread and Joins it, so callers wait for it as for a
        /// direct call.
        /// </summary>
        private static void CarregaServicos()
        {
            Thread thread_carrega_servicos = new Thread(CarregaServicos_);
            thread_carrega_servicos.IsBackground = true;
            thread_carrega_servicos.Start();
            thread_carrega_servicos.Join();
        }
        /// <summary>
        /// Reads every active row of servicos and launches the program for its tipo: 1 TCP_PPA, 2
        /// TCP_JFL, 3 TCP_Callazo, 4 TCP_KEYID, 5 TCP_Viaweb, 6 VideoDeviceGateway, 12 the PortCOMM
        /// decoders. Tipo 0 and unlisted values start nothing. Each launched row then has its
        /// status set to 1 on a separate task. On every path, finally closes the connection and
        /// starts the timer.
        /// </summary>
        private static void CarregaServicos_()
        {
            Conecta_dados conn = new Conecta_dados();
            try
            {
                String SQL = "select servicos.id, servicos.tipo, servicos.ativo, servicos.data, servicos.descricao, Status_descricao.descricao_status as status, servicos.log, servicos.porta, servicos.tempo_ack from servicos ";
                SQL += " LEFT JOIN Status_descricao on servicos.status = Status_descricao.id where Ativo=1;";

                using (MySqlDataReader dr = conn.ExecuteDR(SQL))
                {
                    while (dr.Read())
                    {
                        // Declared inside the loop, so each status task captures its own row's id
                        // and not the last one read.
                        Int32 id_servico = (int)dr["id"];

                        // The id, tipo, porta and tempo_ack columns are unboxed with (int), so
                        // they must come back as 32-bit integers. Any other type throws, which
                        // ends the loop and leaves the remaining rows unloaded.
                        if ((int)dr["tipo"] == 0)
                        {
                        }
                        //Receptor PPA
                        else if ((int)dr["tipo"] == 1)
                        {
                            Log((String)dr["descricao"] + " - " + dr["status"].ToString());
                            String ip = parametros.IP_SERVER_GPRS_ETH;

                            // executa_Receptor does nothing when a process with this name already
                            // runs, yet the status task below still marks the row as 1. tempo_ack
                            // becomes the child's starting ACK countdown.
                            executa_Receptor("TCP_PPA", ip, (int)dr["porta"], (int)dr["tempo_ack"]);

                            Task tarefa_1 = new Task(() =>
                            {
                                StatusServico(id_servico, 1);
                            });
                            tarefa_1.Start();
                        }
                        // Receptor Jofel
                        if ((int)dr["tipo"] == 2)
                        {
                            Log((String)dr["descricao"] + " - " + dr["status"].ToString());
                            String ip = parametros.IP_SERVER_GPRS_ETH;

                            executa_Receptor("TCP_JFL", ip, (int)dr["porta"], (int)dr["tempo_ack"]);

                            Task tarefa_2 = new Task(() =>
                            {
                                StatusServico(id_servico, 1);
                            });
                            tarefa_2.Start();
                        }
                        //Receptor Callazo
                        if ((int)dr["tipo"] == 3)
                        {
                            Log((String)dr["descricao"] + " - " + dr["status"].ToString());
                            String ip = parametros.IP_SERVER_GPRS_ETH;

                            executa_Receptor("TCP_Callazo", ip, (int)dr["porta"], (int)dr["tempo_ack"]);

                            Task tarefa_3 = new Task(() =>
                            {
                                StatusServico(id_servico, 1);
                            });
                            tarefa_3.Start();
                        }
                        // Receptor ISECNet
                        if ((int)dr["tipo"] == 4)
                        {
                            Log((String)dr["descricao"] + " - " + dr["status"].ToString());
                            String ip = parametros.IP_SERVER_GPRS_ETH;

                            executa_Receptor("TCP_KEYID", ip, (int)dr["porta"], (int)dr["tempo_ack"]);

                            Task tarefa_5 = new Task(() =>
                            {
                                StatusServico(id_servico, 1);
                            });
                            tarefa_5.Start();
                        }
                        // Receptor ViaWeb
                        if ((int)dr["tipo"] == 5)
                        {
                            Log((String)dr["descricao"] + " - " + dr["status"].ToString());
                            String ip = parametros.IP_SERVER_GPRS_ETH;

                            executa_Receptor("TCP_Viaweb", ip, (int)dr["porta"], (int)dr["tempo_ack"]);

                            Task tarefa_6 = new Task(() =>
                            {
                                StatusServico(id_servico, 1);
                            });
                            tarefa_6.Start();
                        }
                        // Receptor Video Device Gateway
                        if ((int)dr["tipo"] == 6)
                        {
                            Log((String)dr["descricao"] + " - " + dr["status"].ToString());
                            String ip = parametros.IP_SERVER_GPRS_ETH;
                            // This tipo always gets port 0, still in the same "-I <port> <ip>"
                            // argument layout as the others.
                            executa_Receptor("VideoDeviceGateway", ip, 0, (int)dr["tempo_ack"]);

                            Task tarefa_7 = new Task(() =>
                            {
                                StatusServico(id_servico, 1);
                            });
                            tarefa_7.Start();
                        }
                        // Decodificadoras PortCOMM
                        if ((int)dr["tipo"] == 12)
                        {
                            Log((String)dr["descricao"] + " - " + dr["status"].ToString());

                            // The decoders come from their own table and start on a task, so this
                            // reader loop does not wait for them.
                            Task tarefa_message = new Task(() =>
                            {
                                CarregaDecodificadoras();
                            });
                            tarefa_message.Start();

                            Task tarefa_1 = new Task(() =>
                            {
                                StatusServico(id_servico, 1);
                            });
                            tarefa_1.Start();

                        }
                    }
                    dr.Close();
                    dr.Dispose();
                }
                return;
            }
            catch (Exception e)
            {
                LogErro("Carrega Serviços, " + e.Message);
                LogHelper.WriteLog(typeof(RalvaVio), e);
                return;
            }
            finally
            {
                // Runs after both return paths, so the timer starts even when loading failed.
                // novo_timer keeps a single tick handler if the timer was already running.
                conn.CloseConnection();
                novo_timer();
            }
        }
        /// <summary>
        /// Writes one service row's status. Errors are printed and not rethrown, so the calling
        /// tasks never see them.
        /// </summary>
        private static void StatusServico(Int32 ID, Int32 status)
        {
            Conecta_dados conn = new Conecta_dados();
            try
            {
                String SQL = "update servicos set status='" + status + "' where (id='" + ID + "');";
                conn.ExecuteDR(SQL);
            }
            catch (Exception erro)
            {
                Console.WriteLine(Console.Title + "> Erro - Status Servico: " + erro.Message + Environment.NewLine);
            }
            finally
            {
                conn.CloseConnection();
            }
        }

        /// <summary>
        /// Sets status to 0 on every service row; PararServidor calls it on a task as its last
        /// step.
        /// </summary>
        private static void RedefineStatusServicos()
        {
            Conecta_dados conn = new Conecta_dados();
            try
            {
                String SQL = "update servicos set status=0;";
                conn.ExecuteDR(SQL);
            }
            catch (Exception erro)
            {
                Console.WriteLine(Console.Title + "> Erro - Redefine Status Servico: " + erro.Message + Environment.NewLine);
            }
            finally
            {
                conn.CloseConnection();
            }
        }
        /// <summary>
        /// Start-or-kill for the scheduled jobs. If a process with this name exists, every instance
        /// is killed and nothing is started; otherwise the job starts on a task. A job still
        /// running when its slot comes round again is therefore killed, and started fresh one slot
        /// later. E.g. teste_periodico is called at second 3 of every minute, so an instance still
        /// alive a minute later is ended.
        /// </summary>
        private static void executa(String nomeProcesso, Int32 ACK)
        {
            try
            {
                Log("Carregando " + nomeProcesso);
                System.Diagnostics.Process[] runningInstance = ProcessosPorNome(nomeProcesso);
                if (runningInstance.Length > 0)
                {
                    // Both branches kill the process; Responding only changes the message.
                    if (runningInstance[0].Responding)
                    {
                        Log(nomeProcesso + " - respondendo, aguardando finalizar!");
                        FechaProcesso(nomeProcesso);
                    }
                    else
                    {
                        Log(nomeProcesso + " - travado, tentando fechar e reinicar processo!");
                        FechaProcesso(nomeProcesso);
                    }
                }
                else
                {
                    // executa_processo blocks until the child exits, hence the task. The job is
                    // tracked as non-supervisable, with the given ACK.
                    Task tarefa_1 = new Task(() =>
                    {
                        executa_processo(nomeProcesso, String.Empty, String.Empty, false, ACK);
                    });
                    tarefa_1.Start();
                }
            }
            catch (Exception e)
            {
                LogErro("Executa, " + e.Message);
                LogHelper.WriteLog(typeof(RalvaVio), e);
            }
        }
        /// <summary>
        /// Starts a receptor only when none with this name is running. It uses the arguments "-I
        /// &lt;port&gt; &lt;ip&gt;" with supervision on, so proc_Exited restarts it after any exit
        /// while the server is not stopping.
        /// </summary>
        private static void executa_Receptor(String executavel, String IPServer, Int32 Porta, Int32 ACK)
        {
            try
            {
                System.Diagnostics.Process[] runningInstance = ProcessosPorNome(executavel);
                if (runningInstance.Length < 1)
                {
                    Task tarefa_1 = new Task(() =>
                    {
                        executa_processo(executavel, "-I", Porta + " " + IPServer, true, ACK);
                    });
                    tarefa_1.Start();
                }
            }
            catch (Exception e)
            {
                LogErro("Executa Receptor, " + e.Message);
                LogHelper.WriteLog(typeof(RalvaVio), e);
            }
        }
        /// <summary>
        /// Runs BackupDataBase.exe from rootPath, with the directory as its whole argument string,
        /// and blocks until it exits; that is why tick and command 15 call it on a task. It is not
        /// added to Processos, so neither the ACK countdown nor a restart applies.
        /// </summary>
        private static void executa_backup(String diretorio)
        {
            Process processo = new Process();
            // Set up the process with the ProcessStartInfo class.
            processo.StartInfo = new ProcessStartInfo()
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
                Arguments = diretorio,
                WorkingDirectory = rootPath,
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = Path.Combine(rootPath, "BackupDataBase.exe"),
            };
            processo.EnableRaisingEvents = true;
            processo.ErrorDataReceived += new DataReceivedEventHandler(proc_ErrorDataReceived);
            processo.OutputDataReceived += new DataReceivedEventHandler(proc_OutputDataReceived);
            processo.Exited += new EventHandler(proc_Exited);
            processo.Start();
            processo.BeginOutputReadLine();
            processo.BeginErrorReadLine();
            processo.WaitForExit();
        }
        /// <summary>
        /// Launches rootPath\executavel.exe, records it in Processos and blocks until it exits, so
        /// callers run it on a task. Arguments are parametro, argumento and a trailing "false".
        /// E.g. a receptor on port 5000 gets "-I 5000 &lt;ip&gt; false", and a scheduled job with
        /// both strings empty gets two spaces before "false".
        /// </summary>
        private static void executa_processo(String executavel, String parametro, String argumento, Boolean supervisao, Int32 ACK)
        {
            try
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + executavel + " " + parametro + " " + argumento);
                Console.ResetColor();
                Process processo = new Process();
                // Set up the process with the ProcessStartInfo class.
                processo.StartInfo = new ProcessStartInfo()
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    Arguments = parametro + " " + argumento + " false",
                    WorkingDirectory = rootPath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    // Path.Combine: under Mono a backslash in this path makes the started program look for
                    // its DLLs in the folder above rootPath.
                    FileName = Path.Combine(rootPath, executavel + ".exe")
                };

                // The record keeps what RestartProcesso needs to start the same program again:
                // name, argumento without parametro, and the supervision flag. ACK is the starting
                // countdown that Processa_ACK lowers once per tick.
                Processo p = new Processo();
                p.Nome = executavel;
                p.Argumentos = argumento;
                p.ACK = ACK;
                p.Supervisionvel = supervisao;
                p.Decodificadora = false;

                // A second Process object with the same StartInfo does the actual run; the first
                // one only carries the settings.
                p._Processo = new Process();
                p._Processo.EnableRaisingEvents = true;
                p._Processo.StartInfo = processo.StartInfo;
                p._Processo.ErrorDataReceived += new DataReceivedEventHandler(proc_ErrorDataReceived);
                p._Processo.OutputDataReceived += new DataReceivedEventHandler(proc_OutputDataReceived);
                p._Processo.Exited += new EventHandler(proc_Exited);
                // The OS id is known only after Start. It is the key the output, exit and ACK code
                // use to find this entry.
                p._Processo.Start();
                p.id = p._Processo.Id;
                p._Processo.BeginOutputReadLine();
                p._Processo.BeginErrorReadLine();

                // Handlers that fire before this line find no entry for this id.
                lock (Processos) Processos.Add(p);
                // Blocks this task for the child's whole lifetime.
                p._Processo.WaitForExit();
            }
            catch (Exception e)
            {
                LogErro("Executa Processo, " + e.Message);
                LogHelper.WriteLog(typeof(RalvaVio), e);
            }
        }
        private static void executa_processo_old(String executavel, String argumento)
        {
            try
            {
                Process processo = new Process();
                // Set up the process with the ProcessStartInfo class.
                processo.StartInfo = new ProcessStartInfo()
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    Arguments = argumento,
                    WorkingDirectory = rootPath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = rootPath + "\\" + executavel
                };
                processo.EnableRaisingEvents = true;
                processo.ErrorDataReceived += new DataReceivedEventHandler(proc_ErrorDataReceived);
                processo.OutputDataReceived += new DataReceivedEventHandler(proc_OutputDataReceived);
                processo.Exited += new EventHandler(proc_Exited);
                processo.Start();
                processo.BeginOutputReadLine();
                processo.BeginErrorReadLine();
                processo.WaitForExit();
            }
            catch (Exception e)
            {
                LogErro("Executa Processo, " + e.Message);
                LogHelper.WriteLog(typeof(RalvaVio), e);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when any launched child ends. While the server is not
        /// stopping, it looks the child up by id. A supervisable entry is restarted on a task,
        /// through RestartProcesso and its 5-second wait, and the entry leaves Processos either
        /// way. Children not in the list, such as the backup, only get the waiting message.
        /// </summary>
        private static void proc_Exited(object sender, EventArgs e)
        {
            try
            {
                if (!ParandoServidor)
                {
                    Process p = (Process)sender;
                    Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + Path.GetFileNameWithoutExtension(p.StartInfo.FileName) + ", aguardando!");
                    if (Processos.Exists(x => x.id == p.Id))
                    {
                        Processo _p = Processos.Find(x => x.id == p.Id);
                        if (_p.Supervisionvel)
                        {
                            Task tarefa_exit = new Task(() =>
                            {
                                RestartProcesso(_p);
                            });
                            tarefa_exit.Start();

                        }
                        // Removed even when a restart is queued; the restarted child gets a new
                        // entry from executa_processo.
                        lock (Processos) Processos.Remove(_p);
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + _p.Nome + ", removido do spool de processos!");
                        Console.ResetColor();
                    }
                }
            }
            catch (Exception erro)
            {
                LogErro("Erro ProcessExited, " + erro.Message);
                LogHelper.WriteLog(typeof(RalvaVio), erro);
            }
        }
        /// <summary>
        /// Prints each non-empty stderr line in red. Null Data marks the end of the stream and is
        /// skipped.
        /// </summary>
        private static void proc_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Data))
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> Processo ErrorDataReceived, saida: " + e.Data.ToString());
                    Console.ResetColor();
                }
            }
            catch (Exception ex)
            {
                LogErro("Erro ErrorDataReceived, " + ex.Message);
                LogHelper.WriteLog(typeof(RalvaVio), ex);
            }
        }
        /// <summary>
        /// Stdout doubles as a heartbeat. Any call for a tracked, supervisable child, even with
        /// empty or null Data, turns Supervisao on and refills ACK to servicos_tempo_supervisao.
        /// E.g. with that setting at 120, the child must write something at least every 120 ticks,
        /// about two minutes, or Processa_ACK treats it as not responding. Exceptions here are
        /// swallowed.
        /// </summary>
        private static void proc_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Data))
                {
                    Log(e.Data.ToString());
                }

                Process p = (Process)sender;
                // A program without a window counts as responding, as Windows answers for it (Mono
                // answers false for every process).
                if (p.Responding || p.MainWindowHandle == IntPtr.Zero)
                    if (Processos.Exists(x => x.id == p.Id))
                    {
                        Processo processo = Processos.Find(x => x.id == p.Id);
                        if (processo.Supervisionvel)
                        {
                            processo.Supervisao = true;
                            processo.ACK = parametros.servicos_tempo_supervisao;
                        }
                    }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Sets ParandoServidor before any kill, so proc_Exited does not restart the children it
        /// ends. It then waits 1.5 s, redraws the banner and stops the timer; ticks already running
        /// still finish. Next it kills PortCOMM and the six receptors by name, and resets all
        /// service statuses on a task. Scheduled jobs and the entries in Processos are left as they
        /// are.
        /// </summary>
        private static void PararServidor()
        {
            try
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> Parando serviços...................");
                Console.ResetColor();
                ParandoServidor = true;
                Thread.Sleep(1500);

                Console.Clear();
                Abertura(Assembly.GetAssembly(typeof(RalvaVio)));

                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> Fechando Servidor...................");
                Console.ResetColor();

                SaidaLinha("Parando Spool de Processos...");
                aTimer.Stop();
                SaidaColuna("PARADO", ConsoleColor.Red);

                SaidaLinha("Interronpendo arvore de processos...");
                aTimer.Stop();
                SaidaColuna("PARADO", ConsoleColor.Red);

                SaidaLinha("Parando comunicação Serial...");
                FechaPortComm();
                SaidaColuna("FECHADO", ConsoleColor.Red);

                SaidaLinha("Parando TCP Server JFL...");
                FechaProcesso("TCP_JFL");
                SaidaColuna("FECHADO", ConsoleColor.Red);

                SaidaLinha("Parando TCP Server PPA...");
                FechaProcesso("TCP_PPA");
                SaidaColuna("FECHADO", ConsoleColor.Red);

                SaidaLinha("Parando TCP Server Callazo...");
                FechaProcesso("TCP_Callazo");
                SaidaColuna("FECHADO", ConsoleColor.Red);

                SaidaLinha("Parando TCP Server KEYID...");
                FechaProcesso("TCP_KEYID");
                SaidaColuna("FECHADO", ConsoleColor.Red);

                SaidaLinha("Parando ViaWeb...");
                FechaProcesso("TCP_Viaweb");
                SaidaColuna("FECHADO", ConsoleColor.Red);

                SaidaLinha("Parando Video Device Gateway...");
                FechaProcesso("VideoDeviceGateway");
                SaidaColuna("FECHADO", ConsoleColor.Red);

                SaidaLinha("Redefindo Serviços...");
                Task tarefa_parar_servidor = new Task(() =>
                {
                    RedefineStatusServicos();
                });
                tarefa_parar_servidor.Start();
                SaidaColuna("PRONTO", ConsoleColor.DarkYellow);
            }
            catch (Exception erro)
            {
                LogErro("Erro Para Servidor, " + erro.Message);
                LogHelper.WriteLog(typeof(RalvaVio), erro);
            }
        }
        /// <summary>
        /// Starts one PortCOMM per active row of decodificadoras, passing the row id as "-I
        /// &lt;id&gt;". The launcher returns without waiting for the child, so all rows are started
        /// within this loop.
        /// </summary>
        private static void CarregaDecodificadoras()
        {
            Conecta_dados conn = new Conecta_dados();
            try
            {
                String SQL = "Select * from decodificadoras where (ativo=1);";
                using (MySqlDataReader dr = conn.ExecuteDR(SQL))
                {
                    while (dr.Read())
                    {
                        Log("Carregando, " + (String)dr["descricao"]);
                        executa_processo_decodificadora("PortCOMM", "-I", (int)dr["id"], true);
                    }
                    dr.Close();
                    dr.Dispose();
                }
                return;
            }
            catch (Exception e)
            {
                LogErro("Erro Carrega Decodificadoras, " + e.Message);
                LogHelper.WriteLog(typeof(RalvaVio), e);
                return;
            }
            finally
            {
                conn.CloseConnection();
            }
        }
        private static void executa_processo_decodificadora(String executavel, String parametro, Int32 argumento, Boolean supervisao)
        {
            try
            {
                Process processo = new Process();                
                processo.StartInfo = new ProcessStartInfo()
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true,
                    Arguments = parametro + " " + argumento.ToString(),
                    WorkingDirectory = rootPath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = Path.Combine(rootPath, executavel + ".exe")
                };

                Processo p = new Processo();
                p.Nome = executavel;
                p.Argumentos = argumento.ToString();
                // Fixed 60-tick starting countdown, independent of the service row's tempo_ack.
                p.ACK = 60;
                p.Supervisionvel = supervisao;
                // Left false, so a restart after an exit or a timeout goes through
                // RestartProcesso's "-R" branch, with the decoder id as argument.
                p.Decodificadora = false;

                p._Processo = new Process();
                p._Processo.EnableRaisingEvents = true;
                p._Processo.StartInfo = processo.StartInfo;
                p._Processo.ErrorDataReceived += new DataReceivedEventHandler(proc_ErrorDataReceived);
                p._Processo.OutputDataReceived += new DataReceivedEventHandler(proc_OutputDataReceived);
                p._Processo.Exited += new EventHandler(proc_Exited);
                p._Processo.Start();
                p.id = p._Processo.Id;
                p._Processo.BeginOutputReadLine();
                p._Processo.BeginErrorReadLine();

                lock (Processos) Processos.Add(p);
            }
            catch (Exception e)
            {
                LogErro("Executa Processo, " + e.Message);
                LogHelper.WriteLog(typeof(RalvaVio), e);
            }
        }
        private static void ExecutaDecodificadora(String argumento)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo( "PortCOMM.exe", argumento);
            startInfo.WindowStyle = ProcessWindowStyle.Minimized;

            Processo p = new Processo();
            p.Nome = "PortCOMM";
            p.Argumentos = argumento;
            p.ACK = 60;
            p.Supervisao = true;
            p._Processo = new Process();
            p.Decodificadora = true;
            p._Processo.StartInfo = startInfo;
            p._Processo.Start();
            p.id = p._Processo.Id;
            lock (Processos) Processos.Add(p);
        }

        /// <summary>
        /// Kills every process ProcessosPorNome returns for the name, tracked or not. Each kill of
        /// a tracked child then raises proc_Exited.
        /// </summary>
        private static void FechaProcesso(String processo)
        {
            System.Diagnostics.Process[] runningInstance = ProcessosPorNome(processo);
            foreach (System.Diagnostics.Process myApp in runningInstance)
            {
                myApp.Kill();
            }
        }
        /// <summary>
        /// GetProcessesByName plus the programs this server started and still runs under that name:
        /// Mono names every Mono program "mono-sgen", so by name alone it finds none of them there.
        /// </summary>
        private static System.Diagnostics.Process[] ProcessosPorNome(String nome)
        {
            List<System.Diagnostics.Process> lista = new List<System.Diagnostics.Process>(System.Diagnostics.Process.GetProcessesByName(nome));
            foreach (Processo p in Processos.ToArray())
            {
                try
                {
                    if (p.Nome == nome && !p._Processo.HasExited && !lista.Exists(x => x.Id == p.id))
                        lista.Add(p._Processo);
                }
                catch (Exception)
                {
                }
            }
            return lista.ToArray();
        }
        /// <summary>
        /// Same as FechaProcesso("PortCOMM"): every decoder instance is killed.
        /// </summary>
        private static void FechaPortComm()
        {
            System.Diagnostics.Process[] runningInstance = ProcessosPorNome("PortCOMM");
            foreach (System.Diagnostics.Process myApp in runningInstance)
            {
                myApp.Kill();
            }
        }
        /// <summary>
        /// One-second auto-reset timer. The tick handler is taken off before it is added, so a
        /// start after a stop leaves one handler.
        /// </summary>
        public static void novo_timer()
        {
            // The first interval is a plain 1000 ms; the first tick then lines the timer up with
            // the clock.
            aTimer.AutoReset = true;
            aTimer.Interval = 1000;
            aTimer.Elapsed -= new ElapsedEventHandler(tick);
            aTimer.Elapsed += new ElapsedEventHandler(tick);
            aTimer.Start();
        }

        /// <summary>
        /// Runs once a second on a thread-pool thread, so a new tick can start while the previous
        /// one's synchronous calls are still running. Each tick sets the next one 50 ms into the
        /// next second, so the timer's drift never skips a second that a job waits for.
        /// </summary>
        private static void tick(Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // E.g. a tick at 10:00:03.200 sets 850 ms, so the next one fires near
                // 10:00:04.050. A tick at 10:00:03.980 sets 70 ms.
                aTimer.Interval = 1050 - DateTime.Now.Millisecond;
                // Second-of-minute slots: second 1 polls remote commands, and every third second
                // from 3 to 21 starts one scheduled job through executa. Each of these jobs
                // therefore comes round once a minute.
                if (DateTime.Now.Second == 1)
                {
                    Task tarefa_0 = new Task(() => { BuscaComandos(); });
                    tarefa_0.Start();
                }

                if (DateTime.Now.Second == 3)
                {
                    Task tarefa_1 = new Task(() => { executa("teste_periodico", 60); });
                    tarefa_1.Start();
                }
                if (DateTime.Now.Second == 6)
                {
                    Task tarefa_2 = new Task(() => { executa("tarefas_unicas", 60); });
                    tarefa_2.Start();
                }
                if (DateTime.Now.Second == 9)
                {
                    Task tarefa_3 = new Task(() => { executa("tarefas_programadas", 60); });
                     tarefa_3.Start();
                }
                if (DateTime.Now.Second == 12 )
                {
                    Task tarefa_4 = new Task(() => { executa("moncompartilhado", 60); });
                    tarefa_4.Start();
                }
                if (DateTime.Now.Second == 15 )
                {
                    Task tarefa_7 = new Task(() => { executa("tarefas_diarias", 60); });
                    tarefa_7.Start();
                }
                if (DateTime.Now.Second == 18)
                {
                    Task tarefa_5 = new Task(() => { executa("KeepLive", 60); });
                    tarefa_5.Start();
                }
                if (DateTime.Now.Second == 21)
                {
                    Task tarefa_6 = new Task(() => { executa("espera", 60); });
                    tarefa_6.Start();
                }

                // With a long time format such as 14:30:37, Substring(4, 4) is the last minute
                // digit plus the seconds, "0:37". Matching "0:37" or "5:37" fires every five
                // minutes at second 37, e.g. 14:30:37 and 14:35:37; the other slots below work the
                // same way.
                String hora = DateTime.Now.ToLongTimeString().Substring(4, 4);
                //// ************************** Ativos INTERNET **********************
                if (parametros.internet_verificar_conexao)
                {
                    if (hora == "0:37" ||
                        hora == "5:37")
                    {
                        Task tarefa_9 = new Task(() => { ExecutaPing(); });
                        tarefa_9.Start();
                    }
                }
                //// ************************** CONTROLA ATRASOS **********************
                if (parametros.controla_atrasos)
                {
                    // Every five minutes: at second 45 for minutes ending in 0, and at second 50
                    // for minutes ending in 5.
                    if (hora == "0:45" ||
                        hora == "5:50")
                    {
                        executa("Atrasados", 60);
                    }
                }
                // ************************** CONTROLE SUPERVISAO AUTOMATICO **********************
                if (parametros.supervisao_automatica)
                {
                    // Every five minutes, at x0:05 and x5:00.
                    if (hora == "0:05" ||
                        hora == "5:00")
                    {
                        executa("supervisao", 60);
                    }
                }
                // ************************** CONTROLE REINICIO SERVIDOR **********************
                if (parametros.servidor_reinicio_automatico_software)
                {
                    // Checked every five minutes at second 35. The restart only happens once the
                    // time since start_servidor reaches
                    // servidor_reinicio_automatico_software_tempo minutes; e.g. with 1440, the
                    // first check after 24 hours triggers it.
                    if (hora == "1:35" ||
                        hora == "6:35")
                    {
                        TimeSpan tempo =  DateTime.Now.Subtract(start_servidor);
                        if (tempo.TotalMinutes >= parametros.servidor_reinicio_automatico_software_tempo)
                        {
                            Console.ForegroundColor = ConsoleColor.DarkRed;
                            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> Reiniciando servidor do TORTAREN....");
                            Console.ResetColor();
                            // Same steps as the tray's Reiniciar item: stop the services, launch
                            // reboot_server.exe, remove the icon and end the process, here from
                            // the timer thread.
                            PararServidor();

                            System.Diagnostics.Process.Start(Environment.CurrentDirectory + "\\reboot_server.exe");
                            notificationIcon.Dispose();
                            Application.Exit();
                            Environment.Exit(0);
                        }
                    }
                }
                // ************************** AUTO ANALISE **********************
                if (parametros.hora_processamento + ":20" == DateTime.Now.ToLongTimeString())
                {
                    // hora_processamento plus ":20" must equal the full time text. E.g. "03:00"
                    // fires at 03:00:20, once a day, and only when both analysis switches are on.
                    if (parametros.analise_ocorrencias)
                    {
                        if (parametros.analise_disparos)
                        {
                            executa("auto_analise", 60);
                        }
                    }
                }
                // ************************** MANUTENÇÃO BANCO DE DADOS **********************
                if (DateTime.Now.ToLongTimeString() == "02:00:30")
                {
                    // These three fixed-time jobs compare the whole time text, so each runs once a
                    // day, at exactly that second.
                    executa("manut_bd", 60);
                }
                if (DateTime.Now.ToLongTimeString() == "00:10:25")
                {
                    executa("reports", 60);
                }
                if (DateTime.Now.ToLongTimeString() == "00:20:25")
                {
                    executa("man_prog", 60);
                }
                // ************************** BACKUP BANCO DE DADOS **********************
                if (parametros.backup)
                {
                    // backup_hora is matched at second 00, e.g. "23:30" runs the backup at
                    // 23:30:00. executa_backup blocks, hence the task.
                    if (parametros.backup_hora + ":00" == DateTime.Now.ToLongTimeString())
                    {
                        Task tarefa_5 = new Task(() => { executa_backup(parametros.backup_diretorio); });
                        tarefa_5.Start();
                    }
                }
                if (parametros.servidor_reciclar_processos_tcp)
                {
                    // Recycling cycle counted in ticks, about seconds. With an interval of 30
                    // minutes, tempo_tcp is 1800: JFL is killed at tick 1800, PPA at 1830, Callazo
                    // 1860, KEYID 1890, ViaWeb 1920, the video gateway 1950, and the counter is
                    // cleared at 1980. The killed receptors are supervisable, so proc_Exited
                    // starts them again unless the server is stopping.
                    Int64 tempo_tcp = parametros.servidor_reciclar_processos_tcp_intervalor * 60;

                    if (ContadorReciclarServidores == tempo_tcp)
                    {
                        Log("Reiniciando servidor TCP, JFL!");
                        FechaProcesso("TCP_JFL");
                    }
                    if (ContadorReciclarServidores == (tempo_tcp + 30))
                    {
                        Log("Reiniciando servidor TCP, PPA/PROTER!");
                        FechaProcesso("TCP_PPA");
                    }
                    if (ContadorReciclarServidores == (tempo_tcp + 60))
                    {
                        Log("Reiniciando servidor TCP, Callazo!");
                        FechaProcesso("TCP_Callazo");
                    }
                    if (ContadorReciclarServidores == (tempo_tcp + 90))
                    {
                        Log("Reiniciando servidor TCP, KEYID!");
                        FechaProcesso("TCP_KEYID");
                    }
                    if (ContadorReciclarServidores == (tempo_tcp + 120))
                    {
                        Log("Reiniciando servidor TCP, ViaWeb!");
                        FechaProcesso("TCP_Viaweb");
                    }
                    if (ContadorReciclarServidores == (tempo_tcp + 150))
                    {
                        Log("Reiniciando servidor TCP, Video Device Gateway!");
                        FechaProcesso("VideoDeviceGateway");
                    }
                    if (ContadorReciclarServidores == (tempo_tcp + 180))
                    {
                        Log("Limpando Contador!");
                        ContadorReciclarServidores = 0;
                    }
                    // Runs after the reset too, so the next cycle counts on from 1.
                    ContadorReciclarServidores = ContadorReciclarServidores + 1;
                }

                // Called on every tick, so each ACK unit is one tick, about one second.
                Task tarefa = new Task(() => { Processa_ACK(); });
                tarefa.Start();
            }

            catch (Exception erro)
            {
                LogErro("Erro Tick Timer, " + erro.Message);
                LogHelper.WriteLog(typeof(RalvaVio), erro);
            }
        }

        /// <summary>
        /// Reads servidor from one row of comandos at second 1 of each minute and acts on it. 1
        /// restarts this program, 2 stops and 3 starts the services, 4 closes the decoders. 5 kills
        /// all receptors and 7, 8, 9, 11, 12 and 13 one each, which proc_Exited then restarts. 10
        /// reloads parametros, 14 restarts the machine and 15 runs a manual backup. Other values, 0
        /// included, do nothing.
        /// </summary>
        private static void BuscaComandos()
        {            
            Conecta_dados conn = new Conecta_dados();
            try
            {
                String SQL = "SELECT servidor from comandos limit 1;";

                using (MySqlDataReader dr = conn.ExecuteDR(SQL))
                {
                    while (dr.Read())
                    {
                        // The column must come back as a 32-bit integer for this unboxing; any
                        // other type throws into the catch.
                        Int32 _status = (int)dr["servidor"];

                        if (_status > 0)
                        {
                            Console.ForegroundColor = ConsoleColor.DarkGreen;
                            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> Comando recebido, processando!");
                            Console.ResetColor();
                        }

                        // Reinicia Servidor
                        if (_status == 1)
                        {
                            // Command 1 runs the stop synchronously on this task, then launches
                            // reboot_server.exe and ends the process.
                            PararServidor();

                            System.Diagnostics.Process.Start(Environment.CurrentDirectory + "\\reboot_server.exe");
                            notificationIcon.Dispose();
                            Application.Exit();
                            Environment.Exit(0);
                        }
                        // Para Servidor
                        if (_status == 2)
                        {
                            // Stop and start run on their own tasks, so this reader loop is not
                            // held up by them.
                            Task tarefa_1 = new Task(() => { PararServidor(); });
                            tarefa_1.Start();
                        }
                        // Inicia Servidor
                        if (_status == 3)
                        {
                            // Clears the stop flag first, as the tray's Start item does.
                            Task tarefa_1 = new Task(() => { ParandoServidor = false; CarregaServicos(); });
                            tarefa_1.Start();
                        }
                        // Fecha PortComm
                        if (_status == 4)
                        {
                            Task tarefa_1 = new Task(() => { FechaPortComm(); });
                            tarefa_1.Start();
                        }
                        // Reinicia Receptores
                        if (_status == 5)
                        {
                            // Each kill runs on its own task, so "FECHADO" is printed as soon as
                            // the task starts, before the process is actually gone.
                            SaidaLinha("Parando TCP Server Callazo...");
                            Task tarefa_1 = new Task(() => { FechaProcesso("TCP_Callazo"); });
                            tarefa_1.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);

                            SaidaLinha("Parando TCP Server JFL...");
                            Task tarefa_2 = new Task(() => { FechaProcesso("TCP_JFL"); });
                            tarefa_2.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);

                            SaidaLinha("Parando TCP Server PPA...");
                            Task tarefa_3 = new Task(() => { FechaProcesso("TCP_PPA"); });
                            tarefa_3.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);

                            SaidaLinha("Parando TCP Server KEYID...");
                            Task tarefa_4 = new Task(() => { FechaProcesso("TCP_KEYID"); });
                            tarefa_4.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);

                            SaidaLinha("Parando TCP Server ViaWeb...");
                            Task tarefa_5 = new Task(() => { FechaProcesso("TCP_Viaweb"); });
                            tarefa_5.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);

                            SaidaLinha("Parando TCP Server Video device Gateway...");
                            Task tarefa_6 = new Task(() => { FechaProcesso("VideoDeviceGateway"); });
                            tarefa_6.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);

                        }
                        // Reinicia Callazo
                        if (_status == 7)
                        {
                            SaidaLinha("Parando TCP Server Callazo...");
                            Task tarefa_callazo = new Task(() => { FechaProcesso("TCP_Callazo"); });
                            tarefa_callazo.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);
                        }
                        // Reinicia JFL
                        if (_status == 8)
                        {
                            SaidaLinha("Parando TCP Server JFL...");
                            Task tarefa1 = new Task(() => { FechaProcesso("TCP_JFL"); });
                            tarefa1.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);
                        }
                        // Reinicia PPA
                        if (_status == 9)
                        {
                            SaidaLinha("Parando TCP Server PPA...");
                            Task tarefa_ppa = new Task(() => { FechaProcesso("TCP_PPA"); });
                            tarefa_ppa.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);
                        }
                        // Reinicia configurações
                        if (_status == 10)
                        {
                            // Replaces the shared settings object; ticks and handlers use the new
                            // values from their next read on.
                            Console.WriteLine(Console.Title + "> Aplicando novas configurações!");
                            parametros = configs_.configuracoes();
                        }
                        // Reinicia KEYID
                        if (_status == 11)
                        {
                            SaidaLinha("Parando TCP Server KEYID...");
                            Task tarefa_7 = new Task(() => { FechaProcesso("TCP_KEYID"); });
                            tarefa_7.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);
                        }
                        // Reinicia ViaWeb
                        if (_status == 12)
                        {
                            SaidaLinha("Parando TCP Server ViaWeb...");
                            Task tarefa_8 = new Task(() => { FechaProcesso("TCP_Viaweb"); });
                            tarefa_8.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);
                        }
                        // Reinicia VideoDeviceGateway
                        if (_status == 13)
                        {
                            SaidaLinha("Parando TCP Server ViaWeb...");
                            Task tarefa_9 = new Task(() => { FechaProcesso("VideoDeviceGateway"); });
                            tarefa_9.Start();
                            SaidaColuna("FECHADO", ConsoleColor.Red);
                        }

                        // Reinicia SO
                        if (_status == 14)
                        {
                            // The stop runs on a task while the OS restart is requested with a
                            // 3-second delay. This process exits right after, without waiting for
                            // that task.
                            Task tarefa_4 = new Task(() => { PararServidor(); });
                            tarefa_4.Start();
                            SaidaLinha("Reiniciando sistema operacional...");
                            System.Diagnostics.Process.Start("shutdown", "-r -t 03");
                            notificationIcon.Dispose();
                            Application.Exit();
                            Environment.Exit(0);
                        }
                        // Backup BD manual
                        if (_status == 15)
                        {
                            // Adds "manual" under the backup directory, so manual backups go to
                            // their own folder (Path.Combine: under Mono a backslash in an argument is
                            // an escape, and a trailing one stops the start).
                            Task tarefa = new Task(() => { executa_backup(Path.Combine(parametros.backup_diretorio, "manual")); });
                            tarefa.Start();
                        }
                    }
                    dr.Close();
                    dr.Dispose();
                }
                return;
            }
            catch (Exception erro)
            {
                LogErro("Erro Busca Comandos, " + erro.Message);
                LogHelper.WriteLog(typeof(RalvaVio), erro);
                return;
            }
            finally
            {
                conn.CloseConnection();
                conn.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();

                // Queued from finally, so the command is cleared on every path, failures included,
                // and is not acted on again the next minute.
                Task tarefa2 = new Task(() => { RedefineComandoRemoto(); });
                tarefa2.Start();
            }
        }
        /// <summary>
        /// Sets servidor to 0 on every row of comandos. Called at start-up and after each poll.
        /// </summary>
        private static void RedefineComandoRemoto()
        {
            Conecta_dados conn = new Conecta_dados();
            try
            {
                String SQL = "update comandos set servidor=0;";
                conn.ExecuteDR(SQL);
            }
            catch (Exception erro)
            {
                Console.WriteLine(Console.Title + "> Erro - Redefine Comando Remoto: " + erro.Message + Environment.NewLine);
            }
            finally
            {
                conn.CloseConnection();
                conn.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        private static void MonitoraPortComm()
        {
            System.Diagnostics.Process[] runningInstance = System.Diagnostics.Process.GetProcessesByName("PortCOMM");
            for (int x = 0; x < runningInstance.Length; x++)
            {
                System.Diagnostics.Process myApp = runningInstance[x];
                if (myApp.Responding)
                {
                    Processos.Find(p => p.id == myApp.Id).ACK = 120;
                }
            }
        }
        /// <summary>
        /// Counts each tracked child down one step per tick and handles those that reach 0. A child
        /// with Supervisao on is killed by name, given a fresh ACK and restarted after 5 s. One
        /// without it is killed only if a process with its name is still found. Either way its
        /// entry leaves Processos. E.g. a job started with ACK 60 that never gets Supervisao is
        /// removed, and killed if still alive, about 60 ticks after its start.
        /// </summary>
        private static void Processa_ACK()
        {
            // Works on a copy, so entries added or removed by other threads during the loop do not
            // disturb the iteration.
            foreach (Processo p in Processos.ToArray())
            {
                if (p.ACK > 0)
                {
                    p.ACK = p.ACK - 1;
                }
                else
                {
                    Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + p.Nome + " - não responde!");
                    if (p.Supervisao)
                    {
                        // Kills every instance with this name, not only this entry's process, so
                        // other copies under the same name end too.
                        System.Diagnostics.Process[] runningInstance = ProcessosPorNome(p.Nome);
                        foreach (System.Diagnostics.Process myApp in runningInstance)
                        {
                            myApp.Kill();
                        }
                        // If something with the name still shows up, this entry's own process is
                        // killed again. When nothing is left, the exited Process object is swapped
                        // for a new, unstarted one.
                        if (ProcessosPorNome(p.Nome).Length > 0)
                        {
                            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + p.Nome + " - preparando para fechar....");
                            p._Processo.Kill();
                            Console.ForegroundColor = ConsoleColor.Yellow;
                            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + p.Nome + ", finalizado!       " + p._Processo.Responding.ToString());
                            Console.ResetColor();
                        }
                        else
                        {
                            p._Processo = new Process();
                        }
                        // The new instance starts with a full ACK, not the one that ran out.
                        p.ACK = parametros.servicos_tempo_supervisao;
                        Task tarefa2 = new Task(() =>
                        {
                            RestartProcesso(p);
                        });
                        tarefa2.Start();
                    }
                    else
                    {
                        if (ProcessosPorNome(p.Nome).Length > 0)
                        {
                            p._Processo.Kill();
                            Console.ForegroundColor = ConsoleColor.Yellow;
                            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + p.Nome + ", removido do spool de processos!");
                            Console.ResetColor();
                        }
                    }

                    // Removed by entry, under the lock: the kill also fires proc_Exited, which
                    // removes it too.
                    lock (Processos) Processos.Remove(p);

                }
            }
        }
        /// <summary>
        /// Waits 5 s, then starts the same program again on a task with the stored Argumentos.
        /// Entries marked Decodificadora get an empty parametro and all others "-R", so a receptor
        /// with "5000 &lt;ip&gt;" comes back as "-R 5000 &lt;ip&gt; false". The new run gets its
        /// own supervisable Processo entry, with this entry's ACK as its starting countdown.
        /// </summary>
        private static void RestartProcesso(Processo p)
        {
            Thread.Sleep(5000);

            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> Tentando reiniciar o processo, " + p.Nome + "!");
            Console.ResetColor();
            if (p.Decodificadora)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + p.Nome + ", reiniciada Decodificadora!");
                Console.ResetColor();

                Task tarefa2 = new Task(() =>
                {
                    executa_processo(p.Nome, "", p.Argumentos, true, p.ACK);
                });
                tarefa2.Start();

                return;
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + p.Nome + ", reiniciado Processo!");
                Console.ResetColor();

                Task tarefa1 = new Task(() =>
                {
                    executa_processo(p.Nome, "-R", p.Argumentos, true, p.ACK);
                });
                tarefa1.Start();
            }
        }
        /// <summary>
        /// Same host reduction and 3000 ms ping as the start-up test, but it also prints the
        /// round-trip time. On a reply other than Success it records an event through
        /// Funcoes_Eventos_ with fixed values, "Servidor" among them. An exception only prints ERRO
        /// and logs, and records no event.
        /// </summary>
        private static void ExecutaPing()
        {

            String _internet_url_destino = parametros.internet_url_destino;
            _internet_url_destino = _internet_url_destino.Replace("http://", "");
            _internet_url_destino = _internet_url_destino.Replace("https://", "");
            _internet_url_destino = _internet_url_destino.Replace("/", "");

            Ping pingSender = new Ping();
            try
            {
                PingReply reply = pingSender.Send(_internet_url_destino, 3000);
                if (reply.Status == IPStatus.Success)
                {
                    SaidaLinha("Conexão Interne (" + parametros.internet_url_destino + "):");
                    SaidaColuna("ON-LINE", ConsoleColor.Green);
                    SaidaLinha("Tempo de reposta:");
                    SaidaColuna(reply.RoundtripTime + " m/seg!", ConsoleColor.DarkYellow);
                }
                else
                {
                    SaidaLinha("Conexão Interne (" + parametros.internet_url_destino + "):");
                    SaidaColuna("OFF LINE", ConsoleColor.Red);
                    SaidaLinha("Tempo de reposta:");
                    SaidaColuna(reply.RoundtripTime + " m/seg!", ConsoleColor.DarkYellow);
                    Funcoes_Eventos_.add_evento(new Guid(), null, "0000", "E700", "00", "000", "0", "Servidor", "0");
                }

            }
            catch (Exception ex)
            {
                SaidaColuna("ERRO", ConsoleColor.Red);
                LogErro("Erro Ping, " + ex.Message);
                LogHelper.WriteLog(typeof(RalvaVio), ex);
            }

        }

        /// <summary>
        /// Console sinks for the Erro_ and Log_ events wired in the property setters above; the
        /// error code argument is not printed.
        /// </summary>
        private static void Funcoes_Eventos__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
        }
        private static void Funcoes_Eventos__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);

        }
        private static void Funcoes__Erro_(String _funcao, Int32 _codigo_erro, String _log)
        {
            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> Erro Funçoes - " + _funcao + " - " + _log);
        }
        /// <summary>
        /// Prints without the time and title prefix the other handlers use.
        /// </summary>
        private static void Funcoes__Log_(String _funcao, String _log)
        {
            Console.WriteLine(_funcao + " - " + _log);
        }
        /// <summary>
        /// Looks for tortaren.ini in the current directory first, then under Program Files. When it
        /// is found there, rootPath changes, and every later process launch uses that folder.
        /// </summary>
        private static Boolean TestaArquivoConfig()
        {
            Boolean aceitaDiretorio = false;
            Console.Write(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> Testando arquivo de configuração...");
            // Moves to column BufferWidth − 30, the same status column SaidaColuna uses.
            Console.CursorLeft = Console.BufferWidth - 30;
            if (File.Exists(rootPath + "\\tortaren.ini"))
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("[ OK ]");
                Console.ResetColor();
                aceitaDiretorio = true;
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("[ FALHOU ]");
                Console.ResetColor();

                Console.Write(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> Auto AJustando diretorio...");
                // rootPath keeps this folder even when the file is not found here either; Main
                // then ends the program.
                rootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\TORTAREN\\Servidor\\";
                if (!File.Exists(rootPath + "\\tortaren.ini"))
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine("[ FALHOU ]");
                    Console.ResetColor();            
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("[ OK ]");
                    Console.ResetColor();
                    aceitaDiretorio = true;

                }

            }
            return aceitaDiretorio;
        }
        /// <summary>
        /// Draws the start-up banner and also sets Console.Title to the assembly name, which every
        /// later log line uses as its prefix. The block letters start a third of the way across
        /// (column 36 of 110). The version lines then go back to row 5, column 2, to the left of
        /// the letters.
        /// </summary>
        private static void Abertura(Assembly a)
        {
            String aplicacao = Path.GetFileNameWithoutExtension(a.FullName);
            String linha = new String('_', Console.BufferWidth);
            String meio = new String('-', Console.BufferWidth);
            Console.Title = Assembly.GetExecutingAssembly().GetName().Name;
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine(linha);
            Console.ResetColor();
            Console.ForegroundColor = ConsoleColor.DarkYellow;
            Console.CursorLeft = Console.BufferWidth / 3;
            Console.WriteLine("■■■■■■■■ ■■      ■■ ■■■■■■■■ ■■      ■■ ■■■■■■■■ ■■      ■■");

            Console.CursorLeft = Console.BufferWidth / 3;
            Console.WriteLine("■■        ■■    ■■  ■■       ■■■■  ■■■■ ■■    ■■ ■■■■    ■■");

            Console.CursorLeft = Console.BufferWidth / 3;
            Console.WriteLine("■■         ■■  ■■   ■■       ■■ ■■■■ ■■ ■■    ■■ ■■ ■■   ■■");

            Console.CursorLeft = Console.BufferWidth / 3;
            Console.WriteLine("■■■■■■■■    ■■■■    ■■■■■■■■ ■■  ■■  ■■ ■■    ■■ ■■  ■■  ■■");

            Console.CursorLeft = Console.BufferWidth / 3;
            Console.WriteLine("      ■■     ■■           ■■ ■■      ■■ ■■    ■■ ■■   ■■ ■■");

            Console.CursorLeft = Console.BufferWidth / 3;
            Console.WriteLine("      ■■     ■■           ■■ ■■      ■■ ■■    ■■ ■■    ■■■■");

            Console.CursorLeft = Console.BufferWidth / 3;
            Console.WriteLine("■■■■■■■■     ■■     ■■■■■■■■ ■■      ■■ ■■■■■■■■ ■■      ■■");

            Console.ResetColor();
            Console.CursorTop = 5;
            Console.CursorLeft = 2;
            Console.WriteLine("TORTAREN Server");
            Console.CursorLeft = 2;
            Console.WriteLine(string.Format("Ver.: {0} ", AppVersion));
            Console.CursorLeft = 2;
            Console.WriteLine("TORTAREN - 2021");
            Console.CursorLeft = 2;
            Console.WriteLine("www.monitor-vendor.example");
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine(linha);
            Console.ResetColor();
        }
        /// <summary>
        /// Writes one line with the time and title prefix; LogErro below does the same in red.
        /// </summary>
        private static void Log(String log)
        {
            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + log );
        }
        private static void LogErro(String log)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + log);
            Console.ResetColor();
        }
        /// <summary>
        /// Opens a status line without a newline; the matching SaidaColuna call finishes it.
        /// </summary>
        private static void SaidaLinha(String log)
        {
            Console.Write(DateTime.Now.ToLongTimeString() + " - " + Console.Title + "\\> " + log + "");
        }
        /// <summary>
        /// E.g. with the 110-column buffer set in Main, the bracketed status starts at column 80.
        /// </summary>
        private static void SaidaColuna(String mensagem, ConsoleColor cor)
        {
            Console.CursorLeft = Console.BufferWidth - 30;
            Console.ForegroundColor = cor;
            Console.WriteLine("[ " + mensagem + " ]");
            Console.ResetColor();
        }
    }
}
