/*
 * Loads the one row of the configuracoes table into a parametros_ value. configuracoes() opens a
 * _banco_dados connection, reads the row through a data reader and copies each column into the
 * matching struct field. Several fields read columns under other names. Any exception during the
 * copy is reported through Erro_, and the connection is closed in finally before the struct is
 * returned. Dispose releases a SafeFileHandle held by the instance, guarded by the disposed flag
 * so repeat calls do nothing.
 */
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;

namespace Funcoes
{
    /// <summary>
    /// Callers create an instance, subscribe to Erro_ if they want failure reports, call
    /// configuracoes() and then dispose. Each call opens its own connection, so instances hold no
    /// database state between calls.
    /// </summary>
    public class Configuracoes : IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool) after the first run so that later Dispose calls return at once
        /// instead of disposing handle again.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle true. Its only use is being disposed in Dispose(bool).
        /// </summary>
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        /// <summary>
        /// Plain value type filled column by column by configuracoes(). Because it is a struct,
        /// each caller gets its own copy. Changing a field there does not write back to the
        /// database or affect other callers. Fields that configuracoes() does not assign keep their
        /// defaults: false, 0 or null.
        /// </summary>
        public struct parametros_
        {
            public bool backup;
            public bool backup_completo;
            public string backup_hora;

            public bool supervisao_automatica;
            public string falha_0;
            public string falha_1;
            public string falha_2;
            public string falha_3;
            public string falha_4;
            public string falha_5;
            public string falha_6;
            public string falha_7;
            public string falha_8;
            public string falha_9;
            public string falha_10;
            public string falha_11;

            /// <summary>
            /// Read from the column controlar_atrasos, not controla_atrasos.
            /// </summary>
            public bool controla_atrasos;
            public int tempo_supervisao;

            public bool analise_ocorrencias;

            public bool analise_disparos;
            public bool analise_acessos;
            public int periodo_horas_disparos;
            public int numero_disparos;
            public string hora_processamento;
            public string ordem_servico_disparo_falso;
            public string ordem_servico_disparo_cliente;
            public string falha_12;

            public bool analise_preditiva;
            public int analise_preditiva_contador;
            public int analise_preditiva_intervalos;
            public bool ordem_servico_preditiva_sistema;

            public bool sms_envio;
            public bool sms_enviar_ocorrencias;
            public bool sms_enviar_ocorrencias_atrasos;
            public bool sms_enviar_ocorrencias_atrasos_receber_resposta;
            public bool sms_enviar_ocorrencias_alarmes;
            public bool sms_enviar_ocorrencias_acessos;
            public bool sms_enviar_ocorrencias_especiais;
            public bool sms_enviar_interno;

            public bool procedimentos_controlar_tempo;
            public bool procedimentos_permitir_tolerancia;
            public bool procedimentos_alertar_na_estacao;
            public bool procedimentos_alertar_no_app;
            public bool procedimentos_alertar_supervisor;
            public int procedimentos_tempo_atendimento;
            public int procedimentos_tempo_procedimento;
            public int procedimentos_tempo_tatico_aceitar;
            public int procedimentos_tempo_tatico_deslocamento;
            public int procedimentos_tempo_tatico_vistoria;
            public int procedimentos_tempo_tatico_ronda;
            public int procedimentos_tempo_tatico_tarefa;
            public int procedimentos_tempo_tolerancia;

            public bool notificacoes_enviar;
            public bool notificacoes_enviar_ocorrencias;
            public bool notificacoes_enviar_ocorrencias_atraso;
            public bool notificacoes_enviar_ocorrencias_alarmes;
            public bool notificacoes_enviar_ocorrencias_acesso;
            public bool notificacoes_enviar_ocorrencias_especiais;
            public bool notificacoes_enviar_interno;

            /// <summary>
            /// ocorrencias_atendimento_automatico and ocorrencias_tempo_espera_antendimento are
            /// read from the columns atendimento_automatico and tempo_espera_antendimento, without
            /// the ocorrencias_ prefix.
            /// </summary>
            public bool ocorrencias_atendimento_automatico;
            public bool ocorrencias_tempo_espera_antendimento;
            public bool mod_monitoramento_compartilhado;
            public bool monitoramento_comportilhado;
            public bool monitoramento_fechar_ocorrencias_lote;

            public string email_cabecalho;
            public string email_mensagem;
            public string email_assinatura;

            public string cloud_id_empresa;
            public string cloud_senha_empresa;
            public string cloud_url;

            /// <summary>
            /// The HLS_ fields are read from columns prefixed imagens_. For example, HLS_ativo
            /// comes from imagens_ativo and HLS_server_port from imagens_port. Renaming a field
            /// here does not change which column feeds it.
            /// </summary>
            public bool HLS_ativo;
            public string HLS_key;
            public bool HLS_captura_frame;
            public bool HLS_captura_frame_camera_associada;
            public string HLS_server_host;
            public int HLS_server_port;
            public string HLS_dir_captura_frames;

            public string DeviceGateway_host;
            public int DeviceGateway_http;
            public string DeviceGateway_usuario;
            public string DeviceGateway_senha;

            public bool imagens_monitoramento_todos_eventos;

            public string IP_SERVER_GPRS_ETH;
            public string backup_diretorio;
            public string internet_url_destino;
            public bool internet_verificar_conexao;
            public int servicos_tempo_supervisao;
            public bool servidor_reciclar_processos_tcp;
            public int servidor_reciclar_processos_tcp_intervalor;
            public bool servidor_reinicio_automatico_software;
            public int servidor_reinicio_automatico_software_tempo;


        }
        /// <summary>
        /// Signature shared by the Erro_ event. configuracoes() passes its own label, the code 0
        /// and a text made of the stack trace and message joined by " --|-- ".
        /// </summary>
        public delegate void Erro_EventHandler(string _funcao, int _codigo_erro, string _log);
        public event Erro_EventHandler Erro_;
        public delegate void Log_EventHandler(string _funcao, string _log);
        public event Log_EventHandler Log_;
        /// <summary>
        /// Returns the settings row as a struct. If the table has no rows, the struct comes back
        /// with every field at its default. If a column fails to convert, the fields assigned
        /// before it keep their values, the later ones stay at defaults, and Erro_ is raised.
        /// </summary>
        public parametros_ configuracoes()
        {
            // Starts with every field at its default, so an empty result or an early exception
            // still yields a usable value.
            parametros_ _capturaframe = new parametros_();

            _banco_dados banco_dados = new _banco_dados();
            string _sql = "SELECT * from configuracoes limit 1";
            // The query runs before the try block, so an exception thrown by ExecuteDR reaches the
            // caller directly and is not reported through Erro_.
            var dr = banco_dados.ExecuteDR(_sql);

            try
            {

                // An empty table skips the copy entirely and leaves the defaults in place.
                if (dr.HasRows)
                {
                    // The query has limit 1, so this loop body runs at most once.
                    while (dr.Read())
                    {
                        // Convert.ToBoolean maps numeric column values to true when they are
                        // nonzero. For a string it accepts only True or False in any case. A
                        // DBNull value throws InvalidCastException, which the catch below turns
                        // into an Erro_ event.
                        _capturaframe.backup = Convert.ToBoolean(dr["backup"]);
                        _capturaframe.backup_completo = Convert.ToBoolean(dr["backup_completo"]);
                        // Convert.ToString turns DBNull into an empty string, so null text columns
                        // become "" rather than null.
                        _capturaframe.backup_hora = Convert.ToString(dr["backup_hora"]);

                        _capturaframe.supervisao_automatica = Convert.ToBoolean(dr["supervisao_automatica"]);
                        _capturaframe.falha_0 = Convert.ToString(dr["falha_0"]);
                        _capturaframe.falha_1 = Convert.ToString(dr["falha_1"]);
                        _capturaframe.falha_2 = Convert.ToString(dr["falha_2"]);
                        _capturaframe.falha_3 = Convert.ToString(dr["falha_3"]);
                        _capturaframe.falha_4 = Convert.ToString(dr["falha_4"]);
                        _capturaframe.falha_5 = Convert.ToString(dr["falha_5"]);
                        _capturaframe.falha_6 = Convert.ToString(dr["falha_6"]);
                        _capturaframe.falha_7 = Convert.ToString(dr["falha_7"]);
                        _capturaframe.falha_8 = Convert.ToString(dr["falha_8"]);
                        _capturaframe.falha_9 = Convert.ToString(dr["falha_9"]);
                        _capturaframe.falha_10 = Convert.ToString(dr["falha_10"]);
                        _capturaframe.falha_11 = Convert.ToString(dr["falha_11"]);

                        // Reads the column controlar_atrasos; the struct field drops the r.
                        _capturaframe.controla_atrasos = Convert.ToBoolean(dr["controlar_atrasos"]);
                        // Conversions.ToInteger, from the Visual Basic runtime, also accepts
                        // numeric strings and rounds fractional values, unlike a direct cast.
                        _capturaframe.tempo_supervisao = Conversions.ToInteger(dr["tempo_supervisao"]);

                        _capturaframe.analise_ocorrencias = Convert.ToBoolean(dr["analise_ocorrencias"]);

                        _capturaframe.analise_disparos = Convert.ToBoolean(dr["analise_disparos"]);
                        _capturaframe.analise_acessos = Convert.ToBoolean(dr["analise_acessos"]);
                        _capturaframe.periodo_horas_disparos = Conversions.ToInteger(dr["periodo_horas_disparos"]);
                        _capturaframe.numero_disparos = Conversions.ToInteger(dr["numero_disparos"]);
                        _capturaframe.hora_processamento = Convert.ToString(dr["hora_processamento"]);
                        _capturaframe.ordem_servico_disparo_falso = Convert.ToString(dr["ordem_servico_disparo_falso"]);
                        _capturaframe.ordem_servico_disparo_cliente = Convert.ToString(dr["ordem_servico_disparo_cliente"]);

                        _capturaframe.analise_preditiva = Convert.ToBoolean(dr["analise_preditiva"]);
                        _capturaframe.analise_preditiva_contador = Conversions.ToInteger(dr["analise_preditiva_contador"]);
                        _capturaframe.analise_preditiva_intervalos = Conversions.ToInteger(dr["analise_preditiva_intervalos"]);

                        _capturaframe.sms_envio = Convert.ToBoolean(dr["sms_envio"]);
                        _capturaframe.sms_enviar_ocorrencias = Convert.ToBoolean(dr["sms_enviar_ocorrencias"]);
                        _capturaframe.sms_enviar_ocorrencias_atrasos = Convert.ToBoolean(dr["sms_enviar_ocorrencias_atrasos"]);
                        // The column name ends in respostas (plural), while the field ends in
                        // resposta.
                        _capturaframe.sms_enviar_ocorrencias_atrasos_receber_resposta = Convert.ToBoolean(dr["sms_enviar_ocorrencias_atrasos_receber_respostas"]);
                        _capturaframe.sms_enviar_ocorrencias_alarmes = Convert.ToBoolean(dr["sms_enviar_ocorrencias_alarmes"]);
                        _capturaframe.sms_enviar_ocorrencias_acessos = Convert.ToBoolean(dr["sms_enviar_ocorrencias_acessos"]);
                        _capturaframe.sms_enviar_ocorrencias_especiais = Convert.ToBoolean(dr["sms_enviar_ocorrencias_especiais"]);
                        _capturaframe.sms_enviar_interno = Convert.ToBoolean(dr["sms_enviar_interno"]);

                        _capturaframe.procedimentos_controlar_tempo = Convert.ToBoolean(dr["procedimentos_controlar_tempo"]);
                        _capturaframe.procedimentos_permitir_tolerancia = Convert.ToBoolean(dr["procedimentos_permitir_tolerancia"]);
                        _capturaframe.procedimentos_alertar_na_estacao = Convert.ToBoolean(dr["procedimentos_alertar_na_estacao"]);
                        _capturaframe.procedimentos_alertar_no_app = Convert.ToBoolean(dr["procedimentos_alertar_no_app"]);
                        _capturaframe.procedimentos_alertar_supervisor = Convert.ToBoolean(dr["procedimentos_alertar_supervisor"]);
                        _capturaframe.procedimentos_tempo_atendimento = Conversions.ToInteger(dr["procedimentos_tempo_atendimento"]);
                        _capturaframe.procedimentos_tempo_procedimento = Conversions.ToInteger(dr["procedimentos_tempo_procedimento"]);
                        _capturaframe.procedimentos_tempo_tatico_aceitar = Conversions.ToInteger(dr["procedimentos_tempo_tatico_aceitar"]);
                        _capturaframe.procedimentos_tempo_tatico_deslocamento = Conversions.ToInteger(dr["procedimentos_tempo_tatico_deslocamento"]);
                        _capturaframe.procedimentos_tempo_tatico_vistoria = Conversions.ToInteger(dr["procedimentos_tempo_tatico_vistoria"]);
                        _capturaframe.procedimentos_tempo_tatico_ronda = Conversions.ToInteger(dr["procedimentos_tempo_tatico_ronda"]);
                        _capturaframe.procedimentos_tempo_tatico_tarefa = Conversions.ToInteger(dr["procedimentos_tempo_tatico_tarefa"]);
                        _capturaframe.procedimentos_tempo_tolerancia = Conversions.ToInteger(dr["procedimentos_tempo_tolerancia"]);

                        _capturaframe.notificacoes_enviar = Convert.ToBoolean(dr["notificacoes_enviar"]);
                        _capturaframe.notificacoes_enviar_ocorrencias = Convert.ToBoolean(dr["notificacoes_enviar_ocorrencias"]);
                        _capturaframe.notificacoes_enviar_ocorrencias_atraso = Convert.ToBoolean(dr["notificacoes_enviar_ocorrencias_atraso"]);
                        _capturaframe.notificacoes_enviar_ocorrencias_alarmes = Convert.ToBoolean(dr["notificacoes_enviar_ocorrencias_alarmes"]);
                        _capturaframe.notificacoes_enviar_ocorrencias_acesso = Convert.ToBoolean(dr["notificacoes_enviar_ocorrencias_acesso"]);
                        _capturaframe.notificacoes_enviar_ocorrencias_especiais = Convert.ToBoolean(dr["notificacoes_enviar_ocorrencias_especiais"]);
                        _capturaframe.notificacoes_enviar_interno = Convert.ToBoolean(dr["notificacoes_enviar_interno"]);

                        _capturaframe.ocorrencias_atendimento_automatico = Convert.ToBoolean(dr["atendimento_automatico"]);
                        _capturaframe.ocorrencias_tempo_espera_antendimento = Convert.ToBoolean(dr["tempo_espera_antendimento"]);

                        _capturaframe.mod_monitoramento_compartilhado = Convert.ToBoolean(dr["mod_monitoramento_compartilhado"]);
                        _capturaframe.monitoramento_comportilhado = Convert.ToBoolean(dr["monitoramento_comportilhado"]);
                        // The column is monitoramento_fechar_em_lote, not the field's own name.
                        _capturaframe.monitoramento_fechar_ocorrencias_lote = Convert.ToBoolean(dr["monitoramento_fechar_em_lote"]);

                        _capturaframe.email_cabecalho = Convert.ToString(dr["email_cabecalho"]);
                        _capturaframe.email_mensagem = Convert.ToString(dr["email_mensagem"]);
                        _capturaframe.email_assinatura = Convert.ToString(dr["email_assinatura"]);

                        _capturaframe.cloud_id_empresa = Convert.ToString(dr["cloud_id_empresa"]);
                        _capturaframe.cloud_senha_empresa = Convert.ToString(dr["cloud_senha_empresa"]);
                        _capturaframe.cloud_url = Convert.ToString(dr["cloud_url"]);

                        _capturaframe.HLS_ativo = Convert.ToBoolean(dr["imagens_ativo"]);
                        _capturaframe.HLS_key = Convert.ToString(dr["imagens_key"]);
                        _capturaframe.HLS_captura_frame = Convert.ToBoolean(dr["imagens_capturar_frame"]);
                        // Filled from imagens_capturar_frame_automaticamente_ocorrencia.
                        _capturaframe.HLS_captura_frame_camera_associada = Convert.ToBoolean(dr["imagens_capturar_frame_automaticamente_ocorrencia"]);
                        _capturaframe.HLS_server_host = Convert.ToString(dr["imagens_server_hostname"]);
                        _capturaframe.HLS_server_port =  Conversions.ToInteger( dr["imagens_port"]);
                        _capturaframe.HLS_dir_captura_frames = Convert.ToString(dr["imagens_hls_diretorio_captura_frame"]);

                        _capturaframe.DeviceGateway_host = Convert.ToString(dr["DeviceGateway_host"]);
                        _capturaframe.DeviceGateway_http = Conversions.ToInteger( dr["DeviceGateway_http"]);
                        _capturaframe.DeviceGateway_usuario = Convert.ToString(dr["DeviceGateway_usuario"]);
                        _capturaframe.DeviceGateway_senha = Convert.ToString(dr["DeviceGateway_senha"]);

                        _capturaframe.imagens_monitoramento_todos_eventos = Convert.ToBoolean( dr["imagens_monitoramento_todos_eventos"] );

                        _capturaframe.IP_SERVER_GPRS_ETH = Convert.ToString(dr["IP_SERVER_GPRS_ETH"]);
                        _capturaframe.backup_diretorio = Convert.ToString(dr["backup_diretorio"]);
                        _capturaframe.internet_url_destino = Convert.ToString(dr["internet_url_destino"]);
                        _capturaframe.internet_verificar_conexao = Convert.ToBoolean(dr["internet_verificar_conexao"]);
                        _capturaframe.servicos_tempo_supervisao = Conversions.ToInteger(dr["servicos_tempo_supervisao"]);
                        _capturaframe.servidor_reciclar_processos_tcp = Convert.ToBoolean(dr["servidor_reciclar_processos_tcp"]);
                        _capturaframe.servidor_reciclar_processos_tcp_intervalor = Conversions.ToInteger(dr["servidor_reciclar_processos_tcp_intervalor"]);
                        _capturaframe.servidor_reinicio_automatico_software = Convert.ToBoolean(dr["servidor_reinicio_automatico_software"]);
                        _capturaframe.servidor_reinicio_automatico_software_tempo = Conversions.ToInteger(dr["servidor_reinicio_automatico_software_tempo"]);

                    }
                }

                // Reached only when every row was copied without an exception.
                dr.Close();
            }
            catch (Exception ex)
            {
                // Errors are reported, not rethrown. The caller still receives the partly filled
                // struct from the return below.
                Erro_?.Invoke("Configurações", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                // Runs on both the success and the exception path once ExecuteDR has returned, so
                // the connection opened by ExecuteDR is closed before returning.
                banco_dados.CloseConnection();
            }

            // Returns the copy built above whether the try block completed or failed part way.
            return _capturaframe;
        }

        /// <summary>
        /// Standard dispose pattern: disposing is true when called from Dispose(). The disposed
        /// check makes a second call a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Managed handle released only on the explicit dispose path.
                handle.Dispose();
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that no finalizer run is needed for this instance, since cleanup
            // has already happened.
            GC.SuppressFinalize(this);
        }
    }
}
