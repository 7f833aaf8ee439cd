/*
 * Exercises dbOrder, dbOrderItem and dbContact against seeded database rows, checking how order
 * headers, addresses, lines and customers are read and how a status update is written. Several
 * tests change shared state, namely a table name, DLog.Logger or extra customer rows, and undo it
 * in finally so later tests see the seed data again.
 * UpdateOrderStatusShowsInTheNextLoadAndWritesHistory leaves its change to order 5 in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ErrorLogging;
using PRIVALIN_Interface;
using Xunit;

namespace SyleLin.Tests
{
    public class OrderTests
    {
        [Fact]
        public void LoadOrdersMapsEveryFieldAndBothAddresses()
        {
            // Order 1 has different delivery and invoice addresses, so fields of both are checked.
            IOrder order = new dbOrder().LoadOrders().Single(o => o.id == 1);
            Assert.Equal("ORD1", order.Reference);
            Assert.Equal(1, order.CustomerId);
            Assert.Equal("Carl Customer", order.Customer);
            Assert.Equal("carl@mail.test", order.Customer_Email);
            Assert.Equal("Main Street 1", order.DeliveryAddress.Address1);
            Assert.Equal("Copenhagen", order.DeliveryAddress.City);
            Assert.Equal("DK", order.DeliveryAddress.CountryCode);
            Assert.Equal("Storgatan 2", order.InvoiceAddress.Address1);
            Assert.Equal("Office", order.InvoiceAddress.Alias);
            Assert.Equal("Carl AB", order.InvoiceAddress.Company);
            Assert.Equal("11122", order.InvoiceAddress.ZipCode);
            Assert.Equal("Sweden", order.InvoiceAddress.Country);
            Assert.Equal("Denmark", order.Country);
            Assert.Equal("DK", order.CountryIsoCode);
            Assert.Equal("Leave at door", order.Note);
            Assert.Equal("Payment accepted", order.orderStatus);
            Assert.Equal(2, order.orderStatusID);
            Assert.Equal(1, order.shippingID);
            Assert.Equal(7, order.shippingReferenceID);
            Assert.Equal(1.5m, order.OrderWeight);
            Assert.Equal("TRK1", order.TrackingNo);
            Assert.Equal(80m, order.TotalPaid);
            Assert.Equal(64m, order.TotalPaid_NoTax);
            Assert.Equal(80m, order.TotalCost);
            Assert.Equal(10m, order.TotalDiscount);
            Assert.Equal(11.11m, order.TotalDiscountPercent);
            Assert.Equal(5m, order.TotalShipping);
            Assert.Equal(new DateTime(2026, 6, 1, 10, 0, 0), order.Invoice_Date);
            Assert.Equal(new DateTime(2026, 6, 3, 12, 0, 0), order.DeliveryDate);
        }

        [Fact]
        public void ServicePointComesFromDataUnderEitherKeyOrElseFromSmo()
        {
            // The expected values show each order's source: stored data under one key or the
            // other, or SMO, with an empty string and null both valid outcomes.
            var orders = new dbOrder().LoadOrders().ToDictionary(o => o.id, o => o.ServicePoint);
            Assert.Equal("SP-1", orders[1]);
            Assert.Equal("SMO-2", orders[2]);
            Assert.Equal("FLEX-3", orders[3]);
            Assert.Equal("", orders[4]);
            Assert.Null(orders[6]);
        }

        [Fact]
        public void LoadOrdersByDatesTakesWholeDaysOfShippedOrders()
        {
            // The range runs from the afternoon of one day to the morning of the next, yet shipped
            // orders anywhere on both days are expected, so whole days are compared and the times
            // play no part.
            var orders = new dbOrder().LoadOrdersByDates(new DateTime(2026, 6, 10, 15, 0, 0), new DateTime(2026, 6, 11, 8, 0, 0));
            Assert.Equal(new long[] { 2, 3 }, orders.Select(o => o.id).OrderBy(i => i));
            Assert.Equal("FLEX-3", orders.Single(o => o.id == 3).ServicePoint);
        }

        [Fact]
        public void LoadWaitingOrdersTakesPaidOrders()
        {
            var orders = new dbOrder().LoadWaitingOrders();
            // The invoice address is checked here too, so this query must fill addresses as
            // LoadOrders does.
            Assert.Contains(orders, o => o.id == 1 && o.InvoiceAddress.City == "Stockholm" && o.ServicePoint == "SP-1");
            Assert.All(orders, o => Assert.Equal(2, o.orderStatusID));
        }

        [Fact]
        public void LoadOrderMessageTakesThePrivateMessageInTheSelectedLanguage()
        {
            Assert.Equal("Gift wrap please", new dbOrder().LoadOrderMessage(1));
            // An order without a private message yields an empty string, not null.
            Assert.Equal("", new dbOrder().LoadOrderMessage(2));
        }

        [Fact]
        public void LoadIsRedOrderCountsSmallOrdersWithin30Days()
        {
            Assert.Equal(2, new dbOrder().LoadIsRedOrder(1));
        }

        [Fact]
        public void UpdateOrderStatusShowsInTheNextLoadAndWritesHistory()
        {
            IOrder order = new dbOrder().LoadOrders().Single(o => o.id == 5);
            // Order 5 is not asserted by the other tests here.
            order.orderStatusID = 5;
            order.TrackingNo = "TRK5";
            Assert.True(new dbOrder().UpdateOrderStatus(order));
            order = new dbOrder().LoadOrders().Single(o => o.id == 5);
            Assert.Equal("Delivered", order.orderStatus);
            Assert.Equal("TRK5", order.TrackingNo);
            // Setup.Scalar returns the value as text, hence "5" rather than 5.
            Assert.Equal("5", Setup.Scalar("select id_order_state from ps_order_history where id_order=5"));
            Assert.False(Setup.Unreachable(() => new dbOrder().UpdateOrderStatus(order)));
        }

        [Fact]
        public void AFailingQueryGivesNullAndALoggedError()
        {
            DLogger saved = DLog.Logger;
            string file = Path.GetTempFileName();
            DLog.Logger = new DLogger(file);
            // Renaming the table makes LoadOrders' query fail; the test expects null and exactly
            // one logged entry carrying the error message.
            Setup.Scalar("rename table WebOrders to WebOrdersAway");
            try
            {
                Assert.Null(new dbOrder().LoadOrders());
            }
            finally
            {
                // Runs even when an assert fails; otherwise every later test that reads orders
                // would fail too.
                Setup.Scalar("rename table WebOrdersAway to WebOrders");
                DLog.Logger = saved;
            }
            Assert.Contains("\"Message\":\"Error in Load Order\"", Assert.Single(File.ReadAllLines(file)));
        }

        [Fact]
        public void LoadOrderDetailTakesTheVariantsSerializedObject()
        {
            // Sorted by id so the asserts do not depend on the order rows come back in.
            var lines = new dbOrderItem().LoadOrderDetail(1).OrderBy(l => l.id).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Equal(1, lines[0].OrderID);
            Assert.Equal("Mug", lines[0].Description);
            Assert.Equal(2m, lines[0].Quantity);
            Assert.Equal(100m, lines[0].TotalPaid);
            Assert.Equal(40m, lines[0].LineCost);
            Assert.Equal("5700000000099", lines[0].AdditionalEAN);
            Assert.Contains("\"Comment\":\"fragile\"", lines[0].SerializedObject);
            // The second line is variant 10 of the shirt, so its extra EAN and serialized object
            // are that variant's, matching GetProduct(2, 10) in ProductTests.
            Assert.Equal(10, lines[1].CombinationID);
            Assert.Equal("2200000000103", lines[1].AdditionalEAN);
            Assert.Contains("\"Stock_location\":\"C3\"", lines[1].SerializedObject);
        }

        [Fact]
        public void LoadOrdersDetailMergesByProductAndVariant()
        {
            var lines = new dbOrderItem().LoadOrdersDetail(new List<long> { 1, 2 });
            IOrderItem mug = lines.Single(l => l.ProductID == 1);
            // Mug lines from orders 1 and 2 merge into one: 2 from order 1 plus 3 from order 2
            // gives 5, totals 100 + 150 give 250, costs 40 + 60 give 100, and OrdersId lists both
            // orders.
            Assert.Equal(5m, mug.Quantity);
            Assert.Equal(250m, mug.TotalPaid);
            Assert.Equal(100m, mug.LineCost);
            Assert.Equal(new[] { "1", "2" }, mug.OrdersId.Split(',').OrderBy(i => i));
            Assert.Equal(1m, lines.Single(l => l.CombinationID == 10).Quantity);
            // An empty id list gives an empty list, not null or an error.
            Assert.Empty(new dbOrderItem().LoadOrdersDetail(new List<long>()));
        }

        [Fact]
        public void LoadItemOrdersHistoryGivesOneRowAnOrder()
        {
            // Product 2, variant 10: one row per order that bought it, sorted by order id.
            var rows = new dbOrderItem().LoadItemOrdersHistory(2, 10, ImportType.SalesOrdersData).OrderBy(r => r.OrderID).ToList();
            Assert.Equal(new long[] { 1, 3 }, rows.Select(r => r.OrderID));
            Assert.Equal("Carl Customer", rows[0].ContactName);
            Assert.Equal("carl@mail.test", rows[0].ContactEmail);
            Assert.Equal(1, rows[0].ContactID);
            Assert.Equal(new DateTime(2026, 6, 1, 10, 0, 0), rows[0].OrderDate);
            Assert.Equal(3m, rows[1].Quantity);
            Assert.Equal(110m, rows[1].LineCost);
            Assert.Equal(2, new dbOrderItem().LoadItemOrdersHistory(2, 10, (ImportType)1).Count);
        }

        [Fact]
        public void GetNewSubscribedCustomersTakesSubscribersAddedWithinTheDates()
        {
            IContact carl = Assert.Single(new dbContact().GetNewSubscribedCustomers(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31)));
            Assert.Equal(1, carl.ID);
            Assert.Equal("Mr", carl.SocialTitle);
            Assert.Equal("Carl", carl.Name);
            Assert.Equal("Customer", carl.LastName);
            Assert.True(carl.NewsletterSubscribed);
            Assert.Equal(new DateTime(2026, 3, 10, 9, 0, 0), carl.DateAdded);
            // The end date covers its whole day: a customer added at 09:00 on the last day is
            // still returned.
            Assert.Single(new dbContact().GetNewSubscribedCustomers(new DateTime(2026, 3, 1), new DateTime(2026, 3, 10)));
            // Adds 101 subscribers through the seq_1_to_101 sequence table; expecting all 101 back
            // shows no 100-row limit applies.
            Setup.Scalar("insert into ps_customer (firstname, lastname, email, newsletter, date_add) select seq, 'Many', 'many@mail.test', 1, '2025-01-05' from seq_1_to_101");
            try
            {
                Assert.Equal(101, new dbContact().GetNewSubscribedCustomers(new DateTime(2025, 1, 1), new DateTime(2025, 1, 31)).Count);
            }
            finally
            {
                // Removes the added rows even when the assert fails, since the other date tests
                // count customers.
                Setup.Scalar("delete from ps_customer where lastname='Many'");
            }
        }
    }
}
