/*
 * Runs albetec_in as a separate mono process from the temporary folder and checks what it prints.
 * The arguments decide how far the start gets: none prints the usage, an audio file alone passes
 * the argument check and stops at the licence, and an unwritable trace file stops it before the
 * licence is loaded.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using albetec_in_cs;
using Xunit;

namespace albetec.Tests
{
    /// <summary>
    /// Main ends with Environment.Exit, so its start is run as a process of albetec_in.exe under Mono.
    /// </summary>
    public class ProgramStartTests
    {
        static string Run(params string[] args)
        {
            // The assembly path comes first, then the arguments; each is wrapped in double quotes
            // and all are joined with spaces into one command line for mono.
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Join(" ", new[] { typeof(Program).Assembly.Location }.Concat(args).Select(a => "\"" + a + "\"")))
            {
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                UseShellExecute = false,
                WorkingDirectory = Path.GetTempPath()
            };
            using (Process process = Process.Start(start))
            {
                // Reading all output before waiting keeps the child from blocking on a full output
                // pipe; the wait then allows 60 seconds.
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return output;
            }
        }

        [Fact]
        public void WithoutArgumentsItPrintsTheUsage()
        {
            Assert.Contains("albetec_in audiofile <stackname> <configfile> <tracefile>", Run());
        }

        [Fact]
        public void WithTheAudioFileAloneItStartsAndStopsAtTheLicence()
        {
            string output = Run("greeting.wav");
            Assert.Contains("error license-file: License", output);
            Assert.DoesNotContain("Not enough arguments", output);
        }

        [Fact]
        public void AnUnwritableTraceFileStopsTheStart()
        {
            string output = Run("greeting.wav", "pos", "cs.xzconfig", "/nonexistent-folder/trace.log");
            Assert.Contains("error trace: ", output);
            Assert.DoesNotContain("error license-file", output);
        }
    }
}
