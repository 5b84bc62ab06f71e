/*
 * Checks that tarefas_diarias writes one eventos_chegada row for each daily patrol or task still
 * in date, with code and argument built from the rondas row.
 */
using Xunit;
using static Programa;

namespace tarefas_diarias.Tests
{
    public class TarefasDiariasTests
    {
        [Fact]
        public void Gera_os_eventos_de_ronda_e_tarefa_do_dia()
        {
            // Earlier rows for these codes, accounts and ids are deleted first so that reruns
            // start clean.
            Sql("DELETE FROM contactid WHERE codigo IN ('Y900','Y901'); DELETE FROM eventos_chegada WHERE conta IN ('2050','2051','2052');" +
                "DELETE FROM ocorrencias WHERE conta IN ('2050','2051','2052'); DELETE FROM clientes WHERE id IN (2050,2051,2052); DELETE FROM rondas WHERE id IN (2050,2051,2052);" +
                // The patrol and task codes carry their text in the validador argument (tipo 7).
                "INSERT INTO contactid (id, codigo, descricao, tipo) VALUES (2900,'Y900','Tarefa',7),(2901,'Y901','Ronda',7);" +
                "INSERT INTO clientes (id, conta, nome_fantazia, ativo) VALUES (2050,'2050','Loja 2050',1),(2051,'2051','Loja 2051',1),(2052,'2052','Loja 2052',1);" +
                "INSERT INTO rondas (id, id_cliente, conta, evento_diario, repetir, D1, D2, D3, D4, D5, D6, D7, ronda, tarefa, titulo, descricao, data_fim) VALUES " +
                "(2050,2050,'2050',1,1,1,1,1,1,1,1,1,1,0,'Ronda','portaria',CURRENT_DATE)," +
                "(2051,2051,'2051',1,1,1,1,1,1,1,1,1,0,1,'Tarefa','fechar portao',CURRENT_DATE)," +
                // ended yesterday: nothing due
                "(2052,2052,'2052',1,1,1,1,1,1,1,1,1,1,0,'Ronda','antiga',CURRENT_DATE - INTERVAL 1 DAY);");

            Roda("tarefas_diarias", "Main", (object)new string[0]);

            // ronda=1 is expected to map to code Y901, with argumento 'titulo - descricao' and
            // linha 'Interno'.
            Assert.Equal(1, Conta("SELECT COUNT(*) FROM eventos_chegada WHERE conta='2050' AND evento='Y901' AND argumento='Ronda - portaria' AND linha='Interno'"));
            // tarefa=1 is expected to map to code Y900, with the same argument format.
            Assert.Equal(1, Conta("SELECT COUNT(*) FROM eventos_chegada WHERE conta='2051' AND evento='Y900' AND argumento='Tarefa - fechar portao'"));
            // A data_fim of yesterday produces no event, while a data_fim of today still does.
            Assert.Equal(0, Conta("SELECT COUNT(*) FROM eventos_chegada WHERE conta='2052'"));
        }
    }
}
