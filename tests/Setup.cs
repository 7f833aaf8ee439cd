using System.IO;
using System.Runtime.CompilerServices;
using ErrorLogging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyleLin.Tests
{
    /// <summary>
    /// Does the calling program's part before any test runs: the connection settings of
    /// db/with-db.sh, the log file, and a prototype for each db* class.
    /// </summary>
    public static class Setup
    {
        public const string Server = "127.0.0.1;Port=3307";

        [ModuleInitializer]
        public static void Init()
        {
            DBInit.Server = Server;
            DBInit.Database = "test_PRIVALIN";
            DBInit.Uid = "privalin";
            DBInit.Password = "privalin";
            DLog.Logger = new DLogger(Path.Combine(Path.GetTempPath(), "privalin-tests.log"));
            dbStores.store = new Store();
            dbEmployee.employee = new EmployeeDao();
        }
    }
}
