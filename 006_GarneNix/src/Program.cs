using System;
using System.Diagnostics;

namespace GarneNix
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                Console.WriteLine("Iniciando configuração do servidor do SYSMON!");

                string filename = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\SYSMON\\Servidor\\config_server.exe";

                carrega_admin(filename);

                // Exits with 0 even when the start failed inside carrega_admin.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ocorreu um erro ao iniciar o assistente de configuração do Servidor do SYSMON: ");
                // Must match the path built for the start.
                Console.WriteLine("Caminho: " + Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\SYSMON\\Servidor\\config_server.exe");
                Console.WriteLine(ex.Message);
                Console.WriteLine("Pressione uma tecla para sair...");
                Console.ReadKey(true);
            }
        }

        static void carrega_admin(string caminho)
        {
            // cria variavel do tipo process do C#
            System.Diagnostics.Process p = null;

            // cria variavel do tipo startinfo
            System.Diagnostics.ProcessStartInfo inicio = new System.Diagnostics.ProcessStartInfo();

            // seta variavel com o nome da aplicação que você deseja executar
            inicio.FileName = caminho;

            // se for windows vista ou 7, o nivel de elevação tem que ser diferente
            if (Environment.OSVersion.Version.Major >= 6)
            {
                // With "runas", Windows shows the elevation prompt on Vista and later, which
                // report major version 6 or higher.
                inicio.Verb = "runas";
            }

            // define os parametros que serão passados
            inicio.Arguments = "";
            inicio.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
            inicio.ErrorDialog = true;
            // Must stay true, because Verb and ErrorDialog are only honored when the shell starts
            // the process.
            inicio.UseShellExecute = true;

            // tenta carregar e executar aplicação com permissão de administrador
            try
            {
                // Failures are caught and printed here and not rethrown, so the pause in Main's
                // catch does not run for them. A declined elevation prompt also ends up here.
                p = System.Diagnostics.Process.Start(inicio);
            }
            catch (System.Exception Ex)
            {
                Console.WriteLine(Ex.Message);
            }
            finally
            {
                if (p != null)
                {
                    // This only releases the handle, and the started tool keeps running.
                    p.Dispose();
                }
            }
        }
    }
}
