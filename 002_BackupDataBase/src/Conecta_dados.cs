/*
 * Wraps one MySQL connection and one reused command for running text queries. The constructor
 * reads the server, user, password and database from sysmon.ini, and its finally block builds the
 * connection string even when reading fails. ExecuteDS and ExecuteDR first call OpenConnection,
 * which makes a new connection only when there is no usable one, and then point the shared command
 * at it. The connection stays open until CloseConnection or Dispose is called.
 */
using System;
using System.Data;
using System.IO;
using MySql.Data.MySqlClient;

public class Conecta_dados : IDisposable
{

    MySqlTransaction mSqlTransacao;
    public string Conection_string { get { return msqlConection_string; } set { msqlConection_string = value; } }
    private string mSqlServerHost = string.Empty;
    private string msqlConection_string = string.Empty;   


    /// <summary>
    /// Every query reuses this one command, and each call overwrites its text and connection.
    /// </summary>
    MySqlCommand cmd = new MySqlCommand();
    MySqlConnection mSqlConexao;

    public Conecta_dados()
    {
        string strServidor = string.Empty;
        string strUsuario = string.Empty;
        string strSenha = string.Empty;
        string strBanco = string.Empty;

        mSqlConexao = new MySqlConnection();

        try
        {
            FileStream fs = new FileStream("sysmon.ini", FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);

            while (sr.Peek() != -1)
            {
                switch (sr.ReadLine())
                {
                    case "[SERVER]":
                        strServidor = sr.ReadLine();
                        break;
                    case "[USERNAME]":
                        strUsuario = sr.ReadLine();
                        break;
                    case "[PASSWORD]":
                        strSenha = sr.ReadLine();
                        break;
                    case "[DATABASE]":
                        strBanco = sr.ReadLine();
                        break;
                }
            }

            sr.Close();
            fs.Close();

        }
        catch (Exception ex)
        {
            // A read error is printed and waits for a key press instead of propagating, so the
            // object is still built, with blank values for anything not read.
            Console.WriteLine(ex.Message);
            Console.WriteLine("Press any key to continue...");
            Console.ReadKey(true);

        }
        finally
        {
            // Runs whether or not the file was read; persist security info=True keeps the password
            // in ConnectionString after the connection opens.
            Conection_string = "server=" + strServidor +
                ";user id=" + strUsuario +
                ";Password=" + strSenha +
                ";persist security info=True" +
                ";database=" + strBanco;
        }
    }

    public void OpenConnection()
    {
        string sqlConecta = this.Conection_string;

        // An open, connecting, executing or fetching connection is reused as it is; only a
        // missing, closed or broken one is replaced by a new object using the current
        // Conection_string.
        if (mSqlConexao == null
            || mSqlConexao.State == ConnectionState.Broken
            || mSqlConexao.State == ConnectionState.Closed)
        {

            mSqlConexao = new MySqlConnection();
            mSqlConexao.ConnectionString = sqlConecta;
            mSqlConexao.Open();
        }
    }

    public void CloseConnection()
    {
        if (mSqlConexao.State == ConnectionState.Open)
        {
            mSqlConexao.Close();
            mSqlConexao.Dispose();
            // Clearing the field makes the next OpenConnection build a new connection.
            mSqlConexao = null;
        }
    }

    /// <summary>
    /// Any failure is passed on to the caller as an exception, so an error is not mistaken for an
    /// empty result.
    /// </summary>
    public DataSet ExecuteDS(string sql)
    {
        DataSet ds = new DataSet();
        MySqlDataAdapter adap = new MySqlDataAdapter();
        try
        {

            OpenConnection();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;
            adap.SelectCommand = cmd;
            // Fill finds the connection already open and leaves it open afterwards.
            adap.Fill(ds);

            adap.Dispose();
            return ds;
        }
        catch (Exception)
        {
            adap.Dispose();
            throw;
        }
        return ds;
    }

    /// <summary>
    /// Returns null on any failure, after writing the error to the console. The reader holds the shared connection, so it must be closed
    /// before the next query.
    /// </summary>
    public MySqlDataReader ExecuteDR(string sql)
    {
        MySqlDataReader ds = null;
        try
        {
            OpenConnection();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;

            // The reader goes back to the caller unread, and the caller must close it.
            ds = cmd.ExecuteReader();

            cmd.Dispose();
            return ds;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        return ds;
    }

    public void Dispose()
    {
        if (mSqlConexao != null)
        {
            // Closes the connection whatever its state, then disposes the shared command, so this
            // object should run no more queries.
            mSqlConexao.Close();
            mSqlConexao.Dispose();
            mSqlConexao = null;
        }
        cmd.Dispose();
        GC.SuppressFinalize(this);
    }

}
