/*
 * Reads, inserts and updates purchase-order line rows in the DCMS_purchase_order_details table
 * through MySQL commands. Each method opens its own DBConnect, and the using block disposes that
 * connection when the method ends. Rows read back become IPurchaseOrder_Detail objects made from
 * the static prototype, each holding a product object made from dbProduct.product. Single and
 * batch inserts return the id that MySQL reports through last_insert_id(). Receiving writes stock,
 * price and received quantity back onto rows that already exist, matched by id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIVALIN_Interface;
using MySql.Data.MySqlClient;
namespace SyleLin
{
   public class dbPurchaseOrder_Detail:DbReader
    {
        /// <summary>
        /// Prototype for every detail object these methods build: each row calls CreateNew on it,
        /// so it must be assigned before any read method runs.
        /// </summary>
        public static IPurchaseOrder_Detail purchaseOrder_Detail;
       /// <summary>
       /// Returns every detail line whose POID equals PO_ID, in the order the reader yields them;
       /// the list is empty if there are no matches or the connection does not open.
       /// </summary>
       public List<IPurchaseOrder_Detail> GetPurchaseOrder_detail(int PO_ID)
        {
            List<IPurchaseOrder_Detail> purchaseOrder_Details = new List<IPurchaseOrder_Detail>();
            DBConnect dB = new DBConnect();
            // PO_ID is an int, so the formatted text is only digits and an optional minus sign.
            string query = string.Format("SELECT * FROM DCMS_purchase_order_details where POID={0}\r\n ; ", PO_ID);
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                // If the connection fails to open, the command is skipped and the empty list is
                // returned.
                if (dB.OpenConnection() == true)
                {
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            IPurchaseOrder_Detail purchase = purchaseOrder_Detail.CreateNew();
                            purchase.Id = ParseReader<int>(reader["id"].ToString());
                            purchase.PO_ID = ParseReader<int>(reader["POID"].ToString());
                            // The product is a separate object from the dbProduct.product
                            // prototype; only its id, attribute id and the stored name are filled
                            // from the row.
                            purchase.Product = dbProduct.product.CreateNew();
                            purchase.Product.id = ParseReader<int>(reader["product_id"].ToString());
                            purchase.Product.IdProductAttribute = ParseReader<int>(reader["product_attribute_id"].ToString());
                            // product_name holds the text written at insert time, which may
                            // already include the combination name.
                            purchase.Product.Name = reader["product_name"].ToString();
                            purchase.Quantity = ParseReader<int>(reader["quantity"].ToString());
                            purchase.StockQuantity = ParseReader<int>(reader["quantity_in_stock"].ToString());
                            purchase.CostPrice = ParseReader<decimal>(reader["product_price"].ToString());
                            purchaseOrder_Details.Add(purchase);
                        }
                        
                    }
                }
            }
            return purchaseOrder_Details;
        }
        /// <summary>
        /// Looks lines up by purchase-order number and supplier instead of by POID; it fills each
        /// object the same way as the overload above.
        /// </summary>
        public List<IPurchaseOrder_Detail> GetPurchaseOrder_detail(string Order_Ref,int suplierId)
        {
            List<IPurchaseOrder_Detail> purchaseOrder_Details = new List<IPurchaseOrder_Detail>();
            DBConnect dB = new DBConnect();
            string query = string.Format("SELECT * FROM DCMS_purchase_order_details where purchase_order_number=@orderRef && supplier_id={0}\r\n ; ", suplierId);
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                // The order reference is bound as a parameter, so its text reaches MySQL as a
                // value and not as SQL.
                cmd.Parameters.AddWithValue("@orderRef", Order_Ref);
                if (dB.OpenConnection() == true)
                {
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            IPurchaseOrder_Detail purchase = purchaseOrder_Detail.CreateNew();
                            purchase.Id = ParseReader<int>(reader["id"].ToString());
                            purchase.PO_ID = ParseReader<int>(reader["POID"].ToString());
                            purchase.Product = dbProduct.product.CreateNew();
                            purchase.Product.id = ParseReader<int>(reader["product_id"].ToString());
                            purchase.Product.IdProductAttribute = ParseReader<int>(reader["product_attribute_id"].ToString());
                            purchase.Product.Name = reader["product_name"].ToString();
                            purchase.Quantity = ParseReader<int>(reader["quantity"].ToString());
                            purchase.StockQuantity = ParseReader<int>(reader["quantity_in_stock"].ToString());
                            purchase.CostPrice = ParseReader<decimal>(reader["product_price"].ToString());
                            purchaseOrder_Details.Add(purchase);
                        }
                        
                    }
                }
            }
            return purchaseOrder_Details;
        }
        /// <summary>
        /// Inserts one line and returns its new id, or 0 if the connection does not open or the
        /// scalar result cannot be parsed.
        /// </summary>
        public int CreatePurchaseOrder_Detail(IPurchaseOrder_Detail _purchaseOrder_Detail)
        {
            DBConnect dB = new DBConnect();
            int insertedId = 0;
            // Lines with a product attribute store the name and combination name joined by a
            // space, for example "Shirt" and "Red" give "Shirt Red"; lines without one store the
            // name alone.
            string productName = _purchaseOrder_Detail.Product.IdProductAttribute > 0 ? string.Format("{0} {1}",
                _purchaseOrder_Detail.Product.Name, _purchaseOrder_Detail.Product.CombinationName)
                : string.Format("{0}", _purchaseOrder_Detail.Product.Name);
            // The query runs two statements: the INSERT, then select last_insert_id(), whose value
            // ExecuteScalar reads back.
            string query = string.Format("INSERT INTO `DCMS_purchase_order_details`\r\n" +
                "(`POID`,\r\n`product_id`,\r\n`product_attribute_id`,\r\n" +
                "`product_name`,\r\n`quantity`,\r\n`quantity_in_stock`,\r\n" +
                "`product_price`)\r\nVALUES\r\n({0},\r\n{1},\r\n{2},\r\n@productName,\r\n{3},\r\n{4},\r\n{5});" +
                "\r\nselect last_insert_id();\r\n", _purchaseOrder_Detail.PO_ID,//0
                _purchaseOrder_Detail.Product.id,//1
                _purchaseOrder_Detail.Product.IdProductAttribute,//2
                _purchaseOrder_Detail.Quantity,//3
                _purchaseOrder_Detail.StockQuantity,//4
                _purchaseOrder_Detail.CostPrice.ToString(CultureInfo.CreateSpecificCulture("en-us"))//5
                );
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                cmd.Parameters.AddWithValue("@productName", productName);
                if (dB.OpenConnection() == true)
                {
                    
                    // A result that does not parse leaves insertedId at 0.
                    int.TryParse(cmd.ExecuteScalar().ToString(), out insertedId);
                }
            }
            return insertedId;
        }
        /// <summary>
        /// Inserts all given lines in one multi-row INSERT and returns the id that MySQL's
        /// last_insert_id() reports, which for a multi-row insert is the id of the first row.
        /// </summary>
        public int CreatePurchaseOrder_Details(List<IPurchaseOrder_Detail> purchaseOrder_Details)
        {
            DBConnect dB = new DBConnect();
            int insertedId = 0;
            List<string> Values = new List<string>();
            List<string> Names = new List<string>();
            purchaseOrder_Details.ForEach(POD =>
            {
                // Each row tuple names its own product-name parameter, numbered by Names.Count
                // before this row's name is added: the first row uses @productName0, the second
                // @productName1, and so on.
                string Value = string.Format(
                "({0},\r\n{1},\r\n{2},\r\n@productName{3},\r\n{4},\r\n{5},\r\n{6})\r\n", POD.PO_ID,//0
                POD.Product.id,//1
                POD.Product.IdProductAttribute,//2
                Names.Count,//3
                POD.Quantity,//4
                POD.StockQuantity,//5
                POD.CostPrice.ToString(CultureInfo.CreateSpecificCulture("en-us"))//6
                );
                // This must run after the tuple is formatted, or every parameter number would be
                // one too high and would not match the parameters bound below.
                Names.Add(POD.Product.IdProductAttribute > 0 ? string.Format("{0} {1}",
                POD.Product.Name, POD.Product.CombinationName)
                : string.Format("{0}", POD.Product.Name));
                Values.Add(Value);
            });
            string query = string.Format("INSERT INTO `DCMS_purchase_order_details`\r\n" +
             "(`POID`,\r\n`product_id`,\r\n`product_attribute_id`,\r\n" +
             "`product_name`,\r\n`quantity`,\r\n`quantity_in_stock`,\r\n" +
             "`product_price`)\r\nVALUES\r\n{0};" +
             "\r\nselect last_insert_id();\r\n",string.Join(",", Values));
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                // Binds one parameter per collected name, using the same index that the matching
                // tuple carries.
                for (int index = 0; index < Names.Count; index++)
                {
                    cmd.Parameters.AddWithValue("@productName" + index, Names[index]);
                }
                if (dB.OpenConnection() == true)
                {

                    int.TryParse(cmd.ExecuteScalar().ToString(), out insertedId);
                }
            }
            return insertedId;
        }

        /// <summary>
        /// Writes received quantities back onto existing detail lines. For each line it sends its
        /// id with the new stock quantity, cost price and QuantityRecieved.
        /// </summary>
        public int ReceivePurchaseOrder_Details(List<IPurchaseOrder_Detail> purchaseOrder_Details)
        {
            DBConnect dB = new DBConnect();
            int insertedId = 0;
            // Each line becomes a tuple (id, quantity_in_stock, product_price, quantity_recieved).
            // The price uses the en-us culture, so its decimal separator is a dot.
            List<string> received = purchaseOrder_Details.Select(pod => {
                return $"({pod.Id},{pod.StockQuantity},{pod.CostPrice.ToString(CultureInfo.CreateSpecificCulture("en-us"))},{pod.QuantityRecieved})";
            }).ToList();
            string values = string.Join(",",received);
            // ON DUPLICATE KEY UPDATE makes a tuple whose id already exists update those three
            // columns on that row instead of inserting a new one.
            string query = $"INSERT INTO `DCMS_purchase_order_details`\r\n(`id`,\r\n`quantity_in_stock`,\r\n`product_price`,\r\n`quantity_recieved`)\r\nVALUES\r\n{values}\r\nON DUPLICATE KEY UPDATE quantity_in_stock=VALUES(quantity_in_stock),product_price=VALUES(product_price),quantity_recieved=VALUES(quantity_recieved);\r\n\r\n";
          
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                if (dB.OpenConnection() == true)
                {

                     cmd.ExecuteNonQuery();
                }
            }
            return insertedId;
        }
        

    }
}
