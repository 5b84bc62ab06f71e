/*
 * Checks that moncompartilhado sets na_tela=1 only on a tipo 4, status 0 occurrence whose client's
 * monitoramento_compartilhado_tempo_callback seconds have passed since data_inicio, and that it
 * reports the send on its output.
 */
using Xunit;
using static Programa;

namespace moncompartilhado.Tests
{
    public class MonCompartilhadoTests
    {
        [Fact]
        public void Poe_na_tela_a_ocorrencia_compartilhada_cuja_espera_passou()
        {
            Sql("DELETE FROM clientes WHERE id IN (2010,2011); DELETE FROM ocorrencias WHERE id IN (2010,2011);" +
                "INSERT INTO clientes (id, conta, ativo, monitoramento_compartilhado_tempo_callback) VALUES (2010,'2010',1,90),(2011,'2011',1,600);" +
                // Both opened 100 s ago: 2010 waits 90 s, 2011 waits 600 s and is not due yet.
                "INSERT INTO ocorrencias (id, tipo, status, na_tela, id_cliente, conta, data_inicio) VALUES " +
                "(2010,4,0,0,2010,'2010',NOW() - INTERVAL 100 SECOND),(2011,4,0,0,2011,'2011',NOW() - INTERVAL 100 SECOND);");

            string saida = Roda("moncompartilhado", "Main", (object)new string[0]);

            // 100 s is more than 90 s, so occurrence 2010 is on screen.
            Assert.Equal(1, Conta("SELECT na_tela FROM ocorrencias WHERE id=2010"));
            // 100 s is less than 600 s, so occurrence 2011 stays off screen.
            Assert.Equal(0, Conta("SELECT na_tela FROM ocorrencias WHERE id=2011"));
            Assert.Contains("atendimento(s) enviados para as estações!", saida);
        }
    }
}
