/*
 * Reads web orders from a MySQL store into IOrder objects and writes order status changes back.
 * The three list loaders each run a SELECT over WebOrders: all rows, state 4 rows within an
 * invoice-date range, or state 2 rows. Each row is mapped field by field onto a fresh object from
 * the static order factory, and a service point is pulled out of JSON text held in one of two
 * columns. Two lookups return an order's private message text and a count of a customer's small
 * recent orders. UpdateOrderStatus changes the state and tracking number, then logs a history row
 * on a second connection. Every method creates its own DBConnect and turns exceptions into a log
 * entry plus a fallback return value.
 */
using PRIVALIN_Interface;
using SyleLin.Extensions;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SyleLin
{

    /// <summary>
    /// Inherits ParseReader&lt;T&gt; from DbReader, which turns a column's text into a long,
    /// decimal or DateTime value. The class holds no instance state, so separate instances behave
    /// the same.
    /// </summary>
    public class dbOrder : DbReader
    {
        /// <summary>
        /// Shared prototype whose CreateNew supplies each IOrder the loaders build. It must be
        /// assigned before a load call; otherwise the first CreateNew throws inside the try and the
        /// method returns null, or 0 for LoadIsRedOrder. Being static, one assignment serves all
        /// dbOrder instances.
        /// </summary>
        public static IOrder order;
        /// <summary>
        /// Returns every WebOrders row as an IOrder. A null result means an exception was caught.
        /// An empty list means either no rows or OpenConnection returned false.
        /// </summary>
        public List<IOrder> LoadOrders()
        {
            try
            {
                List<IOrder> orders = new List<IOrder>();
                // This first CreateNew result is replaced on every row. Its only effect is that a
                // missing factory throws before any connection is created.
                IOrder webOrder = order.CreateNew();
                DBConnect dBConnect = new DBConnect();
                // query
                string query = @"
SELECT * FROM WebOrders
;";
                // Disposing the connection at the end of this block closes it even when reading
                // throws, so a call does not leave it open.
                using (dBConnect.connection)
                {
                    using (MySqlCommand command = new MySqlCommand(query, dBConnect.connection))
                    {
                        //Open connection
                        if (dBConnect.OpenConnection())
                        {
                            // initiate the reader
                            using (MySqlDataReader reader = command.ExecuteReader())
                            {
                                // read all data
                                while (reader.Read())
                                {
                                    // A new object per row is required because the list stores
                                    // references; reusing one object would make every entry show
                                    // the last row's values.
                                    webOrder = order.CreateNew();
                                    // Text fields are assigned reader[...].ToString(), so a NULL
                                    // column becomes an empty string rather than null. Numeric and
                                    // date columns pass the same text through ParseReader. This
                                    // mapping is repeated line for line in LoadOrdersByDates and
                                    // LoadWaitingOrders, so a new column must be added in all
                                    // three.
                                    webOrder.id = ParseReader<long>(reader["id_order"].ToString());
                                    webOrder.Reference = reader["reference"].ToString();
                                    webOrder.CustomerId = ParseReader<long>(reader["id_customer"].ToString());
                                    // Writes go straight into the nested address objects, so
                                    // CreateNew must return an order whose DeliveryAddress and
                                    // InvoiceAddress are not null. Otherwise this line throws and
                                    // the whole call returns null.
                                    webOrder.DeliveryAddress.Address1 = reader["delivery_address"].ToString();
                                    webOrder.DeliveryAddress.Alias = reader["delivery_address_alias"].ToString();
                                    webOrder.DeliveryAddress.City = reader["delivery_address_city"].ToString();
                                    webOrder.DeliveryAddress.Company = reader["delivery_address_company"].ToString();
                                    webOrder.DeliveryAddress.Phone = reader["delivery_address_phone"].ToString();
                                    webOrder.DeliveryAddress.ZipCode = reader["delivery_address_postcode"].ToString();
                                    webOrder.DeliveryAddress.Country = reader["delivery_address_country"].ToString();
                                    webOrder.DeliveryAddress.CountryCode = reader["delivery_address_country_iso_code"].ToString();
                                    webOrder.InvoiceAddress.Address1 = reader["invoice_address"].ToString();
                                    webOrder.InvoiceAddress.Alias = reader["invoice_address_alias"].ToString();
                                    webOrder.InvoiceAddress.City = reader["invoice_address_city"].ToString();
                                    webOrder.InvoiceAddress.Company = reader["invoice_address_company"].ToString();
                                    webOrder.InvoiceAddress.Phone = reader["invoice_address_phone"].ToString();
                                    webOrder.InvoiceAddress.ZipCode = reader["invoice_address_postcode"].ToString();
                                    webOrder.InvoiceAddress.Country = reader["invoice_address_country"].ToString();
                                    webOrder.InvoiceAddress.CountryCode = reader["invoice_address_country_iso_code"].ToString();
                                    // The order-level country fields copy the delivery columns,
                                    // not the invoice ones, so they match DeliveryAddress.Country
                                    // and CountryCode.
                                    webOrder.Country = reader["delivery_address_country"].ToString();
                                    webOrder.CountryIsoCode = reader["delivery_address_country_iso_code"].ToString();
                                    webOrder.Note = reader["note"].ToString();
                                    webOrder.Customer_Email = reader["customeremail"].ToString();
                                    webOrder.Customer = reader["customername"].ToString();
                                    webOrder.orderStatus = reader["orderstate"].ToString();
                                    webOrder.orderStatusID = ParseReader<long>(reader["orderstateid"].ToString());
                                    webOrder.shippingID = ParseReader<long>(reader["shippingmethodid"].ToString());
                                    webOrder.shippingReferenceID = ParseReader<long>(reader["carrier_ref_id"].ToString());
                                    webOrder.OrderWeight = ParseReader<decimal>(reader["weight"].ToString());
                                    webOrder.TrackingNo = reader["tracking_number"].ToString();
                                    webOrder.TotalPaid = ParseReader<decimal>(reader["total"].ToString());
                                    webOrder.TotalPaid_NoTax = ParseReader<decimal>(reader["subtotal"].ToString());
                                    webOrder.TotalCost = ParseReader<decimal>(reader["TotalCost"].ToString());
                                    webOrder.TotalDiscount = ParseReader<decimal>(reader["total_discounts"].ToString());
                                    webOrder.TotalDiscountPercent = ParseReader<decimal>(reader["discountpercent"].ToString());
                                    webOrder.TotalShipping = ParseReader<decimal>(reader["total_shipping"].ToString());
                                    webOrder.Invoice_Date = ParseReader<DateTime>(reader["invoice_date"].ToString());
                                    webOrder.DeliveryDate = ParseReader<DateTime>(reader["delivery_date"].ToString());
                                    
                                    // Service point resolution prefers the data column.
                                    // smo_service_point is read only when data is NULL, empty or
                                    // whitespace. When neither column has text, ServicePoint keeps
                                    // whatever CreateNew gave it.
                                    if(!String.IsNullOrEmpty(reader["data"].ToString().Trim()))
                                    {
                                        string value = reader["data"].ToString();

                                        dynamic servicepoint;

                                        // The key is renamed because a hyphenated name cannot be
                                        // written as a member access on the dynamic result.
                                        // Replace changes every occurrence in the text, and this
                                        // test wins when both keys appear. For example
                                        // {"service-point-id":"123"} becomes
                                        // {"servicepointid":"123"}, and ServicePoint receives 123.
                                        if (value.Contains("service-point-id"))
                                        {
                                            servicepoint = JsonConvert.DeserializeObject(value.Replace("service-point-id", "servicepointid"));
                                        }
                                        else if (value.Contains("flexSelect"))
                                        {
                                            // Renaming flexSelect lets the single servicepointid
                                            // read below serve both formats; {"flexSelect":"77"}
                                            // yields 77.
                                            servicepoint = JsonConvert.DeserializeObject(value.Replace("flexSelect", "servicepointid"));
                                        }
                                        else
                                        {
                                            // Text containing neither key still gets an object
                                            // with an empty servicepointid, so ServicePoint
                                            // becomes empty instead of the read below failing.
                                            servicepoint = JsonConvert.DeserializeObject("{\"servicepointid\":\"\"}");
                                        }
                                        

                                        // The member is resolved at run time through dynamic
                                        // binding. Any exception from the JSON handling, such as
                                        // malformed text, discards every order already read,
                                        // because the catch returns null.
                                        webOrder.ServicePoint = servicepoint.servicepointid;
                                    }
                                    else if(!String.IsNullOrEmpty(reader["smo_service_point"].ToString().Trim()))
                                    {
                                        // The object from this column is read through its id
                                        // member. The key rename touches only a service-point-id
                                        // key and does not change which member is read, so
                                        // {"id":"55"} gives ServicePoint 55.
                                        dynamic servicepoint = JsonConvert.DeserializeObject(reader["smo_service_point"].ToString().Replace("service-point-id", "servicepointid"));
                                        webOrder.ServicePoint = servicepoint.id;
                                    }

                                    orders.Add(webOrder);
                                }
                            }
                        }
                    }
                }
                return orders;
            }
            catch (Exception e)
            {
                // Failures are logged and turned into null, so callers must check for null before
                // iterating the result.
                DtoExtensions.ICreateLog(ErrorLogging.DLog.Logger, ErrorLogging.DLogEventLevel.Error, $"Error in Load Order", ex: e);
                return null;
            }
        }

        /// <summary>
        /// Returns orders whose orderstateid is 4 and whose invoice_date falls on any calendar day
        /// from StartDate's through EndDate's, inclusive. The time parts of both arguments are
        /// discarded. Null and empty results mean the same as in LoadOrders.
        /// </summary>
        public List<IOrder> LoadOrdersByDates(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                List<IOrder> orders = new List<IOrder>();
                IOrder webOrder = order.CreateNew();
                DBConnect dBConnect = new DBConnect();
                // query
                string query = @"
SELECT * FROM WebOrders 
WHERE invoice_date between ?StartDate 
    and ?EndDate and orderstateid=4;";
                using (dBConnect.connection)
                {
                    using (MySqlCommand command = new MySqlCommand(query, dBConnect.connection))
                    {
                        // The start bound is the date followed by a literal midnight time, and the
                        // end bound is the date at 23:59:59. So if StartDate and EndDate are the
                        // same day at 15:30, the range still covers that whole day.
                        command.Parameters.AddWithValue("?StartDate", StartDate.ToString("yyyy-MM-dd 0:00:00"));
                        // If EndDate's day comes before StartDate's, BETWEEN matches nothing and
                        // the list comes back empty.
                        command.Parameters.AddWithValue("?EndDate", EndDate.ToString("yyyy-MM-dd 23:59:59"));
                        //Open connection
                        if (dBConnect.OpenConnection())
                        {
                            // initiate the reader
                            using (MySqlDataReader reader = command.ExecuteReader())
                            {
                                // read all data
                                while (reader.Read())
                                {
                                    // The row mapping and service point rules here are the same as
                                    // in LoadOrders; keep the three copies in step.
                                    webOrder = order.CreateNew();
                                    webOrder.id = ParseReader<long>(reader["id_order"].ToString());
                                    webOrder.Reference = reader["reference"].ToString();
                                    webOrder.CustomerId = ParseReader<long>(reader["id_customer"].ToString());
                                    webOrder.DeliveryAddress.Address1 = reader["delivery_address"].ToString();
                                    webOrder.DeliveryAddress.Alias = reader["delivery_address_alias"].ToString();
                                    webOrder.DeliveryAddress.City = reader["delivery_address_city"].ToString();
                                    webOrder.DeliveryAddress.Company = reader["delivery_address_company"].ToString();
                                    webOrder.DeliveryAddress.Phone = reader["delivery_address_phone"].ToString();
                                    webOrder.DeliveryAddress.ZipCode = reader["delivery_address_postcode"].ToString();
                                    webOrder.DeliveryAddress.Country = reader["delivery_address_country"].ToString();
                                    webOrder.DeliveryAddress.CountryCode = reader["delivery_address_country_iso_code"].ToString();
                                    webOrder.InvoiceAddress.Address1 = reader["invoice_address"].ToString();
                                    webOrder.InvoiceAddress.Alias = reader["invoice_address_alias"].ToString();
                                    webOrder.InvoiceAddress.City = reader["invoice_address_city"].ToString();
                                    webOrder.InvoiceAddress.Company = reader["invoice_address_company"].ToString();
                                    webOrder.InvoiceAddress.Phone = reader["invoice_address_phone"].ToString();
                                    webOrder.InvoiceAddress.ZipCode = reader["invoice_address_postcode"].ToString();
                                    webOrder.InvoiceAddress.Country = reader["invoice_address_country"].ToString();
                                    webOrder.InvoiceAddress.CountryCode = reader["invoice_address_country_iso_code"].ToString();
                                    webOrder.Country = reader["delivery_address_country"].ToString();
                                    webOrder.CountryIsoCode = reader["delivery_address_country_iso_code"].ToString();
                                    webOrder.Note = reader["note"].ToString();
                                    webOrder.Customer_Email = reader["customeremail"].ToString();
                                    webOrder.Customer = reader["customername"].ToString();
                                    webOrder.orderStatus = reader["orderstate"].ToString();
                                    webOrder.orderStatusID = ParseReader<long>(reader["orderstateid"].ToString());
                                    webOrder.shippingID = ParseReader<long>(reader["shippingmethodid"].ToString());
                                    webOrder.shippingReferenceID = ParseReader<long>(reader["carrier_ref_id"].ToString());
                                    webOrder.OrderWeight = ParseReader<decimal>(reader["weight"].ToString());
                                    webOrder.TrackingNo = reader["tracking_number"].ToString();
                                    webOrder.TotalPaid = ParseReader<decimal>(reader["total"].ToString());
                                    webOrder.TotalPaid_NoTax = ParseReader<decimal>(reader["subtotal"].ToString());
                                    webOrder.TotalCost = ParseReader<decimal>(reader["TotalCost"].ToString());
                                    webOrder.TotalDiscount = ParseReader<decimal>(reader["total_discounts"].ToString());
                                    webOrder.TotalDiscountPercent = ParseReader<decimal>(reader["discountpercent"].ToString());
                                    webOrder.TotalShipping = ParseReader<decimal>(reader["total_shipping"].ToString());
                                    webOrder.Invoice_Date = ParseReader<DateTime>(reader["invoice_date"].ToString());
                                    webOrder.DeliveryDate = ParseReader<DateTime>(reader["delivery_date"].ToString());
                                    // As in the other loaders, data is checked before
                                    // smo_service_point, and a JSON failure here makes the method
                                    // return null.
                                    if (!String.IsNullOrEmpty(reader["data"].ToString().Trim()))
                                    {
                                        string value = reader["data"].ToString();


                                        dynamic servicepoint;

                                        if (value.Contains("service-point-id"))
                                        {
                                            servicepoint = JsonConvert.DeserializeObject(value.Replace("service-point-id", "servicepointid"));
                                        }
                                        else if (value.Contains("flexSelect"))
                                        {
                                            servicepoint = JsonConvert.DeserializeObject(value.Replace("flexSelect", "servicepointid"));
                                        }
                                        else
                                        {
                                            servicepoint = JsonConvert.DeserializeObject("{\"servicepointid\":\"\"}");
                                        }


                                        webOrder.ServicePoint = servicepoint.servicepointid;
                                    }
                                    else if (!String.IsNullOrEmpty(reader["smo_service_point"].ToString().Trim()))
                                    {
                                        dynamic servicepoint = JsonConvert.DeserializeObject(reader["smo_service_point"].ToString().Replace("service-point-id", "servicepointid"));
                                        webOrder.ServicePoint = servicepoint.id;
                                    }
                                    orders.Add(webOrder);
                                }
                            }
                        }
                    }
                }
                return orders;
            }
            catch (Exception e)
            {
                DtoExtensions.ICreateLog(ErrorLogging.DLog.Logger, ErrorLogging.DLogEventLevel.Error, $"Error in Load order by dates", ex: e);
                return null;
            }
        }
        /// <summary>
        /// Returns all orders with orderstateid 2, mapped exactly as in LoadOrders. It returns null
        /// on an exception, and an empty list when nothing matches or the connection does not open.
        /// </summary>
        public List<IOrder> LoadWaitingOrders()
        {
            try
            {
                List<IOrder> orders = new List<IOrder>();
                IOrder webOrder = order.CreateNew();
                DBConnect dBConnect = new DBConnect();
                // query
                string query = @"SELECT * FROM WebOrders
where orderstateid=2
;";
                using (dBConnect.connection)
                {
                    using (MySqlCommand command = new MySqlCommand(query, dBConnect.connection))
                    {
                        //Open connection
                        if (dBConnect.OpenConnection())
                        {
                            // initiate the reader
                            using (MySqlDataReader reader = command.ExecuteReader())
                            {
                                // read all data
                                while (reader.Read())
                                {
                                    // Same per-row mapping as LoadOrders; a change to one loader's
                                    // mapping belongs in all three.
                                    webOrder = order.CreateNew();
                                    webOrder.id = ParseReader<long>(reader["id_order"].ToString());
                                    webOrder.Reference = reader["reference"].ToString();
                                    webOrder.CustomerId = ParseReader<long>(reader["id_customer"].ToString());
                                    webOrder.DeliveryAddress.Address1 = reader["delivery_address"].ToString();
                                    webOrder.DeliveryAddress.Alias = reader["delivery_address_alias"].ToString();
                                    webOrder.DeliveryAddress.City = reader["delivery_address_city"].ToString();
                                    webOrder.DeliveryAddress.Company = reader["delivery_address_company"].ToString();
                                    webOrder.DeliveryAddress.Phone = reader["delivery_address_phone"].ToString();
                                    webOrder.DeliveryAddress.ZipCode = reader["delivery_address_postcode"].ToString();
                                    webOrder.DeliveryAddress.Country = reader["delivery_address_country"].ToString();
                                    webOrder.DeliveryAddress.CountryCode = reader["delivery_address_country_iso_code"].ToString();
                                    webOrder.InvoiceAddress.Address1 = reader["invoice_address"].ToString();
                                    webOrder.InvoiceAddress.Alias = reader["invoice_address_alias"].ToString();
                                    webOrder.InvoiceAddress.City = reader["invoice_address_city"].ToString();
                                    webOrder.InvoiceAddress.Company = reader["invoice_address_company"].ToString();
                                    webOrder.InvoiceAddress.Phone = reader["invoice_address_phone"].ToString();
                                    webOrder.InvoiceAddress.ZipCode = reader["invoice_address_postcode"].ToString();
                                    webOrder.InvoiceAddress.Country = reader["invoice_address_country"].ToString();
                                    webOrder.InvoiceAddress.CountryCode = reader["invoice_address_country_iso_code"].ToString();
                                    webOrder.Country = reader["delivery_address_country"].ToString();
                                    webOrder.CountryIsoCode = reader["delivery_address_country_iso_code"].ToString();
                                    webOrder.Note = reader["note"].ToString();
                                    webOrder.Customer_Email = reader["customeremail"].ToString();
                                    webOrder.Customer = reader["customername"].ToString();
                                    webOrder.orderStatus = reader["orderstate"].ToString();
                                    webOrder.orderStatusID = ParseReader<long>(reader["orderstateid"].ToString());
                                    webOrder.shippingID = ParseReader<long>(reader["shippingmethodid"].ToString());
                                    webOrder.shippingReferenceID = ParseReader<long>(reader["carrier_ref_id"].ToString());
                                    webOrder.OrderWeight = ParseReader<decimal>(reader["weight"].ToString());
                                    webOrder.TrackingNo = reader["tracking_number"].ToString();
                                    webOrder.TotalPaid = ParseReader<decimal>(reader["total"].ToString());
                                    webOrder.TotalPaid_NoTax = ParseReader<decimal>(reader["subtotal"].ToString());
                                    webOrder.TotalCost = ParseReader<decimal>(reader["TotalCost"].ToString());
                                    webOrder.TotalDiscount = ParseReader<decimal>(reader["total_discounts"].ToString());
                                    webOrder.TotalDiscountPercent = ParseReader<decimal>(reader["discountpercent"].ToString());
                                    webOrder.TotalShipping = ParseReader<decimal>(reader["total_shipping"].ToString());
                                    webOrder.Invoice_Date = ParseReader<DateTime>(reader["invoice_date"].ToString());
                                    webOrder.DeliveryDate = ParseReader<DateTime>(reader["delivery_date"].ToString());
                                    // The service point again comes from data first and
                                    // smo_service_point second, with the same key renaming.
                                    if (!String.IsNullOrEmpty(reader["data"].ToString().Trim()))
                                    {
                                        string value = reader["data"].ToString();

                                        dynamic servicepoint;

                                        if (value.Contains("service-point-id"))
                                        {
                                            servicepoint = JsonConvert.DeserializeObject(value.Replace("service-point-id", "servicepointid"));
                                        }
                                        else if (value.Contains("flexSelect"))
                                        {
                                            servicepoint = JsonConvert.DeserializeObject(value.Replace("flexSelect", "servicepointid"));
                                        }
                                        else
                                        {
                                            servicepoint = JsonConvert.DeserializeObject("{\"servicepointid\":\"\"}");
                                        }
                                        webOrder.ServicePoint = servicepoint.servicepointid;
                                    }
                                    else if (!String.IsNullOrEmpty(reader["smo_service_point"].ToString().Trim()))
                                    {
                                        dynamic servicepoint = JsonConvert.DeserializeObject(reader["smo_service_point"].ToString().Replace("service-point-id", "servicepointid"));
                                        webOrder.ServicePoint = servicepoint.id;
                                    }
                                    orders.Add(webOrder);
                                }
                            }
                        }
                    }
                }
                return orders;
            }
            catch (Exception e)
            {
                DtoExtensions.ICreateLog(ErrorLogging.DLog.Logger, ErrorLogging.DLogEventLevel.Error, $"Error in Load Waiting Order", ex: e);
                return null;
            }
        }


        /// <summary>
        /// Returns the text of a private customer message on the given order's thread, in the
        /// currently selected store language. The cm.private condition in WHERE drops threads that
        /// have no message row, despite the LEFT JOIN. No match, a connection that does not open
        /// and an exception all yield an empty string.
        /// </summary>
        public string LoadOrderMessage(long OrderId)
        {
            try
            {
                string resultReturn = string.Empty;
                DBConnect dBConnect = new DBConnect();
                // query
                string query = @"SELECT 
    ct.id_order,
    ct.id_lang,
    cm.message
FROM
    ps_customer_thread AS ct
        LEFT JOIN
    ps_customer_message AS cm ON (cm.id_customer_thread = ct.id_customer_thread)
WHERE
    ct.id_order = ?OrderId 
    AND cm.private = 1
    AND ct.id_lang = ?LanguageId";
                using (dBConnect.connection)
                {
                    using (MySqlCommand command = new MySqlCommand(query, dBConnect.connection))
                    {
                        command.Parameters.AddWithValue("?OrderId", OrderId);
                        // The language is read from SharedVariables at call time. So the same
                        // OrderId can return different text, or none, after the selected store
                        // language changes.
                        command.Parameters.AddWithValue("?LanguageId", SharedVariables.SelectedStoreLanguageId);
                        //Open connection
                        if (dBConnect.OpenConnection())
                        {
                            // initiate the reader
                            using (MySqlDataReader reader = command.ExecuteReader())
                            {
                                // read all data
                                while (reader.Read())
                                {
                                    // Each row overwrites the previous one, so only the last row
                                    // read is returned. With no ORDER BY, which row that is
                                    // depends on the server.
                                    resultReturn=reader["message"].ToString();
                                }
                            }
                        }
                    }
                }
                return resultReturn;
            }
            catch (Exception e)
            {
                DtoExtensions.ICreateLog(ErrorLogging.DLog.Logger, ErrorLogging.DLogEventLevel.Error, $"Error in Load Is Red Order", ex: e);
                // An empty string here looks the same to callers as an order with no matching
                // message.
                return string.Empty;
            }
        }
        /// <summary>
        /// Counts orders by the same customer as OrderId whose total_paid is below 101 and whose
        /// invoice date is later than 30 days before OrderId's invoice date. The window has no
        /// upper end, and OrderId itself is counted when its own total is under 101. Example: the
        /// given order is invoiced on day D with total 80, and earlier orders fall on D-10 (total
        /// 50) and D-40 (total 20). The result is 2, because the D-40 order lies outside the
        /// window.
        /// </summary>
        public int LoadIsRedOrder(long OrderId)
        {
            try
            {
                // The orders are built only to be counted; none of the mapped values leave the
                // method.
                List<IOrder> orders = new List<IOrder>();
                IOrder webOrder = order.CreateNew();
                DBConnect dBConnect = new DBConnect();
                // query
                string query = @"select o.id_order,o.reference,o.id_customer,FORMAT(o.total_paid,2) as total,o.invoice_date
from ps_orders as o
inner join ps_orders as o2 on(o.id_customer = o2.id_customer)
where
o.invoice_date>date_add(o2.invoice_date,INTERVAL -30 DAY) 
and o.total_paid<101
and o2.id_order=?OrderId;";
                using (dBConnect.connection)
                {
                    using (MySqlCommand command = new MySqlCommand(query, dBConnect.connection))
                    {
                        command.Parameters.AddWithValue("?OrderId", OrderId);
                        //Open connection
                        if (dBConnect.OpenConnection())
                        {
                            // initiate the reader
                            using (MySqlDataReader reader = command.ExecuteReader())
                            {
                                // read all data
                                while (reader.Read())
                                {
                                    webOrder = order.CreateNew();
                                    webOrder.id = ParseReader<long>(reader["id_order"].ToString());
                                    webOrder.Reference = reader["reference"].ToString();
                                    webOrder.CustomerId = ParseReader<long>(reader["id_customer"].ToString());
                                    // The total column is FORMAT(total_paid,2) text. Rows that
                                    // pass the filter are under 101, so the text holds no
                                    // thousands separator for ParseReader to meet.
                                    webOrder.TotalPaid = ParseReader<decimal>(reader["total"].ToString());
                                    webOrder.Invoice_Date = ParseReader<DateTime>(reader["invoice_date"].ToString());
                                    orders.Add(webOrder);
                                }
                            }
                        }
                    }
                }
                return orders.Count;
            }
            catch (Exception e)
            {
                DtoExtensions.ICreateLog(ErrorLogging.DLog.Logger, ErrorLogging.DLogEventLevel.Error, $"Error in Load Is Red Order", ex: e);
                // Zero is returned both on an exception and when no order matches, so callers
                // cannot tell the two apart.
                return 0;
            }
        }

        /// <summary>
        /// Sets the order state and tracking number, then writes a history row. It returns false
        /// when an exception is thrown or a connection does not open. This parameter hides the
        /// static order field.
        /// </summary>
        public bool UpdateOrderStatus(IOrder order)
        {
            // The two statements run on separate connections with no transaction. If the history
            // insert fails, the new state and tracking number stay written while the method
            // reports false.
            try
            {
                // The UPDATE reaches ps_order_carrier through a LEFT JOIN. An order with no
                // carrier row still has its current_state changed; only the tracking number write
                // is skipped. An order with several carrier rows gets the tracking number on each
                // of them.
                DBConnect dBConnect = new DBConnect();
                // query
                string query = @"update ps_orders as O
left join
ps_order_carrier as OC on(O.id_order = OC.id_order)
set O.current_state= ?orderStatus ,
OC.tracking_number=?TrackingNo
where O.id_order=?ID
    ;";
                using (dBConnect.connection)
                {
                    using (MySqlCommand command = new MySqlCommand(query, dBConnect.connection))
                    {
                        //Open connection
                        if (dBConnect.OpenConnection())
                        {
                            // Parameters are bound only after the connection opens, and their
                            // names must match the ?-prefixed placeholders in the query.
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("?ID", order.id);
                            command.Parameters.AddWithValue("?orderStatus", order.orderStatusID);
                            command.Parameters.AddWithValue("?TrackingNo", order.TrackingNo);
                            // The affected row count is not checked. An id that matches no order
                            // still goes on to the history insert and a true result.
                            command.ExecuteNonQuery();
                        }
                        else
                            return false;
                    }
                }
                // A fresh DBConnect is needed because the preceding using block disposed the first
                // connection.
                dBConnect = new DBConnect();
                query = @"INSERT INTO ps_order_history
(
id_employee,
id_order,
id_order_state,
date_add)
VALUES
(?id_employee,
?id_order,
?id_order_state,
?date_add);
;";
                using (dBConnect.connection)
                {
                    using (MySqlCommand command = new MySqlCommand(query, dBConnect.connection))
                    {
                        //Open connection
                        if (dBConnect.OpenConnection())
                        {
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("?id_order", order.id);
                            // Employee id 0 is written on every history row this method inserts.
                            command.Parameters.AddWithValue("?id_employee", 0);
                            command.Parameters.AddWithValue("?id_order_state", order.orderStatusID);
                            // DateTime.Now stamps the row with the local clock of the machine
                            // running this code, not the database server's time.
                            command.Parameters.AddWithValue("?date_add", DateTime.Now);
                            command.ExecuteNonQuery();
                        }
                        else
                            return false;
                    }
                }

            }
            catch (Exception e)
            {
                DtoExtensions.ICreateLog(ErrorLogging.DLog.Logger, ErrorLogging.DLogEventLevel.Error, $"Error in updating order status", ex: e);
                return false;
            }
            // Reached only when both statements ran. A false return means an exception or a
            // connection that did not open.
            return true;
        }
    }
}
