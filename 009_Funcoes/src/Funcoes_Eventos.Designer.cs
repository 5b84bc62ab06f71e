using System;
using System.Diagnostics;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32.SafeHandles;
using CapturaFrame;
namespace Funcoes
{
    public class Funcoes_Eventos : IDisposable
    {
        public Funcoes_Eventos() : base()
        {
            Notifica_ += notifica;
        }

        private bool disposed = false;
        // Instanciate a SafeHandle instance.
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;

        }

        public event Erro_EventHandler Erro_;

        public delegate void Erro_EventHandler(string _funcao, int _codigo_erro, string _log);
        public event Log_EventHandler Log_;

        public delegate void Log_EventHandler(string _funcao, string _log);

        private static string escapa(string valor)
        {
            return MySql.Data.MySqlClient.MySqlHelper.EscapeString(valor ?? "");
        }

        public _dados_cliente dados_cliente(string conta)
        {
            _banco_dados Bc = new _banco_dados();
            string SQLZona = "SELECT HIGH_PRIORITY  * from clientes where (BINARY conta='" + escapa(conta) + "') AND (ativo=1) limit 1;";
            _dados_cliente res = new _dados_cliente();
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLZona);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res.conta = conta;
                        res.id_cliente = Conversions.ToInteger(R["id"]);
                        if ((Conversions.ToInteger(R["ativo"]) == 1))
                        {
                            res.Ativo = true;
                        }

                        res.tipo_evento_teste = Conversions.ToInteger(R["modo_auto_teste"]);
                        res.Evento_especifico_teste = Convert.ToString(R["evento_teste"]);
                        if ((Conversions.ToInteger(R["viajando"]) == 1))
                        {
                            res.viajando = true;
                        }

                        if ((Conversions.ToInteger(R["manutencao"]) == 1))
                        {
                            res.manutencao = true;
                        }

                        if ((Conversions.ToInteger(R["em_observacao"]) == 1))
                        {
                            res.em_observacao = true;
                        }

                        res.nome_fantasia = Convert.ToString(R["nome_fantazia"]);
                        res.agenda_abertura_fechamento = Convert.ToBoolean(R["agenda_abertura_fechamento"]);
                        res.agenda_em_feriados = Convert.ToBoolean(R["agenda_em_feriados"]);
                        res.agenda_em_feriados_municipais = Convert.ToBoolean(R["agenda_em_feriados_municipais"]);
                        res.agenda_permite_tolerancia = Convert.ToBoolean(R["agenda_permite_tolerancia"]);
                        res.agenda_horario_feriados = Convert.ToBoolean(R["agenda_horario_feriados"]);
                        res.agenda_ferias_viagens = Convert.ToBoolean(R["agenda_ferias_viagens"]);
                        res.agenda_acesso_usuarios = Convert.ToBoolean(R["agenda_acesso_usuarios"]);
                        res.agenda_tolerancia_entrada = Conversions.ToInteger(R["agenda_tolerancia_entrada"]);
                        res.agenda_tolerancia_saida = Conversions.ToInteger(R["agenda_tolerancia_saida"]);
                        res.detecta_numero_particao = Convert.ToBoolean(R["detecta_numero_particao"]);
                        res.enviar_email = Convert.ToBoolean(R["enviar_email"]);
                        res.email_fora_agenda = Convert.ToBoolean(R["email_fora_agenda"]);
                        res.email_alarmes = Convert.ToBoolean(R["email_alarmes"]);
                        res.email_desarmado = Convert.ToBoolean(R["email_desarmado"]);
                        res.enviar_notificacoes = Convert.ToBoolean(R["enviar_notificacoes"]);
                        res.enviar_notificacoes_atrasos = Convert.ToBoolean(R["enviar_notificacoes_atrasos"]);
                        res.enviar_notiticacoes_atrasos_resposta = Convert.ToBoolean(R["enviar_notiticacoes_atrasos_resposta"]);
                        res.enviar_notificacoes_alarmes = Convert.ToBoolean(R["enviar_notificacoes_alarmes"]);
                        res.enviar_notificacoes_alarmes_resposta = Convert.ToBoolean(R["enviar_notificacoes_alarmes_resposta"]);
                        res.enviar_notificacoes_acessos = Convert.ToBoolean(R["enviar_notificacoes_acessos"]);
                        res.enviar_notificacoes_acessos_reposta = Convert.ToBoolean(R["enviar_notificacoes_acessos_reposta"]);
                        res.enviar_notificacoes_especiais = Convert.ToBoolean(R["enviar_notificacoes_especiais"]);
                        res.enviar_notificacoes_especiais_resposta = Convert.ToBoolean(R["enviar_notificacoes_especiais_resposta"]);
                        res.enviar_notificacoes_financeiras = Convert.ToBoolean(R["enviar_notificacoes_financeiras"]);
                        res.enviar_sms = Convert.ToBoolean(R["enviar_sms"]);
                        res.enviar_sms_complemento = Convert.ToBoolean(R["enviar_sms_complemento"]);
                        res.enviar_sms_atrasos = Convert.ToBoolean(R["enviar_sms_atrasos"]);
                        res.enviar_sms_acessos = Convert.ToBoolean(R["enviar_sms_acessos"]);
                        res.enviar_sms_alarmes = Convert.ToBoolean(R["enviar_sms_alarmes"]);
                        res.enviar_sms_especiais = Convert.ToBoolean(R["enviar_sms_especiais"]);
                        res.monitoramento_compartilhado = Convert.ToBoolean(R["monitoramento_compartilhado"]);
                        res.monitoramento_compartilhado_tempo_callback = Conversions.ToInteger(R["monitoramento_compartilhado_tempo_callback"]);
                    }

                }

                R.Close();
            }
            catch (Exception er)
            {
                Erro_?.Invoke("Dados Cliente", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public _dados_zona dados_zona(int id_cliente, int zona)
        {
            _dados_zona res = new _dados_zona();
            _banco_dados Bc = new _banco_dados();
            string SQLZona = "SELECT HIGH_PRIORITY zonas.id, zonas.id_particao, zonas.tipo,  zonas.zona, tipo_zona.Tipo_sensor, zonas.descricao, zonas.url_camera, zonas.camera, zonas.silencioso ,zonas.temporizado ,zonas.panico ,zonas.ronda  from zonas ";
            SQLZona += "LEFT JOIN tipo_zona on zonas.tipo = tipo_zona.id ";
            SQLZona += ("where (id_cliente=" + (id_cliente + (") and (zona=" + (zona + ");"))));
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLZona);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res.id_zona = Conversions.ToInteger(R["id"]);
                        res.id_particao = Conversions.ToInteger(R["id_particao"]);
                        res.tipo = Conversions.ToInteger(R["tipo"]);
                        if ((Conversions.ToInteger(R["camera"]) == 1))
                        {
                            res.camera = true;
                        }

                        res.url_camera = Convert.ToString(R["url_camera"]);
                        res.descricao = Convert.ToString(R["descricao"]);
                        if ((Conversions.ToInteger(R["silencioso"]) == 1))
                        {
                            res.silecioso = true;
                        }

                        if ((Conversions.ToInteger(R["temporizado"]) == 1))
                        {
                            res.temporizado = true;
                        }

                        if ((Conversions.ToInteger(R["panico"]) == 1))
                        {
                            res.panico = true;
                        }

                        if ((Conversions.ToInteger(R["ronda"]) == 1))
                        {
                            res.ronda = true;
                        }

                        res.tipo_descricao = Conversions.ToInteger(R["zona"]) + " - " + Conversions.ToString(R["Tipo_sensor"]) + " - " + Convert.ToString(R["descricao"]);
                    }

                }
                else
                {
                    res.tipo_descricao = (zona + " - Zona não cadastrada!");
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Dados Zona", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public parametros_usuario_ descricao_usuario(int id_cliente, int id_usuario)
        {
            _banco_dados Bc = new _banco_dados();
            string SQLp = "SELECT HIGH_PRIORITY * from usuarios where (id_cliente=" + id_cliente + ") and (id_usuario=" + id_usuario + ") and (usuario=1);";
            parametros_usuario_ res = new parametros_usuario_();
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLp);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res.numero = Conversions.ToInteger(R["id_usuario"]);
                        res.argumento = Conversions.ToInteger(R["id_usuario"]) + " - " + Convert.ToString(R["nome"]) + " [" + Convert.ToString(R["funcao"]) + "]";
                        res.alerta = Convert.ToBoolean(R["alertar_acesso"]);
                        res.coacao = Convert.ToBoolean(R["coacao"]);
                        res.notifica = Convert.ToBoolean(R["enviar_alerta_acesso_app"]);
                        res.sem_agenda = Convert.ToBoolean(R["permitir_acesso_fora_agenda"]);
                        res.recebe_sms = Convert.ToBoolean(R["recebe_sms"]);
                        res.tem_agenda_personalizada = Convert.ToBoolean(R["tem_agenda_personalizada"]);
                        res.app_monitora = Convert.ToBoolean(R["app_monitora"]);
                    }

                }
                else
                {
                    res.argumento = (id_usuario + " - Usuário não cadastrado");
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Descricao Usuario", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public string Equipamento_key_id(int id_cliente, int id_equipamento)
        {
            string res = string.Empty;
            _banco_dados Bc = new _banco_dados();
            string SQLc = "SELECT HIGH_PRIORITY modelo, nome from key_id_equipamentos where (id_cliente=" + id_cliente + ") and (moni_id=" + id_equipamento + ");";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLc);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = (Convert.ToString(R["modelo"]) + (" - " + Convert.ToString(R["nome"])));
                    }

                }
                else
                {
                    res = "Equipamento não Cadastrado";
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Descricao equipamento", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public void ocorrencia_fim_espera(int id)
        {
            _banco_dados Bc = new _banco_dados();
            string SQL = ("update ocorrencias set status=2, alerta=1 where id=" + (id + ";"));
            try
            {
            int r = Bc.ExecuteSQL(SQL);
            if ((r == 0))
            {
                Log_?.Invoke("Fim Espera", "Ocorrência: " + id + " não encontrada na lista de esperas!");
                return;
            }
            else if ((r == 1))
            {
                Log_?.Invoke("Fim Espera", "Ocorrência: " + id + " saiu da espera!");
                return;
            }
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
            }
        }

        public void ocorrencia_status_particao(int id_cliente, int particao, bool status, int usuario)
        {
            _banco_dados Bc = new _banco_dados();
            string SQL = "";
            if ((particao == 0))
            {
                if (status)
                {
                    SQL += "update particoes set status_=1, ultimo_acesso=now(), ultimo_usuario=" + usuario + " where id_cliente=" + id_cliente + ";";
                }

                else
                {
                    SQL += "update particoes set status_=0, ultimo_acesso=now(), ultimo_usuario=" + usuario + " where id_cliente=" + id_cliente + ";";
                    SQL += "update zonas set status_alarme=0 where (id_cliente=" + id_cliente + ");";
                }

            }

            else if (status)
            {
                SQL += "update particoes set status_=1, ultimo_acesso=now(), ultimo_usuario=" + usuario + " where (id_cliente=" + id_cliente + ") and (numero_particao =" + particao + ");";
            }

            else
            {
                SQL += "update particoes set status_=0, ultimo_acesso=now(), ultimo_usuario=" + usuario + " where  (id_cliente=" + id_cliente + ") and (numero_particao =" + particao + ");";
                SQL += "update zonas set status_alarme=0 where (id_cliente=" + id_cliente + ") and (id_particao=" + particao + ");";
            }

            try
            {
            int r = Bc.ExecuteSQL(SQL);
            if ((r == 0))
            {
                Log_?.Invoke("Evento Acesso", "Partição: " + particao + " , nenhum dado foi alterado!");
                return;
            }

            else if (status)
            {
                Log_?.Invoke("Evento Acesso", "Partição: " + particao + " atualizado satus!");
                return;
            }

            else
            {
                Log_?.Invoke("Evento Acesso", "Partição: " + particao + " atualizado satus, limpando zonas anuladas!");
                return;
            }
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
            }
        }

        public void Ocorrencia_permanencia(int cliente_id, int particao, bool Finaliza)
        {
            _banco_dados Bc = new _banco_dados();
            string SQLp = "Select id,id_cliente,conta from ocorrencias where (id_cliente=" + cliente_id + " ) and (ocorrencias.concluida=0) and (particao=" + particao + ") and (permanencia=1) and (status=12) " + "and (TIMESTAMPDIFF(MINUTE,ocorrencias.inicio_permanencia,NOW()) <= ocorrencias.tempo_permanencia) limit 1;";
            try
            {
                string SQLu;
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLp);
                int idOC = 0;
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        idOC = Conversions.ToInteger(R["id"]);
                    }

                    R.Close();
                    if (Finaliza)
                    {
                        SQLu = "update ocorrencias set ocorrencias.concluida=1, ocorrencias.data_fechamento_ocorrencia=now() where (id=" + idOC + " ) and (ocorrencias.concluida=0) and (ocorrencias.particao=" + particao + ") and  (ocorrencias.permanencia=1) and (ocorrencias.status=12); ";
                        int r = Bc.ExecuteSQL(SQLu);
                        if ((r == 0))
                        {
                            Log_?.Invoke("Permanência", "Ocorrência: " + idOC + " não encontrada na lista de permanencia!");
                        }
                        else if ((r == 1))
                        {
                            Log_?.Invoke("permanência", "Ocorrência: " + idOC + " Finalizada!");
                            return;
                        }
                    }
                }
                return;
            }
            catch (Exception er)
            {
                Erro_?.Invoke("testa permanencia", 0, (er.StackTrace + (" --|-- " + er.Message)));
                return;
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void Ocorrencia_atrazo(int cliente_id, bool Finaliza)
        {
            _banco_dados Bc = new _banco_dados();
            string SQLp = "Select id from ocorrencias where (id_cliente=" + cliente_id + " ) and (ocorrencias.concluida=0) and (permanencia=0) and (tipo=4) " + " limit 1;";
            try
            {
                string SQLu;
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLp);
                int idOC = 0;
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        idOC = Conversions.ToInteger(R["id"]);
                    }

                    R.Close();
                    if (Finaliza)
                    {
                        SQLu = " ";
                        SQLu += "update ocorrencias set ocorrencias.concluida=1, ocorrencias.data_fechamento_ocorrencia=now() where (id=" + idOC + " ) and (ocorrencias.concluida=0) and  (permanencia=0) and (tipo=4); ";
                        int r = Bc.ExecuteSQL(SQLu);
                        if ((r == 0))
                        {
                            Log_?.Invoke("Atrasos", "Ocorrência: " + idOC + " não encontrada na lista de atrasos!");
                        }
                        else if ((r == 1))
                        {
                            Log_?.Invoke("Atrasos", "Ocorrência: " + idOC + " Finalizada!");

                        }

                    }

                }

                return;
            }
            catch (Exception er)
            {
                Erro_?.Invoke("testa atraso", 0, (er.StackTrace + (" --|-- " + er.Message)));
                return;
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void termina_permanencia(int cliente_id, int particao)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                int r = Bc.ExecuteSQL("update ocorrencias set ocorrencias.concluida=1, data_fechamento_ocorrencia=now() where (id_cliente=" + cliente_id + " ) and (particao=" + particao + ") and (ocorrencias.concluida=0) and  (permanencia=1) and (status=12); ");
                if ((r == 0))
                {
                    Log_?.Invoke("Permanência", "ID Cliente: " + cliente_id + " , nenhum dado foi alterado!");
                }
                else
                {
                    Log_?.Invoke("Permanência", "ID Cliente: " + cliente_id + " , permanencia encerrada!");
                }

            }

            catch (Exception er)
            {
                Erro_?.Invoke("Termina Permanência", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void status_particao_simples(int id_cliente, int particao, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if ((particao == 0))
                {
                    if (status)
                    {
                        R = Bc.ExecuteDR(("update particoes set status_=1 where id_cliente=" + (id_cliente + ";")));
                    }

                    else
                    {
                        R = Bc.ExecuteDR(("update particoes set status_=0 where id_cliente=" + (id_cliente + ";")));
                    }

                }

                else if (status)
                {
                    R = Bc.ExecuteDR("update particoes set status_=1 where (id_cliente=" + id_cliente + ") and (numero_particao =" + particao + ");");
                }

                else
                {
                    R = Bc.ExecuteDR("update particoes set status_=0 where  (id_cliente=" + id_cliente + ") and (numero_particao =" + particao + ");");
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Status Particao", 0, "IDC: " + id_cliente + ", PART: " + particao + " - " + er.StackTrace + " --|-- " + er.Message);
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void status_particao_central(int id_cliente, int particao, bool status, bool alarme)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if ((particao == 0))
                {
                    R = Bc.ExecuteDR("update particoes set status_=" + status + ", alarme=" + alarme + " where (id_cliente=" + id_cliente + ");");
                }

                else
                {
                    R = Bc.ExecuteDR("update particoes set status_=" + status + ", alarme=" + alarme + "  where (id_cliente=" + id_cliente + ") and (numero_particao =" + particao + ");");
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Status Particao", 0, "IDC: " + id_cliente + ", Usuario :----, PART: " + particao + " - " + er.StackTrace + " --|-- " + er.Message);
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void permissoes_particao_central(int id_cliente, int particao, int p_desarma, int p_arma, int p_arma_stay, int p_arma_away, int particao_pronta)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if ((particao == 0))
                {
                    R = Bc.ExecuteDR("update particoes set permissao_desarma=" + p_desarma + ", permissao_armar=" + p_arma + ", permissao_armar_stay=" + p_arma_stay + ", permissao_armar_away=" + p_arma_away + ", particao_pronta=" + particao_pronta + " where (id_cliente=" + id_cliente + ");");
                }

                else
                {
                    R = Bc.ExecuteDR("update particoes set  permissao_desarma=" + p_desarma + ", permissao_armar=" + p_arma + ", permissao_armar_stay=" + p_arma_stay + ", permissao_armar_away=" + p_arma_away + ", particao_pronta=" + particao_pronta + " where (id_cliente=" + id_cliente + ") and (numero_particao =" + particao + ");");
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Status Particao", 0, "IDC: " + id_cliente + ", Usuario :----, PART: " + particao + " - " + er.StackTrace + " --|-- " + er.Message);
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public bool testa_viajando(int cliente_id)
        {
            bool res = false;
            _banco_dados Bc = new _banco_dados();
            string SQLz = "Select viajando from clientes where (id=" + cliente_id + ") and (viajando=1) limit 1;";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLz);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = true;
                    }

                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("testa viajando", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public bool testa_manutencao(int cliente_id)
        {
            bool res = false;
            _banco_dados Bc = new _banco_dados();
            string SQLz = "Select manutencao from clientes where (id=" + cliente_id + ") and (manutencao=1) AND (ativo=1) limit 1;";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLz);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = true;
                    }

                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("testa manutencao", 0, er.Message);
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public bool testa_observacao(int cliente_id)
        {
            bool res = false;
            _banco_dados Bc = new _banco_dados();
            string SQLz = "Select observacao from clientes where (id=" + cliente_id + ") and (em_observacao=1) AND (ativo=1) limit 1;";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLz);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = true;
                    }

                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("testa observacao", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public int converte_id_cliente_old(string conta)
        {
            int res = 0;
            _banco_dados Bc = new _banco_dados();
            string SQLz = "Select id from clientes where (BINARY conta='" + escapa(conta) + "') and (ativo=1)" + " limit 1;";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLz);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = Conversions.ToInteger(R["id"]);
                    }

                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Converte id cliente", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public int converte_id_particao(int id_cliente, int particao)
        {
            int res = 0;
            _banco_dados Bc = new _banco_dados();
            string SQLz = "Select * from particoes where (id_cliente= " + id_cliente + ") and (numero_particao=" + particao + ") limit 1";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLz);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = Conversions.ToInteger(R["id"]);
                    }

                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Converte ID Particao", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public void testa_espera_desarme(string conta)
        {
            _banco_dados Bc = new _banco_dados();
            string SQL = "SELECT HIGH_PRIORITY id, id_cliente, conta from ocorrencias WHERE (status=8) and (espera_proximo_desarme=1) and (BINARY conta='" + escapa(conta) + "') limit 1;";
            MySql.Data.MySqlClient.MySqlDataReader r = Bc.ExecuteDR(SQL);
            try
            {
                if (r.HasRows)
                {
                    while (r.Read())
                    {
                        fim_espera(Conversions.ToInteger(r["id"]));
                    }
                }
                r.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Testa Espera desarme", 0, er.StackTrace + (" --|-- " + er.Message));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void fim_espera(int id_cliente_)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR(("update ocorrencias set status=2, alerta=1 where id=" + (id_cliente_ + ";"))).Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Fim Espera", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void limpa_anulacao(int id_cliente, int particao)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            int Particao = converte_id_particao(id_cliente, particao);
            try
            {
                if ((particao == 0))
                {
                    R = Bc.ExecuteDR(("update zonas set status_alarme=0 where (id_cliente=" + (id_cliente + ");")));
                }

                else
                {
                    R = Bc.ExecuteDR("update zonas set status_alarme=0 where (id_cliente=" + id_cliente + ") and (id_particao=" + Particao + ");");
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Limpa Anulação", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public int[] testa_tem_particoes(int id_cliente)
        {
            _banco_dados Bc = new _banco_dados();
            string SQL = ("SELECT  COUNT(DISTINCT numero_particao) as numero,numero_particao  FROM particoes  WHERE id_cliente=" + (id_cliente + ";"));
            MySql.Data.MySqlClient.MySqlDataReader r = Bc.ExecuteDR(SQL);
            int[] res = new int[0];
            try
            {
                if (r.HasRows)
                {
                    while (r.Read())
                    {
                        if ((Conversions.ToInteger(r["numero"]) == 1))
                        {
                            res = new int[] { 1, Conversions.ToInteger(r["numero_particao"]) };
                        }

                        else
                        {
                            res = new int[2];
                        }

                    }
                }

                r.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Conta Particoes", 0, "IDC:" + id_cliente + " - " + er.StackTrace + " --|-- " + er.Message);
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public void status_particao(int id_cliente, int particao, bool status, int usuario)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if ((particao == 0))
                {
                    if (status)
                    {
                        R = Bc.ExecuteDR("update particoes set status_=1, ultimo_acesso=now(), ultimo_usuario=" + usuario + " where id_cliente=" + id_cliente + ";");
                    }

                    else
                    {
                        R = Bc.ExecuteDR("update particoes set status_=0, ultimo_acesso=now(), ultimo_usuario=" + usuario + " where id_cliente=" + id_cliente + ";");
                    }

                }

                else if (status)
                {
                    R = Bc.ExecuteDR("update particoes set status_=1, ultimo_acesso=now(), ultimo_usuario=" + usuario + " where (id_cliente=" + id_cliente + ") and (numero_particao =" + particao + ");");
                }

                else
                {
                    R = Bc.ExecuteDR("update particoes set status_=0, ultimo_acesso=now(), ultimo_usuario=" + usuario + " where  (id_cliente=" + id_cliente + ") and (numero_particao =" + particao + ");");
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Status Particao", 0, "IDC: " + id_cliente + ", Usuario :" + usuario + ", PART: " + particao + " - " + er.StackTrace + " --|-- " + er.Message);
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public int existe_ocorrencia(string conta)
        {
            int res = 0;
            _banco_dados Bc = new _banco_dados();
            string SQLd = "SELECT HIGH_PRIORITY id from ocorrencias where (BINARY conta='" + escapa(conta) + "') and (concluida=0) and (status < 12)" + " limit 1;";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLd);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = Conversions.ToInteger(R["id"]);
                    }

                }
                else
                {
                    res = 0;
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Existe Ocorrencia", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public void add_ocorrencia(string conta, int tipo, int particao)
        {
            _banco_dados Bc = new _banco_dados();
            string SQLo = "";
            //0 - Violação
            //1 - Panico
            //2 - Emergencia medica
            //3 - Anulação
            //4 - atrasos
            //5 - coação
            //6 - viajando
            //7 - testes
            //8 - eventos gerais
            //9 - eventos de usuario
            try
            {
                SQLo += "INSERT INTO ocorrencias (tipo, `status`, data_inicio, id_cliente, conta, falha_ac, falha_bateria, falha_sirene, falha_linha, falha_comunicacao, falha_sistema, particao) ";
                SQLo += "SELECT " + tipo + ",0, now(), id, conta, ac, bat, sirene, falha_linha, comunicacao, falha," + particao + " from clientes where (BINARY conta='" + escapa(conta) + "') and (ativo=1);";
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLo);
                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Add Ocorrencia", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public bool testa_permanencia(int cliente_id)
        {
            bool res = false;
            _banco_dados Bc = new _banco_dados();
            string SQLp = "Select id,id_cliente,conta from ocorrencias where (id_cliente=" + cliente_id + " )and (ocorrencias.concluida=0) and (permanencia=1) and (status=12) and (TIMESTAMPDIFF(MINUTE,ocorrencias.inicio_permanencia,NOW()) <= ocorrencias.tempo_permanencia) limit 1;";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLp);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = true;
                    }

                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("testa permanencia", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public bool testa_oc_atrazo(int cliente_id)
        {
            bool res = false;
            _banco_dados Bc = new _banco_dados();
            string SQLp = "Select id from ocorrencias where (id_cliente=" + cliente_id + " )and (ocorrencias.concluida=0) and (permanencia=0) and (tipo=4) " + "limit 1;";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLp);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = true;
                    }

                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("testa oc atraso", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public void termina_oc_atrazo(int cliente_id, string conta)
        {
            _banco_dados Bc = new _banco_dados();
            string SQL = "";
            try
            {
                SQL += "update ocorrencias set ocorrencias.concluida=1, data_fechamento_ocorrencia=now() where (id_cliente=" + cliente_id + " ) and (ocorrencias.concluida=0) and  (permanencia=0) and (tipo=4); ";
                SQL += "INSERT INTO ocorrencias_removidas(conta) values ('" + escapa(conta) + "');";
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQL);
                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Termina OC atraso", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public struct Detalhes
        {
            public string codigo;
            public string descricao;
            public int tipo;
            public int som;
            public int prioridade_4_2;
            public bool ocorrencia;
            public bool ordem_servico;
            public int sub_grupo;
            public int protocolo;
        }

        public Detalhes tipo_evento(string evento)
        {
            Detalhes res = new Detalhes();
            _banco_dados Bc = new _banco_dados();
            string SQLz = "SELECT HIGH_PRIORITY  * FROM contactid WHERE (BINARY codigo='" + escapa(evento) + "')" + " limit 1;";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLz);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res.tipo = Conversions.ToInteger(R["tipo"]);
                        res.som = 0;
                        if ((Conversions.ToInteger(R["ocorrencia"]) == 1))
                        {
                            res.ocorrencia = true;
                        }

                        if ((Conversions.ToInteger(R["ordem_servico"]) == 1))
                        {
                            res.ordem_servico = true;
                        }

                        res.sub_grupo = Conversions.ToInteger(R["sub_grupo"]);
                        res.codigo = Convert.ToString(R["codigo"]);
                        res.descricao = Convert.ToString(R["descricao"]);
                        res.prioridade_4_2 = Conversions.ToInteger(R["prioridade"]);
                        res.protocolo = Conversions.ToInteger(R["protocolo"]);
                    }

                }

                else
                {
                    res.tipo = 0;
                    res.som = 0;
                    res.ordem_servico = false;
                    res.ocorrencia = false;
                    res.sub_grupo = 0;
                    res.codigo = "";
                    res.descricao = "";
                    res.prioridade_4_2 = 0;
                    res.protocolo = 0;
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("TIPO EVENTO", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public string descricao_zona(int id_cliente, int zona)
        {
            string res = string.Empty;
            _banco_dados Bc = new _banco_dados();
            string SQLp = "SELECT HIGH_PRIORITY  zonas.zona, tipo_zona.Tipo_sensor, zonas.descricao from zonas " + "LEFT JOIN tipo_zona on zonas.tipo = tipo_zona.id" + " where (id_cliente=" + id_cliente + ") and (zona=" + zona + ") limit 1;";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLp);
                if (R.HasRows)
                {
                    while (R.Read())
                    {
                        res = Conversions.ToInteger(R["zona"]) + " - " + Conversions.ToString(R["Tipo_sensor"]) + " - " + Convert.ToString(R["descricao"]);
                    }

                }

                else
                {
                    res = (zona + " - Zona não cadastrada!");
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Descriçao ZONA", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public void keyID_add_evento(string conta, string evento, string particao_, string validador, string decodificadora, string equipamento)
        {
            _banco_dados Bc = new _banco_dados();
            string SQLo = "";
            _dados_cliente dados_cliente_ = dados_cliente(conta);
            Detalhes Detalhe = tipo_evento(evento);
            int id_ocorrencia = 0;
            string argumento = "";
            string Particao = particao_;
            string modelo = Equipamento_key_id(dados_cliente_.id_cliente, int.Parse(equipamento));
            string linha = "KeyID";
            if ((Detalhe.tipo == 1))
            {
                if (((Detalhe.sub_grupo == 25) | (Detalhe.sub_grupo == 26)))
                {
                    argumento = modelo;
                }

                if ((Detalhe.ocorrencia == true))
                {
                    int Oc = existe_ocorrencia(conta);
                    if ((Oc == 0))
                    {
                        add_ocorrencia(conta, 0, int.Parse(Particao));
                    }

                    else
                    {
                        muda_ocorrencia(Oc, 0);
                    }

                }


            }

            else if ((Detalhe.tipo == 2))
            {
                if ((Detalhe.sub_grupo == 29))
                {
                    argumento = (descricao_usuario(dados_cliente_.id_cliente, int.Parse(validador)).argumento + (" em " + modelo));
                }

                else if ((Detalhe.sub_grupo == 30))
                {
                    argumento = modelo;
                }

                else if ((Detalhe.sub_grupo == 26))
                {
                    argumento = modelo;
                    if (Detalhe.ocorrencia && (existe_ocorrencia(conta) == 0))
                    {
                        add_ocorrencia(conta, 0, int.Parse(Particao));
                    }

                }


            }

            else if ((Detalhe.tipo == 3))
            {
                if (((Detalhe.sub_grupo == 30) | (Detalhe.sub_grupo == 37)))
                {
                    argumento = modelo;
                }

                if (Detalhe.ocorrencia && (existe_ocorrencia(conta) == 0))
                {
                    add_ocorrencia(conta, 10, int.Parse(Particao));
                }

            }

            else if ((Detalhe.tipo == 4))
            {
                if ((Detalhe.sub_grupo == 36))
                {
                    argumento = modelo;
                }

                if (Detalhe.ocorrencia && Detalhe.ocorrencia && (existe_ocorrencia(conta) == 0))
                {
                    add_ocorrencia(conta, 3, int.Parse(Particao));
                }

            }

            else if ((Detalhe.tipo == 5))
            {
                Console.WriteLine(("SUB GRUPO: " + Detalhe.sub_grupo));
                if ((Detalhe.sub_grupo == 38))
                {
                    argumento = modelo;
                }

                if (((Detalhe.ocorrencia == true) & (Detalhe.ocorrencia == true)))
                {
                    int Ocz = existe_ocorrencia(conta);
                    if ((Ocz == 0))
                    {
                        add_ocorrencia(conta, 1, int.Parse(Particao));
                    }

                    else
                    {
                        muda_ocorrencia(Ocz, 1);
                    }

                }


            }

            id_ocorrencia = existe_ocorrencia(conta);
            SQLo += "INSERT INTO eventos_chegada(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som) ";
            SQLo += "VALUE (" + dados_cliente_.id_cliente + ", " + id_ocorrencia + ", now() ,'" + escapa(conta) + "','" + escapa(evento) + "','" + escapa(particao_) + "','" + escapa(validador) + "','" + escapa(decodificadora) + "','" + escapa(linha) + "','" + escapa(argumento) + "','" + Detalhe.tipo + "','" + Detalhe.som + "'); ";
            SQLo += "INSERT INTO eventos_buffer(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som) ";
            SQLo += "VALUE (" + dados_cliente_.id_cliente + ", " + id_ocorrencia + ", now() ,'" + escapa(conta) + "','" + escapa(evento) + "','" + escapa(particao_) + "','" + escapa(validador) + "','" + escapa(decodificadora) + "','" + escapa(linha) + "','" + escapa(argumento) + "','" + Detalhe.tipo + "','" + Detalhe.som + "'); ";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(SQLo);
                Log_?.Invoke("ADD EVENTO", "OK");
                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("KEYID ADD EVENTOS", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        public void _Erro_(string _funcao, int _codigo_erro, string _log)
        {
            Erro_?.Invoke(_funcao, _codigo_erro, _log);
        }

        public void _Log_(string _funcao, string _log)
        {
            Log_?.Invoke(_funcao, _log);
        }

        private static System.Net.IPEndPoint _myIPEndePoint(System.Net.EndPoint IDterminal)
        {
            string[] partes = IDterminal.ToString().Split(new char[] { ':' });
            System.Net.IPAddress endereco = System.Net.IPAddress.Parse(partes[0]);
            int porta = int.Parse(partes[1]);
            return new System.Net.IPEndPoint(endereco, porta);
        }

        public void add_evento(Guid IDTerminal, System.Net.EndPoint EndPointTerminal, string conta, string evento, string particao_, string validador, string decodificadora, string linha, string Contador)
        {
            _banco_dados Bc = new _banco_dados();
            string SQLo = "";
            Configuracoes C = new Configuracoes();
            C.Erro_ += _Erro_;
            Configuracoes.parametros_ configs = C.configuracoes();
            _dados_cliente dados_cliente_ = dados_cliente(conta);
            Detalhes Detalhe = tipo_evento(evento);
            string argumento = string.Empty;
            _ocorrencia Oc_ = Testa_Ocorrencia(false, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
            if ((dados_cliente_.tipo_evento_teste == 1))
            {
                Task Local_Task = new Task(() => ultimo_teste_periodico(conta));
                Local_Task.Start();
            }

            else if (((dados_cliente_.tipo_evento_teste == 2) & ((dados_cliente_.Evento_especifico_teste ?? "") == (evento ?? ""))))
            {
                Task Local_Task = new Task(() => ultimo_teste_periodico(conta));
                Local_Task.Start();
            }

            if (Detalhe.tipo != 0)
            {
                if (Detalhe.tipo == 1)
                {
                    if (((Detalhe.sub_grupo == 25) | (Detalhe.sub_grupo == 26)))
                    {
                        argumento = descricao_usuario(dados_cliente_.id_cliente, int.Parse(validador)).argumento;
                    }

                    else
                    {
                        if ((evento.Substring(0, 1) == "E"))
                        {
                            Task Local_Task = new Task(() => alarme_zona(dados_cliente_.id_cliente, int.Parse(validador), true));
                            Local_Task.Start();
                        }

                        else if ((evento.Substring(0, 1) == "R"))
                        {
                            Task Local_Task = new Task(() => alarme_zona(dados_cliente_.id_cliente, int.Parse(validador), false));
                            Local_Task.Start();
                        }

                        argumento = descricao_zona(dados_cliente_.id_cliente, int.Parse(validador));
                    }

                    Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                    Task Local_Task__1 = new Task(() => muda_ocorrencia(Oc_.id, 1));
                    Local_Task__1.Start();
                }

                else if (Detalhe.tipo == 2)
                {
                    if (Detalhe.sub_grupo == 16)
                    {
                        argumento = "";
                    }

                    else if (Detalhe.sub_grupo == 17)
                    {
                        argumento = "";
                    }

                    else if (Detalhe.sub_grupo == 18)
                    {
                        argumento = "";
                    }

                    else if (Detalhe.sub_grupo == 24)
                    {
                        argumento = "";
                    }

                    else
                    {
                        argumento = descricao_usuario(dados_cliente_.id_cliente, int.Parse(validador)).argumento;
                    }

                    if (((Oc_.status == 8) & Oc_.espera_proximo_desarme))
                    {
                        Task Local_Task = new Task(() => ocorrencia_fim_espera(Oc_.id));
                        Local_Task.Start();
                    }

                    if ((evento.Substring(0, 1) == "E"))
                    {
                        parametros_usuario_ parametros_usuario = descricao_usuario(dados_cliente_.id_cliente, int.Parse(validador));
                        Task Local_Task = new Task(() => ocorrencia_status_particao(dados_cliente_.id_cliente, int.Parse(particao_), false, int.Parse(validador)));
                        Local_Task.Start();
                        if (parametros_usuario.alerta)
                        {
                            argumento = (argumento + " [USÚARIO RESTRINGIDO OU NÃO PERMITIDO]");
                            Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                        }

                        else if (parametros_usuario.coacao)
                        {
                            argumento = (argumento + " [USÚARIO SOB COAÇÃO]");
                            Detalhe.tipo = 1;
                            Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                        }

                        else if (parametros_usuario.sem_agenda)
                        {
                            argumento = (argumento + " [PERMISSÃO ESPECIAL]");
                        }

                        else
                        {
                            int tem_agenda = testa_agenda(dados_cliente_.id_cliente, 0, int.Parse(particao_));
                            if (tem_agenda == 1)
                            {
                                argumento = (argumento + " [FORA DA AGENDA]");
                                Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                            }
                            else if (tem_agenda == 2)
                            {
                                Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                            }
                        }

                    }
                    else if ((evento.Substring(0, 1) == "R"))
                    {
                        Task Local_Task = new Task(() => ocorrencia_status_particao(dados_cliente_.id_cliente, int.Parse(particao_), true, int.Parse(validador)));
                        Local_Task.Start();
                        Task Local_Task2 = new Task(() => Ocorrencia_permanencia(dados_cliente_.id_cliente, int.Parse(particao_), true));
                        Local_Task2.Start();
                        Task Local_Task3 = new Task(() => Ocorrencia_atrazo(dados_cliente_.id_cliente, true));
                        Local_Task3.Start();
                        int tem_agenda = testa_agenda(dados_cliente_.id_cliente, 1, int.Parse(particao_));
                        if (tem_agenda == 0)
                        {
                            argumento = (argumento + " [FORA DA AGENDA]");
                            Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                        }
                        else if (tem_agenda == 2)
                        {
                            Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                        }
                    }

                }

                else if (Detalhe.tipo == 3)
                {
                    if ((evento.Substring(0, 1) == "E"))
                    {
                        if (Detalhe.sub_grupo == 11)
                        {
                            Task Local_Task = new Task(() => anula_zona(dados_cliente_.id_cliente, int.Parse(validador), true));
                            Local_Task.Start();
                            argumento = descricao_zona(dados_cliente_.id_cliente, int.Parse(validador));
                        }

                    }

                    else if ((evento.Substring(0, 1) == "R") && (Detalhe.sub_grupo == 11))
                    {
                        Task Local_Task = new Task(() => anula_zona(dados_cliente_.id_cliente, int.Parse(validador), false));
                        Local_Task.Start();
                        argumento = descricao_zona(dados_cliente_.id_cliente, int.Parse(validador));
                    }

                    if ((Detalhe.sub_grupo == 12) && (evento.Substring(0, 1) == "E"))
                    {
                        Task Local_Task = new Task(() => ultimo_teste_periodico(conta));
                        Local_Task.Start();
                    }

                    if ((Detalhe.sub_grupo == 13) && (evento.Substring(0, 1) == "E"))
                    {
                        //Reseta o monitoramento do painel ao mudar política de arme e desarme
                        Parametros_painel parametros_Painel = new Parametros_painel();
                        parametros_Painel.resetaPainel();
                        Task Local_Task = new Task(() => MonitorarPainel(dados_cliente_.id_cliente, parametros_Painel));
                        Local_Task.Start();
                    }

                    Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                }

                else if (Detalhe.tipo == 4)
                {
                    if ((evento.Substring(0, 1) == "E"))
                    {
                        Parametros_painel parametros_Painel = new Parametros_painel();
                        if (Detalhe.sub_grupo == 1)
                        {
                            parametros_Painel.Bateria = 1;
                        }

                        if (Detalhe.sub_grupo == 2)
                        {
                            parametros_Painel.Sirene = 1;
                        }

                        if (Detalhe.sub_grupo == 3)
                        {
                            parametros_Painel.falha = 1;
                        }

                        if (Detalhe.sub_grupo == 4)
                        {
                            parametros_Painel.AC = 1;
                        }

                        if (Detalhe.sub_grupo == 5)
                        {
                            parametros_Painel.modulos = 1;
                        }

                        if (Detalhe.sub_grupo == 6)
                        {
                            parametros_Painel.GPRS = 1;
                        }

                        if (Detalhe.sub_grupo == 7)
                        {
                            parametros_Painel.Linha_telefonica = 1;
                        }

                        if (Detalhe.sub_grupo == 8)
                        {
                            parametros_Painel.radio = 1;
                        }

                        if (Detalhe.sub_grupo == 9)
                        {
                            parametros_Painel.bateria_rf = 1;
                        }

                        if (Detalhe.sub_grupo == 10)
                        {
                            parametros_Painel.relogio = 1;
                        }

                        if (Detalhe.sub_grupo == 12)
                        {
                            parametros_Painel.comunicacao = 1;
                        }

                        if (Detalhe.sub_grupo == 15)
                        {
                            parametros_Painel.Conexao_VIA_IP = 1;
                        }

                        Task Local_Task = new Task(() => MonitorarPainel(dados_cliente_.id_cliente, parametros_Painel));
                        Local_Task.Start();
                        if (Detalhe.sub_grupo == 19)
                        {
                            falha_ip_gprs_paradox(conta, true);
                            desconecta_conta_paradox(conta);
                        }

                        if (Detalhe.sub_grupo == 27)
                        {
                            argumento = descricao_zona(dados_cliente_.id_cliente, int.Parse(validador));
                        }

                    }

                    else if ((evento.Substring(0, 1) == "R"))
                    {
                        Parametros_painel parametros_Painel = new Parametros_painel();
                        if (Detalhe.sub_grupo == 1)
                        {
                            parametros_Painel.Bateria = 0;
                        }

                        if (Detalhe.sub_grupo == 2)
                        {
                            parametros_Painel.Sirene = 0;
                        }

                        if (Detalhe.sub_grupo == 3)
                        {
                            parametros_Painel.falha = 0;
                        }

                        if (Detalhe.sub_grupo == 4)
                        {
                            parametros_Painel.AC = 0;
                        }

                        if (Detalhe.sub_grupo == 5)
                        {
                            parametros_Painel.modulos = 0;
                        }

                        if (Detalhe.sub_grupo == 6)
                        {
                            parametros_Painel.GPRS = 0;
                        }

                        if (Detalhe.sub_grupo == 7)
                        {
                            parametros_Painel.Linha_telefonica = 0;
                        }

                        if (Detalhe.sub_grupo == 8)
                        {
                            parametros_Painel.radio = 0;
                        }

                        if (Detalhe.sub_grupo == 9)
                        {
                            parametros_Painel.bateria_rf = 0;
                        }

                        if (Detalhe.sub_grupo == 10)
                        {
                            parametros_Painel.relogio = 0;
                        }

                        if (Detalhe.sub_grupo == 12)
                        {
                            parametros_Painel.comunicacao = 0;
                        }

                        if (Detalhe.sub_grupo == 15)
                        {
                            parametros_Painel.Conexao_VIA_IP = 0;
                        }

                        Task Local_Task = new Task(() => MonitorarPainel(dados_cliente_.id_cliente, parametros_Painel));
                        Local_Task.Start();
                        if (Detalhe.sub_grupo == 19)
                        {
                            falha_ip_gprs_paradox(conta, false);
                            conecta_conta_paradox(conta);
                        }

                        if (Detalhe.sub_grupo == 27)
                        {
                            argumento = descricao_zona(dados_cliente_.id_cliente, int.Parse(validador));
                        }

                    }

                    Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                }

                else if (Detalhe.tipo == 5)
                {
                    _dados_zona dados_zona_ = dados_zona(dados_cliente_.id_cliente, int.Parse(validador));
                    if (((Detalhe.sub_grupo == 25) | (Detalhe.sub_grupo == 26)))
                    {
                        argumento = descricao_usuario(dados_cliente_.id_cliente, int.Parse(validador)).argumento;
                    }
                    else
                    {
                        argumento = dados_zona_.tipo_descricao;

                        if ((evento.Substring(0, 1) == "E"))
                        {
                            Task Local_Task = new Task(() => alarme_zona(dados_cliente_.id_cliente, int.Parse(validador), true));
                            Local_Task.Start();
                        }

                        else if ((evento.Substring(0, 1) == "R"))
                        {
                            Task Local_Task = new Task(() => alarme_zona(dados_cliente_.id_cliente, int.Parse(validador), false));
                            Local_Task.Start();
                        }
                    }

                    Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                    Task Local_Task__1 = new Task(() => muda_ocorrencia(Oc_.id, 1));
                    Local_Task__1.Start();

                    if (configs.HLS_ativo && configs.HLS_captura_frame_camera_associada & dados_zona_.camera)
                    {
                        string hls_server = "http://" + configs.HLS_server_host + ":" + configs.HLS_server_port + "/image/?key=" + configs.HLS_key + "&cam=" + dados_zona_.url_camera;
                        string file_frame = configs.HLS_dir_captura_frames + "/";
                        string legenda = argumento;
                        Task Local_Task = new Task(() => _Frame(hls_server, legenda, file_frame, Oc_.id));
                        Local_Task.Start();
                    }
                }

                else if (Detalhe.tipo != 6)
                {
                    if (Detalhe.tipo == 7)
                    {
                        argumento = validador;
                        validador = (0).ToString();
                        Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                    }

                    else if (Detalhe.tipo == 8)
                    {
                        argumento = validador;
                        validador = (0).ToString();
                        Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                    }

                    else if (Detalhe.tipo == 9)
                    {
                        argumento = ("Controle das " + validador);
                        validador = (0).ToString();
                        Oc_ = Testa_Ocorrencia(true, configs, dados_cliente_, Detalhe, int.Parse(particao_), argumento);
                    }
                }

            }

            SQLo += "INSERT INTO eventos_chegada(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som, contador) ";
            SQLo += "VALUE (" + dados_cliente_.id_cliente + ", " + Oc_.id + ", now() ,'" + escapa(conta) + "','" + escapa(evento) + "','" + escapa(particao_) + "','" + escapa(validador) + "','" + escapa(decodificadora) + "','" + escapa(linha) + "','" + escapa(argumento) + "','" + Detalhe.tipo + "','" + Detalhe.som + "', '" + escapa(Contador) + "'); ";
            SQLo += "INSERT INTO eventos_buffer(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som, contador) ";
            SQLo += "VALUE (" + dados_cliente_.id_cliente + ", " + Oc_.id + ", now() ,'" + escapa(conta) + "','" + escapa(evento) + "','" + escapa(particao_) + "','" + escapa(validador) + "','" + escapa(decodificadora) + "','" + escapa(linha) + "','" + escapa(argumento) + "','" + Detalhe.tipo + "','" + Detalhe.som + "', '" + escapa(Contador) + "'); ";
            if (EndPointTerminal != null)
            {
                System.Net.IPEndPoint ipEndP = _myIPEndePoint(EndPointTerminal);
                string IP_ = ipEndP.Address.ToString();
                string Porta_ = ipEndP.Port.ToString();
                SQLo = SQLo + "Update clientes set  ultimo_keep_live=now(), host='" + IP_ + "', porta='" + Porta_ + "', GuidConexao='" + IDTerminal.ToString() + "'  where (BINARY conta='" + escapa(conta) + "') and (cliente_ip=1);";
            }

            try
            {
                int resposta = Bc.ExecuteSQL(SQLo);
                if ((resposta == 0))
                {
                    Log_?.Invoke("ADD EVENTO FALHOU", "CONTA: " + conta + ", EVENTO: " + evento + ", PARTICAO: " + particao_ + ", ARGUMENTO: " + argumento + ", VIA: " + decodificadora + ", " + (linha ?? ""));
                }

                else if ((resposta >= 1))
                {
                    Log_?.Invoke("ADD EVENTO", "CONTA: " + conta + ", EVENTO: " + evento + ", PARTICAO: " + particao_ + ", ARGUMENTO: " + argumento + ", VIA: " + decodificadora + ", " + (linha ?? ""));
                }

            }

            catch (Exception er)
            {
                Erro_?.Invoke("ADD EVENTOS", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        void _Frame(string url, string legenda, string diretorio, int idOcorrencia)
        {
            CapturaFrame.CapturaFrame captura_Frame;
            captura_Frame = new CapturaFrame.CapturaFrame();
            string filename;
            filename = Guid.NewGuid().ToString();
            string file = diretorio + filename + ".jpg";

            if ((captura_Frame.frame_jpeg(url, legenda, file) == true))
            {
                string sql = "";
                sql += "UPDATE ocorrencias SET fotos=1 WHERE (id=" + idOcorrencia + ");";
                sql += "INSERT INTO fotos_ocorrencias (id_ocorrencia,id_fiscal,data,imagem,descricao ) VALUE ";
                sql += "(" + idOcorrencia + "," + 0 + ",now(),'" + filename + "','" + escapa(legenda) + "'); ";
                _banco_dados Bc;
                Bc = new _banco_dados();
                Bc.ExecuteSQL(sql);
                Log_?.Invoke("IMAGENS", "Frame Capturado...");
                return;
            }
            else
            {
                Erro_?.Invoke("Captura Frame", 0, "Ocorreu um erro ao capturar o frame.");
            }

        }

        public struct detalhes_feriado
        {
            public string descricao;
            public bool feriado;
            public bool municipal;
        }

        public int testa_agenda(int id_cliente, int status, int particao)
        {
            int res = 0;
            detalhes_feriado feriado_;
            feriado_ = feriado();
            string log_p = string.Empty;
            _banco_dados Bc;
            Bc = new _banco_dados();
            string sql = "";
            sql += "SELECT clientes.conta, particoes.status_ , agenda.*, ";
            sql += "clientes.agenda_permite_tolerancia, clientes.agenda_tolerancia_entrada, clientes.agenda_tolerancia_saida, ";
            sql += "clientes.viajando, ";
            sql += "(Select count(id) as tem from ocorrencias where (id_cliente=" + id_cliente + " )and (ocorrencias.concluida=0) and ";
            sql += "(permanencia=1) and (status=12) and (TIMESTAMPDIFF(MINUTE,ocorrencias.inicio_permanencia,NOW()) <= ocorrencias.tempo_permanencia) limit 1) as tem_permanencia ";
            sql += "FROM clientes ";
            sql += "LEFT JOIN particoes on clientes.ID=particoes.id_cliente ";
            sql += "LEFT JOIN agenda on particoes.id_cliente=agenda.id_cliente and particoes.numero_particao=agenda.numero_particao ";
            sql += "where (agenda.dia=" + ((int)DateTime.Now.DayOfWeek + 1) + ") and ((clientes.agenda_abertura_fechamento=1) and (clientes.ativo=1) and (clientes.id=" + id_cliente + ")) ";
            sql += "and (particoes.numero_particao=" + particao + ")";
            if (feriado_.feriado)
            {
                sql += " and (clientes.agenda_em_feriados=1) ";
            }

            if (feriado_.municipal)
            {
                sql += " and (clientes.agenda_em_feriados_municipais=1) ";
            }

            sql += ";";
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader dr = Bc.ExecuteDR(sql);
                log_p = "ID: " + id_cliente + " - Verificando agenda!" + Environment.NewLine;
                if ((dr.HasRows == true))
                {
                    log_p += "Agenda encontrada!" + Environment.NewLine;
                    while (dr.Read())
                    {
                        log_p += Convert.ToString(dr["conta"]) + " - " + particao + " -> Agenda Ativa!" + Environment.NewLine;
                        if ((Conversions.ToInteger(dr["viajando"]) == 0))
                        {
                            log_p += Convert.ToString(dr["conta"]) + " - " + particao + " -> Cliente em casa!" + Environment.NewLine;
                            if ((Conversions.ToInteger(dr["tem_permanencia"]) == 0))
                            {
                                log_p += Convert.ToString(dr["conta"]) + " - " + particao + " -> Sem permanencia!" + Environment.NewLine;
                                if ((Conversions.ToInteger(dr["agenda_permite_tolerancia"]) == 1))
                                {
                                    log_p += Convert.ToString(dr["conta"]) + " - " + particao + " -> Com Tolerancia!" + Environment.NewLine;
                                    if ((status == 0))
                                    {
                                        log_p += Convert.ToString(dr["conta"]) + " - " + particao + " -> Hora Base: " + hora_base_tolerancia(Conversions.ToInteger(dr["agenda_tolerancia_entrada"])) + ", NOW: " + DateAndTime.Now.Hour + ":" + DateAndTime.Now.Minute + ", Tol: " + Conversions.ToInteger(dr["agenda_tolerancia_entrada"]) + " Status= 0 " + Environment.NewLine;
                                        res = Conversions.ToInteger(dr[hora_base_tolerancia(Conversions.ToInteger(dr["agenda_tolerancia_entrada"]))]);
                                    }
                                    else if ((status == 1))
                                    {
                                        log_p += Convert.ToString(dr["conta"]) + " - " + particao + " -> Hora Base: " + hora_base_tolerancia(Conversions.ToInteger(dr["agenda_tolerancia_entrada"])) + ", NOW: " + DateAndTime.Now.Hour + ":" + DateAndTime.Now.Minute + ", Tol: " + Conversions.ToInteger(dr["agenda_tolerancia_saida"]) + " Status= 1 " + Environment.NewLine;
                                        res = Conversions.ToInteger(dr[hora_base_tolerancia(Conversions.ToInteger(dr["agenda_tolerancia_saida"]))]);
                                    }

                                }
                                else
                                {
                                    log_p += Convert.ToString(dr["conta"]) + " - " + particao + " -> Sem Tolerancia!" + Environment.NewLine;
                                    if ((status == 0))
                                    {
                                        res = Conversions.ToInteger(dr[hora_base_()]);
                                    }
                                    else if ((status == 1))
                                    {
                                        res = Conversions.ToInteger(dr[hora_base_15()]);
                                    }

                                }

                            }
                            else
                            {
                                int id_cliente_permanencia = Conversions.ToInteger(dr["id_cliente"]);
                                Task Local_Task = new Task(() => termina_permanencia(id_cliente_permanencia, particao));
                                Local_Task.Start();
                                log_p += Convert.ToString(dr["conta"]) + " - " + particao + " -> Tem permanencia!" + Environment.NewLine;
                                res = 3;
                            }

                        }
                        else
                        {
                            log_p += Convert.ToString(dr["conta"]) + " - " + particao + " -> Cliente viajando!" + Environment.NewLine;
                            res = 2;
                        }

                    }

                }
                else
                {
                    log_p += "Não tem AGENDA!" + Environment.NewLine;
                    res = 2;
                }

                dr.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Testa Agenda", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Log_?.Invoke("TESTA AGENDA", log_p);
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public string hora_base_tolerancia(int tolerancia)
        {
            string res = string.Empty;
            DateTime dt = System.DateTime.Now.AddMinutes(tolerancia);
            int hora = dt.Hour;
            int minuto = dt.Minute;
            if (((minuto <= 59) & (minuto > 55)))
            {
                hora += 1;
                if ((hora == 24))
                {
                    hora = 0;
                }

                res = (formata_zero_data(hora.ToString()) + "00");
            }

            else if (((minuto <= 55) & (minuto > 50)))
            {
                hora += 1;
                if ((hora == 24))
                {
                    hora = 0;
                }

                res = (formata_zero_data(hora.ToString()) + "00");
            }

            else if (((minuto <= 50) & (minuto > 45)))
            {
                res = (formata_zero_data(hora.ToString()) + "50");
            }

            else if (((minuto <= 45) & (minuto > 40)))
            {
                res = (formata_zero_data(hora.ToString()) + "50");
            }

            else if (((minuto <= 40) & (minuto > 35)))
            {
                res = (formata_zero_data(hora.ToString()) + "40");
            }

            else if (((minuto <= 35) & (minuto > 30)))
            {
                res = (formata_zero_data(hora.ToString()) + "40");
            }

            else if (((minuto <= 30) & (minuto > 25)))
            {
                res = (formata_zero_data(hora.ToString()) + "30");
            }

            else if (((minuto <= 25) & (minuto > 20)))
            {
                res = (formata_zero_data(hora.ToString()) + "30");
            }

            else if (((minuto <= 20) & (minuto > 15)))
            {
                res = (formata_zero_data(hora.ToString()) + "20");
            }

            else if (((minuto <= 15) & (minuto > 10)))
            {
                res = (formata_zero_data(hora.ToString()) + "20");
            }

            else if (((minuto <= 10) & (minuto > 5)))
            {
                res = (formata_zero_data(hora.ToString()) + "10");
            }

            else if (((minuto <= 5) & (minuto >= 0)))
            {
                res = (formata_zero_data(hora.ToString()) + "10");
            }

            return res;
        }

        public string hora_base_()
        {
            string res = string.Empty;
            int hora = DateAndTime.Now.Hour;
            int minuto = DateAndTime.Now.Minute;
            if ((minuto > 45))
            {
                hora += 1;
                if ((hora == 24))
                {
                    hora = 0;
                }

                res = (formata_zero_data(hora.ToString()) + "00");
            }

            else if (((minuto <= 45) & (minuto > 30)))
            {
                res = (formata_zero_data(hora.ToString()) + "30");
            }

            else if ((minuto > 15))
            {
                res = (formata_zero_data(hora.ToString()) + "30");
            }

            else if ((minuto <= 15))
            {
                if ((hora == 24))
                {
                    hora = 0;
                }

                res = (formata_zero_data(hora.ToString()) + "00");
            }

            return res;
        }

        public string hora_base_15()
        {
            string res = string.Empty;
            int hora = DateAndTime.Now.Hour;
            int minuto = DateAndTime.Now.Minute;
            if ((minuto > 45))
            {
                hora = (hora + 1) % 24;
                res = (formata_zero_data(hora.ToString()) + "30");
            }

            else if (((minuto <= 45) & (minuto > 30)))
            {
                hora = (hora + 1) % 24;
                res = (formata_zero_data(hora.ToString()) + "00");
            }

            else if ((minuto > 15))
            {
                hora = (hora + 1) % 24;
                res = (formata_zero_data(hora.ToString()) + "00");
            }

            else if ((minuto <= 15))
            {
                res = (formata_zero_data(hora.ToString()) + "30");
            }

            return res;
        }

        public string hora_base_atrasos()
        {
            string res = string.Empty;
            int hora = DateAndTime.Now.Hour;
            int minuto = DateAndTime.Now.Minute;
            if ((minuto > 45))
            {
                res = (formata_zero_data(hora.ToString()) + "30");
            }

            else if (((minuto <= 45) & (minuto > 30)))
            {
                res = (formata_zero_data(hora.ToString()) + "30");
            }

            else if ((minuto > 15))
            {
                res = (formata_zero_data(hora.ToString()) + "00");
            }

            else if ((minuto <= 15))
            {
                res = (formata_zero_data(hora.ToString()) + "00");
            }

            return res;
        }

        public void MonitorarPainel(int id_cliente, Parametros_painel parametros)
        {
            _banco_dados Bc = new _banco_dados();

            try
            {
                string SQL = "";
                SQL = "UPDATE clientes set  ";
                if ((parametros.saida_auxiliar != -1))
                {
                    SQL += ("status_saida_auxiliar =" + (parametros.saida_auxiliar + ","));
                    if ((parametros.saida_auxiliar == 1))
                    {
                        SQL += "data_status_saida_auxiliar=now(),";
                    }

                }

                if ((parametros.IP_destino_1 != -1))
                {
                    SQL += ("status_ip_destino_1=" + (parametros.IP_destino_1 + ","));
                    if ((parametros.IP_destino_1 == 1))
                    {
                        SQL += "data_status_ip_destino_1=now(),";
                    }

                }

                if ((parametros.IP_destino_2 != -1))
                {
                    SQL += ("status_ip_destino_2=" + (parametros.IP_destino_2 + ","));
                    if ((parametros.IP_destino_2 == 1))
                    {
                        SQL += "data_status_ip_destino_2=now(),";
                    }

                }

                if ((parametros.Servidor_DNS != -1))
                {
                    SQL += ("status_Servidor_DNS=" + (parametros.Servidor_DNS + ","));
                    if ((parametros.Servidor_DNS == 1))
                    {
                        SQL += "data_status_Servidor_DNS=now(),";
                    }

                }

                if ((parametros.cabo_rede != -1))
                {
                    SQL += ("status_cabo_rede=" + (parametros.cabo_rede + ","));
                    if ((parametros.cabo_rede == 1))
                    {
                        SQL += "data_status_cabo_rede=now(),";
                    }

                }

                if ((parametros.GPRS != -1))
                {
                    SQL += ("falha_gprs =" + (parametros.GPRS + ", "));
                    if ((parametros.GPRS == 1))
                    {
                        SQL += "data_status_falha_gprs=now(),";
                    }

                }

                if ((parametros.modulo_celular != -1))
                {
                    SQL += ("status_modulo_celular =" + (parametros.modulo_celular + ","));
                    if ((parametros.modulo_celular == 1))
                    {
                        SQL += "data_status_modulo_celular=now(),";
                    }

                }

                if ((parametros.Nivel_sinal_GSM != -1))
                {
                    SQL += ("gprs_nivel_sinal = " + (parametros.Nivel_sinal_GSM + ","));
                }

                if ((parametros.SMS != -1))
                {
                    SQL += ("status_sms =" + (parametros.SMS + ","));
                    if ((parametros.SMS == 1))
                    {
                        SQL += "data_status_sms=now(),";
                    }
                }

                if ((parametros.Ethernet != -1))
                {
                    SQL += ("status_ethernet =" + (parametros.Ethernet + ","));
                    if ((parametros.Ethernet == 1))
                    {
                        SQL += "data_status_ethernet=now(),";
                    }

                }

                if ((parametros.Curto != -1))
                {
                    SQL += ("status_curto =" + (parametros.Curto + ","));
                    if ((parametros.Curto == 1))
                    {
                        SQL += "date_status_curto=now(),";
                    }

                }

                if ((parametros.Bateria_invertida_curto != -1))
                {
                    SQL += ("status_bateria_invertida_curto =" + (parametros.Bateria_invertida_curto + ","));
                    if ((parametros.Bateria_invertida_curto == 1))
                    {
                        SQL += "data_status_bateria_invertida_curto=now(),";
                    }

                }

                if ((parametros.Rede_AC_Teclado != -1))
                {
                    SQL += ("status_AC_teclado =" + (parametros.Rede_AC_Teclado + ", "));
                    if ((parametros.Rede_AC_Teclado == 1))
                    {
                        SQL += "date_status_AC_teclado=now(),";
                    }

                }

                if ((parametros.supervisao_sensor != -1))
                {
                    SQL += ("status_supervisao_sensor =" + (parametros.supervisao_sensor + ","));
                    if ((parametros.supervisao_sensor == 1))
                    {
                        SQL += "date_status_supervisao_sensor=now(),";
                    }

                }

                if ((parametros.Senha_rede_sem_fio != -1))
                {
                    SQL += ("status_senha_wifi =" + (parametros.Senha_rede_sem_fio + ","));
                    if ((parametros.Senha_rede_sem_fio == 1))
                    {
                        SQL += "data_status_senha_wifi=now(),";
                    }

                }

                if ((parametros.Autenticacao_rede_sem_fio != -1))
                {
                    SQL += ("status_falha_atenticacao_wifi =" + (parametros.Autenticacao_rede_sem_fio + ","));
                    if ((parametros.Autenticacao_rede_sem_fio == 1))
                    {
                        SQL += "data_status_falha_atenticacao_wifi=now(),";
                    }

                }

                if ((parametros.SSID_nao_encontrado != -1))
                {
                    SQL += ("status_SSID_wifi_n_encontrado =" + (parametros.SSID_nao_encontrado + ","));
                    if ((parametros.SSID_nao_encontrado == 1))
                    {
                        SQL += "data_status_SSID_wifi_n_encontrado=now(),";
                    }

                }

                if ((parametros.conflito_ip != -1))
                {
                    SQL += ("status_conflito_ip =" + (parametros.conflito_ip + ","));
                    if ((parametros.conflito_ip == 1))
                    {
                        SQL += "data_status_conflito_ip=now(),";
                    }

                }

                if ((parametros.Barramento != -1))
                {
                    SQL += ("status_falha_barramento =" + (parametros.Barramento + ", "));
                    if ((parametros.Barramento == 1))
                    {
                        SQL += "data_status_falha_barramento=now(),";
                    }

                }

                if ((parametros.DDNS != -1))
                {
                    SQL += ("status_falha_DDNS =" + (parametros.DDNS + ","));
                    if ((parametros.DDNS == 1))
                    {
                        SQL += "data_status_falha_DDNS=now(),";
                    }

                }

                if ((parametros.Modulo_ethernet != -1))
                {
                    SQL += ("status_modulo_ethernet =" + (parametros.Modulo_ethernet + ", "));
                    if ((parametros.Modulo_ethernet == 1))
                    {
                        SQL += "data_status_modulo_ethernet=now(),";
                    }

                }

                if ((parametros.Nivel_sinal_celular != -1))
                {
                    SQL += ("status_falha_sinal_operadora =" + (parametros.Nivel_sinal_celular + ","));
                    if ((parametros.Nivel_sinal_celular == 1))
                    {
                        SQL += "data_status_falha_sinal_operadora=now(),";
                    }

                }

                if ((parametros.tamper != -1))
                {
                    SQL += ("status_falha_tamper =" + (parametros.tamper + ","));
                    if ((parametros.tamper == 1))
                    {
                        SQL += "data_status_falha_tamper=now(),";
                    }

                }

                if ((parametros.CHIP_celular != -1))
                {
                    SQL += ("status_falha_chip_celular =" + (parametros.CHIP_celular + ","));
                    if ((parametros.CHIP_celular == 1))
                    {
                        SQL += "data_status_falha_chip_celular=now(),";
                    }

                }

                if ((parametros.DHCP != -1))
                {
                    SQL += ("status_falha_DHCP =" + (parametros.DHCP + ","));
                    if ((parametros.DHCP == 1))
                    {
                        SQL += "data_status_falha_DHCP=now(),";
                    }

                }

                if ((parametros.Teclado != -1))
                {
                    SQL += ("status_falha_teclado =" + (parametros.Teclado + ","));
                    if ((parametros.Teclado == 1))
                    {
                        SQL += "data_status_falha_teclado=now(),";
                    }

                }

                if ((parametros.AC != -1))
                {
                    SQL += ("ac =" + (parametros.AC + ", "));
                    if ((parametros.AC == 1))
                    {
                        SQL += "data_status_falha_ac=now(),";
                    }

                }

                if ((parametros.Bateria != -1))
                {
                    SQL += ("bat =" + (parametros.Bateria + ","));
                    if ((parametros.Bateria == 1))
                    {
                        SQL += "data_status_falha_bateria=now(),";
                    }

                }

                if ((parametros.Bateria_painel_nivel != -1))
                {
                    SQL = (SQL + ("bat_nivel ='" + (parametros.Bateria_painel_nivel.ToString().Replace(",", ".") + "',")));
                }

                if ((parametros.bateria_rf != -1))
                {
                    SQL += ("falha_bateria_rf =" + (parametros.bateria_rf + ","));
                    if ((parametros.bateria_rf == 1))
                    {
                        SQL += " data_status_falha_bateria_rf=now(),";
                    }

                }

                if ((parametros.Supervisao_PGM != -1))
                {
                    SQL += ("status_supervisao_PGM =" + (parametros.Supervisao_PGM + ","));
                    if ((parametros.Supervisao_PGM == 1))
                    {
                        SQL += "data_status_supervisao_PGM=now(),";
                    }

                }

                if ((parametros.Linha_telefonica != -1))
                {
                    SQL += ("falha_linha =" + (parametros.Linha_telefonica + ","));
                    if ((parametros.Linha_telefonica == 1))
                    {
                        SQL += "data_status_falha_linha=now(),";
                    }

                }

                if ((parametros.Sirene != -1))
                {
                    SQL += ("sirene =" + (parametros.Sirene + ","));
                    if ((parametros.Sirene == 1))
                    {
                        SQL += "data_status_falha_sirene=now(),";
                    }

                }

                if ((parametros.Supervisao_sirene != -1))
                {
                    SQL += ("status_supervisao_sirene =" + (parametros.Supervisao_sirene + ","));
                    if ((parametros.Supervisao_sirene == 1))
                    {
                        SQL += "data_status_supervisao_sirene=now(),";
                    }

                }

                SQL += ("falha =" + (parametros.falha + ","));
                if ((parametros.falha == 1))
                {
                    SQL += "data_status_falha_sistema=now(),";
                }

                if ((parametros.Download != -1))
                {
                    SQL += ("status_download =" + (parametros.Download + ","));
                    if ((parametros.Download == 1))
                    {
                        SQL += "data_status_download=now(),";
                    }

                }

                if ((parametros.data_hora_painel != "-1"))
                {
                    SQL = (SQL + ("data_hora_painel ='" + (escapa(parametros.data_hora_painel) + "',")));
                }

                if ((parametros.Supervisao_Painel != -1))
                {
                    SQL += ("status_supervisao =" + (parametros.Supervisao_Painel + ","));
                    if ((parametros.Supervisao_Painel == 1))
                    {
                        SQL += "data_status_supervisao=now(),";
                    }

                }

                if ((parametros.Painel_Versao != "-1"))
                {
                    SQL = (SQL + ("jfl_versao ='" + (escapa(parametros.Painel_Versao) + "',")));
                }

                if ((parametros.Conexao_SIM_CARD != -1))
                {
                    SQL += ("sim_card ='" + (parametros.Conexao_SIM_CARD + "',"));
                }

                if ((parametros.Conexao_VIA != -1))
                {
                    SQL += ("via_conexao='" + (parametros.Conexao_VIA + "',"));
                }

                if ((parametros.Conexao_VIA_IP != -1))
                {
                    SQL += ("ip_conexao ='" + (parametros.Conexao_VIA_IP + "',"));
                }

                if ((parametros.radio != -1))
                {
                    SQL += ("falha_radio=" + (parametros.radio + ","));
                    if ((parametros.radio == 1))
                    {
                        SQL += "data_status_falha_radio=now(),";
                    }

                }

                if ((parametros.modulos != -1))
                {
                    SQL += ("modulos =" + (parametros.modulos + ","));
                    if ((parametros.modulos == 1))
                    {
                        SQL += "data_status_falha_modulos=now(),";
                    }

                }

                if ((parametros.relogio != -1))
                {
                    SQL += ("relogio =" + (parametros.relogio + ","));
                    if ((parametros.relogio == 1))
                    {
                        SQL += "data_status_falha_relogio=now(),";
                    }

                }

                if ((parametros.comunicacao != -1))
                {
                    SQL += ("comunicacao =" + (parametros.comunicacao + ", "));
                    if ((parametros.comunicacao == 1))
                    {
                        SQL += "data_status_falha_comunicacao=now(),";
                    }

                }

                if ((parametros.Libera_download != -1))
                {
                    SQL += ("libera_download=" + (parametros.Libera_download + ", "));
                }

                if ((parametros.Eletrificador_permissao_ativar != -1))
                {
                    SQL += ("cerca_eletrica_permissao_ativa=" + (parametros.Eletrificador_permissao_ativar + ", "));
                }

                if ((parametros.Eletrificador_status != -1))
                {
                    SQL += ("cerca_status=" + (parametros.Eletrificador_status + ","));
                }

                if ((parametros.Eletrificador_permissao_desativar != -1))
                {
                    SQL += ("cerca_eletrica_permissao_desativa=" + (parametros.Eletrificador_permissao_desativar + ", "));
                }

                SQL += ("ultima_tela_monitorar=now() where (id='" + (id_cliente + "'); "));

                if ((parametros.PGM_status_PGM1 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM1 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=1); "))));
                }

                if ((parametros.PGM_status_PGM2 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM2 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=2); "))));
                }

                if ((parametros.PGM_status_PGM3 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM3 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=3); "))));
                }

                if ((parametros.PGM_status_PGM4 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM4 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=4); "))));
                }

                if ((parametros.PGM_status_PGM5 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM5 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=5); "))));
                }

                if ((parametros.PGM_status_PGM6 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM6 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=6); "))));
                }

                if ((parametros.PGM_status_PGM7 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM7 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=7); "))));
                }

                if ((parametros.PGM_status_PGM8 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM8 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=8); "))));
                }

                if ((parametros.PGM_status_PGM9 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM9 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=9); "))));
                }

                if ((parametros.PGM_status_PGM10 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM10 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=10); "))));
                }

                if ((parametros.PGM_status_PGM11 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM11 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=11); "))));
                }

                if ((parametros.PGM_status_PGM12 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM12 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=12); "))));
                }

                if ((parametros.PGM_status_PGM13 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM13 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=13); "))));
                }

                if ((parametros.PGM_status_PGM14 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM14 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=14); "))));
                }

                if ((parametros.PGM_status_PGM15 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM15 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=15); "))));
                }

                if ((parametros.PGM_status_PGM16 != -1))
                {
                    SQL += ("UPDATE pgm SET status_='" + (parametros.PGM_status_PGM16 + ("\' WHERE ( BINARY id_cliente='" + (id_cliente + "\') AND (PGM=16); "))));
                }

                SQL += parametros.SQL_Complementar;
                int resposta = Bc.ExecuteSQL(SQL);
                if ((resposta == 0))
                {
                    Log_?.Invoke("Monitora Painel", ("ID Cliente:" + (id_cliente + ", nenhum dado foi atualizado!")));
                }

                else if ((resposta >= 1))
                {
                    Log_?.Invoke("Monitora Painel", ("ID Cliente:" + (id_cliente + (", status do painel foi processado, " + (resposta + " parametros atualizados!")))));
                }

            }

            catch (Exception er)
            {
                Erro_?.Invoke("Monitora Painel", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        int converte_status_particao(int status_)
        {
            if ((status_ == 0))
            {
                return 0;
            }

            else if ((status_ == 1))
            {
                return 0;
            }

            else if ((status_ == 2))
            {
                return 1;
            }

            else if ((status_ == 3))
            {
                return 2;
            }

            else if ((status_ == 4))
            {
                return 0;
            }

            else if ((status_ == 81))
            {
                return 0;
            }

            else if ((status_ == 82))
            {
                return 1;
            }

            else if ((status_ == 83))
            {
                return 2;
            }

            return 0;
        }

        bool converte_status_particao_alarme(int status_)
        {
            if ((status_ == 0))
            {
                return false;
            }

            else if ((status_ == 1))
            {
                return false;
            }

            else if ((status_ == 2))
            {
                return false;
            }

            else if ((status_ == 3))
            {
                return false;
            }

            else if ((status_ == 4))
            {
                return false;
            }

            else if ((status_ == 81))
            {
                return true;
            }

            else if ((status_ == 82))
            {
                return true;
            }

            else if ((status_ == 83))
            {
                return true;
            }

            else if ((status_ == 84))
            {
                return true;
            }

            return false;
        }

        public object CriaSqlZona(int alarme, int status, int anulada, int id_cliente, int zona)
        {
            int Alarme = 0;
            int Status = 1;
            if ((anulada == 1))
            {
                Alarme = 2;
                Status = 1;
            }

            else if (((alarme == 1) & (anulada == 0)))
            {
                Alarme = 1;
                Status = 2;
            }

            else if (((status == 0) & (anulada == 0)))
            {
                Alarme = 0;
                Status = 8;
            }

            else if (((status == 1) & (alarme == 0)))
            {
                Alarme = 0;
                Status = 7;
            }

            else if ((status == 0))
            {
                Alarme = 0;
                Status = 6;
            }

            else if ((status == 0))
            {
                Alarme = 1;
                Status = 6;
            }

            else if ((status == 0))
            {
                Alarme = 0;
                Status = 5;
            }

            else if ((status == 0))
            {
                Alarme = 2;
                Status = 4;
            }

            return " Update zonas set status_alarme=" + Alarme + ", status_zona=" + Status + ", permissao_anula=1, ativa=1 where (id_cliente=" + id_cliente + ")  and (zona=" + zona + ");";
        }

        public string CriaSqlParticao(int status, int particao, int id_cliente)
        {
            return " Update particoes set status_=" + status + " where (id_cliente=" + id_cliente + ") and (numero_particao =" + particao + ");";
        }

        public void cerca_eletrica(string id_cliente, int status)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR("update clientes Set cerca=1, cerca_status=" + status + " where (BINARY id='" + escapa(id_cliente) + "');").Close();
            }
            catch (Exception er)
            {
                Erro_?.Invoke("Cerca Elétrica", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_gprs(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes Set falha_gprs=1, data_status_falha_gprs=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set falha_gprs=0, data_status_falha_gprs=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha GPRS", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_ip(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set falha_ip=1, data_status_falha_ip=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set falha_ip=0, data_status_falha_ip=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha IP", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_radio(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set falha_radio=1, data_status_falha_radio=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set falha_radio=0, data_status_falha_radio=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha Radio", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_linha(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set falha_linha=1,data_status_falha_linha=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set falha_linha=0,data_status_falha_linha=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha Linha", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_ip_gprs_paradox(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR("update clientes set falha_ip=1, data_status_falha_ip=now() where (BINARY conta='" + escapa(conta) + "') and (ip=1);" + "update clientes set falha_ip=1, data_status_falha_ip=now() where (BINARY conta='" + escapa(conta) + "') and (gprs=1);");
                }

                else
                {
                    R = Bc.ExecuteDR("update clientes set falha_ip=0, data_status_falha_ip=now() where (BINARY conta='" + escapa(conta) + "') and (ip=1);" + "update clientes set falha_ip=0, data_status_falha_ip=now() where (BINARY conta='" + escapa(conta) + "') and (gprs=1);");
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha IP GPRS Paradox", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void ultimo_teste_periodico(string conta)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                int res = Bc.ExecuteSQL(("update clientes set ultimo_teste=now(),comunicacao=0 where (BINARY conta=\'" + (escapa(conta) + "\') and (ativo=1);")));
                if ((res == 0))
                {
                    Log_?.Invoke("Teste Periodico", ("Conta: " + (conta + " Conta não encontrada!")));
                }

                else if ((res == 1))
                {
                    Log_?.Invoke("Teste Periodico", ("Conta: " + (conta + " Auto Teste Registrado!")));
                }

            }

            catch (Exception er)
            {
                Erro_?.Invoke("Ultimo Teste Periodico", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_sistema(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set falha=1, data_status_falha_sistema=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set falha=0, data_status_falha_sistema=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha Sistema", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_relogio(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set relogio=1, data_status_falha_relogio=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set relogio=0, data_status_falha_relogio=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha Relogio", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_modulos(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set modulos=1, data_status_falha_modulos=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set modulos=0, data_status_falha_modulos=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha Módulos", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_sirene(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set sirene=1, data_status_falha_sirene=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set sirene=0, data_status_falha_sirene=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha Sirene", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_ac(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set ac=1, data_status_falha_ac=now() where (conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set ac=0, data_status_falha_ac=now() where (conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha AC", 0, er.Message);
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_bateria(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set bat=1, data_status_falha_bateria=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set bat=0, data_status_falha_bateria=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha Bateria", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_bateria_rf(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set falha_bateria_rf=1, data_status_falha_bateria_rf=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set falha_bateria_rf=0, data_status_falha_bateria_rf=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha Bateria RF", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void falha_comunicacao(string conta, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader R = null;
            try
            {
                if (status)
                {
                    R = Bc.ExecuteDR(("update clientes set comunicacao=1, data_status_falha_comunicacao=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                else
                {
                    R = Bc.ExecuteDR(("update clientes set comunicacao=0, data_status_falha_comunicacao=now() where (BINARY conta=\'" + (escapa(conta) + "\');")));
                }

                R.Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Falha Comunicação", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void anula_zona(int id_cliente, int zona, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            string sql = "";
            try
            {
                if (status)
                {
                    sql = ("update zonas set status_alarme=2 where (id_cliente=" + (id_cliente + (") and (zona=" + (zona + ");"))));
                }

                else
                {
                    sql = ("update zonas set status_alarme=0 where (id_cliente=" + (id_cliente + (")  and (zona=" + (zona + ");"))));
                }

                int res = Bc.ExecuteSQL(sql);
                if ((res == 0))
                {
                    Log_?.Invoke("Anula Zona", ("ID Cliente: " + (id_cliente + " Zona não encontrada!")));
                }

                else if ((res == 1))
                {
                    Log_?.Invoke("Anula Zona", ("ID Cliente: " + (id_cliente + " Zona Autualizada!")));
                }

            }

            catch (Exception er)
            {
                Erro_?.Invoke("Anula Zona", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void alarme_zona(int id_cliente, int zona, bool status)
        {
            _banco_dados Bc = new _banco_dados();
            string sql = "";
            try
            {
                if (status)
                {
                    sql = ("update zonas set status_alarme=1 where (id_cliente=" + (id_cliente + (")  and (zona=" + (zona + ");"))));
                }

                else
                {
                    sql = ("update zonas set status_alarme=0 where (id_cliente=" + (id_cliente + (") and (zona=" + (zona + ");"))));
                }

                int res = Bc.ExecuteSQL(sql);
                if ((res == 0))
                {
                    Log_?.Invoke("Alarme Zona", ("ID Cliente: " + (id_cliente + " Zona não encontrada!")));
                }

                else if ((res == 1))
                {
                    Log_?.Invoke("Alarme Zona", ("ID Cliente: " + (id_cliente + " Zona Autualizada!")));
                }

            }

            catch (Exception er)
            {
                Erro_?.Invoke("Alarme Zona", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void status_zona(int id_cliente, int zona, int status)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR("update zonas set status_alarme=" + status + " where (id_cliente=" + id_cliente + ")  and (zona=" + zona + ");").Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Status Zona", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void status_zona_completo(int id_cliente, int zona, int status, int status_zona)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR("update zonas set status_alarme=" + status + ", status_zona=" + status_zona + " where (id_cliente=" + id_cliente + ")  and (zona=" + zona + ");").Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Status Zona Completo", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void status_pgm(string conta, int pgm, int status)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR("UPDATE pgm SET status_='" + status + "' WHERE ( BINARY conta='" + escapa(conta) + "') AND (PGM=" + pgm + ");").Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Status PGM", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void nivel_bateria(string conta, decimal nivel)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR("update clientes set bat_nivel='" + nivel.ToString().Replace(",", ".") + "' where (BINARY conta='" + escapa(conta) + "');").Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Nivel Bateria", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void nivel_gprs(string conta, decimal nivel)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR("update clientes set gprs_nivel_sinal=" + nivel + " where (BINARY conta='" + escapa(conta) + "');").Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Nivel GPRS", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void Detalhes_conexao(string conta, int via_conexao, int ip_conexao, int sim_card)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR("update clientes set via_conexao=" + via_conexao + ", ip_conexao=" + ip_conexao + ", sim_card=" + sim_card + " where (BINARY conta='" + escapa(conta) + "');").Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Detalhes Conexão", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void problemas_central(int id, int problema)
        {
            if ((problema == 0))
            {
                _banco_dados Bc = new _banco_dados();
                try
                {
                    Bc.ExecuteDR(("UPDATE clientes SET  ac=0, bat=0, sirene=0, falha=0, falha_linha=0, falha_radio=0, falha_ip=0, falha_gprs=0,falha_bateria_rf=0,relogio=0,modulos=0,comunicacao=0  where (id=" + (id + ");"))).Close();
                }

                catch (Exception er)
                {
                    Erro_?.Invoke("Problemas Central", 0, (er.StackTrace + (" --|-- " + er.Message)));
                }
                finally
                {
                    Bc.CloseConnection();
                    Bc.Dispose();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }


        }

        public detalhes_feriado feriado()
        {
            _banco_dados Bc;
            Bc = new _banco_dados();
            string feriado_;
            string SQLp;
            MySql.Data.MySqlClient.MySqlDataReader R;
            string torn_ = (formata_zero_data(DateTime.Now.Date.Day.ToString()) + "/" + formata_zero_data(DateTime.Now.Date.Month.ToString()));
            feriado_ = torn_;
            SQLp = ("SELECT * from feriados where (`Data`=\'" + (feriado_ + "\');"));
            R = Bc.ExecuteDR(SQLp);
            detalhes_feriado _feriado = new detalhes_feriado();
            try
            {
                if ((R.HasRows == true))
                {
                    while (R.Read())
                    {
                        _feriado.descricao = Convert.ToString(R["Descricao"]);
                        _feriado.feriado = true;
                        if ((Conversions.ToInteger(R["municipal"]) == 1))
                        {
                            _feriado.municipal = true;
                        }

                        Log_?.Invoke("Feriados", "Sistema encontrou um feriado!");
                    }

                }

                R.Close();
            }
            catch (Exception er)
            {
                Erro_?.Invoke("Feriado", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return _feriado;
        }

        public string formata_zero_particao(string valor)
        {
            int ZEROS = (1 - valor.Length);

            for (int i = 0, loopTo = ZEROS; i <= loopTo; i++)
            {
                valor = valor.Insert(0, "0");
            }

            return valor;
        }

        public string formata_zero_data(string valor)
        {
            int ZEROS = (1 - valor.Length);

            for (int i = 0, loopTo = ZEROS; i <= loopTo; i++)
            {
                valor = valor.Insert(0, "0");
            }

            return valor;
        }

        public int ConverteTipoEvento(int tipo_evento)
        {
            // 0 - Violação
            // 1 - Panico
            // 2 - Emergencia medica
            // 3 - Anulação
            // 4 - Atrasos
            // 5 - Coação
            // 6 - Viajando
            // 7 - Testes
            // 8 - Eventos gerais
            // 9 - Eventos de usuario
            if ((tipo_evento == 0))
            {
                return 3;
            }

            else if ((tipo_evento == 1))
            {
                return 0;
            }

            else if ((tipo_evento == 2))
            {
                return 2;
            }

            else if ((tipo_evento == 3))
            {
                return 10;
            }

            else if ((tipo_evento == 4))
            {
                return 3;
            }

            else if ((tipo_evento == 5))
            {
                return 1;
            }

            else if ((tipo_evento == 6))
            {
                return 3;
            }

            else if ((tipo_evento == 7))
            {
                return 5;
            }

            else if ((tipo_evento == 8))
            {
                return 6;
            }

            else if ((tipo_evento == 9))
            {
                return 4;
            }

            else if ((tipo_evento == 10))
            {
                return 8;
            }

            else if ((tipo_evento == 11))
            {
                return 9;
            }

            return 0;
        }

        public struct _dados_cliente
        {
            public int id_cliente;
            public string conta;
            public bool Ativo;
            public int tipo_evento_teste;
            public string Evento_especifico_teste;
            public bool viajando;
            public bool manutencao;
            public bool em_observacao;
            public string nome_fantasia;
            public bool agenda_abertura_fechamento;
            public bool agenda_em_feriados;
            public bool agenda_em_feriados_municipais;
            public bool agenda_permite_tolerancia;
            public bool agenda_horario_feriados;
            public bool agenda_ferias_viagens;
            public bool agenda_acesso_usuarios;
            public int agenda_tolerancia_entrada;
            public int agenda_tolerancia_saida;
            public bool enviar_email;
            public bool detecta_numero_particao;
            public bool email_fora_agenda;
            public bool email_alarmes;
            public bool email_desarmado;
            public bool enviar_notificacoes;
            public bool enviar_notificacoes_atrasos;
            public bool enviar_notiticacoes_atrasos_resposta;
            public bool enviar_notificacoes_alarmes;
            public bool enviar_notificacoes_alarmes_resposta;
            public bool enviar_notificacoes_acessos;
            public bool enviar_notificacoes_acessos_reposta;
            public bool enviar_notificacoes_especiais;
            public bool enviar_notificacoes_especiais_resposta;
            public bool enviar_notificacoes_financeiras;
            public bool enviar_sms;
            public bool enviar_sms_complemento;
            public bool enviar_sms_atrasos;
            public bool enviar_sms_alarmes;
            public bool enviar_sms_acessos;
            public bool enviar_sms_especiais;
            public bool monitoramento_compartilhado;
            public int monitoramento_compartilhado_tempo_callback;
        }

        public struct _dados_zona
        {
            public int id_zona;
            public int id_particao;
            public int tipo;
            public string tipo_descricao;
            public string descricao;
            public bool silecioso;
            public bool temporizado;
            public bool panico;
            public bool ronda;
            public bool camera;
            public string url_camera;
        }

        public struct parametros_usuario_
        {
            public int numero;
            public string argumento;
            public bool sem_agenda;
            public bool coacao;
            public bool alerta;
            public bool notifica;
            public bool recebe_sms;
            public bool tem_agenda_personalizada;
            public bool app_monitora;
        }

        public struct permissoes_
        {
            public int bit0;
            public int bit1;
            public int bit2;
            public int bit3;
            public int bit4;
            public int bit5;
            public int bit6;
            public int bit7;
        }

        public enum valor
        {
            nulo = -1,
            um = 1,
            zero = 0,
        }

        public struct _ocorrencia
        {
            public int id;
            public int id_cliente;
            public string conta;
            public DateTime data_inicio;
            public int tipo;
            public int status;
            public bool concluida;
            public bool na_tela;
            public bool espera_proximo_desarme;
            public bool permanencia;
        }

        public event Notifica_EventHandler Notifica_;

        public delegate void Notifica_EventHandler(notificacao_parametros parametros);

        public struct notificacao_parametros
        {
            public string UserAPI;
            public string pswAPI;
            public string EmailUsuario;
            public int IDCliente;
            public int IDOcorrencia;
            public Funcoes.push.modelos modelo;
            public Funcoes.push.tipo tipo;
            public string nome_cliente;
            public string cabecalho;
            public string data_inicial;
            public string data_final;
            public string conta;
            public string nome;
            public string usuario;
            public string mensagem_adicional;
            public string assinatura;
            public string email;
            public string eventos;
            public string particao;
            public string setor;
            public string patrimonio;
            public string hora_agenda;
            public string tempo_permanencia;
            public string data_hora_evento;
        }

        public _ocorrencia Testa_Ocorrencia(bool criarNova, Configuracoes.parametros_ configs, _dados_cliente dadosCliente, Detalhes evento, int particao, string argumento)
        {
            _ocorrencia res = new _ocorrencia();
            _banco_dados Bc = new _banco_dados();
            bool Notifica_telegram = false;
            notificacao_parametros parametros = new notificacao_parametros();

            bool Monitoramento_compartilhado = false;
            if (configs.monitoramento_comportilhado & dadosCliente.monitoramento_compartilhado)
            {
                Monitoramento_compartilhado = true;
            }

            try
            {

                string sqlo = "SELECT HIGH_PRIORITY *, (SELECT particoes.descricao FROM particoes where id_cliente=ocorrencias.id_cliente and numero_particao=ocorrencias.particao) as area from ocorrencias where (BINARY conta='" + escapa(dadosCliente.conta) + "') and (concluida=0) and (status < 12)" + " limit 1;";

                do
                {
                    MySql.Data.MySqlClient.MySqlDataReader R = Bc.ExecuteDR(sqlo);
                    if ((R.HasRows == true))
                    {
                        while (R.Read())
                        {
                            res.id = Conversions.ToInteger(R["id"]);
                            res.id_cliente = Conversions.ToInteger(R["id_cliente"]);
                            res.conta = Convert.ToString(R["conta"]);
                            res.data_inicio = (DateTime)R["data_inicio"];
                            res.tipo = Conversions.ToInteger(R["tipo"]);
                            res.status = Conversions.ToInteger(R["status"]);
                            res.concluida = Convert.ToBoolean(R["concluida"]);
                            res.na_tela = Convert.ToBoolean(R["na_tela"]);
                            res.espera_proximo_desarme = Convert.ToBoolean(R["espera_proximo_desarme"]);
                            if (Notifica_telegram)
                            {
                                Log_?.Invoke("Ocorrência", "Criando nofiticação! " + configs.cloud_id_empresa);

                                DateTime data_Horaa = (DateTime)R["data_inicio"];

                                parametros.UserAPI = configs.cloud_id_empresa;
                                parametros.pswAPI = configs.cloud_senha_empresa;
                                parametros.cabecalho = configs.email_cabecalho;
                                parametros.mensagem_adicional = configs.email_mensagem;
                                parametros.assinatura = configs.email_assinatura;
                                parametros.IDCliente = Conversions.ToInteger(R["id_cliente"]);
                                parametros.patrimonio = dadosCliente.nome_fantasia;
                                parametros.nome_cliente = dadosCliente.nome_fantasia;
                                parametros.particao = particao + " " + Conversions.ToString(R["area"]);
                                parametros.data_final = Convert.ToString(R["data_inicio"]);
                                parametros.usuario = argumento;
                                parametros.setor = argumento;
                                parametros.IDOcorrencia = Conversions.ToInteger(R["id"]);
                                parametros.data_hora_evento = data_Horaa.ToString("HH:mm");

                                Notifica_?.Invoke(parametros);
                            }

                        }

                        R.Close();
                        break;
                    }
                    else
                    {
                        R.Close();
                        if ((evento.ocorrencia & criarNova))
                        {
                            bool nao_alertar = true;
                            bool monitoramento_compartilhado_liberado = false;
                            //FUNCAO PARA CONVERTER TIPO EVENTOIDC PARA TIPO OCORRENCIA IDC 
                            int tipo_oc = ConverteTipoEvento(evento.tipo);
                            if ((tipo_oc == 0))
                            {
                                //Violação
                                nao_alertar = true;
                            }
                            else if ((tipo_oc == 1))
                            {
                                //Panico
                                nao_alertar = true;
                            }
                            else if ((tipo_oc == 2))
                            {
                                //Emergencia medica
                                nao_alertar = true;
                            }
                            else if ((tipo_oc == 3))
                            {
                                //Anulação
                                if ((configs.ocorrencias_atendimento_automatico == true))
                                {
                                    nao_alertar = false;
                                    monitoramento_compartilhado_liberado = true;
                                }
                                else if ((Monitoramento_compartilhado & dadosCliente.enviar_notificacoes_especiais & dadosCliente.enviar_notificacoes_especiais))
                                {
                                    nao_alertar = false;
                                }
                                else
                                {
                                    nao_alertar = true;
                                }
                            }
                            else if ((tipo_oc == 4))
                            {
                                // Atrasos
                                if ((dadosCliente.enviar_notificacoes & dadosCliente.enviar_notificacoes_atrasos))
                                {
                                    if (dadosCliente.enviar_notiticacoes_atrasos_resposta)
                                    {
                                        Notifica_telegram = true;
                                        parametros.modelo = Funcoes.push.modelos.Notificacao_Atraso_Resposta;
                                        parametros.tipo = Funcoes.push.tipo.atraso;
                                    }
                                    else
                                    {
                                        Notifica_telegram = true;
                                        parametros.modelo = Funcoes.push.modelos.Notificacao_Atraso;
                                        parametros.tipo = Funcoes.push.tipo.atraso;
                                    }
                                }
                                else
                                {
                                    nao_alertar = true;
                                }
                            }
                            else if ((tipo_oc == 5))
                            {
                                //Coação
                                nao_alertar = true;
                            }
                            else if ((tipo_oc == 6))
                            {
                                //Viajando
                                nao_alertar = true;
                            }
                            else if ((tipo_oc == 7))
                            {
                                //Test Periodico
                                nao_alertar = true;
                            }
                            else if ((tipo_oc == 8))
                            {
                                nao_alertar = true;
                            }
                            else if ((tipo_oc == 9))
                            {
                                nao_alertar = true;
                            }
                            else if ((tipo_oc == 10))
                            {
                                nao_alertar = true;
                            }

                            Log_?.Invoke("Teste Variaveis:", " [NATELA = " + nao_alertar + " ]  [ AUTO ATEND= " + configs.ocorrencias_atendimento_automatico + " ] [ MON COMP=" + Monitoramento_compartilhado + "] [ Eniar notificações=" + dadosCliente.enviar_notificacoes + "]");
                            string sqlo_;
                            int resp;
                            sqlo_ = "INSERT INTO ocorrencias (tipo, `status`, data_inicio, id_cliente, conta, falha_ac, falha_bateria, falha_sirene, falha_linha, falha_comunicacao, falha_sistema, particao, na_tela,auto_atendimento) ";
                            sqlo_ = sqlo_ + "SELECT " + tipo_oc + ",0, now(), id, conta, ac, bat, sirene, falha_linha, comunicacao, falha," + particao + "," + Convert.ToInt32(nao_alertar) + "," + monitoramento_compartilhado_liberado.ToString() + " from clientes where (BINARY conta='" + escapa(dadosCliente.conta) + "') and (ativo=1);";
                            resp = Bc.ExecuteSQL(sqlo_);
                            if ((resp == 0))
                            {
                                break;
                            }
                            else if ((resp != 1))
                            {
                                break;
                            }
                        }

                        else
                        {
                            break;
                        }

                    }

                } while (true);


            }

            catch (Exception er)
            {
                Erro_?.Invoke("Testa Ocorrencia", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return res;
        }

        public void notifica(notificacao_parametros parametros)
        {
            Task<string> T = Task.Run(() => modelos_mensagens(parametros.modelo));
            string msg_ = T.Result;
            msg_ = msg_.Replace("[nome_cliente]", parametros.nome_cliente);
            msg_ = msg_.Replace("[cabeçalho]", parametros.cabecalho);
            msg_ = msg_.Replace("[data_inicial]", parametros.data_inicial);
            msg_ = msg_.Replace("[data_final]", parametros.data_final);
            msg_ = msg_.Replace("[conta]", parametros.conta);
            msg_ = msg_.Replace("[nome]", parametros.nome);
            msg_ = msg_.Replace("[usuario]", parametros.usuario);
            msg_ = msg_.Replace("[mensagem]", parametros.mensagem_adicional);
            msg_ = msg_.Replace("[assinatura]", parametros.assinatura);
            msg_ = msg_.Replace("[email]", parametros.email);
            msg_ = msg_.Replace("[eventos]", parametros.eventos);
            msg_ = msg_.Replace("[particao]", parametros.particao);
            msg_ = msg_.Replace("[setor]", parametros.setor);
            msg_ = msg_.Replace("[patrimonio]", parametros.patrimonio);
            msg_ = msg_.Replace("[hora_agenda]", parametros.hora_agenda);
            msg_ = msg_.Replace("[tempo_permanencia]", parametros.tempo_permanencia);
            msg_ = msg_.Replace("[data_hora_evento]", parametros.data_hora_evento);
            msg_ = msg_.Replace("\r\n", " ");
            msg_ = msg_.Replace(Environment.NewLine, " ");
            _banco_dados Bc = new _banco_dados();
            string sql = ("SELECT * FROM usuarios WHERE (id_cliente=" + (parametros.IDCliente + ") AND (recebe_notificacao=1);"));
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader dr = Bc.ExecuteDR(sql);
                if ((dr.HasRows == true))
                {
                    while (dr.Read())
                    {
                        Task<string> T2 = Task.Run(() => envia_noticicacao(parametros.UserAPI, parametros.pswAPI, parametros.tipo, parametros.IDCliente, parametros.IDOcorrencia, Convert.ToString(dr["email"]), msg_));
                        string enviando = T2.Result;
                        Log_?.Invoke("Notificador:", enviando);
                    }

                }

                dr.Close();
            }
            catch (Exception er)
            {
                Erro_?.Invoke("Carrega Modelo Mensagem", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

        }

        public string modelos_mensagens(Funcoes.push.modelos modelo)
        {
            _banco_dados Bc = new _banco_dados();
            string sql = ("Select HIGH_PRIORITY * from modelos_mensagens where (id=" + (Conversions.ToInteger(modelo) + ") limit 1;"));
            string txt = string.Empty;
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader dr = Bc.ExecuteDR(sql);
                if ((dr.HasRows == true))
                {
                    while (dr.Read())
                    {
                        txt = Convert.ToString(dr["texto"]);
                    }

                }

                dr.Close();
            }
            catch (Exception er)
            {
                Erro_?.Invoke("Carrega Modelo Mensagem", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return txt;
        }

        public string envia_noticicacao(string UserApi, string PSWApi, Funcoes.push.tipo tipo, int idCliente, int idOcorrencia, string email, string msg_)
        {
            Funcoes.push push = new Funcoes.push();
            Funcoes.push._notificacao_ notificao;
            notificao = new Funcoes.push._notificacao_();
            push.Erro_ += _Erro_;
            push.Log_ += _Log_;
            notificao.APIUsuario = UserApi;
            notificao.APIpsw = PSWApi;
            notificao.idCliente = int.Parse(idCliente.ToString());
            notificao.destino = Funcoes.push.destinos.usuario;
            notificao.tipo = tipo;
            notificao.email = email;
            notificao.msg = msg_.ToString();
            notificao.idRetorno = int.Parse(idOcorrencia.ToString());
            return push.codigo_retorno(push.send(notificao));

        }

        public void muda_ocorrencia(int id_ocorrencia, int tipo_)
        {

            _banco_dados Bc = new _banco_dados();

            try
            {
                int resposta = Bc.ExecuteSQL(("update ocorrencias Set alerta=1, na_tela=1 where (id=" + (id_ocorrencia + ");")));
                if ((resposta == 0))
                {
                    Log_?.Invoke("Ocorrencia", "Status ocorrência não foi alterado...");
                }

                else if ((resposta == 1))
                {
                    Log_?.Invoke("Ocorrencia", "Status ocorrência alterado...");
                }

            }

            catch (Exception er)
            {
                Erro_?.Invoke("Muda Ocorrencia", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }

            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void muda_ocorrencia(int id_ocorrencia, int tipo_, bool video, int videoUri)
        {

            _banco_dados Bc = new _banco_dados();

            try
            {
                int resposta = Bc.ExecuteSQL("update ocorrencias Set alerta=1, na_tela=1, video=" + video + ", video_uri=" + videoUri + " where (id=" + id_ocorrencia + ");");
                if ((resposta == 0))
                {
                    Log_?.Invoke("Ocorrencia", "Status ocorrência não foi alterado...");
                }

                else if ((resposta == 1))
                {
                    Log_?.Invoke("Ocorrencia", "Status ocorrência alterado...");
                }

            }

            catch (Exception er)
            {
                Erro_?.Invoke("Muda Ocorrencia", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }

            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void ocorrencia_na_tela(int id_ocorrencia)
        {

            _banco_dados Bc = new _banco_dados();

            try
            {
                int resposta = Bc.ExecuteSQL(("update ocorrencias Set na_tela=1 where (id=" + (id_ocorrencia + ");")));
                if ((resposta == 0))
                {
                    Log_?.Invoke("Ocorrencia", "Status ocorrência não foi alterado...");
                }

                else if ((resposta == 1))
                {
                    Log_?.Invoke("Ocorrencia", "Ocorrência na tela...");
                }

            }

            catch (Exception er)
            {
                Erro_?.Invoke("Ocorrencia na Tela", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void conecta_conta_paradox(string conta)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR("update clientes Set ultima_conexao=now(), status_conexao_ip=2, tipo_mod_ip=4 where (conta='" + escapa(conta) + "');").Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Conecta Conta Paradox", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void desconecta_conta_paradox(string conta)
        {
            _banco_dados Bc = new _banco_dados();
            try
            {
                Bc.ExecuteDR("update clientes set status_conexao_ip=1 where (conta='" + escapa(conta) + "');").Close();
            }

            catch (Exception er)
            {
                Erro_?.Invoke("Desconecta Conta", 0, (er.StackTrace + (" --|-- " + er.Message)));
            }
            finally
            {
                Bc.CloseConnection();
                Bc.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }
}
