/*
 * Reads MySQL server, user, password and database names from tortaren.ini in the working directory
 * at construction and joins them into a connection string. It then runs SQL text over one lazily
 * opened MySqlConnection. Each Execute method calls OpenConnection first, then points the one
 * shared MySqlCommand at that connection, so calls on one instance should not run concurrently.
 * The connection stays open between queries until CloseConnection or Dispose.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Data;
using System.IO;

namespace Funcoes
{
    public class _banco_dados : IDisposable
    {
        private bool disposed = false;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);

        // informações de acesso
        private MySqlTransaction mSqlTransacao;
        private MySqlConnection mSqlConexao;
        public string Conection_string { get => msqlConection_string; set => msqlConection_string = value; }
        private string mSqlServerHost = string.Empty;
        private string msqlConection_string = string.Empty;

        /// <summary>
        /// One command object is reused by every Execute method, and each call overwrites its text
        /// and connection.
        /// </summary>
        private MySqlCommand cmd = new MySqlCommand();

        // Under Mono (6.8) a finalizer run wakes only one of the threads waiting together in
        // GC.WaitForPendingFinalizers, which the Funcoes classes call after every query; the others
        // wait for a later run. A finalizable object and a collection every 100 ms make those runs.
        static _banco_dados()
        {
            // The thread starts only under Mono. It is a background thread, so it does not keep
            // the process alive, and it loops for the life of the process.
            if (Type.GetType("Mono.Runtime") != null)
                new System.Threading.Thread(() => { while (true) { System.Threading.Thread.Sleep(100); new SafeFileHandle(IntPtr.Zero, true); GC.Collect(0); } }) { IsBackground = true }.Start();
        }

        public _banco_dados()
        {
            // Each value defaults to "0", so a section missing from the file yields, for example,
            // user id=0 in the connection string.
            string servidor = 0.ToString();
            string username = 0.ToString();
            string password = 0.ToString();
            string database = 0.ToString();

            this.mSqlConexao = new MySqlConnection();

            try
            {
                #region configurações do INI
                // obtém o arquivo de configurações
                FileStream ConfigINI = new FileStream("tortaren.ini", FileMode.Open, FileAccess.Read);


                // cria objeto para leitura desse arquivo
                StreamReader LeConfig = new StreamReader(ConfigINI);

                // A line that exactly matches a bracketed header makes the following line its
                // value. Any other line is skipped, including a header with extra spaces or
                // different case. A repeated header overwrites the earlier value, and a header on
                // the last line sets its value to null, which concatenates as empty.
                while (LeConfig.Peek() != -1)
                {
                    string linha = LeConfig.ReadLine() ?? "";
                    switch (linha)
                    {
                        case "[SERVER]":
                            servidor = LeConfig.ReadLine();
                            break;
                        case "[USERNAME]":
                            username = LeConfig.ReadLine();
                            break;
                        case "[PASSWORD]":
                            password = LeConfig.ReadLine();
                            break;
                        case "[DATABASE]":
                            database = LeConfig.ReadLine();
                            break;
                    }
                }

                LeConfig.Close();
                ConfigINI.Close();
                #endregion
                // The finally block still runs after this return, so the connection string is set
                // on success. When the file is missing or unreadable, the message is printed and
                // the exception rethrown, so no instance is produced.
                return;
            }
            catch (Exception Erro)
            {
                System.Console.WriteLine(Erro.Message);
                throw;
            }
            finally
            {
                // Example: a file holding only "[SERVER]" followed by "db01" gives
                // server=db01;user id=0;Password=0;persist security info=True;database=0.
                Conection_string = "server=" + servidor + ";user id=" + username + ";Password=" + password + ";persist security info=True;database=" + database ?? "";
            }
        }

        public void OpenConnection()
        {
            string strConexao = this.Conection_string;
            // Only a missing, broken or closed connection is replaced, and an open or busy one is
            // reused. A fresh MySqlConnection is built instead of reopening the old one, and
            // Conection_string is read now, so a change to the property applies at the next
            // reopen.
            if (this.mSqlConexao == null || this.mSqlConexao.State == ConnectionState.Broken ||
                this.mSqlConexao.State == ConnectionState.Closed)
            {
                this.mSqlConexao = new MySqlConnection();
                this.mSqlConexao.ConnectionString = strConexao;
                this.mSqlConexao.Open();
            }
        }

        public void CloseConnection()
        {
            // Only an open connection is closed. Clearing the field makes the next OpenConnection
            // build a new one.
            if (this.mSqlConexao != null && this.mSqlConexao.State == ConnectionState.Open)
            {
                this.mSqlConexao.Close();
                this.mSqlConexao.Dispose();
                this.mSqlConexao = null;
            }
        }

        /// <summary>
        /// Fills a new DataSet through an adapter. Because the connection is already open, Fill
        /// leaves it open afterwards. Exceptions reach the caller unchanged.
        /// </summary>
        public DataSet ExecuteDS(string sql)
        {
            DataSet dataSet = new DataSet();
            MySqlDataAdapter dataAdapter = new MySqlDataAdapter();
            try
            {
                this.OpenConnection();
                this.cmd.CommandType = CommandType.Text;
                this.cmd.CommandText = sql;
                this.cmd.Connection = mSqlConexao;
                dataAdapter.SelectCommand = this.cmd;
                dataAdapter.Fill(dataSet);
                dataAdapter.Dispose();
                return dataSet;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The returned reader occupies the shared connection, so the caller must close it before
        /// running another query on this instance. On any exception the message is printed and null
        /// is returned instead of throwing.
        /// </summary>
        public MySqlDataReader ExecuteDR(string sql)
        {
            MySqlDataReader dataReader = null;
            try
            {
                this.OpenConnection();
                this.cmd.CommandType = CommandType.Text;
                this.cmd.CommandText = sql;
                this.cmd.Connection = mSqlConexao;
                dataReader = this.cmd.ExecuteReader();
                this.cmd.Dispose();
                return dataReader;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return dataReader;
            }
        }

        /// <summary>
        /// Returns the affected-row count from ExecuteNonQuery. CommandType is not set here, so it
        /// keeps the value from the command's default or from earlier calls, which is Text on every
        /// shown path.
        /// </summary>
        public int ExecuteSQL(string sql)
        {
            int num = 0;
            try
            {
                this.OpenConnection();
                this.cmd.Connection = mSqlConexao;
                this.cmd.CommandText = sql;
                num = this.cmd.ExecuteNonQuery();
                return num;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing, and the handle and connection are
        /// released only on the Dispose() path.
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
                this.mSqlConexao?.Dispose();
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
