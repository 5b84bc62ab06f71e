/*
 * Runs one pass of scheduled maintenance. It finds active clients whose programmed maintenance is
 * due, and for each one either appends the maintenance text to the client's open service order or
 * creates a new order. It then stamps the client's last maintenance time. Main runs the pass on a
 * background thread and waits for it, so the process exits when the pass ends. Order lookups and
 * writes go through the shared Funcoes instance, each on its own connection, while the client
 * reader keeps this method's connection.
 */
using System;
using System.Threading;
using MySql.Data.MySqlClient;

namespace man_prog
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("SYSMON 8");
            Console.WriteLine("-------------------------------------------------------------------------------");
            Console.WriteLine();
            Console.WriteLine("Modulo de Manutenções Programadas");
            Console.WriteLine();
            Console.Title = "Manutenções";


            // A background thread would not keep the process alive by itself; the Join is what
            // holds Main until clients returns.
            Thread t = new Thread(clientes);
            t.Priority = ThreadPriority.Highest;
            t.IsBackground = true;
            t.Start();
            t.Join();
        }

        static Funcoes _log = new Funcoes();

        public static void clientes()
        {
            Conecta_dados conecta = new Conecta_dados();
            MySqlDataReader tabela = null;
            string cmd = "";
            cmd = cmd + "SELECT id, conta, nome_fantazia, manutencao_programada, manutencao_programada_comunicacao,";
            cmd = cmd + "manutencao_programada_contatos, manutencao_programada_observacao, manutencao_programada_periodo,";
            cmd = cmd + "manutencao_programada_sistema, manutencao_programada_ultima, manutencao_programada_comecar_em ";
            cmd = cmd + "from clientes ";
            cmd = cmd + "where (ativo=1) and (manutencao_programada=1) AND ";
            // A null start date counts as now, so it never blocks selection.
            cmd = cmd + "(CASE WHEN manutencao_programada_comecar_em IS NULL THEN NOW() ELSE manutencao_programada_comecar_em END <= NOW()) and ";
            // A client is due when the last maintenance plus the period in days falls today or
            // earlier. A null last date is replaced by now minus the period, so the sum is now and
            // the difference is 0, making never-serviced clients due at once. With a period of 30,
            // a last run 30 days ago gives 0 and qualifies, while 29 days ago gives -1 and waits.
            cmd = cmd + "(TIMESTAMPDIFF(day,DATE_ADD(CASE WHEN manutencao_programada_ultima IS NULL THEN DATE_ADD( NOW(),INTERVAL - manutencao_programada_periodo DAY) ELSE manutencao_programada_ultima END,INTERVAL manutencao_programada_periodo DAY),NOW())>=0) ";
            cmd = cmd + "";
            tabela = conecta.ExecuteDR(cmd);
            Console.WriteLine(Console.Title + ">  Analizando cadastros...");
            Console.WriteLine();
            try
            {
                if (tabela.HasRows)
                {
                    while (tabela.Read())
                    {
                        Console.WriteLine((string)tabela["conta"] + " - " + (string)tabela["nome_fantazia"]);
                        int os_ = _log.tem_os((int)tabela["id"]);
                        string obs = "[MANUTENÇÃO PROGRAMADA]";
                        // Each flag adds one checklist line, in the order system, communication,
                        // contacts. The observation is always appended, even when all three flags
                        // are 0.
                        if ((int)tabela["manutencao_programada_sistema"] == 1)
                        {
                            obs += "<BR/>Revisão geral do sistema, (bateria, sensores, fiação, sirente, teclado).";
                        }
                        if ((int)tabela["manutencao_programada_comunicacao"] == 1)
                        {
                            obs += "<br/>Revisão com teste de envio da comunicação e download (conexão via software).";
                        }
                        if ((int)tabela["manutencao_programada_contatos"] == 1)
                        {
                            obs += "<br/>Revisar, atualizar contatos e usuários novos e existentens, remover os velhos.";
                        }
                        // The observation column is converted to text whatever its stored type.
                        obs = obs + "<br/>" + Convert.ToString(tabela["manutencao_programada_observacao"]);
                        // Whichever branch runs, the client's last maintenance is then set to now,
                        // which restarts the period count in the query above.
                        if (os_ >= 1)
                        {
                            // Passing false keeps acompanhar at 0, so later passes can still
                            // append to this order.
                            _log.altera_os(os_, "<br/>" + obs, false);
                            atualiza_manutencao_prog((int)tabela["id"]);
                        }
                        else
                        {
                            _log.add_os((int)tabela["id"], 2, obs);
                            atualiza_manutencao_prog((int)tabela["id"]);
                        }
                    }
                }
                tabela.Close();
            }
            catch (Exception ex)
            {
                // The first failure ends the loop for all remaining clients, and the method waits
                // for a key press before the connection is closed.
                Console.WriteLine(Console.Title + "> " + ex.Message);
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey(true);
            }
            finally
            {
                conecta.CloseConnection();
            }
        }

        public static void atualiza_manutencao_prog(int id)
        {
            Conecta_dados conecta = new Conecta_dados();
            try
            {
                // The update returns no rows, so its reader is closed at once. If ExecuteDR
                // returned null, Close throws and the catch prints the message.
                conecta.ExecuteDR("update clientes set manutencao_programada_ultima=now() where id=" + id).Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(Console.Title + "> " + ex.Message);
            }
            finally
            {
                conecta.CloseConnection();
            }
        }
    }
}
