/*
 * Drives the config_server setup wizard through its forms, one scenario per child process. Each
 * xUnit fact relaunches this assembly under mono with its own name, and Cenarios.Main runs the
 * matching public static scenario by reflection. Scenarios create forms, set fields by reflection,
 * click buttons, and wait by pumping messages. A background watcher answers every message box and
 * records its title in caixas, so assertions can check which boxes appeared. Small helpers write
 * the ini files the wizard reads, serve download files from a local HttpListener, and point the
 * wizard's URL settings at that listener.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using config_server;
using MySql.Data.MySqlClient;
using Xunit;

// Each test runs its scenario (below, same name) in a child process started from this folder, as the
// wizard runs from its own (it keeps its files in Application.StartupPath, which for the test host would
// be the SDK's folder).
public class ConfigServerTests
{
    /// <summary>
    /// Each fact's method name is passed by CallerMemberName to Filho, so it must match a public
    /// static method in Cenarios exactly.
    /// </summary>
    [Fact] public void Licenca_aceita_avanca_para_o_servidor_de_dados() => Filho();
    [Fact] public void Servidor_ja_instalado_avanca_para_a_conexao() => Filho();
    [Fact] public void Testa_conexao_e_salva_os_dois_ini_com_senha_errada_e_certa() => Filho();
    [Fact] public void Cria_a_base_de_dados_pelo_script_baixado() => Filho();
    [Fact] public void Script_que_nao_baixa_para_com_o_erro() => Filho();
    [Fact] public void Baixa_e_descompacta_a_intranet_grava_o_web_config_e_conclui() => Filho();
    [Fact] public void Voltar_e_pular_levam_a_etapa_certa() => Filho();
    [Fact] public void Cancelar_pergunta_antes_de_sair() => Filho();
    [Fact] public void Cancelar_com_sim_fecha_o_assistente() => Filho();
    [Fact] public void Mysql_baixado_sem_instalador_mostra_o_erro() => Filho();

    static void Filho([CallerMemberName] string nome = null)
    {
        // The test assembly itself is the program started. Its CodeBase URI is turned into a
        // quoted local path, and the scenario name follows as the only argument.
        var si = new ProcessStartInfo("mono", "\"" + new Uri(typeof(Cenarios).Assembly.CodeBase).LocalPath + "\" " + nome)
        { UseShellExecute = false, RedirectStandardOutput = true };
        // MONO_IOMAP=all makes Mono resolve file paths without regard to case or slash direction.
        si.EnvironmentVariables["MONO_IOMAP"] = "all";
        var p = Process.Start(si);
        // Output is read asynchronously before waiting, so a child that writes a lot cannot block
        // on a full pipe.
        var saida = p.StandardOutput.ReadToEndAsync();
        // A child still running after 120000 ms is killed, and the assertion then reports its
        // captured output as the message.
        if (!p.WaitForExit(120000)) p.Kill();
        Assert.True(p.HasExited && p.ExitCode == 0, saida.Result);
    }
}

// The wizard's steps through their own buttons, under Xvfb. Message boxes are answered by a watcher
// thread: "No" (or their only button), so "Cancelar" asks and stays; "Yes" where a scenario says so.
public static class Cenarios
{
    [STAThread]
    static int Main(string[] args)
    {
        // Success returns exit code 0. A failed assertion or exception in the scenario arrives
        // wrapped in TargetInvocationException; its inner exception is printed for the parent to
        // show, and the exit code is 1.
        try { typeof(Cenarios).GetMethod(args[0]).Invoke(null, null); return 0; }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); return 1; }
    }

    /// <summary>
    /// This is the child's own folder, where the wizard and these helpers read and write the ini,
    /// zip and msi files.
    /// </summary>
    static readonly string pasta = Application.StartupPath;
    /// <summary>
    /// Each box adds two entries: hash code plus title, so that a box is clicked only once, and the
    /// bare title, for assertions. A box therefore raises Count by 2.
    /// </summary>
    static readonly ConcurrentQueue<string> caixas = new ConcurrentQueue<string>();

    /// <summary>
    /// This is the button text the watcher clicks; when no button has this text, the first button
    /// is clicked.
    /// </summary>
    static string resposta = "No";

    /// <summary>
    /// A static constructor runs before Main, so the watcher is polling before any scenario creates
    /// a form.
    /// </summary>
    static Cenarios()
    {
        new Thread(() =>
        {
            while (true)
            {
                Thread.Sleep(100);
                try
                {
                    // OpenForms is copied to a list because forms open and close while the loop
                    // runs. Only visible Mono MessageBoxForm windows with handles are taken.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if (f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated && f.Visible && !caixas.Contains(f.GetHashCode() + f.Text))
                        {
                            caixas.Enqueue(f.GetHashCode() + f.Text);
                            caixas.Enqueue(f.Text);
                            var botoes = f.Controls.OfType<Button>().ToList();
                            var b = botoes.FirstOrDefault(x => x.Text == resposta) ?? botoes.First();
                            // BeginInvoke runs the click on the box's own UI thread instead of
                            // this watcher thread.
                            f.BeginInvoke(new Action(b.PerformClick));
                        }
                }
                catch (InvalidOperationException) { }   // a box closed while being looked at
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// The field is read by name, including non-public instance fields, so designer controls can be
    /// reached. A name that does not exist fails with an exception.
    /// </summary>
    static T Campo<T>(object o, string nome) =>
        (T)o.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

    static void Clica(Form f, string botao) => Campo<Button>(f, botao).PerformClick();

    // Clicks a step's button and returns the step it opened (the clicked one hides).
    static T Leva<T>(Form f, string botao) where T : Form
    {
        // Forms of type T that already exist are snapshotted, so Single picks only the one the
        // click created. Zero or several new visible forms make the step fail.
        var antes = Application.OpenForms.OfType<T>().ToList();
        Clica(f, botao);
        Assert.False(f.Visible);
        return Application.OpenForms.OfType<T>().Single(x => x.Visible && !antes.Contains(x));
    }

    /// <summary>
    /// Pumps messages with DoEvents every 50 ms for up to 30 s, so work reported through the UI
    /// thread can progress. It then asserts the condition one last time.
    /// </summary>
    static void Esperar(Func<bool> condicao)
    {
        var sw = Stopwatch.StartNew();
        while (!condicao() && sw.ElapsedMilliseconds < 30000) { Application.DoEvents(); Thread.Sleep(50); }
        Assert.True(condicao());
    }

    static void Ini(string arquivo, string senha) =>
        File.WriteAllText(Path.Combine(pasta, arquivo), "[SERVER]\n127.0.0.1\n[USERNAME]\nsysmon\n[PASSWORD]\n" + senha + "\n[DATABASE]\nsysmon_db\n");

    /// <summary>
    /// Sets a value on the wizard's generated Settings.Default in memory, so its downloads go to
    /// the local server. Nothing here calls Save.
    /// </summary>
    static void Url(string nome, string valor)
    {
        var tipo = typeof(Form1).Assembly.GetType("config_server.Properties.Settings");
        var def = (System.Configuration.SettingsBase)tipo.GetProperty("Default").GetValue(null);
        def[nome] = valor;
    }

    // Serves one file on 127.0.0.1 at a free port; returns its address.
    static string Servir(byte[] corpo, string caminho)
    {
        // Binding port 0 lets the OS pick a free port, which is released and then reused for the
        // HttpListener prefix.
        var tl = new TcpListener(IPAddress.Loopback, 0);
        tl.Start();
        int porta = ((IPEndPoint)tl.LocalEndpoint).Port;
        tl.Stop();
        var l = new HttpListener();
        l.Prefixes.Add("http://127.0.0.1:" + porta + "/");
        l.Start();
        // A background thread answers every request with the same body, whatever the path, until
        // the process ends.
        new Thread(() =>
        {
            while (true)
            {
                var c = l.GetContext();
                c.Response.ContentLength64 = corpo.Length;
                c.Response.OutputStream.Write(corpo, 0, corpo.Length);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return "http://127.0.0.1:" + porta + caminho;
    }

    public static void Licenca_aceita_avanca_para_o_servidor_de_dados()
    {
        var f1 = new Form1();
        f1.Show();
        Assert.Contains("SYSMON", f1.Text);
        // Button1 starts disabled and is expected to enable once CheckBox1 is checked.
        Assert.False(Campo<Button>(f1, "Button1").Enabled);
        Campo<CheckBox>(f1, "CheckBox1").Checked = true;
        Leva<Form2>(f1, "Button1");
    }

    public static void Mysql_baixado_sem_instalador_mostra_o_erro()
    {
        // The cached msi is deleted so that the wizard downloads it, here as 5000 zero bytes.
        File.Delete(Path.Combine(pasta, "mysql-5.5.62-winx64.msi"));
        Url("url_mysql", Servir(new byte[5000], "/repositorio/mysql/mysql-5.5.62-winx64.msi"));
        var f2 = new Form2();
        f2.Show();
        Campo<RadioButton>(f2, "RadioButton2").Checked = true;
        Clica(f2, "Button4");
        Esperar(() => Campo<Button>(f2, "Button5").Visible); // "Tentar instalar novamente"
        // This box title is recorded when the download step reports.
        Assert.Contains("Baixar Arquivos", caixas);
        Assert.Contains("Error", caixas);                     // the .msi does not run here
        // Button1 stays disabled after the failed install.
        Assert.False(Campo<Button>(f2, "Button1").Enabled);
        File.Delete(Path.Combine(pasta, "mysql-5.5.62-winx64.msi"));
    }

    public static void Servidor_ja_instalado_avanca_para_a_conexao()
    {
        // With RadioButton1 checked, Button1 is expected to open Form3.
        Ini("sysmon.ini", "sysmon");
        var f2 = new Form2();
        f2.Show();
        Campo<RadioButton>(f2, "RadioButton1").Checked = true;
        Leva<Form3>(f2, "Button1");
    }

    public static void Testa_conexao_e_salva_os_dois_ini_com_senha_errada_e_certa()
    {
        Ini("sysmon.ini", "sysmon");
        File.Delete(Path.Combine(pasta, "tortaren.ini"));
        var f3 = new Form3();
        f3.Show();
        var log = Campo<TextBox>(f3, "txt_log");
        Campo<TextBox>(f3, "txt_senha").Text = "errada";
        Clica(f3, "Button4");
        Assert.True(log.Text.Contains("Usuário ou senha inválidos!"), log.Text);
        Assert.False(Campo<Button>(f3, "Button1").Enabled);
        // tortaren.ini is written even when the connection fails, and it holds the password that
        // was typed.
        Assert.Contains("errada", File.ReadAllText(Path.Combine(pasta, "tortaren.ini")));

        Campo<TextBox>(f3, "txt_senha").Text = "sysmon";
        Clica(f3, "Button4");
        Assert.Contains("Conectado com sucesso!", log.Text);
        Assert.True(Campo<Button>(f3, "Button1").Enabled);
        Assert.True(Campo<Button>(f3, "Button5").Visible); // sysmon_db exists: the script step may be skipped
        // "\r" is stripped so line endings don't matter. The rewritten file puts DATABASE second,
        // unlike the layout Ini writes.
        Assert.Equal("[SERVER]\n127.0.0.1\n[DATABASE]\nsysmon_db\n[USERNAME]\nsysmon\n[PASSWORD]\nsysmon\n",
            File.ReadAllText(Path.Combine(pasta, "sysmon.ini")).Replace("\r", ""));
        Assert.Equal(File.ReadAllText(Path.Combine(pasta, "sysmon.ini")), File.ReadAllText(Path.Combine(pasta, "tortaren.ini")));
    }

    public static void Cria_a_base_de_dados_pelo_script_baixado()
    {
        Ini("sysmon.ini", "sysmon");
        // The script creates a throwaway database with a single row, 8000, which is read back and
        // dropped below.
        Url("url_sql", Servir(Encoding.UTF8.GetBytes(
            "DROP DATABASE IF EXISTS sysmon_wizard_test;\nCREATE DATABASE sysmon_wizard_test;\nUSE sysmon_wizard_test;\n" +
            "CREATE TABLE clientes (conta INT);\nINSERT INTO clientes VALUES (8000);\n"), "/repositorio/sql/sysmon_db.sql"));
        var f4 = new Form4_download_sql();
        f4.Show();
        Clica(f4, "bt_criar_banco");
        Esperar(() => Campo<Button>(f4, "Button1").Enabled);
        Assert.Contains("Baixar Arquivos", caixas);
        using (var c = new MySqlConnection("server=127.0.0.1;user id=sysmon;password=sysmon;database=sysmon_wizard_test"))
        {
            c.Open();
            Assert.Equal(8000, new MySqlCommand("SELECT conta FROM clientes", c).ExecuteScalar());
            new MySqlCommand("DROP DATABASE sysmon_wizard_test", c).ExecuteNonQuery();
        }
        // Button1 goes from Form4_download_sql to Form5, and Button1 on Form5 goes to Form6.
        Leva<Form6>(Leva<Form5>(f4, "Button1"), "Button1");
    }

    public static void Script_que_nao_baixa_para_com_o_erro()
    {
        Ini("sysmon.ini", "sysmon");
        // Nothing listens on loopback port 1, so the download fails.
        Url("url_sql", "http://127.0.0.1:1/repositorio/sql/sysmon_db.sql");
        var f4 = new Form4_download_sql();
        f4.Show();
        Clica(f4, "bt_criar_banco");
        Esperar(() => caixas.Contains("Abortado"));
        Assert.Contains("Assitente de configuração do SYSMON", caixas);
        Assert.False(Campo<Button>(f4, "Button1").Enabled);
    }

    public static void Baixa_e_descompacta_a_intranet_grava_o_web_config_e_conclui()
    {
        Ini("tortaren.ini", "sysmon");
        // Output from earlier runs is removed, so the Web.config files checked below come from
        // this run's zip.
        foreach (var d in new[] { "www", "API" }) if (Directory.Exists(Path.Combine(pasta, d))) Directory.Delete(Path.Combine(pasta, d), true);
        File.Delete(Path.Combine(pasta, "www.zip"));
        var zip = new MemoryStream();
        using (var z = new Ionic.Zip.ZipFile())
        {
            z.AddEntry("www/Web.config", "server=[host_servidor];uid=[usuario_servidor];pwd=[senha_servidor];database=[base_servidor]");
            z.AddEntry("API/Web.config", "server=[host_servidor];database=[base_servidor]");
            z.Save(zip);
        }
        Url("url_intranet", Servir(zip.ToArray(), "/repositorio/intranet/www.zip"));
        var f6 = new Form6();
        f6.Show();
        var log = Campo<TextBox>(f6, "txt_log");
        Clica(f6, "bt_configura_intra");
        Assert.Contains("Error", caixas); // ASPAJAXExtSetup.msi is not there
        // Waits until two log lines report a registration outcome, whether it failed or succeeded.
        Esperar(() => log.Text.Split('\n').Count(x => x.Contains("Registro UltilDev") || x.Contains("Registrada com sucesso")) == 2);
        Assert.Contains("-Erro Inicia Registro UltilDev: ", log.Text); // UWS.RegApp.exe is not there
        Assert.Equal("server=127.0.0.1;uid=sysmon;pwd=sysmon;database=sysmon_db", File.ReadAllText(Path.Combine(pasta, "www", "Web.config")).Trim());
        Assert.Equal("server=127.0.0.1;database=sysmon_db", File.ReadAllText(Path.Combine(pasta, "API", "Web.config")).Trim());
        Assert.True(Campo<Button>(f6, "Button1").Enabled);

        var f7 = Leva<Form7>(f6, "Button1");
        // Form7 is expected to show an address on port 80.
        Assert.EndsWith(":80/", Campo<Label>(f7, "Label2").Text);
        Clica(f7, "Button1");
        // Button1 on Form7 disposes both Form7 and Form6.
        Assert.True(f7.IsDisposed && f6.IsDisposed);
    }

    public static void Voltar_e_pular_levam_a_etapa_certa()
    {
        Ini("sysmon.ini", "sysmon");
        Ini("tortaren.ini", "sysmon");
        // Button3 on each step is expected to open the previous step; Form4_download_sql, Form5
        // and a second Form3 all return to Form3.
        var f2 = new Form2(); f2.Show(); Leva<Form1>(f2, "Button3");
        var f3 = new Form3(); f3.Show(); Leva<Form2>(f3, "Button3");
        var f4 = new Form4_download_sql(); f4.Show(); Leva<Form3>(f4, "Button3");
        var f5 = new Form5(); f5.Show(); Leva<Form3>(f5, "Button3");
        var f6 = new Form6(); f6.Show(); var f3b = Leva<Form3>(Leva<Form5>(f6, "Button3"), "Button3");
        Clica(f3b, "Button4");                  // sysmon_db exists: "Pular próxima etapa" shows
        var pular = Campo<Button>(f3b, "Button5");
        Assert.True(pular.Visible && pular.IsHandleCreated && !pular.InvokeRequired);   // its window is the form's thread's
        Leva<Form5>(f3b, "Button5");
    }

    public static void Cancelar_pergunta_antes_de_sair()
    {
        Ini("sysmon.ini", "sysmon");
        Ini("tortaren.ini", "sysmon");
        foreach (Form f in new Form[] { new Form1(), new Form2(), new Form3(), new Form4_download_sql(), new Form5(), new Form6() })
        {
            f.Show();
            // Count is taken before the click; a box raises it by 2, so the check below shows that
            // a box opened.
            int antes = caixas.Count;
            Clica(f, "Button2");                 // answered "No": the wizard goes on
            Assert.True(f.Visible);
            Assert.True(caixas.Count > antes);
        }
        // The cancel boxes use two different titles across the six forms.
        Assert.Contains("Assistente do SYSMON", caixas);
        Assert.Contains("Assistente do TORTAREN", caixas);
    }

    public static void Cancelar_com_sim_fecha_o_assistente()
    {
        // The watcher now clicks "Yes", so the cancel box confirms the exit.
        resposta = "Yes";
        var f1 = new Form1();
        f1.Show();
        Clica(f1, "Button2");                    // Environment.Exit(0) ends this process
        // This line runs only if the process is still alive. The exception is wrapped by Invoke,
        // so Main returns 1.
        throw new Exception("O assistente não fechou");
    }
}
