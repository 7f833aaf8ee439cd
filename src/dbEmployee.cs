/*
 * Authenticates employees and loads their permission data from the ps_employee tables.
 * GetEmployeeByEmail looks up an active employee by email, checks the password, and then calls
 * GetEmployeeById. That method aggregates the slugs, authorization role ids and tab class names
 * into '¤'-separated strings and splits them into lists. The static employee prototype supplies
 * new objects, so it must be set first.
 */
using PRIVALIN_Interface;
using MySql.Data.MySqlClient;
using System;
using System.Linq;

namespace SyleLin
{
    public class dbEmployee : DbReader
    {
        public static IEmployee employee;

        /// <summary>
        /// The session setting raises the GROUP_CONCAT length limit so long permission lists are
        /// not truncated. Tabs are matched by slug prefix, ROLE_MOD_TAB_ plus the upper-cased class
        /// name. Because of "t.id_tab IS NOT NULL", an employee with no matching tab yields no row.
        /// </summary>
        private const string _fetchEmployee = @"


SET SESSION group_concat_max_len = 100000;
SELECT 
    e.id_employee,
    e.id_profile,
    e.email,
    e.passwd,
    e.lastname,
    e.firstname,
    e.active,
    p.name as 'user_profile',
    GROUP_CONCAT(DISTINCT ar.slug
        SEPARATOR '¤') AS 'slugs',
    GROUP_CONCAT(DISTINCT a.id_authorization_role
        SEPARATOR '¤') AS 'id_authorization_roles',

    GROUP_CONCAT(DISTINCT t.class_name
        SEPARATOR '¤') AS 'class_names'
FROM
    ps_employee e
        LEFT JOIN
    ps_access a ON (e.id_profile = a.id_profile)
        LEFT JOIN
    ps_authorization_role ar ON (ar.id_authorization_role = a.id_authorization_role)
        LEFT JOIN
    ps_profile_lang p ON (a.id_profile = p.id_profile
        AND p.id_lang = 1)
        LEFT JOIN
    ps_tab t ON (ar.slug LIKE CONCAT('ROLE_MOD_TAB_',
            UPPER(t.class_name),
            '%'))
WHERE
    t.id_tab IS NOT NULL
        AND e.id_employee = {0}
        AND e.active = 1
GROUP BY e.id_employee;";

        /// <summary>
        /// When hashed is false, password is plain text checked against the stored BCrypt hash.
        /// When true, it must equal the stored hash string exactly. The method returns null when no
        /// active row matches or when any checked row fails.
        /// </summary>
        public IEmployee GetEmployeeByEmail(string email, string password, bool hashed = false)
        {
            IEmployee OEmployee = employee.CreateNew;
            DBConnect dbconn = new DBConnect();
            var sql = _fetchEmployeeByEmail;
           
            using (var connection = dbconn.connection)
            {
                using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                {
                    // A null email is sent as an empty string.
                    cmd.Parameters.AddWithValue("?email", email ?? string.Empty);

                    if (dbconn.OpenConnection() == true)
                    {
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            // If several active rows share the email, each one is checked. Any
                            // mismatch returns null, and otherwise the last id read wins.
                            while (dataReader.Read())
                            {
                                var passwordHashed = dataReader["passwd"].ToString();
                                bool passwordMatched = false;                                
                                if (!hashed)
                                {
                                    passwordMatched = BCrypt.Net.BCrypt.Verify(password, passwordHashed);
                                }
                                else
                                {
                                    passwordMatched = string.Equals(password, passwordHashed);   
                                }
                                if (!passwordMatched)
                                {
                                    // Returning here still disposes the reader, the command and
                                    // the connection through their using blocks.
                                    return null;
                                }
                                OEmployee.IdEmployee = ParseReader<long>(dataReader["id_employee"].ToString());
                            }
                        }
                    }
                }

            }

            // IdEmployee stays 0 when no row was read or the connection did not open.
            if (OEmployee.IdEmployee == 0)
            {
                return null;
            }

            return GetEmployeeById(OEmployee.IdEmployee);
        }
        /// <summary>
        /// Id is formatted directly into the SQL. When no row is found, the method returns a blank
        /// employee with IdEmployee 0, not null.
        /// </summary>
        public IEmployee GetEmployeeById(long Id)
        {
            IEmployee OEmployee = employee.CreateNew;
            DBConnect dbconn = new DBConnect();            
            var sql = string.Format(_fetchEmployee, Id);            
            using (var connection = dbconn.connection)
            {
                using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                {

                    if (dbconn.OpenConnection() == true)
                    {
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                OEmployee.IdEmployee = ParseReader<long>(dataReader["id_employee"].ToString());
                                OEmployee.IdProfile = ParseReader<long>(dataReader["id_profile"].ToString());
                                OEmployee.UserProfile = dataReader["user_profile"].ToString();
                                OEmployee.Active= ParseReader<bool>(dataReader["active"].ToString());
                                // This stores the hash from the database, which is what the
                                // hashed=true path of GetEmployeeByEmail compares against.
                                OEmployee.Password = dataReader["passwd"].ToString();
                                OEmployee.Email = dataReader["email"].ToString();
                                OEmployee.LastName = dataReader["lastname"].ToString();
                                OEmployee.FirstName = dataReader["firstname"].ToString();
                                // For example, "A¤B" becomes ["A","B"]. A NULL column reads as an
                                // empty string, which becomes a list with one empty entry.
                                OEmployee.Slugs = dataReader["slugs"].ToString().Split('¤').ToList();
                                OEmployee.IdAuthorizationRoles = dataReader["id_authorization_roles"].ToString().Split('¤').ToList();
                                OEmployee.Tabs = dataReader["class_names"].ToString().Split('¤').ToList();
                            }
                        }
                    }
                }

            }

            return OEmployee;
        }

        /// <summary>
        /// Email is bound as the ?email parameter instead of being formatted into the text.
        /// </summary>
        private const string _fetchEmployeeByEmail = @"
SELECT  e.id_employee,e.email,e.passwd
FROM ps_employee e
where e.email = ?email
and e.active = 1";

    }
}
