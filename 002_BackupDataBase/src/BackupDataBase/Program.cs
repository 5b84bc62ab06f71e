/*
 * Dumps a MySQL database to a SQL file in the directory given as the first command-line argument,
 * then deletes old files from that directory. Main fills the static fields from sysmon.ini before
 * starting Backup, which reads them to build its connection string. Cleanup starts only after Main
 * has waited for the export task to finish.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using MySqlConnector;
namespace BackupDataBase
{
    class Program
    {
        /// <summary>
        /// Main fills these from sysmon.ini and Backup reads them; a key missing from the file
        /// leaves its field empty.
        /// </summary>
        static string strServidor = string.Empty;
        static string strUsuario = string.Empty;
        static string strSenha = string.Empty;
        static string strBanco = string.Empty;

        static void Main(string[] args)
        {

            //Bloco principal de execução do programa

            //Executa o backup
            //o primeiro parametro é o diretorio onde serão salvos os arquivos,
            //o segundo parametro é o nome do arquivo a ser gerado

            Console.WriteLine();
            Console.WriteLine("Backup Banco de Dados:");
            Console.WriteLine();

            Console.Title = "Backup BD";
          
            // sysmon.ini is opened from the current working directory; if it is missing, this
            // throws and the program ends before any backup.
            FileStream fs = new FileStream("sysmon.ini", FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);

            while (sr.Peek() != -1)
            {
                // A header must match the whole line, and the next line is taken as its value; a
                // repeated header keeps the later value, and any other line is skipped.
                switch (sr.ReadLine())
                {
                    case "[SERVER]":
                        strServidor = sr.ReadLine();
                        break;
                    case "[USERNAME]":
                        strUsuario = sr.ReadLine();
                        break;
                    case "[PASSWORD]":
                        strSenha = sr.ReadLine();
                        break;
                    case "[DATABASE]":
                        strBanco = sr.ReadLine();
                        break;
                }
            }

            sr.Close();
            fs.Close();

            // The short date follows the current culture; slashes become underscores so the date
            // fits in a file name, and a second run on the same day reuses the same name.
            string strArquivo = "backup_" + DateTime.Now.ToShortDateString().Replace("/", "_") + ".sql";

            Console.WriteLine(Console.Title + "> Criando Backup da base de dados...      " + strArquivo);

            Task taskBackup = new Task(() =>
            {
                Backup(args[0], strArquivo);
            });
            taskBackup.Start();
            // If Backup throws, Wait rethrows it wrapped in an AggregateException, so neither the
            // success message nor the cleanup runs.
            taskBackup.Wait();

            Console.WriteLine(Console.Title + "> Backup realizado com sucesso!");

            //Bloco para limpar os bakcups velhos

            Console.WriteLine(Console.Title + "> Limpando arquivos antigos....");
            DirectoryInfo directory = new DirectoryInfo(args[0]);

            foreach (FileInfo file in directory.GetFiles())
            {
                DateTime data_criacao = System.IO.File.GetCreationTime(file.FullName);
  
                // Days counts whole days, and every file in the directory is checked, not just
                // backups: a file 7 days 23 hours old gives 7 and is kept, while one 8 days old is
                // deleted.
                if ((DateTime.Now - data_criacao).Days > 7)
                {
                    Console.WriteLine(Console.Title + "> Excluindo " + file.Name + "   " + data_criacao);
                    file.Delete();
                }
            }

        }

        private static void Backup(string diretorio, string arquivo)
        {
            string connectionString = "server=" + strServidor +
            ";user=" + strUsuario +
            ";pwd=" + strSenha +
            ";database=" + strBanco + ";";

            string arquivoAGerar = Path.Combine(diretorio, arquivo);

            using (MySqlConnection conn = new MySqlConnection(connectionString))
            {
                using (MySqlCommand cmd = new MySqlCommand())
                {
                    using (MySqlBackup mb = new MySqlBackup(cmd))
                    {
                        // The command needs its connection set, and that connection open, before
                        // MySqlBackup exports.
                        cmd.Connection = conn;
                        conn.Open();
                        mb.ExportToFile(arquivoAGerar);
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the fixed file with a single [SERVER] line; a write error is printed, not
        /// thrown.
        /// </summary>
        public void salvar()
        {
            try
            {
                StreamWriter s = new StreamWriter(@"C:\SYSMON\Backup\dados.sql");
                s.WriteLine("[SERVER]");
                s.Close();

            }
            catch (Exception e)
            {
                Console.WriteLine(Console.Title + ">  Erro Salvar Arquivo: " + e.Message);
            }
        }
    }
}
