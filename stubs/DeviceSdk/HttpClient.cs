// Stand-in for Http.HttpClient of the video gateway's vendor SDK (not in this source): HTTP requests
// to the gateway's ISAPI with its user and password. ISAPI devices ask for digest authentication;
// NetworkCredential answers the device's challenge (digest or basic).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Http
{
    public class HttpClient
    {
        /// <summary>type 0: buf holds len received bytes; type 1: the request ended (or never started).</summary>
        public delegate void HttpCallback(int type, byte[] buf, int len);

        internal int Timeout = 100 * 1000;

        /// <summary>Returns 0 with the response body in recvData, else the HTTP status (-1 with no answer).</summary>
        public int HttpRequest(string user, string password, string url, string method, string req, ref string recvData)
        {
            try
            {
                using (var resposta = Pedido(user, password, url, method, req, Timeout).GetResponse())
                using (var leitor = new StreamReader(resposta.GetResponseStream(), Encoding.UTF8))
                {
                    recvData = leitor.ReadToEnd();
                    return 0;
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse r)
            {
                return (int)r.StatusCode;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>Returns at once; a thread hands every received chunk of the (long-lived) response to cb, then the end.</summary>
        public void HttpRequestAsync(string user, string password, string url, string method, string req, HttpCallback cb)
        {
            new Thread(() =>
            {
                try
                {
                    using (var resposta = Pedido(user, password, url, method, req, System.Threading.Timeout.Infinite).GetResponse())
                    using (var fluxo = resposta.GetResponseStream())
                    {
                        byte[] buf = new byte[4096];
                        int len;
                        while ((len = fluxo.Read(buf, 0, buf.Length)) > 0)
                        {
                            cb(0, buf, len);
                        }
                    }
                }
                catch (Exception)
                {
                }
                cb(1, new byte[0], 0);
            }) { IsBackground = true }.Start();
        }

        private HttpWebRequest Pedido(string user, string password, string url, string method, string req, int leitura)
        {
            var pedido = (HttpWebRequest)WebRequest.Create(url);
            pedido.Method = method;
            pedido.Credentials = new NetworkCredential(user, password);
            pedido.Timeout = Timeout;
            // An event stream may stay quiet for long (no limit); it ends when the device closes it.
            pedido.ReadWriteTimeout = leitura;
            if (!string.IsNullOrEmpty(req))
            {
                byte[] corpo = Encoding.UTF8.GetBytes(req);
                pedido.ContentType = "application/json";
                pedido.ContentLength = corpo.Length;
                using (var saida = pedido.GetRequestStream())
                {
                    saida.Write(corpo, 0, corpo.Length);
                }
            }
            return pedido;
        }
    }
}
