// Stand-in for the cloud push-notification API (not in this source) that Funcoes.push.send posts
// to: POST <configuracoes.cloud_url>/cloud/api/push/send/ with the JSON that push.notify builds
// (user, psw, dest, tipo, idCliente, msg, idretorno, email[, url]).
// It listens on 127.0.0.1 only, delivers nothing to any phone, and keeps and prints each accepted
// notification. The body of the answer is the code push.codigo_retorno translates:
//   user or psw empty                         "401"
//   dest not 1/2/3 (empresa/patrimonio/usuario), or
//   tipo not atraso/sistema/alarme/falha/fatura  "400"
//   msg or email empty                        "406"
//   otherwise (notification kept)             "200"
//   any other page or method                  HTTP 404
// Start: cd out && mono PushApi.exe [porta]   (default 8085; set configuracoes.cloud_url to
// http://127.0.0.1:<porta>)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PushApi
{
    public class PushApi
    {
        public const string Pagina = "/cloud/api/push/send/";
        private static readonly string[] Destinos = { "1", "2", "3" };
        private static readonly string[] Tipos = { "atraso", "sistema", "alarme", "falha", "fatura" };

        /// <summary>Accepted notifications, in arrival order.</summary>
        public readonly List<JObject> Recebidas = new List<JObject>();

        private HttpListener listener;

        public void Start(int porta)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + porta + "/");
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
                string corpo;
                using (var leitor = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) corpo = leitor.ReadToEnd();
                if (ctx.Request.HttpMethod != "POST" || ctx.Request.Url.AbsolutePath != Pagina)
                {
                    ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                    continue;
                }
                string codigo = Recebe(corpo);
                Console.WriteLine("PushApi> " + codigo + " " + corpo);
                byte[] resposta = Encoding.UTF8.GetBytes(codigo);
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = resposta.Length;
                ctx.Response.OutputStream.Write(resposta, 0, resposta.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>Checks one notification as the cloud does and keeps it when valid.</summary>
        public string Recebe(string json)
        {
            JObject n;
            try { n = JObject.Parse(json); }
            catch (Exception) { return "406"; }
            if (string.IsNullOrEmpty((string)n["user"]) || string.IsNullOrEmpty((string)n["psw"])) return "401";
            if (Array.IndexOf(Destinos, (string)n["dest"]) < 0 || Array.IndexOf(Tipos, (string)n["tipo"]) < 0) return "400";
            if (string.IsNullOrEmpty((string)n["msg"]) || string.IsNullOrEmpty((string)n["email"])) return "406";
            lock (Recebidas) Recebidas.Add(n);
            return "200";
        }

        public static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : 8085;
            new PushApi().Start(porta);
            Console.WriteLine("PushApi> http://127.0.0.1:" + porta + Pagina);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
