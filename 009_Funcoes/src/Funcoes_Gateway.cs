/*
 * Looks up video gateway devices, cameras, detection regions and Contact ID event definitions in
 * MySQL, and records incoming image-monitoring events. Each query method creates its own
 * _banco_dados and builds SQL by string concatenation, passing text values through Escapar and
 * splicing integers in directly. When several rows match, the last row read wins. Exceptions are
 * reported through Erro_, and the connection is then closed and disposed and a garbage collection
 * is forced. add_evento_imagens ties these together: it resolves the event type, tests for an
 * occurrence, starts background tasks that update it or capture a frame, and inserts the event
 * into two tables.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Microsoft.VisualBasic.CompilerServices;
using MySql.Data.MySqlClient;

namespace Funcoes
{
    /// <summary>
    /// Database connections are created and disposed inside each call, not held by the instance, so
    /// Dispose only concerns the handle field.
    /// </summary>
    public class Funcoes_Gateway : IDisposable
    {
        /// <summary>
        /// Every call in this class passes 0 as the code; for caught exceptions the log text is the
        /// stack trace, the separator " --|-- " and then the message.
        /// </summary>
        public delegate void Erro_EventHandler(string _funcao, int _codigo_erro, string _log);

        public delegate void Log_EventHandler(string _funcao, string _log);

        /// <summary>
        /// Holds one devices_gateway_video row filled by device(), plus values joined from
        /// particoes and clientes.
        /// </summary>
        public struct _device
        {
            public int id;

            public bool ativo;

            public int id_cliente;

            public string conta;

            public int id_particao;

            /// <summary>
            /// Holds the partition's numero_particao, or 0 when the device has no partition,
            /// because of the IFNULL in device().
            /// </summary>
            public int area;

            /// <summary>
            /// Holds the partition's status_, or 0 when the device has no partition.
            /// </summary>
            public int status_area;

            public string deviceName;

            public string protocolType;

            public string EhomeID;

            public string EhomeKey;

            public string devType;

            public string devIndex;

            public string devMode;

            public string serialNumber;

            public string firmwareVersion;

            public int videoChannelNum;

            public string devStatus;

            public bool video;

            public bool monitoramento;

            public int status_monitoramento;

            public bool monitoramento_manual;

            /// <summary>
            /// hora_inicio and hora_fim are read by a direct cast to TimeSpan, so a NULL column
            /// throws InvalidCastException; device() catches it and reports it through Erro_.
            /// </summary>
            public TimeSpan hora_inicio;

            public TimeSpan hora_fim;
        }

        /// <summary>
        /// Filled by camera(). area holds the partition number of a zone linked to the camera, or
        /// -1 when there is no such zone or the camera is not registered.
        /// </summary>
        public struct _camera
        {
            public int id;

            public string descricao;

            public int area;
        }

        /// <summary>
        /// Filled by regiao(). add_evento_imagens reads captura_frame to decide whether to grab a
        /// snapshot for events in this region.
        /// </summary>
        public struct _regiao
        {
            public int id;

            public string descricao;

            public bool captura_frame;
        }

        /// <summary>
        /// Set by the first Dispose(bool) call, so any later Dispose call does nothing.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// This handle is the only resource Dispose releases. It wraps a zero pointer.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, ownsHandle: true);

        public event Erro_EventHandler Erro_;

        public event Log_EventHandler Log_;

        /// <summary>
        /// Returns null for null input, and otherwise the string escaped by
        /// MySqlHelper.EscapeString. Because concatenation turns null into nothing, a null devIndex
        /// becomes devIndex='' in the SQL.
        /// </summary>
        private static string Escapar(string valor)
        {
            return valor == null ? null : MySqlHelper.EscapeString(valor);
        }

        /// <summary>
        /// Raises Erro_ only when a handler is attached. add_evento_imagens subscribes this method
        /// to Configuracoes.Erro_, so configuration errors are raised again through this instance's
        /// event.
        /// </summary>
        public void _Erro_(string _funcao, int _codigo_erro, string _log)
        {
            if (this.Erro_ is Erro_EventHandler erro_)
            {
                erro_(_funcao, _codigo_erro, _log);
            }
        }

        public void _Log_(string _funcao, string _log)
        {
            if (this.Log_ is Log_EventHandler log_)
            {
                log_(_funcao, _log);
            }
        }

        /// <summary>
        /// Returns the active device whose devIndex matches exactly; BINARY makes the comparison
        /// byte-wise and case-sensitive, so "ab" does not match "AB". With no row, or after an
        /// error, the default struct comes back: id 0, null strings and zero times.
        /// </summary>
        public _device device(string devIndex)
        {
            _device result = default(_device);
            _banco_dados _banco_dados = new _banco_dados();
            string str = string.Empty;
            str += "SELECT HIGH_PRIORITY  devices_gateway_video.*,";
            // The partition subqueries use IFNULL so a device without a partition yields 0. The
            // conta subquery has no IFNULL.
            str += "IFNULL((SELECT numero_particao FROM particoes where id= devices_gateway_video.id_particao ),0) as area, ";
            str += "IFNULL((SELECT  status_ FROM particoes where id= devices_gateway_video.id_particao ),0) as status_area, ";
            str += "(SELECT conta FROM clientes WHERE id=devices_gateway_video.id_cliente) as conta ";
            str += "From devices_gateway_video ";
            str = str + "where (BINARY devIndex='" + Escapar(devIndex) + "') AND (ativo=1) limit 1;";
            try
            {
                MySqlDataReader mySqlDataReader = _banco_dados.ExecuteDR(str);
                if (mySqlDataReader.HasRows)
                {
                    while (mySqlDataReader.Read())
                    {
                        result.id = Conversions.ToInteger(mySqlDataReader["id"]);
                        result.ativo = Conversions.ToBoolean(mySqlDataReader["ativo"]);
                        result.id_cliente = Conversions.ToInteger(mySqlDataReader["id_cliente"]);
                        result.area = Conversions.ToInteger(mySqlDataReader["id_cliente"]);
                        result.status_area = Conversions.ToInteger(mySqlDataReader["status_area"]);
                        result.conta = Conversions.ToString(mySqlDataReader["conta"]);
                        result.id_particao = Conversions.ToInteger(mySqlDataReader["id_particao"]);
                        result.area = Conversions.ToInteger(mySqlDataReader["area"]);
                        result.deviceName = Conversions.ToString(mySqlDataReader["deviceName"]);
                        result.protocolType = Conversions.ToString(mySqlDataReader["protocolType"]);
                        result.EhomeID = Conversions.ToString(mySqlDataReader["EhomeID"]);
                        result.EhomeKey = Conversions.ToString(mySqlDataReader["EhomeKey"]);
                        result.devType = Conversions.ToString(mySqlDataReader["devType"]);
                        result.devIndex = Conversions.ToString(mySqlDataReader["devIndex"]);
                        result.devMode = Conversions.ToString(mySqlDataReader["devMode"]);
                        result.serialNumber = Conversions.ToString(mySqlDataReader["serialNumber"]);
                        result.firmwareVersion = Conversions.ToString(mySqlDataReader["firmwareVersion"]);
                        result.videoChannelNum = Conversions.ToInteger(mySqlDataReader["videoChannelNum"]);
                        result.devStatus = Conversions.ToString(mySqlDataReader["devStatus"]);
                        result.video = Conversions.ToBoolean(mySqlDataReader["video"]);
                        result.monitoramento = Conversions.ToBoolean(mySqlDataReader["monitoramento"]);
                        result.monitoramento_manual = Conversions.ToBoolean(mySqlDataReader["monitoramento_manual"]);
                        result.status_monitoramento = Conversions.ToInteger(mySqlDataReader["status_monitoramento"]);
                        result.hora_inicio = (TimeSpan)mySqlDataReader["hora_inicio"];
                        result.hora_fim = (TimeSpan)mySqlDataReader["hora_fim"];
                    }
                }
                // Close runs only on the success path. After an exception, the cleanup is left to
                // the finally block.
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Dados Device", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                // The finally block runs on every path. GC.WaitForPendingFinalizers blocks the
                // caller until pending finalizers finish, so each lookup pays for a full
                // collection.
                _banco_dados.CloseConnection();
                _banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }

        /// <summary>
        /// Maps an event type to the codigo column of its contactid row, using the same exact
        /// BINARY match. Returns an empty string when there is no row or the query fails.
        /// </summary>
        public string converteEvento(string eventType)
        {
            string result = string.Empty;
            _banco_dados _banco_dados = new _banco_dados();
            string commandText = "SELECT HIGH_PRIORITY  * from contactid where (BINARY eventType='" + Escapar(eventType) + "') limit 1;";
            try
            {
                MySqlDataReader mySqlDataReader = _banco_dados.ExecuteDR(commandText);
                if (mySqlDataReader.HasRows)
                {
                    while (mySqlDataReader.Read())
                    {
                        result = Conversions.ToString(mySqlDataReader["codigo"]);
                    }
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Converte Evento", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                _banco_dados.CloseConnection();
                _banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }

        /// <summary>
        /// Writes the status to every devices_gateway_video row with a matching devIndex, whether
        /// active or not. The reader returned for the UPDATE is closed at once. Failures reach only
        /// Erro_, so the caller cannot tell whether any row changed.
        /// </summary>
        public void atualizaStatusDevice(string devIndex, string devStatus)
        {
            _banco_dados _banco_dados = new _banco_dados();
            try
            {
                _banco_dados.ExecuteDR("update devices_gateway_video set devStatus='" + Escapar(devStatus) + "' where (BINARY devIndex='" + Escapar(devIndex) + "');").Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Atualiza Status Device", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                _banco_dados.CloseConnection();
                _banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Finds the camera with this camera_id under a DVR host bound to gateway_id. Both values
        /// are integers, so they are concatenated into the SQL without escaping.
        /// </summary>
        public _camera camera(int gateway_id, int camera_id)
        {
            _camera result = default(_camera);
            _banco_dados _banco_dados = new _banco_dados();
            string str = string.Empty;
            str += "SELECT clientes_cftv_cameras.id, clientes_cftv_cameras.descricao, ";
            // Returns the partition number of a zone flagged camera=1 whose url_camera equals this
            // camera's id, or NULL when there is none. MySQL rejects a scalar subquery that yields
            // more than one row, so two linked zones make the query fail; the method then returns
            // a default struct with area 0, not -1.
            str += "(SELECT particoes.numero_particao from zonas LEFT JOIN particoes on zonas.id_particao=particoes.id WHERE zonas.camera=1 and zonas.url_camera = clientes_cftv_cameras.id) as area_zona_associada ";
            str += "from clientes_cftv_cameras ";
            // The WHERE test on clientes_cftv_host.gateway_id discards cameras without a host, so
            // this LEFT JOIN behaves as an inner join.
            str += "LEFT JOIN clientes_cftv_host on clientes_cftv_cameras.id_dvr = clientes_cftv_host.id ";
            str = str + "where clientes_cftv_cameras.camera_id=" + camera_id + "  and clientes_cftv_host.gateway_id=" + gateway_id + ";";
            try
            {
                MySqlDataReader mySqlDataReader = _banco_dados.ExecuteDR(str);
                if (mySqlDataReader.HasRows)
                {
                    while (mySqlDataReader.Read())
                    {
                        result.id = Convert.ToInt32(mySqlDataReader["id"]);
                        result.descricao = Convert.ToString(mySqlDataReader["descricao"]);
                        if (Convert.IsDBNull(mySqlDataReader["area_zona_associada"]))
                        {
                            result.area = -1;
                        }
                        else
                        {
                            result.area = Convert.ToInt32(mySqlDataReader["area_zona_associada"]);
                        }
                    }
                }
                else
                {
                    result.id = 0;
                    // Builds a placeholder when the camera is not registered; for example,
                    // camera_id 7 gives "Câmera 7 - Ñ Cadastrada" with id 0.
                    result.descricao = "Câmera " + camera_id + " - \u00d1 Cadastrada";
                    result.area = -1;
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Descricao Camera", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                _banco_dados.CloseConnection();
                _banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }

        /// <summary>
        /// Finds the region row for the entry of this gateway whose channel and event type match,
        /// limited to id_zona equal to regiaoID. When there is no row, regiaoID 3 yields id 0,
        /// description "Região 3" and no frame capture.
        /// </summary>
        public _regiao regiao(int gateway_id, string eventType, int channel, int regiaoID)
        {
            _regiao result = default(_regiao);
            _banco_dados _banco_dados = new _banco_dados();
            string str = string.Empty;
            str += "SELECT imagens_monitoramento_entradas_eventos.id_zona, imagens_monitoramento_entradas_eventos.descricao, ";
            str += "imagens_monitoramento_entradas_eventos.captura_frame ";
            str += "FROM imagens_monitoramento_entradas_eventos ";
            str += "LEFT JOIN imagens_monitoramento_entradas on imagens_monitoramento_entradas_eventos.id_entrada = imagens_monitoramento_entradas.id ";
            str = str + "WHERE (imagens_monitoramento_entradas.id_dipositivo=" + gateway_id + " and imagens_monitoramento_entradas.channel=" + channel + " and imagens_monitoramento_entradas.tipo_evento='" + Escapar(eventType) + "')";
            str = str + "  and (imagens_monitoramento_entradas_eventos.id_zona=" + regiaoID + ") ;";
            try
            {
                MySqlDataReader mySqlDataReader = _banco_dados.ExecuteDR(str);
                if (mySqlDataReader.HasRows)
                {
                    while (mySqlDataReader.Read())
                    {
                        result.id = Convert.ToInt32(mySqlDataReader["id_zona"]);
                        result.descricao = Convert.ToString(mySqlDataReader["descricao"]);
                        result.captura_frame = Convert.ToBoolean(mySqlDataReader["captura_frame"]);
                    }
                }
                else
                {
                    result.id = 0;
                    result.descricao = "Região " + regiaoID;
                    result.captura_frame = false;
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Descricao Camera", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                _banco_dados.CloseConnection();
                _banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }

        /// <summary>
        /// Reads the contactid row for the event type into Funcoes_Eventos.Detalhes, again with an
        /// exact BINARY match.
        /// </summary>
        public Funcoes_Eventos.Detalhes tipo_evento(string eventType)
        {
            Funcoes_Eventos.Detalhes result = default(Funcoes_Eventos.Detalhes);
            _banco_dados _banco_dados = new _banco_dados();
            string commandText = "SELECT HIGH_PRIORITY  * FROM contactid WHERE (BINARY eventType='" + Escapar(eventType) + "') limit 1;";
            try
            {
                MySqlDataReader mySqlDataReader = _banco_dados.ExecuteDR(commandText);
                if (mySqlDataReader.HasRows)
                {
                    while (mySqlDataReader.Read())
                    {
                        result.tipo = Conversions.ToInteger(mySqlDataReader["tipo"]);
                        // The som field is always 0 here, whatever the row holds.
                        result.som = 0;
                        // ocorrencia and ordem_servico become true only when the column equals
                        // exactly 1. A value such as 2 leaves them at their default of false.
                        if (Conversions.ToInteger(mySqlDataReader["ocorrencia"]) == 1)
                        {
                            result.ocorrencia = true;
                        }
                        if (Conversions.ToInteger(mySqlDataReader["ordem_servico"]) == 1)
                        {
                            result.ordem_servico = true;
                        }
                        result.sub_grupo = Conversions.ToInteger(mySqlDataReader["sub_grupo"]);
                        result.codigo = Convert.ToString(mySqlDataReader["codigo"]);
                        result.descricao = Convert.ToString(mySqlDataReader["descricao"]);
                        // The prioridade column is stored in prioridade_4_2.
                        result.prioridade_4_2 = Conversions.ToInteger(mySqlDataReader["prioridade"]);
                        result.protocolo = Conversions.ToInteger(mySqlDataReader["protocolo"]);
                    }
                }
                else
                {
                    // When no row matches, codigo and descricao become empty strings. If an
                    // exception is thrown instead, the struct stays at its default, and those two
                    // fields are null.
                    result.tipo = 0;
                    result.som = 0;
                    result.ordem_servico = false;
                    result.ocorrencia = false;
                    result.sub_grupo = 0;
                    result.codigo = "";
                    result.descricao = "";
                    result.prioridade_4_2 = 0;
                    result.protocolo = 0;
                }
                mySqlDataReader.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("TIPO EVENTO", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                _banco_dados.CloseConnection();
                _banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }

        /// <summary>
        /// Records one image-monitoring event. particao_ must parse as an integer and, for tipo 5,
        /// validador must parse as an Int32. Both conversions happen before the try block, so bad
        /// input throws straight to the caller and nothing is inserted.
        /// </summary>
        public void add_evento_imagens(int gateway_id, string conta, string eventType, string particao_, string validador, int regiaoID, string decodificadora, string linha, string Contador)
        {
            _banco_dados _banco_dados = new _banco_dados();
            string text = "";
            // Subscribing _Erro_ here lets errors raised while loading the parameters surface
            // through this instance's Erro_ event.
            Configuracoes configuracoes = new Configuracoes();
            configuracoes.Erro_ += _Erro_;
            Configuracoes.parametros_ parametros_ = configuracoes.configuracoes();
            Funcoes_Eventos funcoes_Eventos = new Funcoes_Eventos();
            Funcoes_Eventos._dados_cliente _dados_cliente = funcoes_Eventos.dados_cliente(conta);
            Funcoes_Eventos.Detalhes detalhes = tipo_evento(eventType);
            string argumento = string.Empty;
            // This first test runs with criarNova false and an empty argument. Its occurrence id
            // is what the background tasks in the switch pass to muda_ocorrencia.
            Funcoes_Eventos._ocorrencia _ocorrencia = funcoes_Eventos.Testa_Ocorrencia(criarNova: false, parametros_, _dados_cliente, detalhes, Conversions.ToInteger(particao_), argumento);
            // Tipos 0, 1, 3, 4 and 10 each start a task that calls muda_ocorrencia(id, 1); any
            // other tipo except 5 starts no task. The tasks are not awaited, so they may run after
            // the inserts below. Their delegates capture the _ocorrencia variable itself, which is
            // reassigned after the switch, so the id they use is whatever the variable holds when
            // they run.
            switch (detalhes.tipo)
            {
                case 0:
                    new Task(delegate
                    {
                        funcoes_Eventos.muda_ocorrencia(_ocorrencia.id, 1);
                    }).Start();
                    break;
                case 1:
                    new Task(delegate
                    {
                        funcoes_Eventos.muda_ocorrencia(_ocorrencia.id, 1);
                    }).Start();
                    break;
                case 3:
                    new Task(delegate
                    {
                        funcoes_Eventos.muda_ocorrencia(_ocorrencia.id, 1);
                    }).Start();
                    break;
                case 4:
                    new Task(delegate
                    {
                        funcoes_Eventos.muda_ocorrencia(_ocorrencia.id, 1);
                    }).Start();
                    break;
                // For video events, validador is read as the camera number. Sub_grupo 40 adds the
                // region: the argument becomes "camera description - region description", and a
                // camera linked to a zone replaces the partition with that zone's number.
                case 5:
                    {
                        _camera _camera = camera(gateway_id, Convert.ToInt32(validador));
                        if (detalhes.sub_grupo == 40)
                        {
                            _regiao _regiao = regiao(gateway_id, eventType, Convert.ToInt32(validador), regiaoID);
                            argumento = _camera.descricao + " - " + _regiao.descricao;
                            if (parametros_.HLS_captura_frame && _regiao.captura_frame)
                            {
                                string hls_server = "http://" + parametros_.HLS_server_host + ":" + parametros_.HLS_server_port + "/image/?key=" + parametros_.HLS_key + "&cam=" + _camera.id;
                                // A slash is appended to the capture directory here because _Frame
                                // appends only the file name.
                                string file_frame = parametros_.HLS_dir_captura_frames + "/";
                                string legenda = argumento;
                                // A snapshot is taken only when frame capture is enabled both in
                                // the parameters and on the region row.
                                new Task(delegate
                                {
                                    _Frame(hls_server, legenda, file_frame, _ocorrencia.id);
                                }).Start();
                            }
                            if (_camera.area != -1)
                            {
                                particao_ = _camera.area.ToString();
                            }
                        }
                        // The occurrence is marked with the video flag and the camera id even when
                        // sub_grupo is not 40.
                        new Task(delegate
                        {
                            funcoes_Eventos.muda_ocorrencia(_ocorrencia.id, 1, video: true, _camera.id);
                        }).Start();
                        break;
                    }
                case 10:
                    new Task(delegate
                    {
                        funcoes_Eventos.muda_ocorrencia(_ocorrencia.id, 1);
                    }).Start();
                    break;
            }
            if (parametros_.imagens_monitoramento_todos_eventos)
            {
                detalhes.tipo = 10;
            }
            // This second test runs with criarNova true. It uses the partition and argument
            // that may have been changed in case 5, and tipo 10 when every event is configured to
            // count.
            _ocorrencia = funcoes_Eventos.Testa_Ocorrencia(criarNova: true, parametros_, _dados_cliente, detalhes, Conversions.ToInteger(particao_), argumento);
            // Pads single-digit partitions to two characters: "3" becomes "03", while "12" is left
            // unchanged. This happens after the second occurrence test, so only the stored text is
            // padded.
            if (particao_.Length == 1)
            {
                particao_ = particao_.Insert(0, "0");
            }
            // Sends two INSERTs with identical values, one into eventos_chegada and one into
            // eventos_buffer, as a single command. The time is taken from the server's now(), and
            // tipo and som are the values from tipo_evento, with the tipo 10 override applied.
            text += "INSERT INTO eventos_chegada(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som, contador) ";
            text = text + "VALUE (" + _dados_cliente.id_cliente + ", " + _ocorrencia.id + ", now() ,'" + Escapar(conta) + "','" + Escapar(detalhes.codigo) + "','" + Escapar(particao_) + "','" + Escapar(validador) + "','" + Escapar(decodificadora) + "','" + Escapar(linha) + "','" + Escapar(argumento) + "','" + detalhes.tipo + "','" + detalhes.som + "', '" + Escapar(Contador) + "'); ";
            text += "INSERT INTO eventos_buffer(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som, contador) ";
            text = text + "VALUE (" + _dados_cliente.id_cliente + ", " + _ocorrencia.id + ", now() ,'" + Escapar(conta) + "','" + Escapar(detalhes.codigo) + "','" + Escapar(particao_) + "','" + Escapar(validador) + "','" + Escapar(decodificadora) + "','" + Escapar(linha) + "','" + Escapar(argumento) + "','" + detalhes.tipo + "','" + detalhes.som + "', '" + Escapar(Contador) + "'); ";
            try
            {
                int linhas = _banco_dados.ExecuteSQL(text);
                // A count of 0 logs "ADD EVENTO FALHOU" with the full field names, and a count of
                // 1 or more logs "ADD EVENTO". A negative count logs nothing.
                if (linhas == 0)
                {
                    Log_?.Invoke("ADD EVENTO FALHOU", "CONTA: " + conta + ", EVENTO: " + detalhes.codigo + ", PARTICAO: " + particao_ + ", ARGUMENTO: " + argumento + ", VIA: " + decodificadora + ", " + linha);
                }
                else if (linhas >= 1)
                {
                    Log_?.Invoke("ADD EVENTO", "CONT: " + conta + ", EVT: " + detalhes.codigo + ", PART: " + particao_ + ", ARG: " + argumento + ", VIA: " + decodificadora + ", " + linha);
                }
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("ERRO ADD EVENTOS IMAGENS", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                _banco_dados.CloseConnection();
                _banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Runs inside a task started by add_evento_imagens. It saves the frame under a fresh GUID
        /// name, for example directory + "&lt;guid&gt;.jpg", and stores only the GUID, without the
        /// extension, in fotos_ocorrencias.imagem.
        /// </summary>
        private void _Frame(string url, string legenda, string diretorio, int idOcorrencia)
        {
            string text = Guid.NewGuid().ToString();
            string filename = diretorio + text + ".jpg";
            if (new CapturaFrame.CapturaFrame().frame_jpeg(url, legenda, filename))
            {
                string text2 = "";
                // On a successful capture, sets fotos=1 on the occurrence and adds a photo row
                // with id_fiscal 0 and the caption as its description, both in one command.
                text2 = text2 + "UPDATE ocorrencias SET fotos=1 WHERE (id=" + idOcorrencia + ");";
                text2 += "INSERT INTO fotos_ocorrencias (id_ocorrencia,id_fiscal,data,imagem,descricao ) VALUE ";
                text2 = text2 + "(" + idOcorrencia + "," + 0 + ",now(),'" + text + "','" + Escapar(legenda) + "'); ";
                new _banco_dados().ExecuteSQL(text2);
                Log_?.Invoke("IMAGENS", "Frame Capturado...");
            }
            else
            {
                Erro_?.Invoke("Captura Frame", 0, "Ocorreu um erro ao capturar o frame.");
            }
        }

        /// <summary>
        /// Releases the handle only when called from Dispose(); the disposed flag makes any
        /// repeated call return without doing anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    handle.Dispose();
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // SuppressFinalize tells the runtime not to run a finalizer for this instance.
            GC.SuppressFinalize(this);
        }
    }
}
