/*
 * Builds a MySQL connection string from marked lines in sysmon.ini and runs SQL text over one
 * lazily opened connection and one shared command. The constructor only prepares the string.
 * OpenConnection, called by ExecuteDS and ExecuteDR, opens a connection when no usable one exists.
 * The caller ends the work with CloseConnection or Dispose. Because ExecuteDR hands back a live
 * reader, the connection stays open until the caller closes that reader and then the connection.
 */
using System;
using System.Data;
using System.IO;
using MySql.Data.MySqlClient;

public class Conecta_dados : IDisposable
{
private MySql.Data.MySqlClient.MySqlTransaction mSqlTransacao = null;
        private MySql.Data.MySqlClient.MySqlConnection mSqlConexao = null;
        private string mSqlServerHost = string.Empty;
        public string Conection_string
        {
            get { return msqlConection_string; }
            set { msqlConection_string = value; }

        }
        private string msqlConection_string = string.Empty;


        /// <summary>
        /// One command is reused by ExecuteDS and ExecuteDR, and each call overwrites its text and
        /// connection, so an instance runs one statement at a time.
        /// </summary>
        MySqlCommand cmd = new MySqlCommand();

        public Conecta_dados()
        {
            string server_s = string.Empty;
            string user = string.Empty;
            string pass = string.Empty;
            string database = string.Empty;

            mSqlConexao = new MySqlConnection();

            try
            {
                // The path is relative, so the file is looked up in the process's current working
                // directory.
                FileStream fs = new FileStream("sysmon.ini", FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs);

                while (sr.Peek() != -1)
                {

                    // Each line is compared exactly with a header. A match consumes the next line
                    // as that value, other lines are skipped, and a repeated header keeps its last
                    // value. If a header is the final line, ReadLine gives null, which
                    // concatenates as an empty string.
                    switch (sr.ReadLine())
                    {
                        case "[SERVER]":
                            server_s = sr.ReadLine();
                           
                            break;
                        case "[USERNAME]":
                            user = sr.ReadLine();
                          
                            break;
                        case "[PASSWORD]":
                            pass = sr.ReadLine();
                           
                            break;
                        case "[DATABASE]":
                            database = sr.ReadLine();
                          
                            break;
                    }
                }

                sr.Close();
                fs.Close();

            }
            catch (Exception e)
            {
                //The file could not be read
                Console.WriteLine(e.Message);
                // After a read failure the console waits for a key, and the finally block still
                // builds the string from whatever was read before the failure.
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey(true);
            }
            finally
            {
                // Example: a file holding only "[SERVER]" and "localhost" yields
                // "server=localhost;user id=;Password=;persist security info=True;database=".
                Conection_string = "server=" + server_s + ";user id=" + user + ";Password=" + pass + ";persist security info=True;database=" + database;
            }

        }

        // Método para abrir a conexão com o banco
        public void OpenConnection()
        {
            string conn_s = Conection_string;
            // A connection in any other state, such as Open or Fetching, is reused. Otherwise a
            // new one is built from the current Conection_string, so a string set after
            // construction takes effect on the next open.
            if (mSqlConexao == null || mSqlConexao.State == System.Data.ConnectionState.Broken || mSqlConexao.State == System.Data.ConnectionState.Closed)
            {
                mSqlConexao = new MySqlConnection();
                mSqlConexao.ConnectionString = conn_s;
                mSqlConexao.Open();
            }
        }

        // Método para fechar a conexão com o banco
        public void CloseConnection()
        {
            // Only an open connection is closed and released. The field is then null, so the next
            // OpenConnection creates a fresh one. The field is read without a null check, so this
            // method expects a connection object to exist.
            if (mSqlConexao.State == ConnectionState.Open)
            {
                mSqlConexao.Close();
                mSqlConexao.Dispose();
                mSqlConexao = null;
            }
        }


        /// <summary>
        /// Fills every result set of the query into the DataSet and leaves the connection open for
        /// the caller to close.
        /// </summary>
        public DataSet ExecuteDS(String sql)
        {
            DataSet ds = new DataSet();
            MySql.Data.MySqlClient.MySqlDataAdapter da = new MySql.Data.MySqlClient.MySqlDataAdapter();
            try
            {
                OpenConnection();

                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                cmd.Connection = mSqlConexao;
                da.SelectCommand = cmd;
                da.Fill(ds);
                da.Dispose();
                return ds;
            }
            catch (Exception)
            {
                // Any error reaches the caller, not an empty DataSet.
                throw;
            }
        }


        public MySqlDataReader ExecuteDR(String sql)
        {
            MySql.Data.MySqlClient.MySqlDataReader dr = null;
            try
            {
                OpenConnection();

                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                
                cmd.Connection = mSqlConexao;
                // The returned reader holds the connection, and with MySQL Connector that
                // connection cannot run another command until the caller closes the reader.
                dr = cmd.ExecuteReader();

                return dr;
            }
            catch (Exception)
            {
                // On failure the original exception reaches the caller.
                throw;
            }
        }
        /// <summary>
        /// Releases the command and any connection, and clears the connection field so a later
        /// OpenConnection builds a new one.
        /// </summary>
        public void Dispose()
        {
            cmd.Dispose();
            if (mSqlConexao != null)
            {
                mSqlConexao.Dispose();
                mSqlConexao = null;
            }
            GC.SuppressFinalize(this);
        }
    }
