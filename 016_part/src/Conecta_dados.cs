/*
 * Reads database host, user, password and name from sysmon.ini when constructed and turns them
 * into a MySQL connection string. It then runs SQL text over one shared connection and one shared
 * command. Both Execute methods call OpenConnection first, so callers need not open anything.
 * CloseConnection or Dispose releases the connection afterwards.
 */
using System;

using System.Data;
using MySql.Data.MySqlClient;
using System.IO;

public class Conecta_dados : IDisposable
{
    
    MySqlTransaction mSqlTransacao;
    MySqlConnection mSqlConexao;

    public string Conection_string { get { return msqlConection_string; } set { msqlConection_string = value; } }

    string mSqlServerHost = string.Empty;
    string msqlConection_string = string.Empty;

    /// <summary>
    /// Shared by ExecuteDS and ExecuteDR, which overwrite its text and connection on each call.
    /// </summary>
    MySqlCommand cmd = new MySqlCommand();

    public Conecta_dados()
    {

        string ip_banco = string.Empty;
        string user_banco = string.Empty;
        string password_banco = string.Empty;
        string database_ = string.Empty;
            
        mSqlConexao = new MySqlConnection();

        try
        {
            // Opened relative to the working directory; a missing file is handled by the catch
            // below.
            FileStream fs = new FileStream("sysmon.ini", FileMode.Open, FileAccess.Read);

            StreamReader sr = new StreamReader(fs);

            while (sr.Peek() != -1)
            {
                string linha_ = sr.ReadLine();

                // A line that matches a tag exactly makes the following line its value; other
                // lines are ignored, and a repeated tag keeps the last value read.
                switch (linha_)
                {
                    case "[SERVER]":
                        ip_banco = sr.ReadLine();                        
                        break;
                    case "[USERNAME]":
                        user_banco = sr.ReadLine();
                        break;
                    case "[PASSWORD]":
                        password_banco = sr.ReadLine();
                        break;
                    case "[DATABASE]":
                        database_ = sr.ReadLine();
                        break;
                    default:                        
                        break;
                }
            }
            sr.Close();
            fs.Close();
        }
        catch (Exception e_)
        {
            // After reporting the error and waiting for a key the constructor returns, but the
            // finally block still builds the connection string from whatever was read, possibly
            // all empty values.
            Console.WriteLine(e_.Message);
            Console.WriteLine("Press any key to continue...");
            Console.ReadKey(true);

            return;
        }
        finally
        {                        
            Conection_string = "server=" + ip_banco + ";user id=" + user_banco + ";Password=" + password_banco + ";persist security info=True;database=" + database_ + "";          

        }

    }

    public void OpenConnection()
    {

        string connString = Conection_string;
        // An open or connecting connection is reused; only a missing, closed or broken one is
        // replaced with a new one built from the current Conection_string.
        if (mSqlConexao == null || mSqlConexao.State == System.Data.ConnectionState.Broken || mSqlConexao.State == System.Data.ConnectionState.Closed)
        {
            mSqlConexao = new MySqlConnection();
            mSqlConexao.ConnectionString = connString;
           
            mSqlConexao.Open();
        }
    }

    //Função para fechar a conexão
    public void CloseConnection()
    {
        // The field is set to null after the first close, so a later call does nothing.
        if (mSqlConexao != null && mSqlConexao.State == ConnectionState.Open)
        {
            mSqlConexao.Close();
            mSqlConexao.Dispose();
            mSqlConexao = null;
        }
    }

    // Executar insert, update, delete e retornar dataset
    public DataSet ExecuteDS(string sql)
    {
        DataSet dataDs = new DataSet();
        MySqlDataAdapter dAdapter = new MySqlDataAdapter();
        try
        {
            OpenConnection();
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;
            dAdapter.SelectCommand = cmd;
            // Fill adds one table to the DataSet for each result set the SQL returns.
            dAdapter.Fill(dataDs);
            dAdapter.Dispose();

            return dataDs;
        }
        catch (Exception)
        {            
            throw;
        }

        return dataDs;
    }

    //executar sql e retornar select
    public MySqlDataReader ExecuteDR(string sql)
    {
        MySqlDataReader dAdapter = null;
        try
        {
            OpenConnection();
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;
            dAdapter = cmd.ExecuteReader();

            // The shared command is replaced by a new instance once the reader exists; the reader
            // still needs the connection, which stays open until CloseConnection or Dispose.
            cmd.Dispose();
            cmd = new MySqlCommand();

            return dAdapter;
        }
        catch (Exception)
        {
            throw;
        }

        return dAdapter;
    }


    public void Dispose()
    {
        // Unlike CloseConnection, this closes the connection whatever its state, and it also
        // disposes the shared command.
        if (mSqlConexao != null)
        {
            mSqlConexao.Close();
            mSqlConexao.Dispose();
            mSqlConexao = null;
        }
        cmd.Dispose();
        GC.SuppressFinalize(this);
    }
}
