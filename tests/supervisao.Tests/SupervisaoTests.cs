/*
 * Checks that supervisao opens an order for an AC failure older than tempo_supervisao hours, using
 * falha_1 as its description, and marks that client's manutencao.
 */
using Xunit;
using static Programa;

namespace supervisao.Tests
{
    public class SupervisaoTests
    {
        [Fact]
        public void Abre_OS_para_a_falha_que_passou_do_tempo_de_supervisao()
        {
            // tempo_supervisao=24 is the threshold: 30 hours without AC is over it and 2 hours is
            // under it.
            Configura("supervisao_automatica=1, tempo_supervisao=24, falha_1='Falta de energia AC'");
            Sql("DELETE FROM ordens_servico WHERE id_cliente IN (2040,2041); DELETE FROM clientes WHERE id IN (2040,2041);" +
                "INSERT INTO clientes (id, conta, nome_fantazia, ativo, ac, data_status_falha_ac) VALUES " +
                // 2040 without AC for 30 h; 2041 only for 2 h.
                "(2040,'2040','Loja 2040',1,1,NOW() - INTERVAL 30 HOUR),(2041,'2041','Loja 2041',1,1,NOW() - INTERVAL 2 HOUR);");

            Roda("supervisao", "Main", (object)new string[0]);

            // The order's description is exactly the configured falha_1 text.
            Assert.Equal(1, Conta("SELECT COUNT(*) FROM ordens_servico WHERE id_cliente=2040 AND descricao_chamado='Falta de energia AC'"));
            Assert.Equal(1, Conta("SELECT manutencao FROM clientes WHERE id=2040"));
            Assert.Equal(0, Conta("SELECT COUNT(*) FROM ordens_servico WHERE id_cliente=2041"));
        }
    }
}
