/*
 * Decodes one raw packet from an alarm panel or communication module on a TCP connection and picks
 * a branch from the packet's first byte. For packets that start with 0x7B, it also picks a branch
 * from a command field parsed out of the header. Branches parse the bytes with the
 * DRALELIN_100_Bus, JFL_M300_MAIS, DRALELIN_Ultra or DRALELIN_M300 readers, register devices or
 * file them as pending, record events, and gather panel state into a Parametros_painel whose
 * SQL_Complementar string collects UPDATE statements before MonitorarPainel receives it. Replies
 * go back through TCP_Server.EnviarDatos keyed by IDTerminal. The modelo_ and versao_ fields of
 * the record from Dados_Socket_cliente decide which parser several branches use, so the same bytes
 * are read differently depending on what that record holds. Many database and bookkeeping calls
 * are started as fire-and-forget tasks and can finish after the method returns.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Funcoes;
using MySql.Data.MySqlClient;

internal static partial class TCP_DRALELIN
{
    /// <summary>
    /// Handles one received buffer for the connection IDTerminal. EndPointCliente is used for
    /// console output, for add_evento and, through _myIPEndePoint, for the ip and porta strings.
    /// dados must hold at least one byte because the first byte is read with no length check, and
    /// each parser assumes the buffer is long enough for its own fields. Nothing is returned: the
    /// effects are the replies written with EnviarDatos and the calls into Funcoes_, Funcoes_JFL_
    /// and Funcoes_Eventos_.
    /// </summary>
    private static void ProcessaPacote_old(Guid IDTerminal, EndPoint EndPointCliente, byte[] dados)
    {
        // t refers to the same array as dados, not a copy, so the model branch that reads dados[0]
        // and the branches that read t[0] see the same byte.
        byte[] t = dados;
        // The endpoint is resolved once and reused. Its address and port become the ip and porta
        // strings passed to registration and model updates. Its Port also goes through
        // Contador_Byte to fill the port byte of the 0x7B replies, and the endpoint itself is
        // handed to ultimo_keep_live.
        IPEndPoint _IPEndPoint = _myIPEndePoint(EndPointCliente);
        string ip = _IPEndPoint.Address.ToString();
        string porta = _IPEndPoint.Port.ToString();
        // gera_log is a class-wide switch. When it is true, the whole raw buffer is written to the
        // text log before any parsing, so packets that later throw or match no branch are still
        // recorded.
        if (gera_log == true)
        {
            text_log(Bytes_To_String(t));
        }
        // Conversion.Hex gives uppercase hexadecimal without leading zeros, so 0x7B becomes "7B"
        // but 0x05 becomes "5". Every string compared below has two digits, so a first byte under
        // 0x10, or any unlisted value, matches no branch. Such a packet gets no reply and only
        // reaches the collection calls at the end.
        string hex_pacot_0 = Microsoft.VisualBasic.Conversion.Hex(t[0]);
        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + hex_pacot_0 + " ]- RECIVE");
        // A leading 0x7B marks the framed protocol. The header is parsed once, and its comando_
        // string, in the same uppercase hex form, selects the sub-branch. Every reply built here
        // starts with 123 (0x7B), carries its own total length in the second byte (7, 6, 5 or 10)
        // and ends with the XOR of all earlier bytes.
        if (hex_pacot_0 == "7B" /*M300*/)
        {
            // One DRALELIN_100_Bus instance serves the header parse and every later trata_* and
            // byte_keep_live call in this branch, so no reader state is rebuilt per command.
            DRALELIN_100_Bus jfl100 = new DRALELIN_100_Bus();
            DRALELIN_100_Bus.cabecalho JFL_100_header = jfl100.trata_cabecalho(t);
            // Command 21 is a connection request. The serial NS_ is checked with testa_emai_mac.
            // Only a known serial is registered and acknowledged; an unknown one is filed as
            // pending and gets no reply.
            if (JFL_100_header.comando_ == "21")
            {
                // trata_central reads the identity fields from the same buffer: serial, IMEI, MAC,
                // model, version, operator, the VIA_/IP_/SIMCARD_ values and the account list
                // status_.CONTAS. Index 1 of that list is the account used everywhere in this
                // branch.
                DRALELIN_100_Bus.central JFL_100_ = jfl100.trata_central(t);
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[NS: " + JFL_100_.NS_ + " ]- PEDIDO CONEXAO ACTIVE v5/v6!");
                if (Funcoes_.testa_emai_mac(JFL_100_.NS_) == true)
                {
                    // The internal event with the fixed code R250 and account CONTAS[1] is raised
                    // only when testa_conexao returns false for this serial. It is started before
                    // the connection update.
                    if (Funcoes_.testa_conexao(Convert.ToString(JFL_100_.NS_)) == false)
                    {
                        // Because the event runs as its own task, its completion is not ordered
                        // against atualiza_conexao_jfl below. The equivalent call in the 2A branch
                        // runs inline instead.
                        new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, Convert.ToString(JFL_100_.status_.CONTAS[1]), "R250", "00", "000", "0", "JFL - Interno", "0")).Start();
                    }
                    // The three connection flags are converted to int for the call. Only a true
                    // result leads to the 7-byte acknowledgement; false just logs that the
                    // connection failed, and the panel gets no acknowledgement from this step.
                    if (Funcoes_JFL_.atualiza_conexao_jfl(JFL_100_.status_.CONTAS[1], IDTerminal, ip, porta, true, JFL_100_.MODELO_, JFL_100_.VERSAO_, JFL_100_.Operadora_, Convert.ToInt32(JFL_100_.VIA_), Convert.ToInt32(JFL_100_.IP_), Convert.ToInt32(JFL_100_.SIMCARD_)) == true)
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[NS: " + JFL_100_.NS_ + "]- OK ");
                        // The acknowledgement is 7B 07 port 21 01 01 checksum. Worked example with
                        // a port byte of 5: 123^7=124, 124^5=121, 121^0x21=88, 88^1=89, 89^1=88,
                        // and the trailing ^0 leaves 88. The last byte is therefore 88 (0x58). XOR
                        // of byte values never exceeds 255, so Convert.ToByte cannot overflow.
                        byte JFL_100_header_posicao_0 = 123;
                        byte JFL_100_header_tipo_pacote = 0x7;
                        byte JFL_100_header_porta = Contador_Byte(_IPEndPoint.Port);
                        byte JFL_100_header_comando = 0x21;
                        byte acesso = 0x1;
                        byte modelo = 0x1;
                        byte dl_tipo_pacote = Convert.ToByte(JFL_100_header_posicao_0 ^ JFL_100_header_tipo_pacote ^ JFL_100_header_porta ^ JFL_100_header_comando ^ acesso ^ modelo ^ 0);
                        byte[] dl = new byte[] { JFL_100_header_posicao_0, JFL_100_header_tipo_pacote, JFL_100_header_porta, JFL_100_header_comando, acesso, modelo, dl_tipo_pacote };
                        // EnviarDatos addresses the connection by IDTerminal, not by endpoint. The
                        // hex dump logged next is the exact packet handed to it.
                        TCP_Server.EnviarDatos(IDTerminal, dl);
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + Bytes_To_String(dl) + "]-");
                    }
                    else
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - Não foi possivel conectar!");
                    }
                    // The model update runs whether or not the connection update succeeded, so the
                    // model, version and operator are stored even on the 'Não foi possivel
                    // conectar' path.
                    if (Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, JFL_100_.MODELO_, JFL_100_.VERSAO_, JFL_100_.Operadora_) == true)
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + "-[ PAINEL CONECTADO ]-[ " + JFL_100_.MODELO_ + " ]- Modelo Ajustado ! ---");
                        // After a successful model update, a 5-byte packet 7B 05 03 93 checksum
                        // follows. Worked: 0x7B^0x05=0x7E, 0x7E^0x03=0x7D and 0x7D^0x93=0xEE,
                        // giving 7B 05 03 93 EE. The third byte is the fixed 3 rather than the
                        // Contador_Byte port value, and 0x93 is the same value the command 93
                        // branch matches.
                        byte ativacao = 0x7B;
                        byte tamanho = 0x5;
                        byte porta_painel = 0x3;
                        byte passo_painel = 0x93;
                        byte ativacao_tipo_pacote = Convert.ToByte(ativacao ^ tamanho ^ porta_painel ^ passo_painel ^ 0);
                        byte[] ativacao_byte = new byte[] { ativacao, tamanho, porta_painel, passo_painel, ativacao_tipo_pacote };
                        TCP_Server.EnviarDatos(IDTerminal, ativacao_byte);
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + "-[ SOLICITANDO ESTAUS ]-");
                    }
                    else
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -Erro ao Ajustar! -");
                    }
                }
                else
                {
                    // An unknown serial is filed through add_modulo_novo_pendente with IMEI, MAC,
                    // serial, account CONTAS[1], type "2", model and version. This branch makes no
                    // modulo_ja_pendente check before filing.
                    new Task(() => Funcoes_.add_modulo_novo_pendente(ip, JFL_100_.IMEI_, JFL_100_.MAC_, JFL_100_.NS_, JFL_100_.status_.CONTAS[1], "2", JFL_100_.MODELO_, JFL_100_.VERSAO_)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - NS: " + JFL_100_.NS_ + " Conta:" + JFL_100_.status_.CONTAS[1] + " - Bloqueado/Negado ETH");
                }
            }
            else if (JFL_100_header.comando_ == "2A")
            {
                // Command 2A is the M300+ connection request. A JFL_M300_MAIS reader parses the
                // same buffer, and its status_mod.CONTA takes the place of CONTAS[1] as the
                // account throughout this branch.
                JFL_M300_MAIS jfl_modulo = new JFL_M300_MAIS();
                var JFL_100_modulo = jfl_modulo.trata_modulo(t);
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[NS: " + JFL_100_modulo.NS_ + " ]- PEDIDO CONEXAO M300+!");
                if (Funcoes_.testa_emai_mac(JFL_100_modulo.NS_) == true)
                {
                    if (Funcoes_.testa_conexao(Convert.ToString(JFL_100_modulo.NS_)) == false)
                    {
                        // Here add_evento runs on the current thread, so the internal R250 event
                        // is recorded before atualiza_conexao_jfl is called.
                        Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, Convert.ToString(JFL_100_modulo.status_mod.CONTA), "R250", "00", "000", "0", "JFL - Interno", "0");
                    }
                    if (Funcoes_JFL_.atualiza_conexao_jfl(JFL_100_modulo.status_mod.CONTA, IDTerminal, ip, porta, true, JFL_100_modulo.MODELO_, JFL_100_modulo.VERSAO_, JFL_100_modulo.Operadora_, Convert.ToInt32(JFL_100_modulo.VIA_), Convert.ToInt32(JFL_100_modulo.IP_), Convert.ToInt32(JFL_100_modulo.SIMCARD_)) == true)
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[NS: " + JFL_100_modulo.NS_ + "]- OK ");
                        // This is the same 7-byte acknowledgement as command 21 but with command
                        // byte 0x2A. With a port byte of 5 the checksum runs 123^7=124, ^5=121,
                        // ^0x2A=83, ^1=82, ^1=83, so the last byte is 83 (0x53).
                        byte JFL_100_header_posicao_0 = 123;
                        byte JFL_100_header_tipo_pacote = 0x7;
                        byte JFL_100_header_porta = Contador_Byte(_IPEndPoint.Port);
                        byte JFL_100_header_comando = 0x2A;
                        byte acesso = 0x1;
                        byte modelo = 0x1;
                        byte dl_tipo_pacote = Convert.ToByte(JFL_100_header_posicao_0 ^ JFL_100_header_tipo_pacote ^ JFL_100_header_porta ^ JFL_100_header_comando ^ acesso ^ modelo ^ 0);
                        byte[] dl = new byte[] { JFL_100_header_posicao_0, JFL_100_header_tipo_pacote, JFL_100_header_porta, JFL_100_header_comando, acesso, modelo, dl_tipo_pacote };
                        TCP_Server.EnviarDatos(IDTerminal, dl);
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + Bytes_To_String(dl) + "]-");
                        // After acknowledging, the module status carried in the same packet is
                        // stored at once. The socket record supplies id_cliente, and GPRS signal,
                        // PGM1, PGM2 and the download flag are copied. Bateria_painel_nivel is set
                        // to -1, as on every module path in this method.
                        Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
                        Parametros_painel p_modulo = new Parametros_painel();
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO RECEBIDO ]-");
                        p_modulo.Nivel_sinal_GSM = Convert.ToDecimal(JFL_100_modulo.status_mod.SINAL_GPRS_);
                        p_modulo.PGM_status_PGM1 = JFL_100_modulo.status_mod.PGM1_;
                        p_modulo.PGM_status_PGM2 = JFL_100_modulo.status_mod.PGM2_;
                        p_modulo.Bateria_painel_nivel = -1;
                        p_modulo.Download = JFL_100_modulo.status_mod.DOWNLOAD;
                        // p_modulo is captured by the task lambda and read after this method moves
                        // on. Nothing here changes it after the task starts, so the task sees the
                        // values set above.
                        new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_modulo)).Start();
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO ATUALIZADO]-");
                    }
                    else
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - Não foi possivel conectar");
                    }
                    // As in command 21, the model update is tried regardless of the connection
                    // result. On success only a log line follows; no second packet is sent.
                    if (Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, JFL_100_modulo.MODELO_, JFL_100_modulo.VERSAO_, JFL_100_modulo.Operadora_) == true)
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + JFL_100_modulo.MODELO_ + " ]- Modelo Ajustado ! ---");
                    }
                    else
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -Erro ao Ajustar! -");
                    }
                }
                else if (Funcoes_.modulo_ja_pendente(JFL_100_modulo.NS_))
                {
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - TESTE PENDENTE - " + Funcoes_.modulo_ja_pendente(JFL_100_modulo.NS_));
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - NS: " + JFL_100_modulo.NS_ + " Conta:" + JFL_100_modulo.status_mod.CONTA + " - Pendente ");
                }
                else
                {
                    // Only serials that are neither registered nor pending reach
                    // add_modulo_novo_pendente, with account status_mod.CONTA and type "2".
                    new Task(() => Funcoes_.add_modulo_novo_pendente(ip, JFL_100_modulo.IMEI_, JFL_100_modulo.MAC_, JFL_100_modulo.NS_, JFL_100_modulo.status_mod.CONTA, "2", JFL_100_modulo.MODELO_, JFL_100_modulo.VERSAO_)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - NS: " + JFL_100_modulo.NS_ + " Conta:" + JFL_100_modulo.status_mod.CONTA + " - Bloqueado/Negado ETH");
                }
            }
            else if (JFL_100_header.comando_ == "24")
            {
                DRALELIN_100_Bus.evento JFL_100_evento = jfl100.trata_evento(t);
                // The socket record supplies id_cliente for the SQL and the via, IP and SIM text
                // that label the event.
                Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
                // Decod_ becomes "JFL - <via> <ip>". When via is exactly "GPRS", " <sim>" is
                // appended, giving "JFL - GPRS <ip> <sim>".
                string Decod_ = "JFL - " + D_socket.via_comunicacao + " " + D_socket.ip_comunicacao;
                if (D_socket.via_comunicacao == "GPRS")
                {
                    Decod_ += " " + D_socket.Sim_card_comunicao;
                }
                new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, JFL_100_evento.Conta, JFL_100_evento.Evento, JFL_100_evento.Particao, JFL_100_evento.us_zn, "0", Decod_, JFL_100_evento.Contador)).Start();
                // Byte 21 of the buffer gates the status update: when it is zero, only the event
                // is recorded and acknowledged. When it is non-zero, falha takes Status_problema.
                // If Status_particao also converts to a value above 0, one UPDATE for the event's
                // partition is appended.
                if (t[21] != 0)
                {
                    Parametros_painel p_evento = new Parametros_painel();
                    p_evento.falha = Convert.ToInt32(JFL_100_evento.Status_problema);
                    if ((Convert.ToInt32(JFL_100_evento.Status_particao) > 0))
                    {
                        // The statement reads ' Update particoes set status_=S, alarme=A where
                        // (id_cliente=C) and (numero_particao =P);'. S and A come from
                        // converte_status_particao and converte_status_particao_alarme of the same
                        // raw value, and P is the event's partition. The text is appended to
                        // whatever SQL_Complementar already held.
                        p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(JFL_100_evento.Status_particao)) + ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(JFL_100_evento.Status_particao)) + " ";
                        p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =" + JFL_100_evento.Particao + ");";
                    }
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_evento)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL ATUALIZADO]-");
                }
                if (gera_log == true)
                {
                    text_log("[CONTA: " + JFL_100_evento.Conta + " EVT: " + JFL_100_evento.Evento + " PART " + JFL_100_evento.Particao + " U/Z: " + JFL_100_evento.us_zn + " SPART: " + JFL_100_evento.Status_particao + " PRBL: " + JFL_100_evento.Status_problema + "]-");
                }
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[CONTA: " + JFL_100_evento.Conta + " EVT: " + JFL_100_evento.Evento + " PART: " + JFL_100_evento.Particao + " U/Z: " + JFL_100_evento.us_zn + " SPART: " + JFL_100_evento.Status_particao + " PRBL: " + JFL_100_evento.Status_problema + "]");
                // The event acknowledgement is ten bytes: 7B 0A port 24 01, then the counter bytes
                // A B C D, then the checksum. The second byte 0x0A matches that length. The
                // checksum XORs the nine preceding bytes, so flipping one bit of a counter byte
                // flips the same bit of the checksum.
                byte ativacao = 0x7B;
                byte tamanho = 0xa;
                byte porta_painel = Contador_Byte(_IPEndPoint.Port);
                byte passo_painel = 0x24;
                byte comando = 0x01;
                byte ativacao_tipo_pacote = Convert.ToByte(ativacao ^ tamanho ^ porta_painel ^ passo_painel ^ comando ^ JFL_100_evento.Contador_A ^ JFL_100_evento.contador_B ^ JFL_100_evento.contador_C ^ JFL_100_evento.contador_D ^ 0);
                byte[] ativacao_byte = new byte[] { ativacao, tamanho, porta_painel, passo_painel, comando, JFL_100_evento.Contador_A, JFL_100_evento.contador_B, JFL_100_evento.contador_C, JFL_100_evento.contador_D, ativacao_tipo_pacote };
                TCP_Server.EnviarDatos(IDTerminal, ativacao_byte);
                // The keep-alive time is refreshed as a separate task after the acknowledgement
                // has been passed to EnviarDatos.
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + Bytes_To_String(ativacao_byte) + " ]- VALIDA EVENTO!");
            }
            else if (JFL_100_header.comando_ == "40")
            {
                byte JFL_100_header_posicao_0 = 123;
                byte JFL_100_header_tipo_pacote = 0x6;
                byte JFL_100_header_porta = Contador_Byte(_IPEndPoint.Port);
                byte JFL_100_header_comando = 0x40;
                byte JFL_100_header_posicao_4 = jfl100.byte_keep_live(Funcoes_JFL_.keep_jfl_(IDTerminal));
                // Worked example with port byte 5 and K = 1: 123^6=125, ^5=120, ^0x40=56, ^1=57.
                // The keep-alive reply is then 7B 06 05 40 01 39.
                byte JFL_100_header_posicao_9 = Convert.ToByte(JFL_100_header_posicao_0 ^ JFL_100_header_tipo_pacote ^ JFL_100_header_porta ^ JFL_100_header_comando ^ JFL_100_header_posicao_4 ^ 0);
                byte[] JFL_100_header_posicao_0_byte = new byte[] { JFL_100_header_posicao_0, JFL_100_header_tipo_pacote, JFL_100_header_porta, JFL_100_header_comando, JFL_100_header_posicao_4, JFL_100_header_posicao_9 };
                TCP_Server.EnviarDatos(IDTerminal, JFL_100_header_posicao_0_byte);
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + Funcoes_JFL_.keep_jfl_(IDTerminal) + " ]-[ " + Bytes_To_String(JFL_100_header_posicao_0_byte) + " ]- KEEP LIVE!");
            }
            else if (JFL_100_header.comando_ == "93")
            {
                Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
                // The model test joins its comparisons with the non-short-circuit |, so every
                // comparison runs. The result is the same as with ||, and the accepted set is A0
                // through A6.
                if (D_socket.modelo_ == "A4" | D_socket.modelo_ == "A0" | D_socket.modelo_ == "A1" | D_socket.modelo_ == "A2" | D_socket.modelo_ == "A3" | D_socket.modelo_ == "A4" | D_socket.modelo_ == "A5" | D_socket.modelo_ == "A6")
                {
                    DRALELIN_100_Bus.status JFL_100_status = jfl100.trata_status(t);
                    Parametros_painel p_evento = new Parametros_painel();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL RECEBIDO ]-");
                    p_evento.Nivel_sinal_GSM = Convert.ToDecimal(JFL_100_status.SINAL_GPRS_);
                    p_evento.falha = Convert.ToInt32(JFL_100_status.PROBLEMA_);
                    p_evento.Bateria_painel_nivel = -1;
                    p_evento.Eletrificador_status = Convert.ToInt32(JFL_100_status.ELETRIFICAROR);
                    // Partitions 1 to 16 are scanned, so STATUS_PARTICAO needs at least 17
                    // entries, with index 0 unused. A partition whose status converts to 0 gets no
                    // UPDATE and keeps its stored values. For example, if only partitions 2 and 5
                    // report non-zero status, exactly two statements are added, for
                    // numero_particao 2 and 5.
                    for (int i = 1; i <= 16; i++)
                    {
                        if ((Convert.ToInt32(JFL_100_status.STATUS_PARTICAO[i]) > 0))
                        {
                            p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(JFL_100_status.STATUS_PARTICAO[i])) + ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(JFL_100_status.STATUS_PARTICAO[i])) + " ";
                            p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =" + i + ");";
                        }
                    }
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_evento)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL ATUALIZADO]-");
                }
                else if (D_socket.modelo_ == "4B")
                {
                    JFL_M300_MAIS jfl_m300mais = new JFL_M300_MAIS();
                    // The module status read replaces the panel layout for model 4B. GPRS signal,
                    // PGM1, PGM2 and download are copied, and the battery level is again set to
                    // -1.
                    JFL_M300_MAIS.status_modulo_ JFL_100_status = jfl_m300mais.trata_status_conexao_modulo(t);
                    Parametros_painel p_evento = new Parametros_painel();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO RECEBIDO ]-");
                    p_evento.Nivel_sinal_GSM = Convert.ToDecimal(JFL_100_status.SINAL_GPRS_);
                    p_evento.PGM_status_PGM1 = JFL_100_status.PGM1_;
                    p_evento.PGM_status_PGM2 = JFL_100_status.PGM2_;
                    p_evento.Bateria_painel_nivel = -1;
                    p_evento.Download = JFL_100_status.DOWNLOAD;
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_evento)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO ATUALIZADO]-");
                }
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
                // recebe_resposta_comando takes the account from the socket record. It runs as its
                // own task, so it is not ordered against the MonitorarPainel task started above.
                new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
            }
            else if (JFL_100_header.comando_ == "4D" | JFL_100_header.comando_ == "55" | JFL_100_header.comando_ == "56" | JFL_100_header.comando_ == "52" | JFL_100_header.comando_ == "4E" | JFL_100_header.comando_ == "4F")
            {
                Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
                if (D_socket.modelo_ == "A4" | D_socket.modelo_ == "A0" | D_socket.modelo_ == "A1" | D_socket.modelo_ == "A2" | D_socket.modelo_ == "A3" | D_socket.modelo_ == "A4" | D_socket.modelo_ == "A5" | D_socket.modelo_ == "A6")
                {
                    // trata_resposta_comando returns the panel clock HORA, five problem bytes
                    // PRBL_1 to PRBL_5, the battery level, electrifier data, two PGM bytes, and
                    // partition, permission and zone tables. Each bit field exposes bit0 to bit7
                    // separately.
                    DRALELIN_100_Bus.resposta_ JFL_100_Resposta = jfl100.trata_resposta_comando(t);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL RECEBIDO ]-");
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ DATA HORA PAINEL: " + JFL_100_Resposta.HORA + " ]-");
                    Parametros_painel jfl100resp_painel = new Parametros_painel();
                    jfl100resp_painel.data_hora_painel = JFL_100_Resposta.HORA.ToString();
                    // PRBL_1 and PRBL_2 map bit0 to bit7 in order onto the flags assigned below.
                    // In PRBL_3, bit2 feeds IP_destino_1 and bit1 feeds IP_destino_2, and the
                    // other bits follow in order. PRBL_4 maps in order, and only bit7 of PRBL_5 is
                    // read.
                    jfl100resp_painel.bateria_rf = JFL_100_Resposta.PRBL_1.bit0;
                    jfl100resp_painel.supervisao_sensor = JFL_100_Resposta.PRBL_1.bit1;
                    jfl100resp_painel.saida_auxiliar = JFL_100_Resposta.PRBL_1.bit2;
                    jfl100resp_painel.tamper = JFL_100_Resposta.PRBL_1.bit3;
                    jfl100resp_painel.DHCP = JFL_100_Resposta.PRBL_1.bit4;
                    jfl100resp_painel.cabo_rede = JFL_100_Resposta.PRBL_1.bit5;
                    jfl100resp_painel.modulo_celular = JFL_100_Resposta.PRBL_1.bit6;
                    jfl100resp_painel.SMS = JFL_100_Resposta.PRBL_1.bit7;
                    jfl100resp_painel.Ethernet = JFL_100_Resposta.PRBL_2.bit0;
                    jfl100resp_painel.GPRS = JFL_100_Resposta.PRBL_2.bit1;
                    jfl100resp_painel.Linha_telefonica = JFL_100_Resposta.PRBL_2.bit2;
                    jfl100resp_painel.Curto = JFL_100_Resposta.PRBL_2.bit3;
                    jfl100resp_painel.Teclado = JFL_100_Resposta.PRBL_2.bit4;
                    jfl100resp_painel.Sirene = JFL_100_Resposta.PRBL_2.bit5;
                    jfl100resp_painel.Bateria = JFL_100_Resposta.PRBL_2.bit6;
                    jfl100resp_painel.AC = JFL_100_Resposta.PRBL_2.bit7;
                    jfl100resp_painel.Bateria_invertida_curto = JFL_100_Resposta.PRBL_3.bit0;
                    jfl100resp_painel.IP_destino_1 = JFL_100_Resposta.PRBL_3.bit2;
                    jfl100resp_painel.IP_destino_2 = JFL_100_Resposta.PRBL_3.bit1;
                    jfl100resp_painel.Servidor_DNS = JFL_100_Resposta.PRBL_3.bit3;
                    jfl100resp_painel.Rede_AC_Teclado = JFL_100_Resposta.PRBL_3.bit4;
                    jfl100resp_painel.Supervisao_sirene = JFL_100_Resposta.PRBL_3.bit5;
                    jfl100resp_painel.Senha_rede_sem_fio = JFL_100_Resposta.PRBL_3.bit6;
                    jfl100resp_painel.Autenticacao_rede_sem_fio = JFL_100_Resposta.PRBL_3.bit7;
                    jfl100resp_painel.SSID_nao_encontrado = JFL_100_Resposta.PRBL_4.bit0;
                    jfl100resp_painel.conflito_ip = JFL_100_Resposta.PRBL_4.bit1;
                    jfl100resp_painel.Barramento = JFL_100_Resposta.PRBL_4.bit2;
                    jfl100resp_painel.DDNS = JFL_100_Resposta.PRBL_4.bit3;
                    jfl100resp_painel.Notificacao = JFL_100_Resposta.PRBL_4.bit4;
                    jfl100resp_painel.Modulo_ethernet = JFL_100_Resposta.PRBL_4.bit5;
                    jfl100resp_painel.Nivel_sinal_celular = JFL_100_Resposta.PRBL_4.bit6;
                    jfl100resp_painel.CHIP_celular = JFL_100_Resposta.PRBL_4.bit7;
                    jfl100resp_painel.Supervisao_PGM = JFL_100_Resposta.PRBL_5.bit7;
                    // The battery level is converted to decimal. In P_ELET, bit3 gives permission
                    // to activate the electrifier and bit0 permission to deactivate it. PGM gives
                    // outputs 1 to 8 and PGM_2 outputs 9 to 16, with bit0 as the lowest-numbered
                    // output in each byte.
                    jfl100resp_painel.Bateria_painel_nivel = Convert.ToDecimal(JFL_100_Resposta.BAT);
                    jfl100resp_painel.Eletrificador_permissao_ativar = JFL_100_Resposta.P_ELET.bit3;
                    jfl100resp_painel.Eletrificador_permissao_desativar = JFL_100_Resposta.P_ELET.bit0;
                    jfl100resp_painel.Eletrificador_status = Convert.ToInt32(JFL_100_Resposta.ELETRIFICADOR);
                    jfl100resp_painel.PGM_status_PGM1 = JFL_100_Resposta.PGM.bit0;
                    jfl100resp_painel.PGM_status_PGM2 = JFL_100_Resposta.PGM.bit1;
                    jfl100resp_painel.PGM_status_PGM3 = JFL_100_Resposta.PGM.bit2;
                    jfl100resp_painel.PGM_status_PGM4 = JFL_100_Resposta.PGM.bit3;
                    jfl100resp_painel.PGM_status_PGM5 = JFL_100_Resposta.PGM.bit4;
                    jfl100resp_painel.PGM_status_PGM6 = JFL_100_Resposta.PGM.bit5;
                    jfl100resp_painel.PGM_status_PGM7 = JFL_100_Resposta.PGM.bit6;
                    jfl100resp_painel.PGM_status_PGM8 = JFL_100_Resposta.PGM.bit7;
                    jfl100resp_painel.PGM_status_PGM9 = JFL_100_Resposta.PGM_2.bit0;
                    jfl100resp_painel.PGM_status_PGM10 = JFL_100_Resposta.PGM_2.bit1;
                    jfl100resp_painel.PGM_status_PGM11 = JFL_100_Resposta.PGM_2.bit2;
                    jfl100resp_painel.PGM_status_PGM12 = JFL_100_Resposta.PGM_2.bit3;
                    jfl100resp_painel.PGM_status_PGM13 = JFL_100_Resposta.PGM_2.bit4;
                    jfl100resp_painel.PGM_status_PGM14 = JFL_100_Resposta.PGM_2.bit5;
                    jfl100resp_painel.PGM_status_PGM15 = JFL_100_Resposta.PGM_2.bit6;
                    jfl100resp_painel.PGM_status_PGM16 = JFL_100_Resposta.PGM_2.bit7;
                    // Each partition 1 to 16 with PART_[i] above 0 gets one UPDATE setting status
                    // and alarm plus five permission columns. These come from P_PART_[i] bit0 to
                    // bit4: disarm, arm, arm stay, arm away and ready. Partitions reporting 0 are
                    // left untouched.
                    for (int i = 1; i <= 16; i++)
                    {
                        if (JFL_100_Resposta.PART_[i] > 0)
                        {
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update particoes set status_=" + converte_status_particao(JFL_100_Resposta.PART_[i]) + ", alarme=" + converte_status_particao_alarme(JFL_100_Resposta.PART_[i]) + ", ";
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " permissao_desarma=" + JFL_100_Resposta.P_PART_[i].bit0 + ", permissao_armar=" + JFL_100_Resposta.P_PART_[i].bit1 + ", permissao_armar_stay=" + JFL_100_Resposta.P_PART_[i].bit2 + ", permissao_armar_away=" + JFL_100_Resposta.P_PART_[i].bit3 + ", particao_pronta=" + JFL_100_Resposta.P_PART_[i].bit4 + " ";
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =" + i + ");";
                        }
                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS PARTICOES | PERMISSOES - ][ ATUALIZADO ]-");
                    // ZONAS_[1..50] each hold two zone digits, read as characters 0 and 1 of the
                    // value's string form, so k runs over zones 1 to 100. Digit 1 gives
                    // status_alarme 2, digit 2 gives 1, digit 8 gives 0, and digit 0 sets ativa 0;
                    // any other digit keeps alarme 0 and ativa 1. status_zona always stores the
                    // digit itself. Example: ZONAS_[3] = "18" writes zone 5 with alarme 2, status
                    // 1, ativa 1 and zone 6 with alarme 0, status 8, ativa 1.
                    int k = 1;
                    for (int i = 1; i <= 50; i++)
                    {
                        for (int i1 = 0; i1 <= 1; i1++)
                        {
                            int Z_Alarme = 0;
                            int Z_Stats = 1;
                            // Substring(i1, 1) requires the string form to have at least two
                            // characters. A shorter value makes Substring throw, which ends
                            // processing of this packet.
                            if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "1")
                            {
                                Z_Alarme = 2;
                            }
                            else if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "2")
                            {
                                Z_Alarme = 1;
                            }
                            else if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "8")
                            {
                                Z_Alarme = 0;
                            }
                            else if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "0")
                            {
                                Z_Stats = 0;
                            }
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set status_alarme=" + Z_Alarme + ", status_zona=" + Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) + ", ativa=" + Z_Stats + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + k + ");";
                            k = 1 + k;
                        }
                    }
                    // P_ANLR[1..13] holds eight zone bits each, bit0 first, so y covers zones 1 to
                    // 104. For example, P_ANLR[2].bit0 sets permissao_anula for zone 9. Each zone
                    // gets its own UPDATE statement, separate from the status statements above.
                    int y = 1;
                    for (int i = 1; i <= 13; i++)
                    {
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit0 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit1 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit2 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit3 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit4 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit5 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit6 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit7 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS ZONA ][ ATAUALIZADO ]-");
                    // The flags and the SQL text reach MonitorarPainel together in one
                    // Parametros_painel. After it, recebe_resposta_comando and the keep-alive
                    // refresh are queued as independent tasks.
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, jfl100resp_painel)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL ATUALIZADO]-");
                    new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
                    new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
                }
                else if (D_socket.modelo_ == "4B")
                {
                    JFL_M300_MAIS jfl_mais = new JFL_M300_MAIS();
                    JFL_M300_MAIS._m300_mais_status status_m300_mais = jfl_mais.Trata_Status_m300_mais(t);
                    Parametros_painel p_mod = new Parametros_painel();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO RECEBIDO ]-");
                    p_mod.PGM_status_PGM1 = status_m300_mais.PGM.PGM_1;
                    p_mod.PGM_status_PGM2 = status_m300_mais.PGM.PGM_2;
                    p_mod.Supervisao_Painel = status_m300_mais.Problemas.Supervisao_painel;
                    p_mod.Linha_telefonica = status_m300_mais.Problemas.linha_telefonica;
                    p_mod.IP_destino_1 = status_m300_mais.Problemas.IP_Destino_1;
                    p_mod.IP_destino_2 = status_m300_mais.Problemas.IP_Destino_2;
                    p_mod.Nivel_sinal_celular = status_m300_mais.Problemas.Nivel_Sinal_operadora;
                    p_mod.CHIP_celular = status_m300_mais.Problemas.Chip_Celular;
                    p_mod.Libera_download = status_m300_mais.permite_download;
                    p_mod.Bateria_painel_nivel = -1;
                    p_mod.Nivel_sinal_GSM = -1;
                    // MonitorarPainel runs inline on this path, so it finishes before
                    // recebe_resposta_comando is queued. This path queues no keep-alive refresh.
                    Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_mod);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO ATUALIZADO ]-");
                    new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
                }
            }
            else if (JFL_100_header.comando_ == "50")
            {
                Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
                if (D_socket.modelo_ == "4B")
                {
                    JFL_M300_MAIS jfl_mais = new JFL_M300_MAIS();
                    JFL_M300_MAIS._m300_mais_status status_m300_mais = jfl_mais.Trata_Status_m300_mais(t);
                    Parametros_painel p_mod = new Parametros_painel();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO RECEBIDO ]-");
                    p_mod.PGM_status_PGM1 = status_m300_mais.PGM.PGM_1;
                    p_mod.PGM_status_PGM2 = status_m300_mais.PGM.PGM_2;
                    p_mod.Supervisao_Painel = status_m300_mais.Problemas.Supervisao_painel;
                    p_mod.Linha_telefonica = status_m300_mais.Problemas.linha_telefonica;
                    p_mod.IP_destino_1 = status_m300_mais.Problemas.IP_Destino_1;
                    p_mod.IP_destino_2 = status_m300_mais.Problemas.IP_Destino_2;
                    p_mod.Nivel_sinal_celular = status_m300_mais.Problemas.Nivel_Sinal_operadora;
                    p_mod.CHIP_celular = status_m300_mais.Problemas.Chip_Celular;
                    p_mod.Libera_download = status_m300_mais.permite_download;
                    p_mod.Bateria_painel_nivel = -1;
                    p_mod.Nivel_sinal_GSM = -1;
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_mod)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO ATUALIZADO ]-");
                }
                else
                {
                    // This applies the same mapping as the 4D group: problem bits, battery,
                    // electrifier, PGMs 1 to 16, partitions 1 to 16 with permissions, zone digits
                    // for zones 1 to 100 and annul bits for zones 1 to 104.
                    DRALELIN_100_Bus.resposta_ JFL_100_Resposta = jfl100.trata_resposta_comando(t);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL RECEBIDO ]-");
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ DATA HORA PAINEL: " + JFL_100_Resposta.HORA + " ]-");
                    Parametros_painel jfl100resp_painel = new Parametros_painel();
                    jfl100resp_painel.data_hora_painel = JFL_100_Resposta.HORA.ToString();
                    jfl100resp_painel.bateria_rf = JFL_100_Resposta.PRBL_1.bit0;
                    jfl100resp_painel.supervisao_sensor = JFL_100_Resposta.PRBL_1.bit1;
                    jfl100resp_painel.saida_auxiliar = JFL_100_Resposta.PRBL_1.bit2;
                    jfl100resp_painel.tamper = JFL_100_Resposta.PRBL_1.bit3;
                    jfl100resp_painel.DHCP = JFL_100_Resposta.PRBL_1.bit4;
                    jfl100resp_painel.cabo_rede = JFL_100_Resposta.PRBL_1.bit5;
                    jfl100resp_painel.modulo_celular = JFL_100_Resposta.PRBL_1.bit6;
                    jfl100resp_painel.SMS = JFL_100_Resposta.PRBL_1.bit7;
                    jfl100resp_painel.Ethernet = JFL_100_Resposta.PRBL_2.bit0;
                    jfl100resp_painel.GPRS = JFL_100_Resposta.PRBL_2.bit1;
                    jfl100resp_painel.Linha_telefonica = JFL_100_Resposta.PRBL_2.bit2;
                    jfl100resp_painel.Curto = JFL_100_Resposta.PRBL_2.bit3;
                    jfl100resp_painel.Teclado = JFL_100_Resposta.PRBL_2.bit4;
                    jfl100resp_painel.Sirene = JFL_100_Resposta.PRBL_2.bit5;
                    jfl100resp_painel.Bateria = JFL_100_Resposta.PRBL_2.bit6;
                    jfl100resp_painel.AC = JFL_100_Resposta.PRBL_2.bit7;
                    jfl100resp_painel.Bateria_invertida_curto = JFL_100_Resposta.PRBL_3.bit0;
                    // As in the 4D group, PRBL_3 bit2 feeds IP_destino_1 and bit1 feeds
                    // IP_destino_2.
                    jfl100resp_painel.IP_destino_1 = JFL_100_Resposta.PRBL_3.bit2;
                    jfl100resp_painel.IP_destino_2 = JFL_100_Resposta.PRBL_3.bit1;
                    jfl100resp_painel.Servidor_DNS = JFL_100_Resposta.PRBL_3.bit3;
                    jfl100resp_painel.Rede_AC_Teclado = JFL_100_Resposta.PRBL_3.bit4;
                    jfl100resp_painel.Supervisao_sirene = JFL_100_Resposta.PRBL_3.bit5;
                    jfl100resp_painel.Senha_rede_sem_fio = JFL_100_Resposta.PRBL_3.bit6;
                    jfl100resp_painel.Autenticacao_rede_sem_fio = JFL_100_Resposta.PRBL_3.bit7;
                    jfl100resp_painel.SSID_nao_encontrado = JFL_100_Resposta.PRBL_4.bit0;
                    jfl100resp_painel.conflito_ip = JFL_100_Resposta.PRBL_4.bit1;
                    jfl100resp_painel.Barramento = JFL_100_Resposta.PRBL_4.bit2;
                    jfl100resp_painel.DDNS = JFL_100_Resposta.PRBL_4.bit3;
                    jfl100resp_painel.Notificacao = JFL_100_Resposta.PRBL_4.bit4;
                    jfl100resp_painel.Modulo_ethernet = JFL_100_Resposta.PRBL_4.bit5;
                    jfl100resp_painel.Nivel_sinal_celular = JFL_100_Resposta.PRBL_4.bit6;
                    jfl100resp_painel.CHIP_celular = JFL_100_Resposta.PRBL_4.bit7;
                    jfl100resp_painel.Supervisao_PGM = JFL_100_Resposta.PRBL_5.bit7;
                    jfl100resp_painel.Bateria_painel_nivel = Convert.ToDecimal(JFL_100_Resposta.BAT);
                    jfl100resp_painel.Eletrificador_permissao_ativar = JFL_100_Resposta.P_ELET.bit3;
                    jfl100resp_painel.Eletrificador_permissao_desativar = JFL_100_Resposta.P_ELET.bit0;
                    jfl100resp_painel.Eletrificador_status = Convert.ToInt32(JFL_100_Resposta.ELETRIFICADOR);
                    jfl100resp_painel.PGM_status_PGM1 = JFL_100_Resposta.PGM.bit0;
                    jfl100resp_painel.PGM_status_PGM2 = JFL_100_Resposta.PGM.bit1;
                    jfl100resp_painel.PGM_status_PGM3 = JFL_100_Resposta.PGM.bit2;
                    jfl100resp_painel.PGM_status_PGM4 = JFL_100_Resposta.PGM.bit3;
                    jfl100resp_painel.PGM_status_PGM5 = JFL_100_Resposta.PGM.bit4;
                    jfl100resp_painel.PGM_status_PGM6 = JFL_100_Resposta.PGM.bit5;
                    jfl100resp_painel.PGM_status_PGM7 = JFL_100_Resposta.PGM.bit6;
                    jfl100resp_painel.PGM_status_PGM8 = JFL_100_Resposta.PGM.bit7;
                    jfl100resp_painel.PGM_status_PGM9 = JFL_100_Resposta.PGM_2.bit0;
                    jfl100resp_painel.PGM_status_PGM10 = JFL_100_Resposta.PGM_2.bit1;
                    jfl100resp_painel.PGM_status_PGM11 = JFL_100_Resposta.PGM_2.bit2;
                    jfl100resp_painel.PGM_status_PGM12 = JFL_100_Resposta.PGM_2.bit3;
                    jfl100resp_painel.PGM_status_PGM13 = JFL_100_Resposta.PGM_2.bit4;
                    jfl100resp_painel.PGM_status_PGM14 = JFL_100_Resposta.PGM_2.bit5;
                    jfl100resp_painel.PGM_status_PGM15 = JFL_100_Resposta.PGM_2.bit6;
                    jfl100resp_painel.PGM_status_PGM16 = JFL_100_Resposta.PGM_2.bit7;
                    for (int i = 1; i <= 16; i++)
                    {
                        if (JFL_100_Resposta.PART_[i] > 0)
                        {
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update particoes set status_=" + converte_status_particao(JFL_100_Resposta.PART_[i]) + ", alarme=" + converte_status_particao_alarme(JFL_100_Resposta.PART_[i]) + ", ";
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " permissao_desarma=" + JFL_100_Resposta.P_PART_[i].bit0 + ", permissao_armar=" + JFL_100_Resposta.P_PART_[i].bit1 + ", permissao_armar_stay=" + JFL_100_Resposta.P_PART_[i].bit2 + ", permissao_armar_away=" + JFL_100_Resposta.P_PART_[i].bit3 + ", particao_pronta=" + JFL_100_Resposta.P_PART_[i].bit4 + " ";
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =" + i + ");";
                        }
                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS PARTICOES | PERMISSOES - ][ ATUALIZADO ]-");
                    // The two zone digits work as in the 4D group. For example, ZONAS_[1] = "20"
                    // writes zone 1 with alarme 1, status 2, ativa 1 and zone 2 with alarme 0,
                    // status 0, ativa 0.
                    int k = 1;
                    for (int i = 1; i <= 50; i++)
                    {
                        for (int i1 = 0; i1 <= 1; i1++)
                        {
                            int Z_Alarme = 0;
                            int Z_Stats = 1;
                            if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "1")
                            {
                                Z_Alarme = 2;
                            }
                            else if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "2")
                            {
                                Z_Alarme = 1;
                            }
                            else if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "8")
                            {
                                Z_Alarme = 0;
                            }
                            else if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "0")
                            {
                                Z_Stats = 0;
                            }
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set status_alarme=" + Z_Alarme + ", status_zona=" + Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) + ", ativa=" + Z_Stats + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + k + ");";
                            k = 1 + k;
                        }
                    }
                    int y = 1;
                    for (int i = 1; i <= 13; i++)
                    {
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit0 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit1 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit2 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit3 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit4 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit5 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit6 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit7 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS ZONA ][ ATAUALIZADO ]-");
                    // Unlike the 4D group and command 51, MonitorarPainel is called inline here,
                    // so the panel update completes before the follow-up tasks are queued.
                    Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, jfl100resp_painel);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL ATUALIZADO]-");
                }
                // These two tasks are queued after both the 4B and the full-status path of command
                // 50.
                new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
            }
            else if (JFL_100_header.comando_ == "51")
            {
                Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
                if (D_socket.modelo_ == "4B")
                {
                    JFL_M300_MAIS jfl_mais = new JFL_M300_MAIS();
                    JFL_M300_MAIS._m300_mais_status status_m300_mais = jfl_mais.Trata_Status_m300_mais(t);
                    Parametros_painel p_mod = new Parametros_painel();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO RECEBIDO ]-");
                    p_mod.PGM_status_PGM1 = status_m300_mais.PGM.PGM_1;
                    p_mod.PGM_status_PGM2 = status_m300_mais.PGM.PGM_2;
                    p_mod.Supervisao_Painel = status_m300_mais.Problemas.Supervisao_painel;
                    p_mod.Linha_telefonica = status_m300_mais.Problemas.linha_telefonica;
                    p_mod.IP_destino_1 = status_m300_mais.Problemas.IP_Destino_1;
                    p_mod.IP_destino_2 = status_m300_mais.Problemas.IP_Destino_2;
                    p_mod.Nivel_sinal_celular = status_m300_mais.Problemas.Nivel_Sinal_operadora;
                    p_mod.CHIP_celular = status_m300_mais.Problemas.Chip_Celular;
                    p_mod.Libera_download = status_m300_mais.permite_download;
                    p_mod.Bateria_painel_nivel = -1;
                    p_mod.Nivel_sinal_GSM = -1;
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_mod)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO ATUALIZADO ]-");
                }
                else
                {
                    // This is the same full-status parse and field mapping as commands 50 and 4D.
                    DRALELIN_100_Bus.resposta_ JFL_100_Resposta = jfl100.trata_resposta_comando(t);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL RECEBIDO ]-");
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ DATA HORA PAINEL: " + JFL_100_Resposta.HORA + " ]-");
                    Parametros_painel jfl100resp_painel = new Parametros_painel();
                    jfl100resp_painel.data_hora_painel = JFL_100_Resposta.HORA.ToString();
                    jfl100resp_painel.bateria_rf = JFL_100_Resposta.PRBL_1.bit0;
                    jfl100resp_painel.supervisao_sensor = JFL_100_Resposta.PRBL_1.bit1;
                    jfl100resp_painel.saida_auxiliar = JFL_100_Resposta.PRBL_1.bit2;
                    jfl100resp_painel.tamper = JFL_100_Resposta.PRBL_1.bit3;
                    jfl100resp_painel.DHCP = JFL_100_Resposta.PRBL_1.bit4;
                    jfl100resp_painel.cabo_rede = JFL_100_Resposta.PRBL_1.bit5;
                    jfl100resp_painel.modulo_celular = JFL_100_Resposta.PRBL_1.bit6;
                    jfl100resp_painel.SMS = JFL_100_Resposta.PRBL_1.bit7;
                    jfl100resp_painel.Ethernet = JFL_100_Resposta.PRBL_2.bit0;
                    jfl100resp_painel.GPRS = JFL_100_Resposta.PRBL_2.bit1;
                    jfl100resp_painel.Linha_telefonica = JFL_100_Resposta.PRBL_2.bit2;
                    jfl100resp_painel.Curto = JFL_100_Resposta.PRBL_2.bit3;
                    jfl100resp_painel.Teclado = JFL_100_Resposta.PRBL_2.bit4;
                    jfl100resp_painel.Sirene = JFL_100_Resposta.PRBL_2.bit5;
                    jfl100resp_painel.Bateria = JFL_100_Resposta.PRBL_2.bit6;
                    jfl100resp_painel.AC = JFL_100_Resposta.PRBL_2.bit7;
                    jfl100resp_painel.Bateria_invertida_curto = JFL_100_Resposta.PRBL_3.bit0;
                    jfl100resp_painel.IP_destino_1 = JFL_100_Resposta.PRBL_3.bit2;
                    jfl100resp_painel.IP_destino_2 = JFL_100_Resposta.PRBL_3.bit1;
                    jfl100resp_painel.Servidor_DNS = JFL_100_Resposta.PRBL_3.bit3;
                    jfl100resp_painel.Rede_AC_Teclado = JFL_100_Resposta.PRBL_3.bit4;
                    jfl100resp_painel.Supervisao_sirene = JFL_100_Resposta.PRBL_3.bit5;
                    jfl100resp_painel.Senha_rede_sem_fio = JFL_100_Resposta.PRBL_3.bit6;
                    jfl100resp_painel.Autenticacao_rede_sem_fio = JFL_100_Resposta.PRBL_3.bit7;
                    jfl100resp_painel.SSID_nao_encontrado = JFL_100_Resposta.PRBL_4.bit0;
                    jfl100resp_painel.conflito_ip = JFL_100_Resposta.PRBL_4.bit1;
                    jfl100resp_painel.Barramento = JFL_100_Resposta.PRBL_4.bit2;
                    jfl100resp_painel.DDNS = JFL_100_Resposta.PRBL_4.bit3;
                    jfl100resp_painel.Notificacao = JFL_100_Resposta.PRBL_4.bit4;
                    jfl100resp_painel.Modulo_ethernet = JFL_100_Resposta.PRBL_4.bit5;
                    jfl100resp_painel.Nivel_sinal_celular = JFL_100_Resposta.PRBL_4.bit6;
                    jfl100resp_painel.CHIP_celular = JFL_100_Resposta.PRBL_4.bit7;
                    jfl100resp_painel.Supervisao_PGM = JFL_100_Resposta.PRBL_5.bit7;
                    jfl100resp_painel.Bateria_painel_nivel = Convert.ToDecimal(JFL_100_Resposta.BAT);
                    jfl100resp_painel.Eletrificador_permissao_ativar = JFL_100_Resposta.P_ELET.bit3;
                    jfl100resp_painel.Eletrificador_permissao_desativar = JFL_100_Resposta.P_ELET.bit0;
                    jfl100resp_painel.Eletrificador_status = Convert.ToInt32(JFL_100_Resposta.ELETRIFICADOR);
                    jfl100resp_painel.PGM_status_PGM1 = JFL_100_Resposta.PGM.bit0;
                    jfl100resp_painel.PGM_status_PGM2 = JFL_100_Resposta.PGM.bit1;
                    jfl100resp_painel.PGM_status_PGM3 = JFL_100_Resposta.PGM.bit2;
                    jfl100resp_painel.PGM_status_PGM4 = JFL_100_Resposta.PGM.bit3;
                    jfl100resp_painel.PGM_status_PGM5 = JFL_100_Resposta.PGM.bit4;
                    jfl100resp_painel.PGM_status_PGM6 = JFL_100_Resposta.PGM.bit5;
                    jfl100resp_painel.PGM_status_PGM7 = JFL_100_Resposta.PGM.bit6;
                    jfl100resp_painel.PGM_status_PGM8 = JFL_100_Resposta.PGM.bit7;
                    jfl100resp_painel.PGM_status_PGM9 = JFL_100_Resposta.PGM_2.bit0;
                    jfl100resp_painel.PGM_status_PGM10 = JFL_100_Resposta.PGM_2.bit1;
                    jfl100resp_painel.PGM_status_PGM11 = JFL_100_Resposta.PGM_2.bit2;
                    jfl100resp_painel.PGM_status_PGM12 = JFL_100_Resposta.PGM_2.bit3;
                    jfl100resp_painel.PGM_status_PGM13 = JFL_100_Resposta.PGM_2.bit4;
                    jfl100resp_painel.PGM_status_PGM14 = JFL_100_Resposta.PGM_2.bit5;
                    jfl100resp_painel.PGM_status_PGM15 = JFL_100_Resposta.PGM_2.bit6;
                    jfl100resp_painel.PGM_status_PGM16 = JFL_100_Resposta.PGM_2.bit7;
                    for (int i = 1; i <= 16; i++)
                    {
                        if (JFL_100_Resposta.PART_[i] > 0)
                        {
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update particoes set status_=" + converte_status_particao(JFL_100_Resposta.PART_[i]) + ", alarme=" + converte_status_particao_alarme(JFL_100_Resposta.PART_[i]) + ", ";
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " permissao_desarma=" + JFL_100_Resposta.P_PART_[i].bit0 + ", permissao_armar=" + JFL_100_Resposta.P_PART_[i].bit1 + ", permissao_armar_stay=" + JFL_100_Resposta.P_PART_[i].bit2 + ", permissao_armar_away=" + JFL_100_Resposta.P_PART_[i].bit3 + ", particao_pronta=" + JFL_100_Resposta.P_PART_[i].bit4 + " ";
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =" + i + ");";
                        }
                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS PARTICOES | PERMISSOES - ][ ATUALIZADO ]-");
                    // Zones 1 to 100 are updated from the two digits of each ZONAS_ entry, with
                    // the same digit rules as the 4D group.
                    int k = 1;
                    for (int i = 1; i <= 50; i++)
                    {
                        for (int i1 = 0; i1 <= 1; i1++)
                        {
                            int Z_Alarme = 0;
                            int Z_Stats = 1;
                            if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "1")
                            {
                                Z_Alarme = 2;
                            }
                            else if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "2")
                            {
                                Z_Alarme = 1;
                            }
                            else if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "8")
                            {
                                Z_Alarme = 0;
                            }
                            else if (Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) == "0")
                            {
                                Z_Stats = 0;
                            }
                            jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set status_alarme=" + Z_Alarme + ", status_zona=" + Convert.ToString(JFL_100_Resposta.ZONAS_[i]).Substring(i1, 1) + ", ativa=" + Z_Stats + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + k + ");";
                            k = 1 + k;
                        }
                    }
                    // Annul permissions for zones 1 to 104 follow the same bit order, bit0 first
                    // within each of the 13 bytes.
                    int y = 1;
                    for (int i = 1; i <= 13; i++)
                    {
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit0 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit1 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit2 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit3 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit4 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit5 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit6 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                        jfl100resp_painel.SQL_Complementar = jfl100resp_painel.SQL_Complementar + " Update zonas set permissao_anula=" + JFL_100_Resposta.P_ANLR[i].bit7 + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + y + ");"; y = 1 + y;
                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS ZONA ][ ATAUALIZADO ]-");
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, jfl100resp_painel)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL ATUALIZADO]-");
                }
                // As with command 50, both follow-up tasks run for the 4B and the full-status path
                // alike.
                new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
            }
            else if (JFL_100_header.comando_ == "37")
            {
                Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
                DRALELIN_100_Bus.resposta_comando_senha jfl100Resposta = jfl100.trata_resposta_comando_senha(t);
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ REPOSTA DO PAINEL RECEBIDA ]-");
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + jfl100Resposta.Funcao + " ] - [ " + jfl100Resposta.Reposta + " ]-");
                // The answer is forwarded as one semicolon-separated string
                // "CONTA;<conta>;<Funcao>;<Reposta>". The account comes from the socket record,
                // not from the packet.
                new Task(() => resposta_comando("CONTA;" + D_socket.conta_ + ";" + jfl100Resposta.Funcao + ";" + jfl100Resposta.Reposta)).Start();
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
            }
            else
            {
                // An unrecognised 0x7B command is only reported. The console colour switches to
                // magenta for two lines, one of them a hex dump of the whole buffer, and is then
                // reset; no reply or bookkeeping follows.
                Console.ForegroundColor = ConsoleColor.Magenta;
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + JFL_100_header.comando_ + " ]- PAINEL ENVIOU UM COMANDO DESCONHECIDO! -");
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -HEX-[ " + Bytes_To_String(t) + " ]-- ");
                Console.ResetColor();
            }
        }
        else if (hex_pacot_0 == "21") // ACTIVE
        {
            try
            {
                DRALELIN_Ultra jfl_ultra = new DRALELIN_Ultra();
                DRALELIN_Ultra.conexao_1_6_1_4 jfl_via_eth = jfl_ultra.conexao_(t);
                // The device key is the MAC when Status.Eth_gprs is 0 and the IMEI for any other
                // value. The same key drives the registration check, the connection test, the
                // pending check and the log lines.
                string MAC_ID = "F";
                if (jfl_via_eth.Status.Eth_gprs == 0)
                {
                    MAC_ID = jfl_via_eth.MAC;
                }
                else
                {
                    MAC_ID = jfl_via_eth.IMEI;
                }
                if (Funcoes_.testa_emai_mac(MAC_ID) == true)
                {
                    // The three status fields are remapped for atualiza_conexao_jfl: Eth_gprs 0
                    // becomes 1 and 1 becomes 0, ip_via 0 becomes 1 and 1 becomes 2, SimCard 0
                    // becomes 1 and 1 becomes 2. Any other value leaves 0. For example, Eth_gprs
                    // 1, ip_via 1 and SimCard 1 pass 0, 2 and 2.
                    int EHERNET = 0;
                    int via_ip = 0;
                    int EHERNET_CHIP = 0;
                    if (jfl_via_eth.Status.Eth_gprs == 0)
                    {
                        EHERNET = 1;
                    }
                    if (jfl_via_eth.Status.Eth_gprs == 1)
                    {
                        EHERNET = 0;
                    }
                    if (jfl_via_eth.Status.ip_via == 0)
                    {
                        via_ip = 1;
                    }
                    if (jfl_via_eth.Status.ip_via == 1)
                    {
                        via_ip = 2;
                    }
                    if (jfl_via_eth.Status.SimCard == 0)
                    {
                        EHERNET_CHIP = 1;
                    }
                    if (jfl_via_eth.Status.SimCard == 1)
                    {
                        EHERNET_CHIP = 2;
                    }
                    // As in command 21, the internal R250 event is raised only when testa_conexao
                    // is false for the key. Here it runs synchronously, with account CONTA_A.
                    if (Funcoes_.testa_conexao(MAC_ID) == false)
                    {
                        Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, jfl_via_eth.CONTA_A, "R250", "00", "000", "0", "JFL - Interno", "0");
                    }
                    if (Funcoes_JFL_.atualiza_conexao_jfl(jfl_via_eth.CONTA_A, IDTerminal, ip, porta, true, jfl_via_eth.Modelo, jfl_via_eth.VERSAO, jfl_via_eth.Operadora, EHERNET, via_ip, EHERNET_CHIP) == true)
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ MAC: " + MAC_ID + " ]- OK ");
                        // The ACTIVE reply is a single byte: 0x2B when the connection update
                        // succeeds and 0x2D when it fails. Unlike the framed registration
                        // branches, a failed update is still answered.
                        byte[] conexao_3_4_1_via_eth_1 = new byte[] { 0x2B }; //2B
                        TCP_Server.EnviarDatos(IDTerminal, conexao_3_4_1_via_eth_1);
                    }
                    else
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - Não foi possivel conectar");
                        byte[] conexao_3_4_1_via_eth_1 = new byte[] { 0x2D }; //2D
                        TCP_Server.EnviarDatos(IDTerminal, conexao_3_4_1_via_eth_1);
                    }
                    // ajusta_modelo_jfl runs after the reply has been sent and whatever the
                    // connection result was. Its outcome is only logged.
                    if (Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, jfl_via_eth.Modelo, jfl_via_eth.VERSAO, jfl_via_eth.Operadora) == true)
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + jfl_via_eth.Modelo + " ] - Modelo Ajustado ! -");
                    }
                    else
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - Erro ao Ajustar! -");
                    }
                }
                else if (Funcoes_.modulo_ja_pendente(MAC_ID))
                {
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - TESTE PENDENTE - " + Funcoes_.modulo_ja_pendente(MAC_ID));
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ MAC: " + MAC_ID + " ] [ Conta:" + jfl_via_eth.CONTA_A + " ]- Pendente ");
                }
                else
                {
                    Funcoes_.add_modulo_novo_pendente(ip, jfl_via_eth.IMEI, jfl_via_eth.MAC, "-", jfl_via_eth.CONTA_A, "2", jfl_via_eth.Modelo, jfl_via_eth.VERSAO);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ MAC: " + MAC_ID + " ] [ Conta:" + jfl_via_eth.CONTA_A + "]- Bloqueado/Negado ETH");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ ACTIVE ]- ERRO: " + ex.Message);
            }
        }
        else if (hex_pacot_0 == "24")// COMANDO:  24 { Evento LiveAlarm , Evento Arme/Desarme ,Evento de emergência }
        {
            DRALELIN_Ultra jfl_ultra = new DRALELIN_Ultra();
            DRALELIN_Ultra.Evento jfl_via_eth_evento = jfl_ultra.evento_(t);
            // The socket record's modelo_ and versao_ decide below whether and how partition
            // status is stored for this event.
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            String Decod_ = "JFL - " + D_socket.via_comunicacao + " " + D_socket.ip_comunicacao;
            if (D_socket.via_comunicacao == "GPRS")
            {
                Decod_ = Decod_ + " " + D_socket.Sim_card_comunicao;
            }
            new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, /*conta*/jfl_via_eth_evento.conta, /*Evento*/jfl_via_eth_evento.evento, /*Particao*/jfl_via_eth_evento.particao, /*ZU*/jfl_via_eth_evento.us_zn, "0", Decod_, jfl_via_eth_evento.Contador_)).Start();
            if (gera_log == true)
            {
                // The byte at offset 15 is shown through hex_binario of its hex text, for the log
                // and console only. The status fields used below come from the parsed event.
                text_log("[C:" + jfl_via_eth_evento.conta + " P:" + jfl_via_eth_evento.particao + " E:" + jfl_via_eth_evento.evento + " U:" + jfl_via_eth_evento.us_zn + " S:" + hex_binario(Microsoft.VisualBasic.Conversion.Hex(t[15])) + "]");
            }
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[C:" + jfl_via_eth_evento.conta + " P:" + jfl_via_eth_evento.particao + " E:" + jfl_via_eth_evento.evento + " U:" + jfl_via_eth_evento.us_zn + " S:" + hex_binario(Microsoft.VisualBasic.Conversion.Hex(t[15])) + "]- ");
            //Atualizar versões status
            if (D_socket.modelo_ == "00" | D_socket.modelo_ == "04" | D_socket.modelo_ == "05" | D_socket.modelo_ == "06" | D_socket.modelo_ == "07" | D_socket.modelo_ == "1E" | D_socket.modelo_ == "2B")
            {
                if (Convert.ToInt32(D_socket.versao_) >= 30)
                {
                    Parametros_painel p_evento = new Parametros_painel();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL RECEBIDO ]-");
                    p_evento.falha = jfl_via_eth_evento.status_1_6.problema;
                    // Partition statuses here are written as parsed, without
                    // converte_status_particao. Each of the four statements ends with its own ';'.
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + jfl_via_eth_evento.status_1_6.particao_A_status + ", alarme=" + jfl_via_eth_evento.status_1_6.sirene_tocando + " ";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =1);";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + jfl_via_eth_evento.status_1_6.particao_B_status + ", alarme=" + jfl_via_eth_evento.status_1_6.sirene_tocando + " ";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =2);";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + jfl_via_eth_evento.status_1_6.particao_C_status + ", alarme=" + jfl_via_eth_evento.status_1_6.sirene_tocando + " ";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =3);";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + jfl_via_eth_evento.status_1_6.particao_D_status + ", alarme=" + jfl_via_eth_evento.status_1_6.sirene_tocando + " ";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =4);";
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_evento)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL ATUALIZADO]-");
                }
                else if (Convert.ToInt32(D_socket.versao_) < 30) //Captura os status das partições
                {
                    Parametros_painel p_evento = new Parametros_painel();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL RECEBIDO ]-");
                    p_evento.falha = jfl_via_eth_evento.status_1_4.problemas;
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + jfl_via_eth_evento.status_1_4.particao_A_status + ", alarme=" + jfl_via_eth_evento.status_1_4.sirene_principal + " ";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =1);";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + jfl_via_eth_evento.status_1_4.particao_B_status + ", alarme=" + jfl_via_eth_evento.status_1_4.sirene_b_tocando + " ";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =2);";
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_evento)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL ATUALIZADO]-");
                }
            }
            // The acknowledgement reuses the unframed keep-alive format: the first byte 64 equals
            // 0x40, and the second comes from byte_keep_live(keep_jfl_(IDTerminal)).
            byte[] KeeplifeNo = new byte[] { 64, jfl_ultra.byte_keep_live(Funcoes_JFL_.keep_jfl_(IDTerminal)) }; //Resposta Keeplife
            TCP_Server.EnviarDatos(IDTerminal, KeeplifeNo);
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + Funcoes_JFL_.keep_jfl_(IDTerminal) + " ]-[ " + Bytes_To_String(KeeplifeNo) + " ]-[ACK]-");
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
        }
        else if (hex_pacot_0 == "49")// RELOGIO IDENTIFICADO PAINEL v3 v4 
        {
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - Solicitado Relogio! ");
            byte PACOTE_0 = 0xB3;
            byte PACOTE_1 = 0xCA;
            byte PACOTE_2 = 0xDB;
            // DateTime.Now is read separately for each field and uses the server's local time
            // zone.
            byte PACOTE_3 = Dec_Byte_time(Convert.ToInt32(DateTime.Now.Second)); //Segundos
            byte PACOTE_4 = Dec_Byte_time(Convert.ToInt32(DateTime.Now.Minute)); // Minuto
            byte PACOTE_5 = Dec_Byte_time(Convert.ToInt32(DateTime.Now.Hour)); // Hora
            byte PACOTE_6 = Dec_Byte_time(Convert.ToInt32(DateTime.Now.Day)); // Dia
            byte PACOTE_7 = Dec_Byte_time(Convert.ToInt32(DateTime.Now.Month)); //Mes
            // The year digits are characters 2 and 3 of the four-digit year string. A year ending
            // in 07 gives "07", which Convert.ToInt32 turns into 7 before Dec_Byte_time.
            byte PACOTE_8 = Dec_Byte_time(Convert.ToInt32(DateTime.Now.Year.ToString().Substring(2, 2))); //Ano
            // Only the nine bytes before it enter the checksum; the trailing ^00 changes nothing.
            byte PACOTE_9 = Convert.ToByte(PACOTE_0 ^ PACOTE_1 ^ PACOTE_2 ^ PACOTE_3 ^ PACOTE_4 ^ PACOTE_5 ^ PACOTE_6 ^ PACOTE_7 ^ PACOTE_8 ^ 00);
            byte[] RELOGIO = new byte[] { PACOTE_0, PACOTE_1, PACOTE_2, PACOTE_3, PACOTE_4, PACOTE_5, PACOTE_6, PACOTE_7, PACOTE_8, PACOTE_9 };
            TCP_Server.EnviarDatos(IDTerminal, RELOGIO);
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + Bytes_To_String(RELOGIO) + " ]-[ RELOGIO ENVIADO M300 ]-");
        }
        else if (hex_pacot_0 == "40") //Keep-Life
        {
            DRALELIN_Ultra jfl_ultra = new DRALELIN_Ultra();
            byte JFL_100_header_posicao_0 = 0x40;
            byte JFL_100_header_posicao_1 = jfl_ultra.byte_keep_live(Funcoes_JFL_.keep_jfl_(IDTerminal));
            byte[] JFL_100_header_posicao_0_byte = new byte[] { JFL_100_header_posicao_0, JFL_100_header_posicao_1 };
            TCP_Server.EnviarDatos(IDTerminal, JFL_100_header_posicao_0_byte);
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + Funcoes_JFL_.keep_jfl_(IDTerminal) + " ]-[ " + Bytes_To_String(JFL_100_header_posicao_0_byte) + " ] - KEEP LIVE - OK ");
        }
        //Estatus Módulo
        else if (hex_pacot_0 == "2A")
        {
            DRALELIN_M300 m300 = new DRALELIN_M300();
            String IMEI = m300.IMEI_M300(t);
            if (Funcoes_.testa_emai_mac(IMEI) == true)
            {
                TCP_Server.EnviarDatos(IDTerminal, new byte[] { 43 });
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ M300 ]- EMEI: " + IMEI + " - OK ");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ M300 ]- EMEI: " + IMEI + " - Bloqueado/Negado ");
                new Task(() => Funcoes_.add_modulo_novo_pendente(ip, IMEI, "-", "-", "AAAA", "2", "F0", "--")).Start();
                TCP_Server.EnviarDatos(IDTerminal, new byte[] { 45 });
            }
        }
        else if (hex_pacot_0 == "41")// M300 Status 
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            DRALELIN_M300 m300 = new DRALELIN_M300();
            DRALELIN_M300.M300_status_ JFL_M300_Status = m300.Status_M300(t);
            new Task(() => Funcoes_JFL_.ajusta_versao_jfl(IDTerminal, JFL_M300_Status.VERSAO)).Start();
            Parametros_painel p_modulo = new Parametros_painel();
            p_modulo.Painel_Versao = JFL_M300_Status.VERSAO;
            p_modulo.PGM_status_PGM1 = JFL_M300_Status.PGM1;
            p_modulo.PGM_status_PGM2 = JFL_M300_Status.PGM2;
            p_modulo.Nivel_sinal_GSM = Convert.ToDecimal(JFL_M300_Status.Sinal);
            p_modulo.Conexao_SIM_CARD = JFL_M300_Status.CHIP;
            new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_modulo)).Start();
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO M300 ATUALIZADO]-");
            new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
        }
        else if (hex_pacot_0 == "61")// NÃO RECONHECIDO
        {
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ NÃO RECONHECIDO ]- ");
        }
        else if (hex_pacot_0 == "23") // Modo v5/v6
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            DRALELIN_M300 m300 = new DRALELIN_M300();
            String conta = m300.Conta_M300(t);
            if (Funcoes_.testa_conexao(Convert.ToString(D_socket.EMEI_MAC)) == false)
            {
                new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, converte_(conta), "R250", "00", "000", "0", "JFL - Interno", "0")).Start();
            }
            // atualiza_conexao_jfl gets empty model, version and operator strings and zero flags.
            // On success, the one-byte reply 64 is sent and the keep-alive time refreshed; on
            // failure nothing is sent.
            if (Funcoes_JFL_.atualiza_conexao_jfl(conta, IDTerminal, ip, porta, true, "", "", "", 0, 0, 0) == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - " + conta + " - Conectada!  --");
                TCP_Server.EnviarDatos(IDTerminal, new byte[] { 64 });
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " - " + conta + " - Não conectou!  --");
            }
        }
        else if (hex_pacot_0 == "F0") // Modelo v3 v4 
        {
            String Modelo_P = Microsoft.VisualBasic.Conversion.Hex(t[0]);
            if (Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, Modelo_P, "0", "0") == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---[ " + Modelo_P + " ] - Modelo Ajustado ! ---");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---Erro ao Ajustar! ---");
            }
            TCP_Server.EnviarDatos(IDTerminal, new byte[] { 0x41 });
        }
        else if (hex_pacot_0 == "CD") // Modelo v5 v6 
        {
            // Model CD follows the same steps as F0, including the 0x41 reply.
            String Modelo_P = Microsoft.VisualBasic.Conversion.Hex(t[0]);
            if (Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, Modelo_P, "0", "0") == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---[ " + Modelo_P + " ] - Modelo Ajustado ! ---");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---Erro ao Ajustar! ---");
            }
            TCP_Server.EnviarDatos(IDTerminal, new byte[] { 0x41 });
        }
        else if (hex_pacot_0 == "AB") // Modelo v8 
        {
            // Model AB follows the same steps as F0, including the 0x41 reply.
            String Modelo_P = Microsoft.VisualBasic.Conversion.Hex(t[0]);
            if (Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, Modelo_P, "0", "0") == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---[ " + Modelo_P + " ] - Modelo Ajustado ! ---");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---Erro ao Ajustar! ---");
            }
            TCP_Server.EnviarDatos(IDTerminal, new byte[] { 0x41 });
        }
        else if (hex_pacot_0 == "3F") // Modelo v2
        {
            // Model 3F is stored the same way but gets no reply; only the keep-alive time is
            // refreshed. dados[0] is the same byte as t[0].
            String Modelo_P = Microsoft.VisualBasic.Conversion.Hex(dados[0]);
            if (Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, Modelo_P, "0", "0") == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---[ " + Modelo_P + " ] - Modelo Ajustado ! ---");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---Erro ao Ajustar! ---");
            }
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
        }
        else if (hex_pacot_0 == "93") // ESTATUS v5 v6
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            DRALELIN_M300.Status_M300_ETH_ jfl_resposta = new DRALELIN_M300().Status_M300_ETH(t);
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---[ RESPOSTA RECEBIDA! ]---");
            int JFL_via = 0;
            int JFL_sim = 0;
            if (jfl_resposta.Detalhes.SIM_Card == 0)
            {
                JFL_sim = 1;
            }
            if (jfl_resposta.Detalhes.SIM_Card == 1)
            {
                JFL_sim = 2;
            }
            Parametros_painel p_evento = new Parametros_painel();
            p_evento.Nivel_sinal_GSM = Convert.ToDecimal(jfl_resposta.Nivel_Sinal);
            p_evento.Conexao_VIA_IP = JFL_via;
            p_evento.Conexao_SIM_CARD = JFL_sim;
            new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_evento)).Start();
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO MODULO ATUALIZADO]-");
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
        }
        // ESTATÍSTICAS 8/v2 v3 v4
        else if (hex_pacot_0 == "36")
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            if (Convert.ToInt32(D_socket.versao_) < 30)
            {
                if (D_socket.modelo_ == "08")
                {
                    DRALELIN_M300.Resp_M300_ETH JFL_M300_Resp = new DRALELIN_M300().Trata_Resp_M300(t);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---[ " + JFL_M300_Resp.DATA_TIME + " ]---");
                    // Only ST values 3 and 4 change anything: 3 reports PGM1 on and 4 reports PGM1
                    // off, through status_pgm(conta, 1, state). Other values are only logged,
                    // together with DATA_TIME.
                    if (JFL_M300_Resp.ST == 3) //M300 + AGUARDA RESPOSTA  PGM1 ON
                    {
                        new Task(() => Funcoes_Eventos_.status_pgm(D_socket.conta_, 1, 1)).Start();
                    }
                    if (JFL_M300_Resp.ST == 4) //M300 + AGUARDA RESPOSTA  PGM1 OFF
                    {
                        new Task(() => Funcoes_Eventos_.status_pgm(D_socket.conta_, 1, 0)).Start();
                    }
                }
                else //Pegads estatus por EHERNET
                {
                    // In the v2 layout, problem flags come from PB and OT, PGMs 1 to 4 from ST,
                    // and partitions 1 and 2 are written as parsed, with alarme fixed at 0.
                    DRALELIN_Ultra.Resp_Active_v2 jfl_resposta = new DRALELIN_Ultra().Trata_Resp_Active_v2(t);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL RECEBIDO ]-");
                    Parametros_painel p_evento = new Parametros_painel();
                    p_evento.Bateria = jfl_resposta.PB.BAT;
                    p_evento.AC = jfl_resposta.PB.AC;
                    p_evento.Ethernet = jfl_resposta.PB.Ethernet;
                    p_evento.GPRS = jfl_resposta.PB.GPRS;
                    p_evento.Sirene = jfl_resposta.PB.Sirene;
                    p_evento.Teclado = jfl_resposta.PB.Teclado;
                    p_evento.supervisao_sensor = jfl_resposta.PB.Sensores;
                    p_evento.Bateria_painel_nivel = Convert.ToDecimal(jfl_resposta.BAT_Nivel);
                    p_evento.data_hora_painel = jfl_resposta.DATA_TIME.ToString();
                    // saida_auxiliar is set to 1 only when AUX_Ativo is 0. Otherwise it keeps
                    // whatever value a new Parametros_painel holds.
                    if (jfl_resposta.OT.AUX_Ativo == 0)
                    {
                        p_evento.saida_auxiliar = 1;
                    }
                    p_evento.SMS = jfl_resposta.OT.SMS_Normal;
                    p_evento.modulo_celular = jfl_resposta.OT.Mod_celular_problema;
                    p_evento.PGM_status_PGM1 = jfl_resposta.ST.PGM1;
                    p_evento.PGM_status_PGM2 = jfl_resposta.ST.PGM2;
                    p_evento.PGM_status_PGM3 = jfl_resposta.ST.PGM3;
                    p_evento.PGM_status_PGM4 = jfl_resposta.ST.PGM4;
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + jfl_resposta.ST.Particao_A + ", alarme=0 ";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =1); ";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + jfl_resposta.ST.Particao_B + ", alarme=0 ";
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =2); ";
                    // Zones 1 to 24 are built by ConverterStatusZona from three eight-zone groups:
                    // ZN1, BP1 and PM2 for zones 1 to 8, ZN2, BP2 and PM3 for 9 to 16, and ZN3,
                    // BP3 and PM4 for 17 to 24. Each call gets id_cliente, the zone number, its ZN
                    // and BP values and its annul flag, and the returned text is appended.
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 1, jfl_resposta.ZN1.zona1, jfl_resposta.BP1.zona1, jfl_resposta.PM2.Z1_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 2, jfl_resposta.ZN1.zona2, jfl_resposta.BP1.zona2, jfl_resposta.PM2.Z2_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 3, jfl_resposta.ZN1.zona3, jfl_resposta.BP1.zona3, jfl_resposta.PM2.Z3_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 4, jfl_resposta.ZN1.zona4, jfl_resposta.BP1.zona4, jfl_resposta.PM2.Z4_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 5, jfl_resposta.ZN1.zona5, jfl_resposta.BP1.zona5, jfl_resposta.PM2.Z5_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 6, jfl_resposta.ZN1.zona6, jfl_resposta.BP1.zona6, jfl_resposta.PM2.Z6_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 7, jfl_resposta.ZN1.zona7, jfl_resposta.BP1.zona7, jfl_resposta.PM2.Z7_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 8, jfl_resposta.ZN1.zona8, jfl_resposta.BP1.zona8, jfl_resposta.PM2.Z8_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 9, jfl_resposta.ZN2.zona9, jfl_resposta.BP2.zona9, jfl_resposta.PM3.Z9_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 10, jfl_resposta.ZN2.zona10, jfl_resposta.BP2.zona10, jfl_resposta.PM3.Z10_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 11, jfl_resposta.ZN2.zona11, jfl_resposta.BP2.zona11, jfl_resposta.PM3.Z11_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 12, jfl_resposta.ZN2.zona12, jfl_resposta.BP2.zona12, jfl_resposta.PM3.Z12_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 13, jfl_resposta.ZN2.zona13, jfl_resposta.BP2.zona13, jfl_resposta.PM3.Z13_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 14, jfl_resposta.ZN2.zona14, jfl_resposta.BP2.zona14, jfl_resposta.PM3.Z14_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 15, jfl_resposta.ZN2.zona15, jfl_resposta.BP2.zona15, jfl_resposta.PM3.Z15_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 16, jfl_resposta.ZN2.zona16, jfl_resposta.BP2.zona16, jfl_resposta.PM3.Z16_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 17, jfl_resposta.ZN3.zona17, jfl_resposta.BP3.zona17, jfl_resposta.PM4.Z17_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 18, jfl_resposta.ZN3.zona18, jfl_resposta.BP3.zona18, jfl_resposta.PM4.Z18_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 19, jfl_resposta.ZN3.zona19, jfl_resposta.BP3.zona19, jfl_resposta.PM4.Z19_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 20, jfl_resposta.ZN3.zona20, jfl_resposta.BP3.zona20, jfl_resposta.PM4.Z20_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 21, jfl_resposta.ZN3.zona21, jfl_resposta.BP3.zona21, jfl_resposta.PM4.Z21_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 22, jfl_resposta.ZN3.zona22, jfl_resposta.BP3.zona22, jfl_resposta.PM4.Z22_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 23, jfl_resposta.ZN3.zona23, jfl_resposta.BP3.zona23, jfl_resposta.PM4.Z23_anulavel);
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + ConverterStatusZona(D_socket.id_cliente, 24, jfl_resposta.ZN3.zona24, jfl_resposta.BP3.zona24, jfl_resposta.PM4.Z24_anulavel);
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_evento)).Start();
                    Console.WriteLine(Console.Title + "> " + IDTerminal + " -[ STATUS DO PAINEL ATUALIZADO]-");
                } //Fecha v2
            }
            else if (Convert.ToInt32(D_socket.versao_) >= 30)
            {
                // The v3/v4 layout maps four problem groups to named flags, plus four PGMs, the
                // battery level and the panel clock; sim_card_invalido goes into Conexao_SIM_CARD.
                // Partitions 1 to 4 always get a statement, converted with
                // converte_status_particao, even when their status is 0, whereas the framed 0x7B
                // branches skip zero.
                DRALELIN_Ultra.Resp_Active_v3_v4 jfl_resposta = new DRALELIN_Ultra().Trata_Resp_Active_v3_v4(t);
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL RECEBIDO ]-");
                Parametros_painel p_evento = new Parametros_painel();
                p_evento.cabo_rede = jfl_resposta.problema1.cabo_ethernet;
                p_evento.bateria_rf = jfl_resposta.problema1.bateria_rf;
                p_evento.DHCP = jfl_resposta.problema1.DHCP;
                p_evento.modulo_celular = jfl_resposta.problema1.modulo_gsm;
                p_evento.SMS = jfl_resposta.problema1.sms;
                p_evento.saida_auxiliar = jfl_resposta.problema1.sobrecarga_aux;
                p_evento.supervisao_sensor = jfl_resposta.problema1.supervisao_rf;
                p_evento.tamper = jfl_resposta.problema1.tamper;
                p_evento.AC = jfl_resposta.problema2.AC;
                p_evento.Bateria = jfl_resposta.problema2.bateria;
                p_evento.Curto = jfl_resposta.problema2.curto_zona;
                p_evento.Ethernet = jfl_resposta.problema2.ethernet;
                p_evento.GPRS = jfl_resposta.problema2.GPRS;
                p_evento.Linha_telefonica = jfl_resposta.problema2.linha_telefonica;
                p_evento.Sirene = jfl_resposta.problema2.sirene;
                p_evento.Teclado = jfl_resposta.problema2.teclado;
                p_evento.Bateria_invertida_curto = jfl_resposta.problema3.bateria_invertida_curto;
                p_evento.Autenticacao_rede_sem_fio = jfl_resposta.problema3.falha_na_autenticacao_wifi;
                p_evento.Rede_AC_Teclado = jfl_resposta.problema3.falta_ac_teclado;
                p_evento.Servidor_DNS = jfl_resposta.problema3.problema_dns;
                p_evento.IP_destino_1 = jfl_resposta.problema3.problema_ip_1;
                p_evento.IP_destino_2 = jfl_resposta.problema3.problema_ip_2;
                p_evento.Senha_rede_sem_fio = jfl_resposta.problema3.senha_wifi_invalida;
                p_evento.conflito_ip = jfl_resposta.problema4.conflito_ip;
                p_evento.Nivel_sinal_celular = jfl_resposta.problema4.nivel_sinal_gsm;
                p_evento.DDNS = jfl_resposta.problema4.problema_ddns;
                p_evento.Modulo_ethernet = jfl_resposta.problema4.problema_modulo_ethernet;
                p_evento.SSID_nao_encontrado = jfl_resposta.problema4.problema_SSID_nao_encontrado_wifi;
                p_evento.Conexao_SIM_CARD = jfl_resposta.problema4.sim_card_invalido;
                p_evento.PGM_status_PGM1 = jfl_resposta.PGMs.PGM1_Acionada;
                p_evento.PGM_status_PGM2 = jfl_resposta.PGMs.PGM2_Acionada;
                p_evento.PGM_status_PGM3 = jfl_resposta.PGMs.PGM3_Acionada;
                p_evento.PGM_status_PGM4 = jfl_resposta.PGMs.PGM4_Acionada;
                p_evento.Bateria_painel_nivel = Convert.ToDecimal(jfl_resposta.Bateria_nivel);
                p_evento.data_hora_painel = jfl_resposta.DATA_HORA.ToString();
                p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(jfl_resposta.Status_A)) + ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(jfl_resposta.Status_A)) + " ";
                p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =1); ";
                p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(jfl_resposta.Status_B)) + ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(jfl_resposta.Status_B)) + " ";
                p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =2); ";
                p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(jfl_resposta.status_C)) + ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(jfl_resposta.status_C)) + " ";
                p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =3); ";
                p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(jfl_resposta.status_D)) + ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(jfl_resposta.status_D)) + " ";
                p_evento.SQL_Complementar = p_evento.SQL_Complementar + "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =4); ";
                // Zones 1 to 32 are decoded from Zonas[i] as an integer. Code 0 turns the zone off
                // (ativa 0). Codes 1 to 8 set status_zona to the code, with alarme 2 for 1, 1 for
                // 2 and 0 otherwise. Codes 81 to 88 mean the same as 1 to 8 with permissao_anula
                // 1, so 82 gives alarme 1, status 2, anula 1, ativa 1. Any other code leaves
                // alarme, status and anula at 0, with ativa 1.
                for (int i = 1; i <= 32; i++)
                {
                    int Z_Alarme = 0;
                    int Z_Stats = 0;
                    int Z_Anula = 0;
                    int Z_atv = 1;
                    if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 0) //Desativada
                    {
                        Z_Alarme = 0;
                        Z_Stats = 0;
                        Z_Anula = 0;
                        Z_atv = 0;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 1) //Alarme Aberta/AC 
                    {
                        Z_Alarme = 2;
                        Z_Stats = 1;
                        Z_Anula = 0;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 2) //Alarme fechada/AA 
                    {
                        Z_Alarme = 1;
                        Z_Stats = 2;
                        Z_Anula = 0;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 3) //Alarme 01
                    {
                        Z_Stats = 3;
                        Z_Anula = 0;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 4) //Alarme 02
                    {
                        Z_Stats = 4;
                        Z_Anula = 0;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 5) //Alarme 03
                    {
                        Z_Stats = 5;
                        Z_Anula = 0;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 6) //Alarme 04
                    {
                        Z_Stats = 6;
                        Z_Anula = 0;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 7) //Alarme 05
                    {
                        Z_Stats = 7;
                        Z_Anula = 0;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 8) //Desativada
                    {
                        Z_Alarme = 0;
                        Z_Stats = 8;
                        Z_Anula = 0;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 81) //Alarme Aberta / AC + ANULAR
                    {
                        Z_Alarme = 2;
                        Z_Stats = 1;
                        Z_Anula = 1;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 82) //Alarme fechada / AA + ANULAR
                    {
                        Z_Alarme = 1;
                        Z_Stats = 2;
                        Z_Anula = 1;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 83) //Alarme 01 + ANULAR
                    {
                        Z_Stats = 3;
                        Z_Anula = 1;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 84) //Alarme 02 + ANULAR
                    {
                        Z_Stats = 4;
                        Z_Anula = 1;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 85) //Alarme 03 + ANULAR
                    {
                        Z_Stats = 5;
                        Z_Anula = 1;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 86) //Alarme 04 + ANULAR
                    {
                        Z_Stats = 6;
                        Z_Anula = 1;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 87) //Alarme 05 + ANULAR
                    {
                        Z_Stats = 7;
                        Z_Anula = 1;
                    }
                    else if (Convert.ToInt32(jfl_resposta.Zonas[i]) == 88) //Desativada + ANULAR
                    {
                        Z_Alarme = 0;
                        Z_Stats = 8;
                        Z_Anula = 1;
                    }
                    p_evento.SQL_Complementar = p_evento.SQL_Complementar + " Update zonas set status_alarme=" + Z_Alarme + ", status_zona=" + Z_Stats + ", permissao_anula=" + Z_Anula + ", ativa=" + Z_atv + " where (id_cliente=" + D_socket.id_cliente + ")  and (zona=" + i + ");";
                }
                // The electrifier status is assigned after the SQL is built but before the task
                // starts, so MonitorarPainel sees it.
                p_evento.Eletrificador_status = Convert.ToInt32(jfl_resposta.Eletrificador);
                new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, p_evento)).Start();
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ STATUS DO PAINEL ATUALIZADO]-");
            }
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + "-[V.: " + D_socket.versao_ + " ]---RESPOSTA RECEBIDA! ---");
            new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
        }
        // CONFIGURAÇÕES POR SENHA
        else if (hex_pacot_0 == "37") //Resposta M300
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            if (Convert.ToInt32(D_socket.versao_) < 30)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ REPOSTA DO PAINEL RECEBIDA MAS NÃO TRATADA ]-");
            }
            else if (Convert.ToInt32(D_socket.versao_) >= 30)
            {
                DRALELIN_Ultra jfl = new DRALELIN_Ultra();
                DRALELIN_Ultra.Resp_Active_v3_v4_senha jfl_resposta = jfl.Trata_Resp_Active_v3_v4_senha(t);
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ REPOSTA DO PAINEL RECEBIDA ]-");
                Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " -[ " + jfl_resposta.Comando + " ] - [ " + jfl_resposta.Resposta + " ]-");
                new Task(() => resposta_comando("CONTA;" + D_socket.conta_ + ";" + jfl_resposta.Comando + ";" + jfl_resposta.Resposta)).Start();
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
            }
            // Whatever the version, the closing log, recebe_resposta_comando and the keep-alive
            // refresh follow.
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + "-[V.: " + D_socket.versao_ + " ]---RESPOSTA RECEBIDA! ---");
            new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
        }
        else if (hex_pacot_0 == "CA")
        {
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + " ---RESPOSTA RECEBIDA! ---");
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
        }
        else if (hex_pacot_0 == "43") //Resposta v2
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            new Task(() => Funcoes_Eventos_.status_pgm(D_socket.conta_, 1, 1)).Start();
            new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
        }
        else if (hex_pacot_0 == "4F") //Resposta v2
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            new Task(() => Funcoes_Eventos_.status_pgm(D_socket.conta_, 1, 0)).Start();
            new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
        }
        else if (hex_pacot_0 == "83") //Resposta v2
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            new Task(() => Funcoes_Eventos_.status_pgm(D_socket.conta_, 2, 1)).Start();
            new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
        }
        else if (hex_pacot_0 == "8F") //Resposta v2
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            new Task(() => Funcoes_Eventos_.status_pgm(D_socket.conta_, 2, 0)).Start();
            new Task(() => recebe_resposta_comando(D_socket.conta_)).Start();
        }
        else if (hex_pacot_0 == "AA") //Error ao processo
        {
            Funcoes_comum._Dados_Socket_ D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
            Console.WriteLine(Console.Title + "> " + EndPointCliente.ToString() + "-[ " + D_socket.conta_ + " ]---ERRO AO PROCESSO COMANDO! ---");
        }
        // Every packet that gets here, whichever branch ran or if none matched, ends with a forced
        // full collection and a wait for pending finalizers, which blocks this thread until they
        // finish. Tasks started above are not awaited and may still be running.
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}
