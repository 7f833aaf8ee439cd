/*
 * Holds the process-wide store, language and employee selection that the data classes read when
 * building queries. Static initializers run in order on first use: stores are loaded from the
 * database, the first store is selected, then that store's first language. A selected store id of
 * 0 is read elsewhere as "all stores".
 */
using ETS_Interface;
using PRIVALIN_Interface;
using MySql.Data;
using MySql.Data.MySqlClient;
using MySqlX.XDevAPI;
using MySqlX.XDevAPI.CRUD;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SyleLin.Extensions;
using BCrypt.Net;
using ErrorLogging;

namespace SyleLin
{
    public static class SharedVariables
    {
        /// <summary>
        /// Filled from the database once, on first access to this class.
        /// </summary>
        public static List<IStore> allStores = new dbStores().GetStores();

        /// <summary>
        /// First() throws if GetStores returned no stores, which makes the whole class fail to
        /// initialise.
        /// </summary>
        public static IStore SelectedStore { get; set; } = allStores.First();

        /// <summary>
        /// Uses the first key of the selected store's Languages. It is not updated when
        /// SelectedStore changes, so callers must keep the two consistent.
        /// </summary>
        public static int SelectedStoreLanguageId { get; set; } = SelectedStore.Languages.First().Key;


        /// <summary>
        /// SelectedStoreLanguageId must be a key in the current SelectedStore.Languages for this
        /// lookup.
        /// </summary>
        public static string SelectedStoreLanguageName
        { get {
                return SelectedStore.Languages[SelectedStoreLanguageId];
            }
        }

        public static IEmployee employee { get; set; } = dbEmployee.employee.CreateNew;
    }
}
