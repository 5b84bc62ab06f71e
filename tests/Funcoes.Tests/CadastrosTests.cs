/*
 * Integration tests against the shared database: each test writes its own rows through Banco,
 * calls a Funcoes class, and checks the effect by reading rows back with SQL. Each test uses its
 * own account (1005 to 1008), so rows left by one test don't reach another. Banco.Cliente deletes
 * an account's earlier rows before inserting it, so reruns start clean.
 */
using System;
using System.Net;
using Xunit;

namespace Funcoes.Tests
{
    public class CadastrosTests
    {
        [Fact]
        public void Configuracoes_carrega_a_linha_de_configuracoes()
        {
            // Columns and values pair by position. Some columns come back under other names:
            // controlar_atrasos 1 as controla_atrasos true, and imagens_key and imagens_port as
            // HLS_key and HLS_server_port.
            Banco.Configuracoes("tempo_supervisao, controlar_atrasos, backup, imagens_key, imagens_port, cloud_url, hora_processamento",
                24, 1, 0, "chave1000", 8080, "http://127.0.0.1:1000", "03:00");

            var p = new Configuracoes().configuracoes();

            Assert.Equal(24, p.tempo_supervisao);
            Assert.True(p.controla_atrasos);
            Assert.False(p.backup);
            Assert.Equal("chave1000", p.HLS_key);
            Assert.Equal(8080, p.HLS_server_port);
            Assert.Equal("http://127.0.0.1:1000", p.cloud_url);
            Assert.Equal("03:00", p.hora_processamento);
        }

        [Fact]
        public void OrdemServico_abre_com_endereco_acrescenta_e_bloqueia()
        {
            // The column list starts with a comma because Cliente appends it after nome_fantazia
            // in its INSERT.
            Banco.Cliente(1005, ", endereco, bairro, cidade", "Rua A", "Centro", "Recife");
            var os = new OrdensServico();

            os.add_os(1005, 1, "Falha de AC");
            int id = os.tem_os(1005);
            Assert.True(id > 0);
            Assert.Equal("Rua A", Banco.Valor("SELECT endereco FROM ordens_servico WHERE id=@p0 AND id_cliente=1005 AND conta='1005' AND finalizada=0 AND descricao_chamado='Falha de AC'", id));
            Assert.Equal("Centro/Recife", Banco.Valor("SELECT CONCAT(bairro, '/', cidade) FROM ordens_servico WHERE id=@p0", id));
            // Opening an order also sets manutencao on the client row.
            Assert.Equal(1, Banco.Valor("SELECT manutencao FROM clientes WHERE id=1005"));

            // Only the end of descricao_chamado is checked, so text kept ahead of the new
            // description doesn't fail the test.
            os.altera_os(id, "Bateria baixa", false);
            Assert.EndsWith("Bateria baixa", (string)Banco.Valor("SELECT descricao_chamado FROM ordens_servico WHERE id=@p0", id));

            os.bloqueia_os(id);
            Assert.Equal(1, Banco.Valor("SELECT acompanhar FROM ordens_servico WHERE id=@p0", id));
            // A blocked order no longer counts as released: tem_os_liberada gives 0 for the
            // client.
            Assert.Equal(0, os.tem_os_liberada(1005));
            // Changing a blocked order must leave its description as it was before the block.
            os.altera_os(id, "Depois do bloqueio", false);
            Assert.EndsWith("Bateria baixa", (string)Banco.Valor("SELECT descricao_chamado FROM ordens_servico WHERE id=@p0", id));
        }

        [Fact]
        public void Modulo_admitido_por_MAC_IMEI_ou_serie_conforme_cadastro()
        {
            // With cliente_ip 1 and status_conexao_ip 2, the MAC and the serial are admitted but
            // an unknown MAC is not.
            Banco.Cliente(1006, ", cliente_ip, MAC, IMEI, NUMERO_SERIE, status_conexao_ip", 1, "MAC1006", "IMEI1006", "NS1006", 2);
            var comum = new Funcoes_comum();

            Assert.True(comum.testa_emai_mac("MAC1006"));
            Assert.True(comum.testa_emai_mac("NS1006"));
            Assert.False(comum.testa_emai_mac("MAC1996"));
            Assert.True(comum.testa_conexao("IMEI1006"));
            // After this update, the same IMEI and MAC that passed above must now fail.
            Banco.Exec("UPDATE clientes SET status_conexao_ip=1, cliente_ip=0 WHERE id=1006");
            Assert.False(comum.testa_conexao("IMEI1006"));
            Assert.False(comum.testa_emai_mac("MAC1006"));
        }

        [Fact]
        public void Modulo_novo_fica_pendente_uma_vez_com_evento_R251()
        {
            Banco.Exec("DELETE FROM modulos_pendentes WHERE MAC='MAC1007'");
            Banco.Exec("DELETE FROM eventos_chegada WHERE conta='1007'");
            Banco.Exec("REPLACE INTO tipo_modulo_ip(id, tipo, descricao) VALUES (1007, 1007, 'Modulo 1007')");
            var comum = new Funcoes_comum();

            comum.add_modulo_novo_pendente("127.0.0.1", "IMEI1007", "MAC1007", "NS1007", "1007", "1007", "M300", "1.0");
            // The call is repeated to show that a second call adds no row, so the count below
            // stays 1.
            comum.add_modulo_novo_pendente("127.0.0.1", "IMEI1007", "MAC1007", "NS1007", "1007", "1007", "M300", "1.0");

            Assert.Equal(1L, Convert.ToInt64(Banco.Valor("SELECT COUNT(*) FROM modulos_pendentes WHERE MAC='MAC1007' AND IMEI='IMEI1007' AND NUMERO_SERIE='NS1007' AND modelo='M300'")));
            Assert.True(comum.modulo_ja_pendente("NS1007"));
            // The event's linha holds the description of the tipo_modulo_ip row written above.
            Assert.Equal("Modulo 1007", Banco.Valor("SELECT linha FROM eventos_chegada WHERE conta='1007' AND evento='R251' AND argumento='IMEI1007 - MAC1007 - NS1007 - IP: 127.0.0.1'"));
        }

        [Fact]
        public void Keep_alive_grava_hora_e_endereco_do_painel()
        {
            var guid = Guid.NewGuid();
            Banco.Cliente(1008, ", GuidConexao", guid.ToString());

            new Funcoes_comum().ultimo_keep_live(guid, new IPEndPoint(IPAddress.Loopback, 41008));

            // The endpoint's address and port must land in host and porta, and ultimo_keep_live
            // must fall within the last minute.
            Assert.Equal("41008", Banco.Valor("SELECT porta FROM clientes WHERE id=1008 AND host='127.0.0.1' AND ultimo_keep_live > NOW() - INTERVAL 1 MINUTE"));
        }
    }
}
