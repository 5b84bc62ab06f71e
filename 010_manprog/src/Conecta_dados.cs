/*
 * Builds a MySQL connection string from sysmon.ini, then runs SQL text through one reusable
 * connection and one shared MySqlCommand. The constructor only prepares the string. Each Execute
 * method calls OpenConnection itself, so callers just execute and then call CloseConnection. A
 * reader returned by ExecuteDR stays bound to the open connection until it is closed.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;

public class Conecta_dados: IDisposable
{
	private string mSqlServerHost = string.Empty;
	private string msqlConection_string = string.Empty;

	private MySqlTransaction mSqlTransacao;

	private MySqlConnection mSqlConexao;

	public string Conection_string
	{
		get
		{
			return msqlConection_string;
		}
		set
		{
			msqlConection_string = value;
		}
	}

	/// <summary>
	/// Shared by every Execute call on this instance, so each call overwrites its text and
	/// connection, and in the parameter overload its parameter list.
	/// </summary>
	MySqlCommand cmd = new MySqlCommand();

	public Conecta_dados()
	{
		string Server;
		string User_id;
		string Password;
		string Database;
		Server = string.Empty;
		User_id = string.Empty;
		Password = string.Empty;
		Database = string.Empty;
		mSqlConexao = new MySqlConnection();
		try
		{
			// Each recognised header line takes the very next line as its value; for example,
			// "[SERVER]" followed by "localhost" sets Server to "localhost". Other lines are
			// skipped. A missing file ends in the catch, which waits for a key press.
			System.IO.FileStream fs = new System.IO.FileStream("sysmon.ini", System.IO.FileMode.Open, System.IO.FileAccess.Read);
			System.IO.StreamReader sr = new System.IO.StreamReader(fs);

			while (sr.Peek() != -1)
			{
				switch (sr.ReadLine())
				{
					case "[SERVER]":
						Server = sr.ReadLine();
						break;
					case "[USERNAME]":
						User_id = sr.ReadLine();
						break;
					case "[PASSWORD]":
						Password = sr.ReadLine();
						break;
					case "[DATABASE]":
						Database = sr.ReadLine();
						break;
				}
			}
			sr.Close();
			fs.Close();
		}
		catch (Exception ex)
		{
			Console.WriteLine(ex.Message);
			Console.WriteLine("Press any key to continue...");
			Console.ReadKey(true);
		}
		finally
		{
			// Runs even when reading failed, so the string is built from whatever values were
			// read, including empty ones.
			Conection_string = "server=" + Server + ";user id=" + User_id + ";Password=" + Password + ";persist security info=True;database=" + Database;
		}
	}

	public void OpenConnection()
	{
		// The connection made by the constructor has no connection string and is Closed, so the
		// first call always replaces it. An Open connection is reused as it is.
		if (mSqlConexao == null || mSqlConexao.State == System.Data.ConnectionState.Broken || mSqlConexao.State == System.Data.ConnectionState.Closed)
		{
			mSqlConexao = new MySqlConnection();
			mSqlConexao.ConnectionString = Conection_string;
			mSqlConexao.Open();
		}
	}

	public void CloseConnection()
	{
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
		try
		{
			OpenConnection();
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = sql;
			cmd.Connection = mSqlConexao;

			da.SelectCommand = cmd;
			// Any failure reaches the caller as an exception, not as an empty DataSet.
			da.Fill(ds);
			da.Dispose();

			return ds;
		}
		catch (Exception)
		{
			throw;
		}
	}

	/// <summary>
	/// On failure this prints the message and returns null instead of throwing. The callers in
	/// Funcoes and Program call Close on the result inside their own try, which sends that case to
	/// their catch.
	/// </summary>
	public MySqlDataReader ExecuteDR(string sql)
	{
		MySqlDataReader dr = null;
		try
		{
			OpenConnection();
			cmd.CommandType = CommandType.Text;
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

	public MySqlDataReader ExecuteDR(string sql, params MySqlParameter[] parametros)
	{
		MySqlDataReader dr = null;
		try
		{
			OpenConnection();
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = sql;
			cmd.Connection = mSqlConexao;
			// Clear is needed because cmd is shared; otherwise parameters from an earlier call
			// would stay attached.
			cmd.Parameters.Clear();
			cmd.Parameters.AddRange(parametros);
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
	/// Only suppresses finalization; the connection is closed through CloseConnection, not here.
	/// </summary>
	public void Dispose()
	{
		GC.SuppressFinalize(this);
	}
}
