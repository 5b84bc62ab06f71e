/*
 * Connects as a TCP client to a ViaWeb receiver on the loopback address, sends an identification
 * message, then reads JSON packets in a loop and routes them. Event notifications ("oper") become
 * event records and are acknowledged; responses ("resp") drive server registration, device
 * authorization and panel status updates. Every 3 seconds a timer polls a local HTTP command API,
 * turns pending rows for module type 5 into ViaWeb messages on the same socket, and reports each
 * command's state back with PUT or DELETE. The connection state lives in the static obj struct:
 * Connection's loop and the Read callback take turns through its auto-reset event. All outgoing
 * text goes through Send, and command ids are mapped to clients when sent so that TrataResposta
 * can find the client when the answer arrives.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Funcoes;
using log4net;
using log4net.Config;
using Log4Net;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System.Timers;
using Timer = System.Timers.Timer;

namespace TCP_Viaweb
{
    /// <summary>
    /// Static console module. Every member is static, so there is exactly one receiver connection,
    /// one command map and one poll timer per process.
    /// </summary>
    class TCP_Viaweb
    {
        /// <summary>
        /// When true, Send and ProcessaDados echo each outgoing and incoming packet in color. It is
        /// set from the fourth command-line argument.
        /// </summary>
        static private bool mostraDepuracao = false;
        /// <summary>
        /// Port of the receiver that Connection dials on the loopback address. It is separate from
        /// PortaViaWeb, which is only passed inside registration messages.
        /// </summary>
        private const Int32 porta = 2700;
        static IPAddress ipAddress = IPAddress.Parse("127.0.0.1");

        /// <summary>
        /// Taken from the second command-line argument and passed to SalvarViaWeb and
        /// SalvarCliente.
        /// </summary>
        private static int PortaViaWeb = 0;
        /// <summary>
        /// Message id handed to the ViaWeb builders. Each builder is called before Send, and Send
        /// then adds one, so a message carries the value from before the increment. Example:
        /// starting at 0, TesteSoftware gets 0 and the next message gets 1.
        /// </summary>
        private static int ContadorID = 0;

        // Comando / Cliente
        private static long[] ComandoIDCliente = new long[9999999];
        /// <summary>
        /// Indexed by command row id and filled together with ComandoIDCliente when busca_comandos_
        /// dispatches a row. TrataResposta reads both back using the response id, so ids must stay
        /// below the array length of 9999999.
        /// </summary>
        private static string[] ComandoISEPCliente = new string[9999999];
        /// <summary>
        /// Indexed by id_cliente. An ANLR command stores a comma list of zones here, and the next
        /// ARM command for the same client takes that list and resets the slot to null, so a list
        /// is used for one arming only.
        /// </summary>
        private static string[] ZonasAnularCliente = new string[9999999];

        // Servidor TCP / Cliente
        static Thread client;
        /// <summary>
        /// Shared state of the single connection. It is a struct held in a static field, so every
        /// obj.x access reads or changes that one stored copy.
        /// </summary>
        static MyClient obj;

        /// <summary>
        /// Last task started by Send; it stays null until the first message is sent.
        /// </summary>
        static Task send = null;
        /// <summary>
        /// Poll timer configured in novo_timer.
        /// </summary>
        static Timer aTimer = new Timer();

        /// <summary>
        /// Backing fields for the two helper properties below. They are never assigned directly, so
        /// the event handlers stay attached.
        /// </summary>
        private static Funcoes_comum _Funcoes_;
        private static Funcoes_Eventos _Funcoes_Eventos_;

        /// <summary>
        /// Runs before Main. It assigns through the properties so that the error and log handlers
        /// get attached, and it sets up logging under the name "viaweb".
        /// </summary>
        static TCP_Viaweb()
        {
            Funcoes_ = new Funcoes_comum();
            Funcoes_Eventos_ = new Funcoes_Eventos();
            LogHelper.Setup("viaweb");
        }

        /// <summary>
        /// Both accessors lock on the type. The setter detaches the error handler from the old
        /// instance before attaching it to the new one, so reassigning the same instance leaves
        /// exactly one subscription.
        /// </summary>
        public static Funcoes_comum Funcoes_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get => _Funcoes_;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_Funcoes_ != null) _Funcoes_.Erro_ -= Funcoes__Erro_;
                _Funcoes_ = value;
                if (_Funcoes_ != null) _Funcoes_.Erro_ += Funcoes__Erro_;
            }
        }

        /// <summary>
        /// Same swap pattern as Funcoes_, but two events are moved: Erro_ and Log_.
        /// </summary>
        public static Funcoes_Eventos Funcoes_Eventos_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get => _Funcoes_Eventos_;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_Funcoes_Eventos_ != null) _Funcoes_Eventos_.Erro_ -= Funcoes_Eventos__Erro_;
                if (_Funcoes_Eventos_ != null) _Funcoes_Eventos_.Log_ -= Funcoes_Eventos__Log_;
                _Funcoes_Eventos_ = value;
                if (_Funcoes_Eventos_ != null) _Funcoes_Eventos_.Erro_ += Funcoes_Eventos__Erro_;
                if (_Funcoes_Eventos_ != null) _Funcoes_Eventos_.Log_ += Funcoes_Eventos__Log_;
            }
        }

        /// <summary>
        /// Set after SalvarViaWeb is sent for a response that carries a version number. The next
        /// response processed by ProcessaDados then requests the client list and clears the flag.
        /// </summary>
        static bool AguardaSalvaViaWeb = false;
        /// <summary>
        /// Id of the last command row read by busca_comandos_. Its WebException handler deletes
        /// this command, and the value can be left over from an earlier poll.
        /// </summary>
        static long id_comando;

        /// <summary>
        /// Expects at least four arguments: arg_[0] a mode flag (-I or -R only changes the start
        /// message), arg_[1] the ViaWeb port, and arg_[3] the debug flag. Fewer arguments make an
        /// index throw, and the catch prints the error, so nothing starts. Main returns after
        /// starting the connection thread and the timer.
        /// </summary>
        static void Main(string[] arg_)
        {
            try
            {
                // verifica se existe mais de 1 instancia
                Assembly _assembly = Assembly.GetExecutingAssembly();
                AssemblyName _assemblyName = _assembly.GetName();

                // The returned list includes this process, so more than one match means another
                // copy is already running and this one exits quietly.
                if (Process.GetProcessesByName(_assemblyName.Name).Length > 1)
                    Environment.Exit(0);

                string file_name = Path.GetFileNameWithoutExtension(_assembly.FullName);

                Console.WriteLine();
                // ImageRuntimeVersion is the runtime version recorded in the assembly image, not
                // the assembly's own version number.
                Console.WriteLine(file_name + " - " + string.Format("Versão {0}", _assembly.ImageRuntimeVersion));
                Console.WriteLine("Sysmon> Viaweb");
                Console.Title = "Viaweb";

                Console.WriteLine(Console.Title + "> Iniciando Integração ViaWeb...");

                // Any other first argument skips both messages and start-up continues.
                if (arg_[0] == "-I")
                    Console.WriteLine(Console.Title + "> Limpando Conexões....");
                else if (arg_[0] == "-R")
                    Console.WriteLine(Console.Title + "> Reiniciando Conexões...");

                // Convert.ToBoolean accepts only "true" or "false" in any letter case. Other text
                // throws, and the catch below stops start-up before the connection is made.
                if (arg_[3] != null) mostraDepuracao = Convert.ToBoolean(arg_[3]);

                // Throws on non-numeric text, which also stops start-up in the catch.
                PortaViaWeb = Convert.ToInt32(arg_[1].ToString());

                // inicia uma thread para o servidor TCP
                Start();

                // Timer de 3 seg
                novo_timer();
            }
            catch (Exception erro)
            {
                Console.WriteLine(Console.Title + "> Não foi possivel iniciar o modulo - erro: " + erro.Message);
            }
        }

        /// <summary>
        /// Runs Connection on its own thread so Main can go on to start the timer. A new Thread is
        /// a foreground thread, so the process stays alive while that loop runs.
        /// </summary>
        private static void Start()
        {
            client = new Thread(() => Connection(ipAddress, porta));
            client.Start();
        }

        /// <summary>
        /// BeginRead callback. It adds each chunk to obj.data as UTF-8 text and decides whether the
        /// message is complete. It parses only when the braces balance and no more bytes are
        /// waiting. Then it signals obj.handle so Connection issues the next read. Zero bytes, from
        /// a closed peer or a failed EndRead, close the client and also signal, which ends
        /// Connection's loop.
        /// </summary>
        static void Read(IAsyncResult result)
        {
            int bytes = 0;

            if (obj.client.Connected)
            {
                try
                {
                    // A failure here leaves bytes at 0, so it takes the close path below.
                    bytes = obj.stream.EndRead(result);
                }
                catch (Exception e)
                {
                    Console.WriteLine(Console.Title + "> Erro> " + e.Message);
                }
            }

            if (bytes > 0)
            {
                // Each chunk is decoded on its own, so a multi-byte UTF-8 character split across
                // two reads decodes incorrectly.
                obj.data.AppendFormat("{0}",
                                       Encoding.UTF8.GetString(obj.buffer, 0, bytes));
                try
                {
                    // A message that is still open (more { than }) waits for the rest of it.
                    if (obj.stream.DataAvailable || obj.data.ToString().Split('{').Length > obj.data.ToString().Split('}').Length)
                    {
                        // Chains another read into this same callback without setting the handle,
                        // so Connection keeps waiting until the full message is in. Split counts
                        // are brace counts plus one: for {"a":{"b":1} the open count is 3 and the
                        // close count 2, so it reads on; once the final } arrives both are 3 and
                        // it parses.
                        obj.stream.BeginRead(obj.buffer, 0, obj.buffer.Length, Read, null);
                    }
                    else
                    {
                        // Parsing, and any Send it triggers, run on this I/O callback thread, and
                        // the next read starts only after it returns.
                        ProcessaDados(obj.data.ToString());
                        obj.data.Clear();
                        obj.handle.Set();
                    }
                }
                catch (Exception erro)
                {
                    // A parse or handling error drops the buffered text, so the next message
                    // starts from an empty buffer.
                    obj.data.Clear();
                    Console.WriteLine(Console.Title + "> Erro Read> " + erro.Message);
                    obj.handle.Set();
                }
            }
            else
            {
                // Closing makes client.Connected false, which ends the while loop in Connection
                // once the handle releases it.
                obj.client.Close();
                obj.handle.Set();
            }
        }

        /// <summary>
        /// Same read protocol as Read, but it decides completeness only from DataAvailable and
        /// prints the received text instead of parsing it.
        /// </summary>
        static void ReadAuth(IAsyncResult result)
        {
            int bytes = 0;

            if (obj.client.Connected)
            {
                try
                {
                    bytes = obj.stream.EndRead(result);
                }
                catch (Exception e)
                {
                    Console.WriteLine(Console.Title + "> Erro> " + e.Message);
                }
            }

            if (bytes > 0)
            {
                obj.data.AppendFormat("{0}",
                                       Encoding.UTF8.GetString(obj.buffer, 0, bytes));
                try
                {
                    if (obj.stream.DataAvailable)
                    {
                        // Chains back to ReadAuth, not Read, so the whole reply is printed as one
                        // block.
                        obj.stream.BeginRead(obj.buffer, 0, obj.buffer.Length, ReadAuth, null);
                    }
                    else
                    {
                        Console.WriteLine(Console.Title + "> Recebido Auth> " + obj.data.ToString());
                        obj.data.Clear();
                        obj.handle.Set();
                    }
                }
                catch (Exception erro)
                {
                    obj.data.Clear();
                    Console.WriteLine(Console.Title + "> Erro> " + erro.Message);
                    obj.handle.Set();
                }
            }
            else
            {
                obj.client.Close();
                obj.handle.Set();
            }
        }

        /// <summary>
        /// Sets up obj in this order: client, connect, stream, buffer, text builder, event. Read
        /// relies on all of them being set before the first BeginRead. It sends TesteSoftware
        /// first, then runs one read per loop pass and waits for the callback. A failure to connect
        /// is printed and the thread ends.
        /// </summary>
        static void Connection(IPAddress ip, int port)
        {
            try
            {
                obj = new MyClient();

                obj.client = new TcpClient();
                obj.client.Connect(ip, port);
                obj.stream = obj.client.GetStream();

                // Buffer sized to the socket's receive buffer, so one EndRead returns at most that
                // many bytes.
                obj.buffer = new Byte[obj.client.ReceiveBufferSize];
                obj.data = new StringBuilder();
                // AutoReset means each Set from a callback releases exactly one WaitOne and then
                // resets, so every loop pass waits for its own read.
                obj.handle = new EventWaitHandle(false, EventResetMode.AutoReset);

                Console.WriteLine(Console.Title + "> Conectado ao Receiver ViaWeb em " + obj.client.Client.RemoteEndPoint.ToString());

                ViaWeb _ViaWeb_ = new ViaWeb();
                // First message on the new link, built with the current ContadorID.
                Send(_ViaWeb_.TesteSoftware(ContadorID));

                // loop 
                while (obj.client.Connected)
                {
                    try
                    {
                        obj.stream.BeginRead(obj.buffer, 0, obj.buffer.Length, Read, null);
                        // Blocks until Read has parsed a complete message, dropped a bad one, or
                        // closed the client.
                        obj.handle.WaitOne();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(Console.Title + "> Erro> " + ex.Message);
                    }
                }

                // fecha a conexão
                obj.client.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(Console.Title + "> Erro> " + ex.Message);
            }
        }

        /// <summary>
        /// BeginWrite callback that only finishes the write. A failure is printed and the message
        /// is not retried.
        /// </summary>
        static void Write(IAsyncResult result)
        {
            if (obj.client.Connected)
            {
                try
                {
                    obj.stream.EndWrite(result);
                }
                catch (Exception e)
                {
                    Console.WriteLine(Console.Title + "> Erro> " + e.Message);
                }
            }
        }

        /// <summary>
        /// Starts the write only while connected. A message sent after the link closes is dropped
        /// without a log line.
        /// </summary>
        static void BeginWrite(string msg)
        {
            byte[] array = Encoding.UTF8.GetBytes(msg);

            if (obj.client.Connected)
            {
                try
                {
                    obj.stream.BeginWrite(array, 0, array.Length, Write, null);
                }
                catch (Exception e)
                {
                    Console.WriteLine(Console.Title + "> Erro> " + e.Message);
                }
            }

        }

        /// <summary>
        /// Runs BeginWrite on a pool task. If the last task is still running, it attaches a
        /// continuation to that task instead, but send keeps pointing at the older task, so several
        /// queued messages all continue from it. The counter rises on every call, whether the
        /// message is written or dropped.
        /// </summary>
        static void Send(string msg)
        {
            if (send == null || send.IsCompleted)
            {
                send = Task.Factory.StartNew(() => BeginWrite((msg)));
            }
            else
            {
                // BeginWrite only starts an asynchronous write, so the continuation orders the
                // start of writes, not their completion.
                send.ContinueWith((antecendent) => BeginWrite(msg));
            }

            if (mostraDepuracao)
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine(Console.Title + "> Enviado> " + msg);
                Console.ResetColor();
            }

            ContadorID = ContadorID + 1;
        }

        private void IniciaCom()
        {
        }

        /// <summary>
        /// Parses one complete text block received by Read. The block can hold several top-level
        /// objects, each with optional "oper" and "resp" lists, which are dispatched to TrataEvento
        /// and to the response handlers.
        /// </summary>
        private static void ProcessaDados(string PacoteDados)
        {
            ViaWeb _ViaWeb_ = new ViaWeb();

            // Turns back-to-back objects into a comma-separated list so wrapping in brackets gives
            // a JSON array. Example: {"a":1}{"b":2} becomes [{"a":1},{"b":2}]. Objects separated
            // by whitespace are not joined, and deserializing then throws into Read's catch.
            PacoteDados = PacoteDados.Replace("}{", "},{");

            if (mostraDepuracao)
            {
                Console.ForegroundColor = ConsoleColor.DarkYellow;
                Console.WriteLine(Console.Title + "> Recebido> " + PacoteDados);
                Console.ResetColor();
            }

            // Each pacote_root is handled in arrival order, its events before its responses.
            foreach (pacote_root json_ in JsonConvert.DeserializeObject<List<pacote_root>>("[" + PacoteDados + "]"))
            {
                if (json_.oper != null)
                {
                    foreach (Oper Evento in json_.oper)
                    {
                        TrataEvento(Evento);
                    }
                }

                if (json_.resp != null)
                {
                    // The flag check comes before the version check, so the response that triggers
                    // SalvarViaWeb does not itself send ListarClientes. Example: a response with
                    // versao 3 sends SalvarViaWeb and sets the flag; the next response sends
                    // ListarClientes and clears it.
                    foreach (Resp resp in json_.resp)
                    {
                        // Aguarda Salvar Via Web e manda a lista de cliente
                        if (AguardaSalvaViaWeb)
                        {
                            Send(_ViaWeb_.ListarClientes(ContadorID));
                            AguardaSalvaViaWeb = false;
                        }

                        if (resp.versao != 0)
                        {
                            Send(_ViaWeb_.SalvarViaWeb(ContadorID, PortaViaWeb));
                            AguardaSalvaViaWeb = true;
                        }

                        // These three checks are independent, so one response can trigger several
                        // handlers.
                        if (resp.viaweb != null) TrataViaWeb(resp.viaweb);
                        if (resp.erro > 0) TrataErro(resp);
                        if (resp.resposta != null) TrataResposta(resp);
                    }
                }
            }
        }

        /// <summary>
        /// Walks server, then client, then medium. For each medium it derives the account from
        /// idISEP and an endpoint from the medium's ip and port. It then applies the authorization
        /// mode: 0 is skipped, 1 connects only when testa_emai_mac passes, and 2 also saves the
        /// serial on the server or, when the check fails, registers a pending module.
        /// IPAddress.Parse throws on bad ip text, and that ends the whole packet in Read's catch.
        /// </summary>
        public static void TrataViaWeb(IList<Viaweb> _viaWeb)
        {
            foreach (Viaweb vi in _viaWeb)
            {
                foreach (Cliente cl in vi.cliente)
                {
                    foreach (Meio me in cl.meio)
                    {
                        // converte a conta para teste na tabela
                        string Conta = Funcoes_.converte_ID_Conta(cl.idISEP);

                        // Endpoint
                        EndPoint EndPointCliente = _myEndePoint(me.ip, me.porta);

                        // Modes other than 1 and 2 fall through with nothing done.
                        if (me.autorizacao != 0)
                        {
                            if (me.autorizacao == 1)
                            { // Auto
                                if (Funcoes_.testa_emai_mac(me.numSerie))
                                {
                                    ViaWeb _ViaWeb_ = new ViaWeb();

                                    if (!Funcoes_.testa_conexao(me.numSerie))
                                    {
                                        // EndPointCliente and Conta are declared inside the loop,
                                        // so each task captures this medium's values and not the
                                        // last one's.
                                        Task _task_ = new Task(() => Funcoes_Eventos_.add_evento(Guid.Empty, EndPointCliente, Conta, "R250", "00", "000", "0", "Viaweb - Interno", "0"));
                                        _task_.Start();
                                    }

                                    // Runs after the event task starts, so the order of the R250
                                    // record and the connection update is not fixed.
                                    Funcoes_.conecta_ViaWeb(me.numSerie, cl.idISEP, me.ip, me.porta, me.modelo, me.via);

                                    Console.WriteLine(Console.Title + "> " + me.ip + ":" + me.porta + " -[NS: " + me.numSerie + "]- OK ");
                                }
                            }
                            else if (me.autorizacao == 2)
                            { // Usuario
                                Console.WriteLine(Console.Title + "> " + vi.nome);

                                if (Funcoes_.testa_emai_mac(me.numSerie))
                                {
                                    ViaWeb _ViaWeb_ = new ViaWeb();

                                    if (!Funcoes_.testa_conexao(me.numSerie))
                                    {
                                        Task _task_ = new Task(() => Funcoes_Eventos_.add_evento(Guid.Empty, EndPointCliente, Conta, "R250", "00", "000", "0", "Viaweb - Interno", "0"));
                                        _task_.Start();
                                    }

                                    Funcoes_.conecta_ViaWeb(me.numSerie, cl.idISEP, me.ip, me.porta, me.modelo, me.via);

                                    Console.WriteLine(Console.Title + "> " + me.ip + ":" + me.porta + " -[NS: " + me.numSerie + "]- OK ");

                                    // Sent only in user mode, after the local connection is
                                    // recorded. The id is passed as text, unlike the other
                                    // builders.
                                    Send(_ViaWeb_.SalvarClienteNSerie(ContadorID.ToString(), cl.idISEP, me.numSerie, me.servidor, me.via));
                                }
                                else
                                {
                                    // Registers the serial as a pending module of type "5" on a
                                    // background task. Nothing is sent to the receiver for a
                                    // rejected device.
                                    Task _task_ = new Task(() => Funcoes_.add_modulo_novo_pendente(me.ip, "-", cl.idISEP, me.numSerie, Conta, "5", me.modelo, "000"));
                                    _task_.Start();

                                    Console.WriteLine(Console.Title + "> " + me.ip + ":" + me.porta + " - NS: " + me.numSerie + " Conta:" + Conta + " - Bloqueado/Negado ETH");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles one "oper" entry. "evento" entries go by eventoInterno: 1 marks the device
        /// online, 2 offline, 3 requests client registration, and 0 records a panel event. "ping"
        /// is answered with Ping. Any other acao is ignored.
        /// </summary>
        public static void TrataEvento(Oper Evento)
        {
            ViaWeb _ViaWeb_ = new ViaWeb();

            // processa o evento
            if (Evento.acao == "evento")
            {
                // Port 0 because events carry only the ip. Bad ip text throws here before any
                // branch runs.
                EndPoint EndPointCliente = _myEndePoint(Evento.ip, 0);

                // informação de evento interno
                if (Evento.eventoInterno == 1)
                {
                    // The receiver is acknowledged only after the connection record is updated,
                    // and the R250 event is recorded synchronously, unlike TrataViaWeb.
                    Funcoes_.conecta_ViaWeb(Evento.numSerie, Evento.isep, Evento.ip, 0, Evento.modelo, Evento.meio);

                    Send(_ViaWeb_.RespostaEvento(Evento.id));

                    string Conta = Funcoes_.converte_ID_Conta(Evento.isep);

                    Funcoes_Eventos_.add_evento(Guid.Empty, EndPointCliente, Conta, "R250", "00", "000", "0", "ViaWeb - Interno", "0");

                    Console.WriteLine(Console.Title + "> Resposta Recebida> Evento> Dispositivo ON-LINE");
                }
                else if (Evento.eventoInterno == 2)
                {
                    // Mirrors the online branch but records E250 after disconnecting by isep.
                    Funcoes_.desconecta_ViaWeb(Evento.isep);

                    Send(_ViaWeb_.RespostaEvento(Evento.id));

                    string Conta = Funcoes_.converte_ID_Conta(Evento.isep);
                    Funcoes_Eventos_.add_evento(Guid.Empty, EndPointCliente, Conta, "E250", "00", "000", "0", "ViaWeb - Interno", "0");

                    Console.WriteLine(Console.Title + "> Resposta Recebida> Evento> Dispositivo OFF-LINE");
                }
                else if (Evento.eventoInterno == 3)
                {
                    // No RespostaEvento is sent in this branch, whichever way the check goes.
                    if (Funcoes_.testa_emai_mac(Evento.isep))
                    {
                        Send(_ViaWeb_.SalvarCliente(Evento.id, ContadorID, Evento.isep, PortaViaWeb));
                        Console.WriteLine(Console.Title + "> Resposta Recebida> Evento> Dispositivo Liberado ");
                    }
                    else
                    {
                        Funcoes_.add_modulo_novo_pendente("127.0.0.1", "FFFFFFF", "FFFFF", Evento.isep, Evento.contaCliente, "5", Evento.modelo, "0.0");
                        Console.WriteLine(Console.Title + "> Resposta Recebida> Evento> Dispositivo Não Encontrado");
                    }
                }
                else if (Evento.eventoInterno == 0)
                {
                    // Receivers send a four-character code whose first digit selects the prefix:
                    // "1130" becomes "E130" and "3401" becomes "R401". Other first digits pass
                    // unchanged. Codes shorter than four characters make Substring throw.
                    string codigoEvento = Evento.codigoEvento;

                    if (codigoEvento.Substring(0, 1) == "1")
                        codigoEvento = "E" + codigoEvento.Substring(1, 3);
                    else if (codigoEvento.Substring(0, 1) == "3")
                        codigoEvento = "R" + codigoEvento.Substring(1, 3);

                    // The event is recorded before the acknowledgement below is sent.
                    Funcoes_Eventos_.add_evento(Guid.Empty, EndPointCliente, Evento.contaCliente, codigoEvento, Evento.particao.ToString(), Evento.zonaUsuario.ToString(), "0", "Viaweb", "0");
                    Console.WriteLine(Console.Title + "> Resposta Recebida> Evento> Conta: " + Evento.contaCliente + " Area: " + Evento.particao.ToString() + " Evento: " + codigoEvento + " Z/U:" + Evento.zonaUsuario.ToString());

                    Send(_ViaWeb_.RespostaEvento(Evento.id));
                }
            }
            else if (Evento.acao == "ping")
            {
                Console.WriteLine(Console.Title + "> Resposta Recebida> Ping");
                Send(_ViaWeb_.Ping(Evento.id));
            }
        }

        /// <summary>
        /// Maps receiver error codes 1 to 11 to console messages. Other values are ignored
        /// silently.
        /// </summary>
        public static void TrataErro(Resp _resp)
        {
            if (_resp.erro == 1)
            {
                Console.WriteLine(Console.Title + "> Json invalido!");
            }
            else if (_resp.erro == 2)
            {
                Console.WriteLine(Console.Title + "> Valor invalido!");
            }
            else if (_resp.erro == 3)
            {
                Console.WriteLine(Console.Title + "> Conexão sofware monitoramento bloqueada!");
            }
            else if (_resp.erro == 4)
            {
                Console.WriteLine(Console.Title + "> IP sofware monitoramento bloqueado!");
            }
            else if (_resp.erro == 5)
            {
                Console.WriteLine(Console.Title + "> Servidor ViaWeb não encontrado!");
            }
            else if (_resp.erro == 6)
            {
                Console.WriteLine(Console.Title + "> Servidor ViaWeb já existe!");
            }
            else if (_resp.erro == 7)
            {
                Console.WriteLine(Console.Title + "> Falha ao salvar configuracao no servidor!");
            }
            else if (_resp.erro == 8)
            {
                Console.WriteLine(Console.Title + "> ISEP não encontrado!");
            }
            else if (_resp.erro == 9)
            {
                Console.WriteLine(Console.Title + "> ISEP já existe!");
            }
            else if (_resp.erro == 10)
            {
                Console.WriteLine(Console.Title + "> Meio de comunicacao não encontrada!");
            }
            else if (_resp.erro == 11)
            {
                Console.WriteLine(Console.Title + "> Erro desconhecido!");
            }
        }

        /// <summary>
        /// Turns one command response into a panel snapshot. It finds the client through the maps
        /// filled when the command was dispatched, so an id never stored yields client 0 and a null
        /// GUID. Each "resposta" entry fills the SQL text or fields of one Parametros_painel.
        /// Unless a PGM switch was seen, the snapshot goes to MonitorarPainel and the command is
        /// marked answered.
        /// </summary>
        public static void TrataResposta(Resp _resp)
        {
            Boolean eAcionarPGM = false;

            // _resp.id is converted from text, so a non-numeric id throws into Read's catch.
            long idCliente = ComandoIDCliente[System.Convert.ToInt64(_resp.id)];
            string guidCliente = ComandoISEPCliente[System.Convert.ToInt64(_resp.id)];

            Parametros_painel _params_painel = new Parametros_painel();

            foreach (Resposta _rsp in _resp.resposta)
            {
                if (_rsp.cmd == "zonas")
                {
                    // Alarm status: the disparada value, replaced by 2 whenever the zone is
                    // inhibited.
                    int _disparada = _rsp.disparada;

                    if (_rsp.inibida == 1) _disparada = 2;

                    // Zone status starts at 8 and is overwritten by each flag checked below, so
                    // later checks win: batlow gives 6, tamper 5, aberta 7. Example: aberta=1 and
                    // tamper=1 gives 5.
                    int _zona = 8;

                    // status alarme....
                    switch (_rsp.aberta)
                    {
                        case 1:
                            _zona = 7;
                            break;
                        default:
                            break;
                    }

                    switch (_rsp.tamper)
                    {
                        case 1:
                            _zona = 5;
                            break;
                        default:
                            break;
                    }

                    switch (_rsp.batlow)
                    {
                        case 1:
                            _zona = 6;
                            break;
                        default:
                            break;
                    }

                    // One UPDATE per zone is appended to SQL_Complementar, keyed by client and
                    // zone number, and each marks the zone active and allowed to be annulled.
                    _params_painel.SQL_Complementar += " " +
                        "Update zonas set " +
                        "status_alarme=" + _disparada + ", " +
                        "status_zona=" + _zona + ", ativa=" + 1 + "," +
                        "temporizado=" + _rsp.temporizando + ", " +
                        "permissao_anula=1 where " +
                        "(id_cliente=" + idCliente + ") " +
                        " and " +
                        "(zona=" + _rsp.pos + ");";
                }
                else if (_rsp.cmd == "sirenes")
                {
                    _params_painel.Supervisao_sirene = _rsp.falha;
                    _params_painel.Sirene = _rsp.sobrecarga;
                }
                else if (_rsp.cmd == "particoes")
                {
                    // The next three appends build a single UPDATE per partition: arming state and
                    // alarm from the reply, plus fixed permission flags (stay arming 0, the others
                    // 1).
                    _params_painel.SQL_Complementar += " " +
                        "Update particoes set status_=" + _rsp.armado + ", " +
                        "alarme=" + _rsp.disparado + ", ";
                    _params_painel.SQL_Complementar += " " +
                        "permissao_desarma=" + 1 + ", permissao_armar=" + 1 + ", " +
                        "permissao_armar_stay=" + 0 + ", permissao_armar_away=" + 1 + ", " +
                        "particao_pronta=" + 1 + " ";
                    _params_painel.SQL_Complementar +=
                        "where (id_cliente=" + idCliente + ") and (numero_particao =" + _rsp.pos + ");";
                }
                else if (_rsp.cmd == "fontes")
                {
                    // Battery voltage, battery, AC and bus fault flags go into typed fields, not
                    // SQL.
                    _params_painel.Bateria_painel_nivel = System.Convert.ToDecimal(_rsp.tensao);
                    _params_painel.Bateria = _rsp.falha_bat;
                    _params_painel.AC = _rsp.falha_ac;
                    _params_painel.Barramento = _rsp.falha_over;
                }
                else if (_rsp.cmd == "relogio")
                {
                    // Date and time joined with one space into a single text value.
                    _params_painel.data_hora_painel = _rsp.data + " " + _rsp.hora;
                }
                else if (_rsp.cmd == "perif")
                {
                    // Only the peripheral at address 1 supplies the panel firmware version.
                    if (_rsp.end == 1)
                    {
                        _params_painel.Painel_Versao = _rsp.versao_fw;
                    }
                }
                else if (_rsp.cmd == "pgms")
                {
                    // Positions 1 to 16 map to their own fields; any other position is ignored.
                    if (_rsp.pos == 1) _params_painel.PGM_status_PGM1 = _rsp.acionado;
                    if (_rsp.pos == 2) _params_painel.PGM_status_PGM2 = _rsp.acionado;
                    if (_rsp.pos == 3) _params_painel.PGM_status_PGM3 = _rsp.acionado;
                    if (_rsp.pos == 4) _params_painel.PGM_status_PGM4 = _rsp.acionado;
                    if (_rsp.pos == 5) _params_painel.PGM_status_PGM5 = _rsp.acionado;
                    if (_rsp.pos == 6) _params_painel.PGM_status_PGM6 = _rsp.acionado;
                    if (_rsp.pos == 7) _params_painel.PGM_status_PGM7 = _rsp.acionado;
                    if (_rsp.pos == 8) _params_painel.PGM_status_PGM8 = _rsp.acionado;
                    if (_rsp.pos == 9) _params_painel.PGM_status_PGM9 = _rsp.acionado;
                    if (_rsp.pos == 10) _params_painel.PGM_status_PGM10 = _rsp.acionado;
                    if (_rsp.pos == 11) _params_painel.PGM_status_PGM11 = _rsp.acionado;
                    if (_rsp.pos == 12) _params_painel.PGM_status_PGM12 = _rsp.acionado;
                    if (_rsp.pos == 13) _params_painel.PGM_status_PGM13 = _rsp.acionado;
                    if (_rsp.pos == 14) _params_painel.PGM_status_PGM14 = _rsp.acionado;
                    if (_rsp.pos == 15) _params_painel.PGM_status_PGM15 = _rsp.acionado;
                    if (_rsp.pos == 16) _params_painel.PGM_status_PGM16 = _rsp.acionado;
                }
                else if (_rsp.cmd == "acionar" || _rsp.cmd == "desacionar")
                {
                    // Flags the whole response so the snapshot and the command reset below are
                    // skipped. A StatusPGM request is sent under the same command id, so its reply
                    // maps back to the same client and GUID.
                    eAcionarPGM = true;

                    ViaWeb _ViaWeb_ = new ViaWeb();
                    Send(_ViaWeb_.StatusPGM(Convert.ToInt64(_resp.id), guidCliente, 0, 0));
                }
            }

            if (!eAcionarPGM)
            {
                // The client id is narrowed to int for MonitorarPainel, which runs on a background
                // task.
                Task _t_ = new Task(() => Funcoes_Eventos_.MonitorarPainel(Convert.ToInt32(idCliente), _params_painel));
                _t_.Start();

                // Marks the command answered on another task, so the order against MonitorarPainel
                // is not fixed.
                recebe_resposta_comando(_resp.id);

                Console.WriteLine(Console.Title + ">   -[ STATUS DO PAINEL RECEBIDO ]-");
            }
        }

        /// <summary>
        /// AutoReset fires every 3 s whether or not the last poll has finished, and each tick
        /// starts a new task, so slow API calls can overlap.
        /// </summary>
        public static void novo_timer()
        {
            aTimer.AutoReset = true;
            aTimer.Interval = 3 * 1000;
            aTimer.Elapsed += (tick);
            aTimer.Start();
        }

        private static void tick(Object sender, ElapsedEventArgs e)
        {
            busca_comandos();
        }

        /// <summary>
        /// IPAddress.Parse throws on text that is not an address, and Convert.ToInt32 throws for
        /// ports outside the int range.
        /// </summary>
        private static EndPoint _myEndePoint(string _ip, long _porta)
        {
            return new IPEndPoint(IPAddress.Parse(_ip), Convert.ToInt32(_porta));
        }

        private static IPEndPoint _myIPEndePoint(EndPoint IDterminal)
        {
            string[] endpoint_ = IDterminal.ToString().Split(':');

            IPAddress ipAddressLocal = IPAddress.Parse(endpoint_[0]);

            int portaLocal = int.Parse(endpoint_[1]);
            return new IPEndPoint(ipAddressLocal, portaLocal);
        }

        // Funcoes_
        private static void Funcoes__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            // The numeric error code is not printed.
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
        }

        // Funcoes_Eventos_
        private static void Funcoes_Eventos__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
        }

        private static void Funcoes_Eventos__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);
        }

        private static void text_log(string log)
        {
            // Runs text_log_ on a pool task so the caller does not wait.
            Task _t_ = new Task(() => text_log_(log));
            _t_.Start();
        }

        public static void text_log_(string log)
        {
        }

        // retorna o numero formatado
        public static string formata_zero(string valor)
        {
            // The loop runs a+1 times because of <=, so text up to three characters becomes four.
            // Example: "7" gives a=2 and three zeros, making "0007"; "123" becomes "0123". Length
            // 4 or more gives a negative a and no padding.
            int a = 3 - valor.Length;

            for (int i = 0; i <= a; i++)
            {
                valor = valor.Insert(0, "0");
            }

            return valor;
        }

        private static void busca_comandos()
        {
            // Keeps the timer callback short; the HTTP work runs on a pool task.
            Task _t_ = new Task(() => busca_comandos_());
            _t_.Start();
        }

        /// <summary>
        /// Reads all pending commands with an authenticated GET. It dispatches rows of module type
        /// 5 that are not yet sent and are under 120 seconds old, and deletes type-5 rows older
        /// than that. Each dispatched row is sent as a ViaWeb message, reported back with
        /// marca_envia_comando, and its id is mapped to the client for the reply.
        /// </summary>
        private static void busca_comandos_()
        {
            try
            {
                WebRequest request = WebRequest.Create(new Uri("http://localhost:3001/API/comandostcp/"));
                request.Method = "GET";
                request.ContentType = "Application/json";
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("api:SENHA_API"));

                WebResponse response = request.GetResponse();

                using (Stream dataStream = response.GetResponseStream())
                {
                    string stringretorno = new StreamReader(dataStream).ReadToEnd();

                    // Bodies of three characters or fewer, such as an empty array, and the text
                    // "401" are skipped.
                    if (stringretorno.Length > 3)
                    {
                        if (stringretorno != "401")
                        {
                            // Wrapping the array under a "Cadastro" key lets Json.NET's DataSet
                            // converter build a table of that name from it.
                            stringretorno = "{\"Cadastro\": " + stringretorno + "}";

                            DataSet dt = JsonConvert.DeserializeObject<DataSet>(stringretorno);

                            foreach (DataRow row in dt.Tables["Cadastro"].Rows)
                            {
                                // The casts below require the converter's inferred types: whole
                                // numbers arrive as long, which is why every integer column is
                                // read with (long) and then narrowed.
                                DateTime dataProc = (DateTime)row["data"];

                                id_comando = (long)row["id"];

                                // Age is now minus the row's "data" in seconds. Example: a row
                                // stamped 10:00:00 polled at 10:01:30 is 90 s old and is
                                // dispatched; at 10:02:05 it is 125 s old and is deleted. A row
                                // exactly 120 s old matches neither branch.
                                if (((long)row["tipo_modulo"] == 5
                                    && (bool)row["status_comando"] == false
                                    && CalculaData(DateTime.Now, dataProc) < 120))
                                {
                                    EndPoint EndPointCliente = _myEndePoint((string)row["host_destino"], (long)row["porta_destino"]);

                                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - COMANDO RECEBIDO: " + (string)row["conta"] + " - " + (string)row["comando"]);

                                    // Testa se Reset
                                    string[] temporario_ = ((string)row["comando"]).Split(',');

                                    // Nothing is sent or closed here; the command is only marked
                                    // as sent.
                                    if ((string)row["comando"] == "Desconecta")
                                    {
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - Reiniciar conexão...");
                                    }
                                    else if ((string)row["comando"] == "ListaClientes")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.ListarClientes(ContadorID));

                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "TELA")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.StatusSistema((long)row["id"], (string)row["GuidConexao"]));
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "TIME")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.Calendario((long)row["id"], (string)row["GuidConexao"]));
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "ARM")
                                    {
                                        // zonas a anular na ativação
                                        string zonas_anular = "";
                                        // A pending annul list for this client is consumed here
                                        // and its slot reset to null, so it applies to this arming
                                        // only.
                                        if (ZonasAnularCliente[(long)row["id_cliente"]] != null)
                                        {
                                            zonas_anular = ZonasAnularCliente[(long)row["id_cliente"]];
                                            ZonasAnularCliente[(long)row["id_cliente"]] = null;
                                        }

                                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ Vazio ]-  ");

                                        // The four modes differ only in the fifth argument of
                                        // Armar: FORCE passes 1, and NRM, STAY and AWAY all pass
                                        // 0. Any other mode sends nothing and leaves the row
                                        // unmarked.
                                        if (temporario_[2] == "FORCE")
                                        { // forçado
                                            ViaWeb _ViaWeb_ = new ViaWeb();
                                            Send(_ViaWeb_.Armar((long)row["id"], (string)row["GuidConexao"], temporario_[3], 1, temporario_[1], zonas_anular));
                                            marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                        }
                                        else if (temporario_[2] == "NRM")
                                        {
                                            ViaWeb _ViaWeb_ = new ViaWeb();
                                            Send(_ViaWeb_.Armar((long)row["id"], (string)row["GuidConexao"], temporario_[3], 0, temporario_[1], zonas_anular));
                                            marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                        }
                                        else if (temporario_[2] == "STAY")
                                        {
                                            ViaWeb _ViaWeb_ = new ViaWeb();
                                            Send(_ViaWeb_.Armar((long)row["id"], (string)row["GuidConexao"], temporario_[3], 0, temporario_[1], zonas_anular));
                                            marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                        }
                                        else if (temporario_[2] == "AWAY")
                                        {
                                            ViaWeb _ViaWeb_ = new ViaWeb();
                                            Send(_ViaWeb_.Armar((long)row["id"], (string)row["GuidConexao"], temporario_[3], 0, temporario_[1], zonas_anular));
                                            marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                        }
                                    }
                                    else if (temporario_[0] == "DSM")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.Desarmar((long)row["id"], (string)row["GuidConexao"], temporario_[3], temporario_[1]));
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "StatusPGM")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.StatusPGM((long)row["id"], (string)row["GuidConexao"], 0, 0));
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "PGM")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        // acionar
                                        if (temporario_[2] == "A")
                                        {
                                            Send(_ViaWeb_.AcionaPGM((long)row["id"], (string)row["GuidConexao"], Convert.ToInt32(temporario_[1]), 0));
                                        }
                                        else if (temporario_[2] == "D")
                                        {
                                            Send(_ViaWeb_.DesacionaPGM((long)row["id"], (string)row["GuidConexao"], Convert.ToInt32(temporario_[1])));
                                        }
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "ANLR")
                                    {
                                        // Any ANLR resets the client's list to an empty string
                                        // first, so an action other than A stores "", and the next
                                        // ARM then sends no annulled zones.
                                        ZonasAnularCliente[(long)row["id_cliente"]] = "";

                                        string acao_ = temporario_[2];
                                        string[] zonas_ = temporario_[1].Split('.');

                                        // ativar
                                        if (acao_ == "A")
                                        {
                                            string lista_zonas = string.Empty;

                                            // Keeps zones whose flag is 1, comma-joined. Example:
                                            // "3:1.4:0.7:1" becomes "3,7".
                                            for (int i = 0; i <= zonas_.Length - 1; i++)
                                            {
                                                string[] zona_ = zonas_[i].Split(':');

                                                if (int.Parse(zona_[1]) == 1)
                                                {
                                                    if (lista_zonas.Length > 0) lista_zonas += ",";
                                                    lista_zonas += zona_[0];
                                                }
                                            }

                                            ZonasAnularCliente[(long)row["id_cliente"]] += lista_zonas;
                                        }

                                        // Nothing goes to the receiver for ANLR, so the row is
                                        // closed with a message instead of being marked as sent.
                                        processa_comando_sem_enviar(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "ARM_SENHA")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.Armar((long)row["id"], (string)row["GuidConexao"], temporario_[3], 0, temporario_[1], ""));
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "DSM_SENHA")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.Desarmar((long)row["id"], (string)row["GuidConexao"], temporario_[3], temporario_[1]));
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "ANLR_SENHA")
                                    {
                                    }
                                    else if (temporario_[0] == "PGM_SENHA")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        // acionar
                                        if (temporario_[2] == "A")
                                        {
                                            Send(_ViaWeb_.AcionaPGM((long)row["id"], (string)row["GuidConexao"], Convert.ToInt32(temporario_[1]), 0));
                                        }
                                        else if (temporario_[2] == "D")
                                        {
                                            Send(_ViaWeb_.DesacionaPGM((long)row["id"], (string)row["GuidConexao"], Convert.ToInt32(temporario_[1])));
                                        }
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "STATUS")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.StatusSistema((long)row["id"], (string)row["GuidConexao"]));
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "USUARIO")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.AddUsuario((long)row["id"], (string)row["GuidConexao"], Convert.ToInt32(temporario_[1]), temporario_[2]));
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "LERSENHA")
                                    {
                                        ViaWeb _ViaWeb_ = new ViaWeb();
                                        Send(_ViaWeb_.LerSenha((long)row["id"], (string)row["GuidConexao"], Convert.ToInt32(temporario_[1])));
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }
                                    else if (temporario_[0] == "novo")
                                    {
                                    }
                                    else
                                    {
                                        // Comando não implementado
                                        marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                    }

                                    // guarda o cliente do comando para a resposta
                                    ComandoIDCliente[(long)row["id"]] = (long)row["id_cliente"];
                                    // Runs after every branch, including the unknown and empty
                                    // ones, so any dispatched id can be resolved when its reply
                                    // arrives.
                                    ComandoISEPCliente[(long)row["id"]] = (string)row["GuidConexao"];
                                }
                                else if (((long)row["tipo_modulo"] == 5
                                    && CalculaData(DateTime.Now, dataProc) > 120))
                                {
                                    // Não Deixa enchar o buffer de comandos
                                    limpa_comando_tcp((long)row["id"]);
                                }
                            }
                        }
                    }
                }
                // Closed only after every row has been handled, so the marca_envia_comando calls
                // in the loop run while this response is still open.
                response.Close();
                response.Dispose();

                // A full collection and finalizer wait runs after every poll, on this pool thread.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (WebException e)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(Console.Title + "> Erro -> Busca Comando: " + e.Message);
                Console.ResetColor();

                limpa_comando_tcp(id_comando);

                Log4Net.LogHelper.WriteLog(typeof(ViaWeb), e);
            }
        }

        /// <summary>
        /// Signed, whole seconds from Fim to Inicio. Positive means Fim is earlier; a fractional
        /// value is rounded by Convert.ToInt64 (90.4 gives 90).
        /// </summary>
        private static long CalculaData(DateTime Inicio, DateTime Fim)
        {
            return Convert.ToInt64((Inicio - Fim).TotalSeconds);
        }

        /// <summary>
        /// Reports a command as sent and not yet answered. It PUTs status_comando true, resposta
        /// "FF" and status_resposta false to the command's URL, and runs synchronously on the
        /// caller's thread.
        /// </summary>
        private static void marca_envia_comando(int id)
        {
            try
            {
                Uri _Uri = new Uri("http://localhost:3001/API/comandostcp/" + id);

                string comando_ = "";
                // status_resposta false here is what separates this from reseta_comando, which
                // later sets it true once the panel has answered.
                comando_ += "{\"status_comando\": true,";
                comando_ += "\"resposta\": \"FF\",";
                comando_ += "\"status_resposta\": false}";

                byte[] encodedbytes = Encoding.UTF8.GetBytes(comando_.ToString());

                WebRequest request = WebRequest.Create(_Uri);

                request.Method = "PUT";
                request.ContentLength = encodedbytes.Length;
                request.ContentType = "application/json";
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("api:SENHA_API"));

                using (Stream s = request.GetRequestStream())
                {
                    s.Write(encodedbytes, 0, encodedbytes.Length);
                    s.Close();
                }

                WebResponse response = request.GetResponse();
                new StreamReader(response.GetResponseStream()).ReadToEnd();

                response.Close();
                response.Dispose();

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (WebException e)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(Console.Title + "> Erro -> Marca Envia Comando: " + e.Message);
                Console.ResetColor();
            }
        }

        /// <summary>
        /// Closes a command that needs no panel round trip. Both status fields are set true, and
        /// the response text tells the user that the annulment takes effect at the next arming of
        /// the area.
        /// </summary>
        private static void processa_comando_sem_enviar(int id)
        {
            try
            {
                Uri _Uri = new Uri("http://localhost:3001/API/comandostcp/" + id);

                string comando_ = "";
                comando_ += "{\"status_comando\": true,";
                comando_ += "\"resposta\": \"A anulação sera efetivada na proxima ativação da área!\",";
                comando_ += "\"status_resposta\": true}";

                byte[] encodedbytes = Encoding.UTF8.GetBytes(comando_.ToString());

                WebRequest request = WebRequest.Create(_Uri);

                request.Method = "PUT";
                request.ContentLength = encodedbytes.Length;
                request.ContentType = "application/json";
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("api:SENHA_API"));

                using (Stream s = request.GetRequestStream())
                {
                    s.Write(encodedbytes, 0, encodedbytes.Length);
                    s.Close();
                }

                WebResponse response = request.GetResponse();
                new StreamReader(response.GetResponseStream()).ReadToEnd();

                response.Close();
                response.Dispose();

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (WebException e)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                // The error text is the same as in marca_envia_comando, so the log line does not
                // show which call failed.
                Console.WriteLine(Console.Title + "> Erro -> Marca Envia Comando: " + e.Message);
                Console.ResetColor();
            }
        }

        /// <summary>
        /// Called when a panel reply has been applied. It runs the PUT on a task so the socket
        /// callback is not held up.
        /// </summary>
        private static void recebe_resposta_comando(string idComando)
        {
            Task _t_ = new Task(() => reseta_comando(idComando));
            _t_.Start();
        }

        /// <summary>
        /// Marks the command both sent and answered (both flags true) with resposta "FF".
        /// </summary>
        private static void reseta_comando(string idComando)
        {
            try
            {
                Uri _Uri = new Uri("http://localhost:3001/API/comandostcp/" + idComando);

                string comando_ = "";
                comando_ += "{\"status_comando\": true,";
                comando_ += "\"resposta\": \"FF\",";
                comando_ += "\"status_resposta\": true}";

                byte[] encodedbytes = Encoding.UTF8.GetBytes(comando_.ToString());

                WebRequest request = WebRequest.Create(_Uri);

                request.Method = "PUT";
                request.ContentLength = encodedbytes.Length;
                request.ContentType = "application/json";
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("api:SENHA_API"));

                using (Stream s = request.GetRequestStream())
                {
                    s.Write(encodedbytes, 0, encodedbytes.Length);
                    s.Close();
                }

                WebResponse response = request.GetResponse();
                new StreamReader(response.GetResponseStream()).ReadToEnd();

                response.Close();
                response.Dispose();

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (WebException)
            {
                // Any web failure is reported only as a buffer reset, and the command status is
                // left as it was.
                Console.ForegroundColor = ConsoleColor.DarkYellow;
                Console.WriteLine(Console.Title + "> Buffer de comandos resetado....");
                Console.ResetColor();
            }
        }

        /// <summary>
        /// Starts resposta_comando_ on a pool task.
        /// </summary>
        private static void resposta_comando(string dados)
        {
            Task _t_ = new Task(() => resposta_comando_(dados));
            _t_.Start();
        }

        /// <summary>
        /// Expects semicolon fields "ID;&lt;id&gt;;…;&lt;text&gt;" or
        /// "CONTA;&lt;account&gt;;&lt;function&gt;;&lt;text&gt;". The fourth field becomes the
        /// response text. ID targets that command's URL; CONTA targets command 0 and adds the
        /// function and account fields. Only those two prefixes set a target URL.
        /// </summary>
        private static void resposta_comando_(object parametros)
        {
            string dados = (string)parametros;

            try
            {
                // At least four fields are needed, since the fourth is read for every prefix.
                string[] temporario_ = dados.Split(';');
                string _Uri = string.Empty;

                if (temporario_[0] == "ID")
                    _Uri = "http://localhost:3001/API/comandostcp/" + temporario_[1];
                else if (temporario_[0] == "CONTA")
                    _Uri = "http://localhost:3001/API/comandostcp/0";

                Uri requestUriString = new Uri(_Uri);

                string comando_ = "";
                comando_ += "{\"status_comando\": true,";
                comando_ += "\"resposta\": \"" + temporario_[3] + "\",";
                comando_ += "\"status_resposta\": true";

                if (temporario_[0] == "CONTA")
                {
                    comando_ += ",\"funcao\": \"" + temporario_[2] + "\"";
                    comando_ += ",\"conta\": \"" + temporario_[1] + "\"";
                }

                comando_ += "}";

                byte[] encodedbytes = Encoding.UTF8.GetBytes(comando_.ToString());

                WebRequest request = WebRequest.Create(requestUriString);

                request.Method = "PUT";
                request.ContentLength = encodedbytes.Length;
                request.ContentType = "application/json";
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("api:SENHA_API"));

                using (Stream s = request.GetRequestStream())
                {
                    s.Write(encodedbytes, 0, encodedbytes.Length);
                    s.Close();
                }

                WebResponse response = request.GetResponse();
                string stringretorno = new StreamReader(response.GetResponseStream()).ReadToEnd();

                // Only a body of exactly "200" counts as success; anything else is printed as an
                // unexpected reply.
                if (stringretorno == "200")
                {
                    Console.WriteLine(Console.Title + "> Reposta do comando processada e restransmitida...");
                }
                else
                {
                    Console.WriteLine(Console.Title + "> Respota Inesperada: " + stringretorno);
                }

                response.Close();
                response.Dispose();

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (WebException e)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(Console.Title + "> Erro -> Reposta Comando : " + e.Message);
                Console.ResetColor();
            }
        }

        /// <summary>
        /// Runs the DELETE on a pool task so the poll loop can go on.
        /// </summary>
        public static void limpa_comando_tcp(long id)
        {
            Task _t_ = new Task(() => limpa_comando_tcp_(id));
            _t_.Start();
        }

        /// <summary>
        /// The argument must be a boxed long, because (long) unboxing fails for other types. Unlike
        /// the PUT helpers, this catches every exception and also writes it through log4net.
        /// </summary>
        public static void limpa_comando_tcp_(object _id)
        {
            int id = Convert.ToInt32((long)_id);

            try
            {
                WebRequest request = WebRequest.Create(new Uri("http://localhost:3001/API/comandostcp/" + id.ToString()));
                request.Method = "DELETE";
                request.ContentType = "Application/json";
                request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("api:SENHA_API"));

                // The request stream is opened and closed without a body before the response is
                // read.
                Stream dataStream = request.GetRequestStream();
                dataStream.Close();

                WebResponse response = request.GetResponse();
                // Prints the HTTP status text, such as "OK", before the body check.
                Console.WriteLine(((HttpWebResponse)response).StatusDescription);

                using (dataStream = response.GetResponseStream())
                {
                    string stringretorno = new StreamReader(dataStream).ReadToEnd();

                    // The removal message is printed only when the body is exactly "200".
                    if (stringretorno == "200")
                    {
                        Console.WriteLine(Console.Title + "> Comando Removido do Buffer, exedeu o tempo de espera de resposta! ");
                    }
                }

                response.Close();
                response.Dispose();

                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception e)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(Console.Title + "> Erro -> Limpa Comando: " + e.Message);
                Console.ResetColor();
                Log4Net.LogHelper.WriteLog(typeof(ViaWeb), e);
            }
        }

        /// <summary>
        /// State of the single receiver connection: the client, its network stream, a read buffer
        /// sized to the socket's receive buffer, the text gathered for the current message, and the
        /// auto-reset event that Read sets to let Connection's loop issue the next read.
        /// </summary>
        private struct MyClient
        {
            public TcpClient client;
            public NetworkStream stream;
            public byte[] buffer;
            public StringBuilder data;
            public EventWaitHandle handle;
        }
    }
}
