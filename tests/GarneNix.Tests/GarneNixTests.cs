/*
 * Runs GarneNix.exe under mono and checks that it starts, reports the missing wizard file and
 * still exits with code 0.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class GarneNixTests
{
    // The wizard is not installed under Program Files here: GarneNix says so and ends.
    [Fact]
    public void Diz_quando_o_assistente_nao_esta_no_caminho()
    {
        var si = new ProcessStartInfo("mono", Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(GarneNixTests).Assembly.CodeBase).LocalPath), "GarneNix.exe"))
        { UseShellExecute = false, RedirectStandardOutput = true };
        // MONO_IOMAP=all makes Mono resolve Windows-style paths leniently.
        si.EnvironmentVariables["MONO_IOMAP"] = "all";
        var p = Process.Start(si);
        // Output is read to the end before waiting, so a full pipe cannot stall the child.
        string saida = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Assert.Equal(0, p.ExitCode);
        Assert.Contains("Iniciando configuração do servidor do SYSMON!", saida);
        Assert.Contains("Cannot find the specified file", saida);
    }
}
