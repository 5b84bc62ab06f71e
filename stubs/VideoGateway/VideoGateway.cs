// Stand-in for the video device gateway (an ISAPI device, not in this source), on 127.0.0.1 only.
// It asks for digest authentication, answers GET /ISAPI/System/deviceInfo?format=json and keeps
// POST /ISAPI/Event/notification/subscribeDeviceMgmt?format=json open as a multipart stream
// (--boundary, Content-Length): first the SubscribeDeviceMgmtRsp, then every alert it is given
// (EnviaAlerta; from the console, one JSON line each), heartbeats included.
// Start: VideoGateway.exe [porta] [usuario] [senha] [softwareVersion]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace VideoGateway
{
    public class GatewayVideo
    {
        private readonly TcpListener escuta;
        private readonly string usuario, senha, versao;
        private readonly string realm = "VideoGateway", nonce = Guid.NewGuid().ToString("N");
        private readonly List<Stream> inscricoes = new List<Stream>();
        private int ultimoId;

        public int Porta { get { return ((IPEndPoint)escuta.LocalEndpoint).Port; } }

        public int Inscricoes { get { lock (inscricoes) return inscricoes.Count; } }

        /// <summary>porta 0 takes a free port.</summary>
        public GatewayVideo(int porta, string usuario, string senha, string versao = "V2.0.0")
        {
            this.usuario = usuario;
            this.senha = senha;
            this.versao = versao;
            escuta = new TcpListener(IPAddress.Loopback, porta);
            escuta.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient cliente = escuta.AcceptTcpClient();
                    new Thread(() => Atende(cliente)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Sends one alert (its JSON text) as a part to every open subscription; returns how many got it.</summary>
        public int EnviaAlerta(string json)
        {
            lock (inscricoes)
            {
                foreach (Stream fluxo in inscricoes.ToList())
                {
                    try
                    {
                        Parte(fluxo, json);
                    }
                    catch (IOException)
                    {
                        inscricoes.Remove(fluxo);
                    }
                }
                return inscricoes.Count;
            }
        }

        private static void Parte(Stream fluxo, string json)
        {
            byte[] corpo = Encoding.UTF8.GetBytes(json);
            byte[] cabecalho = Encoding.ASCII.GetBytes("--boundary\r\nContent-Type: application/json; charset=\"UTF-8\"\r\nContent-Length: " + corpo.Length + "\r\n\r\n");
            fluxo.Write(cabecalho, 0, cabecalho.Length);
            fluxo.Write(corpo, 0, corpo.Length);
            fluxo.Write(new byte[] { 13, 10 }, 0, 2);
            fluxo.Flush();
        }

        private void Atende(TcpClient cliente)
        {
            Stream fluxo = cliente.GetStream();
            try
            {
                // Request line and headers, up to the blank line; then the body by its Content-Length.
                var cabecalhos = new StringBuilder();
                while (!cabecalhos.ToString().EndsWith("\r\n\r\n"))
                {
                    int b = fluxo.ReadByte();
                    if (b < 0) { cliente.Close(); return; }
                    cabecalhos.Append((char)b);
                }
                string[] linhas = cabecalhos.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string[] pedido = linhas[0].Split(' ');
                var campos = linhas.Skip(1).Select(l => l.Split(new[] { ':' }, 2)).ToDictionary(c => c[0].Trim().ToLowerInvariant(), c => c[1].Trim());
                string tamanho;
                int lidos = 0, total = campos.TryGetValue("content-length", out tamanho) ? int.Parse(tamanho) : 0;
                // Any Expect header gets 100 Continue whatever its value, where HTTP/1.1 servers
                // answer an expectation they don't know with 417.
                if (campos.TryGetValue("expect", out tamanho)) fluxo.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
                byte[] corpo = new byte[total];
                while (lidos < total) lidos += fluxo.Read(corpo, lidos, total - lidos);

                string autorizacao;
                if (!campos.TryGetValue("authorization", out autorizacao) || !Autorizado(pedido[0], autorizacao))
                {
                    Responde(fluxo, "401 Unauthorized", "WWW-Authenticate: Digest realm=\"" + realm + "\", qop=\"auth\", nonce=\"" + nonce + "\"\r\n", "");
                }
                else if (pedido[0] == "GET" && pedido[1] == "/ISAPI/System/deviceInfo?format=json")
                {
                    Responde(fluxo, "200 OK", "", "{\"DeviceInfo\":{\"deviceName\":\"VideoGateway\",\"deviceType\":\"gateway\",\"softwareVersion\":\"" + versao + "\"}}");
                }
                else if (pedido[0] == "POST" && pedido[1] == "/ISAPI/Event/notification/subscribeDeviceMgmt?format=json")
                {
                    byte[] inicio = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: multipart/mixed; boundary=boundary\r\nConnection: close\r\n\r\n");
                    fluxo.Write(inicio, 0, inicio.Length);
                    lock (inscricoes)
                    {
                        Parte(fluxo, "{\"SubscribeDeviceMgmtRsp\":{\"id\":" + Interlocked.Increment(ref ultimoId) + "}}");
                        inscricoes.Add(fluxo);
                    }
                    Console.WriteLine("VideoGateway> inscrição " + ultimoId + ": " + Encoding.UTF8.GetString(corpo));
                    return;
                }
                else
                {
                    Responde(fluxo, "404 Not Found", "", "");
                }
                cliente.Close();
            }
            catch (Exception)
            {
                cliente.Close();
            }
        }

        private static void Responde(Stream fluxo, string status, string cabecalho, string corpo)
        {
            byte[] dados = Encoding.UTF8.GetBytes(corpo);
            byte[] resposta = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\n" + cabecalho + "Content-Type: application/json\r\nContent-Length: " + dados.Length + "\r\nConnection: close\r\n\r\n");
            fluxo.Write(resposta, 0, resposta.Length);
            fluxo.Write(dados, 0, dados.Length);
            fluxo.Flush();
        }

        /// <summary>Digest (RFC 2617, qop auth or none) with this device's user, password and nonce.</summary>
        private bool Autorizado(string metodo, string autorizacao)
        {
            if (!autorizacao.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase)) return false;
            var p = Regex.Matches(autorizacao.Substring(7), "(\\w+)=(\"([^\"]*)\"|[^,\\s]*)").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value.ToLowerInvariant(), m => m.Groups[3].Success ? m.Groups[3].Value : m.Groups[2].Value);
            string valor(string chave) { string v; return p.TryGetValue(chave, out v) ? v : ""; }
            if (valor("username") != usuario || valor("nonce") != nonce) return false;
            // HA2 is built from the uri field as the client sent it, and the stub never compares
            // that field with the path on the request line, which RFC 2617 says a server should
            // check.
            string ha1 = Md5(usuario + ":" + realm + ":" + senha), ha2 = Md5(metodo + ":" + valor("uri"));
            string esperado = valor("qop") == "" ? Md5(ha1 + ":" + nonce + ":" + ha2)
                : Md5(ha1 + ":" + nonce + ":" + valor("nc") + ":" + valor("cnonce") + ":" + valor("qop") + ":" + ha2);
            // Only the response field's case is ignored here, while the username and nonce must
            // match exactly; the nc count is never checked for reuse, and the one nonce from the
            // constructor is never refreshed or reported as stale.
            return esperado == valor("response").ToLowerInvariant();
        }

        private static string Md5(string texto)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(texto)).Select(b => b.ToString("x2")));
        }

        static void Main(string[] args)
        {
            var gateway = new GatewayVideo(args.Length > 0 ? int.Parse(args[0]) : 8089, args.Length > 1 ? args[1] : "admin",
                args.Length > 2 ? args[2] : "admin", args.Length > 3 ? args[3] : "V2.0.0");
            Console.WriteLine("VideoGateway> 127.0.0.1:" + gateway.Porta + " - cada linha JSON é um alerta enviado às inscrições");
            string linha;
            while ((linha = Console.ReadLine()) != null)
            {
                if (linha.Trim().Length > 0)
                {
                    Console.WriteLine("VideoGateway> alerta enviado a " + gateway.EnviaAlerta(linha.Trim()) + " inscrição(ões)");
                }
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
