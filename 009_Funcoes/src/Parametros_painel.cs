// 20200303: Criado para grava informações do painel em variáveis.

namespace Funcoes
{
    /// <summary>
    /// Plain data holder for one panel's readings, kept as public mutable fields with no
    /// validation, so any caller can read or write any field directly. The constructor marks every
    /// field it touches as "not yet filled" with -1 or "-1". resetaPainel turns the numeric fields
    /// to 0 and leaves the text fields as they are.
    /// </summary>
    public class Parametros_painel
    {
        /// <summary>
        /// Panel date and time kept as text. The constructor sets it to the text "-1", and
        /// resetaPainel does not change it, so a value written once survives a reset.
        /// </summary>
        public string data_hora_painel;
        /// <summary>
        /// Each int field from here on starts at -1 in the constructor and becomes 0 after
        /// resetaPainel. This class never writes any other value into them.
        /// </summary>
        public int saida_auxiliar;
        public int bateria_rf;
        public int supervisao_sensor;
        public int tamper;
        public int DHCP;
        public int cabo_rede;
        public int modulo_celular;
        public int SMS;
        public int Ethernet;
        public int GPRS;
        public int Linha_telefonica;
        public int Curto;
        public int Teclado;
        public int Sirene;
        public int Bateria;
        public int AC;
        public int Bateria_invertida_curto;
        public int IP_destino_1;
        public int IP_destino_2;
        public int Servidor_DNS;
        public int Rede_AC_Teclado;
        public int Supervisao_sirene;
        public int Senha_rede_sem_fio;
        public int Autenticacao_rede_sem_fio;
        public int SSID_nao_encontrado;
        public int conflito_ip;
        public int Barramento;
        public int DDNS;
        public int Notificacao;
        public int Modulo_ethernet;
        public int Nivel_sinal_celular;
        public int CHIP_celular;
        public int Supervisao_PGM;
        public int Supervisao_Painel;
        /// <summary>
        /// The constructor and resetaPainel assign these four in a different order than they are
        /// declared. Order does not matter, because each assignment is independent.
        /// </summary>
        public int modulos;
        public int radio;
        public int relogio;
        public int comunicacao;
        public int Libera_download;
        /// <summary>
        /// falha is set in neither the constructor nor resetaPainel, so a new instance holds the C#
        /// default 0 here instead of -1, and it is never the -1 marker the other int fields start
        /// with.
        /// </summary>
        public int falha;
        public int Download;
        public int Eletrificador_permissao_desativar;
        public int Eletrificador_permissao_ativar;
        public int Eletrificador_status;
        /// <summary>
        /// Sixteen separate permission fields, one per PGM number 1 to 16, not an array. Code that
        /// handles them must name each one, and adding a seventeenth means editing the declaration,
        /// the constructor and resetaPainel.
        /// </summary>
        public int PGM_permissao_PGM1;
        public int PGM_permissao_PGM2;
        public int PGM_permissao_PGM3;
        public int PGM_permissao_PGM4;
        public int PGM_permissao_PGM5;
        public int PGM_permissao_PGM6;
        public int PGM_permissao_PGM7;
        public int PGM_permissao_PGM8;
        public int PGM_permissao_PGM9;
        public int PGM_permissao_PGM10;
        public int PGM_permissao_PGM11;
        public int PGM_permissao_PGM12;
        public int PGM_permissao_PGM13;
        public int PGM_permissao_PGM14;
        public int PGM_permissao_PGM15;
        public int PGM_permissao_PGM16;
        /// <summary>
        /// Sixteen status fields, one per PGM number 1 to 16. They are laid out and handled the
        /// same way as the permission fields above.
        /// </summary>
        public int PGM_status_PGM1;
        public int PGM_status_PGM2;
        public int PGM_status_PGM3;
        public int PGM_status_PGM4;
        public int PGM_status_PGM5;
        public int PGM_status_PGM6;
        public int PGM_status_PGM7;
        public int PGM_status_PGM8;
        public int PGM_status_PGM9;
        public int PGM_status_PGM10;
        public int PGM_status_PGM11;
        public int PGM_status_PGM12;
        public int PGM_status_PGM13;
        public int PGM_status_PGM14;
        public int PGM_status_PGM15;
        public int PGM_status_PGM16;
        /// <summary>
        /// Version kept as text, set to "-1" by the constructor. resetaPainel leaves it unchanged.
        /// </summary>
        public string Painel_Versao;
        public int Conexao_VIA;
        public int Conexao_VIA_IP;
        public int Conexao_SIM_CARD;
        /// <summary>
        /// Set in neither the constructor nor resetaPainel, so it stays null until a caller assigns
        /// it.
        /// </summary>
        public string SQL_Complementar;
        /// <summary>
        /// Both decimal fields start at -1 and are reset to 0, like the int fields.
        /// </summary>
        public decimal Bateria_painel_nivel;
        public decimal Nivel_sinal_GSM;

        /// <summary>
        /// Puts the sentinel -1, or the text "-1", into every field it names, so a reading the
        /// panel reported as 0 can be told apart from one that was never filled. For example, a new
        /// instance has tamper == -1, and only after an assignment or resetaPainel does it hold 0
        /// or another value.
        /// </summary>
        public Parametros_painel()
        {
            data_hora_painel = "-1";
            saida_auxiliar = -1;
            bateria_rf = -1;
            supervisao_sensor = -1;
            tamper = -1;
            DHCP = -1;
            cabo_rede = -1;
            modulo_celular = -1;
            SMS = -1;
            Ethernet = -1;
            GPRS = -1;
            Linha_telefonica = -1;
            Curto = -1;
            Teclado = -1;
            Sirene = -1;
            Bateria = -1;
            AC = -1;
            Bateria_invertida_curto = -1;
            IP_destino_1 =-1;
            IP_destino_2=-1;
            Servidor_DNS=-1;
            Rede_AC_Teclado=-1;
            Supervisao_sirene=-1;
            Senha_rede_sem_fio=-1;
            Autenticacao_rede_sem_fio=-1;
            SSID_nao_encontrado=-1;
            conflito_ip=-1;
            Barramento=-1;
            DDNS=-1;
            Notificacao=-1;
            Modulo_ethernet=-1;
            Nivel_sinal_celular=-1;
            CHIP_celular=-1;
            Supervisao_PGM=-1;
            Supervisao_Painel=-1;
            Libera_download = -1;
            radio=-1;
            modulos=-1;
            relogio=-1;
            comunicacao=-1;
            Download=-1;
            Eletrificador_permissao_desativar=-1;
            Eletrificador_permissao_ativar = -1;
            Eletrificador_status=-1;
            PGM_permissao_PGM1=-1;
            PGM_permissao_PGM2=-1;
            PGM_permissao_PGM3=-1;
            PGM_permissao_PGM4=-1;
            PGM_permissao_PGM5=-1;
            PGM_permissao_PGM6=-1;
            PGM_permissao_PGM7=-1;
            PGM_permissao_PGM8=-1;
            PGM_permissao_PGM9=-1;
            PGM_permissao_PGM10=-1;
            PGM_permissao_PGM11=-1;
            PGM_permissao_PGM12=-1;
            PGM_permissao_PGM13=-1;
            PGM_permissao_PGM14=-1;
            PGM_permissao_PGM15=-1;
            PGM_permissao_PGM16=-1;
            PGM_status_PGM1=-1;
            PGM_status_PGM2=-1;
            PGM_status_PGM3=-1;
            PGM_status_PGM4=-1;
            PGM_status_PGM5=-1;
            PGM_status_PGM6=-1;
            PGM_status_PGM7=-1;
            PGM_status_PGM8=-1;
            PGM_status_PGM9=-1;
            PGM_status_PGM10=-1;
            PGM_status_PGM11=-1;
            PGM_status_PGM12=-1;
            PGM_status_PGM13=-1;
            PGM_status_PGM14=-1;
            PGM_status_PGM15=-1;
            PGM_status_PGM16 = -1;
            Painel_Versao = "-1";
            // The three Conexao fields are assigned in a different order than they are declared.
            // Each assignment is independent, so the order has no effect.
            Conexao_SIM_CARD = -1;
            Conexao_VIA = -1;
            Conexao_VIA_IP = -1;

            // Como decimal via VBA ñ aceita numeros quebrados então tem que iniciar em -1. Problema de ñ ter sido inicializado o campo decimal.
            Bateria_painel_nivel = -1;
            Nivel_sinal_GSM = -1;
        }

        /// <summary>
        /// Zeroes every numeric field the constructor set to -1: the int fields, the PGM fields and
        /// the two decimals. It does not touch falha or the three string fields. After a call the
        /// -1 "not filled" marker is gone from those fields, so a 0 no longer shows whether the
        /// panel actually reported that value. For example, tamper goes from -1 to 0, while
        /// Painel_Versao keeps whatever it held, such as "-1".
        /// </summary>
        public void resetaPainel()
        {

            saida_auxiliar = 0;
            bateria_rf = 0;
            supervisao_sensor = 0;
            tamper = 0;
            DHCP = 0;
            cabo_rede = 0;
            modulo_celular = 0;
            SMS = 0;
            Ethernet = 0;
            GPRS = 0;
            Linha_telefonica = 0;
            Curto = 0;
            Teclado = 0;
            Sirene = 0;
            Bateria = 0;
            AC = 0;
            Bateria_invertida_curto = 0;
            IP_destino_1 = 0;
            IP_destino_2 = 0;
            Servidor_DNS = 0;
            Rede_AC_Teclado = 0;
            Supervisao_sirene = 0;
            Senha_rede_sem_fio = 0;
            Autenticacao_rede_sem_fio = 0;
            SSID_nao_encontrado = 0;
            conflito_ip = 0;
            Barramento = 0;
            DDNS = 0;
            Notificacao = 0;
            Modulo_ethernet = 0;
            Nivel_sinal_celular = 0;
            CHIP_celular = 0;
            Supervisao_PGM = 0;
            Supervisao_Painel = 0;
            Libera_download = 0;
            radio = 0;
            modulos = 0;
            relogio = 0;
            comunicacao = 0;
            Download = 0;
            Eletrificador_permissao_desativar = 0;
            Eletrificador_permissao_ativar = 0;
            Eletrificador_status = 0;
            PGM_permissao_PGM1 = 0;
            PGM_permissao_PGM2 = 0;
            PGM_permissao_PGM3 = 0;
            PGM_permissao_PGM4 = 0;
            PGM_permissao_PGM5 = 0;
            PGM_permissao_PGM6 = 0;
            PGM_permissao_PGM7 = 0;
            PGM_permissao_PGM8 = 0;
            PGM_permissao_PGM9 = 0;
            PGM_permissao_PGM10 = 0;
            PGM_permissao_PGM11 = 0;
            PGM_permissao_PGM12 = 0;
            PGM_permissao_PGM13 = 0;
            PGM_permissao_PGM14 = 0;
            PGM_permissao_PGM15 = 0;
            PGM_permissao_PGM16 = 0;
            PGM_status_PGM1 = 0;
            PGM_status_PGM2 = 0;
            PGM_status_PGM3 = 0;
            PGM_status_PGM4 = 0;
            PGM_status_PGM5 = 0;
            PGM_status_PGM6 = 0;
            PGM_status_PGM7 = 0;
            PGM_status_PGM8 = 0;
            PGM_status_PGM9 = 0;
            PGM_status_PGM10 = 0;
            PGM_status_PGM11 = 0;
            PGM_status_PGM12 = 0;
            PGM_status_PGM13 = 0;
            PGM_status_PGM14 = 0;
            PGM_status_PGM15 = 0;
            PGM_status_PGM16 = 0;
            // The same three Conexao fields as in the constructor, in the same order as there.
            Conexao_SIM_CARD = 0;
            Conexao_VIA = 0;
            Conexao_VIA_IP = 0;
            // The two decimal fields go to 0, the same as the int fields, even though the
            // constructor gives them their own explanatory comment.
            Bateria_painel_nivel = 0;
            Nivel_sinal_GSM = 0;
        }
    }
}
