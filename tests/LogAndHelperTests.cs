/*
 * Covers the logging extension and the data helpers. ICreateLog must write a single JSON line
 * holding the message, machine, user, time, employee, order, line and exception chain; ParseReader
 * and MapDataToBusinessEntityCollection turn text cells into typed values; ParentToChild copies
 * matching properties. Tests that swap DLog.Logger or SharedVariables.employee restore them in
 * finally, since both are static and shared with other tests.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.IO;
using System.Linq;
using ErrorLogging;
using Newtonsoft.Json.Linq;
using SyleLin.Extensions;
using Xunit;

namespace SyleLin.Tests
{
    public class LogAndHelperTests
    {
        [Fact]
        public void ICreateLogWritesOneJsonLine()
        {
            DLogger saved = DLog.Logger;
            string file = Path.GetTempFileName();
            DLog.Logger = new DLogger(file);
            // Employee 1 must exist in the test database; its email is what the User field is
            // checked against below.
            SharedVariables.employee = new dbEmployee().GetEmployeeById(1);
            try
            {
                // The inner message holds a line break, yet the entry must still be one line, and
                // the messages must list the outer exception before the inner one.
                DLog.Logger.ICreateLog(DLogEventLevel.Error, "it failed",
                    new Order { id = 7, Reference = "REF7" }, new OrderItem { id = 9, ProductID = 3 },
                    new InvalidOperationException("outer", new Exception("inner\nline")));
            }
            finally
            {
                DLog.Logger = saved;
                SharedVariables.employee = dbEmployee.employee.CreateNew;
            }
            string[] lines = File.ReadAllLines(file);
            Assert.Single(lines);
            JObject entry = JObject.Parse(lines[0]);
            Assert.Equal("it failed", (string)entry["Message"]);
            Assert.Equal(Environment.MachineName, (string)entry["ComputerName"]);
            Assert.Equal(Environment.UserName, (string)entry["WindowsUser"]);
            Assert.True(DateTime.TryParse((string)entry["TimeStamp"], out _));
            Assert.Equal("admin@shop.test", (string)entry["User"]["Email"]);
            Assert.Equal("REF7", (string)entry["Order"]["Reference"]);
            Assert.Equal(3, (long)entry["OrderItem"]["ProductID"]);
            Assert.Equal(new[] { "outer", "inner\nline" }, entry["Exception"].Select(e => (string)e["Message"]));
        }

        [Fact]
        public void ParseReaderReadsBoolsAndFallsBackToDefault()
        {
            DbReader reader = new DbReader();
            // Both "1" and "True" read as true, and empty text gives the type's default: false, 0,
            // or null for a nullable DateTime.
            Assert.True(reader.ParseReader<bool>("1"));
            Assert.True(reader.ParseReader<bool>("True"));
            Assert.False(reader.ParseReader<bool>("0"));
            Assert.False(reader.ParseReader<bool>(""));
            Assert.Equal(42L, reader.ParseReader<long>("42"));
            Assert.Equal(0, reader.ParseReader<int>(""));
            Assert.Null(reader.ParseReader<DateTime?>(""));
        }

        public class Row
        {
            /// <summary>
            /// The Column attribute names the source column and matching ignores case, so the
            /// table's ID_ROW fills Id, while the other properties match their own names.
            /// </summary>
            [Column("id_row")]
            public long Id { get; set; }
            public string Name { get; set; }
            public bool Active { get; set; }
            /// <summary>
            /// -1 stays in place when the cell is DBNull, which is how the second row shows that
            /// null cells are skipped.
            /// </summary>
            public decimal Price { get; set; } = -1;
        }

        [Fact]
        public void MapDataToBusinessEntityCollectionMatchesColumnNamesAndSkipsNulls()
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID_ROW", typeof(string));
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("active", typeof(string));
            table.Columns.Add("price", typeof(string));
            // A column with no matching property is ignored rather than failing the mapping.
            table.Columns.Add("unknown", typeof(string));
            table.Rows.Add("5", "first", "1", "2.50", "x");
            table.Rows.Add("6", "second", "0", DBNull.Value, "y");
            var rows = table.CreateDataReader().MapDataToBusinessEntityCollection<Row>();
            Assert.Equal(new long[] { 5, 6 }, rows.Select(r => r.Id));
            Assert.Equal("first", rows[0].Name);
            Assert.True(rows[0].Active);
            Assert.False(rows[1].Active);
            Assert.Equal(2.50m, rows[0].Price);
            Assert.Equal(-1, rows[1].Price);

            DataTable employees = new DataTable();
            employees.Columns.Add("slugs", typeof(string));
            // EmployeeDao splits its slugs text on '¤', so "A¤B" becomes two entries.
            employees.Rows.Add("A¤B");
            Assert.Equal(new[] { "A", "B" }, employees.CreateDataReader().MapDataToBusinessEntityCollection<EmployeeDao>()[0].Slugs);
        }

        public class Child : AbstractClass
        {
            public string Name { get; set; }
            public long Id { get; set; }
        }

        [Fact]
        public void ParentToChildCopiesMatchingProperties()
        {
            // An anonymous object serves as the parent; Other has no counterpart on Child and is
            // dropped.
            var parent = new { Name = "parent", Id = 4L, Other = "dropped" };
            Child child = new Child().ParentToChild<object, Child>(parent);
            Assert.Equal("parent", child.Name);
            Assert.Equal(4, child.Id);
        }
    }
}
