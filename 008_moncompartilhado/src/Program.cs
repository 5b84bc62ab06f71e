/*
 * Runs one pass of a shared-monitoring job from the console. Each DB event is flagged so it goes
 * to the stations once its wait time has passed. The static constructor assigns the two Funcoes
 * helper objects through their properties, which attaches console handlers to their error and log
 * events. Main then starts a single background thread running Ocorrencias and waits for it.
 * Ocorrencias sends two UPDATE statements in one batch, prints how many rows were reported and
 * closes the connection.
 */
using System;
using System.Linq;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace moncompartilhado
{
    class Program
    {
        private static Funcoes.Funcoes_comum _Funcoes_;
        public static Funcoes.Funcoes_comum Funcoes_
        {
            // Synchronized on a static accessor locks on the Program type, so these getters and
            // setters never run concurrently with each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return _Funcoes_; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Detaching the old instance's handlers before replacing it keeps a swapped-out
                // object from still writing to the console. Assigning the same object twice would
                // otherwise subscribe its handlers twice.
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

        private static Funcoes.Funcoes_Eventos _Funcoes_Eventos_;
        public static Funcoes.Funcoes_Eventos Funcoes_Eventos_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return _Funcoes_Eventos_; }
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

        public static Funcoes._banco_dados BancoDados_ = new Funcoes._banco_dados();

        private static bool[] permanencias = new bool[1000000000];

        /// <summary>
        /// Going through the properties rather than the fields is what attaches the event handlers.
        /// </summary>
        static Program()
        {
            Funcoes_ = new Funcoes.Funcoes_comum();
            Funcoes_Eventos_ = new Funcoes.Funcoes_Eventos();
        }

        static void Main(string[] args)
        {
            Console.WriteLine();
            Console.WriteLine("AGENDA MOD. MONITORAMENTO COMPARTILHADO 1.0 " + DateTime.Now);
            Console.WriteLine("Sysmon>");
            Console.WriteLine();

            System.Console.Title = "Monitoramento Compartilhado";
            // The thread is a background thread, so it would be killed if Main returned. The Join
            // below keeps the process alive until Ocorrencias finishes.
            Thread th = new Thread(Ocorrencias);
            th.Priority = ThreadPriority.Highest;
            th.IsBackground = true;
            th.Start();

            th.Join();// Join to block calling thread until th is completed
        }



        static void Ocorrencias()
        {
            Funcoes._banco_dados bco_dados = new Funcoes._banco_dados();
            string SQL = string.Empty;

            Console.WriteLine(System.Console.Title + "> Buscando Atendimentos aguardando atendimento....");

            // Type 4 rows wait a per-client number of seconds read from clientes. For example, if
            // data_inicio was 90 seconds ago and the client's callback time is 60, the row is set
            // to na_tela=1.
            SQL = SQL + "UPDATE ocorrencias set na_tela=1 ";
            SQL = SQL + "where (tipo=4) and (status=0) and (na_tela=0) ";
            SQL = SQL + "and (TIMESTAMPDIFF( SECOND,data_inicio ,NOW()) >= (SELECT monitoramento_compartilhado_tempo_callback from clientes where id=ocorrencias.id_cliente));" ?? "";
            SQL = SQL  ?? "";
            // All other types wait a global number of minutes from configuracoes. If that is 5 and
            // the row started 3 minutes ago, the row stays unchanged.
            SQL = SQL + "UPDATE ocorrencias set na_tela=1 ";
            SQL = SQL + "where ( NOT tipo=4) and (status=0) and (na_tela=0) ";
            SQL = SQL + "and (TIMESTAMPDIFF( MINUTE,data_inicio ,NOW()) >= (SELECT tempo_espera_antendimento from configuracoes));" ?? "";

            try
            {
                int ret=  bco_dados.ExecuteSQL(SQL);
                // A negative return matches neither branch and prints nothing.
                if (ret == 0)
                {
                    Console.WriteLine(System.Console.Title + "> Nenhum atendimento pendente!");
                }
                else if (ret >= 1)
                {
                    Console.WriteLine(System.Console.Title + "> " + ret + " atendimento(s) enviados para as estações!");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(System.Console.Title + ">  Erro- Monitoramento Compartilhado, " + ex.Message);
                // Waits for a key so the error stays on screen before the finally block runs.
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey(true);
            }
            finally
            {
                // Runs after success or failure, so the connection is always closed and the
                // completion message still appears after an error.
                bco_dados.CloseConnection();
                Console.WriteLine(System.Console.Title + "> Monitoramento Compartilhado, Atualizado!");
            }
        }
        private static void Funcoes__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            // Errors from Funcoes_comum are shown in red. The color is reset afterwards so later
            // output is unaffected.
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(System.Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
            Console.ResetColor();
        }

        private static void Funcoes__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);
        }

        private static void Funcoes_Eventos__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            // Same message as the Funcoes_comum error handler, but without the color change.
            Console.WriteLine(System.Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
        }

        private static void Funcoes_Eventos__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);
        }

    }
}
