/*
 * Two database-backed tests of Funcoes_Gateway. The first sets a video device's status by its
 * devIndex. The second feeds a region event and checks three things: an occurrence opens, the
 * arrival event links to it, and a frame is captured and saved. For that, a loopback HttpListener
 * acts as the image server: it answers one request with a generated JPEG and records the key it
 * was asked with. The Banco helpers seed the configuration and the gateway, camera and entry rows
 * before the call.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading;
using Xunit;

namespace Funcoes.Tests
{
    public class GatewayTests
    {
        [Fact]
        public void Status_do_dispositivo_e_gravado_pelo_devIndex()
        {
            // Clearing by both id and devIndex lets the insert succeed on a rerun, and the row
            // starts offline so the change to online is visible.
            Banco.Exec("DELETE FROM devices_gateway_video WHERE id=1009 OR devIndex='DEV1009'");
            Banco.Exec("INSERT INTO devices_gateway_video(id, devIndex, ativo, devStatus) VALUES (1009, 'DEV1009', 1, 'offline')");

            new Funcoes_Gateway().atualizaStatusDevice("DEV1009", "online");

            Assert.Equal("online", Banco.Valor("SELECT devStatus FROM devices_gateway_video WHERE id=1009"));
        }

        [Fact]
        public void Evento_de_regiao_abre_ocorrencia_e_captura_frame_com_a_chave_configurada()
        {
            // Written by the listener thread and read after the call; it stays null if no request
            // arrives.
            string chave = null;
            byte[] jpeg;
            using (var bmp = new Bitmap(64, 48))
            using (var ms = new MemoryStream()) { bmp.Save(ms, ImageFormat.Jpeg); jpeg = ms.ToArray(); }
            int porta = Banco.PortaLivre();
            var hls = new HttpListener();
            hls.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            hls.Start();
            new Thread(() =>
            {
                try
                {
                    // Serves exactly one request: it keeps the key query parameter and answers
                    // with the JPEG. The empty catch lets GetContext end quietly when the finally
                    // block closes the listener.
                    var ctx = hls.GetContext();
                    chave = ctx.Request.QueryString["key"];
                    ctx.Response.OutputStream.Write(jpeg, 0, jpeg.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            string pasta = Path.Combine(Path.GetTempPath(), "frames1010");
            Directory.CreateDirectory(pasta);
            try
            {
                // Columns and values pair up in order: capture on, not every event, this loopback
                // host and port, the key to expect, and the temp folder as the capture directory.
                Banco.Configuracoes("imagens_capturar_frame, imagens_monitoramento_todos_eventos, imagens_server_hostname, imagens_port, imagens_key, imagens_hls_diretorio_captura_frame",
                    1, 0, "127.0.0.1", porta, "chave1010", pasta);
                Banco.Cliente(1010);
                Banco.ContactId("E1140", 5, 40, 1, "regiao1010");
                // These rows chain gateway 1010 to host 1010, then to camera channel 2 'Portao',
                // an entry on that channel for event type regiao1010, and zone 4 'Garagem' with
                // capture on. The call below uses the same channel and zone.
                Banco.Exec("REPLACE INTO clientes_cftv_host(id, gateway_id) VALUES (1010, 1010)");
                Banco.Exec("REPLACE INTO clientes_cftv_cameras(id, id_dvr, camera_id, descricao) VALUES (1010, 1010, 2, 'Portao')");
                Banco.Exec("REPLACE INTO imagens_monitoramento_entradas(id, id_dipositivo, channel, tipo_evento) VALUES (1010, 1010, 2, 'regiao1010')");
                Banco.Exec("REPLACE INTO imagens_monitoramento_entradas_eventos(id, id_entrada, id_zona, descricao, captura_frame) VALUES (1010, 1010, 4, 'Garagem', 1)");
                // The photo description is the camera description, ' - ', then the zone
                // description, so old rows with it are removed before counting.
                Banco.Exec("DELETE FROM fotos_ocorrencias WHERE descricao='Portao - Garagem'");

                new Funcoes_Gateway().add_evento_imagens(1010, "1010", "regiao1010", "1", "2", 4, "Gateway", "L1", "0");

                object oc = Banco.Valor("SELECT id FROM ocorrencias WHERE conta='1010' AND tipo=1 AND concluida=0");
                Assert.NotNull(oc);
                Assert.Equal(oc, Banco.Valor("SELECT id_ocorrencia FROM eventos_chegada WHERE conta='1010' AND evento='E1140' AND particao='01' AND validador=2 AND argumento='Portao - Garagem'"));
                // Checked through Banco.Espera with the expected value rather than by a single
                // read.
                object imagem = Banco.Espera(1L, "SELECT COUNT(*) FROM fotos_ocorrencias WHERE descricao='Portao - Garagem'");
                Assert.Equal(1L, Convert.ToInt64(imagem));
                Assert.Equal("chave1010", chave);
                // The saved file is named by the imagem column plus .jpg, inside the configured
                // folder.
                Assert.True(File.Exists(Path.Combine(pasta, Banco.Valor("SELECT imagem FROM fotos_ocorrencias WHERE descricao='Portao - Garagem'") + ".jpg")));
            }
            finally { hls.Close(); }
        }
    }
}
