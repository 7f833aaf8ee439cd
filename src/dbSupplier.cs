/*
 * Reads suppliers from the ps_supplier table into ISupplier objects made from the static supplier
 * prototype, filling only id, default shipping cost and name. One method returns all rows; the
 * other returns the supplier with a given id. Both open their own DBConnect, which is disposed
 * when the method ends.
 */
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using PRIVALIN_Interface;

namespace SyleLin
{
    public class dbSupplier:DbReader
    {
        /// <summary>
        /// Prototype whose CreateNew builds every supplier object here; it must be assigned before
        /// either method is called.
        /// </summary>
        public static ISupplier supplier;
       /// <summary>
       /// Returns one supplier per ps_supplier row, or an empty list if the connection does not
       /// open.
       /// </summary>
       public List<ISupplier> GetSuppliers()
        {
            List<ISupplier> suppliers = new List<ISupplier>();
            ISupplier _supplier;
            DBConnect dB = new DBConnect();
            string query = "SELECT * FROM ps_supplier; ";
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                if (dB.OpenConnection() == true)
                {
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            _supplier = supplier.CreateNew();
                            _supplier.id = ParseReader<int>(reader["id_supplier"].ToString());
                            _supplier.DefaultShippingCost = ParseReader<decimal>(reader["default_shipping_cost"].ToString());
                            _supplier.Name = reader["name"].ToString();
                            suppliers.Add(_supplier);
                        }

                    }
                }
            }
            return suppliers;
        }
        /// <summary>
        /// Looks up one supplier by id_supplier. A blank object from CreateNew is made first, so
        /// the caller gets a non-null supplier even when no row matches or the connection fails.
        /// </summary>
        public ISupplier GetSupplier(int id)
        {
            ISupplier _supplier = supplier.CreateNew();
            DBConnect dB = new DBConnect();
            string query = string.Format("SELECT * FROM ps_supplier Where id_supplier={0}; ",id);
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                if (dB.OpenConnection() == true)
                {
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row read replaces the object, so if several rows matched, the
                            // last one would be returned.
                            _supplier = supplier.CreateNew();
                            _supplier.id = ParseReader<int>(reader["id_supplier"].ToString());
                            _supplier.DefaultShippingCost = ParseReader<decimal>(reader["default_shipping_cost"].ToString());
                            _supplier.Name = reader["name"].ToString();
                        }

                    }
                }
            }
            return _supplier;
        }

    }
}
