// Stand-in for the web API of the monitoring intranet (not in this source) that parts 016 (TCP_JFL)
// and 018 (TCP_Viaweb) poll for remote commands: http://localhost:3001/API/comandostcp/.
// It keeps the comandostcp rows in memory, listening on 127.0.0.1 only:
//   GET    /API/comandostcp/      all rows as a JSON array (the receivers pick the rows of their tipo_modulo)
//   PUT    /API/comandostcp/<id>  sets the fields sent (status_comando, resposta, status_resposta, funcao);
//                                 id 0 picks the last sent row of the "conta" in the body
//   DELETE /API/comandostcp/<id>  drops the row
//   POST   /API/comandostcp/      adds a row (JSON object of the row's fields), answers its id
// Each answer's body is "200" (or the rows / the new id); without an Authorization header it is "401".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiComandos
{
    /// <summary>One comandostcp row, with the fields the receivers read and write.</summary>
    public class ComandoTCP
    {
        public long id { get; set; }
        public DateTime data { get; set; }
        public int tipo_modulo { get; set; }
        public bool status_comando { get; set; }
        public string host_destino { get; set; } = "127.0.0.1";
        public int porta_destino { get; set; }
        public string conta { get; set; } = "";
        public string comando { get; set; } = "";
        public string GuidConexao { get; set; } = "";
        public long id_cliente { get; set; }
        public string modelo { get; set; } = "";
        public int versao { get; set; }
        public string resposta { get; set; } = "";
        public bool status_resposta { get; set; }
        public string funcao { get; set; } = "";

        public ComandoTCP Copia() { return (ComandoTCP)MemberwiseClone(); }
    }

    public class Servidor
    {
        public const string Caminho = "/API/comandostcp/";

        private readonly List<ComandoTCP> linhas = new List<ComandoTCP>();
        private long proximo_id = 1;
        private HttpListener listener;

        private static readonly JsonSerializerSettings formato = new JsonSerializerSettings { DateFormatString = "yyyy-MM-ddTHH:mm:ss" };

        /// <summary>Adds a row (id given or the next one; data now when not given) and returns its id.</summary>
        public long AdicionaComando(ComandoTCP comando)
        {
            lock (linhas)
            {
                if (comando.id == 0) comando.id = proximo_id;
                proximo_id = Math.Max(proximo_id, comando.id + 1);
                if (comando.data == default(DateTime)) comando.data = DateTime.Now;
                linhas.RemoveAll(l => l.id == comando.id);
                linhas.Add(comando);
                return comando.id;
            }
        }

        /// <summary>A copy of the rows as they stand.</summary>
        public List<ComandoTCP> Comandos
        {
            get { lock (linhas) return linhas.Select(l => l.Copia()).ToList(); }
        }

        /// <summary>Listens on 127.0.0.1:porta; waits up to 'espera' for the port to be free.</summary>
        public void Start(int porta = 3001, int espera_ms = 120000)
        {
            DateTime limite = DateTime.Now.AddMilliseconds(espera_ms);
            while (true)
            {
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + porta + "/");
                listener.Prefixes.Add("http://localhost:" + porta + "/");
                try
                {
                    listener.Start();
                    break;
                }
                catch (Exception)   // HttpListenerException, or SocketException under Mono
                {
                    try { listener.Close(); } catch (Exception) { }
                    if (DateTime.Now > limite) throw;
                    Thread.Sleep(500);
                }
            }
            var escuta = new Thread(Escuta) { IsBackground = true };
            escuta.Start(listener);
        }

        public void Stop()
        {
            if (listener != null) listener.Close();
            listener = null;
        }

        private void Escuta(object l)
        {
            var _listener = (HttpListener)l;
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Atende(ctx));
            }
        }

        private void Atende(HttpListenerContext ctx)
        {
            string resposta;
            try
            {
                string corpo = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string caminho = ctx.Request.Url.AbsolutePath;
                resposta = Processa(ctx.Request.HttpMethod, caminho, corpo, ctx.Request.Headers["Authorization"]);
                Console.WriteLine("ApiComandos> " + ctx.Request.HttpMethod + " " + caminho + " " + corpo + " -> " + (resposta.Length > 200 ? resposta.Substring(0, 200) + "..." : resposta));
            }
            catch (Exception e)
            {
                ctx.Response.StatusCode = 400;
                resposta = e.Message;
            }
            byte[] dados = Encoding.UTF8.GetBytes(resposta);
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = dados.Length;
            ctx.Response.OutputStream.Write(dados, 0, dados.Length);
            ctx.Response.Close();
        }

        /// <summary>One request: method, path, body and Authorization header in, response body out.</summary>
        public string Processa(string metodo, string caminho, string corpo, string autorizacao)
        {
            if (!caminho.StartsWith(Caminho, StringComparison.OrdinalIgnoreCase)) return "404";
            if (string.IsNullOrEmpty(autorizacao)) return "401";

            string resto = caminho.Substring(Caminho.Length).Trim('/');
            long id = resto.Length > 0 ? long.Parse(resto) : 0;

            lock (linhas)
            {
                switch (metodo)
                {
                    case "GET":
                        if (id == 0) return JsonConvert.SerializeObject(linhas, formato);
                        var linha = linhas.FirstOrDefault(l => l.id == id);
                        return linha == null ? "404" : JsonConvert.SerializeObject(linha, formato);
                    case "POST":
                        return AdicionaComando(JsonConvert.DeserializeObject<ComandoTCP>(corpo)).ToString();
                    case "PUT":
                        JObject campos = JObject.Parse(corpo);
                        ComandoTCP alvo = id != 0
                            ? linhas.FirstOrDefault(l => l.id == id)
                            : linhas.LastOrDefault(l => l.conta == (string)campos["conta"] && l.status_comando && !l.status_resposta);
                        if (alvo == null) return "404";
                        if (campos["status_comando"] != null) alvo.status_comando = (bool)campos["status_comando"];
                        if (campos["resposta"] != null) alvo.resposta = (string)campos["resposta"];
                        if (campos["status_resposta"] != null) alvo.status_resposta = (bool)campos["status_resposta"];
                        if (campos["funcao"] != null) alvo.funcao = (string)campos["funcao"];
                        return "200";
                    case "DELETE":
                        return linhas.RemoveAll(l => l.id == id) > 0 ? "200" : "404";
                }
            }
            return "405";
        }

        static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : 3001;
            var servidor = new Servidor();
            servidor.Start(porta, 0);
            Console.WriteLine("ApiComandos> http://localhost:" + porta + Caminho + " (127.0.0.1)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
