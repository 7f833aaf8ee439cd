/*
 * Builds MySQL connections from the settings in DBInit. Each instance holds one unopened
 * connection, which callers open and close through the wrapper methods. A static helper lists the
 * databases a server shows.
 */
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using System;
using System.Runtime.CompilerServices;

namespace SyleLin
{
    public class DBConnect
    {
        public MySqlConnection connection;
        public static bool Live = true;


        public DBConnect()
        {
            Initialize();
        }

        /// <summary>
        /// Returns the names from SHOW DATABASES for the given server and credentials, or null if
        /// opening or reading fails for any reason; the connection is disposed on return.
        /// </summary>
        public static List<string> GetDatabase(string server, string UserName, string Password)
        {
            using var db = new MySqlConnection("SERVER=" + server + "; DATABASE=" + DBInit.Database + "; UID=" + UserName + "; PASSWORD=" + Password + ";convert zero datetime=true; Allow User Variables=True");
            MySqlCommand myCmd = db.CreateCommand();
            myCmd.CommandText = "show databases";
            List<string> Dbs = new List<string>();
            try
            {
                db.Open();
                using MySqlDataReader dr = myCmd.ExecuteReader();

                while (dr.Read())
                {
                    Dbs.Add(dr["Database"].ToString());
                }
            }
            catch
            {
                return null;
            }
            return Dbs;
        }
        //Initialize values
        private void Initialize()
        {
            // Only builds the connection object; nothing touches the server until OpenConnection.
            string s = "SERVER=" + DBInit.Server + "; DATABASE=" + DBInit.Database + "; UID=" + DBInit.Uid + "; PASSWORD=" + DBInit.Password + ";convert zero datetime=true; Allow User Variables=True";
            connection = new MySqlConnection(s);
        }

        public bool OpenConnection()
        {
            try
            {
                connection.Open();
                return true;
            }
            catch (MySqlException ex)
            {
                // Errors 0 and 1045 become exceptions with user-facing messages; any other MySQL
                // error returns false, and non-MySQL exceptions propagate unchanged.
                switch (ex.Number)
                {
                    case 0:
                        throw new Exception("Cannot connect to server.  Contact administrator");
                    case 1045:
                        throw new Exception("Invalid username/password, please try again");
                }
                return false;
            }
        }

        //Close connection
        public bool CloseConnection()
        {
            try
            {
                connection.Close();
                return true;
            }
            catch (MySqlException ex)
            {
                // Close failures are passed on to the caller rather than turned into false.
                throw ex;
            }
        }
    }
}
