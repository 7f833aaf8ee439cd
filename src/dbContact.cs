/*
 * Reads customers of shop 1 who subscribed to the newsletter within a date range and turns each
 * row into an IContact through the static contact prototype. The SQL text for that read is
 * MailChimpSQL, filled by string.Format. Two more public query strings are kept on the class for
 * customer totals and cart contents.
 */
using PRIVALIN_Interface;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyleLin
{
    public class dbContact : DbReader
    {
        /// <summary>
        /// This is the factory prototype and must be assigned before GetNewSubscribedCustomers
        /// runs.
        /// </summary>
        public static IContact contact;
        
        /// <summary>
        /// Both bounds are inclusive and whole days. dateFrom is cut to its date, which starts at
        /// midnight, while dateTo gets 23:59:59 so customers added at any time on the last day are
        /// included.
        /// </summary>
        public List<IContact> GetNewSubscribedCustomers(DateTime dateFrom,DateTime dateTo)
        {
            List<IContact> contacts = new List<IContact>();

            DBConnect dbconn = new DBConnect();
            var sql = string.Format(MailChimpSQL, dateFrom.ToString("yyyy-MM-dd"), dateTo.ToString("yyyy-MM-dd 23:59:59"));
            using (var connection = dbconn.connection)
            {
                using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                {

                    // When the connection cannot be opened, the empty list is returned.
                    if (dbconn.OpenConnection() == true)
                    {
                        using (MySqlDataReader dataReader = cmd.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                // Here CreateNew is a method call, unlike the property used for
                                // employees.
                                IContact cus = contact.CreateNew();
                                cus.ID = ParseReader<int>(dataReader["id_customer"].ToString());
                                cus.SocialTitle = dataReader["social_title"].ToString();
                                cus.Name= dataReader["firstname"].ToString();
                                cus.LastName = dataReader["lastname"].ToString();
                                cus.Email = dataReader["email"].ToString();
                                cus.Active= ParseReader<bool>(dataReader["active"].ToString());
                                cus.NewsletterSubscribed = ParseReader<bool>(dataReader["newsletter"].ToString());
                                // The date_add value is turned into text and parsed back into a
                                // DateTime by ParseReader.
                                cus.DateAdded = ParseReader<DateTime>(dataReader["date_add"].ToString());
                                contacts.Add(cus);

                            }
                        }
                    }
                }

            }
            return contacts;
        }
        /// <summary>
        /// Returns one row per customer with group name in language 1, optin and guest flags, and
        /// their order totals. ifnull together with the left join makes customers with no orders
        /// show a value of 0 and a count of 0.
        /// </summary>
        public string sql = @"select C.id_customer , C.firstname, C.lastname,C.email, GL.name as GroupName ,GL.id_group,C.optin,C.is_guest,ifnull(sum(O.total_paid),0) as'Orders Value',count(O.id_order) as'Orders count'
from ps_customer as C
left join ps_customer_group as CG on(C.id_customer= CG.id_customer)
left join ps_group_lang as GL on(CG.id_group= GL.id_group and GL.id_lang= 1)
left join ps_orders as O on(C.id_customer= O.id_customer)
group by C.id_customer
;
";

        /// <summary>
        /// Counts carts and sums quantities per product across carts that have a customer, have an
        /// empty delivery option and were never turned into an order.
        /// </summary>
        public string sql1 = @"select count(CP.id_cart),sum(CP.quantity),P.Name,P.Combination  from
ps_cart_product as CP
left join WebProducts as P on(CP.id_product = P.id_product)
where CP.id_cart in (select Cr.id_cart 
from ps_cart as Cr
left join ps_customer as C on(Cr.id_customer=C.id_customer)
where Cr.delivery_option='' and Cr.id_customer>0 
and Cr.id_cart Not in (select id_cart from ps_orders))
group by CP.id_product
;
        ";

        /// <summary>
        /// Selects customers that are not deleted, belong to shop 1 and are subscribed, within the
        /// {0}..{1} date_add range. The social title comes from gender names in language 1.
        /// </summary>
        private string MailChimpSQL = @"SELECT 
 
    c.id_customer,
    gl.name AS social_title,
    c.firstname,
    c.lastname,
    c.email,
    c.active,
    c.newsletter,
    c.date_add
   
FROM
    ps_customer c
        LEFT JOIN
    ps_gender_lang gl ON c.id_gender = gl.id_gender
        AND gl.id_lang = 1
        LEFT JOIN
    ps_shop s ON c.id_shop = s.id_shop
WHERE
    (c.deleted = 0) AND (c.id_shop IN ('1'))
        AND (c.`newsletter` = '1')
        AND (c.date_add >= '{0}'
        AND c.date_add <= '{1}')
ORDER BY c.firstname ASC";
    }
}
