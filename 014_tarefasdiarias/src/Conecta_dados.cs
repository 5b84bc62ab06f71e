/*
 * Builds a MySQL connection string from a sysmon.ini file in the working directory, then runs text
 * SQL over one shared connection and one shared command. The constructor parses the file.
 * OpenConnection makes a fresh connection only when the current one is missing, closed or broken,
 * so ExecuteDS and ExecuteDR need no separate open step. CloseConnection ends the connection.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;



public class Conecta_dados : IDisposable
{
    /// <summary>
    /// Set once in the constructor's finally block and read by OpenConnection on each reopen, so a
    /// new value only applies to the next connection created.
    /// </summary>
    public string Conection_string
    {
        get { return msqlConection_string; }

        set { msqlConection_string = value; }
    }


    MySql.Data.MySqlClient.MySqlTransaction mSqlTransacao;
    MySql.Data.MySqlClient.MySqlConnection mSqlConexao;
    private string mSqlServerHost = string.Empty;
    
    string msqlConection_string = string.Empty;

    /// <summary>
    /// ExecuteDS and ExecuteDR both use this command and overwrite its text and connection on each
    /// call.
    /// </summary>
    MySqlCommand cmd = new MySqlCommand();

    public Conecta_dados()
    {

        string _conecta_server = string.Empty;
        string _user_id = string.Empty;
        string _password = string.Empty;
        string _catalogo = string.Empty;
        mSqlConexao = new MySql.Data.MySqlClient.MySqlConnection();
        try
        {

            using (System.IO.FileStream fs = new System.IO.FileStream("sysmon.ini", System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {

                using (System.IO.StreamReader readme = new System.IO.StreamReader(fs))
                {
                    // Each recognized header line makes the line after it its value. Any other
                    // line is skipped, and a repeated header lets the later value win.
                    while (readme.Peek() != -1) // Read file
                    {
                        switch (readme.ReadLine())
                        {

                            case "[SERVER]":
                                _conecta_server = readme.ReadLine();
                                break;

                            case "[USERNAME]":
                                _user_id = readme.ReadLine();
                                break;
                            case "[PASSWORD]":
                                _password = readme.ReadLine();
                                break;
                            case "[DATABASE]":
                                _catalogo = readme.ReadLine();
                                break;
                        }
                    }
                    readme.Close();
                }
                fs.Close();
            }

        }
        catch (Exception Erro)
        {
            // On any read failure, such as a missing file, the process waits for a key before
            // going on.
            Console.WriteLine(Erro.Message);
            Console.WriteLine("Press any key to continue...");
            Console.ReadKey(true);
        }
        finally { 
        
       
              // This runs even after a failure, so a missing or partial file still yields a
              // string, with empty values for unread headers.
              Conection_string = "server=" + _conecta_server + ";user id=" + _user_id + ";Password=" + _password + ";persist security info=True;database=" + _catalogo;
        }

    }

    public void OpenConnection()
    {
        string mSqlConnectionString;

        mSqlConnectionString = Conection_string;
        // Open or busy states keep the existing connection, so repeated calls reuse it.
        if ((mSqlConexao == null) || (mSqlConexao.State == System.Data.ConnectionState.Broken) || (mSqlConexao.State == System.Data.ConnectionState.Closed))
        {
            mSqlConexao = new MySql.Data.MySqlClient.MySqlConnection();
            mSqlConexao.ConnectionString = mSqlConnectionString;
            mSqlConexao.Open();
        }

    }
    public void CloseConnection()
    {
        // Only an open connection is closed, and the null makes the next OpenConnection build a
        // new one.
        if (mSqlConexao.State == System.Data.ConnectionState.Open)
        {
            mSqlConexao.Close();
            mSqlConexao.Dispose();
            mSqlConexao = null;

        }

    }
    public DataSet ExecuteDS(string sql)
    {

        DataSet ds = new DataSet();
        MySqlDataAdapter da = new MySqlDataAdapter();


        // The empty catch means any failure returns the DataSet as it stands, possibly with no
        // tables.
        try
        {
            OpenConnection();
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;
            da.SelectCommand = cmd;
            da.Fill(ds);
            da.Dispose();
            return ds;
        }
        catch (Exception)
        {

        }
        return ds;

    }

    /// <summary>
    /// Returns null when opening or executing fails, after writing the error to the console, so
    /// callers must check. The reader holds the
    /// shared connection until it is closed.
    /// </summary>
    public MySqlDataReader ExecuteDR(string sql)
    {
        MySqlDataReader dr = null;

        try
        {
            OpenConnection();
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;
            dr = cmd.ExecuteReader();
            cmd.Dispose();
            return dr;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        return dr;


    }


    /// <summary>
    /// This only suppresses finalization and leaves the connection as it is, so callers close it
    /// with CloseConnection.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);

    }
}
