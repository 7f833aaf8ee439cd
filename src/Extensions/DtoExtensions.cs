/*
 * Turns a log event into a structured message and writes it as JSON through the static DLog.Logger
 * at the given level. The message carries the machine name, the Windows account, a local timestamp
 * in yyyy-MM-dd HH:mm:ss form and the current employee from SharedVariables. It also carries
 * converted exception, order and order item data when those arguments are given.
 */
using ErrorLogging;
using PRIVALIN_Interface;
using PRIVALIN_Interface.IExtensions;
using MySql.Data.MySqlClient;
using System;
using static ErrorLogging.DLogMessageExtension;

namespace SyleLin.Extensions
{
    public static class DtoExtensions
    {
        public static void ICreateLog(this DLogger e,
            DLogEventLevel eventLevel,
            string message = "",
            IOrder order = null,
            IOrderItem orderItem = null,
            Exception ex = null)
        {
            // A null order, order item or exception leaves the matching field null, because the
            // conditional access stops before any conversion runs.
            DLogMessage dLogMessage = new DLogMessage
            {
                Message = message,
                ComputerName = Environment.MachineName,
                WindowsUser = Environment.UserName,
                TimeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                User = SharedVariables.employee.ToDLogUser(),
                Exception = ex?.ToDLogExceptionList() ?? null,
                Order = order?.ToDLogOrder() ?? null,
                OrderItem = orderItem?.ToDLogOrderItem() ?? null,
                EventLevel = eventLevel
            };
            DLog.Logger.Write(eventLevel, dLogMessage.ToJsonStr());
        }
    }
}
