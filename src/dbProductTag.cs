/*
 * Reads product names with their tags for the selected store and language, and replaces the tag
 * links of one product. Both read methods fill one shared query template with a store id list, the
 * language id and an optional filter. They create result objects through the static productTags
 * prototype, so it must be set before either is called. PersistProductTag first saves tags that
 * have no database id yet. It then inserts the product's links and deletes its other links for the
 * current language, all in one command.
 */
using PRIVALIN_Interface;
using MySql.Data.MySqlClient;
using System.Collections.Generic;
using System.Linq;

namespace SyleLin
{
    public class dbProductTag : DbReader
    {
        /// <summary>
        /// Used only through CreateNew to make result objects for the two read methods.
        /// </summary>
        public static IProductTags productTags;

        /// <summary>
        /// {0} takes a comma-separated store id list, {1} the language id and {2} an optional where
        /// clause. Tag names are joined per product with ';', for example "red;sale". Because of
        /// the left joins, products without a name or tags still appear, and their DBNull values
        /// read back as empty strings.
        /// </summary>
        private const string ProductTagQuery = @"select P.id_product,PL.name ,group_concat(distinct T.name separator ';')'tags'
from ps_product P
inner join ps_product_shop PS on(P.id_product=PS.id_product and PS.id_shop in({0}))
left join ps_product_lang PL on(P.id_product=PL.id_product and PL.id_shop=PS.id_shop and PL.id_lang = {1} )
left join ps_product_tag PT on(P.id_product=PT.id_product)
left join ps_tag T on(T.id_tag=PT.id_tag and PT.id_lang=PL.id_lang)
{2}
group by P.id_product";

        public IProductTags GetProductTags(long idProduct)
        {
            IProductTags returnProductTags = productTags.CreateNew();
            DBConnect con = new DBConnect();
            // A selected store Id of 0 stands for all stores, so stores 1, 2 and 3 become "1,2,3"
            // for the in() clause. Otherwise only the selected id is used.
            string storeIds = SharedVariables.SelectedStore.Id == 0 ? string.Join(",", SharedVariables.allStores.Select(s => s.Id)) : SharedVariables.SelectedStore.Id.ToString();
            string query = string.Format(ProductTagQuery, storeIds, SharedVariables.SelectedStoreLanguageId, "where P.id_product=" + idProduct);

            // Disposing here closes the connection that DBConnect created, even if the reader
            // throws.
            using (con.connection)
            {
                using (MySqlCommand command = new MySqlCommand(query, con.connection))
                {
                    if (con.OpenConnection())
                    {
                        using (MySqlDataReader reader = command.ExecuteReader())
                        {
                            // Filtering on one id_product and grouping by it gives at most one
                            // row. With no row, the object keeps the defaults from CreateNew.
                            while (reader.Read())
                            {
                                returnProductTags.IdProduct = ParseReader<long>(reader["id_product"].ToString());
                                returnProductTags.Name = reader["name"].ToString();
                                returnProductTags.Tags = reader["tags"].ToString();
                            }
                        }
                    }
                }
            }

            return returnProductTags;
        }

        /// <summary>
        /// Returns one entry per product in the selected stores, or an empty list if the connection
        /// does not open.
        /// </summary>
        public List<IProductTags> GetProductTags()
        {
            List<IProductTags> returnProductTags = new List<IProductTags>();
            DBConnect con = new DBConnect();

            string storeIds = SharedVariables.SelectedStore.Id == 0 ? string.Join(",", SharedVariables.allStores.Select(s => s.Id)) : SharedVariables.SelectedStore.Id.ToString();
            string query = string.Format(ProductTagQuery, storeIds, SharedVariables.SelectedStoreLanguageId, "");

            using (con.connection)
            {
                using (MySqlCommand command = new MySqlCommand(query, con.connection))
                {
                    if (con.OpenConnection())
                    {
                        using (MySqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                IProductTags _productTags = productTags.CreateNew();
                                _productTags.IdProduct = ParseReader<long>(reader["id_product"].ToString());
                                _productTags.Name = reader["name"].ToString();
                                _productTags.Tags = reader["tags"].ToString();
                                returnProductTags.Add(_productTags);
                            }
                        }
                    }
                }
            }
            return returnProductTags;
        }

        public void PersistProductTag(IProductTags _productTags)
        {
            DBConnect con = new DBConnect();
            // GetTag gives a negative Id to names not yet in ps_tag. Such tags are saved through
            // their own saveTag before the link rows below are built from their Id values.
            _productTags.TagsList.Where(t => t.Id < 0).ToList().ForEach(tl =>
            {
                tl.saveTag();
            });

            // For product 7 with tags 3 and 9 in language 1, this yields "(7,3,1),(7,9,1)" and
            // tagIds "3,9".
            string productTagValues = string.Join(",", _productTags.TagsList.Select(t => string.Format("({0},{1},{2})", _productTags.IdProduct, t.Id, t.IdLang)));
            string tagIds = string.Join(",", _productTags.TagsList.Select(t => string.Format("{0}", t.Id)));
            string Query = string.Empty;

            if (!string.IsNullOrEmpty(productTagValues))
            {
                // When a link already exists, its id_lang is updated instead of the insert
                // failing.
                Query += @"INSERT INTO `ps_product_tag` (`id_product`,`id_tag`,`id_lang`) VALUES " + productTagValues + " ON DUPLICATE KEY UPDATE id_lang=VALUES(id_lang);";
            }

            // With no tags, "0" keeps the not in() list valid SQL.
            if (string.IsNullOrEmpty(tagIds))
            {
                tagIds = "0";
            }

            // The delete runs after the insert in the same command text. It removes this product's
            // links in the current language whose tag is no longer in the list.
            Query += $"DELETE FROM `ps_product_tag` WHERE id_tag not in ({tagIds}) and id_product= {_productTags.IdProduct} and id_lang = {SharedVariables.SelectedStoreLanguageId};";

            using (con.connection)
            {
                using (MySqlCommand command = new MySqlCommand(Query, con.connection))
                {
                    // If the connection does not open, nothing is written and the caller gets no
                    // signal.
                    if (con.OpenConnection()) command.ExecuteNonQuery();
                }
            }
        }
    }
}
