/*
 * Extends Log4NetHelper with a method that logs the class name and message as Error when level is
 * 1 and as Warn for any other level.
 */
using Helper;
using System;
using Tekla.Structures.Model;

namespace TeklaClient
{
    public class LogHelper : Log4NetHelper
    {
        public class ErrorModel
        {
            public string code { get; set; }
            public string msg { get; set; }
            public string exmsg { get; set; }
        }

        public static void WriteErrorLog(string classFullName, string pMsg, int level = 1)
        {
            try
            {
                if (level == 1)
                {//重大异常
                    Error(classFullName + " " + pMsg);
                }
                else
                {//提示
                    Warn(classFullName + " " + pMsg);
                }
                // Then makes sure a folder under the common application data directory exists. Any
                // exception in these steps is logged as an Error with an empty message, and the
                // method returns normally.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\WELREVEL";
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
            }
            catch (Exception ex)
            {
                Error("", ex);
            }

        }
    }

}
