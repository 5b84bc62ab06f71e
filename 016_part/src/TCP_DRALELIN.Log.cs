/*
 * Error reports go to the console and the log; text_log writes its entry on a separately started
 * task so the caller does not wait for the write.
 */
using Log4Net;
using System;
using System.Threading.Tasks;
using static Funcoes.Funcoes_comum;

static partial class TCP_DRALELIN
{
    static void Funcoes_JFL__Erro_(string _funcao, int _codigo_erro, string _log)
    {

        Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);


        LogHelper.WriteLog(typeof(TCP_DRALELIN), _funcao + " - " + _log);

        return;



    }

    static void text_log(string log)
    {

        // The task is never awaited, so text_log returns before the entry is written, and entries
        // from quick successive calls may be written out of order.
        Task t = new Task(() =>
        {
            text_log_(log);

        });
        t.Start();
    }

    static public void text_log_(string log)
    {
        LogHelper.WriteLog(typeof(TCP_DRALELIN), log);

    }
}
