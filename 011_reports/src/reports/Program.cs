/*
 * Prints a banner, then runs the client scan on a background thread and joins it, so the process
 * ends when the scan does. The scan selects active clients that have automatic reports enabled and
 * whose sending period has elapsed. For each one it calls a report-sending web page with the
 * client's account number, prints the reply text, and pauses before the next client.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;

namespace reports
{
    class Program
    {



        static int i;
        static void Main(string[] args)
        {
            Console.WriteLine("SYSMON 8");
            Console.WriteLine("-------------------------------------------------------------------------------");
            Console.WriteLine();
            Console.WriteLine("Relatórios Automaticos");
            Console.WriteLine();
            Console.Title = "Relatórios";


            Thread Th = new Thread(new ThreadStart(clientes));
            Th.IsBackground = true;
            Th.Start();
            Th.Join();

        }

        public static void clientes()
        {

            Conecta_dados db = new Conecta_dados();
            MySql.Data.MySqlClient.MySqlDataReader dr = null;

            string _query = "";


            _query += "SELECT id,conta, nome_fantazia , relatorio_automatico_ultimo_envio, ";
            // A client with no recorded send is treated as last sent one period ago; with a period
            // of 7 that is now minus 7 days.
            _query += "CASE WHEN relatorio_automatico_ultimo_envio IS NULL THEN DATE_ADD( NOW(),INTERVAL - periodo_envio_relatorio DAY) ELSE relatorio_automatico_ultimo_envio END as ultimo_envio ";
            _query += "from clientes where ";
            _query += "(ativo=1) and (enviar_relatorio_automaticamente=1) and ";
            // A null start date counts as now, so the client qualifies at once.
            _query += "(CASE WHEN relatorio_automatico_comecar_em IS NULL THEN NOW() ELSE relatorio_automatico_comecar_em END <= NOW()) and ";
            // Due when last send plus period is at or before now. For example, last send 10 days
            // ago with a period of 7 gives 3, which is at least 0, so the client is selected. A
            // null last send gives exactly 0 and is also selected.
            _query += "(TIMESTAMPDIFF(day,DATE_ADD(CASE WHEN relatorio_automatico_ultimo_envio IS NULL THEN DATE_ADD( NOW(),INTERVAL - periodo_envio_relatorio DAY) ELSE relatorio_automatico_ultimo_envio END,INTERVAL periodo_envio_relatorio DAY),NOW())>=0) ";


            dr = db.ExecuteDR(_query);
            Console.WriteLine(Console.Title + ">  Analizando cadastros...");
            Console.WriteLine();
            try
            {

                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        {

                            // The string casts expect non-null text columns; a failed cast drops
                            // to the catch and ends the scan.
                            Console.WriteLine(Console.Title + "> " + (string)dr["conta"] + " - " + (string)dr["nome_fantazia"]);
                            Console.WriteLine(Console.Title + "> " + RequestDadosWeb("http://localhost/in/server/send_report.aspx?id=" + (string)dr["conta"]));
                            Console.WriteLine(Console.Title + "> Aguardando....");


                            // Five seconds pass between clients, so requests are spaced out.
                            Thread.Sleep(5000);
                        }
                    }
                }
                dr.Close();




            }


            catch (Exception e)
            {
                Console.WriteLine(e.Message);

                // Any error stops the whole scan, though finally still closes the connection.
                return;


            }
            finally
            {
                db.CloseConnection();
            }

        }






        /// <summary>
        /// Returns either the response body or the exception message, so callers get printable text
        /// in both cases; the reader and the response are closed in finally.
        /// </summary>
        public static String RequestDadosWeb(string pstrURL)
        {

            string ls_resultado;

            System.Net.WebResponse resp = null;
            ls_resultado = "";
            System.IO.StreamReader responseReader = null;

            try
            {
                resp = WebRequest.Create(pstrURL).GetResponse();
                responseReader = new System.IO.StreamReader(resp.GetResponseStream());
                ls_resultado = responseReader.ReadToEnd();
            }


            catch (Exception e)
            {

                return e.Message;
            }
            finally
            {
                if (responseReader != null)
                    responseReader.Close();
                if (resp != null)
                    resp.Close();
            }

            return ls_resultado;
        }

    }


}
