/*
 * Reads products from the shop's MySQL tables and writes product edits back. The shop ids,
 * language id and store list come from SharedVariables, and every method formats them into its SQL
 * text. Reads go through one shared query template with a WHERE slot; GetProduct fills the slot
 * and GetWebProducts leaves it empty. Rows are mapped to ProductDTO and returned as IProduct.
 * updateProducts writes base products and combinations in two separate passes.
 * UpdateProductCategories makes the product's category links match its category list.
 * GetProductImageURL builds image URLs for one product.
 */
using ETS_Interface;
using MySql.Data.MySqlClient;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using SyleLin.Extensions;
using Newtonsoft.Json;
using BCrypt.Net;
using MySqlX.XDevAPI.CRUD;
using ErrorLogging;

namespace SyleLin
{
    /// <summary>
    /// Inherits from DbReader. Every method opens its own DBConnect, so no connection is shared
    /// between calls.
    /// </summary>
    public class dbProduct : DbReader
    {
        /// <summary>
        /// Prototype whose CreateNew() gives GetProduct its initial instance, so it must be
        /// assigned before GetProduct runs.
        /// </summary>
        public static IProduct product;
#region Get Functions
        /// <summary>
        /// {0} is the language id, {1} is an optional WHERE clause and {2} is a comma-separated
        /// shop id list. Grouping on product and attribute gives one row per product/combination.
        /// When no PA row joined, `PA.id_product_attribute &lt;&gt; ''` yields NULL, so each CASE
        /// falls to the base product's column. Categories and image ids come back comma-joined.
        /// quantityOrdered sums purchase-order detail quantities for orders with status 0, keyed by
        /// product and attribute (0 for a product with no combination).
        /// </summary>
        private const string ProductQuery = @"SELECT 
        `PS`.`id_product` AS `id_product`,
        IFNULL(`PA`.`reference` , `P`.`reference`) as `reference`,
        `PA`.`id_product_attribute` AS `id_product_attribute`,
        `M`.`name` AS `Manufactur`,
        `CL`.`id_category` AS `id_category`,
        `CL`.`name` AS `Category`,
        `PL`.`name` AS `Name`,
        `AL`.`id_attribute` AS `id_combination`,
        `AL`.`name` AS `Combination`,
        `PL`.`description_short` AS `short_description`,
        `PL`.`description` AS `description`,
        `PL`.`link_rewrite` AS `rewrite_ink`,
        `PL`.`meta_title` AS `meta_title`,
        `PL`.`meta_description` AS `meta_description`,
        (CASE
            WHEN (`PA`.`id_product_attribute` <> '') THEN `PA`.`ean13`
            ELSE `P`.`ean13`
        END) AS `ean13`,
        (CASE
            WHEN (`PA`.`id_product_attribute` <> '') THEN `PA`.`RedLineQuantity`
            ELSE `P`.`RedLineQuantity`
        END) AS `redlineqty`,
        `SA`.`quantity` AS `quantity`,
        `SA`.`id_stock_available` AS `id_stock_available`,
        `P`.`on_volume_discount` AS `megarabbat`,
        (CASE
            WHEN (`PA`.`id_product_attribute` <> '') THEN `PA`.`SerializedObject`
            ELSE `P`.`SerializedObject`
        END) AS `serializedobject`,
        `PS`.`active` AS `active`,
        `PS`.`wholesale_price` AS `wholesale_price`,
        `PS`.`price` AS `price`,
        `P`.`weight` AS `weight`,
        (CASE
            WHEN (`PA`.`id_product_attribute` <> '') THEN `PA`.`OutOfSupplierStock`
            ELSE `P`.`OutOfSupplierStock`
        END) AS `OutOfSupplierStock`,
        (CASE
            WHEN (`PA`.`id_product_attribute` <> '') THEN `PA`.`AdditionalEAN`
            ELSE `P`.`AdditionalEAN`
        END) AS `AdditionalEAN`,
        GROUP_CONCAT(DISTINCT `C`.`id_category` SEPARATOR ',') AS `categoriesid`,
        GROUP_CONCAT(DISTINCT (ifnull(`PAI`.`id_image`,`I`.`id_image`)) SEPARATOR ',') AS `id_image`,
             (POD.quantity) AS `quantityOrdered`
        
 FROM
        `ps_product` `P`
        inner join `ps_product_shop` PS on(P.id_product=PS.id_product and PS.id_shop in({2}))
        LEFT JOIN `ps_category_product` `C` ON (`PS`.`id_product` = `C`.`id_product`)
        
        LEFT JOIN `ps_product_lang` `PL` ON (`PS`.`id_product` = `PL`.`id_product` AND `PL`.`id_lang` = {0} and `PL`.`id_shop`=`PS`.`id_shop`)
        LEFT JOIN `ps_manufacturer` `M` ON (`P`.`id_manufacturer` = `M`.`id_manufacturer`)
        LEFT JOIN `ps_product_attribute_shop` `PAS` ON (`PS`.`id_product` = `PAS`.`id_product` and `PAS`.`id_shop`=`PS`.`id_shop`)
        LEFT JOIN `ps_product_attribute` `PA` ON (`PA`.`id_product` = `PAS`.`id_product` and `PA`.`id_product_attribute` = `PAS`.`id_product_attribute`)
        LEFT JOIN `ps_product_attribute_combination` `PAC` ON (`PAS`.`id_product_attribute` = `PAC`.`id_product_attribute`)
        LEFT JOIN `ps_attribute_lang` `AL` ON (`PAC`.`id_attribute` = `AL`.`id_attribute` AND `AL`.`id_lang` = `PL`.`id_lang`)
         Left JOIN `ps_product_attribute_image` `PAI` ON (`PAS`.`id_product_attribute` = `PAI`.`id_product_attribute`  )
        left JOIN `ps_image_shop` `I` ON (`PS`.`id_product` = `I`.`id_product` and  `I`.`id_shop` = `PS`.`id_shop` and  case when(`PAI`.`id_product_attribute` is not null) then I.id_image  =  PAI.id_image else 0=0 end )
        
        LEFT JOIN `ps_category_lang` `CL` ON (`PS`.`id_category_default` = `CL`.`id_category` AND `CL`.`id_lang` = `PL`.`id_lang`)
        left join ps_stock_available SA on(SA.id_product=PS.id_product and SA.id_product_attribute=ifnull(PAS.id_product_attribute,0) and SA.id_shop=0 )
        
        
        left JOIN
        (select sum(pod.quantity) as 'quantity',pod.product_id,pod.product_attribute_id
        from
        `DCMS_purchase_order` `po` 
        LEFT JOIN `DCMS_purchase_order_details` `pod` ON (`po`.`id` = `pod`.`POID` )
        where `po`.`status` = 0
         group by pod.product_id,pod.product_attribute_id
        ) as POD on (`PS`.`id_product` = `POD`.`product_id` AND `POD`.`product_attribute_id` = ifnull(`PAS`.`id_product_attribute` , 0))
{1}
    GROUP BY `P`.`id_product` , `PA`.`id_product_attribute`";
        
        /// <summary>
        /// Gets the product. default selected store or store zero.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="id_product_attribute">The identifier product attribute.</param>
        /// <returns></returns>
        public IProduct GetProduct(long id, long? id_product_attribute = null)
        {
            // A null argument survives this test because null != 0 is true. Both null and 0
            // therefore end up null, which selects the base product row ("is null") and not a
            // combination.
            long? attributeId =
                (id_product_attribute != 0) ? id_product_attribute : null;

            // Stays the initial instance if the connection fails to open.
            IProduct _Product = product.CreateNew();
            DBConnect dataBaseConnection = new DBConnect();
            // Example: GetProduct(5, 12) with store 2 selected gives "where P.id_product=5 AND
            // PA.id_product_attribute =12" and shop list "2". With store id 0 the shop list
            // becomes every store id, e.g. "1,2,3".
            var query = string.Format(ProductQuery, SharedVariables.SelectedStoreLanguageId, string.Format(@"where P.id_product={0} AND PA.id_product_attribute {1} ", id, attributeId != null ? "=" + attributeId : "is null"), SharedVariables.SelectedStore.Id != 0 ? SharedVariables.SelectedStore.Id.ToString() : string.Join(",", SharedVariables.allStores.Select(s => s.Id)));
            using (var connection = dataBaseConnection.connection)
                using (var cmd = new MySqlCommand(query, dataBaseConnection.connection))
                {


                    if (dataBaseConnection.OpenConnection() == true)
                    {
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            // First() throws InvalidOperationException when no row matches the
                            // id/attribute pair.
                            _Product = dataReader
                                .MapDataToBusinessEntityCollection<ProductDTO>()
                                .Cast<IProduct>().First();
                        }
                    }
                }

            return _Product;
        }

        public List<IProduct> GetWebProducts()
        {
            List<IProduct> products = new List<IProduct>();
            IProduct _Product = product.CreateNew();
            DBConnect dataBaseConnection = new DBConnect();
            // The WHERE slot is left empty, so every product and combination in the chosen shops
            // is returned, one per row. The shop rule here matches GetProduct: id 0 means all
            // stores.
            var query = string.Format(ProductQuery, SharedVariables.SelectedStoreLanguageId, "", SharedVariables.SelectedStore.Id == 0 ? string.Join(",", SharedVariables.allStores.Select(s => s.Id)) : SharedVariables.SelectedStore.Id.ToString());

            using (var connection = dataBaseConnection.connection)
                using (var cmd = new MySqlCommand(query, dataBaseConnection.connection))
                {


                    if (dataBaseConnection.OpenConnection() == true)
                    {
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            // Gives an empty list if the connection did not open.
                            products = dataReader
                                .MapDataToBusinessEntityCollection<ProductDTO>()
                                .Cast<IProduct>().ToList();
                        }
                    }
                }

            return products;
        }
        
        public static List<string> GetProductImageURL(long id_product, long? id_product_attribute = null)
        {
            List<string> paths = new List<string>();
            DBConnect dataBaseConnection = new DBConnect();
            // Store id 0 has no single domain, so shop 1 supplies the URL domain in that case.
            long id_shop = (SharedVariables.SelectedStore.Id == 0) ? 1 : SharedVariables.SelectedStore.Id;

            var query = string.Format(@"SELECT 
    CONCAT('https://',
            s.domain_ssl,
            '/',
            i.id_image,
            '-',
            it.name,
            '/',
            pl.link_rewrite,
            '.jpg') as URL
FROM
    ps_product p
        LEFT JOIN
    ps_product_lang pl ON (pl.id_product = p.id_product
        AND pl.id_lang = {0})
        LEFT JOIN
    ps_shop_url s ON (s.id_shop = {1})
        LEFT JOIN
    ps_image i ON (i.id_product = p.id_product)
        LEFT JOIN
    ps_image_shop `is` ON (`is`.id_image = i.id_image
        AND `is`.id_shop = s.id_shop)
        LEFT JOIN
    ps_image_lang il ON (il.id_image = i.id_image
        AND il.id_lang = pl.id_lang)
        LEFT JOIN
    ps_image_type it ON (it.id_image_type = 4)
        LEFT JOIN
    ps_product_attribute_image pai ON (pai.id_image = i.id_image)
WHERE
    p.id_product={2}
", SharedVariables.SelectedStoreLanguageId, id_shop, id_product);
            // The clause is appended after "p.id_product=...", so rows match the product OR any
            // image tied to that combination.
            if (id_product_attribute.HasValue)
            {
                query = query + string.Format(" or pai.id_product_attribute={0}", id_product_attribute);
            }
            // Cover images sort first, then the rest by position.
            query = query + " ORDER BY IFNULL(i.cover, 0) DESC , i.position;";
            try
            {
                using (var connection = dataBaseConnection.connection)
                {
                    using (var cmd = new MySqlCommand(query, dataBaseConnection.connection))
                    {

                        if (dataBaseConnection.OpenConnection() == true)
                        {
                            using (MySqlDataReader dataReader = cmd.ExecuteReader())
                            {
                                while (dataReader.Read())
                                {
                                    // A row whose CONCAT saw a NULL part yields an empty string,
                                    // not a skipped entry.
                                    paths.Add(dataReader["URL"].ToString());
                                }
                            }
                        }

                    }
                }
                return paths;
            }
            catch (Exception ex)
            {
                // Logs the full SQL text with the message. The bare throw keeps the original stack
                // trace for the caller.
                DLog.Logger.ICreateLog(DLogEventLevel.Error, "message:"+ex.Message + " \n Query:"+query, null, null, ex);
                throw ;
            }

        }

        #endregion
        #region update Functions

        /// <summary>
        /// update products in selected store
        /// </summary>
        /// <param name="products">The products.</param>
        public void updateProducts(List<IProduct> products)
        {
            DBConnect dataBaseConnection = new DBConnect();
            // Same store rule as the reads: a non-zero selected id writes only to that shop, and
            // id 0 writes to all stores.
            string storeIds = (SharedVariables.SelectedStore.Id != 0) ? SharedVariables.SelectedStore.Id.ToString() : string.Join(",", SharedVariables.allStores.Select(s => s.Id));
            // Language and store ids are formatted into the text. All per-product values are bound
            // as parameters. This statement writes the reference, EAN, red-line, serialized and
            // supplier-stock fields to ps_product (P), and stock to the attribute-0 row of
            // ps_stock_available.
            var query =
              string.Format(@"update
   		 ps_product AS P
   INNER JOIN 
        ps_product_shop PS on(P.id_product=PS.id_product and PS.id_shop in ({0}))
   LEFT JOIN 
		`ps_category_product` `C` ON (`PS`.`id_product` = `C`.`id_product`)
   LEFT JOIN 
		`ps_image` `I` ON (`PS`.`id_product` = `I`.`id_product` AND `I`.`cover` IS NOT NULL)
   LEFT JOIN 
		`ps_product_lang` `PL` ON (`PS`.`id_product` = `PL`.`id_product` AND `PL`.`id_lang` = {1} and `PL`.`id_shop`=`PS`.`id_shop`)
   LEFT JOIN 
		`ps_manufacturer` `M` ON (`P`.`id_manufacturer` = `M`.`id_manufacturer`)
   LEFT JOIN 
		`ps_category_lang` `CL` ON (`PS`.`id_category_default` = `CL`.`id_category` AND `CL`.`id_lang` = `PL`.`id_lang`)
    Left Join
        ps_stock_available as SA on (PS.id_product =SA.id_product and SA.id_product_attribute =0 and SA.id_shop=0 )
SET 
    
P.id_category_default = ?id_category_default,
    PL.name = ?Name,
    PL.description_short = ?short_description,
    PL.description = ?description,
    PL.link_rewrite = ?link_rewrite,
    PL.meta_title = ?meta_title,
    PL.meta_description = ?meta_description,
    SA.quantity =?quantity,
    SA.physical_quantity=?quantity+SA.reserved_quantity,
    SA.location = ?StockLocation,
    P.on_volume_discount = ?megarabbat,
    PS.wholesale_price=?wholesale_price,
    PS.price=?price,
    PS.active = ?active, 
    
    P.ean13 = ?ean13,
    P.RedLineQuantity = ?redlineqty,
    P.reference = ?reference,
    P.SerializedObject = ?serializedobject,
P.OutOfSupplierStock = ?OutOfSupplierStock,
P.AdditionalEAN = ?AdditionalEAN
        
    where 
    P.id_product= ?id_product

    ;", storeIds, SharedVariables.SelectedStoreLanguageId);

            using (var connection = dataBaseConnection.connection)
            {

                using (var cmd = new MySqlCommand(query, dataBaseConnection.connection))
                {

                    if (dataBaseConnection.OpenConnection() == true)
                    {

                        // First pass: base products only (attribute id 0). Combinations go through
                        // the second statement.
                        foreach (IProduct _Product in products.Where(p => p.IdProductAttribute == 0))
                        {

                            // One command is reused for each product, so the previous product's
                            // parameters must be cleared before rebinding.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("?id_product", _Product.id);
                            cmd.Parameters.AddWithValue("?id_category_default", _Product.CategoryID);
                            cmd.Parameters.AddWithValue("?Name", _Product.Name);
                            cmd.Parameters.AddWithValue("?short_description", _Product.Short_desc);
                            cmd.Parameters.AddWithValue("?description", _Product.Long_desc);
                            cmd.Parameters.AddWithValue("?link_rewrite", _Product.seo_short);
                            cmd.Parameters.AddWithValue("?meta_title", _Product.Meta_title);
                            cmd.Parameters.AddWithValue("?meta_description", _Product.Meta_description);
                            // physical_quantity is set to this quantity plus the row's existing
                            // reserved_quantity. Example: quantity 10 with 3 reserved gives
                            // physical 13.
                            cmd.Parameters.AddWithValue("?quantity", _Product.Quantity);
                            // Booleans are sent as 1/0 for the integer columns.
                            cmd.Parameters.AddWithValue("?megarabbat", _Product.MegaRabbat ? 1 : 0);
                            cmd.Parameters.AddWithValue("?wholesale_price", _Product.Cost_Price);
                            cmd.Parameters.AddWithValue("?price", _Product.Price);
                            cmd.Parameters.AddWithValue("?active", _Product.Active ? 1 : 0);
                            cmd.Parameters.AddWithValue("?ean13", _Product.Ean13);
                            cmd.Parameters.AddWithValue("?reference", _Product.Reference);
                            cmd.Parameters.AddWithValue("?serializedobject", _Product.SerializedObject);
                            cmd.Parameters.AddWithValue("?redlineqty", _Product.Minimum_Quantity_Red);
                            cmd.Parameters.AddWithValue("?AdditionalEAN", _Product.AdditionalEAN);
                            cmd.Parameters.AddWithValue("?OutOfSupplierStock", _Product.OutOfSupplierStock);
                            cmd.Parameters.AddWithValue("?StockLocation", _Product.Stock_location);

                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }

            // Second statement for combinations. Shared fields still go to P, PL and PS.
            // Reference, EAN, red-line, serialized and supplier-stock fields go to
            // ps_product_attribute (PA), and stock to the ps_stock_available row for that
            // attribute id.
            query =
              string.Format(@"update
		 ps_product AS P
	INNER JOIN 
        ps_product_shop PS on(P.id_product=PS.id_product and PS.id_shop in ({0}))
	LEFT JOIN 
		`ps_category_product` `C` ON (`PS`.`id_product` = `C`.`id_product`)
	LEFT JOIN 
		`ps_image` `I` ON (`PS`.`id_product` = `I`.`id_product` AND `I`.`cover` IS NOT NULL)
	LEFT JOIN 
		`ps_product_lang` `PL` ON (`PS`.`id_product` = `PL`.`id_product` AND `PL`.`id_lang` = {1} and `PL`.`id_shop`=`PS`.`id_shop`)
	LEFT JOIN 
		`ps_manufacturer` `M` ON (`P`.`id_manufacturer` = `M`.`id_manufacturer`)
	LEFT JOIN 
		`ps_category_lang` `CL` ON (`PS`.`id_category_default` = `CL`.`id_category` AND `CL`.`id_lang` = `PL`.`id_lang`)
		
	LEFT JOIN 
		`ps_product_attribute_shop` `PAS` ON (`PS`.`id_product` = `PAS`.`id_product` and `PAS`.`id_shop`=`PS`.`id_shop`)
	LEFT JOIN
		`ps_product_attribute` `PA` ON (`PA`.`id_product` = `PAS`.`id_product` and `PA`.`id_product_attribute` = `PAS`.`id_product_attribute`)
    LEFT JOIN 
		`ps_product_attribute_combination` `PAC` ON (`PAS`.`id_product_attribute` = `PAC`.`id_product_attribute`)
	LEFT JOIN 
		`ps_attribute_lang` `AL` ON (`PAC`.`id_attribute` = `AL`.`id_attribute` AND `AL`.`id_lang` = `PL`.`id_lang`)
	LEFT JOIN 
		`ps_product_attribute_image` `PAI` ON (`PAS`.`id_product_attribute` = `PAI`.`id_product_attribute`)    
		
    Left Join
        ps_stock_available as SA on (PS.id_product =SA.id_product and SA.id_product_attribute =?id_product_attribute and SA.id_shop=0 )
SET 
    
	P.id_category_default = ?id_category_default,
    PL.name = ?Name,
    PL.description_short = ?short_description,
    PL.description = ?description,
    PL.link_rewrite = ?link_rewrite,
    PL.meta_title = ?meta_title,
    PL.meta_description = ?meta_description,
    SA.quantity =?quantity,
    SA.physical_quantity=?quantity+SA.reserved_quantity,
    SA.location = ?StockLocation,
    P.on_volume_discount = ?megarabbat,
    PS.wholesale_price=?wholesale_price,
    PS.price=?price,
    PS.active = ?active, 
    
    PA.ean13 = ?ean13,
    PA.RedLineQuantity = ?redlineqty,
    PA.reference = ?reference,
    PA.SerializedObject = ?serializedobject,
PA.OutOfSupplierStock = ?OutOfSupplierStock,
PA.AdditionalEAN = ?AdditionalEAN
    
    where 
    P.id_product= ?id_product and PA.id_product_attribute=?id_product_attribute 
    ;", storeIds, SharedVariables.SelectedStoreLanguageId);


            using (var connection = dataBaseConnection.connection)
            {


                using (var cmd = new MySqlCommand(query, dataBaseConnection.connection))
                {


                    if (dataBaseConnection.OpenConnection() == true)
                    {

                        // Second pass: only products with a non-zero attribute id, i.e. the rows
                        // skipped by the first pass.
                        foreach (IProduct _Product in products.Where(p => p.IdProductAttribute != 0))
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("?id_product", _Product.id);
                            // Bound once and used twice by the statement: in the stock join and in
                            // the WHERE filter.
                            cmd.Parameters.AddWithValue("?id_product_attribute", _Product.IdProductAttribute);
                            cmd.Parameters.AddWithValue("?id_category_default", _Product.CategoryID);
                            cmd.Parameters.AddWithValue("?Name", _Product.Name);
                            cmd.Parameters.AddWithValue("?short_description", _Product.Short_desc);
                            cmd.Parameters.AddWithValue("?description", _Product.Long_desc);
                            cmd.Parameters.AddWithValue("?link_rewrite", _Product.seo_short);
                            cmd.Parameters.AddWithValue("?meta_title", _Product.Meta_title);
                            cmd.Parameters.AddWithValue("?meta_description", _Product.Meta_description);
                            cmd.Parameters.AddWithValue("?quantity", _Product.Quantity);
                            cmd.Parameters.AddWithValue("?megarabbat", _Product.MegaRabbat ? 1 : 0);
                            cmd.Parameters.AddWithValue("?wholesale_price", _Product.Cost_Price);
                            cmd.Parameters.AddWithValue("?price", _Product.Price);
                            cmd.Parameters.AddWithValue("?active", _Product.Active ? 1 : 0);
                            cmd.Parameters.AddWithValue("?ean13", _Product.Ean13);
                            cmd.Parameters.AddWithValue("?reference", _Product.Reference);
                            cmd.Parameters.AddWithValue("?serializedobject", _Product.SerializedObject);
                            cmd.Parameters.AddWithValue("?redlineqty", _Product.Minimum_Quantity_Red);
                            cmd.Parameters.AddWithValue("?AdditionalEAN", _Product.AdditionalEAN);
                            cmd.Parameters.AddWithValue("?OutOfSupplierStock", _Product.OutOfSupplierStock);
                            cmd.Parameters.AddWithValue("?StockLocation", _Product.Stock_location);
                            cmd.ExecuteNonQuery();
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Updates the product categories.
        /// </summary>
        /// <param name="_Product">The product.</param>
        public void UpdateProductCategories(IProduct _Product)
        {
            try
            {
                DBConnect dataBaseConnection = new DBConnect();
                // Example: categories [3, 7] on product 42 give "(3,42,0),(7,42,0)". On a
                // duplicate key, an existing link's position is reset to 0.
                string values = string.Join(",", _Product.categories.Select(c => string.Format("({0},{1},0)", c, _Product.id)));
                string query =
                        string.Format("insert into ps_category_product (id_category, id_product, position) values {0} ON DUPLICATE KEY UPDATE position = VALUES(position);", values);
                // An empty category list yields "values " and "IN ()", which is invalid SQL. The
                // error is then logged and thrown on to the caller.
                values = string.Join(",", _Product.categories);
                // Removes the product's links to any category not in the list. With [3, 7], rows
                // for other categories of product 42 are deleted. Both statements run as one
                // command text.
                query += string.Format(@"
delete from ps_category_product Where id_product={0} and id_category NOT IN ({1});", _Product.id, values);
                // The text already ends in ";", so dropping the last character and appending ";"
                // still leaves exactly one terminator.
                query = query.Substring(0, query.Length - 1) + ";";

                using (var connection = dataBaseConnection.connection)
                {

                    using (var cmd = new MySqlCommand(query, dataBaseConnection.connection))

                    {

                        if (dataBaseConnection.OpenConnection() == true)
                        {
                            // Nothing runs, and no error is raised, if the connection does not
                            // open.
                            cmd.ExecuteNonQuery();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Logs under a fixed message and rethrows so the caller still sees the failure.
                DLog.Logger.ICreateLog(DLogEventLevel.Error, "error inUpdateProductCategories", null, null, ex);
                throw;
            }
        }
        #endregion
    }

}
