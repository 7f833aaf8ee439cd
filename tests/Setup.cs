using System.IO;
using System.Runtime.CompilerServices;
using ErrorLogging;
using MySql.Data.MySqlClient;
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

        /// <summary>
        /// The first column of the first row of a query, as text.
        /// </summary>
        public static string Scalar(string sql)
        {
            DBConnect db = new DBConnect();
            using (db.connection)
            using (MySqlCommand cmd = new MySqlCommand(sql, db.connection))
            {
                db.OpenConnection();
                return cmd.ExecuteScalar()?.ToString();
            }
        }

        /// <summary>
        /// Runs a call while the server setting points at a port where nothing listens.
        /// </summary>
        public static T Unreachable<T>(System.Func<T> call)
        {
            DBInit.Server = "127.0.0.1;Port=1";
            try
            {
                return call();
            }
            finally
            {
                DBInit.Server = Server;
            }
        }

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
            dbProduct.product = new ProductDTO();
            dbCategory.category = new Category();
            dbOrder.order = new Order();
            dbOrderItem.orderDetail = new OrderItem();
            dbContact.contact = new Contact();
            dbPurchaseOrder.purchaseOrder = new PurchaseOrder();
            dbPurchaseOrder_Detail.purchaseOrder_Detail = new PurchaseOrder_Detail();
            dbSupplier.supplier = new Supplier();
            dbStockItem.stockItem = new StockItem();
            dbTag.tag = new Tag();
            dbProductTag.productTags = new ProductTags();
        }
    }
}
