/*
 * Runs the video gateway program's Main inside the test process, pointed through the configuracoes
 * row at a local GatewayVideo with known credentials. It waits until the program subscribes to
 * that gateway. Each test seeds a client, partition and device whose ids all equal the account,
 * plus contactid rows mapping an eventType to an event code. It then pushes JSON alerts through
 * the gateway and polls eventos_chegada and related tables. Alerts from unknown devices,
 * unmonitored devices or ones outside their monitoring mode are expected to store nothing. One
 * test instead launches the executable as a separate process.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Linq;
using System.Threading;
using MySql.Data.MySqlClient;
using VideoGateway;
using Xunit;

namespace VideoDeviceGateway.Tests
{
    /// <summary>
    /// The program's Main, started once, subscribed to the stand-in gateway that configuracoes
    /// names; each test gives the gateway alerts and reads what the program stored.
    /// </summary>
    public class Gateway
    {
        /// <summary>
        /// Its Porta is written into configuracoes, and Inscricoes counts the program's
        /// subscriptions.
        /// </summary>
        public readonly GatewayVideo Dispositivo = new GatewayVideo(0, "admin", "s3nha");

        public Gateway()
        {
            MethodInfo main = typeof(EventData).Assembly.GetType("VideoDeviceGateway.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Other test projects may replace the configuracoes row meanwhile: then Main starts again.
            for (int tentativa = 0; tentativa < 3 && Dispositivo.Inscricoes == 0; tentativa++)
            {
                // Updates every existing row; the next line inserts one only when the table is
                // empty, so at least one row points at this gateway.
                Sql("UPDATE configuracoes SET DeviceGateway_host='127.0.0.1', DeviceGateway_http=@p, DeviceGateway_usuario='admin', DeviceGateway_senha='s3nha'", Dispositivo.Porta);
                Sql("INSERT INTO configuracoes (DeviceGateway_host, DeviceGateway_http, DeviceGateway_usuario, DeviceGateway_senha) SELECT '127.0.0.1', @p, 'admin', 's3nha' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM configuracoes)", Dispositivo.Porta);
                // Exceptions from Main are swallowed so a failed start only costs one attempt
                // instead of ending the process.
                new Thread(() => { try { main.Invoke(null, new object[] { new string[0] }); } catch (Exception) { } }) { IsBackground = true }.Start();
                Espera(() => Dispositivo.Inscricoes > 0, 10000);
            }
        }

        public static object Sql(string sql, params object[] p)
        {
            using (var con = new MySqlConnection("server=127.0.0.1;user=sysmon;password=sysmon;database=sysmon_db"))
            {
                con.Open();
                var cmd = new MySqlCommand(sql, con);
                // The first value binds as @p and the rest as @p1, @p2 and so on, which is the
                // naming the SQL here uses.
                for (int i = 0; i < p.Length; i++) cmd.Parameters.AddWithValue(i == 0 ? "@p" : "@p" + i, p[i]);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Polls every 100 ms up to the limit and returns the condition's last result, so callers
        /// wrap it in Assert.True.
        /// </summary>
        public static bool Espera(Func<bool> condicao, int limite = 30000)
        {
            var relogio = Stopwatch.StartNew();
            while (!condicao() && relogio.ElapsedMilliseconds < limite) Thread.Sleep(100);
            return condicao();
        }
    }

    public class VideoDeviceGatewayTests : IClassFixture<Gateway>
    {
        private readonly Gateway gateway;

        public VideoDeviceGatewayTests(Gateway gateway)
        {
            this.gateway = gateway;
        }

        /// <summary>Client conta = id, partition 1, and its device devIndex "VDG-conta" (monitored, alert status).</summary>
        private static void Device(int conta, int monitoramento = 1, int status_monitoramento = 1)
        {
            Gateway.Sql("DELETE FROM clientes WHERE id=@p; INSERT INTO clientes (id, conta, ativo) VALUES (@p, @p, 1)", conta);
            Gateway.Sql("DELETE FROM particoes WHERE id=@p; INSERT INTO particoes (id, id_cliente, numero_particao) VALUES (@p, @p, 1)", conta);
            // devIndex becomes "VDG-<conta>". monitoramento and status_monitoramento bind as @p1
            // and @p2.
            Gateway.Sql("DELETE FROM devices_gateway_video WHERE id=@p; INSERT INTO devices_gateway_video (id, ativo, id_cliente, id_particao, devIndex, devStatus, monitoramento, status_monitoramento) VALUES (@p, 1, @p, @p, CONCAT('VDG-', @p), 'online', @p1, @p2)", conta, monitoramento, status_monitoramento);
            // Earlier occurrences and events for the account are removed so counts start at zero.
            Gateway.Sql("DELETE FROM ocorrencias WHERE conta=@p; DELETE FROM eventos_chegada WHERE conta=@p; DELETE FROM eventos_buffer WHERE conta=@p", conta.ToString());
        }

        private static void ContactId(int id, string eventType, string codigo, int tipo, int sub_grupo, int ocorrencia)
        {
            // BINARY makes the eventType match case-sensitive, and any other row with the same
            // eventType is removed, so exactly one mapping exists.
            Gateway.Sql("DELETE FROM contactid WHERE id=@p OR BINARY eventType=@p1; INSERT INTO contactid (id, eventType, codigo, tipo, sub_grupo, ocorrencia) VALUES (@p, @p1, @p2, @p3, @p4, @p5)", id, eventType, codigo, tipo, sub_grupo, ocorrencia);
        }

        private static long Eventos(int conta, string evento)
        {
            // COUNT(*) comes back from MySQL as a long, hence the cast.
            return (long)Gateway.Sql("SELECT COUNT(*) FROM eventos_chegada WHERE conta=@p AND evento=@p1", conta.ToString(), evento);
        }

        [Fact]
        public void Alerta_de_device_monitorado_vira_evento_e_ocorrencia()
        {
            Device(6101);
            ContactId(6101, "VMD", "E130", 1, 0, 1);
            gateway.Dispositivo.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"VMD\",\"devIndex\":\"VDG-6101\",\"channelID\":\"1\"}}");

            Assert.True(Gateway.Espera(() => Eventos(6101, "E130") == 1));
            object ocorrencia = Gateway.Sql("SELECT id FROM ocorrencias WHERE conta='6101' AND concluida=0");
            Assert.NotNull(ocorrencia);
            // The stored event is expected to point at the open occurrence created for it.
            Assert.Equal(ocorrencia, Gateway.Sql("SELECT id_ocorrencia FROM eventos_chegada WHERE conta='6101'"));
            // Partition 1 is stored in the buffer as the two-digit text "01".
            Assert.Equal("01", Gateway.Sql("SELECT particao FROM eventos_buffer WHERE conta='6101' AND evento='E130'"));

            // Content-Length counts UTF-8 bytes: an accented body is read whole, and the stream stays in step.
            gateway.Dispositivo.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"VMD\",\"devIndex\":\"VDG-6101\",\"channelID\":\"1\",\"channelName\":\"Portão da Área de Serviço\"}}");
            // A count of 2 shows the accented body was read in full and the next alert was still
            // parsed.
            Assert.True(Gateway.Espera(() => Eventos(6101, "E130") == 2));
        }

        [Fact]
        public void Deteccao_de_linha_e_de_campo_levam_canal_e_regiao()
        {
            Device(6102);
            ContactId(6102, "linedetection", "E141", 5, 40, 0);
            ContactId(6103, "fielddetection", "E142", 5, 40, 0);
            gateway.Dispositivo.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"linedetection\",\"devIndex\":\"VDG-6102\",\"channelID\":\"3\",\"DetectionRegionList\":[{\"DetectionRegionEntry\":{\"regionID\":\"1\"}},{\"DetectionRegionEntry\":{\"regionID\":\"2\"}}]}}");
            gateway.Dispositivo.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"fielddetection\",\"devIndex\":\"VDG-6102\",\"channelID\":\"4\",\"DetectionRegionList\":[{\"DetectionRegionEntry\":{\"regionID\":\"5\"}}]}}");

            Assert.True(Gateway.Espera(() => Eventos(6102, "E141") == 1 && Eventos(6102, "E142") == 1));
            // channelID becomes the validator.
            Assert.Equal("3", Gateway.Sql("SELECT validador FROM eventos_chegada WHERE conta='6102' AND evento='E141'"));
            // The text names camera 3 and, for regions 1 and 2, region 2.
            Assert.Equal("Câmera 3 - Ñ Cadastrada - Região 2", Gateway.Sql("SELECT argumento FROM eventos_chegada WHERE conta='6102' AND evento='E141'"));
            Assert.Equal("4", Gateway.Sql("SELECT validador FROM eventos_chegada WHERE conta='6102' AND evento='E142'"));
            Assert.Equal("Câmera 4 - Ñ Cadastrada - Região 5", Gateway.Sql("SELECT argumento FROM eventos_chegada WHERE conta='6102' AND evento='E142'"));
        }

        [Fact]
        public void Mudanca_de_status_atualiza_devStatus()
        {
            Device(6104);
            gateway.Dispositivo.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"devStatusChanged\",\"devIndex\":\"VDG-6104\",\"status\":\"offline\"}}");

            Assert.True(Gateway.Espera(() => "offline".Equals(Gateway.Sql("SELECT devStatus FROM devices_gateway_video WHERE id=6104"))));
        }

        [Fact]
        public void Heartbeat_e_passado_adiante()
        {
            Device(6105);
            ContactId(6105, "heartBeat", "E6105", 1, 0, 0);
            ContactId(6106, "PIR", "E6106", 1, 0, 0);
            gateway.Dispositivo.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"heartBeat\",\"devIndex\":\"VDG-6105\"}}");
            gateway.Dispositivo.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"PIR\",\"devIndex\":\"VDG-6105\"}}");

            // The PIR alert is sent after the heartbeat, so once its event exists the heartbeat
            // has been handled. The pause gives a late heartbeat write time to show up.
            Assert.True(Gateway.Espera(() => Eventos(6105, "E6106") == 1));
            Thread.Sleep(500);
            // Even though heartBeat has a contactid mapping, no event may be stored for it.
            Assert.Equal(0, Eventos(6105, "E6105"));
        }

        [Fact]
        public void Alerta_de_device_desconhecido_ou_nao_monitorado_e_descartado()
        {
            Device(6107);
            Device(6108, monitoramento: 0);
            Device(6109, status_monitoramento: 0);
            ContactId(6107, "PALMismatch", "E6107", 1, 0, 0);
            // VDG-6999 has no device, 6108 has monitoramento 0 and 6109 has status_monitoramento
            // 0. Only 6107 should yield an event.
            foreach (string devIndex in new[] { "VDG-6999", "VDG-6108", "VDG-6109", "VDG-6107" })
            {
                gateway.Dispositivo.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"PALMismatch\",\"devIndex\":\"" + devIndex + "\"}}");
            }

            Assert.True(Gateway.Espera(() => Eventos(6107, "E6107") == 1));
            Thread.Sleep(500);
            // The count over all accounts confirms that none of the three others stored E6107.
            Assert.Equal(1L, Gateway.Sql("SELECT COUNT(*) FROM eventos_chegada WHERE evento='E6107'"));
        }
        [Fact]
        public void Modo_de_monitoramento_decide_se_o_alerta_segue()
        {
            // An hour before, an hour after and two hours after now, as times of day (a window may cross midnight).
            var horas = new[] { -1, 1, 2 }.Select(h => (object)DateTime.Now.AddHours(h).ToString("HH:mm:ss")).ToArray();
            // Expected: 6110 (status 0, manual) passes; 6111 (status 2, with its armed partition)
            // passes; 6112 (status 2, partition 0) is dropped; 6113 (status 3, window from -1 h to
            // +1 h) passes; 6114 (status 3, window from +1 h to +2 h) is dropped.
            var casos = new[] { (6110, 0, "monitoramento_manual=1"), (6111, 2, "id_particao=6111"), (6112, 2, "id_particao=0"),
                (6113, 3, "hora_inicio=@p1, hora_fim=@p2"),
                (6114, 3, "hora_inicio=@p2, hora_fim=@p3") };
            ContactId(6110, "PIR_6110", "E6110", 1, 0, 0);
            foreach (var (conta, status, ajuste) in casos)
            {
                Device(conta, status_monitoramento: status);
                // @p is the account and @p1..@p3 are the times. Each case uses only the parameters
                // its ajuste names.
                Gateway.Sql("UPDATE particoes SET status_=1 WHERE id=@p; UPDATE devices_gateway_video SET " + ajuste + " WHERE id=@p", new object[] { conta }.Concat(horas).ToArray());
                gateway.Dispositivo.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"PIR_6110\",\"devIndex\":\"VDG-" + conta + "\"}}");
            }

            Assert.True(Gateway.Espera(() => Eventos(6110, "E6110") + Eventos(6111, "E6110") + Eventos(6113, "E6110") == 3));
            Thread.Sleep(500);
            // A total of 3 confirms that 6112 and 6114 stored nothing.
            Assert.Equal(3L, Gateway.Sql("SELECT COUNT(*) FROM eventos_chegada WHERE evento='E6110'"));
        }
        [Fact]
        public void Exe_iniciado_como_pelo_supervisor_grava_o_alerta()
        {
            // A second gateway with other credentials, so only a program that read the updated
            // configuracoes can subscribe to it.
            var outro = new GatewayVideo(0, "operador", "outra");
            Device(6120);
            ContactId(6120, "diskfull", "E6120", 1, 0, 0);
            Gateway.Sql("UPDATE configuracoes SET DeviceGateway_http=@p, DeviceGateway_usuario='operador', DeviceGateway_senha='outra'", outro.Porta);
            // Runs the built executable under mono from the test output folder. Output is read
            // asynchronously so the pipe buffer cannot fill and block the program.
            var inicio = new ProcessStartInfo("mono", "VideoDeviceGateway.exe") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            using (var programa = Process.Start(inicio))
            {
                try
                {
                    programa.BeginOutputReadLine();
                    Assert.True(Gateway.Espera(() => outro.Inscricoes > 0));
                    outro.EnviaAlerta("{\"EventNotificationAlert\":{\"eventType\":\"diskfull\",\"devIndex\":\"VDG-6120\"}}");
                    Assert.True(Gateway.Espera(() => Eventos(6120, "E6120") == 1));
                }
                finally
                {
                    // The process is killed in finally even when an assertion fails.
                    programa.Kill();
                }
            }
        }
    }
}
