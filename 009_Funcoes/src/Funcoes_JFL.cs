/*
 * Writes and reads JFL panel connection data on the clientes table. Each method opens its own
 * _banco_dados connection and builds one SQL statement, escaping string inputs with
 * MySqlHelper.EscapeString, while Guids and integers go in as text. Errors caught in the try
 * blocks are reported through Erro_ with code 0. In finally each method closes and disposes the
 * connection, then forces a garbage collection and waits for finalizers. keep_jfl_ returns a
 * client's keep-alive supervision value divided by 60.
 */
using Microsoft.Win32.SafeHandles;
using MySql.Data.MySqlClient;
using System;
using System.Runtime.InteropServices;

namespace Funcoes
{
    public class Funcoes_JFL : IDisposable
    {
        private bool disposed;
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        public delegate void Erro_EventHandler(string _funcao, int _codigo_erro, string _log);
        public event Erro_EventHandler Erro_;
        public delegate void Log_EventHandler(string _funcao, string _log);
        public event Log_EventHandler Log_;
        /// <summary>
        /// Updates the client whose conta matches exactly and returns true. BINARY makes the
        /// comparison case-sensitive. Returns false with an Erro_ event if closing the reader
        /// throws.
        /// </summary>
        public bool atualiza_conexao_jfl(string conta, Guid GuidConexao, string host, string porta, Boolean conexao, string jfl_modelo, string jfl_versao, string jfl_operadora, int via_conexao, int ip_conexao, int sim_card)
        {
            _banco_dados dados = new _banco_dados();
            string _sql = "";
            int _cominicacao_ip = 0;

            // Maps the flag to the stored status: true becomes 2 and false becomes 1. For example,
            // conexao false writes status_conexao_ip='1'.
            if (conexao)
            {
                _cominicacao_ip = 2;// Conectado
            }
            else
            {
                _cominicacao_ip = 1; // Desconectado
            }

            // Always sets tipo_mod_ip to 2 for the matched client.
            _sql = _sql + "update clientes set tipo_mod_ip=2, host='" + MySqlHelper.EscapeString(host) + "', porta='" + MySqlHelper.EscapeString(porta) + "', ";
            _sql = _sql + "jfl_modelo='" + MySqlHelper.EscapeString(jfl_modelo) + "', jfl_versao='" + MySqlHelper.EscapeString(jfl_versao) + "', jfl_operadora='" + MySqlHelper.EscapeString(jfl_operadora) + "', ";
            // Both timestamps are set by the database clock through now(), not the application
            // clock.
            _sql = _sql + "ultima_conexao = now(), ultimo_keep_live=now(), status_conexao_ip='" + _cominicacao_ip + "',  ";
            _sql = _sql + "via_conexao=" + via_conexao + ", ip_conexao=" + ip_conexao + ", sim_card=" + sim_card + ", ";
            _sql = _sql + "GuidConexao='" + GuidConexao.ToString() + "' ";
            _sql = _sql + "where (BINARY conta='" + MySqlHelper.EscapeString(conta) + "')";

            // Runs outside the try, so a failure here reaches the caller and not Erro_.
            MySql.Data.MySqlClient.MySqlDataReader dr = dados.ExecuteDR(_sql);

            try
            {
                dr.Close();
                return true;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Atualiza Conexão JFL", 0, ex.StackTrace + " --|-- " + ex.Message);
                return false;
            }
            finally
            {
                dados.CloseConnection();
                dados.Dispose();
                // A full collection plus a wait for finalizers runs on every call, which blocks
                // the calling thread until pending finalizers finish.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Matches the client by GuidConexao instead of conta and returns true once the statement
        /// call returns.
        /// </summary>
        public bool ajusta_modelo_jfl(Guid GuidConexao, string host, string porta, string jfl_modelo, string jfl_versao, string jfl_operadora)
        {
            _banco_dados dados = new _banco_dados();

            // Both remote-control permissions are copied from the modelos_jfl row whose codigo
            // equals jfl_modelo. When no model matches, the scalar subqueries yield NULL for those
            // columns.
            var r = dados.ExecuteDR("update clientes set clientes.tipo_mod_ip=2,clientes.jfl_modelo='" + MySqlHelper.EscapeString(jfl_modelo) + "', clientes.jfl_versao='" + MySqlHelper.EscapeString(jfl_versao) + "', clientes.jfl_operadora='" + MySqlHelper.EscapeString(jfl_operadora) + "', clientes.ultima_conexao = now(), clientes.host='" + MySqlHelper.EscapeString(host) + "', clientes.porta ='" + MySqlHelper.EscapeString(porta) + "',clientes.permite_automacao_remota=(SELECT modelos_jfl.controle_pgm FROM modelos_jfl WHERE BINARY modelos_jfl.codigo='" + MySqlHelper.EscapeString(jfl_modelo) + "'), clientes.permite_controle_remoto=(SELECT modelos_jfl.controle_remoto FROM modelos_jfl WHERE BINARY modelos_jfl.codigo='" + MySqlHelper.EscapeString(jfl_modelo) + "') WHERE (BINARY clientes.GuidConexao='" + GuidConexao + "') ;");

            try
            {
                return true;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Ajusta Modelo JFL", 0, ex.StackTrace + " --|-- " + ex.Message);
                return false;
            }
            finally
            {
                dados.CloseConnection();
                dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Updates only jfl_versao for the client matched by GuidConexao and returns nothing.
        /// </summary>
        public void ajusta_versao_jfl(Guid IDterminal, string versao)
        {
            _banco_dados dados = new _banco_dados();

            var r = dados.ExecuteDR("update clientes set jfl_versao='" + MySqlHelper.EscapeString(versao) + "' WHERE (BINARY GuidConexao='" + IDterminal.ToString() + "') ;");
            try
            {
                r.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Ajusta Versão JFL", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                dados.CloseConnection();
                dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Returns the supervision interval divided by 60 for an active IP client with this
        /// GuidConexao. Returns 0 when no row matches or when reading fails.
        /// </summary>
        public int keep_jfl_(Guid IDTerminal)
        {
            _banco_dados banco_dados = new _banco_dados();
            string sql;
            // Only rows with cliente_ip=1 and ativo=1 count; any other client yields 0.
            sql = "Select * from Clientes where (BINARY GuidConexao='" + IDTerminal + "') and (cliente_ip= 1) AND (ativo=1) limit 1;";

            MySqlDataReader dr = banco_dados.ExecuteDR(sql);
            int _supervisao = 0;

            try
            {
                while (dr.Read())
                {
                    if (dr.HasRows)
                    {
                        // Integer division truncates: 300 gives 5, 90 gives 1 and 59 gives 0. A
                        // DBNull value throws inside Convert.ToInt32, and the catch reports it
                        // while the result stays 0.
                        _supervisao = Convert.ToInt32(dr["Supervisao_Keep_live"]) / 60;
                    }
                    else
                    {
                        _supervisao = 0;
                    }
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("KEEP LIVE JFL", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return _supervisao;
        }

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

        /// <summary>
        /// Same guarded pattern as Configuracoes: only the first call disposes handle.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
