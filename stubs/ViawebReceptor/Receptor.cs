// Stand-in for the Viaweb receiver service (outside vendor software, not in this source) that part 018
// (TCP_Viaweb) connects to on 127.0.0.1:2700: plain UTF-8 JSON objects on one TCP connection, no framing.
// It answers the monitoring software's set-up (ident -> its version, salvarVIAWEB -> keeps the port,
// listarClientes -> its panel list, salvarCliente -> authorises the panel), keeps the opers it sent until
// the client answers them (resp with the same id, or a ping with the same id), and sends on the events,
// pings and command replies that a test or a try gives it. Every object the client sends is kept in order.
// Control when run as a program: each line on stdin or on the control port 127.0.0.1:2701 is either
//   JSON objects       -> sent to the connected client as they are, in one write
//   painel <idISEP> <numSerie> [autorizacao] [modelo] [ip]  -> adds/replaces a panel in the list
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ViawebReceptor
{
    /// <summary>One panel (a client with one communication path) of the receiver's list.</summary>
    public class Painel
    {
        public string idISEP;
        public string numSerie;
        public int autorizacao = 1;
        public string modelo = "VW16";
        public string ip = "127.0.0.1";
        public int porta = 5000;
        public string via = "ETH";
        public int servidor = 1;
        public int online = 1;
    }

    public class Receptor
    {
        public const int Porta = 2700;
        public int Versao = 3;
        public int PortaMonitoramento;   // the port sent in salvarVIAWEB

        public readonly List<Painel> Paineis = new List<Painel>();
        private readonly List<string> recebidos = new List<string>();
        private readonly HashSet<string> pendentes = new HashSet<string>();

        private TcpListener listener;
        private TcpClient cliente;
        private readonly object envio = new object();

        /// <summary>Every JSON object received from the client, in order.</summary>
        public List<string> Recebidos { get { lock (recebidos) return recebidos.ToList(); } }

        /// <summary>Ids of the opers sent and not answered yet.</summary>
        public List<string> Pendentes { get { lock (pendentes) return pendentes.ToList(); } }

        public bool Conectado { get { return cliente != null && cliente.Connected; } }

        public void Start(int porta = Porta)
        {
            listener = new TcpListener(IPAddress.Loopback, porta);
            listener.Start();
            new Thread(Aceita) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener?.Stop();
            cliente?.Close();
        }

        private void Aceita()
        {
            while (true)
            {
                TcpClient novo;
                try { novo = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                cliente = novo;
                Console.WriteLine("Receptor> conectado: " + novo.Client.RemoteEndPoint);
                new Thread(() => Le(novo)) { IsBackground = true }.Start();
            }
        }

        private void Le(TcpClient tcp)
        {
            try
            {
                var leitor = new JsonTextReader(new StreamReader(tcp.GetStream(), new UTF8Encoding(false))) { SupportMultipleContent = true };
                while (leitor.Read())
                {
                    if (leitor.TokenType == JsonToken.StartObject) Trata(JObject.Load(leitor));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Receptor> leitura: " + e.Message);
            }
            Console.WriteLine("Receptor> desconectado");
            tcp.Close();
        }

        private void Trata(JObject pacote)
        {
            string texto = pacote.ToString(Formatting.None);
            Console.WriteLine("Receptor> recebido: " + texto);
            lock (recebidos) recebidos.Add(texto);

            foreach (JObject resp in (pacote["resp"] as JArray ?? new JArray()))
                Respondido((string)resp["id"]);

            foreach (JObject oper in (pacote["oper"] as JArray ?? new JArray()))
            {
                string id = (string)oper["id"];
                switch ((string)oper["acao"])
                {
                    case "ident":
                        Envia(new JObject { ["resp"] = new JArray(new JObject { ["id"] = id, ["versao"] = Versao, ["versaoProto"] = (int?)oper["versaoProto"] ?? 1 }) });
                        break;
                    case "salvarVIAWEB":
                        PortaMonitoramento = (int?)oper["porta"] ?? 0;
                        Envia(new JObject { ["resp"] = new JArray(new JObject { ["id"] = id }) });
                        break;
                    case "listarClientes":
                        Envia(new JObject { ["resp"] = new JArray(new JObject { ["id"] = id, ["viaweb"] = Lista() }) });
                        break;
                    case "salvarCliente":
                        lock (Paineis)
                        {
                            Painel p = Paineis.FirstOrDefault(x => x.idISEP == (string)oper["idISEP"]);
                            if (p != null) p.autorizacao = (int?)oper["autorizacao"] ?? 1;
                        }
                        Envia(new JObject { ["resp"] = new JArray(new JObject { ["id"] = id }) });
                        break;
                    case "ping":
                        Respondido(id);
                        break;
                }
            }
        }

        private void Respondido(string id)
        {
            lock (pendentes)
                if (id != null && pendentes.Remove(id)) Console.WriteLine("Receptor> respondido: " + id);
        }

        private JArray Lista()
        {
            var clientes = new JArray();
            lock (Paineis)
                foreach (Painel p in Paineis)
                    clientes.Add(new JObject
                    {
                        ["idISEP"] = p.idISEP,
                        ["online"] = p.online,
                        ["meio"] = new JArray(new JObject
                        {
                            ["autorizacao"] = p.autorizacao, ["online"] = p.online, ["ip"] = p.ip, ["porta"] = p.porta,
                            ["numSerie"] = p.numSerie, ["modelo"] = p.modelo, ["via"] = p.via, ["servidor"] = p.servidor
                        })
                    });
            return new JArray(new JObject { ["nome"] = "Servidor VIAWEB", ["porta"] = new JArray(PortaMonitoramento), ["cliente"] = clientes });
        }

        /// <summary>Sends the JSON objects in the text (one or more, back to back) to the connected client in one write.</summary>
        public void Envia(string json)
        {
            var leitor = new JsonTextReader(new StringReader(json)) { SupportMultipleContent = true };
            var pacotes = new List<JObject>();
            while (leitor.Read()) pacotes.Add(JObject.Load(leitor));
            Envia(pacotes.ToArray());
        }

        /// <summary>Sends the objects to the connected client in one write; their opers are kept until answered.</summary>
        public void Envia(params JObject[] pacotes)
        {
            foreach (JObject pacote in pacotes)
                foreach (JObject oper in (pacote["oper"] as JArray ?? new JArray()))
                    lock (pendentes) pendentes.Add((string)oper["id"]);

            string texto = string.Concat(pacotes.Select(p => p.ToString(Formatting.None)));
            byte[] dados = Encoding.UTF8.GetBytes(texto);
            lock (envio)
            {
                cliente.GetStream().Write(dados, 0, dados.Length);
                Console.WriteLine("Receptor> enviado: " + texto);
            }
        }

        /// <summary>Adds or replaces a panel of the list (by idISEP).</summary>
        public void AdicionaPainel(Painel painel)
        {
            lock (Paineis)
            {
                Paineis.RemoveAll(p => p.idISEP == painel.idISEP);
                Paineis.Add(painel);
            }
        }

        /// <summary>Waits until a received object contains the given text.</summary>
        public string Aguarda(string contem, int ms = 10000)
        {
            DateTime limite = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < limite)
            {
                string achado = Recebidos.FirstOrDefault(r => r.Contains(contem));
                if (achado != null) return achado;
                Thread.Sleep(50);
            }
            return null;
        }

        /// <summary>One control line: a JSON object to send, or "painel idISEP numSerie [autorizacao] [modelo] [ip]".</summary>
        public void Controle(string linha)
        {
            linha = linha.Trim();
            try
            {
                if (linha.StartsWith("{"))
                {
                    Envia(linha);
                }
                else if (linha.StartsWith("painel "))
                {
                    string[] p = linha.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    var painel = new Painel { idISEP = p[1], numSerie = p[2] };
                    if (p.Length > 3) painel.autorizacao = int.Parse(p[3]);
                    if (p.Length > 4) painel.modelo = p[4];
                    if (p.Length > 5) painel.ip = p[5];
                    AdicionaPainel(painel);
                    Console.WriteLine("Receptor> painel " + painel.idISEP + " na lista");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Receptor> controle: " + e.Message);
            }
        }

        static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : Porta;
            int porta_controle = args.Length > 1 ? int.Parse(args[1]) : Porta + 1;

            var receptor = new Receptor();
            receptor.Start(porta);
            Console.WriteLine("Receptor> Viaweb em 127.0.0.1:" + porta + ", controle em 127.0.0.1:" + porta_controle);

            var controle = new TcpListener(IPAddress.Loopback, porta_controle);
            controle.Start();
            new Thread(() =>
            {
                string linha;
                while ((linha = Console.ReadLine()) != null) receptor.Controle(linha);
            }) { IsBackground = true }.Start();

            while (true)
            {
                using (TcpClient c = controle.AcceptTcpClient())
                using (var leitor = new StreamReader(c.GetStream(), Encoding.UTF8))
                {
                    string linha;
                    while ((linha = leitor.ReadLine()) != null) receptor.Controle(linha);
                }
            }
        }
    }
}
