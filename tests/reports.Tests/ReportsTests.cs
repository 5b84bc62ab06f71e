/*
 * Checks that reports calls send_report on a local Intranet server for a client whose report is
 * due, and skips one sent within its period.
 */
using Xunit;
using static Programa;

namespace reports.Tests
{
    public class ReportsTests
    {
        [Fact]
        public void Pede_a_intranet_o_relatorio_de_cada_cliente_em_dia()
        {
            Sql("DELETE FROM clientes WHERE id IN (2030,2031);" +
                "INSERT INTO clientes (id, conta, nome_fantazia, ativo, enviar_relatorio_automaticamente, periodo_envio_relatorio, relatorio_automatico_ultimo_envio) VALUES " +
                // 2030 never had one sent: due. 2031 had one yesterday, every 7 days: not due.
                "(2030,'2030','Loja 2030',1,1,7,NULL),(2031,'2031','Loja 2031',1,1,7,NOW() - INTERVAL 1 DAY);");
            // reports names http://localhost/in/server/send_report.aspx, so the stand-in takes port 80.
            var intranet = new global::Intranet.Intranet();
            intranet.Start(80);
            try
            {
                string saida = Roda("reports", "Main", (object)new string[0]);

                Assert.Contains("> send_report: conta 2030", saida);
                // The account number 2031 must not appear anywhere in the output.
                Assert.DoesNotContain("2031", saida);
            }
            finally
            {
                // Stopping in finally frees port 80 even when an assertion fails.
                intranet.Stop();
            }
        }
    }
}
