using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace automated_launch
{
    public class Functions
    {
        public static bool SearchKeywordInFile(string pathToFile, string searchKeyword)
        {
            var txtList = ReadFileToList(pathToFile);
            if (txtList == null)
            {
                AL.Log("File read failure");
                return false;
            }

            foreach (var line in txtList)
                if (line.Contains(searchKeyword))
                {
                    AL.Log("Keyword found!");
                    return true;
                }

            AL.Log("Search Keyword not found");
            return false;
        }

        private static string RegeditGetValue(string keyName, string valueName)
        {
            return Registry.GetValue(keyName, valueName, null)?.ToString();
        }

        private static bool RegeditSetValue(string keyName, string valueName, object value)
        {
            Registry.SetValue(keyName, valueName, value);
            var getCurrentValue = RegeditGetValue(keyName, valueName);
            Thread.Sleep(300);
            if (getCurrentValue == value.ToString()) return true;
            return false;
        }

        private static void RemoveLineFromFile(string pathToFile, string searchKeyword)
        {
            var txtList = File.ReadAllLines(pathToFile).ToList();
            var lineCount = 0;
            var findLine = -1;
            foreach (var line in txtList)
            {
                if (line.Contains(searchKeyword)) findLine = lineCount;
                lineCount++;
            }

            if (findLine != -1)
            {
                txtList.RemoveAt(findLine);
                File.WriteAllLines(pathToFile, txtList.ToArray());
            }
        }

        public static List<string> ReadFileToList(string pathToFile)
        {
            List<string> txtList = null;
            try
            {
                txtList = File.ReadAllLines(pathToFile).ToList();
                if (txtList.Count() == 0)
                {
                    AL.Log("The file is empty");
                    return null;
                }
            }
            catch (Exception ex)
            {
                AL.Log(ex.Message);
                return null;
            }

            AL.Log("File " + pathToFile + " read success");
            return txtList;
        }
    }
}
