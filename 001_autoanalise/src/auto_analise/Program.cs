/*
 * Reads arrival events from a MySQL database for a recent window of hours and counts them per
 * account and validator. For each group that reaches a configured count, it creates or extends a
 * service order for the client, then blocks any released order for every client it touched. Four
 * helper objects are built in the static constructor and kept in synchronized properties whose
 * setters move the objects' Erro_ and Log_ events onto console printers. Main runs analisar on a
 * thread and waits for it. analisar queues client ids in a static array that finaliza walks and
 * then resets.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Threading;

namespace auto_analise
{
    class Program
    {
        private static Funcoes.Configuracoes _configs_;
        /// <summary>
        /// The setter detaches the handlers from the old instance before attaching them to the new
        /// one, so each object's events stay wired exactly once and a reassignment does not print
        /// every log line twice. Assigning null leaves nothing attached. Synchronized on a static
        /// accessor locks on the Program type.
        /// </summary>
        public static Funcoes.Configuracoes configs_
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get
            {
                return _configs_;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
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
        private static Funcoes.Funcoes_comum _Funcoes_;
        /// <summary>
        /// Uses the same detach-then-attach pattern as configs_, routing events to Funcoes__Erro_
        /// and Funcoes__Log_.
        /// </summary>
        public static Funcoes.Funcoes_comum Funcoes_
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
        private static Funcoes.Funcoes_Eventos _Funcoes_Eventos_;
        /// <summary>
        /// Uses the same swap pattern, but its handlers print errors without the red colouring.
        /// </summary>
        public static Funcoes.Funcoes_Eventos Funcoes_Eventos_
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
        private static Funcoes.OrdensServico _OrdensServico_;
        /// <summary>
        /// Uses the same swap pattern. analisar, finaliza and inicia_manutencao_analise all reach
        /// the service-order calls through this property.
        /// </summary>
        public static Funcoes.OrdensServico OrdensServico_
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

        /// <summary>
        /// Runs before Main. Each helper is assigned through its property, so the console handlers
        /// are attached from the start. Index 0 of the client array is never written, because
        /// analisar increments the counter before storing.
        /// </summary>
        static Program()
        {
            os_temp_id_os = 0;
            os_temp_id_cliente = new int[10000000];
            Funcoes_ = new Funcoes.Funcoes_comum();
            Funcoes_Eventos_ = new Funcoes.Funcoes_Eventos();
            configs_ = new Funcoes.Configuracoes();
            OrdensServico_ = new Funcoes.OrdensServico();

        }

        private static void Main()    {
            Console.WriteLine();
            Console.WriteLine("SYSMON 8");
            Console.WriteLine("-------------------------------------------------------------------------------");
            Console.WriteLine();
            Console.WriteLine("MOD. AUTO ANALISE 1.0");
            Console.WriteLine();
            Console.Title = "Auto Analise";
            Console.WriteLine(Console.Title + "> Incializando.....");

            // Without Join, Main would return and the process would end, killing this background
            // thread before the analysis finished.
            Thread threa = new Thread(analisar);            // cria uma thread desse metodo
            threa.Priority = ThreadPriority.Highest;        // seta como prioridade maxima
            threa.IsBackground = true;                      // segundo plano
            threa.Start();                                  // starta a thread
            threa.Join();                                   // fica aguardando esse metodo finalizar
        }

        /// <summary>
        /// Computes the time window, runs the grouped query, sends each group that reaches the
        /// threshold to inicia_manutencao_analise, queues its client id, and then calls finaliza
        /// once over all queued ids.
        /// </summary>
        public static void analisar()
        {
            // The window is the last periodo_horas_disparos hours, up to now.
            DateTime data_ini = System.DateTime.Now.AddHours(-configs_.configuracoes().periodo_horas_disparos); 
            DateTime data_fin = System.DateTime.Now;
            //
            string data_inicial = data_ini.ToString("yyyy-MM-dd HH:mm:ss");
            string data_final = data_fin.ToString("yyyy-MM-dd HH:mm:ss");


            // efetua consulta
            Conecta_dados banco = new Conecta_dados();
            //
            string sql = "";
            // Returns one row per (conta, validador) pair, and disparos is the number of events in
            // that pair. Because the WHERE clause tests ocorrencias.falso, events with no matching
            // occurrence row drop out even though the join is LEFT.
            sql += "SELECT eventos_chegada.id_cliente, eventos_chegada.conta, count(eventos_chegada.conta) as disparos, eventos_chegada.validador ";
            sql += "FROM eventos_chegada LEFT JOIN ocorrencias ON eventos_chegada.id_ocorrencia = ocorrencias.id ";
            sql += "WHERE (eventos_chegada.tipo=5) AND (ocorrencias.falso=1 ) ";
            sql += "AND (eventos_chegada.`data` BETWEEN '" + data_inicial + "' AND '" + data_final + "') ";
            sql += "AND (eventos_chegada.id_cliente  is NOT NULL) AND (eventos_chegada.conta  is NOT NULL) AND (eventos_chegada.validador  is NOT NULL) ";
            sql += "GROUP BY eventos_chegada.conta, eventos_chegada.validador; ";

            try
            {
                using (MySql.Data.MySqlClient.MySqlDataReader rs = banco.ExecuteDR(sql))
                {
                    if(rs.HasRows)
                    {
                        while (rs.Read())
                        {
                            // The threshold is inclusive. With numero_disparos set to 3, a group
                            // of 3 is processed and a group of 2 is skipped. The configuration is
                            // read again for every row.
                            if(Convert.ToInt32(rs["disparos"]) >= configs_.configuracoes().numero_disparos)
                            {
                                // The zone description from descricao_zona becomes the text that
                                // inicia_manutencao_analise appends to an existing order or
                                // inserts into a new one. 20 is the only falha value that selects
                                // a template there.
                                Console.Write("Processando dados Conta:" + (string)rs["conta"]);
                                //
                                inicia_manutencao_analise((int)rs["id_cliente"], 20, Funcoes_Eventos_.descricao_zona((int)rs["id_cliente"], Convert.ToInt32(rs["validador"])));

                                //
                                os_temp_id_os++;
                                // The id is stored after the increment, so the entries fill
                                // indices 1 through os_temp_id_os, which is the range finaliza
                                // walks. A client with several qualifying groups is queued once
                                // per group.
                                os_temp_id_cliente[os_temp_id_os] = (int)rs["id_cliente"];
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("-Sem dados para processar!");
                    }
                    rs.Close();
                }
                // Runs only after every row has been read and the reader closed. On the
                // MySqlException path it is skipped, so queued ids stay in the array with the
                // counter unchanged.
                finaliza();
                return;

            }
            catch (MySql.Data.MySqlClient.MySqlException e)
            {
                // Only MySqlException is caught here. Any other exception leaves the method once
                // the finally block has run.
                Console.WriteLine(Console.Title + "> erro - " + e.Message);
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey(true);
                return;
            }
            finally
            {
                // Runs on both the normal return and the error return.
                banco.CloseConnection();
            }

        }

        /// <summary>
        /// Runs a similar grouped query but applies no threshold and no null filters. It only
        /// prints each account. The computed window is printed, while the query uses its own
        /// literal range.
        /// </summary>
        public static void auto_analize()
        {
            DateTime data_ini = System.DateTime.Now.AddHours(-configs_.configuracoes().periodo_horas_disparos);
            DateTime data_fin = System.DateTime.Now;
            string data_inicial = data_ini.ToString("yyyy-MM-dd HH:mm:ss");
            string data_final = data_fin.ToString("yyyy-MM-dd HH:mm:ss");

            Console.WriteLine(data_inicial + " - " + data_final);

            // efetua consulta
            Conecta_dados banco = new Conecta_dados();
            string sql = "";
            sql += "SELECT eventos_chegada.id_cliente, eventos_chegada.conta, count(eventos_chegada.conta) as disparos, eventos_chegada.validador ";
            sql += "FROM eventos_chegada ";
            sql += "LEFT JOIN ocorrencias ON eventos_chegada.id_ocorrencia = ocorrencias.id ";
            sql += "WHERE (eventos_chegada.tipo=5) and (ocorrencias.falso=1 ) AND ";
            sql += "(eventos_chegada.`data` BETWEEN '2019-09-01 09:01:40' and '2019-09-09 09:01:40') ";
            sql += "GROUP BY eventos_chegada.conta, eventos_chegada.validador; ";
            Console.WriteLine(Conversions.ToString(DateTime.Now) + " : Analizando cadastros...");
            Console.WriteLine();

            try
            {
                using (MySql.Data.MySqlClient.MySqlDataReader rs = banco.ExecuteDR(sql))
                {
                    if(rs.HasRows)
                    {
                        while (rs.Read())
                        {
                            Console.WriteLine("Processando dados Conta: " + (string)rs["conta"]);
                        }
                    }
                    else
                    {
                        Console.WriteLine("-Sem dados para processar!");
                    }

                    rs.Close();
                }

                return;
            }
            catch (Exception e)
            {
                Console.Write(Console.Title + "> erro - " + e.Message);
                return;
            }
            finally
            {
                banco.CloseConnection();
                Console.Write("");
                Console.WriteLine(Console.Title + "> Finalizando processo ");
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey(true);
            }
        }

        /// <summary>
        /// Count of queued client ids. It is also the last index written in os_temp_id_cliente.
        /// </summary>
        private static int os_temp_id_os;
        /// <summary>
        /// Client ids queued by analisar, stored at indices 1 through os_temp_id_os.
        /// </summary>
        private static int[] os_temp_id_cliente;
        /// <summary>
        /// For each queued client, asks tem_os_liberada for an order id and blocks that order when
        /// the result is 1 or more. Zero or a negative result is skipped. One dot is printed per
        /// entry. For example, after two qualifying groups the loop visits indices 1 and 2. The
        /// counter is reset at the end but the array is not cleared, so the next run overwrites
        /// from index 1.
        /// </summary>
        public static void finaliza()
        {
            int n;
            int loopTo;

            n = 0;

            loopTo = os_temp_id_os;
            // finaliza é a lista de cadastros encontrado
            for (n = 1; n <= loopTo; n++)
            {
                int id_ordem = OrdensServico_.tem_os_liberada(os_temp_id_cliente[n]);
                if (id_ordem >= 1)
                {
                    OrdensServico_.bloqueia_os(id_ordem);
                }
                Console.Write(".");
            }

            os_temp_id_os = 0;
        }

        /// <summary>
        /// If tem_os reports an order id of 1 or more, the argument is appended to that order after
        /// a line break. Otherwise a new order is created from the template, with [setor] replaced
        /// by the argument. For any falha value other than 20 the template stays empty, so the new
        /// order gets empty text. Errors are printed and swallowed, so the caller still queues the
        /// client.
        /// </summary>
        public static void inicia_manutencao_analise(int id_cliente, int falha, string argumento)
        {
            try
            {
                string setor_ordem_servico;
                setor_ordem_servico = "";

                // pega modelo de ordem de servico
                if (falha == 20)
                {
                    setor_ordem_servico = configs_.configuracoes().ordem_servico_disparo_falso;
                }

                // tem_os is called again below to get the id, so this runs two lookups for the
                // same client.
                if (OrdensServico_.tem_os(id_cliente) >= 1)
                {
                    int id_ordem = OrdensServico_.tem_os(id_cliente);

                    OrdensServico_.altera_os(id_ordem, "<br/>" + argumento, false);

                    Console.Write("...................OS Atualizada....ok");

                    Console.WriteLine("");

                }
                else
                {
                    setor_ordem_servico = setor_ordem_servico.Replace("[setor]", "<br/>" + argumento);

                    Console.Write("...................OS Criada....ok");

                    // cria a OS
                    OrdensServico_.add_os(id_cliente, 1, setor_ordem_servico);

                    Console.WriteLine("");
                }

            }
            catch (Exception e1)
            {
                Console.Write(Console.Title + "> erro - " + e1.Message);
                return;
            }

        }

        /// <summary>
        /// Configuracoes and Funcoes errors are printed in red, and ResetColor restores the colour
        /// for later output. The error code is ignored.
        /// </summary>
        private static void Configuracoes__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
            Console.ResetColor();
        }

        /// <summary>
        /// Every log handler prints the console title, the reporting function and the message on
        /// one line.
        /// </summary>
        private static void Configuracoes__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);
        }


        private static void Funcoes__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
            Console.ResetColor();
        }

        private static void Funcoes__Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);
        }

        /// <summary>
        /// Unlike the handlers above, errors from Funcoes_Eventos and OrdensServico are printed in
        /// the default colour.
        /// </summary>
        private static void Funcoes_Eventos__Erro_(string _funcao, int _codigo_erro, string _log)
        {
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
        }

        private static void Funcoes_Eventos__Log_(string _funcao, string _log)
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
