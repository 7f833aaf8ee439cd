/*
 * Loads order lines from the ps_order_detail table into IOrderItem objects in three shapes: the
 * lines of one order, the lines of several orders merged per product, and one row per order for a
 * given product with customer and invoice data. Each method builds its SQL text, opens a fresh
 * DBConnect and reads rows through a MySqlDataReader. Each column is converted from its string
 * form with ParseReader, inherited from DbReader. New items come from CreateNew on the shared
 * static orderDetail prototype, so it must be assigned before any load. Any exception is logged
 * and turned into a null result.
 */
using SyleLin.Extensions;
using PRIVALIN_Interface;
using ErrorLogging;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyleLin
{
   public class dbOrderItem: DbReader
    {
        /// <summary>
        /// Prototype used only as a factory: every returned item is produced by its CreateNew. If
        /// it is null, the first CreateNew call throws inside the try block, so the load logs the
        /// error and returns null.
        /// </summary>
        public static IOrderItem orderDetail;
        /// <summary>
        /// Returns the lines of a single order, one item per ps_order_detail row, each stamped with
        /// the given OrderId. It returns an empty list when the query finds no rows or the
        /// connection does not open, and null when an exception is caught, so callers must handle
        /// both outcomes.
        /// </summary>
        public List<IOrderItem> LoadOrderDetail(long OrderId)
        {
            try
            {
                List<IOrderItem> orderItems = new List<IOrderItem>();
                IOrderItem orderItem = orderDetail.CreateNew();

                DBConnect connect = new DBConnect();

                // Product data comes from the combination row when the line has a positive
                // product_attribute_id (NULL counts as 0) and from the base product otherwise.
                // linecost is the supplier price times the quantity, so a price of 2.50 with
                // quantity 4 yields 10.00. The long order id is appended as digits into the WHERE
                // clause.
                var query = @"select
OI.id_order_detail,
OI.product_id,
OI.product_attribute_id,
OI.product_name,
OI.product_ean13,
OI.product_quantity,
OI.product_reference,
OI.total_price_tax_excl,
OI.total_price_tax_incl,
OI.unit_price_tax_excl ,
OI.unit_price_tax_incl ,
OI.product_quantity_discount,
OI.discount_quantity_applied ,
(OI.purchase_supplier_price * OI.product_quantity) as linecost,
case when ifnull(OI.product_attribute_id,0)>0 then PA.SerializedObject else P.SerializedObject end as SerializedObject,
case when ifnull(OI.product_attribute_id,0)>0 then PA.AdditionalEAN else P.AdditionalEAN end as AdditionalEAN



 from 
 ps_order_detail as OI
 Left join 
 ps_product as P on( OI.product_id=P.id_product)
 Left join 
 ps_product_attribute as PA on( OI.product_id=PA.id_product and OI.product_attribute_id= PA.id_product_attribute)
 
 where OI.id_order= " + OrderId + ";";
                // The using block disposes the connection when reading ends, so each call opens
                // and releases its own connection.
                using (connect.connection)
                {
                    using (MySqlCommand command = new MySqlCommand(query, connect.connection))
                    {
                        // When OpenConnection reports failure, nothing is read and the empty list
                        // is returned rather than null.
                        if (connect.OpenConnection())
                        {
                            using (MySqlDataReader dataReader = command.ExecuteReader())
                            {
                                while (dataReader.Read())
                                {
                                    orderItem = orderDetail.CreateNew();
                                    orderItem.OrderID = OrderId;
                                    // Every column is read as a string first, and ParseReader then
                                    // converts that text to the target type.
                                    orderItem.id = ParseReader<long>(dataReader["id_order_detail"].ToString());                                    
                                    orderItem.ProductID = ParseReader<long>(dataReader["product_id"].ToString());
                                    orderItem.CombinationID = ParseReader<long>(dataReader["product_attribute_id"].ToString());
                                    orderItem.Description = dataReader["product_name"].ToString();
                                    orderItem.EanCode = dataReader["product_ean13"].ToString();
                                    orderItem.AdditionalEAN = dataReader["AdditionalEAN"].ToString();
                                    orderItem.Reference = dataReader["product_reference"].ToString();
                                    orderItem.Quantity = ParseReader<int>(dataReader["product_quantity"].ToString());
                                    // TotalPaid holds the tax-inclusive line total and
                                    // TotalPaid_NoTAX the tax-exclusive one, both as stored on the
                                    // order line.
                                    orderItem.TotalPaid = ParseReader<decimal>(dataReader["total_price_tax_incl"].ToString());
                                    orderItem.TotalPaid_NoTAX = ParseReader<decimal>(dataReader["total_price_tax_excl"].ToString());
                                    orderItem.UnitPrice = ParseReader<decimal>(dataReader["unit_price_tax_incl"].ToString());
                                    orderItem.LineDiscount = ParseReader<decimal>(dataReader["product_quantity_discount"].ToString());
                                    orderItem.LineCost = ParseReader<decimal>(dataReader["linecost"].ToString());
                                    orderItem.SerializedObject = dataReader["SerializedObject"].ToString();
                                    orderItems.Add(orderItem);
                                }
                            }
                        }
                    }
                }
                return orderItems;
            }
            catch (Exception ex)
            {
                // Any failure, from a null prototype to a SQL or parsing error, is logged at Error
                // level and reported to the caller as null rather than rethrown.
                DLog.Logger.ICreateLog(DLogEventLevel.Error, " error in Load Order Detail", null, null, ex);
                return null;
            }
        }

        /// <summary>
        /// Merges the lines of several orders into one item per distinct product, combination,
        /// name, EAN and reference. OrderID is not set on these items; the contributing order ids
        /// are carried in OrdersId instead.
        /// </summary>
        public List<IOrderItem> LoadOrdersDetail(List<long> OrdersId)
        {
            try
            {
                List<IOrderItem> orderItems = new List<IOrderItem>();
                // An empty id list returns at once, because string.Join would otherwise leave "in
                // ()", which is not valid SQL. A null list throws at Count and ends in the catch,
                // which returns null.
                if (OrdersId.Count == 0)
                { return new List<IOrderItem>(); }
                IOrderItem orderItem = orderDetail.CreateNew();

                DBConnect connect = new DBConnect();

                // Quantities, totals, discounts and cost are summed over each group, while unit
                // prices take the maximum. For orders 10 and 11, each holding product 7 with
                // quantities 2 and 3, the ids are joined as "10, 11" into the IN list and the
                // result is one row with product_quantity 5 and OrdersId like "10,11".
                // group_concat has no DISTINCT here, so an order with two lines for the same
                // product contributes its id twice. Columns outside the group by, such as
                // id_order_detail, take their value from one row of the group.
                var query = @"select
OI.id_order_detail,
OI.product_id,
OI.product_attribute_id,
OI.product_name,
OI.product_ean13,
SUM(OI.product_quantity) as product_quantity,
OI.product_reference,
SUM(OI.total_price_tax_excl) as total_price_tax_excl,
SUM(OI.total_price_tax_incl) as total_price_tax_incl,
MAX(OI.unit_price_tax_excl) as unit_price_tax_excl,
MAX(OI.unit_price_tax_incl) as unit_price_tax_incl,
SUM(OI.product_quantity_discount) as product_quantity_discount,
SUM(OI.discount_quantity_applied) as discount_quantity_applied,
SUM(OI.purchase_supplier_price * OI.product_quantity) as linecost,

case when ifnull(OI.product_attribute_id,0)>0 then PA.SerializedObject else P.SerializedObject end as SerializedObject,
case when ifnull(OI.product_attribute_id,0)>0 then PA.AdditionalEAN else P.AdditionalEAN end as AdditionalEAN,

group_concat(OI.id_order) as OrdersId


 from 
 ps_order_detail as OI
 Left join 
 ps_product as P on( OI.product_id=P.id_product)
 Left join 
 ps_product_attribute as PA on( OI.product_id=PA.id_product and OI.product_attribute_id= PA.id_product_attribute)
 where OI.id_order in (" + string.Join(", ", OrdersId) + @") 
group by OI.product_id,
OI.product_attribute_id,
OI.product_name,
OI.product_ean13,
OI.product_reference;";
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
                                    orderItem = orderDetail.CreateNew();
                                    orderItem.id = ParseReader<long>(dataReader["id_order_detail"].ToString());                                    
                                    orderItem.ProductID = ParseReader<long>(dataReader["product_id"].ToString());
                                    orderItem.CombinationID = ParseReader<long>(dataReader["product_attribute_id"].ToString());
                                    orderItem.Description = dataReader["product_name"].ToString();
                                    orderItem.EanCode = dataReader["product_ean13"].ToString();
                                    orderItem.AdditionalEAN = dataReader["AdditionalEAN"].ToString();
                                    orderItem.Reference = dataReader["product_reference"].ToString();
                                    orderItem.Quantity = ParseReader<int>(dataReader["product_quantity"].ToString());
                                    orderItem.TotalPaid = ParseReader<decimal>(dataReader["total_price_tax_incl"].ToString());
                                    orderItem.TotalPaid_NoTAX = ParseReader<decimal>(dataReader["total_price_tax_excl"].ToString());
                                    orderItem.UnitPrice = ParseReader<decimal>(dataReader["unit_price_tax_incl"].ToString());
                                    orderItem.LineDiscount = ParseReader<decimal>(dataReader["product_quantity_discount"].ToString());
                                    orderItem.LineCost = ParseReader<decimal>(dataReader["linecost"].ToString());
                                    orderItem.SerializedObject = dataReader["SerializedObject"].ToString();
                                    // OrdersId keeps the comma-separated id text exactly as MySQL
                                    // returns it; group_concat is given no ORDER BY, so the order
                                    // of the ids is not fixed.
                                    orderItem.OrdersId = dataReader["OrdersId"].ToString();
                                    orderItems.Add(orderItem);
                                }
                            }
                        }
                    }
                }
                return orderItems;
            }
            catch (Exception ex)
            {
                DLog.Logger.ICreateLog(DLogEventLevel.Error, " error in Load Order Detail", null, null, ex);
                return null;
            }
        }

       /// <summary>
       /// Returns the order history of one product combination, one item per order that contains
       /// it, with the order's invoice date and the customer's id, email and name. Lines of the
       /// same order are summed the same way as in LoadOrdersDetail.
       /// </summary>
       public List<IOrderItem> LoadItemOrdersHistory(long ProductID, long ProductAttributID, ImportType HistoryType)
        {
            try
            {
                List<IOrderItem> orderItems = new List<IOrderItem>();              
                IOrderItem orderItem = orderDetail.CreateNew();
                DBConnect connect = new DBConnect();
                // The WHERE and GROUP BY text starts with a line break so it lands after the last
                // join of the query. For product 7 and combination 0 it reads "where OI.product_id
                // =7 and OI.product_attribute_id=0", which matches only lines stored with
                // attribute 0, not NULL.
                var where = " \r\nwhere OI.product_id =" + ProductID + "  and OI.product_attribute_id="+ProductAttributID + "\r\n group by OI.id_order;";

                // ps_orders and ps_customer are left joined, so a line whose order or customer row
                // is missing still appears, with those columns null.
                var query = @"select
OI.id_order_detail,
OI.product_id,
OI.product_attribute_id,
OI.product_name,
OI.product_ean13,
SUM(OI.product_quantity) as product_quantity,
OI.product_reference,
SUM(OI.total_price_tax_excl) as total_price_tax_excl,
SUM(OI.total_price_tax_incl) as total_price_tax_incl,
MAX(OI.unit_price_tax_excl) as unit_price_tax_excl,
MAX(OI.unit_price_tax_incl) as unit_price_tax_incl,
SUM(OI.product_quantity_discount) as product_quantity_discount,
SUM(OI.discount_quantity_applied) as discount_quantity_applied,
SUM(OI.purchase_supplier_price * OI.product_quantity) as linecost,

case when ifnull(OI.product_attribute_id,0)>0 then PA.SerializedObject else P.SerializedObject end as SerializedObject,
case when ifnull(OI.product_attribute_id,0)>0 then PA.AdditionalEAN else P.AdditionalEAN end as AdditionalEAN,


group_concat(distinct OI.id_order) as OrdersId,
O.invoice_date,
O.id_customer,
C.email as customeremail,
concat(C.firstname,' ',C.lastname) as FullName
 from 
 ps_order_detail as OI
Left join 
 ps_orders as O on(OI.id_order=O.id_order)
 Left join 
 ps_product as P on( OI.product_id=P.id_product)
 Left join 
 ps_product_attribute as PA on( OI.product_id=PA.id_product and OI.product_attribute_id= PA.id_product_attribute)
 left join
 ps_customer as C on(O.id_customer=C.id_customer)" + where;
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
                                      orderItem = orderDetail.CreateNew();
                                    // OrderID is parsed from the group_concat list, which the
                                    // grouping by order leaves with one distinct id.
                                    orderItem.OrderID = ParseReader<long>(dataReader["OrdersId"].ToString());
                                    orderItem.id = ParseReader<long>(dataReader["id_order_detail"].ToString());
                                    orderItem.ProductID = ParseReader<long>(dataReader["product_id"].ToString());
                                    orderItem.CombinationID = ParseReader<long>(dataReader["product_attribute_id"].ToString());
                                    orderItem.Description = dataReader["product_name"].ToString();
                                    orderItem.EanCode = dataReader["product_ean13"].ToString();
                                    orderItem.AdditionalEAN = dataReader["AdditionalEAN"].ToString();
                                    orderItem.Reference = dataReader["product_reference"].ToString();
                                    orderItem.Quantity = ParseReader<int>(dataReader["product_quantity"].ToString());
                                    orderItem.TotalPaid = ParseReader<decimal>(dataReader["total_price_tax_incl"].ToString());
                                    orderItem.TotalPaid_NoTAX = ParseReader<decimal>(dataReader["total_price_tax_excl"].ToString());
                                    orderItem.UnitPrice = ParseReader<decimal>(dataReader["unit_price_tax_incl"].ToString());
                                    orderItem.LineDiscount = ParseReader<decimal>(dataReader["product_quantity_discount"].ToString());
                                    orderItem.LineCost = ParseReader<decimal>(dataReader["linecost"].ToString());
                                    orderItem.SerializedObject = dataReader["SerializedObject"].ToString();
                                    orderItem.OrdersId = dataReader["OrdersId"].ToString();
                                    orderItem.ContactEmail = dataReader["customeremail"].ToString();
                                    orderItem.ContactID = ParseReader<long>(dataReader["id_customer"].ToString());
                                    // MySQL concat returns NULL when either name part is NULL, and
                                    // DBNull.ToString() gives an empty string, so ContactName
                                    // becomes empty in that case.
                                    orderItem.ContactName = dataReader["FullName"].ToString();
                                    orderItem.OrderDate= ParseReader<DateTime>(dataReader["invoice_date"].ToString());

                                    orderItems.Add(orderItem);
                                }
                            }
                        }
                    }
                }
                return orderItems;
            }
            catch (Exception ex)
            {
                // Same handling as the other loaders: the exception is logged and the caller
                // receives null.
                DLog.Logger.ICreateLog(DLogEventLevel.Error, " error in Load Item Orders History", null, null, ex);
                return null;
            }
        }
    }
}
