-- Schema of the server's database (MariaDB, lower_case_table_names=1). Loaded by setup.sh.
-- Every table and column below is named by the code's SQL; types are the plainest the code's reads accept.

DROP TABLE IF EXISTS clientes;
CREATE TABLE clientes (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  conta VARCHAR(20) NOT NULL DEFAULT '',
  ativo INT NOT NULL DEFAULT 0,
  modo_auto_teste INT NOT NULL DEFAULT 0,
  viajando INT NOT NULL DEFAULT 0,
  manutencao INT NOT NULL DEFAULT 0,
  em_observacao INT NOT NULL DEFAULT 0,
  evento_teste VARCHAR(100) NOT NULL DEFAULT '',
  nome_fantazia VARCHAR(100) NOT NULL DEFAULT '',
  observacao VARCHAR(100) NOT NULL DEFAULT '',
  agenda_abertura_fechamento INT NOT NULL DEFAULT 0,
  agenda_em_feriados INT NOT NULL DEFAULT 0,
  agenda_em_feriados_municipais INT NOT NULL DEFAULT 0,
  agenda_permite_tolerancia INT NOT NULL DEFAULT 0,
  agenda_horario_feriados TINYINT(1) NOT NULL DEFAULT 0,
  agenda_ferias_viagens TINYINT(1) NOT NULL DEFAULT 0,
  agenda_acesso_usuarios TINYINT(1) NOT NULL DEFAULT 0,
  agenda_tolerancia_entrada INT NOT NULL DEFAULT 0,
  agenda_tolerancia_saida INT NOT NULL DEFAULT 0,
  detecta_numero_particao TINYINT(1) NOT NULL DEFAULT 0,
  enviar_email TINYINT(1) NOT NULL DEFAULT 0,
  email_fora_agenda TINYINT(1) NOT NULL DEFAULT 0,
  email_alarmes TINYINT(1) NOT NULL DEFAULT 0,
  email_desarmado TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notificacoes TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notificacoes_atrasos TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notiticacoes_atrasos_resposta TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notificacoes_alarmes TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notificacoes_alarmes_resposta TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notificacoes_acessos TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notificacoes_acessos_reposta TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notificacoes_especiais TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notificacoes_especiais_resposta TINYINT(1) NOT NULL DEFAULT 0,
  enviar_notificacoes_financeiras TINYINT(1) NOT NULL DEFAULT 0,
  enviar_sms TINYINT(1) NOT NULL DEFAULT 0,
  enviar_sms_complemento TINYINT(1) NOT NULL DEFAULT 0,
  enviar_sms_atrasos TINYINT(1) NOT NULL DEFAULT 0,
  enviar_sms_acessos TINYINT(1) NOT NULL DEFAULT 0,
  enviar_sms_alarmes TINYINT(1) NOT NULL DEFAULT 0,
  enviar_sms_especiais TINYINT(1) NOT NULL DEFAULT 0,
  monitoramento_compartilhado TINYINT(1) NOT NULL DEFAULT 0,
  monitoramento_compartilhado_tempo_callback INT NOT NULL DEFAULT 0,
  endereco VARCHAR(100) NOT NULL DEFAULT '',
  numero VARCHAR(100) NOT NULL DEFAULT '',
  bairro VARCHAR(100) NOT NULL DEFAULT '',
  cidade VARCHAR(100) NOT NULL DEFAULT '',
  uf VARCHAR(100) NOT NULL DEFAULT '',
  cep VARCHAR(100) NOT NULL DEFAULT '',
  complemento VARCHAR(100) NOT NULL DEFAULT '',
  ponto_referencia VARCHAR(100) NOT NULL DEFAULT '',
  ac INT NOT NULL DEFAULT 0,
  bat INT NOT NULL DEFAULT 0,
  sirene INT NOT NULL DEFAULT 0,
  falha INT NOT NULL DEFAULT 0,
  falha_linha INT NOT NULL DEFAULT 0,
  falha_radio INT NOT NULL DEFAULT 0,
  falha_ip INT NOT NULL DEFAULT 0,
  falha_gprs INT NOT NULL DEFAULT 0,
  falha_bateria_rf INT NOT NULL DEFAULT 0,
  relogio INT NOT NULL DEFAULT 0,
  modulos INT NOT NULL DEFAULT 0,
  comunicacao INT NOT NULL DEFAULT 0,
  data_status_falha_ac DATETIME NULL DEFAULT NULL,
  data_status_falha_bateria DATETIME NULL DEFAULT NULL,
  data_status_falha_sirene DATETIME NULL DEFAULT NULL,
  data_status_falha_sistema DATETIME NULL DEFAULT NULL,
  data_status_falha_linha DATETIME NULL DEFAULT NULL,
  data_status_falha_radio DATETIME NULL DEFAULT NULL,
  data_status_falha_ip DATETIME NULL DEFAULT NULL,
  data_status_falha_gprs DATETIME NULL DEFAULT NULL,
  data_status_falha_bateria_rf DATETIME NULL DEFAULT NULL,
  data_status_falha_relogio DATETIME NULL DEFAULT NULL,
  data_status_falha_modulos DATETIME NULL DEFAULT NULL,
  data_status_falha_comunicacao DATETIME NULL DEFAULT NULL,
  ip INT NOT NULL DEFAULT 0,
  gprs INT NOT NULL DEFAULT 0,
  cerca INT NOT NULL DEFAULT 0,
  cerca_status INT NOT NULL DEFAULT 0,
  cerca_eletrica_permissao_ativa INT NOT NULL DEFAULT 0,
  cerca_eletrica_permissao_desativa INT NOT NULL DEFAULT 0,
  libera_download INT NOT NULL DEFAULT 0,
  ultimo_teste DATETIME NULL DEFAULT NULL,
  bat_nivel VARCHAR(20) NOT NULL DEFAULT '',
  gprs_nivel_sinal INT NOT NULL DEFAULT 0,
  via_conexao INT NOT NULL DEFAULT 0,
  ip_conexao INT NOT NULL DEFAULT 0,
  sim_card INT NOT NULL DEFAULT 0,
  status_saida_auxiliar INT NOT NULL DEFAULT 0,
  status_ip_destino_1 INT NOT NULL DEFAULT 0,
  status_ip_destino_2 INT NOT NULL DEFAULT 0,
  status_Servidor_DNS INT NOT NULL DEFAULT 0,
  status_cabo_rede INT NOT NULL DEFAULT 0,
  status_modulo_celular INT NOT NULL DEFAULT 0,
  status_sms INT NOT NULL DEFAULT 0,
  status_ethernet INT NOT NULL DEFAULT 0,
  status_curto INT NOT NULL DEFAULT 0,
  status_bateria_invertida_curto INT NOT NULL DEFAULT 0,
  status_AC_teclado INT NOT NULL DEFAULT 0,
  status_supervisao_sensor INT NOT NULL DEFAULT 0,
  status_senha_wifi INT NOT NULL DEFAULT 0,
  status_falha_atenticacao_wifi INT NOT NULL DEFAULT 0,
  status_SSID_wifi_n_encontrado INT NOT NULL DEFAULT 0,
  status_conflito_ip INT NOT NULL DEFAULT 0,
  status_falha_barramento INT NOT NULL DEFAULT 0,
  status_falha_DDNS INT NOT NULL DEFAULT 0,
  status_modulo_ethernet INT NOT NULL DEFAULT 0,
  status_falha_sinal_operadora INT NOT NULL DEFAULT 0,
  status_falha_tamper INT NOT NULL DEFAULT 0,
  status_falha_chip_celular INT NOT NULL DEFAULT 0,
  status_falha_DHCP INT NOT NULL DEFAULT 0,
  status_falha_teclado INT NOT NULL DEFAULT 0,
  status_supervisao_PGM INT NOT NULL DEFAULT 0,
  status_supervisao_sirene INT NOT NULL DEFAULT 0,
  status_download INT NOT NULL DEFAULT 0,
  status_supervisao INT NOT NULL DEFAULT 0,
  data_status_saida_auxiliar DATETIME NULL DEFAULT NULL,
  data_status_ip_destino_1 DATETIME NULL DEFAULT NULL,
  data_status_ip_destino_2 DATETIME NULL DEFAULT NULL,
  data_status_Servidor_DNS DATETIME NULL DEFAULT NULL,
  data_status_cabo_rede DATETIME NULL DEFAULT NULL,
  data_status_modulo_celular DATETIME NULL DEFAULT NULL,
  data_status_sms DATETIME NULL DEFAULT NULL,
  data_status_ethernet DATETIME NULL DEFAULT NULL,
  date_status_curto DATETIME NULL DEFAULT NULL,
  data_status_bateria_invertida_curto DATETIME NULL DEFAULT NULL,
  date_status_AC_teclado DATETIME NULL DEFAULT NULL,
  date_status_supervisao_sensor DATETIME NULL DEFAULT NULL,
  data_status_senha_wifi DATETIME NULL DEFAULT NULL,
  data_status_falha_atenticacao_wifi DATETIME NULL DEFAULT NULL,
  data_status_SSID_wifi_n_encontrado DATETIME NULL DEFAULT NULL,
  data_status_conflito_ip DATETIME NULL DEFAULT NULL,
  data_status_falha_barramento DATETIME NULL DEFAULT NULL,
  data_status_falha_DDNS DATETIME NULL DEFAULT NULL,
  data_status_modulo_ethernet DATETIME NULL DEFAULT NULL,
  data_status_falha_sinal_operadora DATETIME NULL DEFAULT NULL,
  data_status_falha_tamper DATETIME NULL DEFAULT NULL,
  data_status_falha_chip_celular DATETIME NULL DEFAULT NULL,
  data_status_falha_DHCP DATETIME NULL DEFAULT NULL,
  data_status_falha_teclado DATETIME NULL DEFAULT NULL,
  data_status_supervisao_PGM DATETIME NULL DEFAULT NULL,
  data_status_supervisao_sirene DATETIME NULL DEFAULT NULL,
  data_status_download DATETIME NULL DEFAULT NULL,
  data_status_supervisao DATETIME NULL DEFAULT NULL,
  data_hora_painel VARCHAR(100) NOT NULL DEFAULT '',
  ultima_tela_monitorar DATETIME NULL DEFAULT NULL,
  ultimo_keep_live DATETIME NULL DEFAULT NULL,
  ultima_conexao DATETIME NULL DEFAULT NULL,
  host VARCHAR(100) NOT NULL DEFAULT '',
  porta VARCHAR(20) NOT NULL DEFAULT '',
  GuidConexao VARCHAR(40) NOT NULL DEFAULT '',
  cliente_ip INT NOT NULL DEFAULT 0,
  tipo_mod_ip INT NOT NULL DEFAULT 0,
  status_conexao_ip INT NOT NULL DEFAULT 0,
  jfl_modelo VARCHAR(100) NOT NULL DEFAULT '',
  jfl_versao VARCHAR(100) NOT NULL DEFAULT '',
  jfl_operadora VARCHAR(100) NOT NULL DEFAULT '',
  IMEI VARCHAR(100) NOT NULL DEFAULT '',
  MAC VARCHAR(100) NOT NULL DEFAULT '',
  NUMERO_SERIE VARCHAR(100) NOT NULL DEFAULT '',
  comando_tcp VARCHAR(100) NOT NULL DEFAULT '',
  senha_master VARCHAR(100) NOT NULL DEFAULT '',
  senha_retorno VARCHAR(100) NOT NULL DEFAULT '',
  permite_automacao_remota INT NULL DEFAULT 0,
  permite_controle_remoto INT NULL DEFAULT 0,
  jfl_keep_live INT NOT NULL DEFAULT 0,
  Supervisao_Keep_live INT NOT NULL DEFAULT 0,
  key_id_ativo INT NOT NULL DEFAULT 0,
  key_id_status INT NOT NULL DEFAULT 0,
  key_id_ultima_comunicacao DATETIME NULL DEFAULT NULL,
  sem_supervisao INT NOT NULL DEFAULT 0,
  enviar_relatorio_automaticamente INT NOT NULL DEFAULT 0,
  periodo_envio_relatorio INT NOT NULL DEFAULT 0,
  relatorio_automatico_ultimo_envio DATETIME NULL DEFAULT NULL,
  relatorio_automatico_comecar_em DATETIME NULL DEFAULT NULL,
  manutencao_programada INT NOT NULL DEFAULT 0,
  manutencao_programada_comunicacao INT NOT NULL DEFAULT 0,
  manutencao_programada_contatos INT NOT NULL DEFAULT 0,
  manutencao_programada_observacao INT NOT NULL DEFAULT 0,
  manutencao_programada_periodo INT NOT NULL DEFAULT 0,
  manutencao_programada_sistema INT NOT NULL DEFAULT 0,
  manutencao_programada_ultima DATETIME NULL DEFAULT NULL,
  manutencao_programada_comecar_em DATETIME NULL DEFAULT NULL
);

DROP TABLE IF EXISTS particoes;
CREATE TABLE particoes (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  numero_particao INT NOT NULL DEFAULT 0,
  descricao VARCHAR(100) NOT NULL DEFAULT '',
  status_ INT NOT NULL DEFAULT 0,
  alarme INT NOT NULL DEFAULT 0,
  ultimo_usuario INT NOT NULL DEFAULT 0,
  ultimo_acesso DATETIME NULL DEFAULT NULL,
  permissao_desarma INT NOT NULL DEFAULT 0,
  permissao_armar INT NOT NULL DEFAULT 0,
  permissao_armar_stay INT NOT NULL DEFAULT 0,
  permissao_armar_away INT NOT NULL DEFAULT 0,
  particao_pronta INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS zonas;
CREATE TABLE zonas (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  id_particao INT NOT NULL DEFAULT 0,
  zona INT NOT NULL DEFAULT 0,
  tipo INT NOT NULL DEFAULT 0,
  descricao VARCHAR(100) NOT NULL DEFAULT '',
  url_camera VARCHAR(100) NOT NULL DEFAULT '',
  camera INT NOT NULL DEFAULT 0,
  silencioso INT NOT NULL DEFAULT 0,
  temporizado INT NOT NULL DEFAULT 0,
  panico INT NOT NULL DEFAULT 0,
  ronda INT NOT NULL DEFAULT 0,
  status_alarme INT NOT NULL DEFAULT 0,
  status_zona INT NOT NULL DEFAULT 0,
  permissao_anula INT NOT NULL DEFAULT 0,
  ativa INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS tipo_zona;
CREATE TABLE tipo_zona (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Tipo_sensor VARCHAR(100) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS usuarios;
CREATE TABLE usuarios (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  id_usuario INT NOT NULL DEFAULT 0,
  usuario INT NOT NULL DEFAULT 0,
  nome VARCHAR(100) NOT NULL DEFAULT '',
  funcao VARCHAR(100) NOT NULL DEFAULT '',
  email VARCHAR(100) NOT NULL DEFAULT '',
  alertar_acesso TINYINT(1) NOT NULL DEFAULT 0,
  coacao TINYINT(1) NOT NULL DEFAULT 0,
  enviar_alerta_acesso_app TINYINT(1) NOT NULL DEFAULT 0,
  permitir_acesso_fora_agenda TINYINT(1) NOT NULL DEFAULT 0,
  recebe_sms TINYINT(1) NOT NULL DEFAULT 0,
  tem_agenda_personalizada TINYINT(1) NOT NULL DEFAULT 0,
  app_monitora TINYINT(1) NOT NULL DEFAULT 0,
  recebe_notificacao INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS key_id_equipamentos;
CREATE TABLE key_id_equipamentos (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  moni_id INT NOT NULL DEFAULT 0,
  modelo VARCHAR(100) NOT NULL DEFAULT '',
  nome VARCHAR(100) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS ocorrencias;
CREATE TABLE ocorrencias (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  tipo INT NOT NULL DEFAULT 0,
  status INT NOT NULL DEFAULT 0,
  data_inicio DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  id_cliente INT NOT NULL DEFAULT 0,
  conta VARCHAR(20) NOT NULL DEFAULT '',
  particao INT NOT NULL DEFAULT 0,
  falha_ac INT NOT NULL DEFAULT 0,
  falha_bateria INT NOT NULL DEFAULT 0,
  falha_sirene INT NOT NULL DEFAULT 0,
  falha_linha INT NOT NULL DEFAULT 0,
  falha_comunicacao INT NOT NULL DEFAULT 0,
  falha_sistema INT NOT NULL DEFAULT 0,
  concluida TINYINT(1) NOT NULL DEFAULT 0,
  na_tela TINYINT(1) NOT NULL DEFAULT 0,
  auto_atendimento TINYINT(1) NOT NULL DEFAULT 0,
  espera_proximo_desarme TINYINT(1) NOT NULL DEFAULT 0,
  permanencia INT NOT NULL DEFAULT 0,
  tempo_permanencia INT NOT NULL DEFAULT 0,
  inicio_permanencia DATETIME NULL DEFAULT NULL,
  data_fechamento_ocorrencia DATETIME NULL DEFAULT NULL,
  alerta INT NOT NULL DEFAULT 0,
  fotos INT NOT NULL DEFAULT 0,
  video INT NOT NULL DEFAULT 0,
  video_uri INT NOT NULL DEFAULT 0,
  falso INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS ocorrencias_removidas;
CREATE TABLE ocorrencias_removidas (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  conta VARCHAR(20) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS contactid;
CREATE TABLE contactid (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  codigo VARCHAR(20) NOT NULL DEFAULT '',
  eventType VARCHAR(100) NOT NULL DEFAULT '',
  descricao VARCHAR(100) NOT NULL DEFAULT '',
  tipo INT NOT NULL DEFAULT 0,
  sub_grupo INT NOT NULL DEFAULT 0,
  ocorrencia INT NOT NULL DEFAULT 0,
  ordem_servico INT NOT NULL DEFAULT 0,
  prioridade INT NOT NULL DEFAULT 0,
  protocolo INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS eventos_chegada;
CREATE TABLE eventos_chegada (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  id_ocorrencia INT NOT NULL DEFAULT 0,
  data DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  conta VARCHAR(20) NOT NULL DEFAULT '',
  evento VARCHAR(20) NOT NULL DEFAULT '',
  particao VARCHAR(20) NOT NULL DEFAULT '',
  validador VARCHAR(255) NOT NULL DEFAULT '',
  decodificadora VARCHAR(100) NOT NULL DEFAULT '',
  linha VARCHAR(100) NULL DEFAULT '',
  argumento VARCHAR(255) NOT NULL DEFAULT '',
  tipo INT NOT NULL DEFAULT 0,
  som INT NOT NULL DEFAULT 0,
  contador VARCHAR(20) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS eventos_buffer;
CREATE TABLE eventos_buffer (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  id_ocorrencia INT NOT NULL DEFAULT 0,
  data DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  conta VARCHAR(20) NOT NULL DEFAULT '',
  evento VARCHAR(20) NOT NULL DEFAULT '',
  particao VARCHAR(20) NOT NULL DEFAULT '',
  validador VARCHAR(255) NOT NULL DEFAULT '',
  decodificadora VARCHAR(100) NOT NULL DEFAULT '',
  linha VARCHAR(100) NULL DEFAULT '',
  argumento VARCHAR(255) NOT NULL DEFAULT '',
  tipo INT NOT NULL DEFAULT 0,
  som INT NOT NULL DEFAULT 0,
  contador VARCHAR(20) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS fotos_ocorrencias;
CREATE TABLE fotos_ocorrencias (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_ocorrencia INT NOT NULL DEFAULT 0,
  id_fiscal INT NOT NULL DEFAULT 0,
  data DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  imagem VARCHAR(100) NOT NULL DEFAULT '',
  descricao VARCHAR(255) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS agenda;
CREATE TABLE agenda (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  numero_particao INT NOT NULL DEFAULT 0,
  dia INT NOT NULL DEFAULT 0,
  `0000` INT NOT NULL DEFAULT 0,
  `0010` INT NOT NULL DEFAULT 0,
  `0020` INT NOT NULL DEFAULT 0,
  `0030` INT NOT NULL DEFAULT 0,
  `0040` INT NOT NULL DEFAULT 0,
  `0050` INT NOT NULL DEFAULT 0,
  `0100` INT NOT NULL DEFAULT 0,
  `0110` INT NOT NULL DEFAULT 0,
  `0120` INT NOT NULL DEFAULT 0,
  `0130` INT NOT NULL DEFAULT 0,
  `0140` INT NOT NULL DEFAULT 0,
  `0150` INT NOT NULL DEFAULT 0,
  `0200` INT NOT NULL DEFAULT 0,
  `0210` INT NOT NULL DEFAULT 0,
  `0220` INT NOT NULL DEFAULT 0,
  `0230` INT NOT NULL DEFAULT 0,
  `0240` INT NOT NULL DEFAULT 0,
  `0250` INT NOT NULL DEFAULT 0,
  `0300` INT NOT NULL DEFAULT 0,
  `0310` INT NOT NULL DEFAULT 0,
  `0320` INT NOT NULL DEFAULT 0,
  `0330` INT NOT NULL DEFAULT 0,
  `0340` INT NOT NULL DEFAULT 0,
  `0350` INT NOT NULL DEFAULT 0,
  `0400` INT NOT NULL DEFAULT 0,
  `0410` INT NOT NULL DEFAULT 0,
  `0420` INT NOT NULL DEFAULT 0,
  `0430` INT NOT NULL DEFAULT 0,
  `0440` INT NOT NULL DEFAULT 0,
  `0450` INT NOT NULL DEFAULT 0,
  `0500` INT NOT NULL DEFAULT 0,
  `0510` INT NOT NULL DEFAULT 0,
  `0520` INT NOT NULL DEFAULT 0,
  `0530` INT NOT NULL DEFAULT 0,
  `0540` INT NOT NULL DEFAULT 0,
  `0550` INT NOT NULL DEFAULT 0,
  `0600` INT NOT NULL DEFAULT 0,
  `0610` INT NOT NULL DEFAULT 0,
  `0620` INT NOT NULL DEFAULT 0,
  `0630` INT NOT NULL DEFAULT 0,
  `0640` INT NOT NULL DEFAULT 0,
  `0650` INT NOT NULL DEFAULT 0,
  `0700` INT NOT NULL DEFAULT 0,
  `0710` INT NOT NULL DEFAULT 0,
  `0720` INT NOT NULL DEFAULT 0,
  `0730` INT NOT NULL DEFAULT 0,
  `0740` INT NOT NULL DEFAULT 0,
  `0750` INT NOT NULL DEFAULT 0,
  `0800` INT NOT NULL DEFAULT 0,
  `0810` INT NOT NULL DEFAULT 0,
  `0820` INT NOT NULL DEFAULT 0,
  `0830` INT NOT NULL DEFAULT 0,
  `0840` INT NOT NULL DEFAULT 0,
  `0850` INT NOT NULL DEFAULT 0,
  `0900` INT NOT NULL DEFAULT 0,
  `0910` INT NOT NULL DEFAULT 0,
  `0920` INT NOT NULL DEFAULT 0,
  `0930` INT NOT NULL DEFAULT 0,
  `0940` INT NOT NULL DEFAULT 0,
  `0950` INT NOT NULL DEFAULT 0,
  `1000` INT NOT NULL DEFAULT 0,
  `1010` INT NOT NULL DEFAULT 0,
  `1020` INT NOT NULL DEFAULT 0,
  `1030` INT NOT NULL DEFAULT 0,
  `1040` INT NOT NULL DEFAULT 0,
  `1050` INT NOT NULL DEFAULT 0,
  `1100` INT NOT NULL DEFAULT 0,
  `1110` INT NOT NULL DEFAULT 0,
  `1120` INT NOT NULL DEFAULT 0,
  `1130` INT NOT NULL DEFAULT 0,
  `1140` INT NOT NULL DEFAULT 0,
  `1150` INT NOT NULL DEFAULT 0,
  `1200` INT NOT NULL DEFAULT 0,
  `1210` INT NOT NULL DEFAULT 0,
  `1220` INT NOT NULL DEFAULT 0,
  `1230` INT NOT NULL DEFAULT 0,
  `1240` INT NOT NULL DEFAULT 0,
  `1250` INT NOT NULL DEFAULT 0,
  `1300` INT NOT NULL DEFAULT 0,
  `1310` INT NOT NULL DEFAULT 0,
  `1320` INT NOT NULL DEFAULT 0,
  `1330` INT NOT NULL DEFAULT 0,
  `1340` INT NOT NULL DEFAULT 0,
  `1350` INT NOT NULL DEFAULT 0,
  `1400` INT NOT NULL DEFAULT 0,
  `1410` INT NOT NULL DEFAULT 0,
  `1420` INT NOT NULL DEFAULT 0,
  `1430` INT NOT NULL DEFAULT 0,
  `1440` INT NOT NULL DEFAULT 0,
  `1450` INT NOT NULL DEFAULT 0,
  `1500` INT NOT NULL DEFAULT 0,
  `1510` INT NOT NULL DEFAULT 0,
  `1520` INT NOT NULL DEFAULT 0,
  `1530` INT NOT NULL DEFAULT 0,
  `1540` INT NOT NULL DEFAULT 0,
  `1550` INT NOT NULL DEFAULT 0,
  `1600` INT NOT NULL DEFAULT 0,
  `1610` INT NOT NULL DEFAULT 0,
  `1620` INT NOT NULL DEFAULT 0,
  `1630` INT NOT NULL DEFAULT 0,
  `1640` INT NOT NULL DEFAULT 0,
  `1650` INT NOT NULL DEFAULT 0,
  `1700` INT NOT NULL DEFAULT 0,
  `1710` INT NOT NULL DEFAULT 0,
  `1720` INT NOT NULL DEFAULT 0,
  `1730` INT NOT NULL DEFAULT 0,
  `1740` INT NOT NULL DEFAULT 0,
  `1750` INT NOT NULL DEFAULT 0,
  `1800` INT NOT NULL DEFAULT 0,
  `1810` INT NOT NULL DEFAULT 0,
  `1820` INT NOT NULL DEFAULT 0,
  `1830` INT NOT NULL DEFAULT 0,
  `1840` INT NOT NULL DEFAULT 0,
  `1850` INT NOT NULL DEFAULT 0,
  `1900` INT NOT NULL DEFAULT 0,
  `1910` INT NOT NULL DEFAULT 0,
  `1920` INT NOT NULL DEFAULT 0,
  `1930` INT NOT NULL DEFAULT 0,
  `1940` INT NOT NULL DEFAULT 0,
  `1950` INT NOT NULL DEFAULT 0,
  `2000` INT NOT NULL DEFAULT 0,
  `2010` INT NOT NULL DEFAULT 0,
  `2020` INT NOT NULL DEFAULT 0,
  `2030` INT NOT NULL DEFAULT 0,
  `2040` INT NOT NULL DEFAULT 0,
  `2050` INT NOT NULL DEFAULT 0,
  `2100` INT NOT NULL DEFAULT 0,
  `2110` INT NOT NULL DEFAULT 0,
  `2120` INT NOT NULL DEFAULT 0,
  `2130` INT NOT NULL DEFAULT 0,
  `2140` INT NOT NULL DEFAULT 0,
  `2150` INT NOT NULL DEFAULT 0,
  `2200` INT NOT NULL DEFAULT 0,
  `2210` INT NOT NULL DEFAULT 0,
  `2220` INT NOT NULL DEFAULT 0,
  `2230` INT NOT NULL DEFAULT 0,
  `2240` INT NOT NULL DEFAULT 0,
  `2250` INT NOT NULL DEFAULT 0,
  `2300` INT NOT NULL DEFAULT 0,
  `2310` INT NOT NULL DEFAULT 0,
  `2320` INT NOT NULL DEFAULT 0,
  `2330` INT NOT NULL DEFAULT 0,
  `2340` INT NOT NULL DEFAULT 0,
  `2350` INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS feriados;
CREATE TABLE feriados (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Data VARCHAR(5) NOT NULL DEFAULT '',
  Descricao VARCHAR(100) NOT NULL DEFAULT '',
  municipal INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS modelos_mensagens;
CREATE TABLE modelos_mensagens (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  texto VARCHAR(1000) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS pgm;
CREATE TABLE pgm (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  conta VARCHAR(20) NOT NULL DEFAULT '',
  PGM INT NOT NULL DEFAULT 0,
  status_ INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS tipo_modulo_ip;
CREATE TABLE tipo_modulo_ip (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  tipo INT NOT NULL DEFAULT 0,
  descricao VARCHAR(100) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS modelos_jfl;
CREATE TABLE modelos_jfl (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  codigo VARCHAR(20) NOT NULL DEFAULT '',
  controle_pgm INT NOT NULL DEFAULT 0,
  controle_remoto INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS modelos_callazo;
CREATE TABLE modelos_callazo (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  codigo VARCHAR(20) NOT NULL DEFAULT '',
  controle_pgm INT NOT NULL DEFAULT 0,
  controle_remoto INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS modulos_pendentes;
CREATE TABLE modulos_pendentes (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  data DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  host VARCHAR(100) NOT NULL DEFAULT '',
  IMEI VARCHAR(100) NOT NULL DEFAULT '',
  MAC VARCHAR(100) NOT NULL DEFAULT '',
  NUMERO_SERIE VARCHAR(100) NOT NULL DEFAULT '',
  Conta VARCHAR(100) NOT NULL DEFAULT '',
  tipo VARCHAR(100) NOT NULL DEFAULT '',
  modelo VARCHAR(100) NOT NULL DEFAULT '',
  versao VARCHAR(100) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS devices_gateway_video;
CREATE TABLE devices_gateway_video (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ativo INT NOT NULL DEFAULT 0,
  id_cliente INT NOT NULL DEFAULT 0,
  id_particao INT NOT NULL DEFAULT 0,
  deviceName VARCHAR(100) NOT NULL DEFAULT '',
  protocolType VARCHAR(100) NOT NULL DEFAULT '',
  EhomeID VARCHAR(100) NOT NULL DEFAULT '',
  EhomeKey VARCHAR(100) NOT NULL DEFAULT '',
  devType VARCHAR(100) NOT NULL DEFAULT '',
  devIndex VARCHAR(100) NOT NULL DEFAULT '',
  devMode VARCHAR(100) NOT NULL DEFAULT '',
  serialNumber VARCHAR(100) NOT NULL DEFAULT '',
  firmwareVersion VARCHAR(100) NOT NULL DEFAULT '',
  devStatus VARCHAR(100) NOT NULL DEFAULT '',
  videoChannelNum INT NOT NULL DEFAULT 0,
  video TINYINT(1) NOT NULL DEFAULT 0,
  monitoramento TINYINT(1) NOT NULL DEFAULT 0,
  monitoramento_manual TINYINT(1) NOT NULL DEFAULT 0,
  status_monitoramento INT NOT NULL DEFAULT 0,
  hora_inicio TIME NOT NULL DEFAULT '00:00:00',
  hora_fim TIME NOT NULL DEFAULT '23:59:59'
);

DROP TABLE IF EXISTS clientes_cftv_host;
CREATE TABLE clientes_cftv_host (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  gateway_id INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS clientes_cftv_cameras;
CREATE TABLE clientes_cftv_cameras (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_dvr INT NOT NULL DEFAULT 0,
  camera_id INT NOT NULL DEFAULT 0,
  descricao VARCHAR(100) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS imagens_monitoramento_entradas;
CREATE TABLE imagens_monitoramento_entradas (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_dipositivo INT NOT NULL DEFAULT 0,
  channel INT NOT NULL DEFAULT 0,
  tipo_evento VARCHAR(100) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS imagens_monitoramento_entradas_eventos;
CREATE TABLE imagens_monitoramento_entradas_eventos (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_entrada INT NOT NULL DEFAULT 0,
  id_zona INT NOT NULL DEFAULT 0,
  descricao VARCHAR(100) NOT NULL DEFAULT '',
  captura_frame TINYINT(1) NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS ordens_servico;
CREATE TABLE ordens_servico (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  data_entrada DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  data_agenda DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  agenda INT NOT NULL DEFAULT 0,
  id_usuario INT NOT NULL DEFAULT 0,
  descricao_chamado TEXT NOT NULL DEFAULT '',
  nome_cliente VARCHAR(100) NOT NULL DEFAULT '',
  endereco VARCHAR(100) NOT NULL DEFAULT '',
  bairro VARCHAR(100) NOT NULL DEFAULT '',
  cep VARCHAR(100) NOT NULL DEFAULT '',
  cidade VARCHAR(100) NOT NULL DEFAULT '',
  uf VARCHAR(100) NOT NULL DEFAULT '',
  numero VARCHAR(100) NOT NULL DEFAULT '',
  complemento VARCHAR(100) NOT NULL DEFAULT '',
  ponto_referencia VARCHAR(100) NOT NULL DEFAULT '',
  telefone_local VARCHAR(100) NOT NULL DEFAULT '',
  nome_solicitante VARCHAR(100) NOT NULL DEFAULT '',
  telefone_soicitante VARCHAR(100) NOT NULL DEFAULT '',
  conta VARCHAR(20) NOT NULL DEFAULT '',
  mostrar_usuarios INT NOT NULL DEFAULT 0,
  mostrar_zonas INT NOT NULL DEFAULT 0,
  classe INT NOT NULL DEFAULT 0,
  urgencia INT NOT NULL DEFAULT 0,
  cliente_monitorado INT NOT NULL DEFAULT 0,
  cliente_comum INT NOT NULL DEFAULT 0,
  finalizada INT NOT NULL DEFAULT 0,
  acompanhar INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS log_sistema;
CREATE TABLE log_sistema (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  data DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  tipo INT NOT NULL DEFAULT 0,
  host VARCHAR(100) NOT NULL DEFAULT '',
  usuario VARCHAR(100) NOT NULL DEFAULT '',
  app VARCHAR(100) NOT NULL DEFAULT '',
  log TEXT NOT NULL DEFAULT '',
  id_cliente INT NOT NULL DEFAULT 0,
  id_ocorrencia INT NOT NULL DEFAULT 0,
  id_os INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS log_sistema_morto;
CREATE TABLE log_sistema_morto (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  data DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  tipo INT NOT NULL DEFAULT 0,
  host VARCHAR(100) NOT NULL DEFAULT '',
  usuario VARCHAR(100) NOT NULL DEFAULT '',
  app VARCHAR(100) NOT NULL DEFAULT '',
  log TEXT NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS servicos;
CREATE TABLE servicos (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  tipo INT NOT NULL DEFAULT 0,
  ativo INT NOT NULL DEFAULT 0,
  status INT NOT NULL DEFAULT 0,
  porta INT NOT NULL DEFAULT 0,
  tempo_ack INT NOT NULL DEFAULT 0,
  data DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  descricao VARCHAR(100) NOT NULL DEFAULT '',
  log VARCHAR(255) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS Status_descricao;
CREATE TABLE Status_descricao (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  descricao_status VARCHAR(100) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS decodificadoras;
CREATE TABLE decodificadoras (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  descricao VARCHAR(100) NOT NULL DEFAULT '',
  ativo INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS comandos;
CREATE TABLE comandos (
  servidor INT NOT NULL DEFAULT 0
);

DROP TABLE IF EXISTS rondas;
CREATE TABLE rondas (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_cliente INT NOT NULL DEFAULT 0,
  evento_diario INT NOT NULL DEFAULT 0,
  repetir INT NOT NULL DEFAULT 0,
  tempo INT NOT NULL DEFAULT 0,
  D1 INT NOT NULL DEFAULT 0,
  D2 INT NOT NULL DEFAULT 0,
  D3 INT NOT NULL DEFAULT 0,
  D4 INT NOT NULL DEFAULT 0,
  D5 INT NOT NULL DEFAULT 0,
  D6 INT NOT NULL DEFAULT 0,
  D7 INT NOT NULL DEFAULT 0,
  data_inicio DATE NOT NULL DEFAULT '2000-01-01',
  data_fim DATE NOT NULL DEFAULT '2099-12-31',
  hora_inicio TIME NOT NULL DEFAULT '00:00:00',
  hora_fim TIME NOT NULL DEFAULT '23:59:59',
  ronda TINYINT(1) NOT NULL DEFAULT 0,
  tarefa TINYINT(1) NOT NULL DEFAULT 0,
  conta VARCHAR(20) NOT NULL DEFAULT '',
  titulo VARCHAR(100) NOT NULL DEFAULT '',
  descricao VARCHAR(100) NOT NULL DEFAULT ''
);

DROP TABLE IF EXISTS configuracoes;
CREATE TABLE configuracoes (
  backup TINYINT(1) NOT NULL DEFAULT 0,
  backup_completo TINYINT(1) NOT NULL DEFAULT 0,
  backup_hora VARCHAR(8) NOT NULL DEFAULT '00:00',
  supervisao_automatica TINYINT(1) NOT NULL DEFAULT 0,
  falha_0 VARCHAR(100) NOT NULL DEFAULT '',
  falha_1 VARCHAR(100) NOT NULL DEFAULT '',
  falha_2 VARCHAR(100) NOT NULL DEFAULT '',
  falha_3 VARCHAR(100) NOT NULL DEFAULT '',
  falha_4 VARCHAR(100) NOT NULL DEFAULT '',
  falha_5 VARCHAR(100) NOT NULL DEFAULT '',
  falha_6 VARCHAR(100) NOT NULL DEFAULT '',
  falha_7 VARCHAR(100) NOT NULL DEFAULT '',
  falha_8 VARCHAR(100) NOT NULL DEFAULT '',
  falha_9 VARCHAR(100) NOT NULL DEFAULT '',
  falha_10 VARCHAR(100) NOT NULL DEFAULT '',
  falha_11 VARCHAR(100) NOT NULL DEFAULT '',
  controlar_atrasos TINYINT(1) NOT NULL DEFAULT 0,
  tempo_supervisao INT NOT NULL DEFAULT 0,
  analise_ocorrencias TINYINT(1) NOT NULL DEFAULT 0,
  analise_disparos TINYINT(1) NOT NULL DEFAULT 0,
  analise_acessos TINYINT(1) NOT NULL DEFAULT 0,
  periodo_horas_disparos INT NOT NULL DEFAULT 0,
  numero_disparos INT NOT NULL DEFAULT 0,
  hora_processamento VARCHAR(8) NOT NULL DEFAULT '00:00',
  ordem_servico_disparo_falso VARCHAR(100) NOT NULL DEFAULT '',
  ordem_servico_disparo_cliente VARCHAR(100) NOT NULL DEFAULT '',
  analise_preditiva TINYINT(1) NOT NULL DEFAULT 0,
  analise_preditiva_contador INT NOT NULL DEFAULT 0,
  analise_preditiva_intervalos INT NOT NULL DEFAULT 0,
  sms_envio TINYINT(1) NOT NULL DEFAULT 0,
  sms_enviar_ocorrencias TINYINT(1) NOT NULL DEFAULT 0,
  sms_enviar_ocorrencias_atrasos TINYINT(1) NOT NULL DEFAULT 0,
  sms_enviar_ocorrencias_atrasos_receber_respostas TINYINT(1) NOT NULL DEFAULT 0,
  sms_enviar_ocorrencias_alarmes TINYINT(1) NOT NULL DEFAULT 0,
  sms_enviar_ocorrencias_acessos TINYINT(1) NOT NULL DEFAULT 0,
  sms_enviar_ocorrencias_especiais TINYINT(1) NOT NULL DEFAULT 0,
  sms_enviar_interno TINYINT(1) NOT NULL DEFAULT 0,
  procedimentos_controlar_tempo TINYINT(1) NOT NULL DEFAULT 0,
  procedimentos_permitir_tolerancia TINYINT(1) NOT NULL DEFAULT 0,
  procedimentos_alertar_na_estacao TINYINT(1) NOT NULL DEFAULT 0,
  procedimentos_alertar_no_app TINYINT(1) NOT NULL DEFAULT 0,
  procedimentos_alertar_supervisor TINYINT(1) NOT NULL DEFAULT 0,
  procedimentos_tempo_atendimento INT NOT NULL DEFAULT 0,
  procedimentos_tempo_procedimento INT NOT NULL DEFAULT 0,
  procedimentos_tempo_tatico_aceitar INT NOT NULL DEFAULT 0,
  procedimentos_tempo_tatico_deslocamento INT NOT NULL DEFAULT 0,
  procedimentos_tempo_tatico_vistoria INT NOT NULL DEFAULT 0,
  procedimentos_tempo_tatico_ronda INT NOT NULL DEFAULT 0,
  procedimentos_tempo_tatico_tarefa INT NOT NULL DEFAULT 0,
  procedimentos_tempo_tolerancia INT NOT NULL DEFAULT 0,
  notificacoes_enviar TINYINT(1) NOT NULL DEFAULT 0,
  notificacoes_enviar_ocorrencias TINYINT(1) NOT NULL DEFAULT 0,
  notificacoes_enviar_ocorrencias_atraso TINYINT(1) NOT NULL DEFAULT 0,
  notificacoes_enviar_ocorrencias_alarmes TINYINT(1) NOT NULL DEFAULT 0,
  notificacoes_enviar_ocorrencias_acesso TINYINT(1) NOT NULL DEFAULT 0,
  notificacoes_enviar_ocorrencias_especiais TINYINT(1) NOT NULL DEFAULT 0,
  notificacoes_enviar_interno TINYINT(1) NOT NULL DEFAULT 0,
  atendimento_automatico TINYINT(1) NOT NULL DEFAULT 0,
  tempo_espera_antendimento INT NOT NULL DEFAULT 0,
  mod_monitoramento_compartilhado TINYINT(1) NOT NULL DEFAULT 0,
  monitoramento_comportilhado TINYINT(1) NOT NULL DEFAULT 0,
  monitoramento_fechar_em_lote TINYINT(1) NOT NULL DEFAULT 0,
  email_cabecalho VARCHAR(1000) NOT NULL DEFAULT '',
  email_mensagem VARCHAR(1000) NOT NULL DEFAULT '',
  email_assinatura VARCHAR(1000) NOT NULL DEFAULT '',
  cloud_id_empresa VARCHAR(100) NOT NULL DEFAULT '',
  cloud_senha_empresa VARCHAR(100) NOT NULL DEFAULT '',
  cloud_url VARCHAR(100) NOT NULL DEFAULT '',
  imagens_ativo TINYINT(1) NOT NULL DEFAULT 0,
  imagens_key VARCHAR(100) NOT NULL DEFAULT '',
  imagens_capturar_frame TINYINT(1) NOT NULL DEFAULT 0,
  imagens_capturar_frame_automaticamente_ocorrencia TINYINT(1) NOT NULL DEFAULT 0,
  imagens_server_hostname VARCHAR(100) NOT NULL DEFAULT '',
  imagens_port INT NOT NULL DEFAULT 0,
  imagens_hls_diretorio_captura_frame VARCHAR(100) NOT NULL DEFAULT '',
  DeviceGateway_host VARCHAR(100) NOT NULL DEFAULT '',
  DeviceGateway_http INT NOT NULL DEFAULT 0,
  DeviceGateway_usuario VARCHAR(100) NOT NULL DEFAULT '',
  DeviceGateway_senha VARCHAR(100) NOT NULL DEFAULT '',
  imagens_monitoramento_todos_eventos TINYINT(1) NOT NULL DEFAULT 0,
  IP_SERVER_GPRS_ETH VARCHAR(100) NOT NULL DEFAULT '',
  backup_diretorio VARCHAR(255) NOT NULL DEFAULT '',
  internet_url_destino VARCHAR(255) NOT NULL DEFAULT '',
  internet_verificar_conexao TINYINT(1) NOT NULL DEFAULT 0,
  servicos_tempo_supervisao INT NOT NULL DEFAULT 0,
  servidor_reciclar_processos_tcp TINYINT(1) NOT NULL DEFAULT 0,
  servidor_reciclar_processos_tcp_intervalor INT NOT NULL DEFAULT 0,
  servidor_reinicio_automatico_software TINYINT(1) NOT NULL DEFAULT 0,
  servidor_reinicio_automatico_software_tempo INT NOT NULL DEFAULT 0
);

