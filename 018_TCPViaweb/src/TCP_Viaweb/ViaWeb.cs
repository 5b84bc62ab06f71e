/*
 * Builds the JSON request strings sent to the server by plain string concatenation, with one
 * method per operation and no shared state. Each request wraps one entry in an "oper" array
 * carrying the caller's id and an "acao". Device commands use acao "executar", name the target
 * with idISEP and list one or more entries in "comando". Acknowledgements of received events go in
 * a "resp" array instead. Arguments are inserted exactly as given, so callers must pass text that
 * is already valid JSON at its position.
 */
using System;
using System.Net.Mail;

namespace TCP_Viaweb
{
    //Monta json para envio ao servidor
    class ViaWeb
    {
        /// <summary>
        /// "a" holds the whole seconds elapsed since 1970-01-01 UTC. For example, 90 seconds after
        /// that instant gives "a":90. The identification limits, timeout and tolerance are fixed.
        /// </summary>
        public String TesteSoftware(int id)
        {

            int segundos = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

            return "{\"a\":" + segundos + ",\"oper\":[{\"id\":" + id + ",\"acao\":\"ident\",\"limite\":10,\"nome\":\"SYSMON\",\"timeout\":120,\"tolerancia\":60,\"versaoProto\":1}]}";
        }

        /// <summary>
        /// The server name and port 1733 are fixed, and only the id varies.
        /// </summary>
        public String LerViaWeb(int id)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\": \"lerVIAWEB\",\"nome\":\"Servidor VIAWEB\",\"porta\": 1733}]}";
        }

        public String SalvarViaWeb(int id, int porta)
        {
            // Only the port comes from the caller. Every other setting in the saved configuration
            // is a fixed value.
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"salvarVIAWEB\",\"descarteEventos\":-1,\"monitoramento\":1,\"atrasoMax\":60,\"atrasoDinamico\":0,\"operacao\":2,\"porta\": " + porta + "} ]}";
        }

        /// <summary>
        /// The event id is echoed back as a quoted string, which acknowledges that event.
        /// </summary>
        public String RespostaEvento(String ID)
        {
            return "{\"resp\":[{\"id\":\"" + ID + "\"}]}";
        }

        /// <summary>
        /// Unlike most requests here, the id is written as a quoted string.
        /// </summary>
        public String Ping(String id)
        {
            return "{\"oper\":[{\"id\":\"" + id + "\",\"acao\":\"ping\"}]}";
        }



        public String ListarClientes(int id)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"listarClientes\",\"nome\":\"Servidor VIAWEB\",\"porta\":1733}]}";
        }

        public String SalvarCliente(String idEvento, int id, String idISEP, int porta)
        {
            // Acknowledges event idEvento in "resp" and, in the same message, saves client idISEP
            // on the given port with authorization 1.
            return "{\"resp\":[{\"id\":\"" + idEvento + "\"}],\"oper\":  " +
                    "[{ \"id\":" + id + ",\"acao\":" +
                    "\"salvarCliente\",\"autorizacao\":1,\"idISEP\":\"" +
                    idISEP +
                    "\",\"operacao\":2,\"porta\":" + porta + "}]}";
        }

        /// <summary>
        /// Here id is quoted and the client is identified by serial number, server and via.
        /// </summary>
        public String SalvarClienteNSerie(String id, String idISEP, String numSerie, int servidor, String via)
        {
            return "{\"oper\": [ {\"id\": \"" + id +
                   "\",\"acao\": \"salvarCliente\",\"operacao\": 2,\"idISEP\": \"" + idISEP + "\",\"numSerie\": \"" +
                    numSerie + "\",\"servidor\": " + servidor + ",\"via\": \"" + via + "\",\"autorizacao\": 1} ]}";
        }

        public String Reconectar(int id, String idISEP)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\":\"reconectar\"}]}]}";
        }

        public String Calendario(long id, String idISEP)
        {
            // Sends the local clock as "dd:MM:yyyy" and "HH:mm:ss", so the device is set to this
            // machine's time.
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\":\"data\",\"data\":\"" + System.DateTime.Now.ToString("dd:MM:yyyy") + "\",\"hora\":\"" + System.DateTime.Now.ToString("HH:mm:ss") + "\"}]}]}";
        }

        public String Armar(long id, String idISEP, String password, int forcado, String particoes, String zonas_inibir)
        {
            string comandoInibir = string.Empty;
            // An empty list omits the key. A list such as "1,3" becomes ,"inibir": [1,3]. A null
            // argument throws NullReferenceException on Length.
            if (zonas_inibir.Length > 0)
            {
                comandoInibir = ",\"inibir\": [" + zonas_inibir + "]";
            }

            string comandoParticoes = string.Empty;
            if (particoes.Length > 0)
            {
                comandoParticoes = ",\"particoes\": [" + particoes + "]";
            }

            // password and forcado go in unquoted, so password must already be a valid JSON value
            // such as digits.
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{\"cmd\": \"armar\",\"password\": " + password + ",\"forcado\":" + forcado + comandoInibir + comandoParticoes + " }]}]}";
        }

        public String Desarmar(long id, String idISEP, String password, String particoes)
        {
            string comandoParticoes = string.Empty;
            if (particoes.Length > 0)
            {
                comandoParticoes = ",\"particoes\": [" + particoes + "]";
            }

            // As in Armar, password is unquoted and an empty partition list leaves "particoes"
            // out.
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{\"cmd\": \"desarmar\",\"password\": " + password + comandoParticoes + "  }]}]}";
        }

        public String AcionaPGM(long id, String idISEP, int PGM, int tempo)
        {
            // The PGM is switched on with the given tempo. DesacionaPGM below switches it off
            // without a time.
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\": \"acionar\",\"pgm\": " + PGM + ",\"tempo\": " + tempo + " }]}]}";
        }

        public String DesacionaPGM(long id, String idISEP, int PGM)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\": \"desacionar\",\"pgm\": " + PGM + "}]}]}";
        }

        public String InverterPGM(int id, String idISEP, int PGM, int tempo)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\": \"inverter\",\"pgm\": " + PGM + ",\"tempo\": " + tempo + " }]}]}";
        }

        public String AbrirPorta(int id, String idISEP, int password, int porta)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{\"cmd\": \"abrir\",\"password\": " + password + ",\"porta\": " + porta + "}]}]}";
        }

        public String AddUsuario(long id, String idISEP, int posicao, String password)
        {
            // Unlike the arming commands, the password is quoted here and stored as "valor" at
            // user position posicao.
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{\"cmd\": \"usuario\",\"pos\": " + posicao + ",\"valor\": \"" + password + "\"}]}]}";
        }

        public String LerSenha(long id, String idISEP, int posicao)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{\"cmd\": \"senha\",\"pos\": " + posicao + "}]}]}";
        }

        public String ConsultaZonas(int id, String idISEP)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{\"cmd\": \"zonas\"}]}]}";
        }

        public String StatusSirenes(int id, String idISEP)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\":\"sirenes\"}]}]}";
        }

        public String StatusFontes(int id, String idISEP)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\":\"fontes\"}]}]}";
        }

        public String StatusRecursos(int id, String idISEP)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\":\"recursos\"}]}]}";
        }

        public String Programar(int id, String idISEP)
        {
            // end, funcao and valor are always sent as the string "0".
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\":\"prog\",\"end\":\"" + "0" + "\",\"funcao\":\"" + "0" + "\",\"valor\":\"" + "0" + "\"}]}]}";
        }

        public String StatusPGM(long id, String idISEP, int PGM)
        {
            // Queries a single PGM by starting at pos PGM with max 1.
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\": \"pgms\",\"pos\": " + PGM + ",\"max\": " + 1 + "}]}]}";
        }

        public String StatusPGM(long id, String idISEP, int MIN, int MAX)
        {
            // Zero means default: MIN 0 becomes 1 and MAX 0 becomes 32. So (0,0) sends pos 1 and
            // max 32, and (5,0) sends pos 5 and max 32.
            if (MIN == 0)
                MIN = 1;

            if (MAX == 0)
                MAX = 32;

            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\": \"pgms\",\"pos\": " + MIN + ",\"max\": " + MAX + "}]}]}";
        }

        public String StatusAreas(long id, String idISEP)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\":\"particoes\"}]}]}";
        }

        public String StatusSistema(long id, String idISEP)
        {
            // Batches several status queries into one request. It ends with pgms from 1 to 32, the
            // same range that StatusPGM(id, idISEP, 0, 0) produces.
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\":\"recursos\"},{ \"cmd\":\"zonas\"},{ \"cmd\":\"zonas\"},{ \"cmd\":\"sirenes\"},{ \"cmd\":\"particoes\"},{ \"cmd\":\"fontes\"},{ \"cmd\":\"relogio\"},{ \"cmd\":\"perif\"},{ \"cmd\": \"pgms\",\"pos\": " + 1 + ",\"max\": " + 32 + "}]}]}";
        }

        public String ConsultaBuffer(long id, String idISEP)
        {
            return "{\"oper\":[{\"id\":" + id + ",\"acao\":\"executar\",\"idISEP\":\"" + idISEP + "\",\"comando\":[{ \"cmd\":\"buffer\"}]}]}";
        }
    }
}
