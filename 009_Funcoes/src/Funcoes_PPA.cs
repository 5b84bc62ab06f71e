/*
 * Stores in clientes what PPA modules report: connection state and address keyed by conta, and
 * model, firmware version and carrier keyed by host and porta. Each method creates its own
 * _banco_dados and runs its UPDATE through ExecuteDR before entering try, so an exception from the
 * database reaches the caller. Otherwise the method returns true, and finally closes and disposes
 * the connection and forces a garbage collection.
 */
using System;
using System.Security.Permissions;

namespace Funcoes
{
    /// <summary>
    /// PPA module routines. Unlike the Callazo ones, these updates do not filter on ativo or
    /// cliente_ip.
    /// </summary>
    public class Funcoes_PPA : IDisposable
    {

        #region ClassConstructors

        /// <summary>
        /// Guards Dispose(bool) so handle is disposed at most once.
        /// </summary>
        private bool disposed = false;
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);

        #endregion

        #region ClassDestructors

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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Eventos
        //Defining a Delegate
        public delegate void Erro_EventHandler(string _funcao, int _codigo_erro, string _log);
        public event Erro_EventHandler Erro_;
        public delegate void Log_EventHandler(string _funcao, string _log);
        public event Log_EventHandler Log_;

        #endregion



        #region Métodos Públicos
        /// <summary>
        /// status_conexao_ip becomes '2' when conexao is true and '1' otherwise. conta is compared
        /// without BINARY, so matching follows the column's collation, and tipo_mod_ip is not
        /// written.
        /// </summary>
        public bool atualiza_conexao(string conta, string host, string porta, bool conexao)
        {
            _banco_dados mybanco = new _banco_dados();
            int _status_ = 0;

            if(conexao==true)
            {
                _status_=2;
            }
            else
            {
                _status_=1;
            }
            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update clientes set host='" + escapa_sql(host) + "', porta='" + escapa_sql(porta) + "', ultima_conexao = now(), ultimo_keep_live=now(), status_conexao_ip='" + _status_ + "'" + "  where conta='" + escapa_sql(conta) + "'");

            try
            {
                return true;
            } 
            catch (Exception _ex)
            {
                return false;
            }
            finally
            {
                // Reached only after ExecuteDR has returned, since the statement runs before the
                // try.
                mybanco.CloseConnection();
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            
            
        }
        public bool ajusta_modelo_PPA(string host, string porta, string modelo)
        {
            _banco_dados mybanco = new _banco_dados();

            // Sets the module type to 1, where the Callazo routines write 3, for every row with
            // this host and porta.
            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update clientes set tipo_mod_ip=1" +",jfl_modelo='" + escapa_sql(modelo) + "', ultima_conexao = now() where host=('" + escapa_sql(host) + "') and (porta ='" + escapa_sql(porta) + "')");

            try
            {
                return true;
            } 
            catch (Exception _ex)
            {
                return false;
            }
            finally
            {
                mybanco.CloseConnection();
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

        }
        public bool ajusta_ppa_versao(string host, string porta, string versao)
        {
            _banco_dados mybanco = new _banco_dados();

            // The version is stored as received, e.g. "2.1" stays "2.1", whereas
            // ajusta_versao_callazo_ATM strips the dots.
            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update clientes set jfl_versao='" + escapa_sql(versao) + "', ultima_conexao = now() where host=('" + escapa_sql(host) + "') and (porta ='" + escapa_sql(porta) + "')");

            try
            {
                return true;
            } 
            catch (Exception _ex)
            {
                return false;
            }
            finally
            {
                mybanco.CloseConnection();
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }


        }
        /// <summary>
        /// Matches on host and porta, so only the row of that host and porta gets the carrier.
        /// </summary>
        public bool ajusta_ppa_operadora(string host, string porta, string operadora)
        {
            _banco_dados mybanco = new _banco_dados();

            // Besides the carrier, ultima_conexao is refreshed; tipo_mod_ip is left unchanged.
            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update clientes set jfl_operadora='" + escapa_sql(operadora) + "', ultima_conexao = now() where host=('" + escapa_sql(host) + "') and (porta ='" + escapa_sql(porta) + "')");

            try
            {
                return true;
            } 
            catch (Exception _ex)
            {

                return false;
            }
            finally
            {
                mybanco.CloseConnection();
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

        }
        #endregion

        #region Métodos Privados
        private static string escapa_sql(string valor)
        {
            // Null passes through as null, which the + join turns into empty text between the
            // quotes. Other values are escaped by MySqlHelper.
            return valor == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(valor);
        }
        #endregion
        
    }

}
