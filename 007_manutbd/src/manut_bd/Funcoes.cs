/*
 * Holds record shapes for clients, settings, holidays and event details, plus two database helpers
 * built on Conecta_dados. configuracoes reads the first row of the configuracoes table into a
 * parametros_ value. log_sistema writes one log entry to both log_sistema and log_sistema_morto in
 * a single command. Each helper creates its own Conecta_dados, so sysmon.ini is read on every
 * call, and closes that connection in a finally block. Errors while reading or closing are
 * printed, while errors from running the query reach the caller.
 */
using System;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;

namespace manut_bd
{
    class Funcoes
    {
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
        /// Holds settings copied from one configuracoes row. Each field takes the column of the
        /// same name, except controla_atrasos, which is read from controlar_atrasos. With no row,
        /// every field keeps its default of false, 0 or null.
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

        public struct detalhes_feriado
        {
            public bool feriado;
            public bool municipal;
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
        /// Returns the settings row, or default values when the table is empty.
        /// </summary>
        public parametros_ configuracoes()
        {
            parametros_ retorno = new parametros_();

            Conecta_dados clsSQL = new Conecta_dados();
            MySqlDataReader dr = null;

            string sql = "SELECT * from configuracoes limit 1";
            // This runs before the try, so a connection or query failure propagates to the caller
            // and the finally block is not reached.
            dr = clsSQL.ExecuteDR(sql);
            try
            {
                if (dr.HasRows == true)
                {
                    // Because of LIMIT 1, this loop runs at most once.
                    while (dr.Read())
                    {
                        // Convert.ToBoolean accepts numeric column values, with 0 as false. A NULL
                        // column arrives as DBNull and throws InvalidCastException, which the
                        // catch below reports; fields assigned before the failure keep their
                        // values.
                        retorno.backup = Convert.ToBoolean(dr["backup"]);
                        retorno.backup_completo = Convert.ToBoolean(dr["backup_completo"]);
                        // Convert.ToString turns a NULL column into an empty string rather than
                        // failing.
                        retorno.backup_hora = Convert.ToString(dr["backup_hora"]);

                        retorno.supervisao_automatica = Convert.ToBoolean(dr["supervisao_automatica"]);
                        retorno.falha_0 = Convert.ToString(dr["falha_0"]);
                        retorno.falha_1 = Convert.ToString(dr["falha_1"]);
                        retorno.falha_2 = Convert.ToString(dr["falha_2"]);
                        retorno.falha_3 = Convert.ToString(dr["falha_3"]);
                        retorno.falha_4 = Convert.ToString(dr["falha_4"]);
                        retorno.falha_5 = Convert.ToString(dr["falha_5"]);
                        retorno.falha_6 = Convert.ToString(dr["falha_6"]);
                        retorno.falha_7 = Convert.ToString(dr["falha_7"]);
                        retorno.falha_8 = Convert.ToString(dr["falha_8"]);
                        retorno.falha_9 = Convert.ToString(dr["falha_9"]);
                        retorno.falha_10 = Convert.ToString(dr["falha_10"]);
                        retorno.falha_11 = Convert.ToString(dr["falha_11"]);

                        retorno.controla_atrasos = Convert.ToBoolean(dr["controlar_atrasos"]);
                        // Convert.ToInt32 throws on NULL and on values outside the int range, for
                        // example a BIGINT above 2147483647.
                        retorno.tempo_supervisao = Convert.ToInt32(dr["tempo_supervisao"]);

                        retorno.analise_ocorrencias = Convert.ToBoolean(dr["analise_ocorrencias"]);
                        retorno.analise_disparos = Convert.ToBoolean(dr["analise_disparos"]);
                        retorno.analise_acessos = Convert.ToBoolean(dr["analise_acessos"]);

                        retorno.periodo_horas_disparos = Convert.ToInt32(dr["periodo_horas_disparos"]);
                        retorno.numero_disparos = Convert.ToInt32(dr["numero_disparos"]);
                        retorno.hora_processamento = Convert.ToString(dr["hora_processamento"]);
                        retorno.ordem_servico_disparo_falso = Convert.ToString(dr["ordem_servico_disparo_falso"]);
                        retorno.ordem_servico_disparo_cliente = Convert.ToString(dr["ordem_servico_disparo_cliente"]);
                    }
                }

                dr.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro - Configurações " + ex.Message);
            }
            finally {
                // The connection is closed even when reading failed, although the reader itself is
                // closed only on the success path.
                clsSQL.CloseConnection();
            }
            return retorno;
        }

        /// <summary>
        /// Writes the same entry, timestamped by the server's now(), to both log tables.
        /// </summary>
        public void log_sistema(string host, int tipo, string app, string log_s)
        {
            Conecta_dados clsSQL = new Conecta_dados();
            MySqlDataReader dr = null;

            // EscapeString escapes quotes and backslashes so each text stays inside its quoted
            // literal. Null inputs are first turned into empty strings.
            string host_s = MySqlHelper.EscapeString(host ?? "");
            string app_s = MySqlHelper.EscapeString(app ?? "");
            string log_texto = MySqlHelper.EscapeString(log_s ?? "");

            // Both INSERTs are sent as one multi-statement text, and the rows are written when
            // ExecuteDR runs. tipo, an int, is placed as a quoted number. An exception here,
            // raised before the try, goes to the caller.
            dr = clsSQL.ExecuteDR("INSERT INTO log_sistema(data, host,tipo, app, log) VALUE (now(),'" + host_s + "','" + tipo + "','" + app_s + "','" + log_texto + "');" +
                "INSERT INTO log_sistema_morto(data, host,tipo, app, log) VALUE (now(),'" + host_s + "','" + tipo + "','" + app_s + "','" + log_texto + "');");

            try
            {
                // No rows are read; closing the reader frees the connection so CloseConnection can
                // close it.
                dr.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro - log sistema " + ex.Message);
            }
            finally
            {
                clsSQL.CloseConnection();
            }
        }
    }
}
