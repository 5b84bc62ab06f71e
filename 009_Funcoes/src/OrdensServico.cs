/*
 * Manages service orders in ordens_servico for a client: it looks up open orders, opens a new one
 * from the client's registered address, appends text to an order or locks it, and writes
 * order-linked entries to log_sistema. add_os calls dados_cliente to copy the address, then
 * marca_cliente_manutencao to flag the client. Every method runs its SQL through ExecuteDR before
 * entering try, so database exceptions reach the caller. The catch blocks cover only reading or
 * closing the reader, and they write to the console instead of raising Erro_. Each call opens,
 * closes and disposes its own _banco_dados and forces a garbage collection in finally.
 */
using System;
using System.Security.Permissions;

namespace Funcoes
{
    public class OrdensServico : IDisposable
    {
        #region ClassConstructors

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

        #region Estruturas

        /// <summary>
        /// Holds one clientes row as text. dados_cliente leaves every field null when no active
        /// client has the id.
        /// </summary>
        public struct dados_cliente_
        {
            public string conta;            public string nome_cliente;
            public string endereco;            public string numero;            
            public string bairro;            public string cep;            
            public string cidade;            public string uf;
            public string complemento;            public string ponto_referencia;            
        }


        #endregion
        #region Metodos Publicos
        /// <summary>
        /// Returns the id of an open order (finalizada=0) of the client, or 0 when there is none or
        /// reading fails. With several open orders, limit 1 without ORDER BY leaves the server to
        /// choose which id comes back.
        /// </summary>
        public int tem_os(int id_cliente)
        {
            _banco_dados mybanco = new _banco_dados();
            
            string strSql = "Select id from ordens_servico where (id_cliente=" + id_cliente + ") and (finalizada=0) limit 1;";

            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR(strSql);
            int result = 0;
            try
            {
                if (ds_exec.HasRows)
                {
                    while (ds_exec.Read())
                    {
                        // With limit 1 the loop runs at most once, so result is that single row's
                        // id.
                        result = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(ds_exec["id"]);
                    }
                }
                else
                {
                    result = 0;
                }
                
                ds_exec.Close();
                
                
            } 
            catch (Exception _ex)
            {
                System.Console.WriteLine("Erro - tem os " + _ex.StackTrace + " --|-- " + _ex.Message);
            }
            finally
            {
                mybanco.CloseConnection();
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            
            return result;
            
        }
        /// <summary>
        /// Like tem_os, but also requires acompanhar=0, so orders locked by bloqueia_os, or by
        /// altera_os with acompanha=true, are not returned.
        /// </summary>
        public int tem_os_liberada(int id_cliente)
        {
            _banco_dados mybanco = new _banco_dados();
            
            string strSql = "Select id from ordens_servico where (id_cliente=" + id_cliente + ") and (finalizada=0) and (acompanhar=0) limit 1";

            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR(strSql);
            int result = 0;
            try
            {
                if (ds_exec.HasRows)
                {
                    while (ds_exec.Read())
                    {
                        result = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(ds_exec["id"]);
                    }
                }
                else
                {
                    result = 0;
                }
                
                ds_exec.Close();
                
                
            } 
            catch (Exception _ex)
            {
                System.Console.WriteLine("Erro - tem os liberada " + _ex.StackTrace + " --|-- " + _ex.Message);
            }
            finally
            {
                mybanco.CloseConnection();
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            
            return result;
            
        }
        /// <summary>
        /// Reads one active client and maps nome_fantazia to nome_cliente. Convert.ToString turns a
        /// NULL column (DBNull) into "", so a missing complemento comes back as an empty string. A
        /// missing or inactive client leaves all fields null.
        /// </summary>
        public dados_cliente_ dados_cliente(int id_cliente)
        {
            _banco_dados mybanco = new _banco_dados();
            
            string strSql;
            
            strSql = "Select conta, nome_fantazia, endereco, numero, bairro, cidade, uf, cep, complemento, ponto_referencia from clientes where (id=" + id_cliente + ") AND (ativo=1) ;";

            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR(strSql);
            dados_cliente_ result = new dados_cliente_();
            try
            {
                
                if (ds_exec.HasRows)
                {
                    while (ds_exec.Read())
                    {
                        result.conta = Convert.ToString(ds_exec["conta"]);
                        result.nome_cliente = Convert.ToString(ds_exec["nome_fantazia"]);
                        result.endereco = Convert.ToString(ds_exec["endereco"]);
                        result.numero = Convert.ToString(ds_exec["numero"]);
                        result.bairro = Convert.ToString(ds_exec["bairro"]);
                        result.cidade = Convert.ToString(ds_exec["cidade"]);
                        result.uf = Convert.ToString(ds_exec["uf"]);
                        result.cep = Convert.ToString(ds_exec["cep"]);
                        result.complemento = Convert.ToString(ds_exec["complemento"]);
                        result.ponto_referencia = Convert.ToString(ds_exec["ponto_referencia"]);
                    }
                }
                                
                ds_exec.Close();
                
                
            } 
            catch (Exception _ex)
            {
                System.Console.WriteLine("Erro - dados cliente " + _ex.StackTrace + " --|-- " + _ex.Message);
            }
            finally
            {
                mybanco.CloseConnection();
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            
            return result;
            
        }
        /// <summary>
        /// Copies the client's name and address into a new order with fixed values: agenda 0,
        /// id_usuario 1, telefone_local '--', solicitante 'Assistente do Sistema', cliente_comum 0,
        /// and mostrar_usuarios, mostrar_zonas, classe, urgencia and cliente_monitorado at 1. If
        /// dados_cliente found no active client, its fields are null and .ToString() throws while
        /// the SQL is built. In that case no order is inserted and the client is not marked.
        /// </summary>
        public void add_os(int id_cliente, int tipo, string descricao)
        {
            _banco_dados mybanco = new _banco_dados();
            dados_cliente_ dados_cliente__ = dados_cliente(id_cliente);
            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("INSERT INTO ordens_servico(id_cliente, data_entrada, agenda, data_agenda, id_usuario, descricao_chamado, nome_cliente, endereco, bairro, cep, cidade, uf, numero, complemento, ponto_referencia, telefone_local, mostrar_usuarios, mostrar_zonas, classe, urgencia, cliente_monitorado, nome_solicitante, telefone_soicitante, conta,cliente_comum) VALUE(" + id_cliente + ", now(), 0, now(), 1, '" + escapa_sql(descricao.ToString()) + "', '" + escapa_sql(dados_cliente__.nome_cliente.ToString()) + "','" + escapa_sql(dados_cliente__.endereco.ToString()) + "','" + escapa_sql(dados_cliente__.bairro.ToString()) + "','" + escapa_sql(dados_cliente__.cep.ToString()) + "','" + escapa_sql(dados_cliente__.cidade.ToString()) + "','" + escapa_sql(dados_cliente__.uf.ToString()) + "','" + escapa_sql(dados_cliente__.numero.ToString()) + "','" + escapa_sql(dados_cliente__.complemento.ToString()) + "','" + escapa_sql(dados_cliente__.ponto_referencia.ToString()) + "','--',1,1,1,1,1,'Assistente do Sistema','----','" + escapa_sql(dados_cliente__.conta.ToString()) + "',0)");
            try
            {
                ds_exec.Close();                                

            } 
            catch (Exception _ex)
            {
                System.Console.WriteLine("Erro - add os " + _ex.StackTrace + " --|-- " + _ex.Message);
            }
            finally
            {
                mybanco.CloseConnection();
                // Runs in finally after this method's connection is closed, so the client is
                // flagged manutencao=1 through a second, separate connection.
                marca_cliente_manutencao(id_cliente);
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }


        }
        /// <summary>
        /// Keyed by id alone, without the ativo condition that dados_cliente uses.
        /// </summary>
        public void marca_cliente_manutencao(int id_cliente)
        {
            _banco_dados mybanco = new _banco_dados();

            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("UPDATE clientes SET  manutencao = 1 WHERE id = " + id_cliente);
            try
            {
                ds_exec.Close();

            }
            catch (Exception _ex)
            {
                System.Console.WriteLine("Erro - marca cliente manutencao " + _ex.StackTrace + " --|-- " + _ex.Message);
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
        /// Appends to the existing text rather than replacing it: a space, Environment.NewLine,
        /// then "***&lt;current local time&gt; - Atualização*** " and the new description.
        /// acompanha is written as True or False, which MySQL reads as 1 or 0. The order must still
        /// have acompanhar=0, so once it is locked, later calls change nothing.
        /// </summary>
        public void altera_os(int id_os, string descricao, bool acompanha)
        {
            _banco_dados mybanco = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update ordens_servico set descricao_chamado= CONCAT(descricao_chamado, ' " + System.Environment.NewLine + "***" + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(System.DateTime.Now) + " - Atualização*** " + escapa_sql(descricao) + "'), acompanhar=" + acompanha.ToString() + " where (id= " + id_os + " ) and (acompanhar=0)");
            try
            {
                ds_exec.Close();                                

            } 
            catch (Exception _ex)
            {
                System.Console.WriteLine("Erro - altera os " + _ex.StackTrace + " --|-- " + _ex.Message);
            }
            finally
            {
                mybanco.CloseConnection();
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

        }
        public void bloqueia_os(int id_os)
        {
            _banco_dados mybanco = new _banco_dados();
            
            // Sets acompanhar=1 only on an unlocked order. Afterwards tem_os_liberada skips it and
            // altera_os no longer updates it.
            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("update ordens_servico set acompanhar=1 where (id= " + id_os + " ) and (acompanhar=0)");
            try
            {
                ds_exec.Close();                                
            } 
            catch (Exception _ex)
            {
                System.Console.WriteLine("Erro - bloqueia os " + _ex.StackTrace + " --|-- " + _ex.Message);
            }
            finally
            {
                mybanco.CloseConnection();
                mybanco.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

        }
        public void log_os_(int id_os, string log_)
        {
            _banco_dados mybanco = new _banco_dados();
            // Each call adds one log_sistema row of tipo 5, with host 'Servidor', an empty usuario
            // and app 'Supervisão', tied to the order by id_os.
            MySql.Data.MySqlClient.MySqlDataReader ds_exec = mybanco.ExecuteDR("INSERT INTO log_sistema (data, tipo, host, usuario,app,id_os,log) VALUE (now(), 5, 'Servidor', '', 'Supervisão' ," + id_os + ", '" + escapa_sql(log_) + "')");
            try
            {
                ds_exec.Close();                                
            } 
            catch (Exception _ex)
            {
                System.Console.WriteLine("Erro - log os " + _ex.StackTrace + " --|-- " + _ex.Message);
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

        #region Metodos Privados
        private static string escapa_sql(string valor)
        {
            // Null stays null and becomes empty text when joined into the SQL. Other values are
            // escaped by MySqlHelper before they go between single quotes.
            return valor == null ? null : MySql.Data.MySqlClient.MySqlHelper.EscapeString(valor);
        }
        #endregion

    }

}
