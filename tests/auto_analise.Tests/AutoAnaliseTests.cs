/*
 * Seeds a database with three customers and their arrival events, runs the auto_analise program's
 * Main, then reads the resulting rows back to check them. Configura sets the run's parameters, Sql
 * applies the setup statements in the order given, Roda runs the program, and Conta reads a single
 * numeric value for each assertion.
 */
using Xunit;
using static Programa;

namespace auto_analise.Tests
{
    public class AutoAnaliseTests
    {
        [Fact]
        public void Abre_ou_atualiza_e_bloqueia_a_OS_de_quem_teve_disparos_falsos()
        {
            // The window is the last periodo_horas_disparos hours.
            Configura("periodo_horas_disparos=24, numero_disparos=2, ordem_servico_disparo_falso='Disparos falsos:[setor]'");
            // The deletes come before the inserts so that a rerun starts from the same rows and
            // the fixed ids don't collide.
            Sql("DELETE FROM ordens_servico WHERE id_cliente IN (2001,2002,2003); DELETE FROM eventos_chegada WHERE conta IN ('2001','2002','2003');" +
                "DELETE FROM clientes WHERE id IN (2001,2002,2003); DELETE FROM zonas WHERE id_cliente IN (2001,2002,2003); DELETE FROM ocorrencias WHERE id IN (2001,2002,2003,2004); DELETE FROM tipo_zona WHERE id=2001;" +
                "INSERT INTO clientes (id, conta, nome_fantazia, ativo) VALUES (2001,'2001','Loja 2001',1),(2002,'2002','Loja 2002',1),(2003,'2003','Loja 2003',1);" +
                "INSERT INTO tipo_zona (id, Tipo_sensor) VALUES (2001,'Infravermelho'); INSERT INTO zonas (id_cliente, zona, tipo, descricao) VALUES (2001,3,2001,'Sala 2001');" +
                // 2001 and 2002: two false alarms each; 2003: one false alarm (under numero_disparos) and two real ones.
                "INSERT INTO ocorrencias (id, id_cliente, conta, falso) VALUES (2001,2001,'2001',1),(2002,2002,'2002',1),(2003,2003,'2003',1),(2004,2003,'2003',0);" +
                "INSERT INTO eventos_chegada (id_cliente, id_ocorrencia, data, conta, evento, validador, tipo) VALUES " +
                "(2001,2001,NOW() - INTERVAL 1 HOUR,'2001','E130',3,5),(2001,2001,NOW() - INTERVAL 2 HOUR,'2001','E130',3,5)," +
                "(2002,2002,NOW() - INTERVAL 1 HOUR,'2002','E130',4,5),(2002,2002,NOW() - INTERVAL 3 HOUR,'2002','E130',4,5)," +
                "(2003,2003,NOW() - INTERVAL 1 HOUR,'2003','E130',5,5),(2003,2004,NOW() - INTERVAL 1 HOUR,'2003','E130',5,5),(2003,2004,NOW() - INTERVAL 2 HOUR,'2003','E130',5,5);" +
                // 2002 already has an open order: it is extended, not doubled.
                "INSERT INTO ordens_servico (id_cliente, conta, descricao_chamado) VALUES (2002,'2002','OS aberta');");

            // Every assertion below depends on this run having read the data seeded above.
            Roda("auto_analise", "Main");

            // The [setor] placeholder becomes "<br/>" followed by zone 3, its sensor type from
            // tipo_zona and its description from zonas, matching validador 3.
            Assert.Equal(1, Conta("SELECT COUNT(*) FROM ordens_servico WHERE id_cliente=2001 AND acompanhar=1 AND descricao_chamado ='Disparos falsos:<br/>3 - Infravermelho - Sala 2001'"));
            Assert.Equal(1, Conta("SELECT manutencao FROM clientes WHERE id=2001"));
            // Zone 4 has no row in zonas, so its line reads "Zona não cadastrada!". The old
            // description stays as a prefix, with an Atualização part appended.
            Assert.Equal(1, Conta("SELECT COUNT(*) FROM ordens_servico WHERE id_cliente=2002 AND acompanhar=1 AND descricao_chamado LIKE 'OS aberta%Atualização%<br/>4 - Zona não cadastrada!'"));
            // Only occurrence 2003 is false, which is one alarm and under numero_disparos=2, so no
            // order is opened.
            Assert.Equal(0, Conta("SELECT COUNT(*) FROM ordens_servico WHERE id_cliente=2003"));
        }
    }
}
