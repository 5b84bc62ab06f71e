/*
 * Reads host, user, password and database from an INI-style file in the working directory and
 * builds a MySQL connection string from them. It then runs SQL text through a single command
 * object that both query methods share. OpenConnection reopens the connection on demand, and
 * ExecuteDS and ExecuteDR each call it first, so callers never open it themselves. ExecuteDR hands
 * back a reader that is still tied to the open connection, so CloseConnection belongs after
 * reading is done.
 */
using System;
using System.Data;
using System.IO;
using MySql.Data.MySqlClient;



public class Conecta_dados : IDisposable
{
    private MySqlTransaction mSqlTransacao;
    private MySqlConnection mSqlConexao;
    string mSqlServerHost = string.Empty;
    string msqlConection_string = string.Empty;

    public string Conection_string
    {
        get { return msqlConection_string; }
        set { msqlConection_string = value; }
    }
    /// <summary>
    /// Reused by ExecuteDS and ExecuteDR, which overwrite its text and connection on every call.
    /// </summary>
    MySqlCommand cmd = new MySqlCommand();

    public Conecta_dados()
    {
        string host = string.Empty;
        string user = string.Empty;
        string pass = string.Empty;
        string database = string.Empty;


        mSqlConexao = new MySqlConnection();
        try
        {
            FileStream fcInicializacao = new FileStream("sysmon.ini", FileMode.Open, FileAccess.Read);
            StreamReader srInicializacao = new StreamReader(fcInicializacao);
            // Peek returns -1 at end of file. A recognised header line makes the following line be
            // read as its value, and any other line is skipped; for example "[SERVER]" followed by
            // "db1" sets host to "db1".
            while (srInicializacao.Peek() != -1)
            {
                string valor = srInicializacao.ReadLine();
                switch (valor)
                {
                    case "[SERVER]":
                        host = srInicializacao.ReadLine();

                        break;
                    case "[USERNAME]":
                        user = srInicializacao.ReadLine();
                        break;
                    case "[PASSWORD]":
                        pass = srInicializacao.ReadLine();
                        break;
                    case "[DATABASE]":
                        database = srInicializacao.ReadLine();

                        break;


                }

            }
            srInicializacao.Close();
            fcInicializacao.Close();


        }
        catch (Exception e)
        {
            // A missing or unreadable file is reported and waits for a key instead of failing
            // construction.
            Console.WriteLine(e.Message);
            Console.WriteLine("Press any key to continue...");
            Console.ReadKey(true);
        }
        finally
        {
            // This is built in finally, so it exists even after a read failure; any setting not
            // found stays empty, giving for example "server=;".
            Conection_string = "server=" + host + ";user id=" + user + ";Password=" + pass + ";persist security info=True;database=" + database;

        }


    }

    public void OpenConnection()
    {
        string connectionString = Conection_string;
        // Builds a fresh connection when none exists or the old one is closed or broken; an
        // already open connection is kept as is.
        if (mSqlConexao is null || mSqlConexao.State == ConnectionState.Broken || mSqlConexao.State == ConnectionState.Closed)
        {
            mSqlConexao = new MySqlConnection();
            mSqlConexao.ConnectionString = connectionString;

            mSqlConexao.Open();

        }

    }

    public void CloseConnection()
    {
        if (mSqlConexao.State == ConnectionState.Open)
        {
            mSqlConexao.Close();
            mSqlConexao.Dispose();
            // Clearing the field lets the null test in OpenConnection create a new connection next
            // time.
            mSqlConexao = null;

        }
    }

    public DataSet ExecuteDS(string sql)
    {
        DataSet ret = new DataSet();
        MySqlDataAdapter mysqlQuery = new MySqlDataAdapter();
        try
        {
            this.OpenConnection();

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;

            mysqlQuery.SelectCommand = cmd;

            // Fill opens no connection of its own here because OpenConnection already did; each
            // result set becomes a table in the DataSet.
            mysqlQuery.Fill(ret);

            mysqlQuery.Dispose();

            return ret;
        }
        catch (Exception)
        {

            throw;
        }


    }

    public MySqlDataReader ExecuteDR(string sql)
    {
        MySqlDataReader ret = null;
        try
        {
            this.OpenConnection();

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;


            // The reader stays bound to the open connection, and the caller owns it and closes it.
            ret = cmd.ExecuteReader();
            cmd.Dispose();

            return ret;
        }
        catch (Exception)
        {

            throw;
        }
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

}
