/*
 * Reads MySQL connection settings from sysmon.ini and runs SQL text against that database, for a
 * set of monitoring helpers that read configuration, zones, users and clients and write service
 * orders and logs. Each funcoes_old method creates its own Conecta_dados, builds SQL by
 * concatenation and runs it through ExecuteDR. It then reads the reader into a value or struct,
 * closes the reader, and finally calls CloseConnection. Inserts and updates also go through
 * ExecuteDR, and their reader is closed at once. Errors are printed to the console, and the method
 * returns whatever default or partly filled result it holds.
 */
using System;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Data;
using MySql.Data.MySqlClient;
using Funcoes;
using Microsoft.VisualBasic;

/// <summary>
/// Holds one connection and one command object, and both are reused by every query on the instance;
/// the connection is opened on demand by OpenConnection and released only by CloseConnection.
/// </summary>
public class Conecta_dados : IDisposable
{
    #region "Variaveis"

    #endregion
    #region "declaração das variáveis"
    private MySqlTransaction mSqlTransacao;

    /// <summary>
    /// Starts as an empty, unopened object; OpenConnection replaces it whenever it is null, Closed
    /// or Broken, and CloseConnection disposes it and sets it to null.
    /// </summary>
    private MySqlConnection mSqlConexao;

    /// <summary>
    /// Read by OpenConnection each time it builds a new connection, so a value set after
    /// construction takes effect only at the next reopen.
    /// </summary>
    public string Conection_string
    {
        get { return msqlConection_string;}
        set {msqlConection_string =  value;}
    }

    private string mSqlServerHost = string.Empty;
    private string msqlConection_string = string.Empty;

    /// <summary>
    /// Shared by ExecuteDS and ExecuteDR, and each call overwrites its text and connection, so
    /// calls on one instance must not overlap.
    /// </summary>
    private MySqlCommand cmd = new MySqlCommand();

    #endregion

    #region "construtores"
    /// <summary>
    /// cria um instância  da classe e intancia com o SERVIDOR
    /// </summary>
    public Conecta_dados()
    {
        // These start empty so a section missing from the ini leaves its part of the connection
        // string blank, e.g. "user id=;".
        string server = string.Empty;
        string user_id = string.Empty;
        string pass = string.Empty;
        string database = string.Empty;
       

        mSqlConexao = new MySqlConnection();


        try
        {
            // The relative path is resolved against the process working directory; if the file
            // cannot be opened the catch below prints the error and the finally still builds a
            // string from the empty values.
            FileStream fs = new FileStream(@"sysmon.ini", FileMode.Open, FileAccess.Read);
            StreamReader sm = new StreamReader(fs);

            // Peek returns -1 at end of stream. A header must match exactly, case and spaces
            // included, and the line right after it is taken as the value. Other lines are
            // skipped, and a repeated header keeps its last value. A header on the final line
            // reads null, which concatenates as empty text.
            while (sm.Peek() != -1)
            {
                string line = sm.ReadLine();
                switch (line)
                {
                    case "[SERVER]":
                        {
                            server = sm.ReadLine();
                            break;
                        }

                    case "[USERNAME]":
                        {
                            user_id = sm.ReadLine();
                            break;
                        }
                    case "[PASSWORD]":
                        {
                            pass = sm.ReadLine();
                            break;
                        }
                    case "[DATABASE]":
                        {
                            database = sm.ReadLine();
                            break;
                        }
                }
            }
            sm.Close();
            fs.Close();
        }///fim do try ///
        catch (Exception ex)
        {
            // Console.ReadKey pauses until a key is pressed, so the constructor blocks whenever
            // the ini cannot be read.
            Console.WriteLine(ex.Message);
            Console.WriteLine("Press any key to continue...");
            Console.ReadKey(true);
        }
        finally

        {
            // Runs in finally so the string is built on both the success and the failure path;
            // with only [SERVER] present as db1 it becomes "server=db1;user id=;Password=;persist
            // security info=True;database=".
            Conection_string = "server=" + server + ";" +
             "user id=" + user_id + ";" +
             "Password=" + pass + ";" +
             "persist security info=True" + ";" +
             "database=" + database ?? "";
        }
    }//fim do método contrutor//

    #endregion
    #region "métodos"
    //Abre uma conexão com o banco de dados
    public void OpenConnection()
    {
        //Cria objeto de conexão com o stinrg de configurações de conexão
        string switch_on = Conection_string;


        // A connection in any other state, Open included, is reused as it is; Open throws on bad
        // settings or an unreachable server, and ExecuteDS and ExecuteDR catch that inside their
        // own try.
        if (mSqlConexao == null || mSqlConexao.State == System.Data.ConnectionState.Broken || mSqlConexao.State == System.Data.ConnectionState.Closed)
        {
            this.mSqlConexao = new MySqlConnection();         
            this.mSqlConexao.ConnectionString = switch_on;
            this.mSqlConexao.Open();
            
        }

    }
    //fecha a conexão com o banco de dados
    public void CloseConnection()
    {
        //Verifica se a conexão não é nula e seu status
        if(mSqlConexao != null && mSqlConexao.State == System.Data.ConnectionState.Open)
        {
            //Fecha a conexão
            this.mSqlConexao.Close();
            // Nulling the field makes the next OpenConnection create a fresh connection; a
            // connection that is not Open is left untouched here.
            mSqlConexao.Dispose();
            mSqlConexao = null;

        }
        
    }
    //Executa select, insert, updata para DataSet
    public DataSet ExecuteDS(string sql)
    {
        // The DataSet is created before the try so the catch can return it; on failure it holds
        // whatever Fill added before the error, often no tables at all. The connection stays open
        // for the caller to close.
        DataSet ds = new DataSet();
        MySqlDataAdapter da = new MySqlDataAdapter();
        try
        {
            OpenConnection(); //Chama a função que abre uma conexão
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;
            da.SelectCommand = cmd; // we’re linking a command to the SelectCommand property of our DataAdapter so that it has something to deliver to the DataSet when asked

            // We're using the Fill method of our DataAdapter to supply our DataSet
            // with the CommandText that we stored in our SelectCommand property.
            // At this point, our connection to the database is OPEN!!
            da.Fill(ds);
            da.Dispose();

            return ds;
        }
        catch (Exception)
        {
            return ds;
        }

    }


    //Executa selects e retorna um DataReader
    public MySqlDataReader ExecuteDR(string sql)
    {
        // Returns a reader still bound to the instance connection, so the caller must close it
        // before running another command on the same instance and then call CloseConnection. On
        // any exception it returns null, and the callers' dr.Close or dr.HasRows then throws
        // NullReferenceException, which their own catch blocks print.
        MySqlDataReader dr = null;
        try
        {
            OpenConnection(); //Chama a função que abre uma conexão
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sql;
            cmd.Connection = mSqlConexao;
            // We're using the ExecuteReader method of our Command to supply our "Connected"
            // DataReader with the CommandText that we stored in the CommandText property.
            // At this point, our connection to the database is OPEN!!
            dr = cmd.ExecuteReader();

            // notice that we DID NOT issue a myDataReader's .Close method yet --> our
            // Helper class will issue it when it is ready to
            cmd.Dispose();

            return dr;

            //NOTE:
            //WE ARE RETURNING AN OPEN CONNECTION HERE!!
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - ExecuteDR " + ex.Message);
            return dr;
        }
    }   
    #endregion
    /// <summary>
    /// Only suppresses finalization; it neither closes nor disposes the connection, so
    /// CloseConnection is still needed.
    /// </summary>
    public void Dispose()
    {
        System.GC.SuppressFinalize(this);
    }

}//fim da classe PUBLIC

/// <summary>
/// Every public method opens and closes its own Conecta_dados, so no connection or transaction
/// spans two calls.
/// </summary>
public class funcoes_old
{
    // classe onde irá funcionar  a monitoria

    public struct Detalhes
    {
        public int tipo;
        public int som;
        public bool ocorrencia;
        public bool ordem_servico;
        public int sub_grupo;
    }

    /// <summary>
    /// Filled by dados_cliente and read by add_os; fields stay null when no client row is found or
    /// a cast fails.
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

    public struct detalhes_feriado
    {
        public bool feriado;
        public bool municipal;
    }

    /// <summary>
    /// One field per column of the configuracoes row; when there is no row or a read fails, the
    /// remaining fields keep their defaults of false, 0 or null.
    /// </summary>
    public struct parametros_
    {
        public Boolean backup ; 
        public bool  backup_completo; 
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
        public Boolean  controla_atrasos ;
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

    /// <summary>
    /// Reads the first configuracoes row through direct casts, so each column must arrive as bool,
    /// string or short. A NULL column or another type throws InvalidCastException, which is caught.
    /// The struct is then returned with only the fields set before the failing one.
    /// </summary>
    public  parametros_ configuracoes()
    {
        parametros_ param = new parametros_();

        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        string sql = "SELECT * from configuracoes limit 1";


        dr = cd.ExecuteDR(sql);

        try
        {
            if (dr.HasRows)
            {
                // o while verifica se a consulta retornou alguma coisa //
                // retorna somente uma linha //
                while (dr.Read())
                {
                    param.backup = (bool )dr["backup"];
                    param.backup_completo = (bool)dr["backup_completo"];
                    param.backup_hora = (string)dr["backup_hora"];
                    param.supervisao_automatica = (bool)dr["supervisao_automatica"];
                    param.falha_0 = (string)dr["falha_0"];
                    param.falha_1 = (string)dr["falha_1"];
                    param.falha_2 = (string)dr["falha_2"];
                    param.falha_3 = (string)dr["falha_3"];
                    param.falha_4 = (string)dr["falha_4"];
                    param.falha_5 = (string)dr["falha_5"];
                    param.falha_6 = (string)dr["falha_6"];
                    param.falha_7 = (string)dr["falha_7"];
                    param.falha_8 = (string)dr["falha_8"];
                    param.falha_9 = (string)dr["falha_9"];
                    param.falha_10 = (string)dr["falha_10"];
                    param.falha_11 = (string)dr["falha_11"];
                    param.controla_atrasos = (bool)dr["controlar_atrasos"];
                    // The column is read as short and widened to int; the same holds for
                    // periodo_horas_disparos and numero_disparos below.
                    param.tempo_supervisao = (short)dr["tempo_supervisao"];
                    param.analise_ocorrencias = (bool)dr["analise_ocorrencias"];
                    param.analise_disparos = (bool)dr["analise_disparos"];
                    param.analise_acessos = (bool)dr["analise_acessos"];
                    param.periodo_horas_disparos = (short)dr["periodo_horas_disparos"];
                    param.numero_disparos = (short)dr["numero_disparos"];
                    // Keeps the first five characters of the value's text, so 08:30:00 becomes
                    // "08:30"; text shorter than five characters throws
                    // ArgumentOutOfRangeException, caught below.
                    param.hora_processamento = dr["hora_processamento"].ToString().Substring(0, 5);
                    param.ordem_servico_disparo_falso = (string)dr["ordem_servico_disparo_falso"];
                    param.ordem_servico_disparo_cliente = (string)dr["ordem_servico_disparo_cliente"];
                    

                }
            }

            // Reached only when every read succeeds; on an exception the reader is left to end
            // when CloseConnection closes the connection.
            dr.Close();

            
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - Configurações " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }

       return param;
    }

    /// <summary>
    /// Writes the same row to log_sistema and log_sistema_morto in one command text; the three
    /// texts go through texto_sql, while tipo is written as a quoted number.
    /// </summary>
    public void log_sistema(string host, int tipo, string app, string log_s)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        dr = cd.ExecuteDR("INSERT INTO log_sistema(data, host,tipo, app, log) VALUE (now(),'" + texto_sql(host) + "','" + tipo + "','" + texto_sql(app) + "','" + texto_sql(log_s) + "');" +
                            "INSERT INTO log_sistema_morto(data, host,tipo, app, log) VALUE (now(),'" + texto_sql(host) + "','" + tipo + "','" + texto_sql(app) + "','" + texto_sql(log_s) + "');");
        try
        {
            dr.Close();
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - log sistema " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
    
        }
    }
    
    /// <summary>
    /// Both values are quoted numbers; an id with no matching row changes nothing and raises no
    /// error.
    /// </summary>
    public void status_servico(int id , int status)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        
        dr = cd.ExecuteDR("update servicos set status='" + status + "' where id='" + id + "'");
        
        try
        {
            dr.Close();
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - Status Servico " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }

    }

    /// <summary>
    /// Builds "zona - Tipo_sensor - descricao", e.g. "03 - Porta - Entrada". With no matching row
    /// it returns e.g. "7 - Zona não cadastrada!". A NULL Tipo_sensor from the LEFT JOIN or a null
    /// reader makes a cast or call throw, and the catch returns "".
    /// </summary>
    public string descricao_zona(int id_cliente, int zona)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        string sql = "SELECT  zonas.zona, tipo_zona.Tipo_sensor, zonas.descricao from zonas " +
                 "LEFT JOIN tipo_zona on zonas.tipo = tipo_zona.id " +
                 "where (id_cliente=" + id_cliente + ") and (zona=" + zona + ")";

        dr = cd.ExecuteDR(sql);
        String retorno = "";
        try
        {
            if (dr.HasRows)
            {
                // o while verifica se a consulta retornou alguma coisa //
                // retorna somente uma linha //
                while (dr.Read())
                {
                     retorno =  (string)dr["zona"] + " - " + (string)dr["Tipo_sensor"] + " - " + (string)dr["descricao"];
                }
            }
            else
            {
                retorno = zona + " - Zona não cadastrada!";

            }
            dr.Close();

            
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - Descricao Zona " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }

       return retorno;
    }
    
    
    /// <summary>
    /// Filled by descricao_usuario; when the user is not found only argumento is set and the flags
    /// stay false.
    /// </summary>
    public struct parametros_usuario_
    {
        public int numero;
        public string argumento;
        public bool sem_agenda;
        public bool coacao;
        public bool alerta;
        public bool notifica;
    }

    /// <summary>
    /// Only rows with usuario=1 count. A match gives e.g. numero 12 and argumento "12 - Nome
    /// [Função]". No match gives "12 - Usuário não cadastrado". The return inside the try skips
    /// dr.Close, and the finally closes the connection, which also ends the reader.
    /// </summary>
    public parametros_usuario_ descricao_usuario(int id_cliente, int id_usuario)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        string sql = "Select * from usuarios where (id_cliente=" + id_cliente + ") and (id_usuario=" + id_usuario + ") and (usuario=1)"; 
                    
        parametros_usuario_ retorno = new parametros_usuario_();

        dr = cd.ExecuteDR(sql);

        try
        {
            if (dr.HasRows)
            {
                // o while verifica se a consulta retornou alguma coisa //
                // retorna somente uma linha //
                while (dr.Read())
                {
                    retorno.numero = (int)dr["id_usuario"];
                    retorno.argumento = (int)dr["id_usuario"] + " - " + (string)dr["nome"]+" [" + (string)dr["funcao"] + "]";
                    retorno.alerta =(bool )  dr["alertar_acesso"];
                    retorno.coacao = (bool) dr["coacao"];
                    retorno.notifica = (bool)dr["enviar_alerta_acesso_app"];
                    retorno.sem_agenda = (bool)dr["permitir_acesso_fora_agenda"];
                }


            }
            else
            {
                retorno.argumento = id_usuario + " - Usuário não cadastrado";

            }
            return retorno;


        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - Descricao Usuario " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }

        return retorno;
    }

    /// <summary>
    /// Returns the id of one unfinished service order of the client, or 0 when there is none or the
    /// query fails; limit 1 makes the loop run at most once.
    /// </summary>
    public int tem_os(int id_cliente)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        string sql = "Select id from ordens_servico where (id_cliente=" + id_cliente + ") and (finalizada=0) limit 1";

        dr = cd.ExecuteDR(sql);

        int retorno = 0;

        try
        {
            if (dr.HasRows)
            {
                // o while verifica se a consulta retornou alguma coisa //
                // retorna somente uma linha //
                while (dr.Read())
                {
                    retorno = (int)dr["id"];
                }


            }
            else
            {
                retorno = 0;

            }
            dr.Close();
            return retorno;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - tem os " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }

        return retorno;
    }

    /// <summary>
    /// Same as tem_os but also requires acompanhar=0, so orders already marked by bloqueia_os, or
    /// by altera_os with true, are not returned.
    /// </summary>
    public int tem_os_liberada(int id_cliente)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        string sql = "Select id from ordens_servico where (id_cliente=" + id_cliente + ") and (finalizada=0) and (acompanhar=0) limit 1";

        dr = cd.ExecuteDR(sql);

        int retorno = 0;

        try
        {
            if (dr.HasRows)
            {
                // o while verifica se a consulta retornou alguma coisa //
                // retorna somente uma linha //
                while (dr.Read())
                {
                    retorno = (int)dr["id"];
                }


            }
            else
            {
                retorno = 0;

            }
            dr.Close();
            return retorno;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - tem os liberada " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }

        return retorno;
    }

    /// <summary>
    /// Fields are cast to string in order, so a NULL column throws at that field and every later
    /// field stays null. nome_cliente is read from the nome_fantazia column. Both catch blocks
    /// print the same message.
    /// </summary>
    public dados_cliente_ dados_cliente(int id_cliente)
    {
        dados_cliente_ dados =new dados_cliente_();

        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        string sql = "Select conta, nome_fantazia, endereco, numero, bairro, cidade, uf, cep, complemento, ponto_referencia from clientes where id="+ id_cliente;

        dr = cd.ExecuteDR(sql);

        try
        {
            if (dr.HasRows)
            {
                // o while verifica se a consulta retornou alguma coisa //
                // retorna somente uma linha //
                while (dr.Read())
                {
                    dados.conta = (string)dr["conta"];
                    dados.nome_cliente = (string)dr["nome_fantazia"];
                    dados.endereco = (string)dr["endereco"];
                    dados.numero = (string)dr["numero"];
                    dados.bairro = (string)dr["bairro"];
                    dados.cidade = (string)dr["cidade"];
                    dados.uf = (string)dr["uf"];
                    dados.cep = (string)dr["cep"];
                    dados.complemento = (string)dr["complemento"];
                    dados.ponto_referencia = (string)dr["ponto_referencia"];
                    
                }
            }
            dr.Close();
            
        }
        catch(MySqlException ex)
        {
            Console.WriteLine("Erro - dados cliente " + ex.Message);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - dados cliente " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }

        return dados;
    }

    /// <summary>
    /// The client data is read through a separate Conecta_dados before this one runs its insert.
    /// The order is stored with fixed values: agenda 0, data_agenda now, id_usuario 1, the five
    /// flags 1, requester 'Assistente do Sistema' and cliente_comum 0.
    /// </summary>
    public void add_os(int id_cliente, int tipo, string descricao)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;


        dados_cliente_ dados = new dados_cliente_();

        // If the client lookup fails its fields are null, and texto_sql writes them as empty
        // text.
        dados = dados_cliente(id_cliente);

        dr = cd.ExecuteDR("INSERT INTO ordens_servico" + 
            "(id_cliente, data_entrada, agenda, data_agenda, id_usuario, descricao_chamado, nome_cliente, endereco, bairro, cep, cidade, uf, numero, complemento, ponto_referencia, telefone_local, mostrar_usuarios, mostrar_zonas, classe, urgencia, cliente_monitorado, nome_solicitante, telefone_soicitante, conta,cliente_comum) " +
           "VALUE" +
           "(" + id_cliente + ", now(), 0, now(), 1, '" + texto_sql(descricao) + "', '" + texto_sql(dados.nome_cliente) + "','" + texto_sql(dados.endereco) +
           "',' " + texto_sql(dados.bairro) + "','" + texto_sql(dados.cep) + "',' " + texto_sql(dados.cidade) + "',' " + texto_sql(dados.uf) + "',' " + texto_sql(dados.numero) +
           "',' " + texto_sql(dados.complemento) +"',' "+texto_sql(dados.ponto_referencia)+ "','--',1,1,1,1,1,'Assistente do Sistema','----','"+ texto_sql(dados.conta)+"',0)");

        try
        {
            dr.Close();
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
            cd.CloseConnection();
            // Runs in finally, so the client is marked for maintenance whether or not the insert
            // succeeded.
            marca_cliente_manutencao(id_cliente);
        }
    }

    public void marca_cliente_manutencao(int id_cliente)
    {

        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        // Conversion.Val turns the int into a double, which prints with the same digits for whole
        // ids, e.g. 42 stays 42.
        dr = cd.ExecuteDR("UPDATE clientes SET  manutencao = 1 WHERE id = " + Conversion.Val(id_cliente) + "");

        try
        {
            dr.Close();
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
            cd.CloseConnection();
        }
    }

    /// <summary>
    /// Appends a newline, a "***date time - Atualização***" header in the current culture's format,
    /// and the escaped text to descricao_chamado. It also sets acompanhar from the bool. The
    /// (acompanhar=0) filter means an order already marked is left unchanged without any error.
    /// </summary>
    public void altera_os(int id_os, string descricao , bool acompanha)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;

        // bool.ToString writes True or False into the SQL, which MySQL reads as the keywords TRUE
        // and FALSE, storing 1 or 0.
        dr = cd.ExecuteDR("update ordens_servico set descricao_chamado= CONCAT(descricao_chamado, ' " + Environment.NewLine + "***" + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(System.DateTime.Now) + " - Atualização*** " + texto_sql(descricao) + 
            "'), acompanhar=" + acompanha.ToString() + " where (id= "+id_os + " ) and (acompanhar=0)");

        try
        {
            dr.Close();
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - altera os " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }

    }

    /// <summary>
    /// Sets acompanhar to 1 only while it is 0; after that tem_os_liberada no longer returns the
    /// order and altera_os no longer changes it.
    /// </summary>
    public void bloqueia_os(int id_os)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;

        dr = cd.ExecuteDR("update ordens_servico set acompanhar=1 where (id= " + id_os + " ) and (acompanhar=0)");

        try
        {
            dr.Close();
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - bloqueia os " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }

    }

    /// <summary>
    /// Writes a log_sistema row with tipo 5, host 'Servidor', an empty usuario and app
    /// 'Supervisão', tied to the order by the unquoted id_os.
    /// </summary>
    public void log_os_(int id_os, string log_)
    {
        Conecta_dados cd = new Conecta_dados();
        MySqlDataReader dr = null;
        dr = cd.ExecuteDR("INSERT INTO log_sistema (data, tipo, host, usuario,app,id_os,log) VALUE (now(), 5, 'Servidor', '', 'Supervisão' ," + id_os + ", '" + texto_sql(log_) + "')");
        try
        {
            dr.Close();
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erro - log os " + ex.Message);
        }
        finally
        {
            cd.CloseConnection();
        }
    }

    // escapa o texto para uso entre aspas no SQL
    private static string texto_sql(string valor)
    {
        // Turns null into an empty string so the quotes around it give ''; other text is passed to
        // MySqlHelper.EscapeString so that quote characters in the value stay inside the
        // surrounding quotes.
        return valor == null ? "" : MySqlHelper.EscapeString(valor);
    }

}
