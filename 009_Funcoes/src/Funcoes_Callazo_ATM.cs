/*
 * Records in clientes what Callazo modules report: connection state and address, IMEI, model,
 * firmware version and carrier. It also stores a text command for a host and port in comando_tcp.
 * Each public method builds one SQL text by joining caller values passed through escapa_sql, runs
 * it with ExecuteDR on a new _banco_dados, and closes the reader. In finally the connection is
 * closed and disposed and a full garbage collection is forced, on success and on failure.
 * Exceptions raised inside the try go to Erro_ with code 0, and the methods that return bool then
 * return false.
 */
using System;
using System.Security.Permissions;

namespace Funcoes
{
    /// <summary>
    /// Connection, model and firmware data for Callazo modules, stored in clientes. Every
    /// clientes update here sets tipo_mod_ip=3. Updates keyed by conta compare byte by byte
    /// (BINARY), so case must match exactly, and they touch only rows with ativo=1 and
    /// cliente_ip=1.
    /// </summary>
    public class Funcoes_Callazo_ATM : IDisposable
    {

        #region ClassConstructors

        /// <summary>
        /// Set once the first Dispose(true) has run, so later Dispose calls return at once and
        /// handle is not released twice.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// The only member that Dispose releases. Database connections are not kept here; each
        /// method creates and disposes its own.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);

        #endregion

        #region ClassDestructors

        /// <summary>
        /// Standard dispose pattern: disposing is true when reached from the public Dispose, and
        /// only then is handle disposed. disposed is set either way.
        /// </summary>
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
            // Cleanup has already run, so the runtime is told not to finalize this object.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Eventos
        //Defining a Delegate
        public delegate void Erro_EventHandler(string _funcao, int _codigo_erro, string _log);
        /// <summary>
        /// Raised from every catch block below with the method's label, code 0, and the stack trace
        /// joined to the message by " --|-- ". It is invoked through ?., so with no subscriber the
        /// error is dropped and the method still returns normally.
        /// </summary>
        public event Erro_EventHandler Erro_;
        public delegate void Log_EventHandler(string _funcao, string _log);
        public event Log_EventHandler Log_;

        #endregion


        #region Métodos Públicos
        /// <summary>
        /// Maps the link byte to via_conexao and sim_card: (byte)'E' gives via_conexao=1 and
        /// sim_card=0, 'G' gives sim_card=1, 'H' gives sim_card=2, and any other byte leaves both
        /// at 0. A true conexao writes status_conexao_ip '2' and false writes '1'. ip_conexao is
        /// always 1 and the carrier is fixed at '07'. The result is a boxed bool, true once the
        /// reader closes, even if no row matched conta.
        /// </summary>
        public object atualiza_conexao_callazo_ATM(string conta, System.Guid GuidConexao, string host, string porta, bool conexao,Byte via_)
        {
            _banco_dados mybanco = new _banco_dados();
            int _via_=0;
            int _simcard_=0;
            int _iplocal_=1;
            int _status_=0;
            // via_ is compared with the character code, e.g. via_=71 equals Convert.ToByte('G')
            // and takes the second branch.
            if(via_==Convert.ToByte('E'))
            {
               _via_=1;
            }
            else if(via_==Convert.ToByte('G'))
            {
                _simcard_=0;
                _simcard_=1;
            }
            else if(via_==Convert.ToByte('H'))
            {
                _simcard_=0;
                _simcard_=2;
            }
            
            
            if(conexao==true)
            {
                _status_=2;
            }
            else
            {
                _status_=1;
            }
            try
            {
                // status_conexao_ip is written quoted, while via_conexao, ip_conexao and sim_card
                // are bare integers. GuidConexao goes in as its default hyphenated 36-character
                // text.
                MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update clientes set tipo_mod_ip=3" + ", host='" + escapa_sql(host) + "', porta='" + escapa_sql(porta) + "', jfl_operadora='07', ultima_conexao = now(), ultimo_keep_live=now(), status_conexao_ip='" + _status_ + "',  via_conexao=" + _via_ + ", ip_conexao=" + _iplocal_ + ", sim_card=" + _simcard_ +  ", GuidConexao='" + GuidConexao.ToString() + "' where (BINARY conta='" + escapa_sql(conta) + "') and (ativo=1) and (cliente_ip=1);");
                ds_exec.Close();
                return true;

            } 
            catch (Exception _ex)
            {
                Erro_?.Invoke("Atualiza Conexão ATM" , 0, _ex.StackTrace + " --|-- " + _ex.Message);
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
        /// Sends one SQL text holding three statements: the clientes update, which forces status
        /// '2' and sets IMEI to emei_mac, and two identical R251 event inserts, one into
        /// eventos_chegada and one into eventos_buffer. The inserts have no ativo or cliente_ip
        /// condition, so the events are written even when the update matched no row.
        /// </summary>
        public void configura_modulo_callazo_ATM(Guid GuidConexao, string host, string porta, string emei_mac, string conta,Byte via_)
        {
            _banco_dados mybanco = new _banco_dados();

            try
            {
                string str_sql;
                                
                str_sql = "update clientes set tipo_mod_ip=3" + ", `host`='" + escapa_sql(host) + "', porta='" + escapa_sql(porta) + "', jfl_operadora='07', ultima_conexao = now(),ultimo_keep_live=now(), status_conexao_ip='2', IMEI='" + escapa_sql(emei_mac) + "'" + "  where (BINARY conta='" + escapa_sql(conta) + "') and (ativo=1) and (cliente_ip=1);";
                str_sql = str_sql + "INSERT INTO eventos_chegada(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som) ";
                str_sql = str_sql + "VALUE (0, 0, now() ,'" + escapa_sql(conta) + "','R251','00','000','0',(SELECT descricao from tipo_modulo_ip where tipo=" + 3 + "),'" + escapa_sql(emei_mac) + " - IP: " + escapa_sql(host) + "','3','1'); ";
                str_sql = str_sql + "";
                str_sql = str_sql + "INSERT INTO eventos_buffer(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som) ";
                str_sql = str_sql + "VALUE (0, 0, now() ,'" + escapa_sql(conta) + "','R251','00','000','0',(SELECT descricao from tipo_modulo_ip where tipo=" + 3 + "),'" + escapa_sql(emei_mac) + " - IP: " + escapa_sql(host) + "','3','1'); ";

                MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR(str_sql);
                
                ds_exec.Close();

            } 
            catch (Exception _ex)
            {
                Erro_?.Invoke("Configura Modulo ATM" , 0, _ex.StackTrace + " --|-- " + _ex.Message);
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
        /// Keyed by id, without the ativo and cliente_ip conditions used by the conta-keyed
        /// updates. Dots are stripped before storing, e.g. "2.10.3" is saved as "2103". A null
        /// versao throws inside the try and is reported through Erro_.
        /// </summary>
        public void ajusta_versao_callazo_ATM(int id, string versao)
        {
            _banco_dados mybanco = new _banco_dados();

            try
            {
                versao = versao.Replace(".", "");
                MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update clientes set tipo_mod_ip=3" + ", jfl_versao='" + escapa_sql(versao) + "', ultima_conexao = now() where (id=" + id + ");");

                ds_exec.Close();

            } 
            catch (Exception _ex)
            {
                Erro_?.Invoke("Ajusta Versao ATM" , 0, _ex.StackTrace + " --|-- " + _ex.Message);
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
        /// Spaces are removed before the lookup, e.g. "X 10" becomes "X10". The two permite_ flags
        /// are copied from modelos_callazo by exact byte match on codigo. A code with no match
        /// sets both to NULL.
        /// </summary>
        public void ajusta_modelo_callazo_ATM(int id, string _modelo)
        {
            _banco_dados mybanco = new _banco_dados();
            
            try
            {
                // The same stripped and escaped code feeds jfl_modelo and both subqueries, so the
                // stored model equals the code looked up. If modelos_callazo held two rows with
                // that code, MySQL would reject the subquery with a more-than-one-row error, and
                // the failure would go to Erro_.
                string modelo=escapa_sql(_modelo.Replace(" ",""));
                MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update clientes set clientes.tipo_mod_ip=3" + ",clientes.jfl_modelo='" + modelo + "', clientes.ultima_conexao = now(), clientes.permite_automacao_remota=(SELECT modelos_callazo.controle_pgm FROM modelos_callazo WHERE BINARY modelos_callazo.codigo='"+modelo+"'), clientes.permite_controle_remoto=(SELECT modelos_callazo.controle_remoto FROM modelos_callazo WHERE BINARY modelos_callazo.codigo='"+modelo+"')  where (id=" + id + "); ");
                ds_exec.Close();

            } 
            catch (Exception _ex)
            {
                Erro_?.Invoke("Ajusta MOdelo ATM" , 0, _ex.StackTrace + " --|-- " + _ex.Message);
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
        /// Same sequence as configura_modulo_callazo_ATM, but with carrier '06' and the given
        /// model and version. tipo must parse as an integer. Otherwise Conversions.ToInteger throws
        /// (e.g. for ""), nothing is sent, and the error goes to Erro_.
        /// </summary>
        public void configura_modulo_callazo(string host, string porta, string emei_mac , string conta, string tipo, string modelo , string versao)
        {
            _banco_dados mybanco = new _banco_dados();
            

            try
            {
                string str_sql;
               
                
                // Unlike the ATM routines, model and version are stored as received, without
                // stripping spaces or dots, and status is forced to '2'.
                str_sql = "update clientes set tipo_mod_ip=3" + ", `host`='" + escapa_sql(host) + "', porta='" + escapa_sql(porta) + "', jfl_modelo='" + escapa_sql(modelo) + "', jfl_operadora='06', ultima_conexao = now(),ultimo_keep_live=now(), status_conexao_ip='2', IMEI='" + escapa_sql(emei_mac) + "'" + ", jfl_versao='"+ escapa_sql(versao) +"', cliente_ip=1" +" where (BINARY conta='" + escapa_sql(conta) + "') and (ativo=1) and (cliente_ip=1);";
                str_sql = str_sql + "INSERT INTO eventos_chegada(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som) ";
                str_sql = str_sql + "VALUE (0, 0, now() ,'" + escapa_sql(conta) + "','R251','00','000','0',(SELECT descricao from tipo_modulo_ip where tipo=" + Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(tipo) + "),'" + escapa_sql(emei_mac) + " - IP: " + escapa_sql(host) + "','3','1'); ";
                str_sql = str_sql + "";
                str_sql = str_sql + "INSERT INTO eventos_buffer(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som) ";
                str_sql = str_sql + "VALUE (0, 0, now() ,'" + escapa_sql(conta) + "','R251','00','000','0',(SELECT descricao from tipo_modulo_ip where tipo=" + Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(tipo) + "),'" + escapa_sql(emei_mac) + " - IP: " + escapa_sql(host) + "','3','1'); ";

                MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR(str_sql);
                
                ds_exec.Close();

            } 
            catch (Exception _ex)
            {
                Erro_?.Invoke("Ajusta Modulo Callazo" , 0, _ex.StackTrace + " --|-- " + _ex.Message);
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
        /// Uses the same status mapping as atualiza_conexao_callazo_ATM (true gives '2', false
        /// gives '1'), but model and carrier come from the caller. via_conexao, ip_conexao,
        /// sim_card and GuidConexao are left as they are. Returns true once the reader closes,
        /// whether or not a row matched.
        /// </summary>
        public bool atualiza_conexao_callazo(string conta, System.Guid GuidConexao, string host, string porta, bool conexao, string modelo, string operadora)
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
            try
            {
                MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update clientes set tipo_mod_ip=3" + ",host='" + escapa_sql(host) + "', porta='" + escapa_sql(porta) + "', jfl_modelo='" + escapa_sql(modelo) + "', jfl_operadora='" + escapa_sql(operadora) + "', ultima_conexao = now(),ultimo_keep_live=now(), status_conexao_ip='" + _status_ + "'" + "  where (BINARY conta='" + escapa_sql(conta) + "') and (ativo=1) and (cliente_ip=1);");
                ds_exec.Close();
                return true;

            } 
            catch (Exception _ex)
            {
                Erro_?.Invoke("Atualiza conexao Callazo" , 0, _ex.StackTrace + " --|-- " + _ex.Message);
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
        /// Finds rows by host and porta only, so every clientes row with that pair is updated,
        /// active or not, and receives the given GuidConexao in text form.
        /// </summary>
        public bool ajusta_modelo_callazo(System.Guid GuidConexao, string host, string porta, string modelo, string versao, string operadora)
        {
            _banco_dados mybanco = new _banco_dados();

            try
            {
                MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update clientes set tipo_mod_ip=3" + ",jfl_modelo='" + escapa_sql(modelo) + "', jfl_versao='" + escapa_sql(versao) + "', jfl_operadora='" + escapa_sql(operadora) + "', ultima_conexao = now() ,GuidConexao='" + GuidConexao.ToString()+ "' where host=('" + escapa_sql(host) + "') and (porta ='" + escapa_sql(porta) + "');");
                ds_exec.Close();
                return true;
            } 
            catch (Exception _ex)
            {
                Erro_?.Invoke("Ajusta MOdelo Callazo" , 0, _ex.StackTrace + " --|-- " + _ex.Message);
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
         /// comando is written whole into comando_tcp of every clientes row with that host and
         /// porta, and tipo_mod_ip and ultima_conexao are not touched. A null comando throws at the
         /// ToString/Split call, before any database object is created, and reaches the caller
         /// rather than Erro_.
         /// </summary>
         public void enviar_comando_tcp_ATM(string host, string porta, string comando)
        {
            string[] _comando = comando.ToString().Split(';');
            
           _banco_dados mybanco = new _banco_dados();
            
            try
            {
               MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("UPDATE clientes set comando_tcp='" + escapa_sql(comando) + "' where host=('" + escapa_sql(host) + "') and (porta ='" + escapa_sql(porta) + "');");
               ds_exec.Close();
                
            } 
            catch (Exception _ex)
            {
                Erro_?.Invoke("Enviar Comando TCP ATM" , 0, _ex.StackTrace + " --|-- " + _ex.Message);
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
            // A null value stays null, and joining null with + gives empty text, so a null host is
            // written as host=''. Non-null text is escaped by MySqlHelper before it is placed
            // between the single quotes.
            return valor == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(valor);
        }
        #endregion
        
    }


}
