/*
 * Checks that man_prog opens a scheduled-maintenance order only for a client that is due, and
 * stamps that client's manutencao_programada_ultima.
 */
using Xunit;
using static Programa;

namespace man_prog.Tests
{
    public class ManProgTests
    {
        [Fact]
        public void Abre_a_OS_de_manutencao_programada_do_cliente_em_dia_e_marca_a_data()
        {
            Sql("DELETE FROM ordens_servico WHERE id_cliente IN (2020,2021); DELETE FROM clientes WHERE id IN (2020,2021);" +
                "INSERT INTO clientes (id, conta, nome_fantazia, ativo, manutencao_programada, manutencao_programada_periodo, manutencao_programada_sistema, manutencao_programada_comunicacao, manutencao_programada_observacao, manutencao_programada_ultima) VALUES " +
                // 2020 never had one: due. 2021 had one 5 days ago, every 30 days: not due.
                "(2020,'2020','Loja 2020',1,1,30,1,1,7,NULL),(2021,'2021','Loja 2021',1,1,30,1,0,0,NOW() - INTERVAL 5 DAY);");

            Roda("man_prog", "Main", (object)new string[0]);

            // The expected description has a header, a 'Revisão geral' section from
            // manutencao_programada_sistema=1, a 'Revisão com teste' section from
            // manutencao_programada_comunicacao=1, and the observacao value 7 at the end.
            Assert.Equal(1, Conta("SELECT COUNT(*) FROM ordens_servico WHERE id_cliente=2020 AND conta='2020' AND descricao_chamado LIKE '[MANUTENÇÃO PROGRAMADA]<BR/>Revisão geral%<br/>Revisão com teste%<br/>7'"));
            // The date counts as stamped if it falls within the last minute.
            Assert.Equal(1, Conta("SELECT COUNT(*) FROM clientes WHERE id=2020 AND manutencao_programada_ultima > NOW() - INTERVAL 1 MINUTE"));
            Assert.Equal(0, Conta("SELECT COUNT(*) FROM ordens_servico WHERE id_cliente=2021"));
            // The client that is not due keeps its 5-day-old date.
            Assert.Equal(1, Conta("SELECT COUNT(*) FROM clientes WHERE id=2021 AND manutencao_programada_ultima < NOW() - INTERVAL 4 DAY"));
        }
    }
}
