/*
 * Reads stock rows for products and their attribute combinations from the shop database and writes
 * quantities and extra details back. The three load methods share one query template and fill its
 * shop list, language and filter slots from SharedVariables. Each builds its items by calling
 * CreateNew on the static stockItem prototype, which must be assigned before any call. Values are
 * read as strings and converted through the inherited ParseReader. Saving runs in two passes on
 * one DBConnect, first for items without an attribute combination and then for those with one.
 */
using ErrorLogging;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SyleLin.Extensions;
using ETS_Interface;

namespace  SyleLin
{
    public class dbStockItem : DbReader
    {
        /// <summary>
        /// Prototype whose CreateNew supplies each new item; while it is null every load method
        /// fails, LoadStockItems with an exception and the others by logging and returning an empty
        /// list.
        /// </summary>
        public static IStockItem stockItem;
        /// <summary>
        /// Slots: {0} is the comma-separated shop id list, {1} the language id for names, and {2}
        /// an optional WHERE clause placed before GROUP BY. Stock comes from the row with id_shop
        /// 0, and a product without combinations joins with attribute id 0. Description appends ":
        /// " and the attribute name only when one exists, e.g. "Shirt: Red" or just "Shirt". The
        /// red line quantity and the serialized object prefer the combination's value over the
        /// product's. Grouping leaves one row per product and combination.
        /// </summary>
        private const string StockItemQuery = @"
select
PS.id_product,
PA.id_product_attribute,
PL.id_shop,
SA.id_stock_available,
P.`reference`,
P.`ean13`,
PS.price,
PS.wholesale_price,
PS.active,
concat(PL.name,ifnull(concat(': ',AL.name),'')) 'Description',
SA.quantity,
SA.reserved_quantity,
ifnull(PA.RedLineQuantity, P.RedLineQuantity) 'redlineqty',
ifnull(PA.serializedobject,P.serializedobject) as 'serializedobject'
 from 
  ps_product P
inner join ps_product_shop PS on(P.id_product=PS.id_product and PS.id_shop in ({0}))
left join ps_product_attribute PA on(PS.id_product =PA.id_product )
left join ps_product_attribute_combination PAC on(PA.id_product_attribute =PAC.id_product_attribute)
left join ps_product_lang PL on(PS.id_product =PL.id_product and PL.id_shop=PS.id_shop and PL.id_lang={1} and PS.id_shop=PL.id_shop)
left join ps_attribute_lang AL on (AL.id_attribute =ifnull(PAC.id_attribute,0) and AL.id_lang={1} )
left join ps_stock_available SA on(SA.id_product=PS.id_product and SA.id_product_attribute=ifnull(PA.id_product_attribute,0) and SA.id_shop=0 )
  
{2}
  GROUP BY `P`.`id_product` , `PA`.`id_product_attribute`
";
        /// <summary>
        /// Loads every product and combination of the selected shops. MySQL errors 0 and 1045, and
        /// any other exception, reach the caller, while other connection failures give an empty
        /// list.
        /// </summary>
        public List<IStockItem> LoadStockItems()
        {
            List<IStockItem> list = new List<IStockItem>();
            IStockItem p = stockItem.CreateNew();
            DBConnect db = new DBConnect();
            // A selected store id of 0 means all shops, so every known store id is listed, e.g.
            // stores 1, 2 and 3 give "1,2,3".
            string query = string.Format(StockItemQuery, SharedVariables.SelectedStore.Id == 0
                ? string.Join(",", SharedVariables.allStores.Select(s => s.Id))
                : SharedVariables.SelectedStore.Id.ToString(),
                    SharedVariables.SelectedStoreLanguageId, "");
            // Disposing the connection at the end of the block closes it whether or not reading
            // succeeded.
            using (db.connection)
            {
                using (MySqlCommand cmd = new MySqlCommand(query, db.connection))
                {
                    // When OpenConnection returns false, nothing is read and the empty list is
                    // returned.
                    if (db.OpenConnection() == true)
                    {
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                p = stockItem.CreateNew();
                                // NULL columns read as empty strings, which ParseReader turns into
                                // 0 or false; for example, a product with no stock row gets id 0
                                // and quantity 0.
                                p.id = ParseReader<long>(dataReader["id_stock_available"].ToString());
                                p.ProductAttributeId = ParseReader<long>(dataReader["id_product_attribute"].ToString());
                                p.ProductId = ParseReader<long>(dataReader["id_product"].ToString());
                                p.Refrence = dataReader["reference"].ToString();
                                p.Description = dataReader["Description"].ToString();
                                p.EanCode = dataReader["ean13"].ToString();
                                p.InitialQuantity = ParseReader<int>(dataReader["quantity"].ToString());
                                p.ReservedQuantity = ParseReader<int>(dataReader["reserved_quantity"].ToString());
                                p.ProductActive = ParseReader<bool>(dataReader["active"].ToString());
                                p.SerializedObject = dataReader["serializedobject"].ToString();
                                p.Cost_Price = ParseReader<decimal>(dataReader["wholesale_price"].ToString());
                                p.Price = ParseReader<decimal>(dataReader["price"].ToString());
                                p.MinimumQuantityRed = ParseReader<int>(dataReader["redlineqty"].ToString());
                                list.Add(p);
                            }

                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Runs the same query limited to the given product ids, which are written into the SQL
        /// text, e.g. [4, 9] gives "where P.id_product in (4, 9)". Any exception, including the
        /// server rejecting the "in ()" left by an empty id list, is logged and gives an empty
        /// list.
        /// </summary>
        public List<IStockItem> LoadspeseficStockItems(List<long> ProductId)
        {
            try
            {
                List<IStockItem> list = new List<IStockItem>();
                IStockItem p = stockItem.CreateNew();
                DBConnect db = new DBConnect();
                string query = string.Format(StockItemQuery, SharedVariables.SelectedStore.Id == 0
                    ? string.Join(",", SharedVariables.allStores.Select(s => s.Id))
                    : SharedVariables.SelectedStore.Id.ToString(), 
                        SharedVariables.SelectedStoreLanguageId, 
                        "where P.id_product in (" + string.Join(", ", ProductId) + ")");
                using (db.connection)
                {
                    using (MySqlCommand cmd = new MySqlCommand(query, db.connection))
                    {
                        if (db.OpenConnection() == true)
                        {
                            using (MySqlDataReader dataReader = cmd.ExecuteReader())
                            {
                                while (dataReader.Read())
                                {
                                    p = stockItem.CreateNew();
                                    p.id = ParseReader<long>(dataReader["id_stock_available"].ToString());
                                    p.ProductAttributeId = ParseReader<long>(dataReader["id_product_attribute"].ToString());
                                    p.ProductId = ParseReader<long>(dataReader["id_product"].ToString());
                                    p.Refrence = dataReader["reference"].ToString();
                                    p.Description = dataReader["Description"].ToString();
                                    p.EanCode = dataReader["ean13"].ToString();
                                    p.InitialQuantity = ParseReader<int>(dataReader["quantity"].ToString());
                                    p.ReservedQuantity = ParseReader<int>(dataReader["reserved_quantity"].ToString());
                                    p.ProductActive = ParseReader<bool>(dataReader["active"].ToString());
                                    p.SerializedObject = dataReader["serializedobject"].ToString();
                                    p.Cost_Price = ParseReader<decimal>(dataReader["wholesale_price"].ToString());
                                    p.Price = ParseReader<decimal>(dataReader["price"].ToString());
                                    p.MinimumQuantityRed = ParseReader<int>(dataReader["redlineqty"].ToString());
                                    list.Add(p);
                                }
                            }
                        }
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                DLog.Logger.ICreateLog(DLogEventLevel.Error, "Error in loading specific Stock items", null, null, e);
                return new List<IStockItem>();
            }
        }

        /// <summary>
        /// Matches one EAN against either the combination's ean13 and AdditionalEAN or, for a row
        /// without a combination, the product's own. Surrounding spaces are trimmed first, and a
        /// null EAN ends in the catch with an empty list.
        /// </summary>
        public List<IStockItem> LoadspeseficStockItemByEan(string ProductEan)
        {
            try
            {
                ProductEan = ProductEan.Trim();
                List<IStockItem> list = new List<IStockItem>();
                IStockItem p = stockItem.CreateNew();
                DBConnect db = new DBConnect();
                // With no combination, PA.id_product_attribute is NULL, so the <> '' test is not
                // true and each CASE falls through to the product's columns.
                string query = string.Format(StockItemQuery, SharedVariables.SelectedStore.Id == 0
                    ? string.Join(",", SharedVariables.allStores.Select(s => s.Id))
                    : SharedVariables.SelectedStore.Id.ToString(),
                        SharedVariables.SelectedStoreLanguageId,
                        @"where ?Ean = CASE WHEN PA.id_product_attribute <> '' THEN PA.ean13 ELSE P.ean13 END
OR ?Ean = CASE WHEN PA.id_product_attribute <> '' THEN PA.AdditionalEAN ELSE P.AdditionalEAN END");
                using (db.connection)
                {
                    using (MySqlCommand cmd = new MySqlCommand(query, db.connection))
                    {
                        // One parameter serves both ?Ean occurrences in the WHERE clause.
                        cmd.Parameters.AddWithValue("?Ean", ProductEan);
                        if (db.OpenConnection() == true)
                        {
                            using (MySqlDataReader dataReader = cmd.ExecuteReader())
                            {
                                while (dataReader.Read())
                                {
                                    p = stockItem.CreateNew();
                                    p.id = ParseReader<long>(dataReader["id_stock_available"].ToString());
                                    p.ProductAttributeId = ParseReader<long>(dataReader["id_product_attribute"].ToString());
                                    p.ProductId = ParseReader<long>(dataReader["id_product"].ToString());
                                    p.Refrence = dataReader["reference"].ToString();
                                    p.Description = dataReader["Description"].ToString();
                                    // EanCode comes from the selected P.ean13, which is the
                                    // product's value, even when the match was on a combination's
                                    // EAN.
                                    p.EanCode = dataReader["ean13"].ToString();
                                    p.InitialQuantity = ParseReader<int>(dataReader["quantity"].ToString());
                                    p.ReservedQuantity = ParseReader<int>(dataReader["reserved_quantity"].ToString());
                                    p.ProductActive = ParseReader<bool>(dataReader["active"].ToString());
                                    p.SerializedObject = dataReader["serializedobject"].ToString();
                                    p.Cost_Price = ParseReader<decimal>(dataReader["wholesale_price"].ToString());
                                    p.Price = ParseReader<decimal>(dataReader["price"].ToString());
                                    p.MinimumQuantityRed = ParseReader<int>(dataReader["redlineqty"].ToString());
                                    list.Add(p);
                                }
                            }
                        }
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                DLog.Logger.ICreateLog(DLogEventLevel.Error, "Error in loading specific Stock items By EAN", null, null, e);
                return new List<IStockItem>();
            }
        }

        /// <summary>
        /// Writes final and physical quantities plus the serialized extra details for each item,
        /// keyed by stock id. Returns false after logging on the first failure, or when a
        /// connection does not open; rows already updated stay updated, since no transaction is
        /// used.
        /// </summary>
        public bool PersistStockItems(List<IStockItem> stockItems)
        {
            try
            {
                DBConnect db = new DBConnect();
                // The update joins product, combination and stock rows and filters on the stock
                // id, so one statement sets that stock row's quantities and the product's
                // serialized details.
                string query = @"update ps_product AS P
LEFT JOIN
    ps_product_attribute AS PA ON (PA.id_product = P.id_product)
LEFT JOIN
ps_stock_available AS S ON (P.id_product = S.id_product
        AND S.id_product_attribute = CASE
        WHEN PA.id_product_attribute IS NULL THEN 0
        ELSE PA.id_product_attribute
    END)
set S.quantity = ?Quantity ,
S.physical_quantity=?PQuantity,
P.SerializedObject=?SerializedObject
where id_stock_available = ?ID;";
                using (db.connection)
                {
                    using (MySqlCommand cmdNoAttribute = new MySqlCommand(query, db.connection))
                    {
                        if (db.OpenConnection())
                        {
                            // Items with attribute id 0 belong to products without combinations,
                            // so their details go to the product row.
                            foreach (IStockItem i in stockItems.Where(i => i.ProductAttributeId == 0))
                            {
                                // Parameters are cleared on each pass, since AddWithValue would
                                // otherwise add a second set of the same names.
                                cmdNoAttribute.Parameters.Clear();
                                cmdNoAttribute.Parameters.AddWithValue("?ID", i.id);
                                cmdNoAttribute.Parameters.AddWithValue("?Quantity", i.FinalQuantity);
                                cmdNoAttribute.Parameters.AddWithValue("?PQuantity", i.PhysicalQuantity);
                                cmdNoAttribute.Parameters.AddWithValue("?SerializedObject", i.SerializedObject);
                                cmdNoAttribute.ExecuteNonQuery();
                            }
                        }
                        else
                            return false;
                    }
                }
                // The second block reuses the same DBConnect and connection object and opens it
                // again after the first block has disposed it.
                using (db.connection)
                {
                    // Retargets only the serialized details to the combination row; the quantities
                    // still go to the stock row.
                    using (MySqlCommand cmdWithAttribute = new MySqlCommand(query.Replace("P.SerializedObject", "PA.SerializedObject"), db.connection))
                    {
                        if (db.OpenConnection())
                        {
                            foreach (IStockItem i in stockItems.Where(i => i.ProductAttributeId != 0))
                            {
                                cmdWithAttribute.Parameters.Clear();
                                cmdWithAttribute.Parameters.AddWithValue("?ID", i.id);
                                cmdWithAttribute.Parameters.AddWithValue("?Quantity", i.FinalQuantity);
                                cmdWithAttribute.Parameters.AddWithValue("?PQuantity", i.PhysicalQuantity);
                                cmdWithAttribute.Parameters.AddWithValue("?SerializedObject", i.SerializedObject);
                                cmdWithAttribute.ExecuteNonQuery();
                            }
                        }
                        else
                            return false;
                    }
                }
            }
            catch (Exception e)
            {
                DLog.Logger.ICreateLog(DLogEventLevel.Error, "Error in Persist Stock Items", null, null, e);
                // Any exception, including the ones OpenConnection raises for errors 0 and 1045,
                // is logged and reported as false.
                return false;
            }
            // Reached only when both passes ran without error.
            return true;
        }
    }
}
