/*
 * Automates Windows game launchers and game windows by polling processes and window captions, then
 * sending synthetic mouse clicks and keystrokes until a launcher has been clicked through or a
 * game window reaches a target state. Main first kills other running copies of the tool, then runs
 * one launcher routine with a launcher/game process pair. Most routines follow the same shape:
 * wait for a process, bring its window to the front, click fixed window-relative coordinates or
 * send ALT+ENTER, and keep polling with Thread.Sleep until an Environment.TickCount deadline
 * passes. The Exit routines kill leftover launcher or helper processes by name. Log appends to
 * log.txt beside the executable, but only when a log.log flag file exists in that folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using System.Reflection;
using Microsoft.Win32;

namespace automated_launch
{
    /// <summary>
    /// Every member is static, and every routine blocks its calling thread with Thread.Sleep while
    /// it polls, so a caller gets control back only when the routine succeeds, gives up or times
    /// out. Deadlines are measured as Environment.TickCount minus a start value; int subtraction is
    /// unchecked by default, so the elapsed time stays correct even if TickCount wraps past
    /// int.MaxValue during a wait.
    /// </summary>
    class AL
    {
        /// <summary>
        /// The order matters: earlier copies of the tool are killed before the routine starts, so
        /// this process is the only copy sending clicks and keys to the target windows. The args
        /// array is not consulted; the launcher/game pair is fixed in the call below.
        /// </summary>
        static void Main(string[] args)
        {
            // Log treats this exact text as a run marker and writes a blank line before it, which
            // separates runs inside log.txt.
            Log("Initialize logs...");

            // The match is an ordinal, case-sensitive substring test on process names, and this
            // process is skipped by Id. Any other process whose name contains the text is killed,
            // not only exact copies.
            CleanFromLauncherInstances("automated_launch");

            // Fallout Games
            FalloutGames("Fallout4Launcher", "Fallout4");
        }

        /// <summary>
        /// Each of these one-line routines defers to ClickThroughLauncher; only the launcher
        /// process name, game process name, click point and the final value of 600 differ between
        /// them.
        /// </summary>
        public static void MidevalWarfareChivalry()
        {
            WindowOp.ClickThroughLauncher("ChivLauncher", "CMW", 300, 740, 600);
        }

        public static void HitmanAbsolution()
        {
            WindowOp.ClickThroughLauncher("HMA", "HMA", 363, 200, 600);
        }

        /// <summary>
        /// Activates the launcher, clicks three fixed points, then asks WindowOp.Dispatcher whether
        /// the launch is finished. The cycle repeats until Dispatcher returns true or 120 seconds
        /// have passed since the launcher's caption was found.
        /// </summary>
        public static void Trine2()
        {
            string procLauncher = "trine2_launcher";
            string procGame = "trine2_32bit";

            // Frame 0 of a new StackTrace is this method, so methodName holds "Trine2" and the log
            // lines below name the routine without a hard-coded string.
            StackFrame stack = new StackTrace().GetFrame(0);
            string methodName = stack.GetMethod().Name;

            // Tells Dispatcher whether the clicks were sent on this pass; the flag is reset on
            // every pass by the activation test.
            bool result = false;
            // Both rectangles start as default Rect values. If activation fails on the first pass,
            // Dispatcher receives these defaults rather than a measured size.
            WindowOp.Rect appRect = new WindowOp.Rect();
            WindowOp.Rect resRect = new WindowOp.Rect();

            // Waits for the launcher process with the value 600. On failure the routine logs and
            // returns without touching any window.
            if (!ProcessOp.WaitProcess(procLauncher, 600))
            {
                Log(methodName + " launcher not found");
                return;
            }

            // Get Launcher title and class name
            Tuple<string, string> windowParams = WindowOp.GetAppCaptionAndClass(procLauncher, 20);
            // Item1 is the launcher's caption and Item2 its window class; the caption is the key
            // that every later activation and click uses.
            string sTitle = windowParams.Item1;
            string sClass = windowParams.Item2;

            // An empty caption ends the routine quietly, because without it no later step can
            // address the launcher window.
            if (sTitle == "") return;

            // If timeout, then stop and exit from the application
            int startTimer = System.Environment.TickCount;

            // A one-second pause before the first activation attempt.
            Thread.Sleep(1000);

            // There are only two ways out: Dispatcher reporting success, or the 120-second
            // deadline.
            while (true)
            {
                //----------------------------------------------------------------------
                // 1 - Set focus on Launcher
                if (WindowOp.ActivateApplication(procLauncher, sTitle, 4))
                {
                    // The window size is re-read on every successful activation, so Dispatcher
                    // sees the launcher's current rectangle.
                    appRect = WindowOp.GetWindowSize(sTitle, sClass);
                    // resRect is given the same value as appRect, so Dispatcher receives two equal
                    // rectangles from this routine.
                    resRect = appRect;

                    // The three clicks land in sequence at window-relative points, with 500 ms
                    // between them; their order and the pauses decide which launcher control each
                    // click reaches.
                    MouseOp.ClickWindowCoordinates(sTitle, 273, 350); Thread.Sleep(500);
                    MouseOp.ClickWindowCoordinates(sTitle, 50, 400); Thread.Sleep(500);
                    MouseOp.ClickWindowCoordinates(sTitle, 440, 390);
                    result = true;
                }
                else result = false;

                // Gives the launcher a second to react to the clicks before Dispatcher judges the
                // result.
                Thread.Sleep(1000);

                //----------------------------------------------------------------------
                // Resulting click procedure
                bool res = WindowOp.Dispatcher(procLauncher, procGame, appRect, resRect, result);
                // A true result from Dispatcher is the only success exit, and it leaves the method
                // without writing a log line.
                if (res == true) break;

                // If timeout, then stop and exit from the application
                if (Environment.TickCount - startTimer >= 120000) // 120 sec
                {
                    // The timeout is checked only after Dispatcher has had its turn, so the last
                    // pass still gets a chance to succeed.
                    Log("Error: [Time out] - Can't click through the '" + methodName + "' launcher");
                    break;
                }
            }
        } // end methrod Trine2

        /// <summary>
        /// Shares its launcher process name, "Launcher", with the next routine; only the game
        /// process name differs between the two.
        /// </summary>
        public static void Borderlands2()
        {
            WindowOp.ClickThroughLauncher("Launcher", "Borderlands2", 590, 333, 600);
        }

        public static void borderlands_the_pre_sequel()
        {
            WindowOp.ClickThroughLauncher("Launcher", "BorderlandsPreSequel", 590, 333, 600);
        }

        public static void SaintsRow3()
        {
            WindowOp.ClickThroughLauncher("game_launcher", "SaintsRowTheThird_DX11", 200, 215, 600);
        }

        public static void LANoire()
        {
            WindowOp.ClickThroughLauncher("LANLauncher", "LANoire", 340, 60, 600);
        }

        /// <summary>
        /// The same loop as Trine2, driven by parameters: LAUNCHER_EXE is the launcher process name
        /// used for waiting, caption lookup and activation, and GAME_EXE is passed to Dispatcher. A
        /// video-hardware dialog is dismissed first when it appears, and the deadline is 90
        /// seconds.
        /// </summary>
        public static void FalloutGames(string LAUNCHER_EXE, string GAME_EXE)
        {
            // Frame 0 is this method, so methodName is "FalloutGames" whichever launcher/game pair
            // was passed in.
            StackFrame stack = new StackTrace().GetFrame(0);
            string methodName = stack.GetMethod().Name;

            bool result = false;
            WindowOp.Rect appRect = new WindowOp.Rect();
            WindowOp.Rect resRect = new WindowOp.Rect();

            // The value 600 is passed as the wait limit for the launcher process; on failure the
            // routine logs and returns.
            if (!ProcessOp.WaitProcess(LAUNCHER_EXE, 600))
            {
                Log(methodName + " launcher not found");
                return;
            }

            // Get Launcher title and class name
            Tuple<string, string> windowParams = WindowOp.GetAppCaptionAndClass(LAUNCHER_EXE, 20);
            string sTitle = windowParams.Item1;
            string sClass = windowParams.Item2;

            // An empty caption stops the routine, because activation and clicking both key on
            // sTitle.
            if (sTitle == "") return;

            // If timeout, then stop and exit from the application
            int startTimer = System.Environment.TickCount;

            // A one-second pause before the first activation attempt.
            Thread.Sleep(1000);

            while (true)
            {
                //----------------------------------------------------------------------
                // 1 - Set focus on Launcher
                if (WindowOp.ActivateApplication(LAUNCHER_EXE, sTitle, 4))
                {
                    // The launcher rectangle is refreshed each pass and copied into resRect for
                    // Dispatcher.
                    appRect = WindowOp.GetWindowSize(sTitle, sClass);
                    resRect = appRect;

                    // If detecting video configuration
                    if (WindowOp.FindAndClickButtonsLike("Detecting Video Hardware", 2, "OK"))
                    {
                        WindowOp.FindAndClickButtonsLike("Video settings have been set", 2, "OK");
                    }

                    // A single click at window point (770, 40) of the launcher; result is then set
                    // true so Dispatcher knows the click went out.
                    MouseOp.ClickWindowCoordinates(sTitle, 770, 40);
                    result = true;
                }
                else result = false;

                // Gives the launcher a second to react before Dispatcher checks the outcome.
                Thread.Sleep(1000);

                //----------------------------------------------------------------------
                // Resulting click procedure
                bool res = WindowOp.Dispatcher(LAUNCHER_EXE, GAME_EXE, appRect, resRect, result);
                // Success from Dispatcher leaves the loop; in that case nothing is logged.
                if (res == true) break;

                // If timeout, then stop and exit from the application
                if (Environment.TickCount - startTimer >= 90000) // 90 sec
                {
                    // The deadline is 90 seconds from the first activation pass, shorter than the
                    // 120 seconds in Trine2.
                    Log("Error: [Time out] - Can't click through the '" + methodName + "' launcher");
                    break;
                }
            }
        } // end methrod FalloutGames

        /// <summary>
        /// Runs in two phases. First it clicks a point in the launcher window. Then it waits for
        /// the second process, whose window shares the same caption, to change its caption, and
        /// answers that change with ALT+ENTER. A failed first phase is only logged; the second
        /// phase still runs.
        /// </summary>
        public static void FantasyWestwardJourney()
        {
            // Both phases search for the same caption text; only the process name tells the two
            // windows apart.
            string procName1 = "my";
            string captionName1 = "梦幻西游2 ONLINE";

            // PrepareAppWindow receives the process name, the caption and 600; its boolean result
            // decides between clicking and logging.
            if (WindowOp.PrepareAppWindow(procName1, captionName1, 600))
            {
                Thread.Sleep(500);
                // The half-second pause before the click and the one-second pause after it
                // separate this click from the second phase.
                MouseOp.ClickWindowCoordinates(captionName1, 775, 505);
                Thread.Sleep(1000);
            }
            else
            {
                Log("Error: [PrepareWindow] - Can't prepare Fantasy Westward Journey Launcher window");
            }

            string procName2 = "mhtab";
            string captionName2 = "梦幻西游2 ONLINE";

            // The second phase starts its own 600-second clock only after PrepareAppWindow
            // succeeds for the second process.
            if (WindowOp.PrepareAppWindow(procName2, captionName2, 600))
            {
                // If timeout, then stop and exit from the application
                int startTimer = System.Environment.TickCount;

                // Loop to wait end of Fantasy Westward Journey
                while (true)
                {
                    // If the process closes, the loop ends at once and sends no keystroke.
                    if (!ProcessOp.IsProcessOpen(procName2)) break;

                    // The caption is read fresh from the process on every pass.
                    string curCaption = WindowOp.GetAppCaptionByProcName(procName2);
                    // The prepared caption is 12 characters long, so a caption longer than 16
                    // characters shows that the window's title has changed; only then is ALT+ENTER
                    // sent.
                    if (curCaption.Length > 16)
                    {
                        Thread.Sleep(3000);
                        // SendWait delivers ALT+ENTER ("%" is ALT in SendKeys syntax) to whichever
                        // window is in the foreground, waits until it is processed, and the
                        // 3-second pauses on either side bracket it.
                        SendKeys.SendWait("%{ENTER}");
                        Thread.Sleep(3000);
                        break;
                    }

                    // Polls every two seconds, so the caption is sampled roughly 300 times before
                    // the 600-second deadline.
                    Thread.Sleep(2000);

                    // If timeout, then stop and exit from the application
                    if (Environment.TickCount - startTimer > 600000) // 600 sec
                    {
                        // Timing out here ends the routine without a log entry.
                        break;
                    }
                } // end while
            } // if (WindowOp.PrepareAppWindow(procName2, captionName2, 600) == true) 
            else
            {
                // Reached only when the second process's window could not be prepared.
                Log("Error: [PrepareWindow] - Can't prepare Fantasy Westward Journey Game window");
            }
        }

        /// <summary>
        /// Closes a window belonging to the iexplore process whose caption matches the given text,
        /// by sending ALT+F4 once the window has been prepared.
        /// </summary>
        public static void WenDao()
        {
            string procName = "iexplore";
            string captionName = "wd.gyyx.cn";

            if (WindowOp.PrepareAppWindow(procName, captionName, 600))
            {
                // ALT+F4 goes to the foreground window, so this step depends on PrepareAppWindow
                // having left the matching window in front.
                SendKeys.SendWait("%{F4}");
                // A three-second pause after the close request before the routine returns.
                Thread.Sleep(3000);
            }
            else
            {
                // A failed preparation is logged as there being nothing to close.
                Log("No Internet Explorer opened! Nothing to do.");
            }
        }

        /// <summary>
        /// Sends ENTER once to the prepared launcher window. This routine and several below report
        /// failure with Console.WriteLine rather than Log, so those messages never reach log.txt.
        /// </summary>
        public static void GianaSisters()
        {
            if (WindowOp.PrepareAppWindow("GSLauncher", "Giana Sisters - Twisted Dreams Launcher", 600))
            {
                // ENTER goes to the foreground window, so it relies on PrepareAppWindow having
                // brought the launcher forward.
                SendKeys.SendWait("{ENTER}");
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare window for 'Giana Sisters'");
            }
        }

        /// <summary>
        /// Polls for a window titled with the game's name. Once the title maps to the process
        /// "Driver", it repeatedly brings that window forward and checks its state string, toggling
        /// with ALT+ENTER until the state matches "335544320". The inner loop allows 180 seconds
        /// and the outer loop 600 seconds.
        /// </summary>
        public static void DriverSanFrancisco()
        {
            string curState = "";
            string curProcName = "";
            string curCaption = "";
            // res is shared by both loops, so when either deadline clears it, both loops end.
            bool res = true;
            int curTimer, curInternalTimer;
            Process[] proc;
            int i;

            curTimer = System.Environment.TickCount;
            do
            {
                // The process name is looked up from the window title on every outer pass, and the
                // inner loop starts only when that lookup returns exactly "Driver".
                curProcName = ProcessOp.GetProcNameByAppTitle("Driver San Francisco");

                if (curProcName == "Driver")
                {
                    Thread.Sleep(1000);
                    // proc is captured once per entry into the inner loop, and proc[0] is the
                    // process whose window state is read below.
                    proc = Process.GetProcessesByName("Driver");

                    // The inner 180-second clock restarts each time the inner loop is entered.
                    curInternalTimer = System.Environment.TickCount;
                    do
                    {
                        curCaption = WindowOp.GetActiveWindowCaption();
                        // A null caption is treated the same as a foreign one, and the routine
                        // tries again to bring the game forward.
                        if ((curCaption != null) && (curCaption.Contains("Driver San Francisco")))
                        {
                            // Reads the state up to four times, one second apart, so the routine
                            // waits about four seconds before it sends a toggle.
                            for (i = 1; i <= 4; i++)
                            {
                                curState = WindowOp.GetActiveWindowState(proc[0]);
                                // A match ends the whole routine by returning, which also skips
                                // the timeout log at the end.
                                if (string.Equals(curState, "335544320"))
                                {
                                    Log("Fullscreen detected - Done. Exiting.");
                                    return;
                                }
                                Thread.Sleep(1000);
                            }
                            // After four reads without a match, ALT+ENTER goes to the foreground
                            // window, and the next pass reads the state again.
                            SendKeys.SendWait("%{ENTER}");
                            Log("SendKeys ALT+ENTER");
                        }
                        else
                        {
                            // When the game is not active, the routine presses and releases the
                            // left button at screen point (1,1), holding it 300 ms, and then asks
                            // for the "Driver" process window to come forward.
                            MouseOp.SetCursorPosition(1, 1);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                            Thread.Sleep(300);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                            WindowOp.SetForegroundWindowByProcessName("Driver");
                        }

                        Thread.Sleep(1000);

                        // Once 180 seconds have passed, clearing res ends the inner loop and,
                        // through the shared flag, the outer loop too.
                        if (Environment.TickCount - curInternalTimer >= 180000)
                        {
                            res = false;
                        }
                    } while (res);
                }

                // One second between outer-loop lookups of the title.
                Thread.Sleep(1000);

                // The outer deadline covers the whole routine, including time spent in the inner
                // loop.
                if (Environment.TickCount - curTimer >= 600000) // 600 sec
                {
                    res = false;
                }
            } while (res);

            // Both loops end only when res is cleared, because success leaves by return; so this
            // message is written whenever execution reaches this point.
            if (!res)
            {
                Log("Error: [Time out] - Can't prepare Driver San Francisco Launcher");
            }
        }

        /// <summary>
        /// Clicks a point in the updater window again and again until the updater process closes,
        /// then clicks once in a separate "JoySetting" window. The updater loop itself has no
        /// deadline; the 600 passed to PrepareAppWindow is the only time value involved.
        /// </summary>
        private static void RacingWorld()
        {
            if (WindowOp.PrepareAppWindow("RaceUpdate", "飚车世界更新", 600))
            {
                bool res = true;
                do
                {
                    // The click repeats about every four seconds, one second plus three, while the
                    // process is still open.
                    MouseOp.ClickWindowCoordinates("飚车世界更新", 414, 359);
                    Thread.Sleep(1000);

                    // The process being gone is the only way out of this loop.
                    if (!ProcessOp.IsProcessOpen("RaceUpdate"))
                    {
                        res = false;
                    }
                    else
                    {
                        Thread.Sleep(3000);
                    }
                } while (res);
                
                // Run if 'JoySettings' opened
                if (WindowOp.PrepareAppWindow("JoySetting", "JoySetting", 600))
                {
                    // A single click at (214, 468) in the "JoySetting" window, followed by a
                    // one-second pause.
                    MouseOp.ClickWindowCoordinates("JoySetting", 214, 468);
                    Thread.Sleep(1000);
                }
                else
                {
                    Log("Error: [PrepareWindow] - Can't prepare Racing World JoySettings window");
                }
            }
            else
            {
                Log("Error: [PrepareWindow] - Can't prepare Racing World launcher window");
            }
        }

        public static void NarutoShippuden3()
        {
            // One click at (58, 52) in the "NS3FB" window after preparation; otherwise a console
            // message.
            if (WindowOp.PrepareAppWindow("NS3FB_launcher", "NS3FB", 600))
                MouseOp.ClickWindowCoordinates("NS3FB", 58, 52);
            else
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare window for 'Naruto Shippuden: Ultimate Ninja Storm 3 Full Burst'");
        }

        public static void InjusticeGodsAmongUs()
        {
            // One click at (578, 370) in the prepared launcher window; otherwise a console
            // message.
            if (WindowOp.PrepareAppWindow("InjusticeLauncher", "Injustice Launcher", 600))
                MouseOp.ClickWindowCoordinates("Injustice Launcher", 578, 370);
            else
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare window for 'Injustice Launcher'");
        }

        /// <summary>
        /// Waits until the launcher's profile file contains the text "username", then clicks a
        /// fixed point in the launcher window. The file is checked every two seconds, for up to 900
        /// seconds.
        /// </summary>
        public static void Minecraft()
        {
            string captionName = "Minecraft Launcher";
            // The process name is looked up from the window caption once, before preparation, and
            // that looked-up name is the one passed to PrepareAppWindow.
            string curProcName = ProcessOp.GetProcNameByAppTitle(captionName);

            // ApplicationData is the roaming AppData folder, so the watched file is
            // .minecraft\launcher_profiles.json under that folder.
            string userPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string fileToWatch = userPath + "\\.minecraft\\launcher_profiles.json";

            // Only after preparation succeeds does the 900-second watch begin.
            if (WindowOp.PrepareAppWindow(curProcName, captionName, 600))
            {
                // If timeout, then stop and exit from the application
                int startTimer = System.Environment.TickCount;

                while (true)
                {
                    // Search the keyword "username" in launcher_profiles.json
                    if (Functions.SearchKeywordInFile(fileToWatch, "username"))
                    {
                        // Click "PLAY" button
                        MouseOp.ClickWindowCoordinates(captionName, 450, 540);
                        // Success returns straight away, so the timeout branch cannot log
                        // afterwards.
                        Log("Done. Exiting.");
                        return;
                    }

                    // The file is re-searched every two seconds until the keyword appears or time
                    // runs out.
                    Thread.Sleep(2000);

                    // 900000 ms is 15 minutes, counted from the moment preparation succeeded.
                    if (Environment.TickCount - startTimer >= 900000) // 900 sec
                    {
                        Log("Error: [Time out] - Can't prepare " + captionName + " launcher");
                        return;
                    }
                }
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare window for 'Minecraft Launcher'");
            }
        }

        /// <summary>
        /// Waits for the game process, then loops until the active window's caption contains the
        /// game's name and the process's window state equals myState. While another window is
        /// active, it restores the game window and pulls it forward. Gives up after 180 seconds.
        /// </summary>
        public static void TitanFall()
        {
            string procName = "Titanfall";
            string captionName = "Titanfall";
            // The state string compared against GetActiveWindowState below; the log calls a match
            // fullscreen.
            string myState = "335544320";

            // Waits with the value 300 rather than the 600 used elsewhere, and returns silently on
            // failure.
            if (!ProcessOp.WaitProcess(procName, 300))
            {
                return;
            }

            //timeout
            int start_time = System.Environment.TickCount;
            // Records how the loop ended: 0 for the state match, 1 for the timeout.
            int timeoutResult = 0;
            while (true)
            {
                string curState = "";
                // procName is replaced on every pass by the name looked up from the caption, so
                // the process list and the foreground call both use that looked-up name.
                procName = ProcessOp.GetProcNameByAppTitle(captionName);
                Process[] proc = Process.GetProcessesByName(procName);
                // Nothing happens on this pass when no process has the looked-up name, apart from
                // the sleep and the deadline check.
                if (proc.Count() > 0)
                {
                    Log("proc = " + proc[0]);
                    string curCaption = WindowOp.GetActiveWindowCaption();

                    if ((curCaption != null) && (curCaption.Contains(captionName)))
                    {
                        Log("Title " + captionName + " found");

                        // Half a second passes between seeing the caption and reading the state.
                        Thread.Sleep(500);

                        curState = WindowOp.GetActiveWindowState(proc[0]);
                        if (string.Equals(curState, myState))
                        {
                            Log("Fullscreen detected");
                            break;
                        }
                    }
                    else
                    {
                        // Presses and releases at screen point (1,1), restores the game window by
                        // caption, waits half a second, then brings the process window forward.
                        MouseOp.SetCursorPosition(1, 1);
                        MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                        Thread.Sleep(300);
                        MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                        WindowOp.ForceStyle(captionName, WindowOp.WindowShowStyle.Restore);
                        Thread.Sleep(500);
                        WindowOp.SetForegroundWindowByProcessName(procName);
                    }
                } // end if

                // Each pass waits two seconds before the deadline is checked.
                Thread.Sleep(2000); 

                // The 180-second deadline is measured from just after the process wait succeeded.
                if (Environment.TickCount - start_time >= 180000)
                {
                    timeoutResult = 1;
                    break;
                }

            }

            //result
            if (timeoutResult == 0)
            {
                // The result is reported from timeoutResult, because a break is the way out for
                // both the success case and the timeout.
                Log("Done. Exiting.");
            }
            else if (timeoutResult == 1)
            {
                Log("Error: [Time out] - Can't prepare " + captionName + " launcher");
            }
        }

        /// <summary>
        /// The caption text is searched with the process name "Launcher", and the click comes only
        /// after a five-second pause.
        /// </summary>
        public static void GuJianQiTan2()
        {
            string procName = "Launcher";
            string captionName = "古剑奇谭";

            if (WindowOp.PrepareAppWindow(procName, captionName, 600))
            {
                // Five seconds pass between preparation and the click.
                Thread.Sleep(5000);
                MouseOp.ClickWindowCoordinates(captionName, 752, 617);
                Thread.Sleep(1000);
            } // if
            else
            {
                Log("Error: [PrepareWindow] - Can't prepare Gu Jian Qi Tan 2 Launcher window");
            }
        }
        public static void BrothersTaleOfTwoSons()
        {
            // One click at (350, 295) in the prepared launcher window; otherwise a console
            // message.
            if (WindowOp.PrepareAppWindow("BrothersLauncher", "Launch Brothers", 600))
                MouseOp.ClickWindowCoordinates("Launch Brothers", 350, 295);
            else
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare window for 'Brother: A Tale of Two Sons'");
        }

        public static void BatmanArkhamAsylum()
        {
            // Click point (255, 340) with the same helper that the other one-line routines use.
            WindowOp.ClickThroughLauncher("BmLauncher", "ShippingPC-BmGame", 255, 340, 600);
        }

        public static void Thief()
        {
            // The process name and the caption differ here: the window is looked for with the
            // caption "Thief" under the game's own process name.
            if (WindowOp.PrepareAppWindow("Shipping-ThiefGame", "Thief", 600))
            {
                MouseOp.ClickWindowCoordinates("Thief", 688, 212);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Thief Launcher window");
            }
        }

        /// <summary>
        /// Waits for the game process, pauses a full minute, then for up to 180 seconds keeps
        /// bringing the game window forward whenever some other window is active. There is no
        /// success exit: the loop ends only when the process closes or time runs out.
        /// </summary>
        public static void Nba2KOnline()
        {
            if (!ProcessOp.WaitProcess("NBA2KOnline", 600))
            {
                Log("Game not found");
                return;
            }

            // A fixed 60-second pause before the caption is read.
            Thread.Sleep(60000);

            int start_time = System.Environment.TickCount;
            // The caption is read once and reused for every comparison and restore call that
            // follows.
            string gameTitle = WindowOp.GetAppCaptionByProcName("NBA2KOnline");

            while (true)
            {
                // The process closing is the early way out of the loop.
                if (!ProcessOp.IsProcessOpen("NBA2KOnline")) break;

                string curCaption = WindowOp.GetActiveWindowCaption();
                // The game counts as in front when the active caption contains the stored title;
                // only otherwise are the click, restore and foreground steps repeated.
                if (!((curCaption != null) && (curCaption.Contains(gameTitle))))
                {
                    MouseOp.SetCursorPosition(1, 1);
                    MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                    Thread.Sleep(300);
                    MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                    WindowOp.ForceStyle(gameTitle, WindowOp.WindowShowStyle.Restore);
                    Thread.Sleep(300);
                    WindowOp.SetForegroundWindowByProcessName("NBA2KOnline");
                }

                Thread.Sleep(3000);

                // The comparison here is strict, unlike the >= used in most other routines; both
                // stop at about 180 seconds.
                if (Environment.TickCount - start_time > 180000)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Takes a game name, which serves both as the window caption to look for and as the key
        /// for its state string. It waits through the client's login window until the main client
        /// window appears, then clicks the client until a window with the game's caption appears.
        /// From then on it brings that window forward until its state matches, for up to 180
        /// seconds.
        /// </summary>
        public static void BlizzardGames(string game)
        {
            string procName = "Battle.net";
            string captionName = "Battle.net";
            string curProcName = "";
            string curState = "";
            // The game name doubles as the caption fragment that locates the game window.
            string procNameToCheck = game;

            // fullscreen signature
            string myState = "";

            if (game == "Diablo III") myState = "-1778384896";
            if (game == "World of Warcraft") myState = "369098752";
            if (game == "Hearthstone") myState = "-1811939328";
            if (game == "StarCraft II") myState = "-1777860608";


            // Waits for the client process with the value 120 and returns silently on failure.
            if (!ProcessOp.WaitProcess(procName, 120))
            {
                return;
            }

            // Battle.net Login старт окна авторизации в Battle.net (или Battle.net, если авторизация не требуется)
            int start_time = System.Environment.TickCount;
            while (true)
            {
                // The caption is read each pass, and this loop reacts to only two exact values.
                captionName = WindowOp.GetAppCaptionByProcName(procName);
                // An exact caption match ends the login phase; since this break is the only way
                // out other than a return, captionName always holds this exact caption afterwards.
                if (captionName == "Battle.net")
                {
                    Log("Found " + captionName + " title");
                    break;
                } 
                else if (captionName == "Battle.net Login")
                {
                    // The login window is activated with the value 30 each pass; a failed
                    // activation ends the routine without logging.
                    if (!WindowOp.ActivateApplication(procName, "Battle.net Login", 30))
                    {
                        return;
                    }
                }

                Thread.Sleep(2000);
                // 900 seconds are allowed for the login window to give way to the main client
                // window.
                if (Environment.TickCount - start_time >= 900000)
                {
                    Log("Error: [Time out] - Can't prepare " + captionName + " launcher");
                    return;
                }
            }

            // prepare Battle.net window
            if (WindowOp.PrepareAppWindow(procName, captionName, 120))
            {
                Log("Launcher title = " + captionName);

                //timeout
                start_time = System.Environment.TickCount;
                int timeoutResult = 0;
                while (true)
                {
                    curState = "";
                    // The lookup is by the game's caption; the empty-name branch below treats an
                    // empty result as the game window not being there yet.
                    curProcName = ProcessOp.GetProcNameByAppTitle(procNameToCheck);
                    Process[] proc = Process.GetProcessesByName(curProcName);
                    if (proc.Count() > 0)
                    {
                        Log("proc = " + proc[0]);
                        string curCaption = WindowOp.GetActiveWindowCaption();

                        // The active caption has to contain the game name before the state is
                        // read.
                        if ((curCaption != null) && (curCaption.Contains(procNameToCheck)))
                        {
                            Log("Title " + procNameToCheck + " found");

                            // A half-second pause between seeing the caption and reading the
                            // state.
                            Thread.Sleep(500);

                            curState = WindowOp.GetActiveWindowState(proc[0]);
                            if (string.Equals(curState, myState))
                            {
                                Log("Fullscreen detected");
                                break;
                            }
                        }
                        else
                        {
                            // Same recovery as the other focus loops: press and release at (1,1),
                            // restore the game window by caption, then bring the looked-up process
                            // forward.
                            MouseOp.SetCursorPosition(1, 1);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                            Thread.Sleep(300);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                            WindowOp.ForceStyle(procNameToCheck, WindowOp.WindowShowStyle.Restore);
                            Thread.Sleep(500);
                            WindowOp.SetForegroundWindowByProcessName(curProcName);
                        }
                    } // if process found

                    // While no process name is found for the game's caption, the client window is
                    // clicked at (295, 648) on each two-second pass.
                    if (curProcName == "")
                    {
                        MouseOp.ClickWindowCoordinates(captionName, 295, 648);
                    }

                    Thread.Sleep(2000);
                    
                    // After 180 seconds without a state match the loop stops and timeoutResult
                    // records why.
                    if (Environment.TickCount - start_time >= 180000)
                    {
                        timeoutResult = 1;
                        break;
                    }
                } // end while

                //result
                if (timeoutResult == 0)
                {
                    Log("Done. Exiting.");
                }
                else if (timeoutResult == 1)
                {
                    Log("Error: [Time out] - Can't prepare " + captionName + " launcher");
                }
                else
                {
                }
            }
            else
            {
                // Reached only when the client window could not be prepared after the login phase.
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare " + captionName + " launcher");
            }
        }
        /// <summary>
        /// Clicks the launcher once. If the launcher process is still there afterwards, it
        /// dismisses the video-hardware dialogs when present and clicks the same point again after
        /// a shorter preparation.
        /// </summary>
        public static void Skyrim()
        {
            if (WindowOp.PrepareAppWindow("SkyrimLauncher", "Skyrim", 600))
            {
                MouseOp.ClickWindowCoordinates("Skyrim", 720, 135);
                Thread.Sleep(1000);

                // The routine takes the second attempt only when the launcher process has not
                // exited, checked with the value 3.
                if (!ProcessOp.WaitProcessExit("SkyrimLauncher", 3))
                {
                    // If detecting video configuration
                    if (WindowOp.FindAndClickButtonsLike("Detecting Video Hardware", 2, "OK"))
                    {
                        // The second dialog is looked for only after the first one was clicked.
                        WindowOp.FindAndClickButtonsLike("Video settings have been set", 2, "OK");
                    }

                    // The second preparation uses 10 rather than 600, so the retry stays short.
                    if (WindowOp.PrepareAppWindow("SkyrimLauncher", "Skyrim", 10))
                        MouseOp.ClickWindowCoordinates("Skyrim", 720, 135);
                }

            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Skyrim Launcher window");
            }
        }
        /// <summary>
        /// Same two-step pattern as Skyrim: click, check whether the launcher exited, dismiss the
        /// video-hardware dialogs, then click again. Here the first preparation uses 60 and the
        /// click point is (774, 44).
        /// </summary>
        public static void Fallout4()
        {
            if (WindowOp.PrepareAppWindow("Fallout4Launcher", "Fallout 4", 60))
            {
                // The click point matches the retry click below, so both attempts aim at the same
                // launcher control.
                MouseOp.ClickWindowCoordinates("Fallout 4", 774, 44);
                Thread.Sleep(1000);

                // Only a launcher that is still running gets the dialog handling and the second
                // click.
                if (!ProcessOp.WaitProcessExit("Fallout4Launcher", 3))
                {
                    // If detecting video configuration
                    if (WindowOp.FindAndClickButtonsLike("Detecting Video Hardware", 2, "OK"))
                    {
                        WindowOp.FindAndClickButtonsLike("Video settings have been set", 2, "OK");
                    }

                    // The short 10 used here keeps the retry from waiting long for a launcher that
                    // has already gone.
                    if (WindowOp.PrepareAppWindow("Fallout4Launcher", "Fallout 4", 10))
                        MouseOp.ClickWindowCoordinates("Fallout 4", 774, 44);
                        
                }
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Fallout4Launcher window");
            }
        }

        //////////////////////////////////////////////////////
        //  Monitors
        //////////////////////////////////////////////////////

        public static void call_of_duty_advanced_warfare() //COD AW
        {
            // The process waited for; its window title is matched by caption text in the loop
            // below.
            string procName = "s1_sp64_ship";

            // Everything happens only after the process appears within the 600 passed; otherwise
            // the routine returns without logging.
            if (ProcessOp.WaitProcess( procName, 600 ))
            {
                Log("Process " + procName + " found");
                // The process window is brought forward once, before the loop starts; the loop
                // itself never refocuses.
                WindowOp.SetForegroundWindowByProcessName(procName);

                int start_time = System.Environment.TickCount;

                while (true)
                {
                    // Title Call of Duty®: Advanced Warfare
                    string curCaption = WindowOp.GetActiveWindowCaption();
                    // The caption test includes the registered-trademark sign, so the text has to
                    // match character for character.
                    if ((curCaption != null) && (curCaption.Contains("Call of Duty®: Advanced Warfare")))
                    {
                        Log("Found caption: Call of Duty®: Advanced Warfare");
                        break;
                    }

                    // The caption is read once per pass, so each dialog test below checks the same
                    // string, and a pass lasts at least 1.2 seconds of sleeps.
                    Thread.Sleep(300);

                    // Low Memory
                    if ((curCaption != null) && (curCaption.Contains("Low Memory")))
                    {
                        Log("Low Memory dialog found");
                        // Clicks the button whose text is "&Yes"; the ampersand is the Win32
                        // accelerator marker in button text, so the visible label reads "Yes".
                        WindowOp.FindAndClickButtonsLike("Low Memory", 1, "&Yes");
                    }

                    Thread.Sleep(300);

                    // Run in safe mode
                    if ((curCaption != null) && (curCaption.Contains("Run In Safe Mode")))
                    {
                        Log("Run in safe mode dialog found");
                        // This dialog and the two below are answered with the "&No" button.
                        WindowOp.FindAndClickButtonsLike("Run In Safe Mode", 1, "&No");
                    }

                    Thread.Sleep(300);

                    // Set Optimal Settings
                    if ((curCaption != null) && (curCaption.Contains("Set Optimal Settings")))
                    {
                        Log("Set optimal settings dialog found");
                        WindowOp.FindAndClickButtonsLike("Set Optimal Settings", 1, "&No");
                    }

                    Thread.Sleep(300);

                    //Recommended Settings Updated
                    if ((curCaption != null) && (curCaption.Contains("Recommended Settings Updated")))
                    {
                        Log("Recommended Settings Updated dialog found");
                        WindowOp.FindAndClickButtonsLike("Recommended Settings Updated", 1, "&No");
                    }

                    // If timeout, then stop and exit from the application
                    if (Environment.TickCount - start_time >= 600000) // 600 sec
                    {
                        break;
                    }
                }

            } // if
        }

        /// <summary>
        /// Same dialog-answering loop as call_of_duty_advanced_warfare, except that the process
        /// name comes from the mode argument. "Single" and "Multiplayer" are mapped to process
        /// names; any other value is used as the process name unchanged.
        /// </summary>
        public static void CallOfDutyGhosts(string gameMode)
        {
            if (gameMode == "Single") gameMode = "iw6sp64_ship";
            if (gameMode == "Multiplayer") gameMode = "iw6mp64_ship";

            // Waits for the mapped process name; a failed wait ends the routine silently.
            if (ProcessOp.WaitProcess(gameMode, 600))
            {
                Log("Process " + gameMode + " found");
                WindowOp.SetForegroundWindowByProcessName(gameMode);

                int start_time = System.Environment.TickCount;

                while (true)
                {
                    // Title Call of Duty®: Ghosts
                    string curCaption = WindowOp.GetActiveWindowCaption();
                    // The caption fragment here differs from the one above: there is no colon
                    // after the trademark sign.
                    if ((curCaption != null) && (curCaption.Contains("Call of Duty® Ghosts")))
                    {
                        Log("Call of Duty® Ghosts title found");
                        break;
                    }

                    Thread.Sleep(300);

                    // Low Memory
                    if ((curCaption != null) && (curCaption.Contains("Low Memory")))
                    {
                        Log("Low Memory dialog found");
                        // Each pass, the caption read at the top of the loop decides which dialog,
                        // if any, gets a button click.
                        WindowOp.FindAndClickButtonsLike("Low Memory", 1, "&Yes");
                    }

                    Thread.Sleep(300);

                    // Run in safe mode
                    if ((curCaption != null) && (curCaption.Contains("Run In Safe Mode")))
                    {
                        Log("Run in safe mode dialog found");
                        WindowOp.FindAndClickButtonsLike("Run In Safe Mode", 1, "&No");
                    }

                    Thread.Sleep(300);

                    // Set Optimal Settings
                    if ((curCaption != null) && (curCaption.Contains("Set Optimal Settings")))
                    {
                        Log("Set optimal settings dialog found");
                        WindowOp.FindAndClickButtonsLike("Set Optimal Settings", 1, "&No");
                    }

                    Thread.Sleep(300);

                    //Recommended Settings Updated
                    if ((curCaption != null) && (curCaption.Contains("Recommended Settings Updated")))
                    {
                        Log("Recommended Settings Updated dialog found");
                        WindowOp.FindAndClickButtonsLike("Recommended Settings Updated", 1, "&No");
                    }

                    // If timeout, then stop and exit from the application
                    if (Environment.TickCount - start_time >= 600000) // 600 sec
                    {
                        // After 600 seconds the loop stops, whether or not the game caption was
                        // ever seen.
                        break;
                    }

                }// while
            } // if
        }

        public static void TheWitcher2AssassinsOfKings()
        {
            // The process name "Launcher" is shared with other routines, and the window is told
            // apart by its caption.
            if (WindowOp.PrepareAppWindow("Launcher", "The Witcher 2 Launcher", 600))
            {
                MouseOp.ClickWindowCoordinates("The Witcher 2 Launcher", 310, 470);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare The Witcher 2 Launcher window");
            }
        }

        public static void Metro2033()
        {
            if (WindowOp.PrepareAppWindow("metro2033", "Metro 2033", 600))
            {
                // After preparation, the button labelled "No" ("&No" with its accelerator marker)
                // is clicked in the window matching the caption.
                WindowOp.FindAndClickButtonsLike("Metro 2033", 2, "&No");
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Metro 2033 Launcher window");
            }
        }

        public static void MetroLastLight()
        {
            if (WindowOp.PrepareAppWindow("MetroLL", "Metro LL", 600))
            {
                // Same as Metro2033, but with this routine's own process name and caption.
                WindowOp.FindAndClickButtonsLike("Metro LL", 2, "&No");
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Metro Last Light Launcher window");
            }
        }

        public static void SniperGhostWarrior2()
        {
            // Waits for the setup window named in the caption and clicks one point in it.
            if (WindowOp.PrepareAppWindow("dxwsetup", "Installing Microsoft(R) DirectX(R)", 600))
            {
                MouseOp.ClickWindowCoordinates("Installing Microsoft(R) DirectX(R)", 456, 357);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Batman Launcher window");
            }
        }
        /// <summary>
        /// Three steps that depend on each other: click in the main launcher, choose settings in
        /// the Options window, then click a different point in the main launcher. If either of the
        /// first two steps fails, the routine returns.
        /// </summary>
        public static void BatmanArkhamCity()
        {
            //MainWindow
            if (WindowOp.PrepareAppWindow("BmLauncher", "Batman Launcher", 600))
            {
                // The first main-window click is at y 380, and the final one further down is at y
                // 340.
                MouseOp.ClickWindowCoordinates("Batman Launcher", 253, 380);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Batman Launcher window");
                return;
            }

            //Options window (choice fullscreen)
            if (WindowOp.PrepareAppWindow("BmLauncher", "Options", 600))
            {
                // Two clicks in the Options window, one after the other with no pause between
                // them.
                MouseOp.ClickWindowCoordinates("Options", 628, 296);
                MouseOp.ClickWindowCoordinates("Options", 113, 535);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Batman Launcher option window");
                return;
            }

            //MainWindow
            if (WindowOp.PrepareAppWindow("BmLauncher", "Batman Launcher", 600))
            {
                // Once the Options window has closed, the main window is prepared again and
                // clicked at a different point.
                MouseOp.ClickWindowCoordinates("Batman Launcher", 253, 340);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Batman Launcher window");
            }
        }

        public static void Fifa2013()
        {
            //MainWindow
            if (WindowOp.PrepareAppWindow("fifaconfig", "FIFA 13", 600))
            {
                // One click in the config window, then eight seconds for it to take effect before
                // the config process is killed.
                MouseOp.ClickWindowCoordinates("FIFA 13", 300, 386);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare FIFA 13 Launcher window");
                return;
            }

            Thread.Sleep(8000);
            // The kill is by process name, eight seconds after the click.
            ProcessOp.KillProcessByName("Fifaconfig");
        }

        public static void Fifa2014()
        {
            //MainWindow
            if (WindowOp.PrepareAppWindow("fifaconfig", "FIFA 14", 600))
            {
                // Same as Fifa2013, with a different caption and click y-coordinate.
                MouseOp.ClickWindowCoordinates("FIFA 14", 300, 394);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare FIFA 14 Launcher window");
                return;
            }

            // Kills the config process eight seconds after the click, as in Fifa2013.
            Thread.Sleep(8000);
            ProcessOp.KillProcessByName("Fifaconfig");
        }

        public static void AmnesiaAMachineForPigs()
        {
            //Сначала имеются два шага: 1) получить координаты на запуск стима; 2) подождать запуска стима - нажать на играть/play
            if (WindowOp.PrepareAppWindow("Steam", "Amnesia: A Machine for Pigs - Steam", 600))
            {
                // Two clicks in the client window titled with the game's name, the first at (29,
                // 77) and then (214, 154), in that order.
                MouseOp.ClickWindowCoordinates("Amnesia: A Machine for Pigs - Steam", 29, 77);
                MouseOp.ClickWindowCoordinates("Amnesia: A Machine for Pigs - Steam", 214, 154);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare Amnesia: A Machine for Pigs Steam window");
            }
        }

        public static void DeadSpace2Exit()
        {
            Thread.Sleep(2000);
            // Looks for a window matching "Dead Space" and clicks its "OK" button, passing 50; the
            // log records which way it went.
            if (WindowOp.FindAndClickButtonsLike("Dead Space", 50, "OK"))
            {
                Log("Button clicked successfully!");
            }
            else
            {
                Console.WriteLine("Error: Can't prepare Dead Space 2 Exit");
            }
        }

        public static void DeadSpace3Exit()
        {
            Thread.Sleep(2000);
            // Same as DeadSpace2Exit, apart from the failure message.
            if (WindowOp.FindAndClickButtonsLike("Dead Space", 50, "OK"))
            {
                Log("Button clicked successfully!");
            }
            else
            {
                Console.WriteLine("Error: Can't prepare Dead Space 3 Exit");
            }
        }

        // AC3SP окно игры ; Uplay; Uplay окно лаунчера; AC3
        public static void AssassinsCreed3()
        {
            // Two phases: first get the launcher window active, then bring the game window to the
            // front until its state matches "335544320", sending ALT+ENTER between checks. Each
            // phase has its own 600-second limit.
            Log("Starting...");

            //Uplay
            if (ProcessOp.WaitProcess("Uplay", 600))
            {
                // The launcher phase's clock starts once the launcher process has appeared.
                int start_time = System.Environment.TickCount;
                Log("Process Uplay found");

                // Shared by both exits of the launcher phase: it stays 0 when the launcher caption
                // becomes active and turns 1 on timeout.
                int timeoutResult = 0;
                while (true)
                {
                    Thread.Sleep(1000);
                    string curCaption = WindowOp.GetActiveWindowCaption();
                    // The launcher counts as ready when the active window's caption contains
                    // "Uplay"; nothing else is checked.
                    if ((curCaption != null) && (curCaption.Contains("Uplay")))
                    {
                        break;
                    }
                    else
                    {
                        Log("Uplay title not found");
                        // Recovery step: press and release at (1,1), find the window by exact
                        // caption, then hand the handle to the focus helpers. The handle's value
                        // is logged so failed lookups show up.
                        MouseOp.SetCursorPosition(1, 1);
                        Log("Move mouse to position 1, 1");
                        MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                        Thread.Sleep(300);
                        MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                        IntPtr ptr = WindowOp.FindWindow(null, "Uplay");
                        Thread.Sleep(500);
                        Log("ptr = " + ptr);
                        WindowOp.SetFocusAttached(ptr);
                        Log("Force SetFocusAttached");
                        Thread.Sleep(500);
                        WindowOp.ForceWindowToForeground(ptr);
                        Log("ForceWindowToForeground");

                        Thread.Sleep(1000);

                        // The deadline is checked only in this branch, because the success branch
                        // has already left the loop.
                        if (Environment.TickCount - start_time >= 600000)
                        {
                            timeoutResult = 1;
                            break;
                        }
                    }
                }

                // A timeout in the launcher phase ends the routine, so the game phase never
                // starts.
                if (timeoutResult == 1)
                {
                    Log("Error: [Time out] - Can't prepare Uplay Launcher");
                    return;
                }
            }
            else
            {
                Log("Can't prepare Uplay Launcher");
                return;
            }

            //AC3
            if (ProcessOp.WaitProcess("AC3SP", 600))
            {
                // The game phase gets a fresh 600-second clock once the game process appears.
                int start_time = System.Environment.TickCount;
                Log("Process AC3SP found");

                //timeout
                int timeoutResult = 0;
                while (true)
                {
                    string curState = "";
                    // The process list is re-read every pass, so proc[0] is the current instance.
                    Process[] proc = Process.GetProcessesByName("AC3SP");
                    if (proc.Count() > 0)
                    {
                        Log("Assassin's Creed III started, proc = " + proc[0]);

                        // A one-second pause before the active caption is read.
                        Thread.Sleep(1000);

                        string curCaption = WindowOp.GetActiveWindowCaption();

                        if ((curCaption != null) && (curCaption.Contains("Assassin's Creed III")))
                        {
                            Log("Title Found");

                            Thread.Sleep(500);

                            curState = WindowOp.GetActiveWindowState(proc[0]);
                            Log("GetActiveWindowState | curState = " + curState);

                            // A state match is the only success exit from this loop.
                            if (string.Equals(curState, "335544320"))
                            {
                                Log("Fullscreen detected");
                                break;
                            }

                            // If the state does not match, ALT+ENTER is sent on every pass,
                            // roughly every 2.5 seconds, until the state matches.
                            SendKeys.SendWait("%{ENTER}");
                            Log("SendKeys ALT+ENTER");
                        }
                        else
                        {
                            Log("Assassin's Creed III title not found");

                            MouseOp.SetCursorPosition(1, 1);
                            Log("Move mouse to position 1, 1");
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                            Thread.Sleep(300);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                            // The fallback looks up the game window by exact caption before
                            // forcing focus on it.
                            IntPtr ptr = WindowOp.FindWindow(null, "Assassin's Creed III");
                            Thread.Sleep(500);
                            Log("ptr = " + ptr);
                            WindowOp.SetFocusAttached(ptr);
                            Log("Force SetFocusAttached");
                            Thread.Sleep(500);
                            WindowOp.ForceWindowToForeground(ptr);
                            Log("ForceWindowToForeground");
                        }
                    }

                    // Every pass ends with a one-second pause and a deadline check, whether or not
                    // the process was found.
                    Thread.Sleep(1000);

                    if (Environment.TickCount - start_time >= 600000)
                    {
                        timeoutResult = 1;
                        break;
                    }
                }

                //if
                if (timeoutResult == 0)
                {
                    // timeoutResult is 0 here only if the loop broke on the state match.
                    Log("Done. Exiting.");
                }
                else if (timeoutResult == 1)
                {
                    Log("Error: [Time out] - Can't prepare Assassin's Creed III Launcher");
                }
                else
                {
                }
            }
            else
            {
                Log("Can't prepare Assassin's Creed III Launcher");
            }
        }

        public static void FarCry3()
        {
            // Same two-level polling as DriverSanFrancisco, keyed on this game's window title and
            // the process name it must map to.
            string curState = "";
            string curProcName = "";
            string curCaption = "";
            // One flag ends both loops: clearing it in the inner loop also ends the outer one.
            bool res = true;
            int curTimer, curInternalTimer;
            Process[] proc;

            curTimer = System.Environment.TickCount;

            do
            {
                curProcName = ProcessOp.GetProcNameByAppTitle("Far Cry® 3");

                // The focus loop begins only when the title lookup returns this exact process
                // name.
                if (curProcName == "farcry3_d3d11")
                {
                    Thread.Sleep(1000);
                    proc = Process.GetProcessesByName("farcry3_d3d11");
                    
                    curInternalTimer = System.Environment.TickCount;
                    int i;
                    do
                    {
                        curCaption = WindowOp.GetActiveWindowCaption();
                        if ((curCaption != null) && (curCaption.Contains("Far Cry® 3")))
                        {
                            // Four one-second reads of the state come before any toggle is sent.
                            for (i = 1; i <= 4; i++)
                            {
                                curState = WindowOp.GetActiveWindowState(proc[0]);
                                if (string.Equals(curState, "335544320"))
                                {
                                    Log("Fullscreen detected - Done. Exiting.");
                                    // Returning on a match skips the timeout message below.
                                    return;
                                }
                                Thread.Sleep(1000);
                            }
                            // ALT+ENTER goes to the foreground window after four reads without a
                            // match.
                            SendKeys.SendWait("%{ENTER}");
                            Log("SendKeys ALT+ENTER");
                        }
                        else
                        {
                            MouseOp.SetCursorPosition(1, 1);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                            Thread.Sleep(300);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                            // Brings the named process forward after a press at screen point
                            // (1,1).
                            WindowOp.SetForegroundWindowByProcessName("farcry3_d3d11");
                        }

                        Thread.Sleep(1000);

                        // 180 seconds in the inner loop clears res and ends the routine.
                        if (Environment.TickCount - curInternalTimer >= 180000)
                        {
                            res = false;
                        }
                    } while (res);
                }

                Thread.Sleep(1000);

                // The outer 600-second limit applies while the title lookup keeps failing to
                // return the expected name.
                if (Environment.TickCount - curTimer >= 600000) // 600 sec
                {
                    res = false;
                }
            } while (res);

            // res is false whenever execution gets here, since success leaves by return.
            if (!res)
            {
                Log("Error: [Time out] - Can't prepare Far Cry 3 Launcher");
            }
        }

        // Far Cry® 3 Blood Dragon, timeout 180 seconds
        // fc3_blooddragon_d3d11 окно игры ; Uplay окно игры; Uplay окно лаунчера; 
        public static void FarCry3BloodDragon()
        {
            // The same structure as FarCry3, with this game's own title and process name.
            string curState = "";
            string curProcName = "";
            string curCaption = "";
            bool res = true;
            int curTimer, curInternalTimer;
            Process[] proc;

            curTimer = System.Environment.TickCount;

            do
            {
                // The title lookup runs each outer pass until it returns the expected process
                // name.
                curProcName = ProcessOp.GetProcNameByAppTitle("Far Cry® 3 Blood Dragon");

                if (curProcName == "fc3_blooddragon_d3d11")
                {
                    Thread.Sleep(1000);
                    proc = Process.GetProcessesByName("fc3_blooddragon_d3d11");

                    curInternalTimer = System.Environment.TickCount;
                    int i;
                    do
                    {
                        curCaption = WindowOp.GetActiveWindowCaption();
                        if ((curCaption != null) && (curCaption.Contains("Far Cry® 3 Blood Dragon")))
                        {
                            // Up to four state reads, one second apart, before ALT+ENTER is sent.
                            for (i = 1; i <= 4; i++)
                            {
                                curState = WindowOp.GetActiveWindowState(proc[0]);
                                if (string.Equals(curState, "335544320"))
                                {
                                    Log("Fullscreen detected - Done. Exiting.");
                                    // A state match returns at once, so no timeout message
                                    // follows.
                                    return;
                                }
                                Thread.Sleep(1000);
                            }
                            SendKeys.SendWait("%{ENTER}");
                            Log("SendKeys ALT+ENTER");
                        }
                        else
                        {
                            MouseOp.SetCursorPosition(1, 1);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                            Thread.Sleep(300);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                            WindowOp.SetForegroundWindowByProcessName("fc3_blooddragon_d3d11");
                        }

                        Thread.Sleep(1000);

                        // The inner 180-second limit clears the shared flag and so also ends the
                        // outer loop.
                        if (Environment.TickCount - curInternalTimer >= 180000)
                        {
                            res = false;
                        }
                    } while (res);
                }

                Thread.Sleep(1000);

                if (Environment.TickCount - curTimer >= 600000) // 600 sec
                {
                    res = false;
                }
            } while (res);

            // This line is reached only when a timeout has cleared res, so the message is always
            // written.
            if (!res)
            {
                Log("Error: [Time out] - Can't prepare Far Cry 3 Blood Dragon Launcher");
            }
        }

        // Uplay окно игры не обнаружено; AC4 игра; AC4 игра ;  окно игры ; Uplay; Uplay окно лаунчера; AC4 игра ;  окно игры 
        public static void AssassinsCreed4()
        {
            // Single-phase version of the AssassinsCreed3 game loop: wait for the process, then
            // bring its window forward and send ALT+ENTER until the state matches "335544320", for
            // up to 600 seconds.
            Log("Starting...");

            //AC4BFSP
            if (ProcessOp.WaitProcess("AC4BFSP", 600))
            {
                // The 600-second clock starts when the game process appears.
                int start_time = System.Environment.TickCount;
                Log("Process AC4BFSP found");

                //timeout
                int timeoutResult = 0;
                while (true)
                {
                    string curState = "";
                    // The process list is refreshed each pass; on a pass with no match nothing
                    // happens except the wait and the deadline check.
                    Process[] proc = Process.GetProcessesByName("AC4BFSP");
                    if (proc.Count() > 0)
                    {
                        Log("proc = " + proc[0]);
                        string curCaption = WindowOp.GetActiveWindowCaption();

                        // The caption has to contain the full game title before the state is read.
                        if ((curCaption != null) && (curCaption.Contains("Assassin's Creed IV Black Flag")))
                        {
                            Log("Title Found");

                            Thread.Sleep(500);

                            curState = WindowOp.GetActiveWindowState(proc[0]);
                            Log("GetActiveWindowState | curState = " + curState);

                            // Success breaks out with timeoutResult still 0.
                            if (string.Equals(curState, "335544320"))
                            {
                                Log("Fullscreen detected");
                                break;
                            }
                            // When the caption is right but the state is not, ALT+ENTER is sent
                            // each pass until the state matches.
                            SendKeys.SendWait("%{ENTER}");
                            Log("SendKeys ALT+ENTER");
                        }
                        else
                        {
                            MouseOp.SetCursorPosition(1, 1);
                            Log("Move mouse to position 1, 1");
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                            Thread.Sleep(300);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                            // When another window is active, the game window is found by its exact
                            // title and focus is forced on it.
                            IntPtr ptr = WindowOp.FindWindow(null, "Assassin's Creed IV Black Flag");
                            Thread.Sleep(500);
                            Log("ptr = " + ptr);
                            WindowOp.SetFocusAttached(ptr);
                            Log("Force SetFocusAttached");
                            Thread.Sleep(500);
                            WindowOp.ForceWindowToForeground(ptr);
                            Log("ForceWindowToForeground");
                        }
                    }

                    Thread.Sleep(1000);

                    // After 600 seconds without a match, timeoutResult becomes 1 and the loop
                    // ends.
                    if (Environment.TickCount - start_time >= 600000)
                    {
                        timeoutResult = 1;
                        break;
                    }
                }

                //if
                if (timeoutResult == 0)
                {
                    Log("Done. Exiting.");
                }
                else if (timeoutResult == 1)
                {
                    Log("Error: [Time out] - Can't prepare Assassin's Creed IV Black Flag Launcher");
                }
                else
                {
                }
            }
            else
            {
                Log("Can't prepare Assassin's Creed IV Black Flag Launcher");
            }
        }

        public static void SplinterCellBlackList()
        {
            // Like AssassinsCreed4, but it never sends ALT+ENTER: it only brings the window
            // forward and waits for the state to equal "-1811939328".
            Log("Starting...");

            // Both the process wait and the process lookup use the same name.
            if (ProcessOp.WaitProcess("Blacklist_DX11_game", 600))
            {
                int start_time = System.Environment.TickCount;
                Log("Process Blacklist_DX11_game found");

                //timeout
                int timeoutResult = 0;
                while (true)
                {
                    string curState = "";
                    Process[] proc = Process.GetProcessesByName("Blacklist_DX11_game");
                    if (proc.Count() > 0)
                    {
                        string curCaption = WindowOp.GetActiveWindowCaption();

                        // The caption test uses only the fragment "Blacklist".
                        if ((curCaption != null) && (curCaption.Contains("Blacklist")))
                        {
                            Log("Title Found");
                            // A one-second pause comes before the state read; the other loops wait
                            // half a second.
                            Thread.Sleep(1000);
                            curState = WindowOp.GetActiveWindowState(proc[0]);
                            Log("GetActiveWindowState | curState = " + curState);

                            // The target state string here differs from the "335544320" used by
                            // most other routines.
                            if (string.Equals(curState, "-1811939328"))
                            {
                                Log("Fullscreen detected");
                                break;
                            }
                        }
                        else
                        {
                            MouseOp.SetCursorPosition(1, 1);
                            Log("Move mouse to position 1, 1");
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                            Thread.Sleep(300);
                            MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                            // The fallback looks up the window by the exact caption "Blacklist",
                            // which is narrower than the substring test above.
                            IntPtr ptr = WindowOp.FindWindow(null, "Blacklist");
                            Thread.Sleep(500);
                            Log("ptr = " + ptr);
                            WindowOp.SetFocusAttached(ptr);
                            Log("Force SetFocusAttached");
                            Thread.Sleep(500);
                            WindowOp.ForceWindowToForeground(ptr);
                            Log("ForceWindowToForeground");
                        }
                    }

                    Thread.Sleep(1000);

                    // The deadline is 600 seconds from the moment the process was found.
                    if (Environment.TickCount - start_time >= 600000)
                    {
                        timeoutResult = 1;
                        break;
                    }
                }

                //if
                if (timeoutResult == 0)
                {
                    Log("Done. Exiting.");
                }
                else if (timeoutResult == 1)
                {
                    Log("Error: [Time out] - Can't prepare Splinter Cell BlackList Launcher");
                }
                else
                {
                }
            }
            else
            {
                Log("Can't prepare Splinter Cell BlackList Launcher");
            }
        }

        // BioShockInfinite окно игры ; Steam
        public static void BioShockInfinite()
        {
            //Сначала имеются два шага: 1) получить координаты на запуск стима; 2) подождать запуска стима - нажать на играть/play
            if (WindowOp.PrepareAppWindow("Steam", "BioShock Infinite - Steam", 600))
            {
                // Two clicks in the client window titled with the game's name come before the game
                // process is polled; a failed preparation ends the routine.
                MouseOp.ClickWindowCoordinates("BioShock Infinite - Steam", 29, 77);
                MouseOp.ClickWindowCoordinates("BioShock Infinite - Steam", 214, 154);
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare BioShock Infinite Steam window");
                return;
            }

            /////////////////////////////////////////////////////////////////////////////////////
            //timeout
            int start_time = System.Environment.TickCount;
            int timeoutResult = 0;
            // Counts loop passes, including those with no process found; ALT+ENTER is allowed only
            // once i exceeds 7.
            int i = 0;
            while (true)
            {
                string curState = "";
                // The game process is polled by its fixed name every pass.
                Process[] proc = Process.GetProcessesByName("BioShockInfinite");
                if (proc.Count() > 0)
                {
                    Log("proc = " + proc[0]);
                    string curCaption = WindowOp.GetActiveWindowCaption();

                    if ((curCaption != null) && (curCaption.Contains("BioShock Infinite")))
                    {
                        Log("Title Found");
                        Thread.Sleep(500);
                        curState = WindowOp.GetActiveWindowState(proc[0]);
                        Log("GetActiveWindowState | curState = " + curState);

                        // A matching state ends the loop with timeoutResult still 0.
                        if (string.Equals(curState, "335544320"))
                        {
                            Log("Fullscreen detected");
                            break;
                        }

                        // i is incremented at the end of each pass, so on the n-th pass it equals
                        // n-1; ALT+ENTER is first sent on the ninth pass, when i is 8.
                        if (i > 7)
                        {
                            SendKeys.SendWait("%{ENTER}");
                            Log("SendKeys ALT+ENTER");
                        }
                    }
                    else
                    {
                        MouseOp.SetCursorPosition(1, 1);
                        Log("Move mouse to position 1, 1");
                        MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftDown);
                        Thread.Sleep(300);
                        MouseOp.MouseEvent(MouseOp.MouseEventFlags.LeftUp);
                        // Looks up the game window by its exact caption before the focus helpers
                        // are called.
                        IntPtr ptr = WindowOp.FindWindow(null, "BioShock Infinite");
                        Thread.Sleep(500);
                        Log("ptr = " + ptr);
                        WindowOp.SetFocusAttached(ptr);
                        Log("Force SetFocusAttached");
                        Thread.Sleep(500);
                        WindowOp.ForceWindowToForeground(ptr);
                        Log("ForceWindowToForeground");
                    }
                }

                Thread.Sleep(1000);
                // Each pass increments i and logs its value, so the log shows how many passes ran
                // before a match or timeout.
                i++; Log("i = " + i);

                // 600 seconds after the Steam clicks, the loop gives up.
                if (Environment.TickCount - start_time >= 600000)
                {
                    timeoutResult = 1;
                    break;
                }

            }

            //result
            if (timeoutResult == 0)
            {
                Log("Done. Exiting.");
            }
            else if (timeoutResult == 1)
            {
                Log("Error: [Time out] - Can't prepare BioShock Infinite Launcher");
            }
        }


        /////////////// KILL PROCESSES //////////////////////

        public static void KillUplay()
        {
            // Kills by name with no check first; the routines below check IsProcessOpen before
            // killing.
            ProcessOp.KillProcessByName("Uplay");
        }
        public static void Borderlands2Exit()
        {
            // The game process is killed before the launcher, with half a second between the two.
            if (ProcessOp.IsProcessOpen("Borderlands2"))
            {
                ProcessOp.KillProcessByName("Borderlands2");
            }
            Thread.Sleep(500);
            // "Launcher" is a generic name, so any process with that name is the one killed here.
            if (ProcessOp.IsProcessOpen("Launcher"))
            {
                ProcessOp.KillProcessByName("Launcher");
            }
        }

        public static void FinalFantasyXIVExit()
        {
            // A half-second pause before the launcher is checked and killed.
            Thread.Sleep(500);

            if (ProcessOp.IsProcessOpen("ffxivlauncher"))
            {
                ProcessOp.KillProcessByName("ffxivlauncher");
            }
        }

        public static void FarCry3Exit()
        {
            // The kill happens only after a "Uplay" window is prepared with the value 180; if
            // preparation fails, the process is left running and a console message is written.
            if (WindowOp.PrepareAppWindow("Uplay", "Uplay", 180))
            {
                ProcessOp.KillProcessByName("Uplay");
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare FarCry3Exit");
            }
        }

        public static void FarCry3BloodDragonExit()
        {
            // Same as FarCry3Exit, apart from the console message.
            if (WindowOp.PrepareAppWindow("Uplay", "Uplay", 180))
            {
                ProcessOp.KillProcessByName("Uplay");
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare FarCry3BloodDragonExit");
            }
        }

        public static void AssassinsCreed3Exit()
        {
            // Kills the process only once its window has been prepared.
            if (WindowOp.PrepareAppWindow("Uplay", "Uplay", 180))
            {
                ProcessOp.KillProcessByName("Uplay");
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare AssassinsCreed3 Uplay Launcher window");
            }
        }

        public static void AssassinsCreed4Exit()
        {
            // Kills the process only once its window has been prepared.
            if (WindowOp.PrepareAppWindow("Uplay", "Uplay", 180))
            {
                ProcessOp.KillProcessByName("Uplay");
            }
            else
            {
                Console.WriteLine("Error: [PrepareWindow] - Can't prepare AssassinsCreed4 Uplay Launcher window");
            }
        }

        public static void MidevalWarfareChivalryExit()
        {
            // Kills the launcher by name with no check that it is running.
            ProcessOp.KillProcessByName("ChivLauncher");
        }

        public static void SplinterCellBlackListExit()
        {
            // Kills the process by name with no check that it is running.
            ProcessOp.KillProcessByName("Uplay");
        }

        public static void DarkSouls2Exit()
        {
            // The game process is handled first, then "WerFault", each behind a half-second pause
            // and a check that it is running.
            Thread.Sleep(500);

            //DarkSoulsII.exe
            if (ProcessOp.IsProcessOpen("DarkSoulsII"))
            {
                ProcessOp.KillProcessByName("DarkSoulsII");
            }

            Thread.Sleep(500);

            //WerFault.exe
            if (ProcessOp.IsProcessOpen("WerFault"))
            {
                ProcessOp.KillProcessByName("WerFault");
            }
        }

        public static void PathOfExileExit()
        {
            Thread.Sleep(500);

            // The two processes are checked and killed in turn, with no pause between them.
            if (ProcessOp.IsProcessOpen("PathOfExileSteam"))
            {
                ProcessOp.KillProcessByName("PathOfExileSteam");
            }

            if (ProcessOp.IsProcessOpen("PathOfExile"))
            {
                ProcessOp.KillProcessByName("PathOfExile");
            }
        }

        //////////////////////

        // пока используется для check terminate, kill all previous instances
        public static void CleanFromLauncherInstances(string pName)
        {
            // Used only for its Id, so the running process is never killed.
            Process currentProcess = Process.GetCurrentProcess();

            Process process;
            // A snapshot of every running process; each one's name is tested against pName.
            Process[] processes = Process.GetProcesses();
            for (int i = 0; i < processes.Length; i++)
            {
                process = processes[i];

                // The match is ordinal and case-sensitive, and any name containing pName counts,
                // not only an exact match.
                if (process.ProcessName.Contains(pName) && process.Id != currentProcess.Id)
                {
                    process.Kill();
                }
            }
        }

        public static void Log(string errorDescription)
        {
            // log.log acts only as an on/off flag; its contents are never read, and entries go to
            // log.txt in the same folder.
            string logFlagFile = System.Windows.Forms.Application.StartupPath + "\\log.log";
            bool enableMultiLog = false;

            if (System.IO.File.Exists(logFlagFile))
            {
                enableMultiLog = true;
            }

            if (enableMultiLog)
            {
                string strPath = System.Windows.Forms.Application.StartupPath;

                try
                {
                    // Frame 1 is the caller of Log, so each entry is tagged with the routine that
                    // logged it, such as "FalloutGames".
                    StackFrame stack = new StackTrace().GetFrame(1);
                    string methodName = stack.GetMethod().Name;

                    // FileMode.Append creates log.txt if it is missing and writes at its end;
                    // FileShare.ReadWrite lets other handles read or write the file while it is
                    // open here.
                    using (StreamWriter log = new StreamWriter(new FileStream(strPath + "\\log.txt",
                    FileMode.Append, FileAccess.Write, FileShare.ReadWrite)))
                    {
                        // WriteLine("\n") writes the newline plus a line terminator, so a blank
                        // line appears before each run's first entry.
                        if (errorDescription == "Initialize logs...") log.WriteLine("\n");
                        // Entries look like "date (time) [Method] - text", using the short date
                        // and long time formats of the current culture.
                        log.WriteLine(string.Format("{0} ({1}) [{2}] - {3}", DateTime.Now.ToShortDateString(),
                       DateTime.Now.ToLongTimeString(), methodName, errorDescription
                       ));
                    }
                }
                catch (IOException)
                {
                    // Create new file
                    if (!File.Exists(strPath + "\\log.txt"))
                    {
                        // An IOException while writing only leads to log.txt being created when it
                        // is missing; the entry that failed is not written again.
                        File.Create(strPath + "\\log.txt");
                    }
                }
            }
        }
    }
}
