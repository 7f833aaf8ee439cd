/*
 * Loads the shop list with each shop's domain, languages and employee ids, and puts a made-up "All
 * Shops" entry first whose id 0 the stock queries read as every shop. Entries come from CreateNew
 * on the static store prototype, which must be set before the call.
 */
using System.Collections.Generic;
using ETS_Interface;
using MySql.Data.MySqlClient;
using System;
using ErrorLogging;
using SyleLin.Extensions;
using System.Linq;

namespace SyleLin
{
    public class dbStores : DbReader
    {
        public static IStore store;
        public List<IStore> GetStores()
        {
            try
            {
            // Returns one row per shop. The inner join on employees drops shops with no employee,
            // and a shop with several URLs keeps only one domain from the grouped row.
            const string query =
                @"SELECT S.* ,SU.*,group_concat(distinct concat(L.id_lang,'-',L.name)) as 'Langauages',group_concat(distinct e.id_employee) as 'id_employees'
FROM ps_shop S
Left join ps_shop_url SU on(S.id_shop=SU.id_shop)
left join ps_lang_shop LS on(S.id_shop = LS.id_shop)
left join ps_lang L on(LS.id_lang=L.id_lang)
inner join ps_employee_shop e on(e.id_shop=S.id_shop)
group by S.id_shop 
;";
            List<IStore> stores = new List<IStore>();
            IStore shop = store.CreateNew();
            DBConnect db = new DBConnect();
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
                                shop = store.CreateNew();
                                shop.Id = ParseReader<long>(dataReader["id_shop"].ToString());
                                shop.Name = dataReader["name"].ToString();
                                shop.Url = dataReader["domain"].ToString();
                                // Builds id to name, e.g. "1-English,2-Dansk" gives
                                // {1:"English",2:"Dansk"}. A shop without languages yields an
                                // empty string and so an empty dictionary.
                                shop.Languages = dataReader["Langauages"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries).ToList().ToDictionary(s => int.Parse(s.Split('-').First()), s => s.Split('-').Last());
                                // The inner join gives every row at least one employee id; each
                                // part must parse as a long, or the whole call fails.
                                shop.IdEmployee =
                                    dataReader["id_employees"].ToString().Split(',')
                                        .Select(x => long.Parse(x)).ToList();
                                stores.Add(shop);
                            }
                        }
                    }
                }
                }
            // Takes the union of all shops' languages; when two shops use the same id, the first
            // shop's name is kept.
            shop = store.CreateNew();
            shop.Id = 0;
            shop.Name = "All Shops";
            shop.Url = "";
            shop.Languages = new Dictionary<int, string>();
            foreach (var listedShop in stores)
                foreach (var language in listedShop.Languages)
                    if (!shop.Languages.ContainsKey(language.Key))
                        shop.Languages.Add(language.Key, language.Value);
            // Inserted at index 0 so the combined entry always comes first.
            stores.Insert(0, shop);
            return stores;
        }
            catch (Exception e)
            {
                // Any failure, including a missing prototype or a number that won't parse, is
                // logged and returns null instead of a list.
                DLog.Logger.ICreateLog(DLogEventLevel.Error, "dbStores: error in GetStores()", null, null, e);
                return null;
            }
}
    }
}
