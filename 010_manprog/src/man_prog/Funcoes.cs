/*
 * Wraps the SQL statements the maintenance module needs: reading the configuration row, looking up
 * open service orders and client data, creating or appending to service orders, and writing logs.
 * Every method builds its own Conecta_dados and runs one statement through ExecuteDR. It closes
 * the reader inside a try that prints errors to the console with a method-specific prefix, and
 * closes the connection in finally. Errors therefore never reach the caller, and lookups fall back
 * to 0 or to fields left unset. add_os runs dados_cliente before its insert and
 * marca_cliente_manutencao after it.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MySql.Data.MySqlClient;

namespace man_prog
{
	class Funcoes
	{
		public struct detalhes_feriado
		{
			public bool feriado;
			public bool municipal;
		}

		/// <summary>
		/// Filled by configuracoes from one row of the configuracoes table. Fields keep their
		/// defaults (false, 0, null) when the table is empty or a read fails partway.
		/// </summary>
		public struct parametros_
		{
			public bool backup;
			public bool backup_completo;
			public string backup_hora;
			public bool supervisao_automatica;
			public string falha_0;
			public string falha_1;
			public string falha_2;
			public string falha_3;
			public string falha_4;
			public string falha_5;
			public string falha_6;
			public string falha_7;
			public string falha_8;
			public string falha_9;
			public string falha_10;
			public string falha_11;
			public bool controla_atrasos;
			public int tempo_supervisao;
			public bool analise_ocorrencias;
			public bool analise_disparos;
			public bool analise_acessos;
			public int periodo_horas_disparos;
			public int numero_disparos;
			public string hora_processamento;
			public string ordem_servico_disparo_falso;
			public string ordem_servico_disparo_cliente;
		}

		public struct Detalhes
		{
			public int tipo;
			public int som;
			public bool ocorrencia;
			public bool ordem_servico;
			public int sub_grupo;
		}

		/// <summary>
		/// Reads at most one row because of limit 1, so the loop body runs once or not at all. Each
		/// cast needs the column to arrive in exactly that CLR type. The first mismatch or DBNull
		/// stops the filling and the catch prints it, leaving the later fields at their defaults.
		/// </summary>
		public parametros_ configuracoes()
		{
			parametros_ par;
			par = new parametros_();
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;

			string cmd = ""
				+ "SELECT * "
				+ "from configuracoes "
				+ "limit 1";
			tabela = conecta.ExecuteDR(cmd);
			try
			{
				if (tabela.HasRows)
				{
					while (tabela.Read())
					{
						par.backup = (bool)tabela["backup"];
						par.backup_completo = (bool)tabela["backup_completo"];
						par.backup_hora = (string)tabela["backup_hora"];
						par.supervisao_automatica = (bool)tabela["supervisao_automatica"];
						par.falha_0 = (string)tabela["falha_0"];
						par.falha_1 = (string)tabela["falha_1"];
						par.falha_2 = (string)tabela["falha_2"];
						par.falha_3 = (string)tabela["falha_3"];
						par.falha_4 = (string)tabela["falha_4"];
						par.falha_5 = (string)tabela["falha_5"];
						par.falha_6 = (string)tabela["falha_6"];
						par.falha_7 = (string)tabela["falha_7"];
						par.falha_8 = (string)tabela["falha_8"];
						par.falha_9 = (string)tabela["falha_9"];
						par.falha_10 = (string)tabela["falha_10"];
						par.falha_11 = (string)tabela["falha_11"];
						// The column is controlar_atrasos while the field is controla_atrasos.
						par.controla_atrasos = (bool)tabela["controlar_atrasos"];
						par.tempo_supervisao = (int)tabela["tempo_supervisao"];
						par.analise_ocorrencias = (bool)tabela["analise_ocorrencias"];
						par.analise_disparos = (bool)tabela["analise_disparos"];
						par.analise_acessos = (bool)tabela["analise_acessos"];
						par.periodo_horas_disparos = (int)tabela["periodo_horas_disparos"];
						par.numero_disparos = (int)tabela["numero_disparos"];
						// Keeps the first five characters of the value's text, so "08:30:00"
						// becomes "08:30". Text shorter than five characters throws here.
						par.hora_processamento = tabela["hora_processamento"].ToString().Substring(0, 5);
						par.ordem_servico_disparo_falso = (string)tabela["ordem_servico_disparo_falso"];
						par.ordem_servico_disparo_cliente = (string)tabela["ordem_servico_disparo_cliente"];
					}
				}
				tabela.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - Configurações " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
			return par;
		}

		public void log_sistema(string host, int tipo, string app, string log_s)
		{
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;
			// Both INSERTs run as one batch and share the same four parameters, so each entry
			// lands in log_sistema and log_sistema_morto with identical values.
			tabela = conecta.ExecuteDR("INSERT INTO log_sistema(data, host,tipo, app, log) VALUE (now(),@host,@tipo,@app,@log);INSERT INTO log_sistema_morto(data, host,tipo, app, log) VALUE (now(),@host,@tipo,@app,@log);",
				new MySqlParameter("@host", host),
				new MySqlParameter("@tipo", tipo),
				new MySqlParameter("@app", app),
				new MySqlParameter("@log", log_s));
			try
			{
				tabela.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - log sistema " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
		}

		public void status_servico(int id, int status)
		{
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;

			// status and id are ints, so the quoted values are plain digits; for example, status 2
			// and id 7 give status='2' where id='7'.
			string cmd = ""
				+ "update servicos set status='" + status + "' where id='" + id + "'";

			tabela = conecta.ExecuteDR(cmd);

			try
			{
				tabela.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - Status Servico " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
		}

		/// <summary>
		/// Returns the id of one unfinished (finalizada=0) order for the client, or 0 when none
		/// exists or the query fails. When there are several open orders, the database decides
		/// which one comes back.
		/// </summary>
		public int tem_os(int id_cliente)
		{
			int id_os = 0;
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;
			string cmd = "Select id " +
					"from ordens_servico " +
					"where (id_cliente=" + id_cliente + ") and (finalizada=0) " +
					"limit 1";

			tabela = conecta.ExecuteDR(cmd);
			try
			{
				if (tabela.HasRows)
				{
					while (tabela.Read())
					{
						id_os = (int)tabela["id"];
					}
				}
				else
				{
					id_os = 0;
				}
				tabela.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - tem os " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
			return id_os;
		}

		/// <summary>
		/// Same lookup as tem_os, but it also requires acompanhar=0, the flag that altera_os and
		/// bloqueia_os check before changing an order.
		/// </summary>
		public int tem_os_liberada(int id_cliente)
		{
			int id_os = 0;
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;
			string cmd = "Select id " +
					"from ordens_servico " +
					"where (id_cliente=" + id_cliente + ") and (finalizada=0) and (acompanhar=0) " +
					"limit 1";

			tabela = conecta.ExecuteDR(cmd);
			try
			{
				if (tabela.HasRows)
				{
					while (tabela.Read())
					{
						id_os = (int)tabela["id"];
					}
				}
				else
				{
					id_os = 0;
				}
				tabela.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - tem os liberada " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
			return id_os;
		}

		/// <summary>
		/// Filled by dados_cliente. nome_cliente comes from the nome_fantazia column.
		/// </summary>
		public struct dados_cliente_
		{
			public string conta;
			public string nome_cliente;
			public string endereco;
			public string numero;
			public string bairro;
			public string cep;
			public string cidade;
			public string uf;
			public string complemento;
			public string ponto_referencia;
		}

		/// <summary>
		/// A DBNull in any column makes its cast throw, so the fields after it stay null. add_os
		/// then stores them as empty text.
		/// </summary>
		public dados_cliente_ dados_cliente(int id_cliente)
		{
			dados_cliente_ par;
			par = new dados_cliente_();
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;
			string cmd = "Select conta, nome_fantazia, endereco, numero, bairro, cidade, uf, cep, complemento, ponto_referencia " +
					"from clientes " +
					"where id=" + id_cliente;
			tabela = conecta.ExecuteDR(cmd);
			try
			{
				if (tabela.HasRows)
				{
					while (tabela.Read())
					{
						par.conta = (string)tabela["conta"];
						par.nome_cliente = (string)tabela["nome_fantazia"];
						par.endereco = (string)tabela["endereco"];
						par.numero = (string)tabela["numero"];
						par.bairro = (string)tabela["bairro"];
						par.cidade = (string)tabela["cidade"];
						par.uf = (string)tabela["uf"];
						par.cep = (string)tabela["cep"];
						par.complemento = (string)tabela["complemento"];
						par.ponto_referencia = (string)tabela["ponto_referencia"];
					}
				}
				tabela.Close();
			}
			catch (MySqlException ex)
			{
				Console.WriteLine("Erro - dados cliente " + ex.Message);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - dados cliente " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
			return par;
		}

		/// <summary>
		/// The client lookup uses its own connection and finishes before the insert starts.
		/// id_cliente is written into the SQL text, and the client fields go in as parameters.
		/// Fields passed with ?? become empty text when null. Fields built as " " + value always
		/// get a leading space: bairro "Centro" is stored as " Centro" and a null bairro as " ".
		/// </summary>
		public void add_os(int id_cliente, int tipo, string descricao)
		{
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;
			dados_cliente_ dados = dados_cliente(id_cliente);
			tabela = conecta.ExecuteDR("INSERT INTO ordens_servico(id_cliente, data_entrada, agenda, data_agenda, id_usuario, descricao_chamado, nome_cliente, endereco, bairro, cep, cidade, uf, numero, complemento, ponto_referencia, telefone_local, mostrar_usuarios, mostrar_zonas, classe, urgencia, cliente_monitorado, nome_solicitante, telefone_soicitante, conta,cliente_comum) VALUE(" + id_cliente + ", now(), 0, now(), 1, @descricao, @nome_cliente,@endereco,@bairro,@cep,@cidade,@uf,@numero,@complemento,@ponto_referencia,'--',1,1,1,1,1,'Assistente do Sistema','----',@conta,0)",
				new MySqlParameter("@descricao", descricao.ToString()),
				new MySqlParameter("@nome_cliente", dados.nome_cliente ?? ""),
				new MySqlParameter("@endereco", dados.endereco ?? ""),
				new MySqlParameter("@bairro", " " + dados.bairro),
				new MySqlParameter("@cep", dados.cep ?? ""),
				new MySqlParameter("@cidade", " " + dados.cidade),
				new MySqlParameter("@uf", " " + dados.uf),
				new MySqlParameter("@numero", " " + dados.numero),
				new MySqlParameter("@complemento", " " + dados.complemento),
				new MySqlParameter("@ponto_referencia", " " + dados.ponto_referencia),
				new MySqlParameter("@conta", dados.conta ?? ""));
			try
			{
				tabela.Close();
			}
			catch (MySqlException ex)
			{
				Console.WriteLine("Erro - add os " + ex.Message);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - add os " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
				// Sits in finally, so the client is flagged even when closing the insert's reader
				// threw, including when ExecuteDR returned null.
				marca_cliente_manutencao(id_cliente);
			}
		}

		public void marca_cliente_manutencao(int id_cliente)
		{
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;
			// Conversion.Val turns the int into a double whose text has the same digits, so 42
			// gives "WHERE id = 42".
			tabela = conecta.ExecuteDR("UPDATE clientes SET  manutencao = 1 WHERE id = " + Conversion.Val(id_cliente));
			try
			{
				tabela.Close();
			}
			catch (MySqlException ex)
			{
				Console.WriteLine("Erro - marca cliente manutencao " + ex.Message);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - marca cliente manutencao " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
		}

		public void altera_os(int id_os, string descricao, bool acompanha)
		{
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;
			// The bool is concatenated into the SQL as True or False, which MySQL reads as 1 or 0.
			// The acompanhar=0 condition leaves orders already marked for follow-up unchanged, so
			// passing true appends this text once and then stops any later appends.
			tabela = conecta.ExecuteDR("update ordens_servico set descricao_chamado= CONCAT(descricao_chamado, @descricao), acompanhar=" + acompanha + " where (id= " + id_os + " ) and (acompanhar=0)",
				new MySqlParameter("@descricao", " " + Environment.NewLine + "***" + Conversions.ToString(DateAndTime.Now) + " - Atualização*** " + descricao));
			try
			{
				tabela.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - altera os " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
		}

		public void bloqueia_os(int id_os)
		{
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;
			// Only changes acompanhar from 0 to 1, after which altera_os no longer touches this
			// order.
			tabela = conecta.ExecuteDR("update ordens_servico set acompanhar=1 where (id= " + id_os + " ) and (acompanhar=0)");
			try
			{
				tabela.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - bloqueia os " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
		}

		public void log_os_(int id_os, string log_)
		{
			Conecta_dados conecta = new Conecta_dados();
			MySqlDataReader tabela = null;
			// Writes a fixed tipo of 5, host 'Servidor', app 'Supervisão' and an empty usuario.
			// Only id_os and the log text vary from call to call.
			tabela = conecta.ExecuteDR("INSERT INTO log_sistema (data, tipo, host, usuario,app,id_os,log) VALUE (now(), 5, 'Servidor', '', 'Supervisão' ," + id_os + ", @log)",
				new MySqlParameter("@log", log_));
			try
			{
				tabela.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Erro - log os " + ex.Message);
			}
			finally
			{
				conecta.CloseConnection();
			}
		}
	}
}
