using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MySql.Data.MySqlClient;
using Xunit;

// The tests share rows of the one database: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Funcoes.Tests
{
    /// <summary>Rows the tests set up and read back, in the database that tortaren.ini names.</summary>
    static class Banco
    {
        const string Conexao = "server=127.0.0.1;user id=sysmon;password=sysmon;database=sysmon_db";

        public static object Valor(string sql, params object[] valores)
        {
            using (var con = new MySqlConnection(Conexao))
            using (var cmd = new MySqlCommand(sql, con))
            {
                for (int i = 0; i < valores.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valores[i]);
                con.Open();
                return cmd.ExecuteScalar();
            }
        }

        public static void Exec(string sql, params object[] valores) => Valor(sql, valores);

        /// <summary>Reads again until the value is the expected one (the code updates some rows from tasks).</summary>
        public static object Espera(object esperado, string sql, params object[] valores)
        {
            object v = null;
            for (int i = 0; i < 50; i++)
            {
                v = Valor(sql, valores);
                if (Equals(Convert.ToString(v), Convert.ToString(esperado))) break;
                Thread.Sleep(100);
            }
            return v;
        }

        /// <summary>A fresh active client with id and conta both set to id, and nothing hanging from it.</summary>
        public static void Cliente(int id, string colunas = "", params object[] valores)
        {
            Exec("DELETE FROM clientes WHERE id=@p0 OR conta=@p1", id, id.ToString());
            foreach (var t in new[] { "ocorrencias", "eventos_chegada", "eventos_buffer", "ordens_servico" })
                Exec("DELETE FROM " + t + " WHERE conta=@p0", id.ToString());
            foreach (var t in new[] { "particoes", "zonas", "usuarios", "pgm" })
                Exec("DELETE FROM " + t + " WHERE id_cliente=@p0", id);
            string extra = "";
            for (int i = 0; i < valores.Length; i++) extra += ",@p" + (i + 2);
            var todos = new object[valores.Length + 2];
            todos[0] = id; todos[1] = id.ToString(); valores.CopyTo(todos, 2);
            Exec("INSERT INTO clientes(id, conta, ativo, nome_fantazia" + colunas + ") VALUES (@p0, @p1, 1, CONCAT('Cliente ', @p1)" + extra + ")", todos);
        }

        public static void ContactId(string codigo, int tipo, int sub_grupo, int ocorrencia, string eventType = "")
        {
            Exec("DELETE FROM contactid WHERE codigo=@p0", codigo);
            Exec("INSERT INTO contactid(codigo, tipo, sub_grupo, ocorrencia, descricao, eventType) VALUES (@p0, @p1, @p2, @p3, @p0, @p4)", codigo, tipo, sub_grupo, ocorrencia, eventType);
        }

        /// <summary>Sets columns of the one settings row the server reads (adding it when the table is empty).</summary>
        public static void Configuracoes(string colunas, params object[] valores)
        {
            Exec("INSERT INTO configuracoes (backup) SELECT 0 FROM DUAL WHERE NOT EXISTS (SELECT * FROM configuracoes)");
            string[] nomes = colunas.Split(',');
            string set = "";
            for (int i = 0; i < nomes.Length; i++) set += (i > 0 ? "," : "") + nomes[i].Trim() + "=@p" + i;
            Exec("UPDATE configuracoes SET " + set, valores);
        }

        public static int PortaLivre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return porta;
        }
    }
}
