/*
 * Reads and writes rows of the DCMS_Settings table, which are keyed by SettingsName. Packing
 * prices are loaded into a dictionary keyed by the PackingType enum. The 'Emails' and 'Pakkings'
 * rows each hold one text value, which is returned as-is or overwritten. Every method opens its
 * own DBConnect and disposes it when it ends.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using SyleLin;
using PRIVALIN_Interface;


namespace SyleLin
{
   public class dbSettings:DbReader
    {
        public static ISettings settings;
        public static IPakking pakking;
        /// <summary>
        /// Loads every settings row whose SettingsName parses as a PackingType, mapping it to its
        /// decimal Value; rows whose names do not parse are skipped.
        /// </summary>
        public Dictionary<PackingType, decimal> LoadDictionarySettings()
        {
            Dictionary<PackingType, decimal> Settings = new Dictionary<PackingType, decimal>();
            DBConnect dB = new DBConnect();
            string query = "SELECT * FROM test_PRIVALIN.DCMS_Settings;";
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                if (dB.OpenConnection() == true)
                {

                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            decimal value = new decimal();

                            // Enum.TryParse also accepts a numeric name, so a row named "1" maps
                            // to whichever PackingType has the value 1.
                            if (Enum.TryParse<PackingType>(reader["SettingsName"].ToString(), out PackingType packing))
                            {
                                value = ParseReader<decimal>(reader["Value"].ToString());
                                // Dictionary.Add throws if two rows parse to the same PackingType.
                                Settings.Add(packing, value);
                                
                            }
                        }

                    }
                }
            }
            return Settings;
        }
        /// <summary>
        /// Returns the Value text of the 'Emails' row, or "[]" when there is no such row or its
        /// value is empty; if several rows match, the last non-empty one wins.
        /// </summary>
        public string LoadEamilsSettings()
        {
            DBConnect dB = new DBConnect();
            string query = "SELECT * FROM DCMS_Settings where SettingsName='Emails';";
            string jsonSettings = "[]";
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                if (dB.OpenConnection() == true)
                {

                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (!string.IsNullOrEmpty(reader["Value"].ToString()))
                            {
                                jsonSettings = reader["Value"].ToString();
                            }
                        }

                    }
                }
            }
            return jsonSettings;
        }
        /// <summary>
        /// Overwrites the Value of the existing 'Emails' row; if that row is missing, the UPDATE
        /// changes nothing and no row is created.
        /// </summary>
        public void InsertEmailsSettings(string EmailsSettings)
        {
            DBConnect dB = new DBConnect();
            string query = "UPDATE DCMS_Settings\r\nSET\r\n`Value` =@value\r\nWHERE `SettingsName` = 'Emails';";

            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                // Null is stored as an empty string, which LoadEamilsSettings then reads back as
                // "[]".
                cmd.Parameters.AddWithValue("@value", EmailsSettings ?? string.Empty);
                if (dB.OpenConnection() == true)
                {
                    cmd.ExecuteNonQuery();

                }
            }
        }
        /// <summary>
        /// Same lookup for the 'Pakkings' row, with "{}" as the value returned when nothing
        /// non-empty is found.
        /// </summary>
        public string LoadPakkingSettings()
        {
            DBConnect dB = new DBConnect();
            string query = "SELECT * FROM DCMS_Settings where SettingsName='Pakkings';";
            string jsonSettings = "{}";
            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                if (dB.OpenConnection() == true)
                {

                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (!string.IsNullOrEmpty(reader["Value"].ToString()))
                            {
                                jsonSettings = reader["Value"].ToString();
                            }
                        }

                    }
                }
            }
            return jsonSettings;
        }
        /// <summary>
        /// Overwrites the 'Pakkings' row's Value (null becomes an empty string) and returns null in
        /// every case.
        /// </summary>
        public IPakking InsertPakkingSettings( string pakking)
        {
            DBConnect dB = new DBConnect();
            string query = "UPDATE DCMS_Settings\r\nSET\r\n`Value` =@value\r\nWHERE `SettingsName` = 'Pakkings';";

            using (dB.connection)
            using (MySqlCommand cmd = new MySqlCommand(query, dB.connection))
            {
                cmd.Parameters.AddWithValue("@value", pakking ?? string.Empty);
                if (dB.OpenConnection() == true)
                {
                    cmd.ExecuteNonQuery();

                }
            }
            return null;
        }
    }
}
