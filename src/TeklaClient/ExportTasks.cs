using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace TeklaClient
{
    public static class ExportTasks
    {
        /// <summary>
        /// Records a model object id against the serial number it was exported under.
        /// </summary>
        public static void setIdList(ConcurrentDictionary<string, string> idList, string id, string serialNumber)
        {
            idList[id] = serialNumber;
        }
    }

    public static class DataTypeTK
    {
        public static string ObjectToString(object value)
        {
            return value == null ? "" : value.ToString();
        }
    }

    public static class TaskAssist
    {
        public static Task RunTask(Action action)
        {
            return Task.Run(action);
        }
    }
}
