using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace automated_launch
{
    public class ProcessOp
    {
        public static string GetProcNameByAppTitle(string AppTitle)
        {
            var procName = "";
            var coll = Process.GetProcesses();
            foreach (var process in coll)
                if (coll.Count() > 0)
                {
                    if (process.MainWindowTitle.Contains(AppTitle))
                    {
                        procName = process.ProcessName;
                        AL.Log("Found process name: " + procName);
                    }
                }
                else
                {
                    AL.Log("There is no any processes in the system");
                    return "";
                }

            return procName;
        }

        public static void StartProcess(string procPath)
        {
            var proc = new Process();
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.FileName = procPath;
            proc.Start();
            proc.BeginOutputReadLine();
        }

        public static bool IsProcessOpen(string processName)
        {
            foreach (var clsProcess in Process.GetProcesses())
                if (clsProcess.ProcessName.Equals(processName))
                {
                    AL.Log("Process: '" + processName + "' found!");
                    return true;
                }

            AL.Log("Process: '" + processName + "' not found!");
            return false;
        }

        public static void KillProcessByName(string processName)
        {
            var procList = Process.GetProcessesByName(processName);
            foreach (var proc in procList)
                proc.Kill();
        }

        public static bool WaitProcess(string processName, int delayInSec)
        {
            var startTime = Environment.TickCount;
            while (true)
            {
                if (IsProcessOpen(processName))
                    break;
                Thread.Sleep(500);
                if (Environment.TickCount - startTime >= delayInSec
                    * 1000)
                {
                    AL.Log(processName + " process not found");
                    return false;
                }
            }

            return true;
        }

        public static bool WaitProcessExit(string processName, int delayInSec)
        {
            var startTime = Environment.TickCount;
            while (true)
            {
                if (!IsProcessOpen(processName))
                    break;
                Thread.Sleep(333);
                if (Environment.TickCount - startTime >= delayInSec * 1000)
                {
                    AL.Log("Error (timeout) the process: " + processName + " - still running");
                    return false;
                }
            }

            return true;
        }
    }
}
