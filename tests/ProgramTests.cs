/*
 * Runs the built NormalizaBatch program as a child process inside a temporary folder of CSV files,
 * then checks its console output and the _F.csv files it writes. Folder seeds a.csv and Run
 * executes the program there.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class ProgramTests
{
    static string Run(string dir)
    {
        var p = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "NormalizaBatch.dll"))
        {
            WorkingDirectory = dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        });
        // Reading stdout to the end before WaitForExit keeps a full output pipe from blocking the
        // child.
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    static string Folder()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "a.csv"), "5\"\",x\n¾\"\",y\nsay \"\"hi\"\"\n");
        return dir;
    }

    [Fact]
    public void NormalizesCsvFiles()
    {
        var dir = Folder();
        File.WriteAllBytes(Path.Combine(dir, "b.csv"), new byte[] { 0xBE, 34, 34 });
        Assert.Contains("Job done!", Run(dir));
        Assert.Equal("¾\" \"", File.ReadAllText(Path.Combine(dir, "b_F.csv")));
        // Only the doubled quotes after 5 and ¾ become quote-space; those around hi stay doubled.
        Assert.Equal("5\" \",x\n¾\" \",y\nsay \"\"hi\"\"\n", File.ReadAllText(Path.Combine(dir, "a_F.csv")));
    }

    [Fact]
    public void ReportsFailure()
    {
        var dir = Folder();
        // A directory named a_F.csv blocks that output file, so the run must name it and withhold
        // the success message.
        Directory.CreateDirectory(Path.Combine(dir, "a_F.csv"));
        string output = Run(dir);
        Assert.Contains("a_F.csv", output);
        Assert.DoesNotContain("Job done!", output);
    }
}
