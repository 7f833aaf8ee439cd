/*
 * Integration tests for dbStores, dbEmployee and the defaults in SharedVariables, run against the
 * seeded test database. GetStores is expected to put an All Shops entry with id 0 first, carrying
 * every language, followed by the real shops with their own languages and linked employees. The
 * employee tests cover login with a plain password checked against a bcrypt hash and login with
 * the stored hash itself. They also check that unknown or inactive accounts are refused and that
 * profile, roles, slugs and tabs are loaded.
 */
using System.Collections.Generic;
using System.Linq;
using PRIVALIN_Interface;
using Xunit;

namespace SyleLin.Tests
{
    public class StoreAndEmployeeTests
    {
        [Fact]
        public void GetStoresPutsAllShopsFirstWithEveryLanguage()
        {
            var stores = new dbStores().GetStores();
            Assert.Equal(new[] { "All Shops", "Main Shop", "Outlet" }, stores.Select(s => s.Name));
            Assert.Equal(0, stores[0].Id);
            Assert.Equal(new Dictionary<int, string> { { 1, "English" }, { 2, "Dansk" } }, stores[0].Languages);
            Assert.Equal("shop.test", stores[1].Url);
            Assert.Equal(new Dictionary<int, string> { { 1, "English" }, { 2, "Dansk" } }, stores[1].Languages);
            Assert.Equal(new List<long> { 1, 2 }, stores[1].IdEmployee.OrderBy(i => i));
            Assert.Equal(new Dictionary<int, string> { { 1, "English" } }, stores[2].Languages);
            // Adds a shop with an employee link but no language rows. The finally block deletes
            // both so the other tests still see three stores.
            Setup.Scalar("insert into ps_shop values (3, 'Bare'); insert into ps_employee_shop values (1, 3)");
            try
            {
                Assert.Empty(new dbStores().GetStores().Single(s => s.Id == 3).Languages);
            }
            finally
            {
                Setup.Scalar("delete from ps_shop where id_shop=3; delete from ps_employee_shop where id_shop=3");
            }
        }

        [Fact]
        public void SharedVariablesStartOnAllShopsAndItsFirstLanguage()
        {
            // The defaults match the first GetStores entry and its first language.
            Assert.Equal(0, SharedVariables.SelectedStore.Id);
            Assert.Equal(1, SharedVariables.SelectedStoreLanguageId);
            Assert.Equal("English", SharedVariables.SelectedStoreLanguageName);
        }

        [Fact]
        public void GetEmployeeByEmailChecksTheBcryptPassword()
        {
            IEmployee employee = new dbEmployee().GetEmployeeByEmail("admin@shop.test", "secret");
            Assert.Equal("Anna", employee.FirstName);
            Assert.Equal("Admin", employee.LastName);
            Assert.Equal("SuperAdmin", employee.UserProfile);
            Assert.True(employee.Active);
            Assert.Equal(new[] { "AdminOrders", "AdminProducts" }, employee.Tabs.OrderBy(t => t));
            Assert.Null(new dbEmployee().GetEmployeeByEmail("admin@shop.test", "wrong"));
        }

        [Fact]
        public void GetEmployeeByEmailTakesAnAlreadyHashedPassword()
        {
            string hash = new dbEmployee().GetEmployeeById(1).Password;
            Assert.StartsWith("$2a$", hash);
            // With the third argument true, the password is compared as the stored hash. The hash
            // therefore logs in and the plain password does not.
            Assert.Equal(1, new dbEmployee().GetEmployeeByEmail("admin@shop.test", hash, true).IdEmployee);
            Assert.Null(new dbEmployee().GetEmployeeByEmail("admin@shop.test", "secret", true));
        }

        [Fact]
        public void UnknownOrInactiveEmployeesDoNotLogIn()
        {
            Assert.Null(new dbEmployee().GetEmployeeByEmail("nobody@shop.test", "secret"));
            Assert.Null(new dbEmployee().GetEmployeeByEmail("old@shop.test", "secret"));
        }

        [Fact]
        public void GetEmployeeByIdReadsProfileRolesAndTabs()
        {
            IEmployee employee = new dbEmployee().GetEmployeeById(1);
            Assert.Equal("admin@shop.test", employee.Email);
            Assert.Equal(1, employee.IdProfile);
            // Role ids come back as strings.
            Assert.Equal(new[] { "1", "2" }, employee.IdAuthorizationRoles.OrderBy(r => r));
            Assert.Equal(new[] { "ROLE_MOD_TAB_ADMINORDERS_READ", "ROLE_MOD_TAB_ADMINPRODUCTS_UPDATE" }, employee.Slugs.OrderBy(s => s));
        }
    }
}
