using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace automated_launch
{
    public class WindowOp
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        public enum WindowShowStyle
        {
            Restore = 9
        }

        private const int GWL_STYLE = -16;
        private const uint BM_CLICK = 0x00F5;

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindowEx(IntPtr hWndParent, IntPtr hWndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern bool GetWindowRect(IntPtr hWnd, out Rect lpRect);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        private static string GetText(IntPtr hWnd)
        {
            var text = new StringBuilder(512);
            GetWindowText(hWnd, text, text.Capacity);
            return text.ToString();
        }

        // Visible top-level windows with a caption, of the given processes (all processes when null)
        private static IntPtr[] GetTopWindows(int[] procIds, string captionLike)
        {
            var found = new List<IntPtr>();
            EnumWindows((hWnd, lParam) =>
            {
                GetWindowThreadProcessId(hWnd, out var procId);
                var caption = GetText(hWnd);
                if (IsWindowVisible(hWnd) && caption != "" && caption.Contains(captionLike)
                    && (procIds == null || procIds.Contains((int) procId)))
                    found.Add(hWnd);
                return true;
            }, IntPtr.Zero);
            return found.ToArray();
        }

        private static IntPtr GetAppWindow(string procName, string captionLike)
        {
            var procIds = Process.GetProcessesByName(procName).Select(p => p.Id).ToArray();
            return GetTopWindows(procIds, captionLike).FirstOrDefault();
        }

        // Waits for the process's window whose caption contains captionLike
        private static IntPtr WaitAppWindow(string procName, string captionLike, int timeoutSec)
        {
            var startTime = Environment.TickCount;
            while (true)
            {
                var hWnd = GetAppWindow(procName, captionLike);
                if (hWnd != IntPtr.Zero) return hWnd;
                if (Environment.TickCount - startTime >= timeoutSec * 1000)
                {
                    AL.Log("Error (timeout) no window '" + captionLike + "' of the process: " + procName);
                    return IntPtr.Zero;
                }

                Thread.Sleep(500);
            }
        }

        public static Tuple<string, string> GetAppCaptionAndClass(string procName, int timeoutSec)
        {
            var hWnd = WaitAppWindow(procName, "", timeoutSec);
            if (hWnd == IntPtr.Zero) return Tuple.Create("", "");

            var caption = GetText(hWnd);
            var className = new StringBuilder(256);
            GetClassName(hWnd, className, className.Capacity);
            AL.Log("Found window: " + caption + " [" + className + "]");
            return Tuple.Create(caption, className.ToString());
        }

        public static bool ActivateApplication(string procName, string caption, int timeoutSec)
        {
            var startTime = Environment.TickCount;
            while (true)
            {
                var hWnd = GetAppWindow(procName, caption);
                if (hWnd != IntPtr.Zero && SetForegroundWindow(hWnd) && GetForegroundWindow() == hWnd)
                    return true;
                if (Environment.TickCount - startTime >= timeoutSec * 1000)
                {
                    AL.Log("Error (timeout) can't activate '" + caption + "' of the process: " + procName);
                    return false;
                }

                Thread.Sleep(500);
            }
        }

        public static Rect GetWindowSize(string caption, string className)
        {
            GetWindowRect(FindWindow(className, caption), out var rect);
            return rect;
        }

        // Resulting click procedure: true when the game runs, false to click the launcher again
        public static bool Dispatcher(string launcherProc, string gameProc, Rect appRect, Rect resRect, bool result)
        {
            if (!result) AL.Log("Launcher " + launcherProc + " not activated");

            bool gameRuns;
            if (launcherProc != gameProc)
            {
                gameRuns = ProcessOp.IsProcessOpen(gameProc);
            }
            else
            {
                // One process: the game runs when its window is no longer the launcher's, once that is known
                var hWnd = GetAppWindow(gameProc, "");
                GetWindowRect(hWnd, out var curRect);
                gameRuns = hWnd != IntPtr.Zero && !appRect.Equals(new Rect()) && !curRect.Equals(appRect)
                           && !curRect.Equals(resRect);
            }

            if (gameRuns) AL.Log("Game " + gameProc + " started");
            return gameRuns;
        }

        public static bool ClickThroughLauncher(string launcherProc, string gameProc, int x, int y, int timeoutSec)
        {
            var appRect = new Rect();
            var resRect = new Rect();

            if (!ProcessOp.WaitProcess(launcherProc, timeoutSec))
            {
                AL.Log(launcherProc + " launcher not found");
                return false;
            }

            // Get Launcher title and class name
            var windowParams = GetAppCaptionAndClass(launcherProc, 20);
            var sTitle = windowParams.Item1;
            if (sTitle == "") return false;

            var startTimer = Environment.TickCount;
            Thread.Sleep(1000);

            while (true)
            {
                // Set focus on Launcher and click it
                var result = ActivateApplication(launcherProc, sTitle, 4);
                if (result)
                {
                    appRect = GetWindowSize(sTitle, windowParams.Item2);
                    resRect = appRect;
                    MouseOp.ClickWindowCoordinates(sTitle, x, y);
                }

                Thread.Sleep(1000);

                // Resulting click procedure
                if (Dispatcher(launcherProc, gameProc, appRect, resRect, result)) return true;

                if (Environment.TickCount - startTimer >= timeoutSec * 1000)
                {
                    AL.Log("Error: [Time out] - Can't click through the '" + launcherProc + "' launcher");
                    return false;
                }
            }
        }

        public static bool PrepareAppWindow(string procName, string caption, int timeoutSec)
        {
            var hWnd = WaitAppWindow(procName, caption, timeoutSec);
            if (hWnd == IntPtr.Zero) return false;

            ShowWindow(hWnd, (int) WindowShowStyle.Restore);
            return ActivateApplication(procName, caption, timeoutSec);
        }

        // Clicks the button with buttonText in a window whose caption contains captionLike
        public static bool FindAndClickButtonsLike(string captionLike, int timeoutSec, string buttonText)
        {
            var startTime = Environment.TickCount;
            while (true)
            {
                foreach (var hWnd in GetTopWindows(null, captionLike))
                {
                    var button = FindWindowEx(hWnd, IntPtr.Zero, "Button", buttonText);
                    if (button == IntPtr.Zero) continue;

                    SendMessage(button, BM_CLICK, IntPtr.Zero, IntPtr.Zero);
                    AL.Log("Button '" + buttonText + "' clicked in '" + GetText(hWnd) + "'");
                    return true;
                }

                if (Environment.TickCount - startTime >= timeoutSec * 1000)
                {
                    AL.Log("Button '" + buttonText + "' in '" + captionLike + "' not found");
                    return false;
                }

                Thread.Sleep(500);
            }
        }

        public static string GetAppCaptionByProcName(string procName)
        {
            var hWnd = GetAppWindow(procName, "");
            return hWnd == IntPtr.Zero ? "" : GetText(hWnd);
        }

        public static string GetActiveWindowCaption()
        {
            var hWnd = GetForegroundWindow();
            return hWnd == IntPtr.Zero ? null : GetText(hWnd);
        }

        // GWL_STYLE of the process's window
        public static string GetActiveWindowState(Process proc)
        {
            var hWnd = GetTopWindows(new[] {proc.Id}, "").FirstOrDefault();
            return GetWindowLong(hWnd, GWL_STYLE).ToString();
        }

        public static void SetForegroundWindowByProcessName(string procName)
        {
            var hWnd = GetAppWindow(procName, "");
            if (hWnd != IntPtr.Zero) SetForegroundWindow(hWnd);
        }

        public static void ForceStyle(string caption, WindowShowStyle style)
        {
            ShowWindow(FindWindow(null, caption), (int) style);
        }

        public static void SetFocusAttached(IntPtr hWnd)
        {
            var windowThreadId = GetWindowThreadProcessId(hWnd, out _);
            var currentThreadId = (uint) AppDomain.GetCurrentThreadId();
            AttachThreadInput(currentThreadId, windowThreadId, true);
            SetFocus(hWnd);
            AttachThreadInput(currentThreadId, windowThreadId, false);
        }

        public static void ForceWindowToForeground(IntPtr hWnd)
        {
            var foregroundThreadId = GetWindowThreadProcessId(GetForegroundWindow(), out _);
            var currentThreadId = (uint) AppDomain.GetCurrentThreadId();
            AttachThreadInput(currentThreadId, foregroundThreadId, true);
            SetForegroundWindow(hWnd);
            AttachThreadInput(currentThreadId, foregroundThreadId, false);
        }
    }
}
