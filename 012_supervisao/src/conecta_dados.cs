/*
 * Builds a MySQL connection string from a sysmon.ini file in the working directory, then runs text
 * SQL over one lazily opened connection using one shared command object. ExecuteDS and ExecuteDR
 * each call OpenConnection first. OpenConnection reuses an open connection, or creates a new one
 * when the current one is null, closed or broken. CloseConnection drops the connection so the next
 * call opens a fresh one. A caller of ExecuteDR closes the reader before calling it.
 */
using System.Data;
using MySql.Data.MySqlClient;
using System;
using System.IO;

public class Conecta_dados : IDisposable
    {
    MySqlTransaction mSqlTransacao;

        MySqlConnection mSqlConexao;
        string mSqlServerHost = string.Empty;

    private string msqlConection_string = string.Empty;
    public string Conection_string
    {
        get { return msqlConection_string; }
        set { msqlConection_string = value; }
    }


    /// <summary>
    /// Shared by both execute methods, which overwrite its text and connection on every call, so
    /// one instance serves one query at a time.
    /// </summary>
    MySqlCommand cmd = new MySqlCommand();

    /// <summary>
    /// Each recognised header line in sysmon.ini ([SERVER], [USERNAME], [PASSWORD], [DATABASE])
    /// takes the following line as its value. Other lines are skipped, and a repeated header keeps
    /// its last value.
    /// </summary>
    public Conecta_dados()
    {
        string lServer = string.Empty;
        string lUsuario = string.Empty;
        string lSenha = string.Empty;
        string lBanco = string.Empty;
            mSqlConexao = new MySqlConnection();


        try
        {
            FileStream lArquivo = new FileStream("sysmon.ini", FileMode.Open, FileAccess.Read);
            StreamReader lLeitura = new StreamReader(lArquivo);
            while (lLeitura.Peek() != -1)
            {
                string lLinha = lLeitura.ReadLine();
                switch (lLinha)
                {
                    case "[SERVER]":
                        lServer = lLeitura.ReadLine();
                        break;
                    case "[USERNAME]":
                        lUsuario = lLeitura.ReadLine();
                        break;
                    case "[PASSWORD]":
                        lSenha = lLeitura.ReadLine();
                        break;
                    case "[DATABASE]":
                        lBanco = lLeitura.ReadLine();
                        break;
                }
            }
            lLeitura.Close();
            lArquivo.Close();
        }
        catch (Exception ex)
        {
            // A missing or unreadable file prints the message and waits for a key press. The
            // finally block then still builds the connection string from whatever values were
            // read.
            Console.WriteLine(ex.Message);
            Console.WriteLine("Press any key to continue...");
            Console.ReadKey(true);
        }
        finally
        {
            // For SERVER db1, USERNAME app and DATABASE sysmon, this yields "server=db1;user
            // id=app;Password=" followed by the password, then ";persist security
            // info=True;database=sysmon".
            Conection_string = "server=" + lServer + ";user id=" + lUsuario + ";Password=" + lSenha + ";persist security info=True;database=" + lBanco ?? "";
        }

    }

  

    public void OpenConnection()
    {
        string conectionString = this.Conection_string;

        // An open connection is reused as is. Open throws on a bad string or an unreachable
        // server, and the execute methods catch that.
        if (mSqlConexao == null || mSqlConexao.State == ConnectionState.Broken || mSqlConexao.State == ConnectionState.Closed)
        {
            mSqlConexao = new MySqlConnection();
            mSqlConexao.ConnectionString = conectionString;
            mSqlConexao.Open();
        }
    }

    public void CloseConnection()
    {
        // After the close, the field is set to null, so the next OpenConnection takes the null
        // branch and builds a new connection from Conection_string.
        if (mSqlConexao.State == ConnectionState.Open)
        {
            mSqlConexao.Close();
            mSqlConexao.Dispose();
            mSqlConexao = null;
        }
    }

    /// <summary>
    /// Fills one table per result set that sql returns. On any error, the DataSet is returned as
    /// filled so far and is never null, and the connection stays open.
    /// </summary>
    public DataSet ExecuteDS(string sql)
    {
        DataSet ds = new DataSet();

        var da = new MySqlDataAdapter();
        try
        {
            this.OpenConnection();

            cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                cmd.Connection = mSqlConexao;

                da.SelectCommand = cmd;
            
            
            
                da.Fill(ds);
            
            
            
                da.Dispose();
                return ds;
        }
        catch (Exception ex)
        {
        }
        
        return ds;
        
    }

    /// <summary>
    /// The returned reader keeps the shared connection busy until the caller closes it. Any
    /// exception is written to the console and null is returned.
    /// </summary>
    public MySqlDataReader ExecuteDR(string sql)
    {
        MySqlDataReader rdr = null;

        try
        {
            this.OpenConnection();

            cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                cmd.Connection = mSqlConexao;

            
            rdr = cmd.ExecuteReader();
                cmd.Dispose();
                return rdr;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        
        return rdr;
        
    }

    /// <summary>
    /// Releasing the database connection is done through CloseConnection, not here.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

  
}
