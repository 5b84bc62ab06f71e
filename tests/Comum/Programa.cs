// Shared by the tests of the timed programs (auto_analise, manut_bd, moncompartilhado, man_prog, reports,
// supervisao, tarefas_diarias): SQL on the database that sysmon.ini names, through the server's
// Conecta_dados settings, and a start of a program's own method with its console output captured.
using System;
using System.IO;
using System.Reflection;
using MySql.Data.MySqlClient;

static class Programa
{
    /// <summary>Runs the statements and returns the first column of the first row (or null).</summary>
    public static object Sql(string sql)
    {
        using (var conexao = new MySqlConnection(new Conecta_dados().Conection_string))
        {
            conexao.Open();
            return new MySqlCommand(sql, conexao).ExecuteScalar();
        }
    }

    public static long Conta(string sql)
    {
        return Convert.ToInt64(Sql(sql));
    }

    /// <summary>Sets columns of the one configuracoes row the server reads (adding it when the table is empty).</summary>
    public static void Configura(string valores)
    {
        Sql("INSERT INTO configuracoes (backup) SELECT 0 FROM DUAL WHERE NOT EXISTS (SELECT * FROM configuracoes); UPDATE configuracoes SET " + valores);
    }

    /// <summary>Calls the static method of the program's class Program and returns what it printed.</summary>
    public static string Roda(string programa, string metodo, params object[] argumentos)
    {
        var tipo = Type.GetType(programa + ".Program, " + programa, true);
        var metodo_ = tipo.GetMethod(metodo, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        var antes = Console.Out;
        var saida = new StringWriter();
        Console.SetOut(saida);
        try
        {
            metodo_.Invoke(null, argumentos);
        }
        finally
        {
            Console.SetOut(antes);
        }
        return saida.ToString();
    }
}
