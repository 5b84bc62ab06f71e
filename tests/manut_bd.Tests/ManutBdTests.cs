/*
 * Checks that manut_bd deletes host 'Servidor' log rows with id_cliente 0 and trims eventos_buffer
 * to the newest 100 rows of each account.
 */
using Xunit;
using static Programa;

namespace manut_bd.Tests
{
    public class ManutBdTests
    {
        [Fact]
        public void Apaga_o_log_do_servidor_e_deixa_100_eventos_por_conta_no_buffer()
        {
            // seq_1_to_130 is a MariaDB sequence table. It gives account 2007 validador values 1
            // to 130, and account 2008 gets 1 to 5.
            Sql("DELETE FROM log_sistema WHERE id IN (2701,2702,2703); DELETE FROM eventos_buffer WHERE conta IN ('2007','2008');" +
                "INSERT INTO log_sistema (id, host, log, id_cliente) VALUES (2701,'Servidor','interno',0),(2702,'Servidor','do cliente',2007),(2703,'Estacao','operador',0);" +
                "INSERT INTO eventos_buffer (conta, evento, validador) SELECT '2007', 'E130', seq FROM seq_1_to_130;" +
                "INSERT INTO eventos_buffer (conta, evento, validador) SELECT '2008', 'E130', seq FROM seq_1_to_5;");

            Roda("manut_bd", "Main", (object)new string[0]);

            // Only the row with host 'Servidor' and id_cliente 0 is expected to go.
            Assert.Equal(0, Conta("SELECT COUNT(*) FROM log_sistema WHERE id=2701"));
            Assert.Equal(2, Conta("SELECT COUNT(*) FROM log_sistema WHERE id IN (2702,2703)"));
            // The 30 oldest of 130 go; an account with 5 keeps them all.
            Assert.Equal(100, Conta("SELECT COUNT(*) FROM eventos_buffer WHERE conta='2007'"));
            // "+ 0" compares validador as a number rather than as text. After deleting 1–30, the
            // minimum is 130 − 100 + 1 = 31.
            Assert.Equal(31, Conta("SELECT MIN(validador + 0) FROM eventos_buffer WHERE conta='2007'"));
            Assert.Equal(5, Conta("SELECT COUNT(*) FROM eventos_buffer WHERE conta='2008'"));
        }
    }
}
