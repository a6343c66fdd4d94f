using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace automated_launch
{
    // Copies of the stand-ins (stubs/window, or any program) under the process names the jobs wait for,
    // in a folder of their own; Dispose ends the processes that run from that folder, by their id, and waits
    // for them (under Mono, the program's process lists throw on one that ends while listed)
    public sealed class StandIns : IDisposable
    {
        private static readonly string Window = Path.GetFullPath(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "window", "window"));

        private readonly string dir = Path.Combine(Path.GetTempPath(), "al_" + Path.GetRandomFileName());
        private readonly List<string> names = new List<string>();

        public string Place(string procName, string program = null)
        {
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, procName);
            File.Copy(program ?? Window, path);
            names.Add(procName);
            return path;
        }

        public Process Run(string path, params string[] args)
        {
            var quoted = string.Join(" ", args.Select(a => "\"" + a + "\""));
            return Process.Start(new ProcessStartInfo(path, quoted) {UseShellExecute = false, WorkingDirectory = dir});
        }

        public Process Start(string procName, params string[] args)
        {
            return Run(Place(procName), args);
        }

        public Process[] Running(string procName)
        {
            return Process.GetProcessesByName(procName).Where(p => p.MainModule.FileName.StartsWith(dir)).ToArray();
        }

        // Runs a routine of the program, failing the test when it hangs
        public static void Within(int seconds, Action routine)
        {
            Assert.True(Task.Run(routine).Wait(seconds * 1000), "still running after " + seconds + " s");
        }

        public void Dispose()
        {
            foreach (var proc in names.SelectMany(Running))
            {
                proc.Kill();
                proc.WaitForExit(5000);
            }
            Directory.Delete(dir, true);
        }
    }
}
