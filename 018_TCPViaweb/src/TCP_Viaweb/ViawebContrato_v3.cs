/*
 * Data classes describing the packets exchanged with the Viaweb service, built for a serializer,
 * as the region names show. pacote_root is the top level, holding pending-event and pending-test
 * counters, a list of Oper entries and a list of Resp entries. Each Resp can nest Viaweb, which
 * contains Cliente, which contains Meio, plus a list of Resposta device states. Property names
 * keep their exact spelling and case, because a name-based serializer uses them to match keys, so
 * renaming one changes which key it binds to.
 */
using System.Collections.Generic;

namespace TCP_Viaweb
{
    #region SerializerOper
    /// <summary>
    /// One operation or event entry: identification of the device and client account, the event
    /// code with zone or user and partition, the time split into separate integer parts, and the
    /// Viaweb ports and name.
    /// </summary>
    public class Oper
    {
        public string id { get; set; }
        public string meio { get; set; }
        public string ip { get; set; }
        public string modelo { get; set; }
        public string numSerie { get; set; }
        public string isep { get; set; }
        public int eventoInterno { get; set; }
        public string contaCliente { get; set; }
        public string codigoEvento { get; set; }
        public int zonaUsuario { get; set; }
        public int particao { get; set; }
        public int minuto { get; set; }
        public int hora { get; set; }
        public int mes { get; set; }
        public int dia { get; set; }
        public int recepcao { get; set; }
        public IList<int> portaViaweb { get; set; }
        public string nomeViaweb { get; set; }

        public string acao { get; set; }
    }
    #endregion

    #region SerializerRespInterna
    /// <summary>
    /// One connection path of a client, with integer flags for its state, its address and port, the
    /// model and the serial number.
    /// </summary>
    public class Meio
    {
        public int autorizacao { get; set; }
        public int online { get; set; }
        public int offline { get; set; }
        public int protecao { get; set; }
        public int atraso { get; set; }
        public int ping { get; set; }
        public int porta { get; set; }
        public string ip { get; set; }
        public int servidor { get; set; }
        public string via { get; set; }
        public string modelo { get; set; }
        public int endereco { get; set; }
        public string numSerie { get; set; }
    }
    /// <summary>
    /// Groups a client's Meio entries with its online flag and its idISEP identifier.
    /// </summary>
    public class Cliente
    {
        public IList<Meio> meio { get; set; }
        public int online { get; set; }
        public string idISEP { get; set; }
    }
    /// <summary>
    /// A Viaweb entry lists its clients, the ports it uses and its name.
    /// </summary>
    public class Viaweb
    {
        public IList<Cliente> cliente { get; set; }
        public IList<int> porta { get; set; }
        public string nome { get; set; }
    }
    #endregion

    #region SerializerResp_Particao
    /// <summary>
    /// Device status fields in one flat class: most are integer counters or flags, tensao is a
    /// fractional number, and tempo, hora and data are kept as text as received.
    /// </summary>
    public class Resposta
    {
        public int sirenes { get; set; }
        public int pgms { get; set; }
        public int particoes { get; set; }
        public int zonas { get; set; }
        public int senhas { get; set; }
        public string cmd { get; set; }
        public int batlow { get; set; }
        public int tamper { get; set; }
        public int temporizando { get; set; }
        public int inibida { get; set; }
        public int disparada { get; set; }
        public int aberta { get; set; }
        public int pos { get; set; }
        public int falha { get; set; }
        public int sobrecarga { get; set; }
        public string tempo { get; set; }
        public double tensao { get; set; }
        public int acionado { get; set; }
        public int disparado { get; set; }
        public int armado { get; set; }
        public int falha_over { get; set; }
        public int falha_ac { get; set; }
        public int falha_bat { get; set; }
        public string hora { get; set; }
        public string data { get; set; }
        public string serie { get; set; }
        public string versao_fw { get; set; }
        public string versao_hw { get; set; }
        public string modelo { get; set; }
        public int status { get; set; }
        public int end { get; set; }
    }
    /// <summary>
    /// A response header with protocol version, id, error code and description, up to four text
    /// parameters, and the nested viaweb and resposta lists.
    /// </summary>
    public class Resp
    {
        public int versaoProto { get; set; }
        public int versao { get; set; }
        public string id { get; set; }
        public int erro { get; set; }
        public string descricao { get; set; }
        public string param1 { get; set; }
        public string param2 { get; set; }
        public string param3 { get; set; }
        public string param4 { get; set; }
        public IList<Viaweb> viaweb { get; set; }
        public IList<Resposta> resposta { get; set; }
    }
    #endregion
    public class pacote_root
    {
        public int a { get; set; }
        public int eventosPendentes { get; set; }
        public int testesPendentes { get; set; }
        public IList<Oper> oper { get; set; }
        public IList<Resp> resp { get; set; }
    }
}
