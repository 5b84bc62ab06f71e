/*
 * Reads and updates MySQL rows for client accounts, connected modules, pending modules and arrival
 * events, all through short-lived _banco_dados objects. Each public method creates its own
 * _banco_dados, builds one SQL text with string values passed through escapa_sql, runs it with
 * ExecuteDR, then closes the reader and disposes the database object in a finally block followed
 * by a forced garbage collection. Several methods write values that other methods later read:
 * connect methods set status columns to 2 and disconnect methods set them back to 1, and the
 * boolean tests return true only on 2. No database state is kept between calls. Caught exceptions
 * are reported through the Erro_ event instead of being rethrown.
 */
using CapturaFrame;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Microsoft.Win32.SafeHandles;

namespace Funcoes
{
    /// <summary>
    /// Holds no open connection between calls. Its only instance state is the two events, the
    /// dispose flag and one handle, so one instance can serve calls in any order.
    /// </summary>
    public class Funcoes_comum : IDisposable
    {
        /// <summary>
        /// Signature used by every catch block: the label of the failing method, a code that the
        /// shown callers always pass as 0, and text made of the stack trace and the message.
        /// </summary>
        public delegate void Erro_EventHandler(string _funcao, int _codigo_erro, string _log);

        public delegate void Log_EventHandler(string _funcao, string _log);

        /// <summary>
        /// Filled only by Dados_Socket_cliente. Numeric codes read from the database are turned
        /// into text there. A field whose code matches no known value keeps its default of null,
        /// and id_cliente stays 0 when no row is found.
        /// </summary>
        public struct _Dados_Socket_
        {
            public int id_cliente;

            public string conta_;

            public string modelo_;

            public string versao_;

            public int tempo_keep_live;

            public string via_comunicacao;

            public string ip_comunicacao;

            public string Sim_card_comunicao;

            public string senha_master;

            public string senha_pc;

            /// <summary>
            /// Dados_Socket_cliente fills this from the IMEI column, so it always holds the same
            /// text as the IMEI field below.
            /// </summary>
            public string EMEI_MAC;

            public string IMEI;

            public string MAC;

            public string NS;
        }

        /// <summary>
        /// Set by Dispose(bool) so a second Dispose call returns at once and does not dispose the
        /// handle twice.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle true. It is released only by Dispose(bool) when
        /// disposing is true.
        /// </summary>
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        /// <summary>
        /// Raised from every catch block in the class. If it has no subscriber, the ?.Invoke calls
        /// do nothing and the error is silent apart from the Console lines some methods also write.
        /// </summary>
        public event Erro_EventHandler Erro_;

        public event Log_EventHandler Log_;

        /// <summary>
        /// Returns true when an active client whose MAC, IMEI or serial number equals the argument
        /// has status_conexao_ip 2. The one value is compared against all three columns, and BINARY
        /// makes each comparison byte by byte, so letter case must match. Several rows can match,
        /// and _retorno is never reset inside the loop. For example, rows with status 1 then 2 give
        /// true.
        /// </summary>
        public bool testa_conexao(string IMEI_MAC)
        {
            bool _retorno;
            _retorno = false;
            _banco_dados banco_dados = new _banco_dados();
            string _Sql_99 = "Select status_conexao_ip from clientes where ((BINARY MAC='" + escapa_sql(IMEI_MAC) + "') or (BINARY IMEI='" + escapa_sql(IMEI_MAC) + "') or (BINARY NUMERO_SERIE='" + escapa_sql(IMEI_MAC) + "')) AND (ativo=1) ;";
            // ExecuteDR is called before the try. An exception thrown by it reaches the caller
            // directly, so Erro_ is not raised and the finally block does not run.
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR(_Sql_99);
            try
            {
                if (_dr.HasRows)
                {
                    while (_dr.Read())
                    {
                        if (Conversions.ToInteger(_dr["status_conexao_ip"]) == 2)
                        {
                            _retorno = true;
                        }
                    }
                }
                _dr.Close();
                return _retorno;
            }
            catch (Exception ex)
            {
                // Returns whatever _retorno held when the exception occurred. A failure after a
                // status-2 row has been read still yields true.
                Erro_?.Invoke("Testa Conexão", 0, ex.StackTrace + " --|-- " + ex.Message);
                return _retorno;
            }
            finally
            {
                // The finally runs after the return value has already been computed. Closing and
                // disposing here cannot change the result.
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Same pattern as testa_conexao but keyed on conta and on key_id_status. The limit 1
        /// leaves at most one row, so the result depends only on that row's key_id_status being 2.
        /// </summary>
        public bool key_id_testa_conexao(string conta)
        {
            bool _retorno;
            _retorno = false;
            _banco_dados banco_dados = new _banco_dados();
            string _Sql_99 = "Select key_id_status from clientes where (ativo=1) and (key_id_ativo=1) and (BINARY conta='" + escapa_sql(conta) + "') limit 1;";
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR(_Sql_99);
            try
            {
                if (_dr.HasRows)
                {
                    while (_dr.Read())
                    {
                        if (Conversions.ToInteger(_dr["key_id_status"]) == 2)
                        {
                            _retorno = true;
                        }
                    }
                }
                _dr.Close();
                return _retorno;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Testa Conexão", 0, ex.StackTrace + " --|-- " + ex.Message);
                return _retorno;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Only checks whether any row exists. No column is read, so Select * costs nothing extra
        /// in the result: true when an active client with cliente_ip=1 has this exact conta.
        /// </summary>
        public bool testa_conta(string conta)
        {
            bool _retorno;
            _retorno = false;
            _banco_dados banco_dados = new _banco_dados();
            string _Sql_99 = "Select * from clientes where (BINARY conta='" + escapa_sql(conta) + "') and (ativo=1) and (cliente_ip=1);";
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR(_Sql_99);
            try
            {
                if (_dr.HasRows)
                {
                    _retorno = true;
                }
                else
                {
                    _retorno = false;
                }
                _dr.Close();
                return _retorno;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Testa Conta", 0, ex.StackTrace + " --|-- " + ex.Message);
                return _retorno;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Same existence test as testa_conta, but it requires key_id_ativo=1 in place of
        /// cliente_ip=1.
        /// </summary>
        public bool key_id_testa_conta(string conta)
        {
            bool _retorno;
            _retorno = false;
            _banco_dados banco_dados = new _banco_dados();
            string _Sql_99 = "Select * from clientes where (BINARY conta='" + escapa_sql(conta) + "') and (ativo=1) and (key_id_ativo=1);";
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR(_Sql_99);
            try
            {
                if (_dr.HasRows)
                {
                    _retorno = true;
                }
                else
                {
                    _retorno = false;
                }
                _dr.Close();
                return _retorno;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Testa Conta", 0, ex.StackTrace + " --|-- " + ex.Message);
                return _retorno;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Resets every connected client (status 2) of the given tipo_mod_ip to status 1 in one
        /// update. tipo_ is an int, so it is concatenated as a plain number without quotes.
        /// </summary>
        public void desconecta_todos(int tipo_)
        {
            _banco_dados banco_dados = new _banco_dados();
            // Update statements also go through ExecuteDR. The returned reader carries no rows and
            // is only closed.
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set status_conexao_ip=1 where (tipo_mod_ip=" + tipo_ + ") and (status_conexao_ip=2);");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Desconecta Todos", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Marks every active key id at status 2 as status 1 and clears porta to 0, without any
        /// account filter.
        /// </summary>
        public void key_id_desconecta_todos()
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set key_id_status=1, porta=0 where (key_id_ativo=1) and (key_id_status=2);");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Desconecta Todos KeyID", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Clears porta to 0 for connected clients of one tipo_mod_ip but leaves status_conexao_ip
        /// at 2. Those clients still test as connected in testa_conexao.
        /// </summary>
        public void limpa_todos(int tipo_)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set porta=0 where (tipo_mod_ip=" + tipo_ + ") and (status_conexao_ip=2);");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Limpa Conexões", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        public void limpa_cliente(IPEndPoint IDTerminal)
        {
            string _host = IDTerminal.Address.ToString();
            string _porta = IDTerminal.Port.ToString();
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set porta=0 where (BINARY host='" + _host + "') and (BINARY porta='" + _porta + "')");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Limpa Conexao Cliente", 0, ex.StackTrace + " --|-- " + ex.Message);
                Console.WriteLine("Erro - Limpa Cliente " + ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Sets status 1 and porta 0 for every row with this exact conta. The filter does not check
        /// ativo, so inactive rows with the same conta are updated too.
        /// </summary>
        public void desconecta_conta(string conta)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set status_conexao_ip=1,porta=0 where (BINARY conta='" + escapa_sql(conta) + "');");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Desconecta Conta", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Sets status 2 for rows with this conta. Unlike the other conta filters it has no BINARY,
        /// so the match follows the column's collation instead of an exact byte comparison.
        /// </summary>
        public void conecta_conta(string conta)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set status_conexao_ip=2 where (conta='" + escapa_sql(conta) + "');");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Conecta Conta", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                // This finally block only closes and disposes the database object. Unlike the
                // other methods, it makes no garbage-collection calls.
                banco_dados.CloseConnection();
                banco_dados.Dispose();
            }
        }

        /// <summary>
        /// porta arrives as text and is converted with Conversions.ToInteger while the SQL is
        /// built. Text that cannot be converted throws before ExecuteDR and outside the try, so the
        /// caller receives the exception.
        /// </summary>
        public void desconecta_host(string host, string porta)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set status_conexao_ip=1, porta=0 where (BINARY host='" + escapa_sql(host) + "') and (porta=" + Conversions.ToInteger(porta) + ");");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Desconecta Host", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Key id counterpart of desconecta_conta: it sets key_id_status to 1 and porta to 0 for
        /// the exact conta.
        /// </summary>
        public void desconecta_key_id(string conta)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set key_id_status=1,porta=0 where (BINARY conta='" + escapa_sql(conta) + "');");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Desconecta Conta", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Records a key id as connected: status 2, the current time from now(), and the host and
        /// port it came from. key_id_testa_conexao then returns true for this conta.
        /// </summary>
        public void conecta_key_id(string conta, string host, int porta)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set key_id_status=2, key_id_ultima_comunicacao=now(), host='" + escapa_sql(host) + "', porta='" + porta + "' where (BINARY conta='" + escapa_sql(conta) + "');");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Conecta Conta", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Returns true when Read yields a row, meaning an active client with cliente_ip=1 has this
        /// value as MAC, IMEI or serial number. The limit 1 means the loop runs at most once.
        /// </summary>
        public bool testa_emai_mac(string imei_mac_ns)
        {
            bool _retorno;
            _retorno = false;
            _banco_dados banco_dados = new _banco_dados();
            string _Sql_99 = "Select * from Clientes where ((BINARY MAC='" + escapa_sql(imei_mac_ns) + "') or (BINARY IMEI='" + escapa_sql(imei_mac_ns) + "') or (BINARY NUMERO_SERIE='" + escapa_sql(imei_mac_ns) + "')) and (cliente_ip= 1) and (ativo=1) limit 1;";
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR(_Sql_99);
            try
            {
                while (_dr.Read())
                {
                    if (_dr.HasRows)
                    {
                        _retorno = true;
                    }
                    else
                    {
                        _retorno = false;
                    }
                }
                _dr.Close();
                _dr.Dispose();
                return _retorno;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Testa EMEI MAC", 0, ex.StackTrace + " --|-- " + ex.Message);
                return _retorno;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// COUNT(*) always returns exactly one row, so the loop reads once and the result is true
        /// when at least one pending module matches MAC, IMEI or serial number. For example, a
        /// count of 0 gives false and a count of 3 gives true.
        /// </summary>
        public bool modulo_ja_pendente(string mac)
        {
            bool _retorno;
            _retorno = false;
            _banco_dados banco_dados = new _banco_dados();
            string _Sql_99 = "Select COUNT(*) as tem from modulos_pendentes where ((BINARY MAC='" + escapa_sql(mac) + "') or (BINARY IMEI='" + escapa_sql(mac) + "') or (BINARY NUMERO_SERIE='" + escapa_sql(mac) + "'));";
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR(_Sql_99);
            try
            {
                while (_dr.Read())
                {
                    if (_dr.HasRows)
                    {
                        if (Conversions.ToInteger(_dr["tem"]) >= 1)
                        {
                            _retorno = true;
                        }
                        else
                        {
                            _retorno = false;
                        }
                    }
                }
                _dr.Close();
                return _retorno;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Modulo Pendente", 0, ex.StackTrace + " --|-- " + ex.Message);
                return _retorno;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Adds a pending module only if no row matches all three of MAC, IMEI and serial number
        /// together. This differs from modulo_ja_pendente, which matches any one of them. A row
        /// with the same MAC but a different IMEI therefore still leads to a new insert here.
        /// </summary>
        public void add_modulo_novo_pendente(string host, string IMEI, string MAC, string NS, string conta, string tipo, string modelo, string versao)
        {
            _banco_dados banco_dados = new _banco_dados();
            string _Sql_99 = "Select * from modulos_pendentes where ((BINARY MAC='" + escapa_sql(MAC) + "') and (BINARY IMEI='" + escapa_sql(IMEI) + "') and (BINARY NUMERO_SERIE='" + escapa_sql(NS) + "'));";
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR(_Sql_99);
            try
            {
                if (!_dr.HasRows)
                {
                    _dr.Close();
                    // The command text holds three statements separated by semicolons: the
                    // pending-module row, then identical event rows in eventos_chegada and
                    // eventos_buffer, so all three are sent in one ExecuteDR call.
                    _Sql_99 = "INSERT INTO modulos_pendentes(data, host, IMEI, MAC, NUMERO_SERIE, Conta, tipo, modelo, versao) VALUE (now(),'" + escapa_sql(host) + "','" + escapa_sql(IMEI) + "','" + escapa_sql(MAC) + "','" + escapa_sql(NS) + "','" + escapa_sql(conta) + "','" + escapa_sql(tipo) + "','" + escapa_sql(modelo) + "','" + escapa_sql(versao) + "');";
                    _Sql_99 += "INSERT INTO eventos_chegada(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som) ";
                    // The linha column is filled by a subquery on tipo_modulo_ip. tipo is
                    // converted with Conversions.ToInteger, so non-numeric text throws inside the
                    // try and is reported through Erro_. The argumento column joins IMEI, MAC,
                    // serial number and host with " - " separators.
                    _Sql_99 = _Sql_99 + "VALUE (0, 0, now() ,'" + escapa_sql(conta) + "','R251','00','000','0',(SELECT descricao from tipo_modulo_ip where tipo=" + Conversions.ToInteger(tipo) + "),'" + escapa_sql(IMEI) + " - " + escapa_sql(MAC) + " - " + escapa_sql(NS) + " - IP: " + escapa_sql(host) + "','3','1'); ";
                    _Sql_99 += "INSERT INTO eventos_buffer(id_cliente, id_ocorrencia, data,  conta, evento, particao, validador, decodificadora, linha, argumento, tipo, som) ";
                    _Sql_99 = _Sql_99 + "VALUE (0, 0, now() ,'" + escapa_sql(conta) + "','R251','00','000','0',(SELECT descricao from tipo_modulo_ip where tipo=" + Conversions.ToInteger(tipo) + "),'" + escapa_sql(IMEI) + " - " + escapa_sql(MAC) + " - " + escapa_sql(NS) + " - IP: " + escapa_sql(host) + "','3','1'); ";
                    _dr = banco_dados.ExecuteDR(_Sql_99);
                }
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("ADD Modulo Novo", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Stores the current time and the endpoint's host and port on the client row whose
        /// GuidConexao equals the terminal Guid. A null endpoint skips the update and goes straight
        /// to the error report at the end.
        /// </summary>
        public void ultimo_keep_live(Guid IDTerminal, IPEndPoint EndPointTerminal)
        {
            if (EndPointTerminal != null)
            {
                try
                {
                    string _host = EndPointTerminal.Address.ToString();
                    string _porta = EndPointTerminal.Port.ToString();
                    _banco_dados banco_dados = new _banco_dados();
                    // The reader returned by the update is closed at once, inside the try. Here
                    // the database object is created inside the try as well, so an exception skips
                    // the CloseConnection and Dispose calls on the next lines.
                    banco_dados.ExecuteDR("update clientes set ultimo_keep_live=now(), host='" + _host + "', porta='" + _porta + "'  where (BINARY GuidConexao='" + IDTerminal.ToString() + "');").Close();
                    banco_dados.CloseConnection();
                    banco_dados.Dispose();
                }
                catch (Exception ex)
                {
                    Erro_?.Invoke("Ultimo KEEP LIVE", 0, ex.StackTrace + " --|-- " + ex.Message);
                }
                finally
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                return;
            }
            // Reached only when EndPointTerminal is null. Convert.ToString(null) gives an empty
            // string, so the message ends after "EndPointTerminal:".
            Erro_?.Invoke("Ultimo KEEP LIVE ----> ", 0, "Parametros invalidos GuiD:" + IDTerminal.ToString() + " - EndPointTerminal:" + Convert.ToString(EndPointTerminal));
        }

        /// <summary>
        /// Refreshes key_id_ultima_comunicacao for the exact conta. Host and porta are not changed.
        /// </summary>
        public void key_id_ultimo_keep_live(string conta)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR("update clientes set key_id_ultima_comunicacao=now() where (BINARY conta='" + escapa_sql(conta) + "');");
            try
            {
                _dr.Close();
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Ultimo KEEP LIVE KEI ID", 0, ex.StackTrace + " --|-- " + ex.Message);
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Maps a host and port to the conta of the first matching client row, using text
        /// comparison as in limpa_cliente. It returns an empty string when no row matches or when
        /// an error occurs before a row is read.
        /// </summary>
        public string converte_id_terminal_naousar(IPEndPoint IDTerminal)
        {
            string _conta;
            string _Sql_99;
            string _host = IDTerminal.Address.ToString();
            string _porta = IDTerminal.Port.ToString();
            _banco_dados banco_dados = new _banco_dados();
            _Sql_99 = "Select * from Clientes where (BINARY host='" + _host + "') and (BINARY porta='" + _porta + "') limit 1;";
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR(_Sql_99);
            _conta = string.Empty;
            try
            {
                if (_dr.HasRows)
                {
                    while (_dr.Read())
                    {
                        _conta = Convert.ToString(_dr["conta"]);
                    }
                }
                _dr.Close();
                return _conta;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("ADD Modulo Novo", 0, ex.StackTrace + " --|-- " + ex.Message);
                Console.WriteLine("Erro - Converte ID terminal " + ex.StackTrace + " --|-- " + ex.Message);
                return _conta;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Loads the connection details of the active client bound to this Guid. With no match the
        /// loop never runs and the default struct is returned, with id_cliente 0 and every string
        /// null.
        /// </summary>
        public _Dados_Socket_ Dados_Socket_cliente(Guid IDTerminal)
        {
            string _Sql_99;
            _banco_dados banco_dados = new _banco_dados();
            _Sql_99 = "Select id, conta, jfl_modelo, jfl_versao, jfl_keep_live, via_conexao, ip_conexao, sim_card, senha_master, senha_retorno, IMEI, MAC, NUMERO_SERIE from Clientes where (BINARY GuidConexao='" + IDTerminal.ToString() + "') AND (ativo=1)  limit 1;";
            MySql.Data.MySqlClient.MySqlDataReader _dr = banco_dados.ExecuteDR(_Sql_99);
            _Dados_Socket_ _retorno;
            _retorno = default(_Dados_Socket_);
            try
            {
                while (_dr.Read())
                {
                    if (_dr.HasRows)
                    {
                        // If a conversion below throws, the catch returns the struct with only the
                        // fields set before the failure.
                        _retorno.id_cliente = Conversions.ToInteger(_dr["id"]);
                        _retorno.conta_ = Convert.ToString(_dr["conta"]);
                        _retorno.modelo_ = Convert.ToString(_dr["jfl_modelo"]);
                        _retorno.versao_ = Convert.ToString(_dr["jfl_versao"]);
                        _retorno.tempo_keep_live = Conversions.ToInteger(_dr["jfl_keep_live"]);
                        _retorno.senha_master = Convert.ToString(_dr["senha_master"]);
                        _retorno.senha_pc = Convert.ToString(_dr["senha_retorno"]);
                        // Code translations, traced: via_conexao 0, ip_conexao 2 and sim_card 3
                        // give "GPRS", "IP2" and "SSIM". A via_conexao of 2, or a sim_card of 0,
                        // matches no branch, and the field stays null.
                        if (Conversions.ToInteger(_dr["via_conexao"]) == 1)
                        {
                            _retorno.via_comunicacao = "ETH";
                        }
                        if (Conversions.ToInteger(_dr["via_conexao"]) == 0)
                        {
                            _retorno.via_comunicacao = "GPRS";
                        }
                        if (Conversions.ToInteger(_dr["ip_conexao"]) == 1)
                        {
                            _retorno.ip_comunicacao = "IP1";
                        }
                        if (Conversions.ToInteger(_dr["ip_conexao"]) == 2)
                        {
                            _retorno.ip_comunicacao = "IP2";
                        }
                        if (Conversions.ToInteger(_dr["sim_card"]) == 1)
                        {
                            _retorno.Sim_card_comunicao = "SIM1";
                        }
                        if (Conversions.ToInteger(_dr["sim_card"]) == 2)
                        {
                            _retorno.Sim_card_comunicao = "SIM2";
                        }
                        if (Conversions.ToInteger(_dr["sim_card"]) == 3)
                        {
                            _retorno.Sim_card_comunicao = "SSIM";
                        }
                        _retorno.EMEI_MAC = Convert.ToString(_dr["IMEI"]);
                        _retorno.IMEI = Convert.ToString(_dr["IMEI"]);
                        _retorno.MAC = Convert.ToString(_dr["MAC"]);
                        _retorno.NS = Convert.ToString(_dr["NUMERO_SERIE"]);
                    }
                }
                _dr.Close();
                return _retorno;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Dados Socket Cliente", 0, ex.StackTrace + " --|-- " + ex.Message);
                return _retorno;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Standard dispose pattern. Only the managed handle is released, and only when called from
        /// Dispose() with disposing true. The flag is set in both cases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }

        /// <summary>
        /// SuppressFinalize is called after cleanup so the runtime skips finalization for an object
        /// that has already released its handle.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns senha_retorno of the active IP client with this serial number, or "-1" when no
        /// row matches. With no limit, several matching rows are read in turn and the last one read
        /// is returned.
        /// </summary>
        public string Consulta_Senha_ViaWeb(string ID_Painel)
        {
            string _retorno = "-1";
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = null;
            string _Sql_99;
            _Sql_99 = "Select senha_retorno from clientes where (BINARY NUMERO_SERIE='" + escapa_sql(ID_Painel) + "') and (ativo=1) and (cliente_ip=1);";
            _dr = banco_dados.ExecuteDR(_Sql_99);
            try
            {
                while (_dr.Read())
                {
                    if (_dr.HasRows)
                    {
                        _retorno = Convert.ToString(_dr["senha_retorno"]);
                    }
                    else
                    {
                        _retorno = "-1------";
                    }
                }
                _dr.Close();
                return _retorno;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Testa senha viaWeb", 0, ex.StackTrace + " --|-- " + ex.Message);
                return _retorno;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// senha is an int, written inside quotes so the column receives its decimal text, for
        /// example 1234 becomes '1234'. Every row with this exact serial number is updated, whether
        /// or not it is active.
        /// </summary>
        public void Ajusta_Senha_ViaWeb(string ID_Painel, int senha)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = null;
            _dr = banco_dados.ExecuteDR("update clientes set senha_retorno='" + senha + "' where (BINARY NUMERO_SERIE='" + escapa_sql(ID_Painel) + "');");
            try
            {
                _dr.Close();
                return;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Ajusta senha viaWeb", 0, ex.StackTrace + " --|-- " + ex.Message);
                return;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Sets only status_conexao_ip to 1 for the serial number. porta is kept, unlike
        /// desconecta_conta and desconecta_host.
        /// </summary>
        public void desconecta_ViaWeb(string ID_Painel)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = null;
            _dr = banco_dados.ExecuteDR("update clientes set status_conexao_ip=1 where (BINARY NUMERO_SERIE='" + escapa_sql(ID_Painel) + "');");
            try
            {
                _dr.Close();
                return;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Desconecta Conta", 0, ex.StackTrace + " --|-- " + ex.Message);
                return;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// The row is found by MAC equal to ID_Painel, and NUMERO_SERIE is then set from NSerie.
        /// After this call, lookups by serial number such as converte_ID_Conta and
        /// Consulta_Senha_ViaWeb find the row through NSerie.
        /// </summary>
        public void conecta_ViaWeb(string NSerie, string ID_Painel, string host, int porta, string modelo, string meio)
        {
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = null;
            int _env_via;
            int _env_bu;
            int _env_sim;
            string _Sql_99;
            _env_via = 0;
            _env_bu = 0;
            _env_sim = 0;
            // Traced through Dados_Socket_cliente: "GPRS" stores 0,1,1 and reads back as GPRS,
            // IP1, SIM1; "ETH" and "3G" both store 1,1,0 and read back as ETH, IP1 with a null
            // SIM. Any other meio keeps 0,0,0, which reads back as GPRS with null IP and SIM.
            if (meio == "GPRS")
            {
                _env_via = 0;
                _env_bu = 1;
                _env_sim = 1;
            }
            else if (meio == "ETH")
            {
                _env_via = 1;
                _env_bu = 1;
                _env_sim = 0;
            }
            else if (meio == "3G")
            {
                _env_via = 1;
                _env_bu = 1;
                _env_sim = 0;
            }
            // The values written here are fixed: tipo_mod_ip 5, status 2, version "0.0" and both
            // remote-permission flags set to 1. Only modelo, NSerie, host, porta and the
            // meio-derived codes vary.
            _Sql_99 = "update clientes " +
                "set clientes.tipo_mod_ip=5, " +
                "status_conexao_ip=2," +
                "clientes.jfl_modelo='" + escapa_sql(modelo) + "', " +
                "clientes.jfl_versao='0.0', " +
                "clientes.jfl_operadora='07', " +
                "NUMERO_SERIE='" + escapa_sql(NSerie) + "', " +
                "via_conexao=" + _env_via + "," +
                "ip_conexao=" + _env_bu + "," +
                " sim_card=" + _env_sim + "," +
                "clientes.ultima_conexao = now(), " +
                "clientes.host='" + escapa_sql(host) + "', " +
                "clientes.porta ='" + porta + "'," +
                "clientes.permite_automacao_remota=1, " +
                "clientes.permite_controle_remoto=1 " +
                "WHERE (BINARY MAC='" + escapa_sql(ID_Painel) + "');";
            _dr = banco_dados.ExecuteDR(_Sql_99);
            try
            {
                _dr.Close();
                return;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Conecta Conta", 0, ex.StackTrace + " --|-- " + ex.Message);
                return;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Maps a serial number to the conta of an active client. It returns an empty string when
        /// no row matches or when reading fails, and callers cannot tell these two cases apart.
        /// </summary>
        public string converte_ID_Conta(string IDPainel)
        {
            string _CONTA_;
            _banco_dados banco_dados = new _banco_dados();
            MySql.Data.MySqlClient.MySqlDataReader _dr = null;
            string _Sql_99;
            _Sql_99 = "Select * from Clientes where (BINARY NUMERO_SERIE='" + escapa_sql(IDPainel) + "') AND (ativo=1) limit 1;";
            _dr = banco_dados.ExecuteDR(_Sql_99);
            _CONTA_ = string.Empty;
            try
            {
                if (_dr.HasRows)
                {
                    while (_dr.Read())
                    {
                        _CONTA_ = Convert.ToString(_dr["conta"]);
                    }
                }
                _dr.Close();
                return _CONTA_;
            }
            catch (Exception ex)
            {
                Erro_?.Invoke("Converte ID em CONTA", 0, ex.StackTrace + " --|-- " + ex.Message);
                Console.WriteLine("Erro - Converte ID Conta " + ex.StackTrace + " --|-- " + ex.Message);
                return _CONTA_;
            }
            finally
            {
                banco_dados.CloseConnection();
                banco_dados.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Every string placed inside a quoted SQL literal in this class goes through here. Null
        /// becomes an empty string, so it matches only an empty column value. Otherwise
        /// MySqlHelper.EscapeString escapes characters such as quotes and backslashes so the value
        /// stays inside its single-quoted literal.
        /// </summary>
        private static string escapa_sql(string valor)
        {
            if (valor == null)
            {
                return string.Empty;
            }
            return MySql.Data.MySqlClient.MySqlHelper.EscapeString(valor);
        }
    }
}
