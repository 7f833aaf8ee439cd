// Stand-in for the maker's logging library (ErrorLogging): only the members that the data-access
// library calls. It really writes each entry, as the JSON text it is given, as one line of a file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ErrorLogging
{
    public enum DLogEventLevel
    {
        Error
    }

    public class DLogger
    {
        public DLogger(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; set; }

        public void Write(DLogEventLevel eventLevel, string message)
        {
            File.AppendAllText(FilePath, message + Environment.NewLine);
        }
    }

    public static class DLog
    {
        public static DLogger Logger { get; set; } = new DLogger(Path.Combine(AppContext.BaseDirectory, "DLog.log"));
    }

    public class DLogMessage
    {
        public string Message { get; set; }
        public string ComputerName { get; set; }
        public string WindowsUser { get; set; }
        public string TimeStamp { get; set; }
        public object User { get; set; }
        public List<object> Exception { get; set; }
        public object Order { get; set; }
        public object OrderItem { get; set; }
        public DLogEventLevel EventLevel { get; set; }
    }

    public static class DLogMessageExtension
    {
        /// <summary>
        /// The exception and each inner exception, outermost first.
        /// </summary>
        public static List<object> ToDLogExceptionList(this Exception ex)
        {
            List<object> list = new List<object>();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                list.Add(new { Type = e.GetType().FullName, e.Message, e.StackTrace });
            }
            return list;
        }

        /// <summary>
        /// One line of JSON: line breaks inside values are escaped.
        /// </summary>
        public static string ToJsonStr(this DLogMessage message)
        {
            return JsonConvert.SerializeObject(message, Formatting.None);
        }
    }
}
