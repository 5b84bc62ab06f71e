/*
 * A console receiver that accepts panel connections through TCPServer and handles every frame in
 * ProcessaPacote. Each frame is decoded by its CMD byte with Callazo_ATM, recorded through the
 * Funcoes_* helpers, and answered with ACK or NACK. Conectados tracks live connections: server
 * events write to it and the timer thread reads it. Every 2 seconds busca_comandos_ reads queued
 * command text from the clients table. It then sends that text only to panels present in
 * Conectados.
 */
using System;
using System.Data;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Funcoes;
using Log4Net;
using MySql.Data.MySqlClient;

[assembly: InternalsVisibleTo("TCP_Callazo.Tests")]

namespace TCP_CALLAZO
{
    /// <summary>
    /// Receptor Callazo: started by the supervisor as "TCP_Callazo.exe -I porta ip mostraDepuracao".
    /// Each frame read from a panel is TAM, CMD, ..., CKS; CMD picks the decoder of Callazo_ATM.
    /// </summary>
    static class TCP_Callazo
    {
        /// <summary>
        /// Set from the fourth argument; when true, each received frame is dumped in hex.
        /// </summary>
        static private bool mostraDepuracao = false;
        private static System.Timers.Timer aTimer = new System.Timers.Timer();
        public static TCPServer.TCPServer TCP_Server { get; set; }
        /// <summary>
        /// A single decoder shared by the receive handler and the command timer.
        /// </summary>
        private static Callazo_ATM Callazo_ = new Callazo_ATM();
        // Panels connected to this receiver (GuidConexao): only these get their queued commands.
        private static System.Collections.Concurrent.ConcurrentDictionary<string, EndPoint> Conectados = new System.Collections.Concurrent.ConcurrentDictionary<string, EndPoint>();

        private static Funcoes_comum _Funcoes_;
        private static Funcoes_Eventos _Funcoes_Eventos_;
        private static Funcoes_Callazo_ATM _Funcoes_Callazo_;

        /// <summary>
        /// The helpers are assigned through the property setters, so their Erro_ and Log_ events
        /// get attached to the console handlers.
        /// </summary>
        static TCP_Callazo()
        {
            Funcoes_ = new Funcoes_comum();
            Funcoes_Eventos_ = new Funcoes_Eventos();
            Funcoes_Callazo_ = new Funcoes_Callazo_ATM();
        }

        public static Funcoes_comum Funcoes_
        {
            // MethodImplOptions.Synchronized on static accessors locks on the type, so swapping a
            // helper and reading it never interleave.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get => _Funcoes_;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The handler is detached from the old instance before attaching it to the new
                // one, so replacing a helper never leaves duplicate subscriptions.
                if (_Funcoes_ != null) _Funcoes_.Erro_ -= Funcoes__Erro_;
                _Funcoes_ = value;
                if (_Funcoes_ != null) _Funcoes_.Erro_ += Funcoes__Erro_;
            }
        }

        public static Funcoes_Eventos Funcoes_Eventos_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get => _Funcoes_Eventos_;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_Funcoes_Eventos_ != null) _Funcoes_Eventos_.Erro_ -= Funcoes__Erro_;
                if (_Funcoes_Eventos_ != null) _Funcoes_Eventos_.Log_ -= Funcoes__Log_;
                _Funcoes_Eventos_ = value;
                if (_Funcoes_Eventos_ != null) _Funcoes_Eventos_.Erro_ += Funcoes__Erro_;
                if (_Funcoes_Eventos_ != null) _Funcoes_Eventos_.Log_ += Funcoes__Log_;
            }
        }

        public static Funcoes_Callazo_ATM Funcoes_Callazo_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get => _Funcoes_Callazo_;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_Funcoes_Callazo_ != null) _Funcoes_Callazo_.Erro_ -= Funcoes__Erro_;
                if (_Funcoes_Callazo_ != null) _Funcoes_Callazo_.Log_ -= Funcoes__Log_;
                _Funcoes_Callazo_ = value;
                if (_Funcoes_Callazo_ != null) _Funcoes_Callazo_.Erro_ += Funcoes__Erro_;
                if (_Funcoes_Callazo_ != null) _Funcoes_Callazo_.Log_ += Funcoes__Log_;
            }
        }

        static void Main(string[] arg_)
        {
            try
            {
                Console.Title = "Callazo";
                Console.WriteLine(Console.Title + "> Iniciando Receptor Callazo...");
                // At least four arguments are required: with fewer, the index throws and the catch
                // reports that the module could not start. Convert.ToBoolean accepts "true" or
                // "false" in any case; other text also ends startup.
                if (arg_[3] != null) mostraDepuracao = Convert.ToBoolean(arg_[3]);
                LogHelper.Setup("TCP_Callazo");

                TCP_Server = new TCPServer.TCPServer();
                TCP_Server.Atividade += (mensagem) => Console.WriteLine(Console.Title + "> " + mensagem);
                TCP_Server.Erro_ += (IDTerminal, EndPointCliente, mensagem, ex) => Console.WriteLine(Console.Title + "> " + mensagem + " " + ex.Message);
                TCP_Server.DadosRecibidos += ProcessaPacote;
                // Keyed by the connection Guid as text; a repeated connection with the same Guid
                // replaces the stored endpoint.
                TCP_Server.NovaConexao += (IDTerminal, EndPointCliente) => Conectados[IDTerminal.ToString()] = EndPointCliente;
                TCP_Server.ConexaoTerminada += (IDTerminal, EndPointCliente) =>
                {
                    Conectados.TryRemove(IDTerminal.ToString(), out _);
                    // The address and port go to desconecta_host as text.
                    Funcoes_.desconecta_host(((IPEndPoint)EndPointCliente).Address.ToString(), ((IPEndPoint)EndPointCliente).Port.ToString());
                };

                // Timer de 2 seg: envia os comandos na fila (clientes.comando_tcp)
                novo_timer();
                // arg_[1] is the port and arg_[2] the address to listen on; arg_[0] is not read.
                TCP_Server.Start(arg_[2], Convert.ToInt32(arg_[1]));
            }
            catch (Exception erro)
            {
                Console.WriteLine(Console.Title + "> Não foi possivel iniciar o modulo - erro: " + erro.Message);
            }
        }

        private static void ProcessaPacote(Guid IDTerminal, EndPoint EndPointCliente, byte[] dados)
        {
            // The server reuses its read buffer: keep a copy.
            byte[] pacote_ = (byte[])dados.Clone();
            string host = ((IPEndPoint)EndPointCliente).Address.ToString();
            string porta = ((IPEndPoint)EndPointCliente).Port.ToString();
            try
            {
                // The dump covers TAM + 2 bytes: a frame with TAM 1 is dumped as three bytes.
                if (mostraDepuracao) Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + BitConverter.ToString(pacote_, 0, pacote_[0] + 2) + " ]- RECIVE");
                // Byte 1 is CMD; it picks the decoder.
                switch (pacote_[1])
                {
                    case 0x43: // conexão do módulo
                        Callazo_ATM.conexao_ conexao_ = Callazo_.conexao(pacote_);
                        // The connection is recorded and the module configured before the ACK, so
                        // the panel is only acknowledged after both calls returned.
                        Funcoes_Callazo_.atualiza_conexao_callazo_ATM(conexao_.conta, IDTerminal, host, porta, true, conexao_.canal);
                        Funcoes_Callazo_.configura_modulo_callazo_ATM(IDTerminal, host, porta, conexao_.MAC, conexao_.conta, conexao_.canal);
                        TCP_Server.EnviarDatos(IDTerminal, new byte[] { Callazo_.ACK_() });
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[CONTA: " + conexao_.conta + " MAC: " + conexao_.MAC + " ]- PEDIDO CONEXAO!");
                        break;
                    case 0x46: // evento ("F" or "f")
                    case 0x66:
                        Callazo_ATM.evento_ evento_ = Callazo_.Evento(pacote_);
                        // The event insert runs on its own task, so the ACK below does not wait
                        // for the database. The lambda captures evento_ and IDTerminal.
                        new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, evento_.Conta, evento_.Evento, evento_.Particao, evento_.Us_Zn, "0", Callazo_.Evento_canal(evento_.CANAL), "0")).Start();
                        TCP_Server.EnviarDatos(IDTerminal, new byte[] { Callazo_.ACK_() });
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[CONTA: " + evento_.Conta + " EVT: " + evento_.Evento + " PART: " + evento_.Particao + " U/Z: " + evento_.Us_Zn + " " + Callazo_.Evento_canal(evento_.CANAL) + "]");
                        break;
                    case 0xC0:
                        Callazo_ATM.Versao_ versao_ = Callazo_.Versao(pacote_);
                        // The client id is looked up from the connection Guid, so version and
                        // model updates depend on an earlier 0x43 connection having been recorded.
                        Funcoes_Callazo_.ajusta_versao_callazo_ATM(Funcoes_.Dados_Socket_cliente(IDTerminal).id_cliente, versao_.versao);
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ VERSAO: " + versao_.versao + " ]-");
                        break;
                    case 0xC2:
                        Callazo_ATM.Modelo_ modelo_ = Callazo_.Modelo(pacote_);
                        Funcoes_Callazo_.ajusta_modelo_callazo_ATM(Funcoes_.Dados_Socket_cliente(IDTerminal).id_cliente, modelo_.Modelo);
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + modelo_.Modelo + " ]- Modelo Ajustado !");
                        break;
                    case 0xC4:
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ MAC: " + Callazo_.MAC(pacote_).MAC + " ]-");
                        break;
                    case 0xC5:
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ IMEI: " + Callazo_.IMEI(pacote_).IMEI + " ]-");
                        break;
                    case 0xD1:
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ NIVEL SINAL: " + Callazo_.SINAL(pacote_).REPOSTA + " ]-");
                        break;
                    case 0xD3:
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ GPRS PRESENTE: " + Callazo_.MODEM_GPRS(pacote_).PRESENTE + " ]-");
                        break;
                    case 0x80:
                        // TAM 1: the panel asks for the clock (as Solicita_Data_Hora); TAM 8: it sends its clock.
                        if (pacote_[0] == 0x01)
                        {
                            Callazo_.SOLICITADA_DATA_HORA(pacote_);
                            TCP_Server.EnviarDatos(IDTerminal, Callazo_.Envia_Data_Hora_());
                            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ DATA HORA ENVIADA ]-");
                        }
                        else
                        {
                            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ DATA HORA PAINEL: " + Callazo_.DATA_HORA(pacote_).DATA_TIME + " ]-");
                        }
                        break;
                    default:
                        // An unknown CMD is answered with NACK and nothing is stored.
                        TCP_Server.EnviarDatos(IDTerminal, new byte[] { Callazo_.NACK_() });
                        break;
                }
            }
            catch (Exception e)
            {
                // A decoder or database failure is logged to file and console, and the panel gets
                // a NACK.
                LogHelper.WriteLog(typeof(TCP_Callazo), e);
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " Erro> " + e.Message);
                TCP_Server.EnviarDatos(IDTerminal, new byte[] { Callazo_.NACK_() });
            }
        }

        /// <summary>
        /// Envia o comando na fila para central....
        /// </summary>
        public static void novo_timer()
        {
            // Call this once: each call adds another Elapsed handler to the same timer, and the
            // handler runs on a thread-pool thread every 2000 ms.
            aTimer.AutoReset = true;
            aTimer.Interval = 2000;
            aTimer.Elapsed += new System.Timers.ElapsedEventHandler(tick);
            aTimer.Start();
        }

        private static void tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            busca_comandos_();
        }

        /// <summary>
        /// comando_tcp holds one or more Comandos_rev_* texts separated by ';' (as enviar_comando_tcp_ATM
        /// splits it). A panel whose version starts with "1" gets Comandos_rev_1, every other Comandos_rev_5.
        /// </summary>
        private static void busca_comandos_()
        {
            Conecta_dados banco_ = new Conecta_dados();
            try
            {
                // Only rows with a non-empty queue and the mode and status values written here are
                // read.
                DataSet data_ = banco_.ExecuteDS("select id, GuidConexao, comando_tcp, jfl_versao from clientes where (tipo_mod_ip=3) and (status_conexao_ip=2) and (comando_tcp<>'');");
                foreach (DataRow row in data_.Tables[0].Rows)
                {
                    // Panels not connected to this receiver are skipped, and their queue stays in
                    // place for a later tick.
                    if (!Conectados.ContainsKey(row["GuidConexao"].ToString())) continue;
                    // The queue is cleared before sending, so each queued text is sent at most
                    // once; the reader is closed straight away to free the connection.
                    banco_.ExecuteDR("update clientes set comando_tcp='' where id=@id;", new MySqlParameter("@id", row["id"])).Close();
                    // For example "A;B;" yields "A" and "B"; the trailing empty piece is dropped.
                    foreach (string comando in row["comando_tcp"].ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // For example jfl_versao "1.3" selects Comandos_rev_1, while "5.0" or
                        // "2.1" selects Comandos_rev_5.
                        byte[] comando_ = row["jfl_versao"].ToString().StartsWith("1") ? Callazo_.Comandos_rev_1(comando) : Callazo_.Comandos_rev_5(comando);
                        TCP_Server.EnviarDatos(Guid.Parse(row["GuidConexao"].ToString()), comando_);
                        Console.WriteLine(Console.Title + "> -[ " + comando + " ]-[ " + BitConverter.ToString(comando_) + " ]- COMANDO ENVIADO");
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(typeof(TCP_Callazo), e);
                Console.WriteLine(Console.Title + "> Erro Comandos> " + e.Message);
            }
            finally
            {
                // Every tick opens its own Conecta_dados, which is closed and disposed here
                // whether or not the tick failed.
                banco_.CloseConnection();
                banco_.Dispose();
            }
        }

        /// <summary>
        /// Prints the function name and log text; the error code is not shown.
        /// </summary>
        private static void Funcoes__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
        }

        private static void Funcoes__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);
        }
    }
}
