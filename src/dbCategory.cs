/*
 * Reads shop categories, with their text for the selected language and stores, from ps_category
 * and ps_category_lang, and writes edited categories back. Both methods choose stores from
 * SharedVariables in the same way: a selected store id of 0 means every store in allStores.
 * Objects are built through the static category prototype, so it must be assigned before
 * GetCategories runs. Both methods build their SQL with string.Format and rethrow any exception to
 * the caller.
 */
using PRIVALIN_Interface;
using MySql.Data.MySqlClient;
using System.Collections.Generic;
using System.Linq;

namespace SyleLin
{
    public class dbCategory :DbReader
    {
        /// <summary>
        /// This is the factory prototype. Calling CreateNew on it throws if it was never assigned.
        /// </summary>
        public static ICategory category;
        public List<ICategory> GetCategories()
        {
            try
            {
                List<ICategory> cats = new List<ICategory>();    
                ICategory cat = category.CreateNew();
                var dbconn = new DBConnect();
                // An id of 0 selects all stores. For example, stores 1, 2 and 3 give "1,2,3" for
                // the IN clause, while a selected store 2 gives just "2".
                var storeIds = SharedVariables.SelectedStore.Id == 0
                            ? string.Join(",", SharedVariables.allStores.Select(cs => cs.Id))
                            : SharedVariables.SelectedStore.Id.ToString();
                // Only categories with id above 2 are returned. The left join keeps categories
                // that have no language row, and their text fields then read as empty strings.
                // Grouping by id_category gives one row per category even when several shops
                // match.
                var sql = string.Format(@"select C.id_category,C.id_parent,C.active,C.position,CL.Name,CL.meta_title,CL.meta_description,CL.link_rewrite,CL.short_description,CL.description
 
 from ps_category as C
Left join
ps_category_lang as CL on(C.id_category=CL.id_category and CL.id_lang={0} and CL.id_shop in ({1}) )
where C.id_category > 2
group by C.id_category;
;", SharedVariables.SelectedStoreLanguageId,storeIds);
                using (var connection = dbconn.connection)
                {
                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        // If the connection does not open, no rows are read and the method returns
                        // an empty list.
                        if (dbconn.OpenConnection() == true)
                        {
                            using (MySqlDataReader dataReader = cmd.ExecuteReader())
                            {
                                while (dataReader.Read())
                                {
                                    // A new object is made for each row so that every list entry
                                    // is distinct.
                                    cat = category.CreateNew();
                                    // Each value is converted to a string first and then parsed
                                    // into the target type by ParseReader from DbReader.
                                    cat.Id = ParseReader<long>(dataReader["id_category"].ToString());
                                    cat.parentID = ParseReader<long>(dataReader["id_parent"].ToString());
                                    cat.Position = ParseReader<int>(dataReader["position"].ToString());
                                    cat.Active = ParseReader<bool>(dataReader["active"].ToString());
                                    cat.MetaDescription = dataReader["meta_description"].ToString();
                                    cat.Name = dataReader["Name"].ToString();
                                    cat.MetaTitle = dataReader["meta_title"].ToString();
                                    cat.Update = false;
                                    cat.PageURL = dataReader["link_rewrite"].ToString();
                                    cat.ShortDescription = dataReader["short_description"].ToString();
                                    cat.Description = dataReader["description"].ToString();
                                    cats.Add(cat);
                                }
                            }
                        }
                    } 
                    

                }
              
                // The list is empty when the query matches nothing or the connection did not open.
                return cats;
            }
            catch
            {

                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
        /// <summary>
        /// Runs the same UPDATE once per category on one open connection. It returns false only
        /// when the connection fails to open. An empty list, or ids that match no row, still return
        /// true.
        /// </summary>
        public bool UpdateCategories(List<ICategory> _Categories)
        {
            try
            {
                var dbconn = new DBConnect();
                var storeIds = SharedVariables.SelectedStore.Id == 0
                            ? string.Join(",", SharedVariables.allStores.Select(cs => cs.Id))
                            : SharedVariables.SelectedStore.Id.ToString();
                // The join limits language rows to the selected language and store ids. When all
                // stores are selected, every matching shop's text receives the same values.
                var sql = string.Format(@"update  
ps_category as C
Left join
ps_category_lang as CL on(C.id_category=CL.id_category and CL.id_lang={0} and CL.id_shop in ({1}) )

set
C.id_parent = ?id_parent,
C.active = ?active,
C.position = ?position,
CL.Name = ?Name,
CL.meta_title = ?meta_title,
CL.meta_description = ?meta_description,
CL.link_rewrite = ?link_rewrite,
CL.short_description = ?short_description,
CL.description = ?description 
 
where C.id_category = ?id_category;", SharedVariables.SelectedStoreLanguageId, storeIds);
                using (var connection = dbconn.connection)
                {
                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        if (dbconn.OpenConnection() == true)
                        {
                            foreach (var cat in _Categories)
                            {
                                // The command is reused for each category, so old parameters must
                                // be cleared. Otherwise each pass would add the same names again.
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("?id_category", cat.Id);
                                cmd.Parameters.AddWithValue("?id_parent", cat.parentID);
                                // The bool is sent as 1 or 0.
                                cmd.Parameters.AddWithValue("?active", cat.Active ? 1 : 0);
                                cmd.Parameters.AddWithValue("?position", cat.Position);
                                cmd.Parameters.AddWithValue("?Name", cat.Name);
                                cmd.Parameters.AddWithValue("?short_description", cat.ShortDescription);
                                cmd.Parameters.AddWithValue("?description", cat.Description);
                                cmd.Parameters.AddWithValue("?meta_title", cat.MetaTitle);
                                cmd.Parameters.AddWithValue("?meta_description", cat.MetaDescription);                                
                                cmd.Parameters.AddWithValue("?link_rewrite", cat.PageURL);
                                // The statements run with no transaction, so an exception partway
                                // through leaves earlier categories already updated.
                                cmd.ExecuteNonQuery();
                            }
                        }
                        else
                            return false;

                    }
                }
            
                return true;
            }
            catch
            {

                throw;
            }
        }
    }
}
