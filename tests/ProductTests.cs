/*
 * Tests dbProduct and dbCategory against seeded products, variants, shops and categories. They
 * cover reading a product or one variant into ProductDTO, listing web products per shop, image
 * order, writing products and category links, and the JSON kept in SerializedObject. Get casts
 * what GetProduct returns to ProductDTO so that fields beyond IProduct, such as Links and Comment,
 * can be checked. The update tests leave their changes in the database.
 */
using System.Collections.Generic;
using System.Linq;
using ETS_Interface;
using PRIVALIN_Interface;
using Xunit;

namespace SyleLin.Tests
{
    public class ProductTests
    {
        private static ProductDTO Get(long id, long? attribute = null) => (ProductDTO)new dbProduct().GetProduct(id, attribute);

        [Fact]
        public void GetProductReadsABaseProduct()
        {
            ProductDTO mug = Get(1);
            Assert.Equal("Mug", mug.Name);
            Assert.Equal("MUG-1", mug.Reference);
            Assert.Equal("Acme", mug.Manufacture);
            Assert.Equal("Mugs", mug.CategoryName);
            Assert.Equal(0, mug.IdProductAttribute);
            // categories lists every linked category id, here 2 and 4, while CategoryName gives a
            // single name.
            Assert.Equal(new long[] { 2, 4 }, mug.categories.OrderBy(c => c));
            // PicturesID is a comma-separated list of image ids in no fixed order, hence the split
            // and sort.
            Assert.Equal(new[] { "1", "2" }, mug.PicturesID.Split(',').OrderBy(p => p));
            Assert.Equal(5, mug.ToOrder);
            Assert.Equal(10, mug.Quantity);
            Assert.Equal(3, mug.Minimum_Quantity_Red);
            Assert.True(mug.MegaRabbat);
            Assert.Equal("5700000000099", mug.AdditionalEAN);
            Assert.Equal("A1", mug.Stock_location);
            Assert.Equal("B1", mug.Stock_location_Alternative);
            Assert.Equal(2, mug.On_the_Way);
            Assert.Equal("fragile", mug.Comment);
            Assert.Equal(new Dictionary<int, string> { { 1, "https://efuma.test/mug" }, { 3, "https://other.test/mug" } }, mug.Links);
        }

        [Fact]
        public void GetProductTakesTheVariantsOwnValues()
        {
            // Reading with a variant id brings that variant's own reference, EAN codes, red
            // minimum, pictures, stock and location, while Name stays the product's and
            // CombinationName comes from the variant.
            ProductDTO red = Get(2, 10);
            Assert.Equal(10, red.IdProductAttribute);
            Assert.Equal("Shirt", red.Name);
            Assert.Equal("Red", red.CombinationName);
            Assert.Equal("SHIRT-RED", red.Reference);
            Assert.Equal("5700000000103", red.Ean13);
            Assert.Equal("2200000000103", red.AdditionalEAN);
            Assert.Equal(4, red.Minimum_Quantity_Red);
            Assert.True(red.OutOfSupplierStock);
            Assert.Equal("3", red.PicturesID);
            Assert.Equal(6, red.Quantity);
            Assert.Equal(4, red.ToOrder);
            Assert.Equal(100m, red.Price);
            Assert.Equal("C3", red.Stock_location);
            Assert.Equal(new Dictionary<int, string> { { 2, "https://maker.test/red" } }, red.Links);

            ProductDTO blue = Get(2, 11);
            Assert.Equal("SHIRT-BLUE", blue.Reference);
            // Variant 11 has no stored location, so this is null, whereas an empty
            // SerializedObject gives "" (see SerializedObjectResetsOrFallsBackToTheSupplierLink).
            Assert.Equal(0, blue.ToOrder);
            Assert.Null(blue.Stock_location);
        }

        [Fact]
        public void GetWebProductsReadsTheSelectedShopOrAllShops()
        {
            var all = new dbProduct().GetWebProducts();
            Assert.Equal(new[] { "1:0", "2:10", "2:11", "3:0", "4:12" }, all.Select(p => p.id + ":" + p.IdProductAttribute).OrderBy(k => k));
            // SharedVariables.SelectedStore is static and decides which shop GetWebProducts reads,
            // so it is swapped for shop 2 and restored in finally.
            IStore allShops = SharedVariables.SelectedStore;
            SharedVariables.SelectedStore = SharedVariables.allStores.Single(s => s.Id == 2);
            try
            {
                IProduct mug = Assert.Single(new dbProduct().GetWebProducts());
                Assert.Equal(45m, mug.Price);
            }
            finally
            {
                SharedVariables.SelectedStore = allShops;
            }
        }

        [Fact]
        public void GetProductImageURLPutsTheCoverFirst()
        {
            // The cover image comes first, ahead of image 3 even though its number is higher; each
            // URL is built from the image number and the home_default segment.
            Assert.Equal(new List<string> { "https://secure.shop.test/4-home_default/shirt.jpg", "https://secure.shop.test/3-home_default/shirt.jpg" },
                dbProduct.GetProductImageURL(2));
        }

        [Fact]
        public void UpdateProductsWritesBaseProductsAndVariants()
        {
            ProductDTO poster = Get(3);
            poster.Name = "Poster XL";
            poster.Reference = "POSTER-XL";
            poster.Price = 35;
            poster.Quantity = 7;
            poster.Stock_location = "D4";
            // A variant goes into the same call, so the list can mix products and variants.
            ProductDTO green = Get(4, 12);
            green.Reference = "CAP-G2";
            green.Ean13 = "5700000000999";
            green.Minimum_Quantity_Red = 6;
            green.Quantity = 5;
            green.Stock_location = "E5";
            green.Cost_Price = 9;
            new dbProduct().updateProducts(new List<IProduct> { poster, green });

            poster = Get(3);
            Assert.Equal("Poster XL", poster.Name);
            Assert.Equal("POSTER-XL", poster.Reference);
            Assert.Equal(35m, poster.Price);
            Assert.Equal(7, poster.Quantity);
            Assert.Equal("D4", poster.Stock_location);
            // The location is also read straight from ps_stock_available, so the update must write
            // the stock row and not only what GetProduct returns.
            Assert.Equal("D4", Setup.Scalar("select location from ps_stock_available where id_stock_available=5"));
            green = Get(4, 12);
            Assert.Equal("CAP-G2", green.Reference);
            Assert.Equal("5700000000999", green.Ean13);
            Assert.Equal(6, green.Minimum_Quantity_Red);
            Assert.Equal(5, green.Quantity);
            Assert.Equal("E5", green.Stock_location);
            Assert.Equal(9m, green.Cost_Price);
            Assert.Equal("6", Setup.Scalar("select physical_quantity from ps_stock_available where id_stock_available=6"));
            // Changing a variant's reference leaves the product's own reference unchanged.
            Assert.Equal("CAP", Setup.Scalar("select reference from ps_product where id_product=4"));
        }

        [Fact]
        public void UpdateProductCategoriesAddsKeepsAndRemovesLinks()
        {
            ProductDTO poster = Get(3);
            Assert.Equal(new long[] { 2, 5 }, poster.categories.OrderBy(c => c));
            // Replacing 2 and 5 with 4 and 5 adds the link to 4, keeps 5 and removes 2.
            poster.categories = new List<long> { 4, 5 };
            new dbProduct().UpdateProductCategories(poster);
            Assert.Equal(new long[] { 4, 5 }, Get(3).categories.OrderBy(c => c));

            // An empty list makes the call throw, and the links stay as they were, so nothing is
            // removed before the failure.
            poster.categories = new List<long>();
            Assert.ThrowsAny<System.Exception>(() => new dbProduct().UpdateProductCategories(poster));
            Assert.Equal(new long[] { 4, 5 }, Get(3).categories.OrderBy(c => c));
        }

        [Fact]
        public void SerializedObjectResetsOrFallsBackToTheSupplierLink()
        {
            // An empty SerializedObject resets the derived fields: Stock_location becomes "" and
            // Links empty.
            ProductDTO product = new ProductDTO { SerializedObject = "" };
            Assert.Equal("", product.Stock_location);
            Assert.Empty(product.Links);
            // With an empty Links object, the SupplierLink value is taken as link 1.
            product.SerializedObject = "{\"SupplierLink\":\"https://efuma.test/x\",\"Links\":{}}";
            Assert.Equal(new Dictionary<int, string> { { 1, "https://efuma.test/x" } }, product.Links);
            // Setting Comment rewrites SerializedObject, so a new ProductDTO built from that text
            // reads the comment back.
            product.Comment = "kept";
            Assert.Equal("kept", new ProductDTO { SerializedObject = product.SerializedObject }.Comment);
            Assert.Empty(new ProductDTO { SerializedObject = new ProductDTO().SerializedObject }.Links);
        }

        [Fact]
        public void GetAndUpdateCategories()
        {
            List<ICategory> categories = new dbCategory().GetCategories();
            // GetCategories is expected to return ids 3, 4 and 5 in that order, without category
            // 2, the parent of Posters.
            Assert.Equal(new long[] { 3, 4, 5 }, categories.Select(c => c.Id));
            ICategory posters = categories.Single(c => c.Id == 5);
            Assert.Equal("Posters", posters.Name);
            Assert.Equal(2, posters.parentID);
            Assert.False(posters.Active);
            posters.Name = "Prints";
            posters.Active = true;
            posters.Position = 9;
            posters.MetaTitle = "Prints title";
            // Name, Active, Position and MetaTitle change together and each is read back, while
            // PageURL keeps its old value.
            Assert.True(new dbCategory().UpdateCategories(new List<ICategory> { posters }));

            posters = new dbCategory().GetCategories().Single(c => c.Id == 5);
            Assert.Equal("Prints", posters.Name);
            Assert.True(posters.Active);
            Assert.Equal(9, posters.Position);
            Assert.Equal("Prints title", posters.MetaTitle);
            Assert.Equal("posters", posters.PageURL);
            Assert.False(Setup.Unreachable(() => new dbCategory().UpdateCategories(new List<ICategory> { posters })));
        }
    }
}
