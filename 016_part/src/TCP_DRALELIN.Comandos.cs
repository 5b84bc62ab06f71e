/*
 * Relays commands from a local HTTP API to devices connected over TCP, and reports results back to
 * that API. A two-second timer calls busca_comandos, which lets only one poll run at a time
 * through em_execucao. Each poll reads the pending list and picks an encoder from
 * DRALELIN_Comandos by device model and firmware version. It sends the bytes through TCP_Server to
 * the session named by the row's GUID, then marks the row as sent with a PUT. Rows of module type
 * 2 older than 90 seconds are removed with a DELETE, and replies are forwarded with PUTs on their
 * own tasks; the remaining methods are helpers for status mapping, hex and BCD formatting,
 * endpoints, a per-port counter and console or log output.
 */
using Funcoes;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Net;
using System.Text;
using System.Timers;
using System.Linq;
using System.IO;
using Microsoft.VisualBasic;
using System.Net.Sockets;
using Newtonsoft.Json;
using System.Threading.Tasks;


static partial class TCP_DRALELIN
{
    /// <summary>
    /// Drives the polling; novo_timer only configures and starts it, so it must already hold a
    /// timer instance when novo_timer is called.
    /// </summary>
    private static System.Timers.Timer aTimer;
    /// <summary>
    /// Session registry used both to push encoded bytes and to drop a connection, in each case
    /// addressed by the connection GUID stored on the command row.
    /// </summary>
    public static TCPServer.TCPServer TCP_Server { get; set; }

    /// <summary>
    /// One rolling counter byte per port index, read and written only by Contador_Byte; it must be
    /// allocated with more entries than the highest port index passed there.
    /// </summary>
    private static byte[] contador;
    /// <summary>
    /// Id of the last row read in the current poll; the WebException handler of busca_comandos_
    /// reads it to pick which row to delete.
    /// </summary>
    static long id_comando = 0;
    /// <summary>
    /// Poll guard: 0 when idle, 1 while a poll task runs; it is only changed through Interlocked
    /// calls so two timer threads cannot both claim it.
    /// </summary>
    static int em_execucao = 0;

    /// <summary>
    /// Maps a raw partition status code to 0, 1 or 2: 0x2 and 0x52 give 1, 0x3 and 0x53 give 2, and
    /// every other value, including 0x54 and unknown codes, falls through to 0. Example: 0x52 gives
    /// 1.
    /// </summary>
    private static int converte_status_particao(int status_)
    {
        if (status_ == 0) return 0;
        if (status_ == 0x1) return 0;
        if (status_ == 0x2) return 1;
        if (status_ == 0x3) return 2;
        if (status_ == 0x4) return 0;

        if (status_ == 0x51) return 0;
        if (status_ == 0x52) return 1;
        if (status_ == 0x53) return 2;

        return 0;
    }
    /// <summary>
    /// Alarm flag that pairs with converte_status_particao: only 0x51 to 0x54 return 1, everything
    /// else returns 0. Example: 0x53 gives state 2 from the other method and alarm 1 from this one,
    /// while 0x3 gives state 2 with alarm 0.
    /// </summary>
    private static int converte_status_particao_alarme(int status_)
    {
        if (status_ == 0) return 0;
        if (status_ == 0x1) return 0;
        if (status_ == 0x2) return 0;
        if (status_ == 0x3) return 0;
        if (status_ == 0x4) return 0;

        if (status_ == 0x51) return 1;
        if (status_ == 0x52) return 1;
        if (status_ == 0x53) return 1;
        if (status_ == 0x54) return 1;

        return 0;
    }

    /// <summary>
    /// Builds, but does not run, the SQL text that updates one zone row of one client. It resets
    /// status_alarme to 0 and stores the derived status together with the annulment permission.
    /// </summary>
    private static string ConverterStatusZona(int id_cliente, int ZONA, int status_zona, int status_anulacao, int permissao_anualacao)
    {
        // Stays 0 when no branch below matches, e.g. status_zona=2 with status_anulacao=0. An
        // annulled zone (status_anulacao=1) gives 0x1 whatever status_zona holds. Example:
        // status_zona=1, status_anulacao=0 writes status_zona=7.
        int _status = 0;
        // AJUSTES EXC - STATUS | STATUS_ZONA 
        if ((status_zona == 1) & (status_anulacao == 0)) _status = 0x7;
        else if ((status_zona == 0) & (status_anulacao == 0)) _status = 0x8;
        else if (status_anulacao == 1) _status = 0x1;

        // Integers are concatenated directly into the statement text. Example: client 12, zone 3,
        // status 8, permission 1 yields "... status_zona=8, permissao_anula=1 where
        // (id_cliente=12) and (zona=3);".
        return " Update zonas " +
                "set " +
                "status_alarme=0, " +
                "status_zona=" + _status + ", " +
                "permissao_anula=" + permissao_anualacao + "  " + 
                "where (id_cliente=" + id_cliente + ") " +
                " and (zona=" + ZONA + ");";
    }

    /// <summary>
    /// Each call adds another Elapsed handler to the same timer, so calling it twice makes every
    /// tick call tick twice; the second call is then turned away by the em_execucao guard.
    /// </summary>
    public static void novo_timer()
    {
        ////Envia o comando na fila para central....

        aTimer.AutoReset = true;
        // With AutoReset the timer fires every 2000 ms on a thread-pool thread even while a poll
        // is still running. That is why busca_comandos needs its own guard instead of relying on
        // the timer.
        aTimer.Interval = 2000;
        aTimer.Elapsed += new System.Timers.ElapsedEventHandler(tick); 
        aTimer.Start();
    }

    /// <summary>
    /// Every tick starts a new task unless the previous one is still running, in which case the
    /// tick is skipped, so only one task uses id_comando at a time.
    /// </summary>
    private static void tick(object sender, System.Timers.ElapsedEventArgs e)
    { 
        busca_comandos();
    }

    /// <summary>
    /// CompareExchange writes 1 only if the flag was 0 and returns the old value, so a non-zero
    /// result means a poll is already running and this tick returns at once.
    /// </summary>
    private static void busca_comandos()
    {
        if (System.Threading.Interlocked.CompareExchange(ref em_execucao, 1, 0) != 0) return;
        // The finally clears the flag even when busca_comandos_ throws something other than
        // WebException. Such an exception is left on the task unobserved, and the next tick can
        // start a fresh poll.
        Task novatask = new Task(() => { try { busca_comandos_(); } finally { System.Threading.Interlocked.Exchange(ref em_execucao, 0); } });
        novatask.Start();
    }

    /// <summary>
    /// One poll: GET the pending commands, then handle each row in order. Module type 2, not yet
    /// sent, and under 90 seconds old is encoded and sent; module type 2 and over 90 seconds is
    /// deleted. Any other row is left alone. A row exactly 90 seconds old matches neither branch.
    /// </summary>
    private static void busca_comandos_()
    {
        try
        {
            // Reset first, so that if the GET fails before any row is read the catch does not
            // delete an id left over from the previous poll.
            id_comando = 0;
            WebRequest myWebRequest;
            myWebRequest = WebRequest.Create(new Uri("http://localhost:3001/API/comandostcp/"));
            myWebRequest.Method = "GET";
            myWebRequest.ContentType = "Application/json";
            // Every request method in this class builds the same Basic authorization header from
            // the same fixed credential pair.
            myWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("API_USER:API_PASSWORD"));
            WebResponse myWebResponse_ = myWebRequest.GetResponse();
            using (Stream str_ = myWebResponse_.GetResponseStream())
            {
                string texto = (new StreamReader(str_)).ReadToEnd();

                // A body of three characters or fewer, or exactly "401", is treated as "nothing to
                // do". For example an empty JSON array "[]" has length 2 and is skipped.
                if ((texto.Length > 3) & (texto != "401"))
                {
                    // Json.NET turns a DataSet from an object whose properties are tables, so the
                    // bare array is wrapped to become the single table "Cadastro" read below.
                    texto = "{\"Cadastro\": " + texto + "}";

                    // Column types come from the JSON values: whole numbers become long, hence the
                    // (long) casts; flags become bool; and "data" must arrive in a form Json.NET
                    // parses as DateTime, or the cast below throws.
                    DataSet data_ = JsonConvert.DeserializeObject<DataSet>(texto);

                    foreach (DataRow row in data_.Tables["Cadastro"].Rows)
                    {
                       // The id is stored before the row is filtered, so it always names the last
                       // row reached, whether or not that row was sent.
                       DateTime datajson = (DateTime)row["data"];
                       id_comando = (long)row["id"];


                        // The single & evaluates every operand, so the casts and CalculaData run
                        // even when tipo_modulo is not 2. A bad cast throws InvalidCastException,
                        // which the WebException catch does not handle. Example: a row stamped 30
                        // s ago gives age 30 and is sent.
                        if ((((long)row["tipo_modulo"]) == 2) & ((bool)row["status_comando"] == false) & CalculaData(DateTime.Now, datajson) < 90)
                        {
                            // The GUID is what actually addresses the session for sending or
                            // disconnecting.
                            Guid GUIDConexao = Guid.Parse(((string)row["GuidConexao"]));
                            // Host and port only feed the console messages; IPAddress.Parse still
                            // throws if host_destino is not a literal IP address.
                            EndPoint TerminalConectado = _myEndePoint(((string)row["host_destino"]), ((long)row["porta_destino"]));
                            string modelo_ = (string)row["modelo"];

                            // The version decides which encoder is used inside a model family. The
                            // thresholds are 30 for most models and 50 for A0, A4 and A5.
                            int versao_ = Convert.ToInt32(((long)row["versao"]));

                            System.Console.WriteLine(System.Console.Title + "> " + TerminalConectado.ToString() + " - COMANDO RECEBIDO: " + (string)row["conta"] + " - " + (string)row["comando"]);

                            // "Desconecta" drops the session instead of sending bytes, and the row
                            // is still marked as sent so it is not repeated.
                            if ((string)row["comando"] == "Desconecta")
                            {
                                TCP_Server.Desconectar(GUIDConexao);
                                marca_envia_comando(Convert.ToInt32((long)row["id"]));
                                System.Console.WriteLine(System.Console.Title + "> " + TerminalConectado.ToString() + " - Reiniciar conexão...");
                            }
                            else
                            {

                                // Starts empty. Model "23" and any model not listed leave it
                                // empty, and the empty array is still passed to EnviarDatos and
                                // the row is marked as sent.
                                byte[] Dados_saida = new byte[0];
                              
                                // Models 04, 05, 06, 07, 1E, 2B, A1, A2 and A3 use processa_2_x
                                // below version 30 and processa_3_x from 30. A0, A4 and A5 use
                                // processa_3_x up to 49 and processa_5_x from 50. Model 08 uses
                                // processa_m300_eth, 4B uses processa_m300_mais, and CD, F0 and AB
                                // use processa_m300. Example: model "A4", version 52 gives
                                // processa_5_x.
                                if (modelo_ == "04")
                                {
                                    if (versao_ < 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_2_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "05")
                                {
                                    if (versao_ < 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_2_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "06")
                                {
                                    if (versao_ < 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_2_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "07")
                                {
                                    if (versao_ < 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_2_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "1E")
                                {
                                    if (versao_ < 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_2_x((string)row["comando"]);
                                    }
                                    else if ((long)row["versao"] >= 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "23")
                                {
                                    
                                }
                                else if (modelo_ == "2B")
                                {
                                    if (versao_ < 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_2_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "A1")
                                {
                                    if (versao_ < 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_2_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "A2")
                                {
                                    if (versao_ < 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_2_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "A3")
                                {
                                    if (versao_ < 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_2_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 30)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "A0")
                                {
                                    // Because versao_ is an int, 49 and 50 leave no gap: 49 takes
                                    // processa_3_x and 50 takes processa_5_x.
                                    if (versao_ <= 49)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 50)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_5_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "A4" | modelo_ == "A5")
                                {

                                    if (versao_ <= 49)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_3_x((string)row["comando"]);
                                    }
                                    else if (versao_ >= 50)
                                    {
                                        DRALELIN_Comandos config = new DRALELIN_Comandos();
                                        Dados_saida = config.processa_5_x((string)row["comando"]);
                                    }
                                }
                                else if (modelo_ == "08")
                                {
                                    //ETH
                                    DRALELIN_Comandos config = new DRALELIN_Comandos();
                                    Dados_saida = config.processa_m300_eth((string)row["comando"]);
                                }
                                else if (modelo_ == "4B")
                                {
                                    //M300+
                                    DRALELIN_Comandos config = new DRALELIN_Comandos();
                                    Dados_saida = config.processa_m300_mais((string)row["comando"]);
                                }
                                else if (modelo_ == "CD")
                                {
                                    //M300
                                    DRALELIN_Comandos config = new DRALELIN_Comandos();
                                    Dados_saida = config.processa_m300((string)row["comando"]);
                                }
                                else if (modelo_ == "F0")
                                {
                                    //M300+ Beta
                                    DRALELIN_Comandos config = new DRALELIN_Comandos();
                                    Dados_saida = config.processa_m300((string)row["comando"]);
                                }
                                else if (modelo_ == "AB")
                                {
                                    //M300+ FIBRA
                                    DRALELIN_Comandos config = new DRALELIN_Comandos();
                                    Dados_saida = config.processa_m300((string)row["comando"]);
                                }

                                // Sent to the GUID's session first; the row is marked only after
                                // this call returns. If EnviarDatos throws, status_comando stays
                                // false and the next poll picks the row up again while it is under
                                // 90 seconds old.
                                TCP_Server.EnviarDatos(GUIDConexao, Dados_saida);



                                // Logs the exact bytes sent as uppercase hex, two digits per byte.
                                System.Console.WriteLine(System.Console.Title + "> " + TerminalConectado.ToString() + " -[ " + Bytes_To_String(Dados_saida) + " ]- SEND -  ");
                                marca_envia_comando(Convert.ToInt32((long)row["id"]));
                            }
                        }
                        else if ((((long)row["tipo_modulo"]) == 2) & (CalculaData(DateTime.Now, datajson) > 90))
                        {
                            // limpa_comando_tcp runs the DELETE on its own task, so the loop goes
                            // on without waiting for it or seeing its result.
                            limpa_comando_tcp((long)row["id"]);
                        }
                    }

                }
            }
            myWebResponse_.Close();
            myWebResponse_.Dispose();
            // Forces a full collection and waits for finalizers on every poll, which blocks this
            // poll task until they finish.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
        catch (WebException e)
        {
            System.Console.ForegroundColor = ConsoleColor.Red;
            System.Console.WriteLine(System.Console.Title + "> Erro -> Busca Comando: " + e.Message);

            System.Console.ResetColor();
            // After a web error the last id read is deleted even if that command did not cause the
            // failure. If the fetch itself failed, no id has been read in this run and nothing is
            // deleted.
            if (id_comando != 0) limpa_comando_tcp(id_comando);

            Log4Net.LogHelper.WriteLog(typeof(TCP_DRALELIN), e);
        }
    }

    /// <summary>
    /// Seconds from Fim to Inicio, rounded to the nearest whole second by Convert.ToInt64. Example:
    /// Inicio 12:00:45 and Fim 12:00:00 give 45. A Fim later than Inicio gives a negative value,
    /// which is below 90, so such a row counts as fresh.
    /// </summary>
    private static long CalculaData(DateTime Inicio, DateTime Fim)
    {
        return Convert.ToInt64((Inicio - Fim).TotalSeconds);
    }
    /// <summary>
    /// PUT on the row's own id with status_comando true, resposta "FF" and status_resposta false.
    /// Because the poll only sends rows whose status_comando is false, this keeps the row from
    /// being sent again. Only WebException is caught; anything else propagates into the calling
    /// poll loop.
    /// </summary>
    private static void marca_envia_comando(int id)
    {
        try
        {
            string _machine = System.Environment.MachineName;

            Uri address = new Uri("http://localhost:3001/API/comandostcp/" + id);
            string post_data = "";
            post_data += "{\"status_comando\": true,";
            post_data += "\"resposta\": \"FF\",";
            post_data += "\"status_resposta\": false}";
            // ContentLength must be the UTF-8 byte count rather than the string length; the two
            // differ when the body holds non-ASCII text.
            byte[] data = UTF8Encoding.UTF8.GetBytes(post_data.ToString());
            WebRequest myWebRequest;
            myWebRequest = WebRequest.Create(address);
            myWebRequest.Method = "PUT";
            myWebRequest.ContentLength = data.Length;
            myWebRequest.ContentType = "application/json";
            myWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("API_USER:API_PASSWORD"));

            // The body has to be written and the request stream closed before GetResponse is
            // called, because GetResponse is what sends the request.
            using (var stream = myWebRequest.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
                stream.Close();
            }

            WebResponse myWebResponse_ = myWebRequest.GetResponse();
            string texto = (new StreamReader(myWebResponse_.GetResponseStream())).ReadToEnd();

            bool status_post = false;
            if (texto == "200") status_post = true;

            myWebResponse_.Close();
            myWebResponse_.Dispose();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
        catch (WebException e)
        {
            System.Console.ForegroundColor = ConsoleColor.Red;
            System.Console.WriteLine(System.Console.Title + "> Erro -> Marca Envia Comando: " + e.Message);

            System.Console.ResetColor();
        }
    }

    /// <summary>
    /// Starts reseta_comando on a new task and returns at once; the caller gets no result or error
    /// from it.
    /// </summary>
    private static void recebe_resposta_comando(string conta)
    {
        Task novatask = new Task(() => { reseta_comando(conta); });
        novatask.Start();
    }
    /// <summary>
    /// PUT on id 0 with the account in the body and status_resposta true, so the row is picked by
    /// account rather than by id. conta is turned into text by string concatenation and inserted
    /// into the JSON as is.
    /// </summary>
    private static void reseta_comando(object conta)
    {
        try
        {
            string _machine = System.Environment.MachineName;

            Uri address = new Uri("http://localhost:3001/API/comandostcp/0");
            string post_data = "";
            post_data += "{\"status_comando\": true,";
            post_data += "\"resposta\": \"FF\",";
            post_data += "\"status_resposta\": true,";
            post_data += "\"conta\":\"" + conta + "\"}";
            byte[] data = UTF8Encoding.UTF8.GetBytes(post_data.ToString());
            WebRequest myWebRequest;
            myWebRequest = WebRequest.Create(address);
            myWebRequest.Method = "PUT";
            myWebRequest.ContentLength = data.Length;
            myWebRequest.ContentType = "application/json";
            myWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("API_USER:API_PASSWORD"));

            using (var stream = myWebRequest.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
                stream.Close();
            }

            WebResponse myWebResponse_ = myWebRequest.GetResponse();
            string texto = (new StreamReader(myWebResponse_.GetResponseStream())).ReadToEnd();

            bool status_post = false;
            if (texto == "200") status_post = true;

            myWebResponse_.Close();
            myWebResponse_.Dispose();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
        catch (WebException)
        {
            // Any WebException here prints the same "buffer reset" notice, not the exception text,
            // and nothing is written to the log.
            System.Console.ForegroundColor = ConsoleColor.DarkYellow;
            System.Console.WriteLine(System.Console.Title + "> Buffer de comandos resetado....");
            System.Console.ResetColor();

        }
    }

    /// <summary>
    /// Runs the forwarding on its own task so the caller is not blocked by the HTTP round trip.
    /// </summary>
    private static void resposta_comando(string dados)
    {
        Task novatask = new Task(() => { resposta_comando_(dados); });
        novatask.Start();
    }

    //CONTA;FUNCAO;RESPOSTA

    private static void resposta_comando_(object parametros)
    {
        string conta = (string)parametros;
        try
        {
            // Expects "KIND;KEY;FUNCTION;RESPONSE". Example: "ID;17;x;A0" PUTs resposta A0 to
            // .../17. "CONTA;1234;05;FF" PUTs to .../0 with resposta FF, funcao 05 and conta 1234.
            // With fewer than four fields pacote[3] throws IndexOutOfRangeException, which the
            // WebException catch does not handle.
            string[] pacote = Strings.Split(conta, ";", -1, CompareMethod.Binary);

            string _machine = System.Environment.MachineName;
            string inicio = string.Empty;
            // If the first field is neither "ID" nor "CONTA", inicio stays empty and new Uri
            // throws UriFormatException, which is not caught here.
            if (pacote[0] == "ID")
            {
                inicio = "http://localhost:3001/API/comandostcp/" + pacote[1];
            }
            else if (pacote[0] == "CONTA")
            {
                inicio = "http://localhost:3001/API/comandostcp/0";
            }
          
            Uri address = new Uri(inicio);
            string post_data = "";
            post_data += "{\"status_comando\": true,";
            post_data += "\"resposta\": \"" + pacote[3] + "\",";
            post_data += "\"status_resposta\": true";
            // The id-0 path carries no row id, so the account and function go in the body to let
            // the server find the command.
            if (pacote[0] == "CONTA")
            {
                post_data += ",\"funcao\": \"" + pacote[2] + "\"";
                post_data += ",\"conta\": \"" + pacote[1] + "\"";
            }
            post_data += "}";

            byte[] data = UTF8Encoding.UTF8.GetBytes(post_data.ToString());
            WebRequest myWebRequest;
            myWebRequest = WebRequest.Create(address);
            myWebRequest.Method = "PUT";
            myWebRequest.ContentLength = data.Length;
            myWebRequest.ContentType = "application/json";
            myWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("API_USER:API_PASSWORD"));
            using (var stream = myWebRequest.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
                stream.Close();
            }
            WebResponse myWebResponse_ = myWebRequest.GetResponse();
            string texto = "";
            texto = (new StreamReader(myWebResponse_.GetResponseStream())).ReadToEnd();

            // The API reports success with a body of "200"; any other body is printed as
            // unexpected.
            if (texto == "200")
            {
                System.Console.WriteLine(System.Console.Title + "> Reposta do comando processada e restransmitida...");
            }
            else
                System.Console.WriteLine(System.Console.Title + "> Respota Inesperada: " + texto);


            myWebResponse_.Close();
            myWebResponse_.Dispose();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
        catch (WebException e)
        {
            System.Console.ForegroundColor = ConsoleColor.Red;
            System.Console.WriteLine(System.Console.Title + "> Erro -> Reposta Comando : " + e.Message);
            System.Console.ResetColor();
        }
    }

    /// <summary>
    /// Starts the DELETE on a new task; the long id is boxed to object to match limpa_comando_tcp_.
    /// </summary>
    public static void limpa_comando_tcp(long id)
    {
        Task novatask = new Task(() => { limpa_comando_tcp_(((object)id)); });
        novatask.Start();
    }

    public static void limpa_comando_tcp_(object _id)
    {
        // The unboxing cast needs a boxed long; a boxed int would throw InvalidCastException here,
        // before the try. Ids above int.MaxValue throw OverflowException in the conversion.
        int id = Convert.ToInt32((long)_id);
        try
        {
            WebRequest myWebRequest;
            myWebRequest = WebRequest.Create(new Uri("http://localhost:3001/API/comandostcp/" + id.ToString()));
            myWebRequest.Method = "DELETE";
            myWebRequest.ContentType = "Application/json";
            myWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("API_USER:API_PASSWORD"));

            // The request stream is opened and closed with nothing written, so the DELETE goes out
            // with an empty body.
            Stream dataStream = myWebRequest.GetRequestStream();
            dataStream.Close();

            WebResponse myWebResponse_ = myWebRequest.GetResponse();

            // Prints the HTTP status description; the cast assumes the response comes from an HTTP
            // request, which holds for the http URI used here.
            Console.WriteLine(((HttpWebResponse)myWebResponse_).StatusDescription);

            using (dataStream = myWebResponse_.GetResponseStream())
            {
                string texto = (new StreamReader(dataStream)).ReadToEnd();
                // The timeout message is printed whenever the body is "200", whichever caller
                // asked for the delete.
                if (texto == "200")
                {
                    System.Console.WriteLine(System.Console.Title + "> Comando Removido do Buffer, exedeu o tempo de espera de resposta! ");
                }

            }
            myWebResponse_.Close();
            myWebResponse_.Dispose();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
        catch (Exception e)
        {
            System.Console.ForegroundColor = ConsoleColor.Red;
            System.Console.WriteLine(System.Console.Title + "> Erro -> Limpa Comando: " + e.Message);

            System.Console.ResetColor();

            Log4Net.LogHelper.WriteLog(typeof(TCP_DRALELIN), e);
        }
    }
    /// <summary>
    /// Two uppercase hex digits per byte, with a leading zero added when Conversion.Hex returns one
    /// digit. Example: {0x0A, 0xFF} gives "0AFF"; an empty array gives "".
    /// </summary>
    private static string Bytes_To_String(Byte[] Input)
    {

        StringBuilder Vysledek = new StringBuilder(Input.Length * 2);

        foreach (byte Bajt in Input)
        {
            string Bajt_Hex;

            Bajt_Hex = Conversion.Hex(Bajt);
            if (Bajt_Hex.Length == 1) { Bajt_Hex = "0" + Bajt_Hex; }

            Vysledek.Append(Bajt_Hex);

        }
        return Vysledek.ToString();
    }

    /// <summary>
    /// Packs a decimal 0 to 99 into BCD, with the tens digit in the high nibble and the units in
    /// the low nibble. Example: 45 gives 0x45, i.e. byte value 69. Any input outside 0 to 99
    /// returns 0.
    /// </summary>
    private static byte Dec_Byte_time(int dezena)
    {

        if (dezena == 0) { return 0x0; }
        if (dezena == 1) { return 0x1; }
        if (dezena == 2) { return 0x2; }
        if (dezena == 3) { return 0x3; }
        if (dezena == 4) { return 0x4; }
        if (dezena == 5) { return 0x5; }
        if (dezena == 6) { return 0x6; }
        if (dezena == 7) { return 0x7; }
        if (dezena == 8) { return 0x8; }
        if (dezena == 9) { return 0x9; }

        if (dezena == 10) { return 0x10; }
        if (dezena == 11) { return 0x11; }
        if (dezena == 12) { return 0x12; }
        if (dezena == 13) { return 0x13; }
        if (dezena == 14) { return 0x14; }
        if (dezena == 15) { return 0x15; }
        if (dezena == 16) { return 0x16; }
        if (dezena == 17) { return 0x17; }
        if (dezena == 18) { return 0x18; }
        if (dezena == 19) { return 0x19; }

        if (dezena == 20) { return 0x20; }
        if (dezena == 21) { return 0x21; }
        if (dezena == 22) { return 0x22; }
        if (dezena == 23) { return 0x23; }
        if (dezena == 24) { return 0x24; }
        if (dezena == 25) { return 0x25; }
        if (dezena == 26) { return 0x26; }
        if (dezena == 27) { return 0x27; }
        if (dezena == 28) { return 0x28; }
        if (dezena == 29) { return 0x29; }

        if (dezena == 30) { return 0x30; }
        if (dezena == 31) { return 0x31; }
        if (dezena == 32) { return 0x32; }
        if (dezena == 33) { return 0x33; }
        if (dezena == 34) { return 0x34; }
        if (dezena == 35) { return 0x35; }
        if (dezena == 36) { return 0x36; }
        if (dezena == 37) { return 0x37; }
        if (dezena == 38) { return 0x38; }
        if (dezena == 39) { return 0x39; }

        if (dezena == 40) { return 0x40; }
        if (dezena == 41) { return 0x41; }
        if (dezena == 42) { return 0x42; }
        if (dezena == 43) { return 0x43; }
        if (dezena == 44) { return 0x44; }
        if (dezena == 45) { return 0x45; }
        if (dezena == 46) { return 0x46; }
        if (dezena == 47) { return 0x47; }
        if (dezena == 48) { return 0x48; }
        if (dezena == 49) { return 0x49; }

        if (dezena == 50) { return 0x50; }
        if (dezena == 51) { return 0x51; }
        if (dezena == 52) { return 0x52; }
        if (dezena == 53) { return 0x53; }
        if (dezena == 54) { return 0x54; }
        if (dezena == 55) { return 0x55; }
        if (dezena == 56) { return 0x56; }
        if (dezena == 57) { return 0x57; }
        if (dezena == 58) { return 0x58; }
        if (dezena == 59) { return 0x59; }

        if (dezena == 60) { return 0x60; }
        if (dezena == 61) { return 0x61; }
        if (dezena == 62) { return 0x62; }
        if (dezena == 63) { return 0x63; }
        if (dezena == 64) { return 0x64; }
        if (dezena == 65) { return 0x65; }
        if (dezena == 66) { return 0x66; }
        if (dezena == 67) { return 0x67; }
        if (dezena == 68) { return 0x68; }
        if (dezena == 69) { return 0x69; }

        if (dezena == 70) { return 0x70; }
        if (dezena == 71) { return 0x71; }
        if (dezena == 72) { return 0x72; }
        if (dezena == 73) { return 0x73; }
        if (dezena == 74) { return 0x74; }
        if (dezena == 75) { return 0x75; }
        if (dezena == 76) { return 0x76; }
        if (dezena == 77) { return 0x77; }
        if (dezena == 78) { return 0x78; }
        if (dezena == 79) { return 0x79; }

        if (dezena == 80) { return 0x80; }
        if (dezena == 81) { return 0x81; }
        if (dezena == 82) { return 0x82; }
        if (dezena == 83) { return 0x83; }
        if (dezena == 84) { return 0x84; }
        if (dezena == 85) { return 0x85; }
        if (dezena == 86) { return 0x86; }
        if (dezena == 87) { return 0x87; }
        if (dezena == 88) { return 0x88; }
        if (dezena == 89) { return 0x89; }

        if (dezena == 90) { return 0x90; }
        if (dezena == 91) { return 0x91; }
        if (dezena == 92) { return 0x92; }
        if (dezena == 93) { return 0x93; }
        if (dezena == 94) { return 0x94; }
        if (dezena == 95) { return 0x95; }
        if (dezena == 96) { return 0x96; }
        if (dezena == 97) { return 0x97; }
        if (dezena == 98) { return 0x98; }
        if (dezena == 99) { return 0x99; }

        return 0;
    }


    /// <summary>
    /// Parses the text as hex and returns its binary digits padded on the left to at least eight
    /// characters. The loop adds 8 minus length zeros: "A" gives "1010" plus four zeros, so
    /// "00001010". Longer values are not cut, e.g. "1FF" gives nine digits.
    /// </summary>
    private static string hex_binario(string dado)
    {

        string binario = Convert.ToString(Convert.ToInt32(dado, 16), 2);

        int limite = 7 - binario.Length;
        for (int i = 0; i <= limite; i++)
        {
            binario = binario.Insert(0, "0");
        }

        return binario;
    }

    /// <summary>
    /// Replaces each uppercase hex letter A to F with '0' and leaves lowercase letters untouched.
    /// Example: "1A3F" gives "1030".
    /// </summary>
    public static string converte_(string dado)
    {
        dado = dado.Replace("A", "0");
        dado = dado.Replace("B", "0");
        dado = dado.Replace("C", "0");
        dado = dado.Replace("D", "0");
        dado = dado.Replace("E", "0");
        dado = dado.Replace("F", "0");

        return dado;
    }

    /// <summary>
    /// Same packed-BCD mapping as Dec_Byte_time: 0 to 99 becomes tens in the high nibble and units
    /// in the low nibble, e.g. 27 gives 0x27, and any other value gives 0.
    /// </summary>
    private static byte ConverterZona(int dezena)
    {

        if (dezena == 0) { return 0x0; }
        if (dezena == 1) { return 0x1; }
        if (dezena == 2) { return 0x2; }
        if (dezena == 3) { return 0x3; }
        if (dezena == 4) { return 0x4; }
        if (dezena == 5) { return 0x5; }
        if (dezena == 6) { return 0x6; }
        if (dezena == 7) { return 0x7; }
        if (dezena == 8) { return 0x8; }
        if (dezena == 9) { return 0x9; }

        if (dezena == 10) { return 0x10; }
        if (dezena == 11) { return 0x11; }
        if (dezena == 12) { return 0x12; }
        if (dezena == 13) { return 0x13; }
        if (dezena == 14) { return 0x14; }
        if (dezena == 15) { return 0x15; }
        if (dezena == 16) { return 0x16; }
        if (dezena == 17) { return 0x17; }
        if (dezena == 18) { return 0x18; }
        if (dezena == 19) { return 0x19; }

        if (dezena == 20) { return 0x20; }
        if (dezena == 21) { return 0x21; }
        if (dezena == 22) { return 0x22; }
        if (dezena == 23) { return 0x23; }
        if (dezena == 24) { return 0x24; }
        if (dezena == 25) { return 0x25; }
        if (dezena == 26) { return 0x26; }
        if (dezena == 27) { return 0x27; }
        if (dezena == 28) { return 0x28; }
        if (dezena == 29) { return 0x29; }

        if (dezena == 30) { return 0x30; }
        if (dezena == 31) { return 0x31; }
        if (dezena == 32) { return 0x32; }
        if (dezena == 33) { return 0x33; }
        if (dezena == 34) { return 0x34; }
        if (dezena == 35) { return 0x35; }
        if (dezena == 36) { return 0x36; }
        if (dezena == 37) { return 0x37; }
        if (dezena == 38) { return 0x38; }
        if (dezena == 39) { return 0x39; }

        if (dezena == 40) { return 0x40; }
        if (dezena == 41) { return 0x41; }
        if (dezena == 42) { return 0x42; }
        if (dezena == 43) { return 0x43; }
        if (dezena == 44) { return 0x44; }
        if (dezena == 45) { return 0x45; }
        if (dezena == 46) { return 0x46; }
        if (dezena == 47) { return 0x47; }
        if (dezena == 48) { return 0x48; }
        if (dezena == 49) { return 0x49; }

        if (dezena == 50) { return 0x50; }
        if (dezena == 51) { return 0x51; }
        if (dezena == 52) { return 0x52; }
        if (dezena == 53) { return 0x53; }
        if (dezena == 54) { return 0x54; }
        if (dezena == 55) { return 0x55; }
        if (dezena == 56) { return 0x56; }
        if (dezena == 57) { return 0x57; }
        if (dezena == 58) { return 0x58; }
        if (dezena == 59) { return 0x59; }

        if (dezena == 60) { return 0x60; }
        if (dezena == 61) { return 0x61; }
        if (dezena == 62) { return 0x62; }
        if (dezena == 63) { return 0x63; }
        if (dezena == 64) { return 0x64; }
        if (dezena == 65) { return 0x65; }
        if (dezena == 66) { return 0x66; }
        if (dezena == 67) { return 0x67; }
        if (dezena == 68) { return 0x68; }
        if (dezena == 69) { return 0x69; }

        if (dezena == 70) { return 0x70; }
        if (dezena == 71) { return 0x71; }
        if (dezena == 72) { return 0x72; }
        if (dezena == 73) { return 0x73; }
        if (dezena == 74) { return 0x74; }
        if (dezena == 75) { return 0x75; }
        if (dezena == 76) { return 0x76; }
        if (dezena == 77) { return 0x77; }
        if (dezena == 78) { return 0x78; }
        if (dezena == 79) { return 0x79; }

        if (dezena == 80) { return 0x80; }
        if (dezena == 81) { return 0x81; }
        if (dezena == 82) { return 0x82; }
        if (dezena == 83) { return 0x83; }
        if (dezena == 84) { return 0x84; }
        if (dezena == 85) { return 0x85; }
        if (dezena == 86) { return 0x86; }
        if (dezena == 87) { return 0x87; }
        if (dezena == 88) { return 0x88; }
        if (dezena == 89) { return 0x89; }

        if (dezena == 90) { return 0x90; }
        if (dezena == 91) { return 0x91; }
        if (dezena == 92) { return 0x92; }
        if (dezena == 93) { return 0x93; }
        if (dezena == 94) { return 0x94; }
        if (dezena == 95) { return 0x95; }
        if (dezena == 96) { return 0x96; }
        if (dezena == 97) { return 0x97; }
        if (dezena == 98) { return 0x98; }
        if (dezena == 99) { return 0x99; }

        return 0;
    }

    /// <summary>
    /// The address must be a literal IP, since IPAddress.Parse throws FormatException for a host
    /// name. The port is narrowed from long with Convert.ToInt32.
    /// </summary>
    private static EndPoint _myEndePoint(string _ip, long _porta)
    {
        return new IPEndPoint(IPAddress.Parse(_ip), Convert.ToInt32(_porta));
    }

    /// <summary>
    /// Rebuilds an IPEndPoint from the endpoint's text by splitting at ':'. This expects the IPv4
    /// form "a.b.c.d:port", where the split gives exactly address and port.
    /// </summary>
    private static IPEndPoint _myIPEndePoint(EndPoint IDterminal)
    {
        string[] ipep = IDterminal.ToString().Split(':');
        IPAddress ip = IPAddress.Parse(ipep[0]);
        int port = int.Parse(ipep[1]);

        return new IPEndPoint(ip, port);
    }

    /// <summary>
    /// Yields 1 to 255 in turn for the given port. At 0xFF the value is reset to 0 and then
    /// incremented, so after 255 comes 1 and 0 is only a starting value, never a returned one.
    /// </summary>
    private static byte Contador_Byte(int porta)
    {
        if (contador[porta] == 0xFF) contador[porta] = 0x00;
        contador[porta] = Convert.ToByte(contador[porta] + 0x01);

        return contador[porta];
    }

    /// <summary>
    /// Prints the function name and message to the console and writes the same text to the Log4Net
    /// log.
    /// </summary>
    private static void Funcoes__Erro_(string _funcao, int _codigo_erro, string _log)
    {
        System.Console.WriteLine(System.Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
        Log4Net.LogHelper.WriteLog(typeof(TCP_DRALELIN), _funcao + " - " + _log);
    }
    /// <summary>
    /// Same output path as Funcoes__Erro_: console line plus log entry with function name and
    /// message.
    /// </summary>
    private static void Funcoes_Eventos__Erro_(string _funcao, int _codigo_erro, string _log)
    {
        System.Console.WriteLine(System.Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
        Log4Net.LogHelper.WriteLog(typeof(TCP_DRALELIN), _funcao + " - " + _log);
    }
    /// <summary>
    /// Writes to the console only; unlike the two error helpers above, nothing goes to the log.
    /// </summary>
    private static void Funcoes_Eventos__Log_(string _funcao, string _log)
    {
        System.Console.WriteLine(System.Console.Title + "> " + _funcao + " - " + _log);
    }
}
