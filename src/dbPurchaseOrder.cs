/*
 * Reads, checks, inserts and updates rows of the DCMS_purchase_order table. The two
 * GetWaitingPurchaseOrder overloads list orders whose status is 0, for one supplier or for all,
 * and build objects through CreateNew on the static purchaseOrder prototype, which must be set
 * first. CheckPurchaseOrderNo tests whether an order number already exists for a supplier,
 * CreatePurchaseOrder inserts a row and returns its new id, and ReceivePurchaseOrder writes the
 * status, received date and invoice number of an existing row. Each call opens and disposes its
 * own DBConnect, and none catches exceptions, so database errors reach the caller.
 */
using PRIVALIN_Interface;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SyleLin
{
    public class dbPurchaseOrder : DbReader
    {
        /// <summary>
        /// Prototype used only through CreateNew by the two list methods. CreatePurchaseOrder and
        /// ReceivePurchaseOrder take a parameter of the same name, which hides this field inside
        /// them.
        /// </summary>
        public static IPurchaseOrder purchaseOrder;

        /// <summary>
        /// Status 0 is the filter for waiting orders, and supplierId is an int formatted straight
        /// into the query text. An empty list is returned when nothing matches or the connection
        /// does not open.
        /// </summary>
        public List<IPurchaseOrder> GetWaitingPurchaseOrder(int supplierId)
        {
            List<IPurchaseOrder> purchaseOrders = new List<IPurchaseOrder>();

            DBConnect connect = new DBConnect();

            var query = string.Format(@"SELECT Po.*
FROM
 DCMS_purchase_order as Po
 where status=0
 and supplier_id={0}
 ; ", supplierId);
            using (connect.connection)
            {
                using (MySqlCommand command = new MySqlCommand(query, connect.connection))
                {
                    if (connect.OpenConnection())
                    {
                        using (MySqlDataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                IPurchaseOrder order = purchaseOrder.CreateNew();
                                order.Id = ParseReader<int>(dataReader["id"].ToString());
                                order.OrderId = dataReader["purchase_order_number"].ToString();
                                order.OrderDate = ParseReader<DateTime>(dataReader["order_date"].ToString());
                                order.RecievedDate = ParseReader<DateTime?>(dataReader["recieved_date"].ToString());
                                order.SupplierID = ParseReader<int>(dataReader["supplier_id"].ToString());
                                order.subtotal = ParseReader<decimal>(dataReader["sub_total"].ToString());
                                // The column is named frieght in the table, and the reader key
                                // must match that spelling.
                                order.freight = ParseReader<decimal>(dataReader["frieght"].ToString());
                                order.tax = ParseReader<decimal>(dataReader["tax"].ToString());
                                order.Total = ParseReader<decimal>(dataReader["Total"].ToString());
                                order.status = ParseReader<PurchaseOrderStatus>(dataReader["status"].ToString());
                                order.InvoiceNo = dataReader["invoice_no"].ToString();
                                purchaseOrders.Add(order);
                            }
                        }
                    }
                }
            }

            return purchaseOrders;
        }
        /// <summary>
        /// Returns false as soon as one row has this order number for the supplier, and true when
        /// none does or when the connection fails to open. OrderRef is bound as a parameter, with
        /// null sent as an empty string.
        /// </summary>
        public bool CheckPurchaseOrderNo(int supplierId,string OrderRef)
        {
            DBConnect connect = new DBConnect();

            var query = string.Format(@"SELECT Po.*
FROM
 DCMS_purchase_order as Po
 where purchase_order_number=@OrderRef
 and supplier_id={0}
 ; ", supplierId);
            using (connect.connection)
            {
                using (MySqlCommand command = new MySqlCommand(query, connect.connection))
                {
                    command.Parameters.AddWithValue("@OrderRef", OrderRef ?? string.Empty);
                    if (connect.OpenConnection())
                    {
                        using (MySqlDataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Same mapping as the supplier overload, but over all suppliers.
        /// </summary>
        public List<IPurchaseOrder> GetWaitingPurchaseOrder()
        {
            List<IPurchaseOrder> purchaseOrders = new List<IPurchaseOrder>();

            DBConnect connect = new DBConnect();

            var query = @"SELECT Po.*
FROM
 DCMS_purchase_order as Po
 where status=0 ; ";
            using (connect.connection)
            {
                using (MySqlCommand command = new MySqlCommand(query, connect.connection))
                {
                    if (connect.OpenConnection())
                    {
                        using (MySqlDataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                IPurchaseOrder order = purchaseOrder.CreateNew();
                                order.Id = ParseReader<int>(dataReader["id"].ToString());
                                order.OrderId = dataReader["purchase_order_number"].ToString();
                                order.OrderDate = ParseReader<DateTime>(dataReader["order_date"].ToString());
                                order.RecievedDate = ParseReader<DateTime?>(dataReader["recieved_date"].ToString());
                                order.SupplierID = ParseReader<int>(dataReader["supplier_id"].ToString());
                                order.subtotal = ParseReader<decimal>(dataReader["sub_total"].ToString());
                                order.freight = ParseReader<decimal>(dataReader["frieght"].ToString());
                                order.tax = ParseReader<decimal>(dataReader["tax"].ToString());
                                order.Total = ParseReader<decimal>(dataReader["Total"].ToString());
                                order.status = ParseReader<PurchaseOrderStatus>(dataReader["status"].ToString());
                                order.InvoiceNo = dataReader["invoice_no"].ToString();
                                purchaseOrders.Add(order);
                            }
                        }
                    }
                }
            }

            return purchaseOrders;
        }

        public int CreatePurchaseOrder(IPurchaseOrder purchaseOrder)
        {
            DBConnect connect = new DBConnect();
            int InsertedId = 0;

            // Decimals are formatted with the en-US culture so they always use a dot: 1234.5 stays
            // "1234.5", where a comma culture would give "1234,5" and break the SQL. The date is
            // written as yyyy-MM-dd and the status enum as its int value. The trailing select
            // last_insert_id() returns the id of the new row within the same command.
            var query = string.Format(@"INSERT INTO `DCMS_purchase_order`
(`purchase_order_number`,
`supplier_id`,
`order_date`,
`sub_total`,
`frieght`,
`tax`,
`Total`,
`status`)
VALUES
(@purchase_order_number,
'{0}',
'{1}',
{2},
{3},
{4},
{5},
'{6}');
select last_insert_id();
", purchaseOrder.SupplierID, purchaseOrder.OrderDate.ToString("yyyy-MM-dd"),
purchaseOrder.subtotal.ToString(CultureInfo.CreateSpecificCulture("en-us")), purchaseOrder.freight.ToString(CultureInfo.CreateSpecificCulture("en-us")),
purchaseOrder.tax.ToString(CultureInfo.CreateSpecificCulture("en-us")), purchaseOrder.Total.ToString(CultureInfo.CreateSpecificCulture("en-us")), (int)purchaseOrder.status
);
            using (connect.connection)
            {
                using (MySqlCommand command = new MySqlCommand(query, connect.connection))
                {
                    command.Parameters.AddWithValue("@purchase_order_number", purchaseOrder.OrderId ?? string.Empty);
                    if (connect.OpenConnection())

                    {
                        // ExecuteScalar returns the first column of the select's row. If that text
                        // does not parse, or the connection did not open, the method returns 0.
                        int.TryParse(command.ExecuteScalar().ToString(), out InsertedId);
                    }
                }
            }

            return InsertedId;
        }

        public int ReceivePurchaseOrder(IPurchaseOrder purchaseOrder)
        {
            DBConnect connect = new DBConnect();
            int InsertedId = 0;

            // When RecievedDate is null, the current local date is written instead. Only status,
            // recieved_date and invoice_no change, on the row found by Id, and InvoiceNo is bound
            // as a parameter with null sent as an empty string.
            var query = string.Format(@"UPDATE `DCMS_purchase_order`
SET
`status` = '{1}',
`recieved_date` = '{2}',
invoice_no = @invoice_no
WHERE `id` = {0};
",purchaseOrder.Id, (int)purchaseOrder.status, purchaseOrder.RecievedDate.HasValue? purchaseOrder.RecievedDate.Value.ToString("yyyy-MM-dd"): DateTime.Now.ToString("yyyy-MM-dd"));
            using (connect.connection)
            {
                using (MySqlCommand command = new MySqlCommand(query, connect.connection))
                {
                    command.Parameters.AddWithValue("@invoice_no", purchaseOrder.InvoiceNo ?? string.Empty);
                    if (connect.OpenConnection())

                    {
                        command.ExecuteNonQuery();
                    }
                }
            }

            return InsertedId;
        }
    }
}
