// Stand-in for the web intranet (not in this source) whose page part 011 (reports) asks to send a
// client's automatic report: GET http://localhost/in/server/send_report.aspx?id=<conta>.
// It listens on 127.0.0.1 only (port 80 by default, the one reports names; binding it needs root),
// sends no report, and answers each request with the account it was asked for:
//   GET /in/server/send_report.aspx?id=<conta>   200 "send_report: conta <conta>"
//   without id                                    400 "send_report: id ausente"
//   any other page                                404
// Start: cd out && mono Intranet.exe [porta]   (runs until ended)
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace Intranet
{
    public class Intranet
    {
        public const string Pagina = "/in/server/send_report.aspx";

        private HttpListener listener;

        /// <summary>Starts listening on 127.0.0.1:porta and answers on a background thread.</summary>
        public void Start(int porta = 80)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            listener.Prefixes.Add("http://localhost:" + porta + "/");
            listener.Start();
            new Thread(Escuta) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Escuta()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                int status;
                string resposta = Responde(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString["id"], out status);
                Console.WriteLine("Intranet> " + ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " -> " + status + " " + resposta);
                byte[] corpo = Encoding.UTF8.GetBytes(resposta);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = corpo.Length;
                ctx.Response.OutputStream.Write(corpo, 0, corpo.Length);
                ctx.Response.Close();
            }
        }

        private static string Responde(string caminho, string conta, out int status)
        {
            if (!string.Equals(caminho, Pagina, StringComparison.OrdinalIgnoreCase))
            {
                status = 404;
                return "404";
            }
            if (string.IsNullOrEmpty(conta))
            {
                status = 400;
                return "send_report: id ausente";
            }
            status = 200;
            return "send_report: conta " + conta;
        }

        static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : 80;
            new Intranet().Start(porta);
            Console.WriteLine("Intranet> ouvindo em http://127.0.0.1:" + porta + Pagina);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
