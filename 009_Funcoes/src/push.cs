/*
 * Builds a push-notification request as hand-written JSON and POSTs it to Configuracoes' cloud_url
 * plus /cloud/api/push/send/, returning the response body as text. send and send_old both get the
 * payload from notify, and send_old also raises Log_ with a copy whose password is masked. A
 * WebException is not thrown but turned into a returned string starting with "Ocorreu um erro: ",
 * so a failure shows only by that prefix in the result. codigo_retorno turns status code strings
 * into Portuguese messages for display.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Net;

namespace Funcoes
{
    public class push : IDisposable
    {
        private bool disposed = false;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        /// <summary>
        /// destinos is sent as its number, so usuario gives "3". tipo is sent by its name, so
        /// renaming a tipo member changes the payload but reordering members does not.
        /// </summary>
        public enum destinos { empresa = 1, patrimonio = 2, usuario = 3 }
        public enum tipo { atraso, sistema, alarme, falha, fatura }
        public enum modelos { Email_Relatorio = 1, Email_Relatorio_Manual = 2, Notificacao_Atraso = 3, Notificacao_Alarme = 4, SMS_Atraso = 5, SMS_Alarme = 6, Notificacao_Atraso_Resposta = 7 }
        /// <summary>
        /// Holds every field notify serializes. String fields left null are written as empty
        /// strings.
        /// </summary>
        public struct _notificacao_
        {
            public string APIUsuario;
            public string APIpsw;
            public destinos destino;
            public tipo tipo;
            public int idCliente;
            public string msg;
            public int idRetorno;
            public string email;
            public string url;
        }

        public delegate void Erro_EventHandler(string _funcao, int _codigo_erro, string _log);
        public event Erro_EventHandler Erro_;

        public delegate void Log_EventHandler(string _funcao, string _log);
        public event Log_EventHandler Log_;

        public string send(_notificacao_ _notificacao)
        {
            try
            {
                string json = this.notify(_notificacao);

                // The body is UTF-8 and ContentLength is its byte count rather than its character
                // count, so non-ASCII text in msg still gives a matching length.
                byte[] data = Encoding.UTF8.GetBytes(json.ToString());
                WebRequest request = WebRequest.Create(new Configuracoes().configuracoes().cloud_url + "/cloud/api/push/send/");
                request.Method = "POST";
                request.ContentLength = data.Length;
                request.ContentType = "application/json";

                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }

                // GetResponse throws WebException for HTTP error statuses as well as for network
                // failures, so only a successful response body is returned here.
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (System.Net.WebException Erro)
            {
                return "Ocorreu um erro: " + Erro.StackTrace + " --|-- " + Erro.Message + " - " + Erro.Source + " - " + Erro.Status;
            }
        }

        public string send_old(_notificacao_ _notificacao)
        {
            try
            {
                string json = this.notify(_notificacao);
                // Assigning the struct copies it, so masking APIpsw changes only the logged copy,
                // and the request still carries the real password.
                _notificacao_ notificacaoLog = _notificacao;
                notificacaoLog.APIpsw = "***";
                // notify runs twice in this method: once for the payload and once for the masked
                // log text.
                this.Log_?.Invoke("SEND", this.notify(notificacaoLog));
                byte[] data = Encoding.UTF8.GetBytes(json.ToString());
                WebRequest request = WebRequest.Create(new Configuracoes().configuracoes().cloud_url + "/cloud/api/push/send/");
                request.Method = "POST";
                request.ContentLength = data.Length;
                request.ContentType = "application/json";

                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }

                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    json = "";

                    json = reader.ReadToEnd();
                    return json;
                }
            }
            catch (System.Net.WebException Erro)
            {
                return "Ocorreu um erro: " + Erro.StackTrace + " --|-- " + Erro.Message + " - " + Erro.Source + " - " + Erro.Status;
            }
        }

        public string notify(_notificacao_ parametros)
        {
            // Every value is written as a JSON string, even the numeric dest and idretorno.
            // Example: destino usuario, tipo alarme, idCliente 0, msg "oi", idRetorno 0, and null
            // email and url give
            // {"user":"…","psw":"…","dest":"3","tipo":"alarme","msg":"oi","idretorno":"0","email":""}.
            string retorno = "{";
            retorno += "\"user\":\"" + EscapeJson(parametros.APIUsuario) + "\"";
            retorno += ",\"psw\":\"" + EscapeJson(parametros.APIpsw) + "\"";
            retorno += ",\"dest\":\"" + Convert.ToString((int)parametros.destino) + "\"";
            retorno += ",\"tipo\":\"" + parametros.tipo.ToString() + "\"";
            // idCliente is omitted when it is zero or negative, and url when it is null or empty.
            // idretorno is always included, even when it is 0.
            if (parametros.idCliente > 0)
            {
                retorno += ",\"idCliente\":\"" + parametros.idCliente + "\"";
            }
            retorno += ",\"msg\":\"" + EscapeJson(parametros.msg) + "\"";
            retorno += ",\"idretorno\":\"" + parametros.idRetorno + "\"";
            retorno += ",\"email\":\"" + EscapeJson(parametros.email) + "\"";
            if (!String.IsNullOrEmpty(parametros.url))
            {
                retorno += ",\"url\":\"" + EscapeJson(parametros.url) + "\"";
            }
            retorno += "}";
            return retorno;
        }

        private static string EscapeJson(string valor)
        {
            if (valor == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(valor.Length);
            foreach (char c in valor)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Matching is exact on the code string, and an unknown code such as "500" is returned
        /// unchanged.
        /// </summary>
        public string codigo_retorno(string codigo)
        {
            if (codigo == "401")
            {
                codigo = "Dados de acesso ao Cloud, não configurados ou inválidos!";
            }
            else if (codigo == "203")
            {
                codigo = "Sem acesso ao Cloud, verifique suas configurações!";
            }
            else if (codigo == "200")
            {
                codigo = "Enviada com sucesso!";
            }
            else if (codigo == "204")
            {
                codigo = "Nenhum usuário encontrado...";
            }
            else if (codigo == "406")
            {
                codigo = "notificação invalida, usuario, titulo ou mensagem em branco!";
            }
            else if (codigo == "400")
            {
                codigo = "Destino ou tipo de noficiação envalidos!";
            }
            else
            {
                codigo = codigo;
            }
            return codigo;
        }

        /// <summary>
        /// Builds a sample payload with the keys notify writes, but only in a local string; nothing
        /// is returned or stored.
        /// </summary>
        public void modelo_json()
        {
            string json = "{";
            json += "\"user\":\"tortaren\"";
            json += ",\"psw\":\"API_PASSWORD\"";
            json += ",\"dest\":\"3\"";
            json += ",\"tipo\":\"atraso\"";
            json += ",\"msg\":\"seu sistema não foi ativado como previsto na agenda\"";
            json += ",\"idretorno\":\"1001\"";
            json += ",\"email\":\"usuario@exemplo.example\"";
            json += "}";
        }

        /// <summary>
        /// Repeated calls do nothing, and the handle is released only on the Dispose() path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
