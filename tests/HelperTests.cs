using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace automated_launch
{
    // The log, the process and file helpers and an exit routine: no window needed
    public class HelperTests
    {
        [Fact]
        public void LogWritesLogTxtOnlyWhenLogLogExists()
        {
            var logSwitch = Path.Combine(Application.StartupPath, "log.log");
            var logFile = Path.Combine(Application.StartupPath, "log.txt");
            File.Delete(logSwitch);
            File.Delete(logFile);

            AL.Log("not written");
            Assert.False(File.Exists(logFile));

            File.WriteAllText(logSwitch, "");
            try
            {
                AL.Log("written");
                Assert.Contains("[LogWritesLogTxtOnlyWhenLogLogExists] - written", File.ReadAllText(logFile));
            }
            finally
            {
                File.Delete(logSwitch);
                File.Delete(logFile);
            }
        }

        [Fact]
        public void ProcessIsWaitedForFoundKilledAndWaitedOut()
        {
            using (var standIns = new StandIns())
            {
                Assert.False(ProcessOp.WaitProcess("al_sleeper", 1));

                var sleeper = standIns.Run(standIns.Place("al_sleeper", "/bin/sleep"), "60");
                // Started with its output redirected: a program that writes more than a pipe holds runs to its end
                var talker = Path.Combine(Path.GetDirectoryName(sleeper.StartInfo.FileName), "al_talker");
                File.WriteAllText(talker, "#!/bin/sh\nseq 200000\n: > " + talker + ".ended\n");
                standIns.Run("/bin/chmod", "+x", talker).WaitForExit();
                ProcessOp.StartProcess(talker);
                Assert.True(SpinWait.SpinUntil(() => File.Exists(talker + ".ended"), 5000));

                Assert.True(ProcessOp.WaitProcess("al_sleeper", 5));
                Assert.True(ProcessOp.IsProcessOpen("al_sleeper"));
                Assert.False(ProcessOp.WaitProcessExit("al_sleeper", 1));

                ProcessOp.KillProcessByName("al_sleeper");
                // Under Mono, a process that ends while IsProcessOpen lists the processes makes it throw
                Assert.True(sleeper.WaitForExit(5000));
                Assert.True(ProcessOp.WaitProcessExit("al_sleeper", 5));
                Assert.False(ProcessOp.IsProcessOpen("al_sleeper"));
            }
        }

        [Fact]
        public void KeywordIsSearchedInFile()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllLines(file, new[] {"{", "  \"username\": \"steve\"", "}"});
                Assert.Equal(3, Functions.ReadFileToList(file).Count);
                Assert.True(Functions.SearchKeywordInFile(file, "username"));
                Assert.False(Functions.SearchKeywordInFile(file, "password"));

                File.WriteAllText(file, "");
                Assert.Null(Functions.ReadFileToList(file));
                Assert.False(Functions.SearchKeywordInFile(file, "username"));
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Null(Functions.ReadFileToList(file));
            Assert.False(Functions.SearchKeywordInFile(file, "username"));
        }

        [Fact]
        public void ExitRoutineEndsBothProcesses()
        {
            using (var standIns = new StandIns())
            {
                // The game first: IsProcessOpen("PathOfExile") then stops before the ended PathOfExileSteam,
                // which under Mono would throw while it ends
                var game = standIns.Run(standIns.Place("PathOfExile", "/bin/sleep"), "60");
                var steam = standIns.Run(standIns.Place("PathOfExileSteam", "/bin/sleep"), "60");

                AL.PathOfExileExit();
                Assert.True(steam.WaitForExit(5000));
                Assert.True(game.WaitForExit(5000));
            }
        }
    }
}
