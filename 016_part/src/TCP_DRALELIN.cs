/*
 * ProcessaPacote takes one packet from a terminal and picks a handler from the hex text of its
 * first byte. When that byte is 0x7B, it picks further by the command code that DRALELIN_100_Bus
 * reads from the header. Each handler parses the packet with one of DRALELIN_100_Bus,
 * JFL_M300_MAIS, DRALELIN_Ultra or DRALELIN_M300, and most look up the stored socket record for
 * the terminal through Funcoes_.Dados_Socket_cliente. Connection requests are answered only after
 * testa_emai_mac accepts the serial, IMEI or MAC. Status answers become a Parametros_painel whose
 * SQL_Complementar text carries per-partition and per-zone updates for MonitorarPainel. Replies go
 * back through TCP_Server.EnviarDatos on the same IDTerminal; lookups needed right away are waited
 * on through Task.Result, while most storage work is started as background tasks this method never
 * waits for.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Funcoes;
using static Funcoes.Funcoes_comum;
using Funcoes;
using Funcoes;
using Funcoes;
using Funcoes;
using Funcoes;

using System.Runtime;

internal static partial class TCP_DRALELIN
{

    /// <summary>
    /// Entry point for one received packet; nothing is returned. IDTerminal keys every reply and
    /// every socket lookup, and EndPointCliente supplies the address, the port and the console
    /// prefix. Results show up only as frames sent with TCP_Server.EnviarDatos and as tasks started
    /// here. Only the first-byte 0x21 branch catches exceptions, so a parser or conversion error
    /// anywhere else leaves this method and skips the GC calls at the end.
    /// </summary>
    private static void ProcessaPacote(Guid IDTerminal, EndPoint EndPointCliente, byte[] dados)
    {
        // _myIPEndePoint turns the generic EndPoint into one whose Address and Port give the text
        // forms ip and porta. atualiza_conexao_jfl and ajusta_modelo_jfl receive these strings,
        // while the numeric port feeds Contador_Byte in the framed replies. This runs before the
        // empty-packet test, so an empty packet still needs a convertible endpoint.
        var _IPEndPoint = _myIPEndePoint(EndPointCliente);
        string ip = _IPEndPoint.Address.ToString();
        string porta = _IPEndPoint.Port.ToString();

        // A null or empty packet is dropped before logging or dispatch, which is what makes
        // dados[0] below safe to read. This early return also skips the GC calls at the end.
        if (dados == null || dados.Length == 0) { return; }
        // With gera_log on, the raw packet is written to the text log as Bytes_To_String text
        // before any parsing. A packet that later throws, or matches no branch, still leaves this
        // trace.
        if (gera_log) { text_log(Bytes_To_String(dados)); }
        // Conversion.Hex gives uppercase hex with no leading zero, so 0x7B becomes "7B" but 0x0A
        // becomes "A". Every branch below compares against two-character text. A first byte below
        // 0x10 therefore matches none of them: the packet only reaches this console line and the
        // GC calls.
        string dados_hex = Microsoft.VisualBasic.Conversion.Hex(dados[0]);
        Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + dados_hex + " ]- RECIVE");

        // A first byte of 0x7B selects the framed bus protocol. The header parsed by dralelin_bus
        // supplies comando_ as hex text. The framed replies also start with 0x7B, carry a length
        // byte equal to the whole frame length, and end with an XOR checksum.
        if (dados_hex == "7B")
        {
            DRALELIN_100_Bus dralelin_bus = new();

            // Each sub-branch below tests comando_ against two-character uppercase text, so the
            // header parser has to produce the same spelling; any other form falls into the final
            // unknown-command branch.
            var cabecalho = dralelin_bus.trata_cabecalho(dados);

            // Command "21" is a connection request from the panel itself. The steps run in this
            // order: ACK, optional "R250" event, connection record, model adjustment, and only
            // then the status request frame.
            if (cabecalho.comando_ == "21")
            {
                // trata_central supplies everything this branch uses: NS_, the status_.CONTAS
                // accounts, MODELO_, VERSAO_, Operadora_, IMEI_, MAC_, and the VIA_, IP_ and
                // SIMCARD_ values that are converted to int for the connection record.
                var dralelin_central_ = dralelin_bus.trata_central(dados);

                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[NS: " + dralelin_central_.NS_ + " ]- PEDIDO CONEXAO ACTIVE v5/v6!");
                // testa_emai_mac runs on a pool thread and Result blocks until it finishes. If it
                // throws, Result rethrows the error wrapped in an AggregateException and the
                // packet handling stops. Whatever the variable name suggests, true is the
                // accepting path that sends the ACK.
                bool bloqueado_eth = Task.Factory.StartNew(() => Funcoes_.testa_emai_mac(dralelin_central_.NS_)).Result;
                if (bloqueado_eth)
                {
                    // The ACK is seven bytes: 0x7B, length 0x07 (equal to the array length), the
                    // byte Contador_Byte derives from the client port, command 0x21, pacote 0x01,
                    // total 0x01 and the checksum. ID is 0x00 and is only folded into the
                    // checksum; it is never placed in the frame.
                    byte ID = 0x00;
                    byte inicio = 0x7B;
                    byte tamanho = 0x07;
                    byte porta_ = Contador_Byte(_IPEndPoint.Port);
                    byte comando = 0x21;
                    byte pacote = 0x01;
                    byte total = 0x01;
                    // The checksum is the XOR of every frame byte before it, and ID 0x00 changes
                    // nothing. Traced: 0x7B^0x07 = 0x7C, ^0x21 = 0x5D, ^0x01 = 0x5C, ^0x01 = 0x5D.
                    // So crc = 0x5D ^ porta_, and porta_ = 0x10 gives 0x4D.
                    byte crc = (byte)(inicio ^ tamanho ^ porta_ ^ comando ^ pacote ^ total ^ ID);

                    byte[] ACK_DRALELIN = { inicio, tamanho, porta_, comando, pacote, total, crc };
                    // The ACK goes out before any database work, so the panel is acknowledged even
                    // if the connection record or the model adjustment later fails.
                    TCP_Server.EnviarDatos(IDTerminal, ACK_DRALELIN);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + Bytes_To_String(ACK_DRALELIN) + "]-");
                    // When testa_conexao returns false for the serial, an "R250" event with fixed
                    // fields is added for account CONTAS[1]. It runs as an unawaited task, so it
                    // may land before or after the connection update below. An exception inside it
                    // is not seen here.
                    if (Funcoes_.testa_conexao(dralelin_central_.NS_) == false) { new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, dralelin_central_.status_.CONTAS[1], "R250", "00", "000", "0", "JFL - Interno", "0")).Start(); }

                    // The connection is stored on the account with the model, version, operator
                    // and route of the bus panel. The status request further down is sent only
                    // if the adjustment that follows also succeeds.
                    bool conecta = Task.Factory.StartNew(() => Funcoes_JFL_.atualiza_conexao_jfl(dralelin_central_.status_.CONTAS[1], IDTerminal, ip, porta, true, dralelin_central_.MODELO_, dralelin_central_.VERSAO_, dralelin_central_.Operadora_, Convert.ToInt32(dralelin_central_.VIA_), Convert.ToInt32(dralelin_central_.IP_), Convert.ToInt32(dralelin_central_.SIMCARD_))).Result;
                    // conecta only chooses a console line. The model adjustment that follows is
                    // attempted whether or not the connection was stored.
                    if (conecta == true) { Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[NS: " + dralelin_central_.NS_ + "]- OK "); }
                    else { Console.WriteLine(Console.Title + "> " + EndPointCliente + " - Não foi possivel conectar!"); }
                    // This runs only after the connection is stored, so the model adjustment finds
                    // the client by this connection. CONTAS[1] is the account passed on, both in
                    // the connection and in the refusal log.
                    bool ajusta_modulo = Task.Factory.StartNew(() =>
                    Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, dralelin_central_.MODELO_, dralelin_central_.VERSAO_, dralelin_central_.Operadora_)).Result;

                    if (ajusta_modulo == true)
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente + "-[ PAINEL CONECTADO ]-[ " + dralelin_central_.MODELO_ + " ]- Modelo Ajustado ! ---");

                        // The status request is five bytes: 0x7B, length 0x05, 0x03, 0x93 and the
                        // checksum; 0x93 is also the command the "93" branch below handles.
                        // Traced: 0x7B^0x05 = 0x7E, ^0x03 = 0x7D, ^0x93 = 0xEE. Nothing here
                        // depends on the port, so c5 is always 0xEE.
                        byte c1 = 0x7B;//{
                        byte c2 = 0x05;
                        byte c3 = 0x03;
                        byte c4 = 0x93;
                        byte c5 = (byte)(c1 ^ c2 ^ c3 ^ c4 ^ 0x00);

                        byte[] grava = { c1, c2, c3, c4, c5 };
                        TCP_Server.EnviarDatos(IDTerminal, grava);
                        Console.WriteLine(Console.Title + "> " + EndPointCliente + "-[ SOLICITANDO ESTAUS ]-");

                    }
                    else { Console.WriteLine(Console.Title + "> " + EndPointCliente + " -Erro ao Ajustar! -"); }
                }
                else
                {
                    // A rejected panel gets no reply frame. The request is recorded as pending in
                    // the background with the IP, IMEI, MAC, serial, account CONTAS[1], the fixed
                    // value "2", the model and the version.
                    new Task(() => Funcoes_.add_modulo_novo_pendente(ip, dralelin_central_.IMEI_, dralelin_central_.MAC_, dralelin_central_.NS_, dralelin_central_.status_.CONTAS[1], "2", dralelin_central_.MODELO_, dralelin_central_.VERSAO_)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " - NS: " + dralelin_central_.NS_ + " Conta:" + dralelin_central_.status_.CONTAS[1] + " - Bloqueado/Negado ETH");
                }

            }


            else if (cabecalho.comando_ == "2A")
            {

                // Bus command 2A is the connection request from an M300+ module. Its status is
                // stored right after the connection is stored.
                var m_300_mais_class = new JFL_M300_MAIS();
                // trata_modulo fills NS_, IMEI_, MAC_, MODELO_, VERSAO_, Operadora_, VIA_, IP_,
                // SIMCARD_ and a status_mod block. status_mod.CONTA is the account used throughout
                // this branch.
                var dralelin_modulo_ = m_300_mais_class.trata_modulo(dados);

                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[NS: " + dralelin_modulo_.NS_ + " ]- PEDIDO CONEXAO M300+!");

                // This is the same blocking acceptance check as for the panel. True continues to
                // the ACK; false falls through to the pending test and then to the pending record.
                bool bloqueado_eth = Task.Factory.StartNew(() => Funcoes_.testa_emai_mac(dralelin_modulo_.NS_)).Result;


                if (bloqueado_eth)
                {


                    // The ACK uses the same seven-byte layout as the "21" branch, with command
                    // 0x2A. Traced: 0x7B^0x07 = 0x7C, ^0x2A = 0x56, ^0x01 = 0x57, ^0x01 = 0x56. So
                    // crc = 0x56 ^ porta_.
                    byte inicio = 0x7B;
                    byte tamanho = 0x07;
                    byte porta_ = Contador_Byte(_IPEndPoint.Port);
                    byte comando = 0x2A;
                    byte pacote = 0x01;
                    byte total = 0x01;
                    byte ID = 0x00;
                    byte crc = (byte)(inicio ^ tamanho ^ porta_ ^ comando ^ pacote ^ total ^ ID);

                    byte[] ACK_DRALELIN = { inicio, tamanho, porta_, comando, pacote, total, crc };
                    TCP_Server.EnviarDatos(IDTerminal, ACK_DRALELIN);
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + Bytes_To_String(ACK_DRALELIN) + "]-");
                    // As in the panel branch, a serial with no stored connection triggers the
                    // background "R250" event, here for status_mod.CONTA.
                    if (Funcoes_.testa_conexao(dralelin_modulo_.NS_) == false) { new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, dralelin_modulo_.status_mod.CONTA, "R250", "00", "000", "0", "JFL - Interno", "0")).Start(); }


                    // When this returns false, the status values already parsed from this packet
                    // are dropped. Only the console line reports the failure, and the model
                    // adjustment still runs afterwards.
                    bool conecta = Task.Factory.StartNew(() => Funcoes_JFL_.atualiza_conexao_jfl(dralelin_modulo_.status_mod.CONTA, IDTerminal, ip, porta, true, dralelin_modulo_.MODELO_, dralelin_modulo_.VERSAO_, dralelin_modulo_.Operadora_, Convert.ToInt32(dralelin_modulo_.VIA_), Convert.ToInt32(dralelin_modulo_.IP_), Convert.ToInt32(dralelin_modulo_.SIMCARD_))).Result;
                    if (conecta == true)
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[NS: " + dralelin_modulo_.NS_ + "]- OK ");


                        // The socket record is read only after the connection has been stored. Its
                        // id_cliente chooses which client MonitorarPainel updates.
                        var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;



                        // This Parametros_painel holds only what the module packet carries: the
                        // signal level cast to decimal, PGM1, PGM2 and the download flag. The
                        // panel battery level is set to -1 because the packet gives none.
                        Funcoes.Parametros_painel parametros = new();
                        Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO MODULO RECEBIDO ]-");
                        parametros.Nivel_sinal_GSM = (decimal)dralelin_modulo_.status_mod.SINAL_GPRS_;
                        parametros.PGM_status_PGM1 = dralelin_modulo_.status_mod.PGM1_;
                        parametros.PGM_status_PGM2 = dralelin_modulo_.status_mod.PGM2_;

                        parametros.Bateria_painel_nivel = -1;
                        parametros.Download = dralelin_modulo_.status_mod.DOWNLOAD;
                        // MonitorarPainel is started without waiting, so the "ATUALIZADO" line
                        // after it prints once the task starts, not once the update has finished.
                        new Task(() => Funcoes_Eventos_.MonitorarPainel(d_socket.id_cliente, parametros)).Start();
                        Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO MODULO ATUALIZADO]-");
                    }
                    else { Console.WriteLine(Console.Title + "> " + EndPointCliente + " - Não foi possivel conectar"); }


                    // The model adjustment starts after the status task has been started, not
                    // after it completes, and it runs whatever conecta was. Its result only
                    // chooses a console line.
                    bool ajusta_modulo = Task.Factory.StartNew(() => Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, dralelin_modulo_.MODELO_, dralelin_modulo_.VERSAO_, dralelin_modulo_.Operadora_)).Result;
                    if (ajusta_modulo == true)
                    {
                        Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + dralelin_modulo_.MODELO_ + " ]- Modelo Ajustado ! ---");
                    }
                    else { Console.WriteLine(Console.Title + "> " + EndPointCliente + " -Erro ao Ajustar! -"); }
                }
                //NÃO DEIXAR ENTRAR SE ESTIVER PENDENTE
                else if (Funcoes_.modulo_ja_pendente(dralelin_modulo_.NS_) == true)
                {
                    // modulo_ja_pendente is queried a second time just for this log line. An
                    // already pending module is neither answered nor recorded again on this path.
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " - TESTE PENDENTE - " + Funcoes_.modulo_ja_pendente(dralelin_modulo_.NS_));
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " - NS: " + dralelin_modulo_.NS_ + " Conta:" + dralelin_modulo_.status_mod.CONTA + " - Pendente ");
                }

                //CASO  BLOQUEADO ! 
                else
                {
                    // This is reached only when the module is neither accepted nor already
                    // pending. It is recorded as pending with the same kind of fields as the panel
                    // case, and again no reply frame is sent.
                    new Task(() => Funcoes_.add_modulo_novo_pendente(ip, dralelin_modulo_.IMEI_, dralelin_modulo_.MAC_, dralelin_modulo_.NS_, dralelin_modulo_.status_mod.CONTA, "2", dralelin_modulo_.MODELO_, dralelin_modulo_.VERSAO_)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " - NS: " + dralelin_modulo_.NS_ + " Conta:" + dralelin_modulo_.status_mod.CONTA + " - Bloqueado/Negado ETH");

                }


            }

            else if (cabecalho.comando_ == "24")
            {
                // Command "24" is an event. trata_evento yields the account, event code,
                // partition, user/zone, counter text, partition and problem status, and the four
                // counter bytes echoed in the ACK.
                var dralelin_evento = dralelin_bus.trata_evento(dados);


                // This lookup is synchronous, not wrapped in a task, because Decod_ needs the via,
                // IP and SIM texts before the event is queued.
                var D_socket = Funcoes_.Dados_Socket_cliente(IDTerminal);
                // Decod_ is "DRALELIN - " + via + " " + IP text. The SIM card text is appended
                // only when the via is exactly "GPRS"; for any other via it is left out.
                string Decod_ = "DRALELIN - " + D_socket.via_comunicacao + " " + D_socket.ip_comunicacao;
                if (D_socket.via_comunicacao == "GPRS") { Decod_ += " " + D_socket.Sim_card_comunicao; }





                // The event is stored in a background task. The ACK further down does not wait for
                // it, so the panel may be acknowledged before the event is written.
                new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, dralelin_evento.Conta, dralelin_evento.Evento, dralelin_evento.Particao, dralelin_evento.us_zn, "0", Decod_, dralelin_evento.Contador)).Start();
                // Status is processed only when the packet is longer than 21 bytes and byte 21 is
                // non-zero. Otherwise only the event and the ACK are handled. Because the length
                // test comes first, dados[21] is never read past the end.
                if (dados.Length > 21 && dados[21] != 0x00)
                {
                    Funcoes.Parametros_painel parametros = new Funcoes.Parametros_painel();

                    // Status_problema goes in as an int. The one partition named by the event's
                    // Particao is updated only when Status_particao, read as hex, is above zero:
                    // "00" adds no SQL, while "0A" reads as 10.
                    parametros.falha = Convert.ToInt32(dralelin_evento.Status_problema);
                    if (Convert.ToInt32(dralelin_evento.Status_particao, 16) > 0)
                    {

                        // The SET part and the WHERE part are appended separately but form one
                        // statement ending in ';' for this client and partition number.
                        // converte_status_particao and converte_status_particao_alarme turn the
                        // same numeric status into the two column values.
                        parametros.SQL_Complementar +=
                           " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(dralelin_evento.Status_particao, 16)) +
                           ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(dralelin_evento.Status_particao, 16)) + " ";
                        parametros.SQL_Complementar +=
                            "where (id_cliente=" + D_socket.id_cliente + ") and (numero_particao =" + dralelin_evento.Particao + ");";
                    }


                    new Task(() => Funcoes_Eventos_.MonitorarPainel(D_socket.id_cliente, parametros)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL ATUALIZADO]-");

                }

                // The log and console lines repeat the parsed fields. They run after the event and
                // status tasks have already been started.
                if (gera_log == true)
                {
                    text_log("[CONTA: " +
                    dralelin_evento.Conta +
                    " EVT: " +
                    dralelin_evento.Evento +
                    " PART " +
                    dralelin_evento.Particao +
                    " U/Z: " +
                    dralelin_evento.us_zn +

                    " SPART: " +
                    dralelin_evento.Status_particao +
                    " PRBL: " +
                    dralelin_evento.Status_problema +
                    "]-"
                    );
                }




                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[CONTA: " +
                    dralelin_evento.Conta +
                    " EVT: " +
                    dralelin_evento.Evento +
                    " PART: " +
                    dralelin_evento.Particao +
                    " U/Z: " +
                    dralelin_evento.us_zn +
                    " SPART: " +
                    dralelin_evento.Status_particao +
                    " PRBL: " +
                    dralelin_evento.Status_problema + "]");

                //ENVIA RESPOSTA PARA O EVENTO


                byte inicio = 0x7B;
                // The event ACK is ten bytes: 0x7B, length 0x0A (10, the array length), the port
                // byte, command 0x24, pacote 0x01, the four counter bytes from the parsed event,
                // and the checksum. The ACK thus carries the same counter bytes the event arrived
                // with.
                byte tamanho = 0x0A;
                byte porta_ = Contador_Byte(_IPEndPoint.Port);
                byte comando = 0x24;
                byte pacote = 0x01;
                byte ack_a = dralelin_evento.Contador_A;
                byte ack_b = dralelin_evento.contador_B;
                byte ack_c = dralelin_evento.contador_C;
                byte ack_d = dralelin_evento.contador_D;
                // The checksum is the XOR of the nine preceding bytes. The fixed bytes alone give
                // 0x7B^0x0A = 0x71, ^0x24 = 0x55, ^0x01 = 0x54. So crc = 0x54 ^ porta_ ^ ack_a ^
                // ack_b ^ ack_c ^ ack_d.
                byte crc = (byte)(inicio ^ tamanho ^ porta_ ^ comando ^ pacote ^ ack_a ^ ack_b ^ ack_c ^ ack_d ^ 0x00);

                byte[] ACK_DRALELIN = { inicio, tamanho, porta_, comando, pacote, ack_a, ack_b, ack_c, ack_d, crc };



                // This is sent after the event task has been started, so a failure inside
                // add_evento does not stop the ACK.
                TCP_Server.EnviarDatos(IDTerminal, ACK_DRALELIN);
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + Bytes_To_String(ACK_DRALELIN) + " ]- VALIDA EVENTO!");



            }

            else if (cabecalho.comando_ == "40")
            {

                // Command "40" is a keep-alive. It is answered without any socket lookup; the only
                // variable bytes are the port byte and save_byte.
                byte inicio = 0x7B;
                byte tamanho = 0x06;
                byte porta_ = Contador_Byte(_IPEndPoint.Port);
                byte cmd = 0x40;
                // The keep-alive reply carries one byte derived from the per-terminal value
                // returned by keep_dralelin_. Six bytes in total, matching length byte 0x06.
                byte save_byte = dralelin_bus.byte_keep_live(Funcoes_JFL_.keep_jfl_(IDTerminal));
                // Traced over the fixed bytes: 0x7B^0x06 = 0x7D, ^0x40 = 0x3D. So crc = 0x3D ^
                // porta_ ^ save_byte.
                byte crc = (byte)(inicio ^ tamanho ^ porta_ ^ cmd ^ save_byte ^ 0x00);

                byte[] resposta_keep = { inicio, tamanho, porta_, cmd, save_byte, crc };
                TCP_Server.EnviarDatos(IDTerminal, resposta_keep);

                // ultimo_keep_live is started in the background with the terminal and endpoint,
                // after the reply has gone out.
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
                // keep_jfl_ is called again for this console line. The logged value comes from a
                // separate call, not the one that built save_byte.
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + Funcoes_JFL_.keep_jfl_(IDTerminal) + " ]-[ " + Bytes_To_String(resposta_keep) + " ]- KEEP LIVE!");

            }

            else if (cabecalho.comando_ == "93")
            {
                // Command "93" is a status report. The stored model code picks the parser: A0 to
                // A6 are read as a bus panel status, "4B" as an M300+ module status, and any other
                // model gets no status update.
                var dados_sock = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;
                if (dados_sock.modelo_ == "A4" | dados_sock.modelo_ == "A0" | dados_sock.modelo_ == "A1" | dados_sock.modelo_ == "A2" | dados_sock.modelo_ == "A3" | dados_sock.modelo_ == "A4" | dados_sock.modelo_ == "A5" | dados_sock.modelo_ == "A6")
                {
                    // trata_status gives the signal, problem and electrifier values, plus
                    // STATUS_PARTICAO, an array of hex texts read from index 1 to 16.
                    var Status = dralelin_bus.trata_status(dados);
                    Funcoes.Parametros_painel parametros = new();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL RECEBIDO ]-");

                    parametros.Nivel_sinal_GSM = Convert.ToDecimal(Status.SINAL_GPRS_);
                    parametros.falha = Convert.ToInt32(Status.PROBLEMA_);
                    parametros.Bateria_painel_nivel = -1;
                    parametros.Eletrificador_status = Convert.ToInt32(Status.ELETRIFICAROR);


                    // Only partitions 1 to 16 whose status, read as hex, is above zero get an
                    // UPDATE; a zero status leaves the stored row unchanged. For example,
                    // STATUS_PARTICAO[3] = "0A" gives 10 and one statement for numero_particao 3.
                    for (int i_ = 1; i_ <= 16; i_++)
                    {

                        if (Convert.ToInt32(Status.STATUS_PARTICAO[i_], 16) > 0)
                        {
                            parametros.SQL_Complementar +=
                            " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(Status.STATUS_PARTICAO[i_], 16)) +
                            ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(Status.STATUS_PARTICAO[i_], 16)) + " ";
                            parametros.SQL_Complementar +=
                                "where (id_cliente=" + dados_sock.id_cliente + ") and (numero_particao =" + i_ + ");";
                        }

                    }
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(dados_sock.id_cliente, parametros)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL ATUALIZADO]-");


                }

                else if (dados_sock.modelo_ == "4B")
                {


                    var m_300_mais_class = new JFL_M300_MAIS();
                    // trata_status_conexao_modulo supplies the signal level, PGM1, PGM2 and the
                    // download flag. The battery level is sent as -1 as in the module connection
                    // branch.
                    var status_modulo = m_300_mais_class.trata_status_conexao_modulo(dados);

                    Funcoes.Parametros_painel parametros = new();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO MODULO RECEBIDO ]-");

                    parametros.Nivel_sinal_GSM = (decimal)status_modulo.SINAL_GPRS_;
                    parametros.PGM_status_PGM1 = status_modulo.PGM1_;
                    parametros.PGM_status_PGM2 = status_modulo.PGM2_;

                    parametros.Bateria_painel_nivel = -1;
                    parametros.Download = status_modulo.DOWNLOAD;
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(dados_sock.id_cliente, parametros)).Start();

                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO MODULO ATUALIZADO]-");

                }



                // These two tasks run for every stored model, including models that matched
                // neither list above. recebe_resposta_comando receives the stored account conta_.
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

                new Task(() => recebe_resposta_comando(dados_sock.conta_)).Start();

            }



            else if (cabecalho.comando_ == "4D" | cabecalho.comando_ == "55" | cabecalho.comando_ == "56" | cabecalho.comando_ == "52" | cabecalho.comando_ == "4E" | cabecalho.comando_ == "4F")
            {
                // Commands "4D", "55", "56", "52", "4E" and "4F" are full status answers. Models
                // A0 to A5 are parsed by trata_resposta_comando and "4B" by
                // Trata_Status_m300_mais. For any other model nothing runs after the lookup, not
                // even the keep-alive task.
                var dados_sock = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;
                if (dados_sock.modelo_ == "A4" | dados_sock.modelo_ == "A0" | dados_sock.modelo_ == "A1" | dados_sock.modelo_ == "A2" | dados_sock.modelo_ == "A3" | dados_sock.modelo_ == "A4" | dados_sock.modelo_ == "A5")
                {
                    // trata_resposta_comando yields HORA, the problem bytes PRBL_1 to PRBL_5 split
                    // into bit0..bit7, BAT, P_ELET, ELETRIFICADOR, PGM and PGM_2, the
                    // per-partition PART_ and P_PART_, the zone texts ZONAS_ and the P_ANLR bits.
                    var dralelin_resposta = dralelin_bus.trata_resposta_comando(dados);

                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL RECEBIDO ]-");

                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ DATA HORA PAINEL: " + dralelin_resposta.HORA + " ]-");

                    Funcoes.Parametros_painel parametros = new();

                    parametros.data_hora_painel = dralelin_resposta.HORA.ToString();
                    // Each PRBL byte is copied bit by bit into named flags, with bit0 feeding the
                    // first name of each group of eight.
                    parametros.bateria_rf = dralelin_resposta.PRBL_1.bit0;
                    parametros.supervisao_sensor = dralelin_resposta.PRBL_1.bit1;
                    parametros.saida_auxiliar = dralelin_resposta.PRBL_1.bit2;
                    parametros.tamper = dralelin_resposta.PRBL_1.bit3;
                    parametros.DHCP = dralelin_resposta.PRBL_1.bit4;
                    parametros.cabo_rede = dralelin_resposta.PRBL_1.bit5;
                    parametros.modulo_celular = dralelin_resposta.PRBL_1.bit6;
                    parametros.SMS = dralelin_resposta.PRBL_1.bit7;

                    parametros.Ethernet = dralelin_resposta.PRBL_2.bit0;
                    parametros.GPRS = dralelin_resposta.PRBL_2.bit1;
                    parametros.Linha_telefonica = dralelin_resposta.PRBL_2.bit2;
                    parametros.Curto = dralelin_resposta.PRBL_2.bit3;
                    parametros.Teclado = dralelin_resposta.PRBL_2.bit4;
                    parametros.Sirene = dralelin_resposta.PRBL_2.bit5;
                    parametros.Bateria = dralelin_resposta.PRBL_2.bit6;
                    parametros.AC = dralelin_resposta.PRBL_2.bit7;

                    parametros.Bateria_invertida_curto = dralelin_resposta.PRBL_3.bit0;
                    // In PRBL_3 the two destination flags read crossed bits: IP_destino_1 takes
                    // bit2 and IP_destino_2 takes bit1.
                    parametros.IP_destino_1 = dralelin_resposta.PRBL_3.bit2;
                    parametros.IP_destino_2 = dralelin_resposta.PRBL_3.bit1;
                    parametros.Servidor_DNS = dralelin_resposta.PRBL_3.bit3;
                    parametros.Rede_AC_Teclado = dralelin_resposta.PRBL_3.bit4;
                    parametros.Supervisao_sirene = dralelin_resposta.PRBL_3.bit5;
                    parametros.Senha_rede_sem_fio = dralelin_resposta.PRBL_3.bit6;
                    parametros.Autenticacao_rede_sem_fio = dralelin_resposta.PRBL_3.bit7;

                    parametros.SSID_nao_encontrado = dralelin_resposta.PRBL_4.bit0;
                    parametros.conflito_ip = dralelin_resposta.PRBL_4.bit1;
                    parametros.Barramento = dralelin_resposta.PRBL_4.bit2;
                    parametros.DDNS = dralelin_resposta.PRBL_4.bit3;
                    parametros.Notificacao = dralelin_resposta.PRBL_4.bit4;
                    parametros.Modulo_ethernet = dralelin_resposta.PRBL_4.bit5;
                    parametros.Nivel_sinal_celular = dralelin_resposta.PRBL_4.bit6;
                    parametros.CHIP_celular = dralelin_resposta.PRBL_4.bit7;

                    // Of PRBL_5, only bit7 is copied.
                    parametros.Supervisao_PGM = dralelin_resposta.PRBL_5.bit7;

                    parametros.Bateria_painel_nivel = (decimal)dralelin_resposta.BAT;

                    // P_ELET contributes bit3 to Eletrificador_permissao_ativar and bit0 to
                    // Eletrificador_permissao_desativar. Its other bits are not read.
                    parametros.Eletrificador_permissao_ativar = dralelin_resposta.P_ELET.bit3;
                    parametros.Eletrificador_permissao_desativar = dralelin_resposta.P_ELET.bit0;
                    parametros.Eletrificador_status = Convert.ToInt32(dralelin_resposta.ELETRIFICADOR);

                    // PGM supplies outputs 1 to 8 (bit0 is PGM1) and PGM_2 outputs 9 to 16 (bit0
                    // is PGM9).
                    parametros.PGM_status_PGM1 = dralelin_resposta.PGM.bit0;
                    parametros.PGM_status_PGM2 = dralelin_resposta.PGM.bit1;
                    parametros.PGM_status_PGM3 = dralelin_resposta.PGM.bit2;
                    parametros.PGM_status_PGM4 = dralelin_resposta.PGM.bit3;
                    parametros.PGM_status_PGM5 = dralelin_resposta.PGM.bit4;
                    parametros.PGM_status_PGM6 = dralelin_resposta.PGM.bit5;
                    parametros.PGM_status_PGM7 = dralelin_resposta.PGM.bit6;
                    parametros.PGM_status_PGM8 = dralelin_resposta.PGM.bit7;
                    parametros.PGM_status_PGM9 = dralelin_resposta.PGM_2.bit0;
                    parametros.PGM_status_PGM10 = dralelin_resposta.PGM_2.bit1;
                    parametros.PGM_status_PGM11 = dralelin_resposta.PGM_2.bit2;
                    parametros.PGM_status_PGM12 = dralelin_resposta.PGM_2.bit3;
                    parametros.PGM_status_PGM13 = dralelin_resposta.PGM_2.bit4;
                    parametros.PGM_status_PGM14 = dralelin_resposta.PGM_2.bit5;
                    parametros.PGM_status_PGM15 = dralelin_resposta.PGM_2.bit6;
                    parametros.PGM_status_PGM16 = dralelin_resposta.PGM_2.bit7;



                    // Each of partitions 1 to 16 with a non-zero PART_ gets one UPDATE: status,
                    // alarm and five permission bits from P_PART_, bit0 desarma through bit4
                    // pronta. A zero PART_ skips the partition, permissions included.
                    for (int i_ = 1; i_ <= 16; i_++)
                    {

                        if (dralelin_resposta.PART_[i_] > 0)
                        {
                            parametros.SQL_Complementar +=
                            " Update particoes set status_=" + converte_status_particao(dralelin_resposta.PART_[i_]) +
                            ", alarme=" + converte_status_particao_alarme(dralelin_resposta.PART_[i_]) + ", ";
                            parametros.SQL_Complementar +=
                            " permissao_desarma=" + dralelin_resposta.P_PART_[i_].bit0 +
                            ", permissao_armar=" + dralelin_resposta.P_PART_[i_].bit1 +
                            ", permissao_armar_stay=" + dralelin_resposta.P_PART_[i_].bit2 +
                            ", permissao_armar_away=" + dralelin_resposta.P_PART_[i_].bit3 +
                            ", particao_pronta=" + dralelin_resposta.P_PART_[i_].bit4 + " ";
                            parametros.SQL_Complementar +=
                                "where (id_cliente=" + dados_sock.id_cliente + ") and (numero_particao =" + i_ + ");";
                        }

                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS PARTICOES | PERMISSOES - ][ ATUALIZADO ]-");

                    // ZONAS_ holds 50 entries, and each gives two zones through the first two
                    // characters of its text, so zona_soma runs from 1 to 100. Entry 1 gives zones
                    // 1 and 2; entry 50 gives zones 99 and 100. Each entry's text needs at least
                    // two characters, otherwise Substring throws ArgumentOutOfRangeException and
                    // the handling stops.
                    int zona_soma = 1;
                    for (int i_ = 1; i_ <= 50; i_++)
                    {
                        for (int ii = 0; ii <= 1; ii++)
                        {
                            int status_z = 0;
                            int ativa = 1;
                            // Character "1" sets status_alarme 2, "2" sets 1, "8" sets 0, and "0"
                            // sets ativa 0; any other character keeps status_alarme 0 and ativa 1.
                            // status_zona always receives the raw character. For example, entry
                            // "12" gives zone 1 alarm 2, status 1, and zone 2 alarm 1, status 2.
                            if (dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) == "1") { status_z = 2; }
                            else if (dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) == "2") { status_z = 1; }
                            else if (dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) == "8") { status_z = 0; }
                            else if (dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) == "0") { ativa = 0; }

                            parametros.SQL_Complementar +=
                            " Update zonas set status_alarme=" + status_z +
                            ", status_zona=" + dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) +
                            ", ativa=" + ativa +
                            " where (id_cliente=" + dados_sock.id_cliente + ") " +
                            " and (zona=" + zona_soma + ");";
                            zona_soma++;
                        }
                    }

                    // P_ANLR has 13 entries of eight bits, bit0 first, and sq_2 numbers them as
                    // zones 1 to 104; entry 2 bit0 is zone 9. Each zone gets its own
                    // permissao_anula UPDATE, separate from the status UPDATE built above.
                    int sq_2 = 1;
                    for (int i_ = 1; i_ <= 13; i_++)
                    {

                        parametros.SQL_Complementar +=
                            " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit0 +
                            " where (id_cliente=" + dados_sock.id_cliente + ") " +
                            " and (zona=" + sq_2 + ");";
                        sq_2 += 1;
                        parametros.SQL_Complementar +=
                            " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit1 +
                             " where (id_cliente=" + dados_sock.id_cliente + ") " +
                            " and (zona=" + sq_2 + ");";
                        sq_2 += 1;

                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit2 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;

                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit3 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;

                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit4 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;

                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit5 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;
                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit6 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;
                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit7 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;






                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS ZONA ][ ATAUALIZADO ]-");

                    // All the partition and zone SQL built above travels in this one parametros
                    // object, which MonitorarPainel receives in an unawaited task.
                    new Task(() => Funcoes_Eventos_.MonitorarPainel(dados_sock.id_cliente, parametros)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL ATUALIZADO]-");
                    // In this model branch recebe_resposta_comando runs synchronously, so it
                    // finishes before the keep-alive task starts. The other branches start it as a
                    // task.
                    recebe_resposta_comando(dados_sock.conta_);

                    new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();



                }

                else if (dados_sock.modelo_ == "4B")
                {
                    var m_300_mais_class = new JFL_M300_MAIS();
                    // Trata_Status_m300_mais gives PGM_1, PGM_2, a Problemas block and
                    // permite_download. The signal level and battery level are both sent as -1.
                    var status_modulo = m_300_mais_class.Trata_Status_m300_mais(dados);

                    Funcoes.Parametros_painel parametros = new();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO MODULO RECEBIDO ]-");
                    parametros.PGM_status_PGM1 = status_modulo.PGM.PGM_1;
                    parametros.PGM_status_PGM2 = status_modulo.PGM.PGM_2;
                    parametros.Supervisao_Painel = status_modulo.Problemas.Supervisao_painel;
                    parametros.Linha_telefonica = status_modulo.Problemas.linha_telefonica;
                    parametros.IP_destino_1 = status_modulo.Problemas.IP_Destino_1;
                    parametros.IP_destino_2 = status_modulo.Problemas.IP_Destino_2;
                    parametros.Nivel_sinal_celular = status_modulo.Problemas.Nivel_Sinal_operadora;
                    parametros.CHIP_celular = status_modulo.Problemas.Chip_Celular;
                    parametros.Libera_download = status_modulo.permite_download;
                    parametros.Bateria_painel_nivel = -1;
                    parametros.Nivel_sinal_GSM = -1;

                    // Here MonitorarPainel is called directly and blocks until it returns, unlike
                    // the tasks used elsewhere. recebe_resposta_comando is queued afterwards, and
                    // this path starts no keep-alive task.
                    Funcoes_Eventos_.MonitorarPainel(dados_sock.id_cliente, parametros);

                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO MODULO ATUALIZADO ]-");

                    new Task(() => recebe_resposta_comando(dados_sock.conta_)).Start();

                }

            }
            else if (cabecalho.comando_ == "50" | cabecalho.comando_ == "51")
            {
                // For commands "50" and "51", model "4B" gets the module status, and every other
                // model, not only A0 to A5, is parsed as a bus panel answer. The two tasks after
                // the if/else run on both paths.
                var dados_sock = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;
                if (dados_sock.modelo_ == "4B")
                {
                    var m_300_mais_class = new JFL_M300_MAIS();
                    var status_modulo = m_300_mais_class.Trata_Status_m300_mais(dados);

                    Funcoes.Parametros_painel parametros = new();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO MODULO RECEBIDO ]-");
                    parametros.PGM_status_PGM1 = status_modulo.PGM.PGM_1;
                    parametros.PGM_status_PGM2 = status_modulo.PGM.PGM_2;
                    parametros.Supervisao_Painel = status_modulo.Problemas.Supervisao_painel;
                    parametros.Linha_telefonica = status_modulo.Problemas.linha_telefonica;
                    parametros.IP_destino_1 = status_modulo.Problemas.IP_Destino_1;
                    parametros.IP_destino_2 = status_modulo.Problemas.IP_Destino_2;
                    parametros.Nivel_sinal_celular = status_modulo.Problemas.Nivel_Sinal_operadora;
                    parametros.CHIP_celular = status_modulo.Problemas.Chip_Celular;
                    parametros.Libera_download = status_modulo.permite_download;
                    parametros.Bateria_painel_nivel = -1;
                    parametros.Nivel_sinal_GSM = -1;

                    new Task(() => Funcoes_Eventos_.MonitorarPainel(dados_sock.id_cliente, parametros)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO MODULO ATUALIZADO ]-");




                }
                else
                {
                    // The field mapping is the same as in the A-model branch of the "4D" group,
                    // crossed PRBL_3 bits included. Only parametros and its SQL are built here;
                    // the shared tail below queues the follow-up tasks.
                    var dralelin_resposta = dralelin_bus.trata_resposta_comando(dados);

                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL RECEBIDO ]-");

                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ DATA HORA PAINEL: " + dralelin_resposta.HORA + " ]-");

                    Funcoes.Parametros_painel parametros = new();

                    parametros.data_hora_painel = dralelin_resposta.HORA.ToString();
                    parametros.bateria_rf = dralelin_resposta.PRBL_1.bit0;
                    parametros.supervisao_sensor = dralelin_resposta.PRBL_1.bit1;
                    parametros.saida_auxiliar = dralelin_resposta.PRBL_1.bit2;
                    parametros.tamper = dralelin_resposta.PRBL_1.bit3;
                    parametros.DHCP = dralelin_resposta.PRBL_1.bit4;
                    parametros.cabo_rede = dralelin_resposta.PRBL_1.bit5;
                    parametros.modulo_celular = dralelin_resposta.PRBL_1.bit6;
                    parametros.SMS = dralelin_resposta.PRBL_1.bit7;

                    parametros.Ethernet = dralelin_resposta.PRBL_2.bit0;
                    parametros.GPRS = dralelin_resposta.PRBL_2.bit1;
                    parametros.Linha_telefonica = dralelin_resposta.PRBL_2.bit2;
                    parametros.Curto = dralelin_resposta.PRBL_2.bit3;
                    parametros.Teclado = dralelin_resposta.PRBL_2.bit4;
                    parametros.Sirene = dralelin_resposta.PRBL_2.bit5;
                    parametros.Bateria = dralelin_resposta.PRBL_2.bit6;
                    parametros.AC = dralelin_resposta.PRBL_2.bit7;

                    parametros.Bateria_invertida_curto = dralelin_resposta.PRBL_3.bit0;
                    parametros.IP_destino_1 = dralelin_resposta.PRBL_3.bit2;
                    parametros.IP_destino_2 = dralelin_resposta.PRBL_3.bit1;
                    parametros.Servidor_DNS = dralelin_resposta.PRBL_3.bit3;
                    parametros.Rede_AC_Teclado = dralelin_resposta.PRBL_3.bit4;
                    parametros.Supervisao_sirene = dralelin_resposta.PRBL_3.bit5;
                    parametros.Senha_rede_sem_fio = dralelin_resposta.PRBL_3.bit6;
                    parametros.Autenticacao_rede_sem_fio = dralelin_resposta.PRBL_3.bit7;

                    parametros.SSID_nao_encontrado = dralelin_resposta.PRBL_4.bit0;
                    parametros.conflito_ip = dralelin_resposta.PRBL_4.bit1;
                    parametros.Barramento = dralelin_resposta.PRBL_4.bit2;
                    parametros.DDNS = dralelin_resposta.PRBL_4.bit3;
                    parametros.Notificacao = dralelin_resposta.PRBL_4.bit4;
                    parametros.Modulo_ethernet = dralelin_resposta.PRBL_4.bit5;
                    parametros.Nivel_sinal_celular = dralelin_resposta.PRBL_4.bit6;
                    parametros.CHIP_celular = dralelin_resposta.PRBL_4.bit7;

                    parametros.Supervisao_PGM = dralelin_resposta.PRBL_5.bit7;

                    parametros.Bateria_painel_nivel = (decimal)dralelin_resposta.BAT;

                    parametros.Eletrificador_permissao_ativar = dralelin_resposta.P_ELET.bit3;
                    parametros.Eletrificador_permissao_desativar = dralelin_resposta.P_ELET.bit0;
                    parametros.Eletrificador_status = Convert.ToInt32(dralelin_resposta.ELETRIFICADOR);

                    parametros.PGM_status_PGM1 = dralelin_resposta.PGM.bit0;
                    parametros.PGM_status_PGM2 = dralelin_resposta.PGM.bit1;
                    parametros.PGM_status_PGM3 = dralelin_resposta.PGM.bit2;
                    parametros.PGM_status_PGM4 = dralelin_resposta.PGM.bit3;
                    parametros.PGM_status_PGM5 = dralelin_resposta.PGM.bit4;
                    parametros.PGM_status_PGM6 = dralelin_resposta.PGM.bit5;
                    parametros.PGM_status_PGM7 = dralelin_resposta.PGM.bit6;
                    parametros.PGM_status_PGM8 = dralelin_resposta.PGM.bit7;
                    parametros.PGM_status_PGM9 = dralelin_resposta.PGM_2.bit0;
                    parametros.PGM_status_PGM10 = dralelin_resposta.PGM_2.bit1;
                    parametros.PGM_status_PGM11 = dralelin_resposta.PGM_2.bit2;
                    parametros.PGM_status_PGM12 = dralelin_resposta.PGM_2.bit3;
                    parametros.PGM_status_PGM13 = dralelin_resposta.PGM_2.bit4;
                    parametros.PGM_status_PGM14 = dralelin_resposta.PGM_2.bit5;
                    parametros.PGM_status_PGM15 = dralelin_resposta.PGM_2.bit6;
                    parametros.PGM_status_PGM16 = dralelin_resposta.PGM_2.bit7;



                    for (int i_ = 1; i_ <= 16; i_++)
                    {

                        // As above, a partition whose PART_ is zero gets no statement at all, so
                        // its stored status and permissions stay as they were.
                        if (dralelin_resposta.PART_[i_] > 0)
                        {
                            parametros.SQL_Complementar +=
                            " Update particoes set status_=" + converte_status_particao(dralelin_resposta.PART_[i_]) +
                            ", alarme=" + converte_status_particao_alarme(dralelin_resposta.PART_[i_]) + ", ";
                            parametros.SQL_Complementar +=
                            " permissao_desarma=" + dralelin_resposta.P_PART_[i_].bit0 +
                            ", permissao_armar=" + dralelin_resposta.P_PART_[i_].bit1 +
                            ", permissao_armar_stay=" + dralelin_resposta.P_PART_[i_].bit2 +
                            ", permissao_armar_away=" + dralelin_resposta.P_PART_[i_].bit3 +
                            ", particao_pronta=" + dralelin_resposta.P_PART_[i_].bit4 + " ";
                            parametros.SQL_Complementar +=
                                "where (id_cliente=" + dados_sock.id_cliente + ") and (numero_particao =" + i_ + ");";
                        }

                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS PARTICOES | PERMISSOES - ][ ATUALIZADO ]-");

                    int zona_soma = 1;
                    // This is the same 100-zone expansion: two characters per entry, with
                    // zona_soma counting from 1.
                    for (int i_ = 1; i_ <= 50; i_++)
                    {
                        for (int ii = 0; ii <= 1; ii++)
                        {
                            int status_z = 0;
                            int ativa = 1;

                            if (dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) == "1") { status_z = 2; }
                            else if (dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) == "2") { status_z = 1; }
                            else if (dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) == "8") { status_z = 0; }
                            else if (dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) == "0") { ativa = 0; }
                            parametros.SQL_Complementar +=
                            " Update zonas set status_alarme=" + status_z +
                            ", status_zona=" + dralelin_resposta.ZONAS_[i_].ToString().Substring(ii, 1) +
                            ", ativa=" + ativa +
                            " where (id_cliente=" + dados_sock.id_cliente + ") " +
                            " and (zona=" + zona_soma + ");";
                            zona_soma++;
                        }
                    }

                    int sq_2 = 1;
                    // This is the same 13 × 8 permissao_anula expansion, numbering zones 1 to 104
                    // in bit order.
                    for (int i_ = 1; i_ <= 13; i_++)
                    {

                        parametros.SQL_Complementar +=
                            " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit0 +
                            " where (id_cliente=" + dados_sock.id_cliente + ") " +
                            " and (zona=" + sq_2 + ");";
                        sq_2 += 1;
                        parametros.SQL_Complementar +=
                             " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit1 +
                             " where (id_cliente=" + dados_sock.id_cliente + ") " +
                            " and (zona=" + sq_2 + ");";
                        sq_2 += 1;

                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit2 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;

                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit3 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;

                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit4 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;

                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit5 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;
                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit6 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;
                        parametros.SQL_Complementar +=
                          " Update zonas set permissao_anula=" + dralelin_resposta.P_ANLR[i_].bit7 +
                           " where (id_cliente=" + dados_sock.id_cliente + ") " +
                          " and (zona=" + sq_2 + ");";
                        sq_2 += 1;





                    }
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS ZONA ][ ATAUALIZADO ]-");


                    new Task(() => Funcoes_Eventos_.MonitorarPainel(dados_sock.id_cliente, parametros)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL ATUALIZADO]-");


                }

                // Both tasks start whichever model path ran.
                new Task(() => recebe_resposta_comando(dados_sock.conta_)).Start();
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

            }

            else if (cabecalho.comando_ == "37")
            {

                // Command "37": the lookup runs synchronously only to obtain conta_ for the text
                // passed on below.
                var modulo = Funcoes_.Dados_Socket_cliente(IDTerminal);


                var resposta_ = dralelin_bus.trata_resposta_comando_senha(dados);
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ REPOSTA DO PAINEL RECEBIDA ]-");
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + resposta_.Funcao + " ] - [ " + resposta_.Reposta + " ]-");


                // resposta_comando receives one semicolon-separated text. For example, account
                // 1234, Funcao F and Reposta R give "CONTA;1234;F;R".
                new Task(() => resposta_comando("CONTA;" + modulo.conta_ + ";" + resposta_.Funcao + ";" + resposta_.Reposta)).Start();

                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

            }
            else
            {
                // Any other bus command is only shown in magenta, along with the raw packet;
                // nothing is sent back and no task is started. ResetColor restores the console
                // colours for later lines.
                Console.ForegroundColor = ConsoleColor.Magenta;
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + cabecalho.comando_ + " ]- PAINEL ENVIOU UM COMANDO DESCONHECIDO! -");
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -HEX-[ " + Bytes_To_String(dados) + " ]-- ");
                Console.ResetColor();
            }

        }
        else if (dados_hex == "21")
        {
            // A first byte of 0x21 is the Ultra connection request. This is the one branch that
            // catches exceptions: a parse or lookup error is printed with its message instead of
            // leaving the method, so the GC calls at the end still run.
            try
            {
                var dralelin_ultra = new DRALELIN_Ultra();
                var emei_mac = dralelin_ultra.conexao_(dados);
                string NS_ = "F";
                // The identifier checked is the MAC when Eth_gprs is 0 and the IMEI for any other
                // value. The initial "F" is always overwritten.
                if (emei_mac.Status.Eth_gprs == 0) { NS_ = emei_mac.MAC; } else { NS_ = emei_mac.IMEI; }


                if (Funcoes_.testa_emai_mac(NS_) == true)
                {
                    // Acceptance is answered with the single byte 0x2B and rejection with 0x2D,
                    // neither framed nor checksummed. The acceptance byte is sent before the
                    // connection is stored.
                    byte[] envia = { 0x2B };

                    TCP_Server.EnviarDatos(IDTerminal, envia);
                    // via, v_ip and v_sim are translated from the status bits: Eth_gprs 0→1 and
                    // 1→0, ip_via 0→1 and 1→2, SimCard 0→1 and 1→2. Any other raw value leaves the
                    // result at 0. For example, Eth_gprs 1, ip_via 0 and SimCard 1 give via 0,
                    // v_ip 1 and v_sim 2.
                    int via = 0;
                    int v_ip = 0;
                    int v_sim = 0;
                    if (emei_mac.Status.Eth_gprs == 0) { via = 1; }
                    if (emei_mac.Status.Eth_gprs == 1) { via = 0; }

                    if (emei_mac.Status.ip_via == 0) { v_ip = 1; }
                    if (emei_mac.Status.ip_via == 1) { v_ip = 2; }

                    if (emei_mac.Status.SimCard == 0) { v_sim = 1; }
                    if (emei_mac.Status.SimCard == 1) { v_sim = 2; }

                    // The "R250" event uses CONTA_A, the same account the connection is stored on.
                    if (Funcoes_.testa_conexao(NS_) == false) { new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, emei_mac.CONTA_A, "R250", "00", "000", "0", "JFL - Interno", "0")).Start(); }
                    bool atualiza_tabela = Task.Factory.StartNew(() =>
                    Funcoes_JFL_.atualiza_conexao_jfl(
                       emei_mac.CONTA_A, IDTerminal, ip, porta, true,
                       emei_mac.Modelo,
                       emei_mac.VERSAO,
                       emei_mac.Operadora,
                       via,
                       v_ip,
                       v_sim)).Result;

                    if (atualiza_tabela == true) { Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ MAC: " + NS_ + " ]- OK "); } else { Console.WriteLine(Console.Title + "> " + EndPointCliente + " - Não foi possivel conectar"); }

                    // The model adjustment runs whatever atualiza_tabela returned; both results
                    // only choose console lines.
                    bool ajusta_modulo = Task.Factory.StartNew(() => Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, emei_mac.Modelo, emei_mac.VERSAO, emei_mac.Operadora)).Result;

                    if (ajusta_modulo == true) { Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + emei_mac.Modelo + " ] - Modelo Ajustado ! -"); }
                    else { Console.WriteLine(Console.Title + "> " + EndPointCliente + " - Erro ao Ajustar! -"); }
                }
                else
                {
                    // The pending record gets "-" in place of a serial, with both the IMEI and the
                    // MAC passed.
                    new Task(() => Funcoes_.add_modulo_novo_pendente(ip, emei_mac.IMEI, emei_mac.MAC, "-", emei_mac.CONTA_A, "2", emei_mac.Modelo, emei_mac.VERSAO)).Start();

                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ MAC: " + NS_ + " ] [ Conta:" + emei_mac.CONTA_A + "]- Bloqueado/Negado ETH");

                    byte[] envia = { 0x2D };
                    TCP_Server.EnviarDatos(IDTerminal, envia);

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ ACTIVE ]- ERRO: " + ex.Message);
            }

        }

        else if (dados_hex == "24")
        {
            // A first byte of 0x24 is an Ultra event. The socket lookup is waited on because
            // Decod_, the model and the version are all needed below.
            var dralelin_ultra = new DRALELIN_Ultra();
            var dralelin_evento = dralelin_ultra.evento_(dados);
            var dados_sock = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            string Decod_ = "DRALELIN - " + dados_sock.via_comunicacao + " " + dados_sock.ip_comunicacao;
            if (dados_sock.via_comunicacao == "GPRS") { Decod_ += " " + dados_sock.Sim_card_comunicao; }

            // Event storage is queued before the status work and before the ACK, and none of them
            // wait for it.
            new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, dralelin_evento.conta, dralelin_evento.evento, dralelin_evento.particao, dralelin_evento.us_zn, "0", Decod_, dralelin_evento.Contador_)).Start();

            // status_bin is the binary text of byte 15 from hex_binario, used only in the log and
            // console lines. A packet of 15 bytes or fewer yields an empty string instead of an
            // index error.
            string status_bin = dados.Length > 15 ? hex_binario(Microsoft.VisualBasic.Conversion.Hex(dados[15])) : "";
            if (gera_log)
            {
                text_log("[C:" + dralelin_evento.conta + " P:" + dralelin_evento.particao + " E:" + dralelin_evento.evento + " U:" + dralelin_evento.us_zn + " S:" + status_bin + "]");
            }
            Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[C:" + dralelin_evento.conta + " P:" + dralelin_evento.particao + " E:" + dralelin_evento.evento + " U:" + dralelin_evento.us_zn + " S:" + status_bin + "]- ");

            // Only models 00, 04, 05, 06, 07, 1E and 2B get a status update from the event. For
            // the others the event is stored and acknowledged, nothing more.
            if (dados_sock.modelo_ == "00" | dados_sock.modelo_ == "04" | dados_sock.modelo_ == "05" | dados_sock.modelo_ == "06" | dados_sock.modelo_ == "07" | dados_sock.modelo_ == "1E" | dados_sock.modelo_ == "2B")
            {

                // Version 30 and above reads status_1_6 and writes partitions 1 to 4, all with the
                // same sirene_tocando as their alarm. Below 30, status_1_4 writes partitions 1 and
                // 2 with separate alarm fields. If versao_ is not numeric text, Convert.ToInt32
                // throws and the ACK is never sent.
                if (Convert.ToInt32(dados_sock.versao_) >= 30)
                {
                    var status_1_6 = dralelin_evento.status_1_6;

                    Funcoes.Parametros_painel parametros = new();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL RECEBIDO ]-");

                    parametros.falha = status_1_6.problema;
                    parametros.SQL_Complementar +=
                       " Update particoes set status_=" + status_1_6.particao_A_status + ", alarme=" + status_1_6.sirene_tocando + " ";
                    parametros.SQL_Complementar +=
                       "where (id_cliente=" + dados_sock.id_cliente + ") and (numero_particao =1);";

                    parametros.SQL_Complementar +=
                       " Update particoes set status_=" + status_1_6.particao_B_status + ", alarme=" + status_1_6.sirene_tocando + " ";
                    parametros.SQL_Complementar +=
                       "where (id_cliente=" + dados_sock.id_cliente + ") and (numero_particao =2);";

                    parametros.SQL_Complementar +=
                       " Update particoes set status_=" + status_1_6.particao_C_status + ", alarme=" + status_1_6.sirene_tocando + " ";
                    parametros.SQL_Complementar +=
                       "where (id_cliente=" + dados_sock.id_cliente + ") and (numero_particao =3);";

                    parametros.SQL_Complementar +=
                       " Update particoes set status_=" + status_1_6.particao_D_status + ", alarme=" + status_1_6.sirene_tocando + " ";
                    parametros.SQL_Complementar +=
                       "where (id_cliente=" + dados_sock.id_cliente + ") and (numero_particao =4);";

                    new Task(() => Funcoes_Eventos_.MonitorarPainel(dados_sock.id_cliente, parametros)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL ATUALIZADO]-");

                }

                else if (Convert.ToInt32(dados_sock.versao_) < 30)
                {
                    var status_1_4 = dralelin_evento.status_1_4;

                    Funcoes.Parametros_painel parametros = new();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL RECEBIDO ]-");

                    parametros.falha = status_1_4.problemas;
                    parametros.SQL_Complementar +=
                       " Update particoes set status_=" + status_1_4.particao_A_status + ", alarme=" + status_1_4.sirene_principal + " ";
                    parametros.SQL_Complementar +=
                       "where (id_cliente=" + dados_sock.id_cliente + ") and (numero_particao =1);";

                    parametros.SQL_Complementar +=
                       " Update particoes set status_=" + status_1_4.particao_B_status + ", alarme=" + status_1_4.sirene_b_tocando + " ";
                    parametros.SQL_Complementar +=
                       "where (id_cliente=" + dados_sock.id_cliente + ") and (numero_particao =2);";

                    new Task(() => Funcoes_Eventos_.MonitorarPainel(dados_sock.id_cliente, parametros)).Start();
                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL ATUALIZADO]-");

                }

            }

            // The Ultra event ACK is two bytes with no checksum: 0x40 and the byte_keep_live
            // value, the same shape as the "40" keep-alive reply below. It is sent whether or not
            // a status update was built.
            byte[] ACK_DRALELIN;
            byte solicitacao_ = 0x40;
            byte keep_live = dralelin_ultra.byte_keep_live(Funcoes_JFL_.keep_jfl_(IDTerminal));
            ACK_DRALELIN = new byte[2] { solicitacao_, keep_live };

            TCP_Server.EnviarDatos(IDTerminal, ACK_DRALELIN);
            Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + Funcoes_JFL_.keep_jfl_(IDTerminal) + " ]-[ " + Bytes_To_String(ACK_DRALELIN) + " ]-[ACK]-");

            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

        }
        else if (dados_hex == "49")
        {
            Console.WriteLine(Console.Title + "> " + EndPointCliente + " - Solicitado Relogio! ");
            // The clock reply has three fixed lead bytes, then seconds, minutes, hour, day, month
            // and two-digit year, each passed through Dec_Byte_time, then the XOR of the nine. The
            // year digits are characters 2 and 3 of the four-digit year text. DateTime.Now is read
            // separately for each field.
            byte SYNC1 = 0xB3;
            byte SYNC2 = 0xCA;
            byte SYNC3 = 0xDB;
            byte SEGUNDOS = Dec_Byte_time(DateTime.Now.Second);
            byte MINUTOS = Dec_Byte_time(DateTime.Now.Minute);
            byte HORA = Dec_Byte_time(DateTime.Now.Hour);
            byte DIA = Dec_Byte_time(DateTime.Now.Day);
            byte MES = Dec_Byte_time(DateTime.Now.Month);
            byte ANO = Dec_Byte_time(Convert.ToInt32(Convert.ToString(DateTime.Now.Year).Substring(2, 2)));
            byte crc = (byte)(SYNC1 ^ SYNC2 ^ SYNC3 ^ SEGUNDOS ^ MINUTOS ^ HORA ^ DIA ^ MES ^ ANO ^ 0x00);
            byte[] ACK_DRALELIN = { SYNC1, SYNC2, SYNC3, SEGUNDOS, MINUTOS, HORA, DIA, MES, ANO, crc };

            TCP_Server.EnviarDatos(IDTerminal, ACK_DRALELIN);
            Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + Bytes_To_String(ACK_DRALELIN) + " ]-[ RELOGIO ENVIADO M300 ]-");

        }
        else if (dados_hex == "40")
        {
            // The Ultra keep-alive reply is two bytes, 0x40 and the byte_keep_live value, with no
            // checksum. ultimo_keep_live starts only after the reply has been sent.
            var dralelin_ultra = new DRALELIN_Ultra();

            byte solicitacao_ = 0x40;
            byte keep_live = dralelin_ultra.byte_keep_live(Funcoes_JFL_.keep_jfl_(IDTerminal));

            byte[] ACK_DRALELIN = { solicitacao_, keep_live };

            TCP_Server.EnviarDatos(IDTerminal, ACK_DRALELIN);

            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

            Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + Funcoes_JFL_.keep_jfl_(IDTerminal) + " ]-[ " + Bytes_To_String(ACK_DRALELIN) + " ] - KEEP LIVE - OK ");

        }
        else if (dados_hex == "2A")
        {
            var dralelin_m300 = new DRALELIN_M300();
            // IMEI_M300 extracts the only value this branch reads from the packet; testa_emai_mac
            // checks it.
            string IMEI = dralelin_m300.IMEI_M300(dados);

            // A registered IMEI is answered 0x2B; an unknown one is recorded as pending and
            // answered 0x2D.
            if (Task.Factory.StartNew(() => Funcoes_.testa_emai_mac(IMEI)).Result == true)
            {
                TCP_Server.EnviarDatos(IDTerminal, new byte[] { 0x2B });
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ M300 ]- EMEI: " + IMEI + " - OK ");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ M300 ]- EMEI: " + IMEI + " - Bloqueado/Negado ");

                // Only the IMEI comes from the packet. The other fields are fixed texts: "-" for
                // MAC and serial, "AAAA" as account, "F0" as model and "--" as version.
                new Task(() => Funcoes_.add_modulo_novo_pendente(ip, IMEI, "-", "-", "AAAA", "2", "F0", "--")).Start();

                TCP_Server.EnviarDatos(IDTerminal, new byte[] { 0x2D });
            }

        }
        else if (dados_hex == "41")
        {
            // A first byte of 0x41 is an M300 status. Status_M300 gives the version, PGM1, PGM2,
            // signal and CHIP, which go to MonitorarPainel for the stored client.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            var dralelin_m300 = new DRALELIN_M300();
            var m_300_status = dralelin_m300.Status_M300(dados);

            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

            Funcoes.Parametros_painel parametros = new();
            parametros.Painel_Versao = m_300_status.VERSAO;
            parametros.PGM_status_PGM1 = m_300_status.PGM1;
            parametros.PGM_status_PGM2 = m_300_status.PGM2;
            parametros.Nivel_sinal_GSM = (decimal)m_300_status.Sinal;
            // CHIP goes to Conexao_SIM_CARD exactly as parsed, without the 0→1 and 1→2 translation
            // the Ultra branches apply.
            parametros.Conexao_SIM_CARD = m_300_status.CHIP;

            new Task(() => Funcoes_Eventos_.MonitorarPainel(d_socket.id_cliente, parametros)).Start();

            Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO M300 ATUALIZADO]-");

            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

        }
        else if (dados_hex == "61")
        {
            // A first byte of 0x61 is only logged: no reply and no task.
            Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ NÃO RECONHECIDO ]- ");
        }
        else if (dados_hex == "23") //painel pergunta conta
        {
            // A first byte of 0x23 carries the M300 account. testa_conexao checks the stored
            // EMEI_MAC of this socket, not a value from the packet.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            var dralelin_m300 = new DRALELIN_M300();
            string conta = dralelin_m300.Conta_M300(dados);

            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
            if (Funcoes_.testa_conexao(d_socket.EMEI_MAC) == false) { new Task(() => Funcoes_Eventos_.add_evento(IDTerminal, EndPointCliente, conta, "R250", "00", "000", "0", "JFL - Interno", "0")).Start(); }
            // The terminal is answered with 0x40 only when the connection is stored on the
            // account. Otherwise nothing is sent back.
            bool trata_conta = Task.Factory.StartNew(() => Funcoes_JFL_.atualiza_conexao_jfl(conta, IDTerminal, ip, porta, true, "", "", "", 0, 0, 0)).Result;
            if (trata_conta == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " - " + conta + " - Conectada!  --");
                TCP_Server.EnviarDatos(IDTerminal, new byte[] { 0x40 });
                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " - " + conta + " - Não conectou!  --");
            }

        }
        else if (dados_hex == "F0")
        {
            // modelo is the hex text of the first byte, so in this branch it is always "F0";
            // version and operator are passed as "0". The 0x41 reply is sent whether or not the
            // adjustment succeeded.
            string modelo = Microsoft.VisualBasic.Conversion.Hex(dados[0]);
            bool Ajusta_modulo = Task.Factory.StartNew(() => Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, modelo, "0", "0")).Result;
            if (Ajusta_modulo == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---[ " + modelo + " ] - Modelo Ajustado ! ---");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---Erro ao Ajustar! ---");
            }
            TCP_Server.EnviarDatos(IDTerminal, new byte[] { 0x41 });
        }
        else if (dados_hex == "CD")
        {
            // The same steps apply here with modelo always "CD", including the unconditional 0x41
            // reply.
            string modelo = Microsoft.VisualBasic.Conversion.Hex(dados[0]);
            bool Ajusta_modulo = Task.Factory.StartNew(() => Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, modelo, "0", "0")).Result;
            if (Ajusta_modulo == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---[ " + modelo + " ] - Modelo Ajustado ! ---");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---Erro ao Ajustar! ---");
            }
            TCP_Server.EnviarDatos(IDTerminal, new byte[] { 0x41 });
        }
        else if (dados_hex == "AB")
        {
            // The same steps apply here with modelo always "AB", including the unconditional 0x41
            // reply.
            string modelo = Microsoft.VisualBasic.Conversion.Hex(dados[0]);
            bool Ajusta_modulo = Task.Factory.StartNew(() => Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, modelo, "0", "0")).Result;
            if (Ajusta_modulo == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---[ " + modelo + " ] - Modelo Ajustado ! ---");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---Erro ao Ajustar! ---");
            }
            TCP_Server.EnviarDatos(IDTerminal, new byte[] { 0x41 });
        }
        else if (dados_hex == "3F")
        {
            // modelo is always "3F" here. Unlike the three branches above, nothing is sent back;
            // only ultimo_keep_live is started.
            string modelo = Microsoft.VisualBasic.Conversion.Hex(dados[0]);
            bool Ajusta_modulo = Task.Factory.StartNew(() => Funcoes_JFL_.ajusta_modelo_jfl(IDTerminal, ip, porta, modelo, "0", "0")).Result;
            if (Ajusta_modulo == true)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---[ " + modelo + " ] - Modelo Ajustado ! ---");
            }
            else
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---Erro ao Ajustar! ---");
            }
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
        }
        else if (dados_hex == "93")
        {
            // A first byte of 0x93 is the M300 Ethernet status, parsed by Status_M300_ETH. v_sim
            // maps SIM_Card 0 to 1 and 1 to 2, and any other value to 0.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            var dralelin_m300 = new DRALELIN_M300();
            var status_088 = dralelin_m300.Status_M300_ETH(dados);

            Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---[ RESPOSTA RECEBIDA! ]---");

            int via = 0;
            int v_sim = 0;

            if (status_088.Detalhes.SIM_Card == 0) { v_sim = 1; }
            if (status_088.Detalhes.SIM_Card == 1) { v_sim = 2; }

            Funcoes.Parametros_painel parametros = new();
            parametros.Nivel_sinal_GSM = Convert.ToDecimal(status_088.Nivel_Sinal);
            // via is never changed in this branch, so Conexao_VIA_IP is always sent as 0.
            parametros.Conexao_VIA_IP = via;
            parametros.Conexao_SIM_CARD = v_sim;
            new Task(() => Funcoes_Eventos_.MonitorarPainel(d_socket.id_cliente, parametros)).Start();
            Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO MODULO ATUALIZADO]-");

            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

        }
        else if (dados_hex == "36")
        {
            // A first byte of 0x36 is a full panel answer, handled according to the stored version
            // read as a number. Below 30 the handling splits on model "08"; 30 and above uses
            // Trata_Resp_Active_v3_v4.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            if (Convert.ToInt32(d_socket.versao_) < 30)
            {
                if (d_socket.modelo_ == "08")
                {
                    var dralelin_m300 = new DRALELIN_M300();
                    var resp_088 = dralelin_m300.Trata_Resp_M300(dados);

                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---[ " + resp_088.DATA_TIME + " ]---");

                    // For model 08 only ST 3 and 4 change anything: 3 sets PGM 1 to 1 and 4 sets
                    // it to 0, through status_pgm. ST 1, 2 or any other value leaves it as is.
                    if (resp_088.ST != 1 && resp_088.ST != 2)
                    {
                        if (resp_088.ST == 3)
                        {
                            new Task(() => Funcoes_Eventos_.status_pgm(d_socket.conta_, 1, 1)).Start();
                        }
                        else if (resp_088.ST == 4)
                        {
                            new Task(() => Funcoes_Eventos_.status_pgm(d_socket.conta_, 1, 0)).Start();
                        }
                    }

                }
                else
                {
                    var dralelin_ultra = new DRALELIN_Ultra();
                    // Trata_Resp_Active_v2 gives the PB problem flags, BAT_Nivel, DATA_TIME, the
                    // OT flags, the ST PGMs and partitions, and the ZN, BP and PM zone groups.
                    var resp_088 = dralelin_ultra.Trata_Resp_Active_v2(dados);

                    Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL RECEBIDO ]-");

                    Funcoes.Parametros_painel parametros = new();
                    parametros.Bateria = resp_088.PB.BAT;
                    parametros.AC = resp_088.PB.AC;
                    parametros.Ethernet = resp_088.PB.Ethernet;
                    parametros.GPRS = resp_088.PB.GPRS;
                    parametros.Sirene = resp_088.PB.Sirene;
                    parametros.Teclado = resp_088.PB.Teclado;
                    parametros.supervisao_sensor = resp_088.PB.Sensores;
                    parametros.Bateria_painel_nivel = (decimal)resp_088.BAT_Nivel;

                    parametros.data_hora_painel = resp_088.DATA_TIME.ToString();

                    // saida_auxiliar is set to 1 only when AUX_Ativo is 0. Otherwise it keeps the
                    // value a new Parametros_painel starts with.
                    if (resp_088.OT.AUX_Ativo == 0) { parametros.saida_auxiliar = 1; }

                    parametros.SMS = resp_088.OT.SMS_Normal;
                    parametros.modulo_celular = resp_088.OT.Mod_celular_problema;

                    parametros.PGM_status_PGM1 = resp_088.ST.PGM1;
                    parametros.PGM_status_PGM2 = resp_088.ST.PGM2;
                    parametros.PGM_status_PGM3 = resp_088.ST.PGM3;
                    parametros.PGM_status_PGM4 = resp_088.ST.PGM4;
                    // Both partitions are written with alarme=0 and the raw Particao_A and
                    // Particao_B values, without converte_status_particao.
                    parametros.SQL_Complementar +=
                        " Update particoes set status_=" + resp_088.ST.Particao_A + ", alarme=0 ";
                    parametros.SQL_Complementar +=
                        "where (id_cliente=" + d_socket.id_cliente + ") and (numero_particao =1); ";

                    parametros.SQL_Complementar +=
                        " Update particoes set status_=" + resp_088.ST.Particao_B + ", alarme=0 ";
                    parametros.SQL_Complementar +=
                        "where (id_cliente=" + d_socket.id_cliente + ") and (numero_particao =2); ";

                    // Each ConverterStatusZona call returns the text for one zone from its ZN
                    // status, BP value and anulavel flag. Zones 1-8 use ZN1/BP1/PM2, 9-16 use
                    // ZN2/BP2/PM3, and 17-24 use ZN3/BP3/PM4.
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 1, resp_088.ZN1.zona1, resp_088.BP1.zona1, resp_088.PM2.Z1_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 2, resp_088.ZN1.zona2, resp_088.BP1.zona2, resp_088.PM2.Z2_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 3, resp_088.ZN1.zona3, resp_088.BP1.zona3, resp_088.PM2.Z3_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 4, resp_088.ZN1.zona4, resp_088.BP1.zona4, resp_088.PM2.Z4_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 5, resp_088.ZN1.zona5, resp_088.BP1.zona5, resp_088.PM2.Z5_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 6, resp_088.ZN1.zona6, resp_088.BP1.zona6, resp_088.PM2.Z6_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 7, resp_088.ZN1.zona7, resp_088.BP1.zona7, resp_088.PM2.Z7_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 8, resp_088.ZN1.zona8, resp_088.BP1.zona8, resp_088.PM2.Z8_anulavel);

                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 9, resp_088.ZN2.zona9, resp_088.BP2.zona9, resp_088.PM3.Z9_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 10, resp_088.ZN2.zona10, resp_088.BP2.zona10, resp_088.PM3.Z10_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 11, resp_088.ZN2.zona11, resp_088.BP2.zona11, resp_088.PM3.Z11_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 12, resp_088.ZN2.zona12, resp_088.BP2.zona12, resp_088.PM3.Z12_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 13, resp_088.ZN2.zona13, resp_088.BP2.zona13, resp_088.PM3.Z13_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 14, resp_088.ZN2.zona14, resp_088.BP2.zona14, resp_088.PM3.Z14_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 15, resp_088.ZN2.zona15, resp_088.BP2.zona15, resp_088.PM3.Z15_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 16, resp_088.ZN2.zona16, resp_088.BP2.zona16, resp_088.PM3.Z16_anulavel);

                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 17, resp_088.ZN3.zona17, resp_088.BP3.zona17, resp_088.PM4.Z17_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 18, resp_088.ZN3.zona18, resp_088.BP3.zona18, resp_088.PM4.Z18_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 19, resp_088.ZN3.zona19, resp_088.BP3.zona19, resp_088.PM4.Z19_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 20, resp_088.ZN3.zona20, resp_088.BP3.zona20, resp_088.PM4.Z20_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 21, resp_088.ZN3.zona21, resp_088.BP3.zona21, resp_088.PM4.Z21_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 22, resp_088.ZN3.zona22, resp_088.BP3.zona22, resp_088.PM4.Z22_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 23, resp_088.ZN3.zona23, resp_088.BP3.zona23, resp_088.PM4.Z23_anulavel);
                    parametros.SQL_Complementar += ConverterStatusZona(d_socket.id_cliente, 24, resp_088.ZN3.zona24, resp_088.BP3.zona24, resp_088.PM4.Z24_anulavel);

                    new Task(() => Funcoes_Eventos_.MonitorarPainel(d_socket.id_cliente, parametros)).Start();
                    Console.WriteLine(Console.Title + "> " + IDTerminal + " -[ STATUS DO PAINEL ATUALIZADO]-");

                }

            }
            else if (Convert.ToInt32(d_socket.versao_) >= 30)
            {
                var dralelin_ultra = new DRALELIN_Ultra();
                // Trata_Resp_Active_v3_v4 gives four problem groups, PGM1-4, the battery level,
                // panel time, partition statuses A-D as hex text, a zone array read from index 1
                // to 32, and the electrifier value.
                var resp_088 = dralelin_ultra.Trata_Resp_Active_v3_v4(dados);

                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL RECEBIDO ]-");

                Funcoes.Parametros_painel parametros = new();
                parametros.cabo_rede = resp_088.problema1.cabo_ethernet;
                parametros.bateria_rf = resp_088.problema1.bateria_rf;
                parametros.DHCP = resp_088.problema1.DHCP;
                parametros.modulo_celular = resp_088.problema1.modulo_gsm;
                parametros.SMS = resp_088.problema1.sms;
                parametros.saida_auxiliar = resp_088.problema1.sobrecarga_aux;
                parametros.supervisao_sensor = resp_088.problema1.supervisao_rf;
                parametros.tamper = resp_088.problema1.tamper;
                parametros.AC = resp_088.problema2.AC;
                parametros.Bateria = resp_088.problema2.bateria;
                parametros.Curto = resp_088.problema2.curto_zona;
                parametros.Ethernet = resp_088.problema2.ethernet;
                parametros.GPRS = resp_088.problema2.GPRS;
                parametros.Linha_telefonica = resp_088.problema2.linha_telefonica;
                parametros.Sirene = resp_088.problema2.sirene;
                parametros.Teclado = resp_088.problema2.teclado;
                parametros.Bateria_invertida_curto = resp_088.problema3.bateria_invertida_curto;
                parametros.Autenticacao_rede_sem_fio = resp_088.problema3.falha_na_autenticacao_wifi;
                parametros.Rede_AC_Teclado = resp_088.problema3.falta_ac_teclado;
                parametros.Servidor_DNS = resp_088.problema3.problema_dns;
                parametros.IP_destino_1 = resp_088.problema3.problema_ip_1;
                parametros.IP_destino_2 = resp_088.problema3.problema_ip_2;
                parametros.Senha_rede_sem_fio = resp_088.problema3.senha_wifi_invalida;
                parametros.conflito_ip = resp_088.problema4.conflito_ip;
                parametros.Nivel_sinal_celular = resp_088.problema4.nivel_sinal_gsm;
                parametros.DDNS = resp_088.problema4.problema_ddns;
                parametros.Modulo_ethernet = resp_088.problema4.problema_modulo_ethernet;
                parametros.SSID_nao_encontrado = resp_088.problema4.problema_SSID_nao_encontrado_wifi;
                parametros.Conexao_SIM_CARD = resp_088.problema4.sim_card_invalido;
                parametros.PGM_status_PGM1 = resp_088.PGMs.PGM1_Acionada;
                parametros.PGM_status_PGM2 = resp_088.PGMs.PGM2_Acionada;
                parametros.PGM_status_PGM3 = resp_088.PGMs.PGM3_Acionada;
                parametros.PGM_status_PGM4 = resp_088.PGMs.PGM4_Acionada;
                parametros.Bateria_painel_nivel = (decimal)resp_088.Bateria_nivel;

                parametros.data_hora_painel = resp_088.DATA_HORA.ToString();

                // Each of partitions 1 to 4 gets an UPDATE even when its status is 0. The hex text
                // is converted once per column, so Status_A "0A" is 10 for both converte calls.
                parametros.SQL_Complementar +=
                      " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(resp_088.Status_A, 16)) +
                      ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(resp_088.Status_A, 16)) + " ";
                parametros.SQL_Complementar +=
                    "where (id_cliente=" + d_socket.id_cliente + ") and (numero_particao =1); ";

                parametros.SQL_Complementar +=
                    " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(resp_088.Status_B, 16)) +
                    ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(resp_088.Status_B, 16)) + " ";
                parametros.SQL_Complementar +=
                    "where (id_cliente=" + d_socket.id_cliente + ") and (numero_particao =2); ";

                parametros.SQL_Complementar +=
                    " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(resp_088.status_C, 16)) +
                    ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(resp_088.status_C, 16)) + " ";
                parametros.SQL_Complementar +=
                    "where (id_cliente=" + d_socket.id_cliente + ") and (numero_particao =3); ";
                parametros.SQL_Complementar +=
                    " Update particoes set status_=" + converte_status_particao(Convert.ToInt32(resp_088.status_D, 16)) +
                    ", alarme=" + converte_status_particao_alarme(Convert.ToInt32(resp_088.status_D, 16)) + " ";
                parametros.SQL_Complementar +=
                    "where (id_cliente=" + d_socket.id_cliente + ") and (numero_particao =4); ";

                // Each of zones 1 to 32 gets one UPDATE. Values 1-8 set status_zona to the same
                // number with permissao_anula 0; 81-88 give the same status with permissao_anula
                // 1.
                for (int x = 1; x <= 32; x++)
                {

                    int z_alarme = 0;
                    int z_status = 0;
                    int z_anulavel = 0;
                    int z_ativa = 1;

                    // Values 1 or 81 set status_alarme 2, 2 or 82 set 1, and the others leave it
                    // 0. Value 0 marks the zone inactive. A value outside these lists writes
                    // status 0, alarm 0 and anula 0 but keeps ativa 1. For example, 82 writes
                    // alarm 1, status 2 and anula 1.
                    if (Convert.ToInt32(resp_088.Zonas[x]) == 0) { z_alarme = 0; z_status = 0; z_anulavel = 0; z_ativa = 0; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 1) { z_alarme = 2; z_status = 1; z_anulavel = 0; } //aberta
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 2) { z_alarme = 1; z_status = 2; z_anulavel = 0; } //fechada
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 3) { z_status = 3; z_anulavel = 0; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 4) { z_status = 4; z_anulavel = 0; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 5) { z_status = 5; z_anulavel = 0; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 6) { z_status = 6; z_anulavel = 0; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 7) { z_status = 7; z_anulavel = 0; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 8) { z_alarme = 0; z_status = 8; z_anulavel = 0; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 81) { z_alarme = 2; z_status = 1; z_anulavel = 1; } //aberta
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 82) { z_alarme = 1; z_status = 2; z_anulavel = 1; } //fechada
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 83) { z_status = 3; z_anulavel = 1; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 84) { z_status = 4; z_anulavel = 1; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 85) { z_status = 5; z_anulavel = 1; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 86) { z_status = 6; z_anulavel = 1; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 87) { z_status = 7; z_anulavel = 1; }
                    else if (Convert.ToInt32(resp_088.Zonas[x]) == 88) { z_alarme = 0; z_status = 8; z_anulavel = 1; }

                    parametros.SQL_Complementar +=
                    " Update zonas set status_alarme=" + z_alarme +
                    ", status_zona=" + z_status +
                    ", permissao_anula=" + z_anulavel +
                    ", ativa=" + z_ativa +
                    " where (id_cliente=" + d_socket.id_cliente + ")  and (zona=" + x + ");";

                }

                parametros.Eletrificador_status = Convert.ToInt32(resp_088.Eletrificador);

                new Task(() => Funcoes_Eventos_.MonitorarPainel(d_socket.id_cliente, parametros)).Start();
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ STATUS DO PAINEL ATUALIZADO]-");

            }

            // This line and the two tasks after it run for every version and model, the model 08
            // path included.
            Console.WriteLine(Console.Title + "> " + EndPointCliente + "-[V.: " + d_socket.versao_ + " ]---RESPOSTA RECEBIDA! ---");

            new Task(() => recebe_resposta_comando(d_socket.conta_)).Start();
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

        }
        else if (dados_hex == "37")
        {
            // A first byte of 0x37 is a command answer. Below version 30 it is only logged. From
            // 30 on it is parsed and passed to resposta_comando as "CONTA;" + account + ";" +
            // Comando + ";" + Resposta.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            if (Convert.ToInt32(d_socket.versao_) < 30)
            {
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ REPOSTA DO PAINEL RECEBIDA MAS NÃO TRATADA ]-");
            }
            else if (Convert.ToInt32(d_socket.versao_) >= 30)
            {
                var dralelin_ultra = new DRALELIN_Ultra();
                var dralelin_resposta = dralelin_ultra.Trata_Resp_Active_v3_v4_senha(dados);

                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ REPOSTA DO PAINEL RECEBIDA ]-");
                Console.WriteLine(Console.Title + "> " + EndPointCliente + " -[ " + dralelin_resposta.Comando + " ] - [ " + dralelin_resposta.Resposta + " ]-");

                new Task(() => resposta_comando("CONTA;" + d_socket.conta_ + ";" + dralelin_resposta.Comando + ";" + dralelin_resposta.Resposta)).Start();

                new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();

            }
            Console.WriteLine(Console.Title + "> " + EndPointCliente + "-[V.: " + d_socket.versao_ + " ]---RESPOSTA RECEBIDA! ---");

            // These tasks run for both versions, so in the newer path ultimo_keep_live is started
            // by the inner block and again here.
            new Task(() => recebe_resposta_comando(d_socket.conta_)).Start();
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
        }
        else if (dados_hex == "CA")
        {
            // A first byte of 0xCA only confirms an answer: the account is looked up so that
            // recebe_resposta_comando can be queued.
            Console.WriteLine(Console.Title + "> " + EndPointCliente + " ---RESPOSTA RECEBIDA! ---");

            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            new Task(() => recebe_resposta_comando(d_socket.conta_)).Start();
            new Task(() => Funcoes_.ultimo_keep_live(IDTerminal, _IPEndPoint)).Start();
        }
        else if (dados_hex == "43")
        {
            // The one-byte PGM answers map as follows: 0x43 sets PGM 1 to 1, 0x4F sets PGM 1 to 0,
            // 0x83 sets PGM 2 to 1, and 0x8F sets PGM 2 to 0. Each goes through status_pgm with
            // the stored account, and none starts a keep-alive task.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            new Task(() => Funcoes_Eventos_.status_pgm(d_socket.conta_, 1, 1)).Start();
            new Task(() => recebe_resposta_comando(d_socket.conta_)).Start();
        }
        else if (dados_hex == "4F")
        {
            // This sets PGM 1 to 0 for the stored account, then queues recebe_resposta_comando.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            new Task(() => Funcoes_Eventos_.status_pgm(d_socket.conta_, 1, 0)).Start();
            new Task(() => recebe_resposta_comando(d_socket.conta_)).Start();
        }
        else if (dados_hex == "83")
        {
            // This sets PGM 2 to 1 for the stored account, then queues recebe_resposta_comando.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            new Task(() => Funcoes_Eventos_.status_pgm(d_socket.conta_, 2, 1)).Start();
            new Task(() => recebe_resposta_comando(d_socket.conta_)).Start();
        }
        else if (dados_hex == "8F")
        {
            // This sets PGM 2 to 0 for the stored account, then queues recebe_resposta_comando.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;

            new Task(() => Funcoes_Eventos_.status_pgm(d_socket.conta_, 2, 0)).Start();
            new Task(() => recebe_resposta_comando(d_socket.conta_)).Start();
        }
        else if (dados_hex == "AA")
        {
            // A first byte of 0xAA reports a failed command. Only a console line with the stored
            // account is written; no task is started.
            var d_socket = Task.Factory.StartNew(() => Funcoes_.Dados_Socket_cliente(IDTerminal)).Result;
            Console.WriteLine(Console.Title + "> " + EndPointCliente + "-[ " + d_socket.conta_ + " ]---ERRO AO PROCESSO COMANDO! ---");
        }

        // A full collection and a wait for pending finalizers run after every packet that got past
        // the empty check without throwing out of its branch. This blocks until finalizers finish,
        // not until the tasks started above finish.
        GC.Collect();
        GC.WaitForPendingFinalizers();

    }
}
