/*
 * Runs one supervision pass over client failure flags when automatic supervision is enabled in the
 * settings. Main starts a thread and waits for it; the thread queries active supervised clients
 * with any failure flag set. Each failure lasting more than the configured number of hours opens a
 * service order or updates one through OrdensServico_. Static properties hold the settings, helper
 * and service-order objects; their setters move the Erro_ and Log_ handlers from the old instance
 * to the new one. Every handler prints to the console with Console.Title as its prefix.
 */
using Funcoes;
using System;
using System.Threading;
using MySql.Data.MySqlClient;

namespace supervisao
{
    class Program
    {
        
        private static Configuracoes _configs_;

        /// <summary>
        /// Synchronized on a static accessor locks on the Program type, so swaps and reads from
        /// Main and the worker thread do not interleave.
        /// </summary>
        public static Configuracoes configs_
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get
            {
                return _configs_;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Detaching before the swap stops a replaced instance from still printing here. It
                // also means assigning the same object twice ends with one subscription, not two.
                if (_configs_ != null)
                {
                    _configs_.Erro_ -= Configuracoes__Erro_;
                    _configs_.Log_ -= Configuracoes__Log_;
                }
                _configs_ = value;
                if (_configs_ != null)
                {
                    _configs_.Erro_ += Configuracoes__Erro_;
                    _configs_.Log_ += Configuracoes__Log_;
                }
            }
        }

        private static Funcoes_comum _Funcoes_;

        /// <summary>
        /// Same swap pattern as configs_, wired to the Funcoes handlers.
        /// </summary>
        public static Funcoes_comum Funcoes_
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get
            {
                return _Funcoes_;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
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

        private static Funcoes_Eventos _Funcoes_Eventos_;

        /// <summary>
        /// Same swap pattern, wired to the Funcoes_Eventos handlers.
        /// </summary>
        public static Funcoes_Eventos Funcoes_Eventos_
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get
            {
                return _Funcoes_Eventos_;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_Funcoes_Eventos_ != null)
                {
                    _Funcoes_Eventos_.Erro_ -=Funcoes_Eventos__Erro_;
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
        /// Assigning through the property setters rather than the fields is what subscribes the
        /// console handlers. All four are set here before Main runs.
        /// </summary>
        static Program()
        {
            Funcoes_ = new Funcoes_comum();
            Funcoes_Eventos_ = new Funcoes_Eventos();
            configs_ = new Configuracoes();
            OrdensServico_ = new OrdensServico();
        }

        private static OrdensServico _OrdensServico_;

        /// <summary>
        /// Same swap pattern, wired to the Ordem_Servico handlers that inicia_manutencao relies on
        /// for its messages.
        /// </summary>
        public static OrdensServico OrdensServico_
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get
            {
                return _OrdensServico_;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_OrdensServico_ != null)
                {
                    _OrdensServico_.Erro_ -= Ordem_Servico__Erro_;
                    _OrdensServico_.Log_ -= Ordem_Servico__Log_;
                }
                _OrdensServico_ = value;
                if (_OrdensServico_ != null)
                {
                    _OrdensServico_.Erro_ += Ordem_Servico__Erro_;
                    _OrdensServico_.Log_ += Ordem_Servico__Log_;
                }
            }
        }


        static  void Main(string[] args)
        {
            //configs inicial 
            Console.WriteLine();
            Console.WriteLine("SYSMON 8");
            Console.WriteLine("AGENDA MOD. SUPERVISAO 3.0   " + System.DateTime.Now);
            Console.WriteLine("Sysmon>");
            Console.WriteLine();
            // The title set here is the prefix of every message this class prints, including those
            // from the event handlers.
            Console.Title = "Supervisão";


            //verifica se a supervisao esta habilitada
            if (configs_.configuracoes().supervisao_automatica == true)
            {
                // Main joins the thread, so the process stays alive until the single pass ends and
                // then exits. Nothing repeats the pass within this process.
                Thread exec = new Thread(new ThreadStart(ExecutarThread)) { IsBackground = true };

                exec.Start();

                exec.Join();

          



            }
            else
            {
                // Reached when the settings flag is not true; no query runs and Main returns.
                Console.WriteLine(Console.Title + ">  Supervisão cancelada, desabelitado no sistema!");

            }


        }

        static void ExecutarThread()
        {
            // The threshold is in whole hours and is compared with a strict greater-than against
            // MySQL TIMESTAMPDIFF, which truncates. With tempo_supervisao 24, a failure flagged 24
            // hours 50 minutes ago yields 24 and is skipped. At 25 hours it triggers
            // inicia_manutencao.
            int tempo_supervisao = configs_.configuracoes().tempo_supervisao;
            Conecta_dados ocxDados2 = new Conecta_dados();

            // The query returns only clients with ativo=1, sem_supervisao=0 and at least one of
            // twelve flags equal to 1. It pairs each flag with the hours elapsed since that
            // failure's timestamp.
            MySqlDataReader ordem_servico_reader = null;
            //select para traze dados desde que tenha falta de comunicação, ac off ou bateria off 
            string sql =
               "Select id,conta, nome_fantazia, TIMESTAMPDIFF( hour,data_status_falha_sistema,NOW())as periodo_sistema, falha, TIMESTAMPDIFF( hour,data_status_falha_ac,NOW())as periodo_ac, ac, TIMESTAMPDIFF( hour,data_status_falha_bateria,NOW())as periodo_bateria," +
                 " bat, TIMESTAMPDIFF( hour,data_status_falha_comunicacao,NOW())as periodo_comunicacao, comunicacao, TIMESTAMPDIFF( hour,data_status_falha_sirene,NOW())as periodo_sirene, sirene," +
                 "TIMESTAMPDIFF( hour,data_status_falha_relogio,NOW())as periodo_relogio, relogio, TIMESTAMPDIFF( hour,data_status_falha_modulos,NOW())as periodo_modulos, modulos," +
                 " TIMESTAMPDIFF( hour,data_status_falha_linha,NOW())as periodo_linha, falha_linha, TIMESTAMPDIFF( hour,data_status_falha_ip,NOW())as periodo_ip, falha_ip," +
                 " TIMESTAMPDIFF( hour,data_status_falha_gprs,NOW())as periodo_gprs, falha_gprs,TIMESTAMPDIFF( hour,data_status_falha_radio,NOW())as periodo_radio, falha_radio," +
                 " TIMESTAMPDIFF( hour,data_status_falha_bateria_rf,NOW())as periodo_bateria_rf, falha_bateria_rf "+

                "from clientes where (ac = 1 Or bat = 1 Or comunicacao = 1 Or sirene = 1 Or falha = 1 or modulos=1 or relogio=1 or falha_linha=1 or falha_radio=1 or falha_gprs=1 or falha_ip=1 or falha_bateria_rf=1 ) and (sem_supervisao=0) and (ativo=1)";
            try
            {
                
                ordem_servico_reader = ocxDados2.ExecuteDR(sql);
                // ExecuteDR returns null after a database error. In that case reading HasRows
                // throws, and control goes straight to the catch below.
                if (ordem_servico_reader.HasRows)
                {
                    while (ordem_servico_reader.Read())
                    {
                        // Each of the twelve flags is tested on its own, so one row can trigger
                        // several calls. The second argument is the failure code 0 to 11 in the
                        // order below, which inicia_manutencao uses to pick its text. A null flag
                        // or period value makes Convert.ToInt32 throw, which ends the pass for all
                        // remaining rows.
                        if (Convert.ToInt32(ordem_servico_reader["falha"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_sistema"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 0);

                        }
                        if (Convert.ToInt32(ordem_servico_reader["ac"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_ac"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 1);

                        }
                        if (Convert.ToInt32(ordem_servico_reader["bat"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_bateria"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 2);

                        }
                        if (Convert.ToInt32(ordem_servico_reader["comunicacao"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_comunicacao"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 3);

                        }
                        if (Convert.ToInt32(ordem_servico_reader["sirene"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_sirene"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 4);

                        }
                        if (Convert.ToInt32(ordem_servico_reader["relogio"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_relogio"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 5);

                        }
                        if (Convert.ToInt32(ordem_servico_reader["modulos"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_modulos"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 6);

                        }
                        if (Convert.ToInt32(ordem_servico_reader["falha_linha"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_linha"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 7);

                        }
                        if (Convert.ToInt32(ordem_servico_reader["falha_ip"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_ip"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 8);

                        }
                        if (Convert.ToInt32(ordem_servico_reader["falha_gprs"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_gprs"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 9);
                        }
                        if (Convert.ToInt32(ordem_servico_reader["falha_radio"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_radio"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 10);
                        }
                        if (Convert.ToInt32(ordem_servico_reader["falha_bateria_rf"]) == 1 && Convert.ToInt32(ordem_servico_reader["periodo_bateria_rf"]) > tempo_supervisao)
                        {
                            inicia_manutencao(Convert.ToInt32(ordem_servico_reader["id"]), 11);
                           
                        }


                    }
                }
                // Only reached on success; after an error, the finally block still closes the
                // connection.
                ordem_servico_reader.Close();




            }
            catch (Exception ex)
            {
                Console.WriteLine(Console.Title + ">  Erro- Supervisão de Falhas, " + ex.Message);
            }
            finally
            {
                // Runs after success and after error alike, so the closing status line prints in
                // both cases.
                ocxDados2.CloseConnection();
                Console.WriteLine(Console.Title + ">  Supervisão de Falhas, Atualizado!");
            }

        }

       




        /// <summary>
        /// Takes the template for failure codes 0 to 11 from the settings; any other code keeps the
        /// initial text. It then asks OrdensServico_.tem_os about the client. A result of 1 or more
        /// is passed to altera_os with the text and true; otherwise add_os is called with the
        /// client, 1 and the text. Errors are printed and not rethrown, so the caller's loop goes
        /// on with the next flag.
        /// </summary>
        public static void inicia_manutencao(int id_cliente, int falha)
        {
            try
            {
                string texto1 = "";

                if (falha == 0) { texto1 = configs_.configuracoes().falha_0; }
                if (falha == 1) { texto1 = configs_.configuracoes().falha_1; }
                if (falha == 2) { texto1 = configs_.configuracoes().falha_2; }
                if (falha == 3) { texto1 = configs_.configuracoes().falha_3; }
                if (falha == 4) { texto1 = configs_.configuracoes().falha_4; }
                if (falha == 5) { texto1 = configs_.configuracoes().falha_5; }
                if (falha == 6) { texto1 = configs_.configuracoes().falha_6; }
                if (falha == 7) { texto1 = configs_.configuracoes().falha_7; }
                if (falha == 8) { texto1 = configs_.configuracoes().falha_8; }
                if (falha == 9) { texto1 = configs_.configuracoes().falha_9; }
                if (falha == 10) { texto1 = configs_.configuracoes().falha_10; }
                if (falha == 11) { texto1 = configs_.configuracoes().falha_11; }


                int tem_os = OrdensServico_.tem_os(id_cliente);

                // Example: for client 42 with code 3 and tem_os returning 0, add_os(42, 1,
                // falha_3) runs and the new-order line names client 42.
                if (tem_os >= 1)
                {
                    OrdensServico_.altera_os(tem_os, texto1, true);

                    Console.WriteLine((Console.Title + ">  Ordem de Serviço Atualizada, " + tem_os));
                }
                else
                {
                    OrdensServico_.add_os(id_cliente, 1, texto1);
                    Console.WriteLine((Console.Title + ">  Nova Ordem de Serviço iniciada, cliente: " + id_cliente));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(Console.Title + "> Erro - " +ex.Message);
            }

        }
        /// <summary>
        /// Only code 20 selects a template. With an existing order, the argument is appended after
        /// a &lt;br/&gt; and false is passed. Otherwise [setor] in the template is replaced, so
        /// template "Disparo [setor]" with argument "Zona 2" becomes "Disparo &lt;br/&gt;Zona 2"
        /// before add_os.
        /// </summary>
        public static void inicia_manutencao_analise1(int id_cliente, int falha, string argumento)
        {
            try
            {
                string texto1 = "";

                if (falha == 20) { texto1 = configs_.configuracoes().ordem_servico_disparo_falso; }


                int tem_os = OrdensServico_.tem_os(id_cliente);

                if (tem_os >= 1)
                {
                    OrdensServico_.altera_os(tem_os, "<br/>"+argumento, false);

                }
                else
                {
                    texto1 = texto1.Replace("[setor]", "<br/>" + argumento);
                    OrdensServico_.add_os(id_cliente, 1, texto1);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(Console.Title + "> Erro - " + ex.Message);
            }

        }

        private static void Funcoes__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            // The only handler here that prints in red; ResetColor restores the default so later
            // lines are not coloured.
            Console.ForegroundColor = ConsoleColor.Red;

            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);

            Console.ResetColor();

        }
        private static void Funcoes__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);

        }
        private static void Funcoes_Eventos__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            // The error handlers for all four sources print the same "Erro Funçoes" label, so the
            // output does not tell which object raised the error.
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);

        }
        private static void Funcoes_Eventos__Log_(string _funcao, string _log)
        {
            // The log handlers for every source share one format: the title, "> ", the function
            // name, " - " and the message.
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);

        }
        private static void Configuracoes__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);

        }
        private static void Configuracoes__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);

        }
        private static void Ordem_Servico__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);

        }
        private static void Ordem_Servico__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);

        }

    }



}
