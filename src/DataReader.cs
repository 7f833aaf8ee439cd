/*
 * Turns database text into typed values and maps reader rows onto new objects by column name,
 * using the property's Column attribute name when one is present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace SyleLin
{
    internal class MySQLClass
    {
    }

    public class DbReader
    {
        /// <summary>
        /// Converts text to T through its TypeConverter; a failed conversion is swallowed and
        /// yields default(T), so an empty string for int gives 0.
        /// </summary>
        public T ParseReader<T>(string str)
        {
            T val;
            val = default(T);
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

            if (typeof(bool) == typeof(T))
            {
                string s = str;
                // Text other than true or false, in any case, maps to a bool by "1" giving true
                // and everything else giving false, e.g. "0" or "" gives false.
                if (str.ToLower() != "true" && str.ToLower() != "false")
                {
                    s = str == "1" ? "True" : "False";
                }
                val = (T)converter.ConvertFromString(s);
                return val;
            }

            if (converter != null)
                try
                {
                    val = (T)converter.ConvertFromString(str);
                }
                catch (Exception)
                {
                }
            return val;
        }
    }

    public static class dataReaderExtensions
    {
        public static List<T> MapDataToBusinessEntityCollection<T>(this IDataReader dr) where T:new()
        {
            DbReader db = new DbReader();
            Type businessEntityType = typeof(T);
            List<T> lst = new List<T>();
            Hashtable hashtable = new Hashtable();
            // Keys are upper-cased so columns match properties regardless of case; if two
            // properties share a key, the later one wins.
            foreach (PropertyInfo info in businessEntityType.GetProperties())
            {
                ColumnAttribute column = info.GetCustomAttribute<ColumnAttribute>();

                hashtable[column?.Name.ToUpper() ?? info.Name.ToUpper()] = info;
            }
            while (dr.Read())
            {

                T newObject = new T();
                // by ordinal

                for (int index = 0; index < dr.FieldCount; index++)
                {
                    // NULL columns are skipped, leaving the property at whatever the parameterless
                    // constructor set.
                    if (dr.GetValue(index) != DBNull.Value)
                    {
                        // Columns without a matching writable property are ignored.
                        PropertyInfo info = (PropertyInfo)hashtable[dr.GetName(index).ToUpper()];
                        if ((info != null) && info.CanWrite)
                        {
                            if (info.PropertyType == typeof(bool))
                            {
                                bool boolValue = db.ParseReader<bool>(dr.GetValue(index).ToString());
                                info.SetValue(newObject, boolValue, null);
                            }
                            else if (info.PropertyType == typeof(List<string>))
                            {
                                // List columns come joined by '¤', as the employee query builds them.
                                info.SetValue(newObject, new List<string>(dr.GetString(index).Split('¤')), null);
                            }
                            else
                            {
                                // Other types go through the column's string form and
                                // Convert.ChangeType, so the target type must be convertible from
                                // a string.
                                object value = Convert.ChangeType(dr.GetString(index), info.PropertyType);
                                info.SetValue(newObject, value, null);
                            }
                        }
                    }
                }

                lst.Add(newObject);
            }
            // The reader is closed after the last row, so the caller cannot read further result
            // sets from it.
            dr.Close();
            return lst;
        }
    }
}
