/*
 * Holds one employee record and maps each property to a column of the employee table, with a fixed
 * column order. CreateNew gives dbEmployee a fresh, empty instance whenever it needs one.
 */
using PRIVALIN_Interface;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SyleLin
{
    [Table("employee")]
    public class EmployeeDao : IEmployee
    {
        [Column("id_employee", Order = 0)]
        public long IdEmployee { get; set; }
        [Column("id_profile", Order = 1)]
        public long IdProfile { get; set; }
        [Column("email", Order = 2)]
        public string Email { get; set; }
        [Column("password", Order = 3)]
        public string Password { get; set; }
        [Column("lastName", Order = 4)]
        public string LastName { get; set; }
        [Column("firstName", Order = 5)]
        public string FirstName { get; set; }
        [Column("user_profile", Order = 6)]
        public string UserProfile { get; set; }
        [Column("active", Order = 7)]
        public bool Active { get; set; }
        [Column("slugs", Order = 8)]
        public List<string> Slugs { get; set; }
        [Column("id_authorization_roles", Order = 9)]
        public List<string> IdAuthorizationRoles { get; set; }
        /// <summary>
        /// This column carries the permission tab class names, which is why the property is named
        /// Tabs.
        /// </summary>
        [Column("class_names",Order =10)]
        public List<string> Tabs { get; set; }
        /// <summary>
        /// Each read of this property builds a new, separate instance. It is a property, not a
        /// method, so callers use it without parentheses.
        /// </summary>
        public IEmployee CreateNew => new EmployeeDao();
    }
}
