/*
 * Reads the log flag, address and port from the command line, hooks the error and log events of
 * three helper objects, allocates a 65536-byte buffer, creates a timer and calls novo_timer, then
 * starts a TCP listener whose received data goes to ProcessaPacote. ProvaIMEI tests a string for
 * an "@".
 */
using System;

using System.Security.Cryptography;

using MySql;
using System.Data.Odbc;
using MySql.Data.MySqlClient;


using System.Net.Sockets;

using Funcoes;
using TCPServer;

using Microsoft.VisualBasic.FileIO;


using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static System.Collections.Specialized.BitVector32;

internal static partial class TCP_DRALELIN
{
    static bool gera_log = false;
    static Funcoes_comum Funcoes_;
    static Funcoes_Eventos Funcoes_Eventos_;
    static Funcoes_JFL Funcoes_JFL_;

    /// <summary>
    /// Started by the supervisor as "TCP_JFL.exe -I &lt;porta&gt; &lt;ip&gt; &lt;log&gt;".
    /// </summary>
    static void Main(string[] args)
    {
        Console.Title = "JFL";
        // args[0] holds "-I", so the log flag is the fourth argument; Convert.ToBoolean accepts
        // only "true" or "false" in any letter case and throws on other text.
        gera_log = Convert.ToBoolean(args[3]);
        Log4Net.LogHelper.Setup("jfl");

        Funcoes_ = new Funcoes_comum();
        Funcoes_.Erro_ += Funcoes__Erro_;
        Funcoes_Eventos_ = new Funcoes_Eventos();
        Funcoes_Eventos_.Erro_ += Funcoes_Eventos__Erro_;
        Funcoes_Eventos_.Log_ += Funcoes_Eventos__Log_;
        Funcoes_JFL_ = new Funcoes_JFL();
        Funcoes_JFL_.Erro_ += Funcoes_JFL__Erro_;

        contador = new byte[65536];
        TCP_Server = new TCPServer.TCPServer();
        TCP_Server.Atividade += (mensagem) => Console.WriteLine(Console.Title + "> " + mensagem);
        TCP_Server.DadosRecibidos += ProcessaPacote;

        aTimer = new System.Timers.Timer();
        novo_timer();

        // Runs last so every handler is attached before data can arrive; args[2] is the address
        // and args[1] the port.
        TCP_Server.Start(args[2], Convert.ToInt32(args[1]));
    }

    /// <summary>
    /// True when "@" appears anywhere, e.g. "12@3" gives true and "123" false.
    /// </summary>
    private static bool ProvaIMEI(string IMEI)
    {
        string myString = "@";
        return IMEI.Contains(myString);
    }
}
