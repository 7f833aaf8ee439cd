/*
 * Integration tests that run dbPurchaseOrder, dbPurchaseOrder_Detail, dbSupplier and dbSettings
 * against the test database set up in Setup. Results are checked through those classes and also
 * with raw SQL via Setup.Scalar. Create is the shared helper: it inserts a waiting order with
 * fixed amounts and returns the new id. The tests rely on seeded rows, such as orders 1 and 2, two
 * named suppliers and stored settings. They add rows without deleting them, and Setup turns off
 * parallel runs so they do not race on the same tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVALIN_Interface;
using Xunit;

namespace SyleLin.Tests
{
    public class PurchaseOrderTests
    {
        /// <summary>
        /// The amounts add up: 100.25 + 10 + 27.56 = 137.81. The round-trip asserts therefore also
        /// show that two-decimal values survive storage unchanged.
        /// </summary>
        private static int Create(string number, int supplier) => new dbPurchaseOrder().CreatePurchaseOrder(new PurchaseOrder
        {
            OrderId = number, SupplierID = supplier, OrderDate = new DateTime(2026, 7, 1),
            subtotal = 100.25m, freight = 10m, tax = 27.56m, Total = 137.81m, status = PurchaseOrderStatus.Waiting
        });

        [Fact]
        public void CreateCheckAndReceiveAPurchaseOrder()
        {
            int id = Create("PO-NEW", 2);
            // Rows 1 and 2 are already seeded, so a fresh insert is expected to get a higher id.
            Assert.True(id > 2);
            // Assert.Single holds because the only other test that creates orders uses supplier 1.
            // The seeded order 2 is not waiting, as the all-suppliers test checks.
            IPurchaseOrder order = Assert.Single(new dbPurchaseOrder().GetWaitingPurchaseOrder(2));
            Assert.Equal(id, order.Id);
            Assert.Equal("PO-NEW", order.OrderId);
            Assert.Equal(2, order.SupplierID);
            Assert.Equal(new DateTime(2026, 7, 1), order.OrderDate);
            Assert.Null(order.RecievedDate);
            Assert.Equal(100.25m, order.subtotal);
            Assert.Equal(10m, order.freight);
            Assert.Equal(27.56m, order.tax);
            Assert.Equal(137.81m, order.Total);
            Assert.Equal(PurchaseOrderStatus.Waiting, order.status);
            // CheckPurchaseOrderNo is expected to be false only when this supplier already uses
            // the number. The same number stays free for another supplier, and a different number
            // stays free for this one.
            Assert.False(new dbPurchaseOrder().CheckPurchaseOrderNo(2, "PO-NEW"));
            Assert.True(new dbPurchaseOrder().CheckPurchaseOrderNo(1, "PO-NEW"));
            Assert.True(new dbPurchaseOrder().CheckPurchaseOrderNo(2, "PO-OTHER"));

            order.status = PurchaseOrderStatus.Received;
            order.InvoiceNo = "INV-9";
            // RecievedDate is still null here, so the stored received date is expected to be
            // today's. The raw status column reads 1 for Received.
            new dbPurchaseOrder().ReceivePurchaseOrder(order);
            Assert.Empty(new dbPurchaseOrder().GetWaitingPurchaseOrder(2));
            Assert.Equal("1", Setup.Scalar($"select status from DCMS_purchase_order where id={id}"));
            Assert.Equal("INV-9", Setup.Scalar($"select invoice_no from DCMS_purchase_order where id={id}"));
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Setup.Scalar($"select date_format(recieved_date,'%Y-%m-%d') from DCMS_purchase_order where id={id}"));
            // A second receive with an explicit date must overwrite the date stored by the first
            // receive.
            order.RecievedDate = new DateTime(2026, 7, 3);
            new dbPurchaseOrder().ReceivePurchaseOrder(order);
            Assert.Equal("2026-07-03", Setup.Scalar($"select date_format(recieved_date,'%Y-%m-%d') from DCMS_purchase_order where id={id}"));
        }

        [Fact]
        public void GetWaitingPurchaseOrderForAllSuppliers()
        {
            // With no argument, waiting orders of every supplier are returned. Seeded order 2 is
            // expected to be left out because it is not waiting.
            var orders = new dbPurchaseOrder().GetWaitingPurchaseOrder();
            Assert.Contains(orders, o => o.Id == 1 && o.OrderId == "PO-1" && o.SupplierID == 1);
            Assert.DoesNotContain(orders, o => o.Id == 2);
        }

        [Fact]
        public void CreateFindAndReceivePurchaseOrderLines()
        {
            int id = Create("PO-LINES", 1);
            var detail = new dbPurchaseOrder_Detail();
            // The single-line call returns the new line's id. The list call returns one id, which
            // must be higher than the first.
            int first = detail.CreatePurchaseOrder_Detail(new PurchaseOrder_Detail
            {
                PO_ID = id, Quantity = 3, StockQuantity = 2, CostPrice = 8.5m,
                Product = new ProductDTO { id = 4, IdProductAttribute = 12, Name = "Cap", CombinationName = "Green" }
            });
            int second = detail.CreatePurchaseOrder_Details(new List<IPurchaseOrder_Detail>
            {
                new PurchaseOrder_Detail { PO_ID = id, Quantity = 4, CostPrice = 10m, Product = new ProductDTO { id = 3, Name = "Poster" } },
                new PurchaseOrder_Detail { PO_ID = id, Quantity = 1, CostPrice = 1m, Product = new ProductDTO { id = 4, IdProductAttribute = 12, Name = "Cap", CombinationName = "Green" } }
            });
            Assert.True(second > first);

            var lines = detail.GetPurchaseOrder_detail(id).OrderBy(l => l.Id).ToList();
            // Read back, a product name is joined to its combination name with a space, so Cap and
            // Green give "Cap Green". A product with no combination keeps its plain name.
            Assert.Equal(new[] { "Cap Green", "Poster", "Cap Green" }, lines.Select(l => l.Product.Name));
            Assert.Equal(new[] { 3, 4, 1 }, lines.Select(l => l.Quantity));
            Assert.Equal(12, lines[0].Product.IdProductAttribute);
            Assert.Equal(8.5m, lines[0].CostPrice);
            // Looking up by order number and supplier must return the same lines as looking up by
            // id. The same number under supplier 2 matches nothing.
            Assert.Equal(lines.Select(l => l.Id), detail.GetPurchaseOrder_detail("PO-LINES", 1).Select(l => l.Id).OrderBy(i => i));
            Assert.Empty(detail.GetPurchaseOrder_detail("PO-LINES", 2));

            // lines[1] is the Poster line with 4 ordered, and it is the only line passed to
            // receive.
            lines[1].StockQuantity = 6;
            lines[1].CostPrice = 9.75m;
            lines[1].QuantityRecieved = 4;
            detail.ReceivePurchaseOrder_Details(new List<IPurchaseOrder_Detail> { lines[1] });
            IPurchaseOrder_Detail poster = detail.GetPurchaseOrder_detail(id).Single(l => l.Id == lines[1].Id);
            Assert.Equal(6, poster.StockQuantity);
            Assert.Equal(9.75m, poster.CostPrice);
            // The ordered quantity still reads 4 after receiving.
            Assert.Equal(4, poster.Quantity);
            // The received quantity is checked straight in its column with raw SQL.
            Assert.Equal("4", Setup.Scalar($"select quantity_recieved from DCMS_purchase_order_details where id={lines[1].Id}"));
        }

        [Fact]
        public void GetSuppliersAndGetSupplier()
        {
            // The expected names are in alphabetical order.
            Assert.Equal(new[] { "Efuma", "Maker" }, new dbSupplier().GetSuppliers().Select(s => s.Name));
            ISupplier efuma = new dbSupplier().GetSupplier(1);
            Assert.Equal(1, efuma.id);
            Assert.Equal(49.5m, efuma.DefaultShippingCost);
            // An unknown id gives an object whose Name is null, not a null result.
            Assert.Null(new dbSupplier().GetSupplier(99).Name);
        }

        [Fact]
        public void SettingsAreReadAndStored()
        {
            // Packing costs come back as a dictionary keyed by PackingType.
            Assert.Equal(new Dictionary<PackingType, decimal> { { PackingType.Envelope, 12.50m }, { PackingType.Box, 30m } },
                new dbSettings().LoadDictionarySettings());
            var settings = new dbSettings();
            Assert.Equal("[\"a@shop.test\"]", settings.LoadEamilsSettings());
            settings.InsertEmailsSettings("[\"b@shop.test\"]");
            Assert.Equal("[\"b@shop.test\"]", settings.LoadEamilsSettings());
            // Storing null is expected to read back as an empty JSON array.
            settings.InsertEmailsSettings(null);
            Assert.Equal("[]", settings.LoadEamilsSettings());
            Assert.Equal("{}", settings.LoadPakkingSettings());
            // InsertPakkingSettings is expected to return null when the write succeeds.
            Assert.Null(settings.InsertPakkingSettings("{\"Box\":2}"));
            Assert.Equal("{\"Box\":2}", settings.LoadPakkingSettings());
        }
    }
}
