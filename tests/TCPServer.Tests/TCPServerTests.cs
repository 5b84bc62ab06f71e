/*
 * Starts a TCPServer on a free loopback port and connects to it as a client. The test checks that
 * the DadosRecibidos handler gets the bytes sent and that EnviarDatos with the handler's id
 * answers on that same connection. A second, shorter packet checks that the handler sees only that
 * packet's bytes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace TCPServer.Tests
{
    public class TCPServerTests
    {
        [Fact]
        public void Recebe_dados_e_responde_ao_cliente()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int porta = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The listener only finds a free port and is stopped so the server can bind it.
            listener.Stop();

            var servidor = new TCPServer();
            string recebido = null;
            servidor.DadosRecibidos += (id, ep, dados) =>
            {
                // Trailing zero bytes are trimmed before the text is compared.
                recebido = Encoding.ASCII.GetString(dados).TrimEnd('\0');
                servidor.EnviarDatos(id, Encoding.ASCII.GetBytes("ACK:" + recebido));
            };
            // Start runs on a background thread, so the test can go on and the thread does not
            // keep the process alive.
            new Thread(() => servidor.Start("127.0.0.1", porta)) { IsBackground = true }.Start();

            using (var cliente = Conecta(porta))
            {
                var stream = cliente.GetStream();
                // A missing reply fails after 5 seconds instead of blocking the test.
                stream.ReadTimeout = 5000;
                var pacote = Encoding.ASCII.GetBytes("PAINEL-1");
                stream.Write(pacote, 0, pacote.Length);
                var resposta = new byte[64];
                int lidos = stream.Read(resposta, 0, resposta.Length);
                Assert.Equal("PAINEL-1", recebido);
                Assert.Equal("ACK:PAINEL-1", Encoding.ASCII.GetString(resposta, 0, lidos));
                // A shorter packet next: the handler sees none of the earlier one's bytes.
                stream.Write(pacote, 0, 3);
                lidos = stream.Read(resposta, 0, resposta.Length);
                Assert.Equal("ACK:PAI", Encoding.ASCII.GetString(resposta, 0, lidos));
            }
        }

        static TcpClient Conecta(int porta)
        {
            // Retries every 100 ms while the server is not yet listening. At i = 50 the filter no
            // longer matches, so the SocketException propagates after about five seconds.
            for (int i = 0; ; i++)
            {
                try { return new TcpClient("127.0.0.1", porta); }
                catch (SocketException) when (i < 50) { Thread.Sleep(100); }
            }
        }
    }
}
