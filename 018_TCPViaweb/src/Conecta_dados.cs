/*
 * Builds a MySQL connection string from the sysmon.ini file, then runs SQL text over one cached
 * connection and one shared MySqlCommand. The constructor reads the file once. Each Execute method
 * calls OpenConnection first, which opens a new connection when none is usable. It then points the
 * shared command at that connection and overwrites the command's text, so calls on the same
 * instance must not overlap. CloseConnection ends the connection, and the next Execute call opens
 * a fresh one.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;

/// <summary>
/// Classe de tratamento de banco de dados
/// </summary>
public class Conecta_dados
{
    #region Variaveis

    /// <summary>
    /// String de conexão
    /// </summary>
    private String msqlConection_string = String.Empty;
    /// <summary>
    /// Holds the connection string built by the constructor; setting it only affects connections
    /// created afterwards by OpenConnection.
    /// </summary>
    public String Conection_string
    {
        get { return msqlConection_string; }
        set { msqlConection_string = value; }
    }

    /// <summary>
    /// Gerenciador de conexão com o banco de dados
    /// </summary>
    MySqlConnection mSqlConexao;

    /// <summary>
    /// Nome do servidor
    /// </summary>
    private String mSqlServerHost = String.Empty;


    /// <summary>
    /// Objeto que executa a script SQL indicada.
    /// </summary>
    MySqlCommand cmd = new MySqlCommand();
    #endregion

    /// <summary>
    /// Construtor de classe
    /// </summary>
    public Conecta_dados()
    {
        String host = String.Empty;
        String user = String.Empty;
        String pass = String.Empty;
        String base_ = String.Empty;

        mSqlConexao = new MySqlConnection();
        try
        {
            // Each marker line is followed by its value line: a line "[SERVER]" followed by "db1"
            // sets host to "db1". Unknown lines are skipped, and a repeated marker overwrites the
            // earlier value.
            System.IO.FileStream fs = new System.IO.FileStream("sysmon.ini", System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.StreamReader DownloadedTasks = new System.IO.StreamReader(fs);
            while (DownloadedTasks.Peek() != -1)
            {
                switch (DownloadedTasks.ReadLine())
                {
                    case "[SERVER]":
                        host = DownloadedTasks.ReadLine();
                        break;
                    case "[USERNAME]":
                        user = DownloadedTasks.ReadLine();
                        break;
                    case "[PASSWORD]":
                        pass = DownloadedTasks.ReadLine();
                        break;
                    case "[DATABASE]":
                        base_ = DownloadedTasks.ReadLine();
                        break;
                }
            }
            DownloadedTasks.Close();
            fs.Close();
        }
        catch (Exception ex)
        {
            // On failure, such as a missing file, the message is shown and the constructor blocks
            // until a key is pressed, then continues with whatever values were already read.
            Console.WriteLine(ex.Message);
            Console.WriteLine("Press any key to continue...");
            Console.ReadKey(true);
        }
        finally
        {

            // Running in finally means the connection string is always assigned, even after a read
            // error; any section not found stays as an empty value inside the string.
            Conection_string = "server=" + host + ";user id=" + user + ";Password=" + pass + ";persist security info=True;database=" + base_ ?? "";
        }
    }

    /// <summary>
    /// Abre conexão, caso esteja fechada
    /// </summary>
    public void OpenConnection()
    {
        String stringConection = Conection_string;
        // A connection in the Open or Connecting state is reused as is; only a missing, broken or
        // closed one is replaced by a new, opened connection.
        if (mSqlConexao == null || mSqlConexao.State == System.Data.ConnectionState.Broken || mSqlConexao.State == System.Data.ConnectionState.Closed)
        {
            mSqlConexao = new MySqlConnection();
            mSqlConexao.ConnectionString = stringConection;
            mSqlConexao.Open();
        }
    }

    /// <summary>
    /// Fecha Conexão, caso esteja aberta.
    /// </summary>
    public void CloseConnection()
    {
        // Only an open connection is closed and disposed; the field is then set to null, so
        // OpenConnection knows it must create a new one.
        if (mSqlConexao.State == System.Data.ConnectionState.Open)
        {
            mSqlConexao.Close();
            mSqlConexao.Dispose();
            mSqlConexao = null;
        }
    }

    /// <summary>
    /// Executa um DataSet
    /// </summary>
    public DataSet ExecuteDS(String sql)
    {
        DataSet dtsTabelaTmp = new DataSet();

        MySqlDataAdapter mSql = new MySqlDataAdapter();
        try
        {
            OpenConnection();

            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;
            mSql.SelectCommand = cmd;
            // Fill loads every row of every result set into the DataSet, so the returned data no
            // longer depends on the connection.
            mSql.Fill(dtsTabelaTmp);
            mSql.Dispose();

            return dtsTabelaTmp;
        }
        catch (Exception ex)
        {
            // The console title is prefixed so the log line shows which program failed; the
            // exception is then rethrown to the caller.
            Console.WriteLine(Console.Title + "> ExecuteDS> ERRO> " + ex.Message);
            throw;
        }

        return dtsTabelaTmp;
    }

    /// <summary>
    /// Executa Select no Banco de Dados.
    /// </summary>
    /// <param name="sql">Script Sql</param>
    public MySqlDataReader ExecuteDR(String sql)
    {
        MySqlDataReader dtrTemporario = null;

        try
        {
            OpenConnection();

            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;
            // The reader stays bound to the open connection, so it must be read and closed before
            // this instance runs another command.
            dtrTemporario = cmd.ExecuteReader();

            cmd.Dispose();

            return dtrTemporario;
        }
        catch (Exception ex)
        {
            // Unlike ExecuteDS, errors are only logged here, and the method returns null; callers
            // must check for null.
            Console.WriteLine(Console.Title + "> ExecuteDR> ERRO> " + ex.Message);
        }

        return dtrTemporario;
    }

    /// <summary>
    /// Executa Instru¤¤es SQL no Banco de Dados.
    /// </summary>
    /// <param name="sql">Sintaxe SQL</param>
    /// <returns>Retorna Valor que indica quantidade de registros alterados.</returns>
    public int ExecuteSQL(String sql)
    {
        int resultado = 0;

        OpenConnection();
        cmd.Connection = mSqlConexao;
        cmd.CommandText = sql;
        // ExecuteNonQuery returns the number of rows affected. Exceptions from opening or
        // executing are not caught here and reach the caller.
        resultado = cmd.ExecuteNonQuery();

        return resultado;
    }

    /// <summary>
    /// Only suppresses finalization; it does not close the connection, which must still be done
    /// with CloseConnection.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
