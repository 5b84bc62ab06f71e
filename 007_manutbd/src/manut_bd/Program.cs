/*
 * Runs one database maintenance pass as a console program. Main starts recicla_log on a thread and
 * waits for it. recicla_log deletes server log rows tied to no client, occurrence or service
 * order. Then, in its finally block, it starts recicla_buffer and waits for it. recicla_buffer
 * trims eventos_buffer so each account keeps at most its 100 rows with the highest ids. Each Join
 * makes the steps run strictly one after another, and recicla_buffer runs even if the log cleanup
 * failed.
 */
using System;
using System.Linq;
using MySql.Data.MySqlClient;

namespace manut_bd
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine();
            Console.WriteLine("Modulo Manutenção Banco de Dados" + DateTime.Now);
            Console.WriteLine("Sysmon>");
            Console.WriteLine();

            Console.Title = "Banco de Dados";


            System.Threading.Thread atualiza_dados_sistema = new System.Threading.Thread(recicla_log);
            atualiza_dados_sistema.Priority = System.Threading.ThreadPriority.Highest;
            atualiza_dados_sistema.IsBackground = true;
            atualiza_dados_sistema.Start();
            // The thread is a background thread, so without this Join, Main would return and the
            // process would end the thread before its work finished.
            atualiza_dados_sistema.Join();

        }



        public static void recicla_log()
        {
            Conecta_dados clsSQL = new Conecta_dados();
            MySqlDataReader dr = null;

            Console.WriteLine(Console.Title + "> " + "Reciclando registros do sistema desnecessários!");


            try
            {
                dr = clsSQL.ExecuteDR("DELETE FROM log_sistema WHERE (host='Servidor') and (id_cliente=0) and (id_ocorrencia=0) and (id_os=0)");
                // Read returns false for a DELETE, and RecordsAffected then gives the number of
                // rows removed.
                dr.Read();

                
                Console.WriteLine(Console.Title + "> " + dr.RecordsAffected.ToString() + " registros processados");

                dr.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
               
                clsSQL.CloseConnection();
                Console.WriteLine(Console.Title + "> " + "Eventos internos reclicados!");

                // Starting this from finally makes buffer trimming run whether or not the log
                // delete succeeded.
                System.Threading.Thread thread_buffer = new System.Threading.Thread(recicla_buffer);
                thread_buffer.Priority = System.Threading.ThreadPriority.Highest;
                thread_buffer.IsBackground = true;
                thread_buffer.Start();
                thread_buffer.Join();
            }
        }

        public static void recicla_buffer()
        {
            Conecta_dados clsSQL = new Conecta_dados();
            // A second instance is needed because the grouped reader keeps clsSQL's connection
            // busy while the deletes inside the loop run.
            Conecta_dados clsSQL_geral = new Conecta_dados();
            MySql.Data.MySqlClient.MySqlDataReader dr = null;

            string comando = "SELECT conta, COUNT(conta) as total  from eventos_buffer GROUP BY conta;";

            Console.WriteLine();
            Console.WriteLine(Console.Title + "> "+"Acessando buffer de eventos...");

            // This is called before the try, so a failure here skips both the catch and the
            // finally block.
            dr = clsSQL.ExecuteDR(comando);
            try
            {
                if (dr.HasRows == true)
                {
                    while (dr.Read())
                    {
                     
                        int total = Convert.ToInt32(dr["total"]);


                        // Example: an account with 130 rows gives total 30, so the DELETE removes
                        // its 30 rows with the lowest ids and leaves 100. Accounts with 100 rows
                        // or fewer are left untouched.
                        if (total > 100)
                        {
                            total = total - 100;
                            Console.Write(Console.Title + "> "+"Conta: " + Convert.ToString(dr["conta"]) + ", analizando...");

                            // The account value is escaped before it goes inside the quoted
                            // literal. ORDER BY id together with LIMIT restricts the delete to
                            // that account's lowest ids.
                            using (MySqlDataReader dr_excluir = clsSQL_geral.ExecuteDR("DELETE from eventos_buffer WHERE  conta='" + MySqlHelper.EscapeString(Convert.ToString(dr["conta"]))+ "' ORDER BY id limit " +  total + ";"))
                            {
                                dr_excluir.Read();

                                Console.WriteLine(dr_excluir.RecordsAffected.ToString() + " eventos processados");
                                dr_excluir.Close();

                            }
                        }
                        
                    }// loop das ocorrências que chegam
                }//if (dr.HasRows == true)

                dr.Close();
                

            }
            catch (Exception ex)
            {
                Console.WriteLine(Console.Title + "> "+" Erro- Recicla Buffer, " + ex.Message);
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey(true);
            }
            finally
            {
                clsSQL.CloseConnection();
                Console.WriteLine(Console.Title + "> "+"Processo Finalizado!");
            }

        }
    }
}
