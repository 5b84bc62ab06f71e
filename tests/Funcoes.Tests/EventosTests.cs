/*
 * Tests that drive Funcoes_Eventos.add_evento and MonitorarPainel against the database and then
 * read rows back to check what each call wrote. Banco helpers set up clients, Contact ID codes,
 * zones, partitions and users first. Each test uses its own account number (1001, 1002, 1999,
 * 1003, 1004), so its rows can be found by conta or id_cliente alone. The delay test also starts a
 * local PushApi. It points the configured cloud_url at that API so the notifications sent for the
 * new occurrence can be counted and inspected.
 */
using System;
using Xunit;

namespace Funcoes.Tests
{
    public class EventosTests
    {
        [Fact]
        public void Alarme_de_conta_conhecida_grava_evento_e_abre_ocorrencia()
        {
            Banco.Cliente(1001);
            Banco.ContactId("E1130", 1, 0, 1);
            // REPLACE keeps a single type row 1001 named Infra across runs, and zone 3 of account
            // 1001 then points at that type.
            Banco.Exec("REPLACE INTO tipo_zona(id, Tipo_sensor) VALUES (1001, 'Infra')");
            Banco.Exec("INSERT INTO zonas(id_cliente, zona, tipo, descricao) VALUES (1001, 3, 1001, 'Sala')");

            // As the checks below read them back, the arguments are: account "1001", event
            // "E1130", partition "01", zone "003", and last the counter "7", which ends up in
            // contador.
            new Funcoes_Eventos().add_evento(Guid.Empty, null, "1001", "E1130", "01", "003", "Teste", "L1", "7");

            // The occurrence must be of tipo 0 and concluida 0, and it must be for partition 1,
            // which is how "01" is matched.
            object oc = Banco.Valor("SELECT id FROM ocorrencias WHERE conta='1001' AND concluida=0 AND tipo=0 AND particao=1");
            Assert.NotNull(oc);
            // The argument joins three parts: the zone number without leading zeros ("003" gives
            // 3), the tipo_zona name of the zone's type (Infra) and the zone description (Sala).
            Assert.Equal("3 - Infra - Sala", Banco.Valor("SELECT argumento FROM eventos_chegada WHERE conta='1001' AND evento='E1130' AND id_ocorrencia=@p0 AND id_cliente=1001 AND contador='7'", oc));
            // Exactly one buffered row for this event must point at the same occurrence.
            Assert.Equal(1L, Convert.ToInt64(Banco.Valor("SELECT COUNT(*) FROM eventos_buffer WHERE conta='1001' AND evento='E1130' AND id_ocorrencia=@p0", oc)));
            // These two values are read through Banco.Espera, given the value each should reach,
            // rather than with a single Valor read.
            Assert.Equal("1", Convert.ToString(Banco.Espera(1, "SELECT status_alarme FROM zonas WHERE id_cliente=1001 AND zona=3")));
            Assert.Equal("1", Convert.ToString(Banco.Espera(1, "SELECT alerta FROM ocorrencias WHERE id=@p0", oc)));
        }

        [Fact]
        public void Desarme_e_arme_mudam_a_particao()
        {
            Banco.Cliente(1002);
            Banco.ContactId("E1401", 2, 0, 0);
            Banco.ContactId("R1401", 2, 0, 0);
            // The partition starts at status_ 1, so the disarm has a change to make.
            Banco.Exec("INSERT INTO particoes(id_cliente, numero_particao, status_) VALUES (1002, 1, 1)");
            // User 5 matches the event's "005" field: its id, nome and funcao make the argument "5
            // - Ana [Dona]".
            Banco.Exec("INSERT INTO usuarios(id_cliente, id_usuario, usuario, nome, funcao) VALUES (1002, 5, 1, 'Ana', 'Dona')");
            var eventos = new Funcoes_Eventos();

            eventos.add_evento(Guid.Empty, null, "1002", "E1401", "01", "005", "Teste", "L1", "1");
            Assert.Equal("0", Convert.ToString(Banco.Espera(0, "SELECT status_ FROM particoes WHERE id_cliente=1002")));
            // Comparing with the int 5 needs the column to come back as an Int32, because a boxed
            // long would not be equal.
            Assert.Equal(5, Banco.Valor("SELECT ultimo_usuario FROM particoes WHERE id_cliente=1002"));
            Assert.Equal("5 - Ana [Dona]", Banco.Valor("SELECT argumento FROM eventos_chegada WHERE conta='1002' AND evento='E1401'"));

            eventos.add_evento(Guid.Empty, null, "1002", "R1401", "01", "005", "Teste", "L1", "2");
            // The restore code R1401 from the same user sets status_ back to 1.
            Assert.Equal("1", Convert.ToString(Banco.Espera(1, "SELECT status_ FROM particoes WHERE id_cliente=1002")));
            // Neither the disarm nor the arm opens an occurrence for this account.
            Assert.Null(Banco.Valor("SELECT id FROM ocorrencias WHERE conta='1002'"));
        }

        [Fact]
        public void Conta_desconhecida_nao_abre_ocorrencia()
        {
            Banco.Cliente(1999);
            // The client row is deleted right after it is made, so account 1999 is unknown when
            // the event arrives.
            Banco.Exec("DELETE FROM clientes WHERE id=1999");
            Banco.ContactId("E1130", 1, 0, 1);

            new Funcoes_Eventos().add_evento(Guid.Empty, null, "1999", "E1130", "01", "003", "Teste", "L1", "0");

            Assert.Null(Banco.Valor("SELECT id FROM ocorrencias WHERE conta='1999'"));
            // The event is still stored, with id_cliente 0 and id_ocorrencia 0 because there is no
            // client and no occurrence to link.
            Assert.Equal(0, Banco.Valor("SELECT id_ocorrencia FROM eventos_chegada WHERE conta='1999' AND id_cliente=0"));
        }

        [Fact]
        public void Atraso_abre_ocorrencia_e_envia_um_push_com_a_mensagem_do_cliente()
        {
            // A local PushApi on a free port receives the notifications, and the finally block
            // stops it even when an assertion fails.
            var api = new PushApi.PushApi();
            int porta = Banco.PortaLivre();
            api.Start(porta);
            try
            {
                Banco.Configuracoes("cloud_id_empresa, cloud_senha_empresa, cloud_url", "empresa", "segredo", "http://127.0.0.1:" + porta);
                // The two flags named in the column list are both set to 1 for account 1003.
                Banco.Cliente(1003, ", enviar_notificacoes, enviar_notificacoes_atrasos", 1, 1);
                Banco.ContactId("E1602", 9, 0, 1);
                // In the expected text the placeholders become "Cliente 1003", "Controle das
                // Agenda" (from the event's "Agenda" field) and "1 Loja" (partition number and
                // description).
                Banco.Exec("REPLACE INTO modelos_mensagens(id, texto) VALUES (3, '[nome_cliente]: sistema não ativado ([setor], [particao])')");
                Banco.Exec("INSERT INTO particoes(id_cliente, numero_particao, descricao) VALUES (1003, 1, 'Loja')");
                // Three recipients: each post must free its connection, or the third waits for one (the third has no e-mail: 406).
                Banco.Exec("INSERT INTO usuarios(id_cliente, id_usuario, recebe_notificacao, email) VALUES (1003, 1, 1, 'dono1003@exemplo.test'), (1003, 2, 1, 'gerente1003@exemplo.test'), (1003, 3, 1, '')");

                var eventos = new Funcoes_Eventos();
                var respostas = new System.Collections.Generic.List<string>();
                // Only log lines tagged "Notificador:" are kept, one for each recipient tried, in
                // order.
                eventos.Log_ += (funcao, log) => { if (funcao == "Notificador:") respostas.Add(log); };
                eventos.add_evento(Guid.Empty, null, "1003", "E1602", "01", "Agenda", "Teste", "L1", "0");

                // The delay event must open an occurrence of tipo 4.
                object oc = Banco.Valor("SELECT id FROM ocorrencias WHERE conta='1003' AND tipo=4 AND concluida=0");
                Assert.NotNull(oc);
                Assert.Equal(new[] { "Enviada com sucesso!", "Enviada com sucesso!", "notificação invalida, usuario, titulo ou mensagem em branco!" }, respostas);
                // Only two posts arrive, because the recipient with the empty e-mail is refused
                // before sending, as the third log line shows.
                Assert.Equal(2, api.Recebidas.Count);
                Assert.NotNull(Banco.Valor("SELECT id FROM eventos_chegada WHERE conta='1003' AND evento='E1602' AND id_ocorrencia=@p0", oc));
                var n = api.Recebidas[0];
                Assert.Equal("Cliente 1003: sistema não ativado (Controle das Agenda, 1 Loja)", (string)n["msg"]);
                Assert.Equal("dono1003@exemplo.test", (string)n["email"]);
                Assert.Equal("atraso", (string)n["tipo"]);
                Assert.Equal("3", (string)n["dest"]);
                // idretorno carries the occurrence id, compared as text.
                Assert.Equal(oc.ToString(), (string)n["idretorno"]);
            }
            finally { api.Stop(); }
        }

        [Fact]
        public void MonitorarPainel_grava_status_em_clientes_e_pgm()
        {
            Banco.Cliente(1004);
            Banco.Exec("INSERT INTO pgm(id_cliente, PGM, status_) VALUES (1004, 1, 0), (1004, 2, 0)");
            // Only AC, battery state, battery level and PGM1 status are set here.
            var painel = new Parametros_painel { AC = 1, Bateria = 0, Bateria_painel_nivel = 12.5m, PGM_status_PGM1 = 1 };

            new Funcoes_Eventos().MonitorarPainel(1004, painel);

            // ac must be 1, and both the AC failure time and the last monitoring time must be
            // filled in.
            Assert.Equal(1, Banco.Valor("SELECT ac FROM clientes WHERE id=1004 AND data_status_falha_ac IS NOT NULL AND ultima_tela_monitorar IS NOT NULL"));
            // The level 12.5 is stored and read back as the text "12.5", with a dot as the decimal
            // separator.
            Assert.Equal("12.5", Banco.Valor("SELECT bat_nivel FROM clientes WHERE id=1004 AND bat=0"));
            Assert.Equal(1, Banco.Valor("SELECT status_ FROM pgm WHERE id_cliente=1004 AND PGM=1"));
            // The second PGM row must still read 0.
            Assert.Equal(0, Banco.Valor("SELECT status_ FROM pgm WHERE id_cliente=1004 AND PGM=2"));
        }
    }
}
