/*
 * Tests that call the backup program's Main by reflection with a folder argument. They check that
 * it writes a dump holding the clients table, that it deletes a file dated ten days back and keeps
 * a fresh one, and that a call with no folder fails.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace BackupDataBase.Tests
{
    public class BackupDataBaseTests
    {
        static void Roda(params string[] args)
        {
            // Main is static and not public, so it is found with NonPublic. Anything it throws
            // reaches the caller wrapped in TargetInvocationException. The `true` flag makes a
            // missing type throw here instead of giving null.
            Type.GetType("BackupDataBase.Program, BackupDataBase", true)
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        [Fact]
        public void Grava_o_backup_na_pasta_e_apaga_os_arquivos_velhos()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "backup_teste_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            string velho = Path.Combine(pasta, "velho.sql"), novo = Path.Combine(pasta, "novo.sql");
            File.WriteAllText(velho, "-");
            File.WriteAllText(novo, "-");
            // Mono reports the older of the change and write times as the creation time.
            File.SetCreationTime(velho, DateTime.Now.AddDays(-10));
            // Both creation and write times are moved back ten days, so whichever time the runtime
            // reports, the file counts as old.
            File.SetLastWriteTime(velho, DateTime.Now.AddDays(-10));
            try
            {
                Roda(pasta);

                // The expected name is the current short date in the local culture with "/" turned
                // into "_", so the test must build it the same way the program does.
                string backup = Path.Combine(pasta, "backup_" + DateTime.Now.ToShortDateString().Replace("/", "_") + ".sql");
                Assert.Contains("CREATE TABLE", File.ReadAllText(backup));
                Assert.Contains("clientes", File.ReadAllText(backup));
                Assert.False(File.Exists(velho));
                Assert.True(File.Exists(novo));
            }
            finally
            {
                Directory.Delete(pasta, true);
            }
        }

        [Fact]
        public void Sem_pasta_nao_faz_backup()
        {
            var erro = Assert.Throws<TargetInvocationException>(() => Roda());
            // With no argument, the IndexOutOfRangeException comes two levels down: reflection's
            // TargetInvocationException holds an AggregateException, which holds the real error.
            Assert.IsType<IndexOutOfRangeException>(Assert.IsType<AggregateException>(erro.InnerException).InnerException);
        }
    }
}
