/*
 * Integration tests for dbStockItem, dbTag and dbProductTag against the seeded test database. The
 * stock tests expect one row for each product without variants (attribute id 0) and one row for
 * each variant. They also cover lookup by product ids and by barcode, and writes that are checked
 * by reloading and with raw SQL. The tag tests cover finding a tag by its trimmed name, creating
 * tags, and replacing a product's tag links through PersistProductTag. Setup.Unreachable forces a
 * failed write.
 */
using System.Collections.Generic;
using System.Linq;
using ETS_Interface;
using PRIVALIN_Interface;
using Xunit;

namespace SyleLin.Tests
{
    public class StockAndTagTests
    {
        [Fact]
        public void LoadStockItemsGivesARowAProductOrVariant()
        {
            var items = new dbStockItem().LoadStockItems();
            // Keys are ProductId:ProductAttributeId, and 0 marks a product without variants.
            // Product 2 appears once for each of its variants 10 and 11, while products 1 and 3
            // appear once each.
            Assert.Equal(new[] { "1:0", "2:10", "2:11", "3:0", "4:12" }, items.Select(i => i.ProductId + ":" + i.ProductAttributeId).OrderBy(k => k));
            IStockItem red = items.Single(i => i.ProductAttributeId == 10);
            Assert.Equal(3, red.id);
            // A variant's description is the product name, a colon and the combination name. A
            // product without variants keeps its plain name, as the Mug check below shows.
            Assert.Equal("Shirt: Red", red.Description);
            Assert.Equal(6, red.InitialQuantity);
            Assert.Equal(1, red.ReservedQuantity);
            Assert.Equal(4, red.MinimumQuantityRed);
            Assert.Equal(100m, red.Price);
            Assert.Equal(40m, red.Cost_Price);
            Assert.True(red.ProductActive);
            Assert.Contains("\"Stock_location\":\"C3\"", red.SerializedObject);
            Assert.Equal("Mug", items.Single(i => i.ProductId == 1).Description);
        }

        [Fact]
        public void LoadspeseficStockItemsTakesTheGivenProducts()
        {
            var items = new dbStockItem().LoadspeseficStockItems(new List<long> { 2 });
            Assert.Equal(new long[] { 10, 11 }, items.Select(i => i.ProductAttributeId).OrderBy(a => a));
            // An empty id list must give no items, not every item.
            Assert.Empty(new dbStockItem().LoadspeseficStockItems(new List<long>()));
        }

        [Fact]
        public void LoadspeseficStockItemByEanMatchesTheVariantsCodes()
        {
            var stock = new dbStockItem();
            // Spaces around the code are expected to be ignored. The same variant is also found by
            // a second code.
            Assert.Equal(10, Assert.Single(stock.LoadspeseficStockItemByEan(" 5700000000103 ")).ProductAttributeId);
            Assert.Equal(10, Assert.Single(stock.LoadspeseficStockItemByEan("2200000000103")).ProductAttributeId);
            Assert.Equal(1, Assert.Single(stock.LoadspeseficStockItemByEan("5700000000099")).ProductId);
            // A code that matches no product or variant gives an empty list.
            Assert.Empty(stock.LoadspeseficStockItemByEan("5700000000028"));
        }

        [Fact]
        public void PersistStockItemsWritesQuantitiesAndDetails()
        {
            var items = new dbStockItem().LoadStockItems();
            IStockItem poster = items.Single(i => i.ProductId == 3);
            IStockItem green = items.Single(i => i.ProductAttributeId == 12);
            poster.FinalQuantity = 11;
            poster.PhysicalQuantity = 12;
            poster.SerializedObject = "{\"SupplierLink\":\"\",\"Comment\":\"poster\"}";
            green.FinalQuantity = 21;
            green.PhysicalQuantity = 22;
            green.SerializedObject = "{\"SupplierLink\":\"\",\"Comment\":\"green\"}";
            Assert.True(new dbStockItem().PersistStockItems(new List<IStockItem> { poster, green }));
            // With the server pointed at a closed port, the write is expected to return false
            // rather than throw. Unreachable puts the server setting back afterwards.
            Assert.False(Setup.Unreachable(() => new dbStockItem().PersistStockItems(new List<IStockItem> { poster })));

            items = new dbStockItem().LoadStockItems();
            poster = items.Single(i => i.ProductId == 3);
            green = items.Single(i => i.ProductAttributeId == 12);
            // The FinalQuantity written earlier comes back as InitialQuantity on reload.
            Assert.Equal(11, poster.InitialQuantity);
            Assert.Equal("{\"SupplierLink\":\"\",\"Comment\":\"poster\"}", poster.SerializedObject);
            Assert.Equal(21, green.InitialQuantity);
            Assert.Equal("{\"SupplierLink\":\"\",\"Comment\":\"green\"}", green.SerializedObject);
            // Physical quantity is checked only in the table, in the stock row expected to belong
            // to the Green variant.
            Assert.Equal("22", Setup.Scalar("select physical_quantity from ps_stock_available where id_stock_available=6"));
            Assert.Equal("{\"SupplierLink\":\"\",\"Comment\":\"green\"}", Setup.Scalar("select SerializedObject from ps_product_attribute where id_product_attribute=12"));
        }

        [Fact]
        public void GetTagFindsATagOrGivesAnUnsavedOne()
        {
            // The name is trimmed before the lookup.
            ITag red = new dbTag().GetTag(" red ");
            Assert.Equal(1, red.Id);
            Assert.Equal(1, red.IdLang);
            ITag unknown = new dbTag().GetTag("blue ");
            // An unknown name gives an unsaved Tag with Id -1. It keeps the name untrimmed,
            // exactly as passed in, and gets language 1.
            Assert.Equal(-1, unknown.Id);
            Assert.Equal("blue ", unknown.Name);
            Assert.Equal(1, unknown.IdLang);
        }

        [Fact]
        public void PersistTagReturnsTheNewIdAndGetTagsReadsIt()
        {
            int id = new dbTag().PersistTag(new Tag { Name = "summer", IdLang = 1 });
            // The new id must be above the ids of the seeded tags.
            Assert.True(id > 3);
            var tags = new dbTag().GetTags();
            Assert.Contains(tags, t => t.Id == id && t.Name == "summer");
            Assert.Contains(tags, t => t.Name == "cotton");
            Assert.DoesNotContain(tags, t => t.Name == "rød");
        }

        [Fact]
        public void GetProductTagsForOneProductAndForAll()
        {
            IProductTags shirt = new dbProductTag().GetProductTags(2);
            Assert.Equal("Shirt", shirt.Name);
            // Tags is a semicolon-joined string, and its order is not fixed, so it is sorted
            // before comparing.
            Assert.Equal(new[] { "cotton", "red" }, shirt.Tags.Split(';').OrderBy(t => t));
            var all = new dbProductTag().GetProductTags();
            // Every product is listed in id order, including product 1, which has no tags and gets
            // an empty string.
            Assert.Equal(new long[] { 1, 2, 3, 4 }, all.Select(p => p.IdProduct));
            Assert.Equal("", all[0].Tags);
        }

        [Fact]
        public void PersistProductTagSavesNewTagsAndAddsAndRemovesLinks()
        {
            var productTag = new dbProductTag();
            ITag red = new dbTag().GetTag("red");
            ITag wall = new dbTag().GetTag("wall");
            // GetTag gave wall an Id of -1. PersistProductTag is expected to save it and set the
            // new Id on the same object, as the next assert checks.
            productTag.PersistProductTag(new ProductTags { IdProduct = 3, TagsList = new List<ITag> { red, wall } });
            Assert.True(wall.Id > 0);
            Assert.Equal(new[] { "red", "wall" }, productTag.GetProductTags(3).Tags.Split(';').OrderBy(t => t));

            // Each call replaces the product's whole tag set, so leaving red out removes its link.
            productTag.PersistProductTag(new ProductTags { IdProduct = 3, TagsList = new List<ITag> { wall } });
            Assert.Equal("wall", productTag.GetProductTags(3).Tags);

            productTag.PersistProductTag(new ProductTags { IdProduct = 3, TagsList = new List<ITag>() });
            Assert.Equal("", productTag.GetProductTags(3).Tags);
            Assert.Equal("1", Setup.Scalar("select count(*) from ps_product_tag where id_product=3"));
        }
    }
}
