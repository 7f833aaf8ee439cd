/*
 * Reads server, user and password from the first three arguments, lists each store with its
 * language names, then looks up an employee by the email and password in arguments four and five,
 * printing their name, profile and tabs or a failure line.
 */
using System;
using System.Collections.Generic;
using ETS_Interface;
using PRIVALIN_Interface;
using SyleLin;

// The caller's part: connection settings, the prototypes, then the library's calls.
// Usage: dotnet run --project example -- SERVER USER PASSWORD EMAIL EMPLOYEE_PASSWORD
DBInit.Server = args[0];
// Only the database name is fixed here.
DBInit.Database = "test_PRIVALIN";
DBInit.Uid = args[1];
DBInit.Password = args[2];
dbStores.store = new Store();
dbEmployee.employee = new EmployeeDao();

foreach (IStore store in new dbStores().GetStores())
    Console.WriteLine($"{store.Id} {store.Name}: {string.Join(", ", store.Languages.Values)}");

IEmployee employee = new dbEmployee().GetEmployeeByEmail(args[3], args[4]);
if (employee == null)
    Console.WriteLine("Login failed");
else
    Console.WriteLine($"Logged in: {employee.FirstName} {employee.LastName}, profile {employee.UserProfile}, tabs {string.Join(", ", employee.Tabs)}");

class Store : IStore
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Url { get; set; }
    public Dictionary<int, string> Languages { get; set; }
    public List<long> IdEmployee { get; set; }
    /// <summary>
    /// Returns a new Store with every property left at its default.
    /// </summary>
    public IStore CreateNew() => new Store();
}
