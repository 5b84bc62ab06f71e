/*
 * Builds a MySQL connection string from a sysmon.ini file in the working directory, then runs text
 * SQL over one shared connection and one shared command object. The constructor only prepares the
 * string. ExecuteDS and ExecuteDR open the connection on demand through OpenConnection, and
 * CloseConnection or Dispose release it.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.IO;

public class Conecta_dados : IDisposable
{
	public string Conection_string { get; set; }
	string mSqlServerHost = string.Empty;
	string msqlConection_string = string.Empty;

	MySqlTransaction mSqlTransacao;
	MySqlCommand cmd = new MySqlCommand();
	MySqlConnection mSqlConexao;

	public Conecta_dados()
	{
		var host = string.Empty;
		var user_id = string.Empty;
		var pass = string.Empty;
		var data_base = string.Empty;

		mSqlConexao = new MySqlConnection();
		try
		{
			// A recognised header line, such as [SERVER], makes the following line its value. Any
			// other line is skipped, and a header that appears again overwrites the earlier value.
			FileStream file = new FileStream("sysmon.ini", FileMode.Open, FileAccess.Read);
			StreamReader file2 = new StreamReader(file);
			while (file2.Peek() != -1)
			{
				switch (file2.ReadLine())
				{
					case "[SERVER]":
						host = file2.ReadLine();
						break;
					case "[USERNAME]":
						user_id = file2.ReadLine();
						break;
					case "[PASSWORD]":
						pass = file2.ReadLine();
						break;
					case "[DATABASE]":
						data_base = file2.ReadLine();
						break;
				}
			}

			file2.Close();
			file.Close();
		}
		catch (Exception ex)
		{
			// If the file is missing or unreadable, the error is shown and the program waits for a
			// key. The finally block still builds the string, with empty parts for any value never
			// read.
			Console.WriteLine(ex.Message);
			Console.WriteLine("Press any key to continue...");
			Console.ReadKey(intercept: true);
		}
		finally
		{
			Conection_string = "server=" + host + ";user id=" + user_id + ";Password=" + pass + ";persist security info=True;database=" + data_base ?? "";
		}
	}

	public void OpenConnection()
	{
		string connectionString = Conection_string;
		// An open connection is reused. A new one is created only when none exists or the old one
		// is closed or broken.
		if (mSqlConexao == null || mSqlConexao.State == ConnectionState.Broken || mSqlConexao.State == ConnectionState.Closed)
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
			// Nulling the field here makes the next OpenConnection build a fresh connection.
			mSqlConexao = null;
		}
	}

	public DataSet ExecuteDS(string sql)
	{
		DataSet resultSetDataSet = new DataSet();
		MySqlDataAdapter da = new MySqlDataAdapter();
		try
		{
			OpenConnection();
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = sql;
			cmd.Connection = mSqlConexao;
			da.SelectCommand = cmd;
			da.Fill(resultSetDataSet);
			da.Dispose();
			return resultSetDataSet;
		}
		catch (Exception)
		{
			throw;
		}

		return resultSetDataSet;
	}

	public MySqlDataReader ExecuteDR(string sql)
	{
		MySqlDataReader dataReader = null;
		try
		{
			OpenConnection();
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = sql;
			cmd.Connection = mSqlConexao;
			// The reader stays bound to the shared connection, so it must be read through before
			// CloseConnection or Dispose is called.
			dataReader = cmd.ExecuteReader();
			cmd.Dispose();
			return dataReader;
		}
		catch (Exception)
		{
			throw;
		}

		return dataReader;
	}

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
