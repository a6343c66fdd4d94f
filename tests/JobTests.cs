using System;
using System.Diagnostics;
using Xunit;

namespace automated_launch
{
    // The jobs against the stand-in desktop (stubs/user32 under Xvfb) and launchers (stubs/window)
    public class JobTests
    {
        [Fact]
        public void StartEndsEarlierInstanceAndClicksThroughFallout4Launcher()
        {
            using (var standIns = new StandIns())
            using (var firstUp = new StandIns())
            {
                // The launcher's process, up before the instances and with no window yet: they find it
                // first and list no process further (under Mono, one that ends while listed makes them throw)
                firstUp.Run(firstUp.Place("Fallout4Launcher", "/bin/sleep"), "60");

                // The runtime under the program's name, as automated_launch.exe runs on Windows
                var runtime = standIns.Place("automated_launch", Process.GetCurrentProcess().MainModule.FileName);
                var exe = typeof(AL).Assembly.Location;
                var earlier = standIns.Run(runtime, exe);
                Assert.False(earlier.WaitForExit(3000));

                var program = standIns.Run(runtime, exe);
                Assert.True(earlier.WaitForExit(10000));

                standIns.Place("Fallout4");
                var launcher = standIns.Start("Fallout4Launcher", "Fallout 4", "normal", "Play", "770", "40",
                    "./Fallout4", "Fallout 4 game", "full");
                Assert.True(program.WaitForExit(60000));
                Assert.Equal(0, program.ExitCode);
                Assert.True(launcher.WaitForExit(5000));
                Assert.Single(standIns.Running("Fallout4"));
            }
        }

        [Fact]
        public void ClickThroughLauncherStartsTheGame()
        {
            using (var standIns = new StandIns())
            {
                standIns.Place("LANoire");
                var launcher = standIns.Start("LANLauncher", "L.A. Noire", "normal", "Play", "340", "60",
                    "./LANoire", "L.A. Noire game", "normal");
                StandIns.Within(60, AL.LANoire);
                Assert.True(launcher.WaitForExit(5000));
                Assert.Single(standIns.Running("LANoire"));
            }
        }

        [Fact]
        public void ClickThroughIsOverOnceTheGameRuns()
        {
            using (var standIns = new StandIns())
            {
                standIns.Start("HMA", "Hitman: Absolution", "normal");
                Assert.Equal("Hitman: Absolution", WindowOp.GetAppCaptionAndClass("HMA", 5).Item1);
                var launcherRect = WindowOp.GetWindowSize("Hitman: Absolution", "HMA");

                // Launcher and game apart: over when the game process runs
                Assert.False(WindowOp.Dispatcher("HMA", "al_game", launcherRect, launcherRect, true));
                Assert.True(WindowOp.Dispatcher("al_launcher", "HMA", launcherRect, launcherRect, false));

                // One process (Hitman): over when its window is no longer the launcher's
                Assert.False(WindowOp.Dispatcher("HMA", "HMA", launcherRect, launcherRect, true));
                Assert.False(WindowOp.Dispatcher("HMA", "HMA", new WindowOp.Rect(), new WindowOp.Rect(), false));
                var otherRect = new WindowOp.Rect {Right = 1, Bottom = 1};
                Assert.True(WindowOp.Dispatcher("HMA", "HMA", otherRect, otherRect, true));
            }
        }

        [Fact]
        public void PreparedWindowIsClicked()
        {
            using (var standIns = new StandIns())
            {
                var launcher = standIns.Start("Shipping-ThiefGame", "Thief", "normal", "Play", "688", "212");
                StandIns.Within(30, AL.Thief);
                Assert.True(launcher.WaitForExit(5000));
            }
        }

        [Fact]
        public void DialogIsDismissedByItsButton()
        {
            using (var standIns = new StandIns())
            {
                var dialog = standIns.Start("metro2033", "Metro 2033", "normal", "&No", "200", "150");
                StandIns.Within(30, AL.Metro2033);
                Assert.True(dialog.WaitForExit(5000));
            }
        }

        [Fact]
        public void FullScreenGameIsKeptInFront()
        {
            using (var standIns = new StandIns())
            {
                standIns.Start("Blacklist_DX11_game", "Blacklist", "full");
                StandIns.Within(60, AL.SplinterCellBlackList);
                Assert.Equal("Blacklist", WindowOp.GetActiveWindowCaption());
            }
        }

        [Fact]
        public void WindowThatNeverComesEndsAtTheTimeout()
        {
            using (var standIns = new StandIns())
            {
                standIns.Run(standIns.Place("al_windowless", "/bin/sleep"), "60");

                Assert.Equal(Tuple.Create("", ""), WindowOp.GetAppCaptionAndClass("al_windowless", 1));
                Assert.False(WindowOp.PrepareAppWindow("al_windowless", "Never shown", 1));
                Assert.False(WindowOp.FindAndClickButtonsLike("Never shown", 1, "OK"));
            }
        }
    }
}
