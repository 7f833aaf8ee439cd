/*
 * Carries one product's catalogue, price and stock data. Its Column attributes give the
 * result-column names that the reflection mapper matches, and properties without an attribute
 * match a column of their own name. Two string properties pack a list or a set of extra details
 * into single database values and unpack them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.CompilerServices;
using ETS_Interface;
using Newtonsoft.Json;

namespace SyleLin
{
    public class ProductDTO : AbstractClass, IProduct
    {
        [Column("id_product")]
        public long id { get; set; }
        [Column("id_product_attribute")]
       public long IdProductAttribute { get; set; }
        [Column("reference")]
        public string Reference { get; set; }
        [Column("id_combination")]        
        public long CombinationID { get; set; }
        [Column("Manufactur")]   
        public string Manufacture { get; set; }               
        [Column("id_category")]
         public long CategoryID { get; set; }
        [Column("Category")]       
        public string CategoryName { get; set; }
         [Column("Name")]
         public string Name { get; set; }             
        [Column("Combination")]       
        public string CombinationName { get; set; }
        [Column("ean13")]
         public string Ean13 { get; set; }
        [Column("short_description")]
         public string Short_desc { get; set; }
        [Column("description")]
        public string Long_desc { get; set; }
        [Column("meta_title")]
        public string Meta_title { get; set; }
        [Column("meta_description")]
        public string Meta_description { get; set; }
        [Column("quantity")]
        public int Quantity { get; set; }
        [Column("id_stock_available")]
        public long IdStockAvailable { get; set; }
        /// <summary>
        /// Filled by the mapper through ParseReader, so "1" or "true" reads as true.
        /// </summary>
        [Column("megarabbat")]
        public bool MegaRabbat { get; set; }
        [Column("redlineqty")]
        public int Minimum_Quantity_Red { get; set; }
        /// <summary>
        /// Derived from the red threshold and never stored: 1.2 times it, rounded up, so 7 gives
        /// 8.4 and then 9, and 0 stays 0.
        /// </summary>
        public int Minimum_Quantity_Yellow { get { return (int)Math.Ceiling(Minimum_Quantity_Red * 1.2); }}
        [Column("rewrite_ink")]
        public string seo_short { get; set; }
    [Column("price")]
        public decimal Price { get; set; }
        [Column("wholesale_price")]
       public decimal Cost_Price { get; set; }
        [Column("weight")]
       public decimal Weight { get; set; }
        [Column("active")]
        public bool Active { get; set; }
        /// <summary>
        /// Has no Column attribute, so the mapper fills it only from a column named update, in any
        /// letter case.
        /// </summary>
        public bool update { get; set; }
        [Column("quantityOrdered")]
        public int ToOrder { get; set; }
        [Column("AdditionalEAN")]
        public string AdditionalEAN { get; set; }
        [Column("OutOfSupplierStock")]
        public bool OutOfSupplierStock { get; set; }
        [Column("id_image")]
        public string PicturesID { get; set; }
        /// <summary>
        /// Exposes categories as one comma-separated string: "3,17" sets the list to [3, 17], and
        /// reading joins it back. Every part must parse as a long, so an empty string throws, and
        /// reading while categories is null throws too.
        /// </summary>
        [Column("categoriesid")]
        public string CategoriesId {
            get { return string.Join(",", categories); }
            set { categories = value.Split(',').Select(s => Convert.ToInt64(s)).ToList(); }
        }
        public List<long> categories { get; set; }
        public Dictionary<int, string> Links { get; set; }
        public string Comment { get; set; }
        public int On_the_Way { get; set; }
        public string SupplierLink { get; set; }
        public string Stock_location { get; set; }
        public string Stock_location_Alternative { get; set; }
        /// <summary>
        /// Bundles the six details that have no column of their own into one JSON text, so they can
        /// live in the single serializedobject column; the JSON keys equal the property names.
        /// </summary>
        [Column("serializedobject")]
        public string SerializedObject
        {
            get
            {
                return JsonConvert.SerializeObject(new
                {
                    Stock_location, 
                    Stock_location_Alternative, 
                    On_the_Way, 
                    Comment, 
                    SupplierLink,
                    Links
                });
            }
            set
            {
                // An empty stored value resets all six details to empty strings, zero and an empty
                // link map instead of parsing.
                if (value == "")
                {
                    Stock_location = "";
                    Stock_location_Alternative = "";
                    On_the_Way = 0;
                    Comment = "";
                    SupplierLink = "";
                    Links = new Dictionary<int, string>();
                }
                else
                {
                    // The template only supplies the shape and types for deserialization.
                    var template = new
                    { Stock_location = "", Stock_location_Alternative = "", On_the_Way = 0, Comment = "", SupplierLink = "", Links = new Dictionary<int, string>() };
                    var Serializer_Object = JsonConvert.DeserializeAnonymousType(value, template);
                    Stock_location = Serializer_Object.Stock_location;
                    Stock_location_Alternative = Serializer_Object.Stock_location_Alternative;
                    On_the_Way = Serializer_Object.On_the_Way;
                    Comment = Serializer_Object.Comment;
                    SupplierLink = Serializer_Object.SupplierLink;
                    // When no links are stored, the supplier link becomes the only link, under key
                    // 1 if it contains "efuma" and key 2 otherwise; without a supplier link there
                    // are no links.
                    Links = Serializer_Object.Links != null && Serializer_Object.Links.Count >= 1
                        ? Serializer_Object.Links
                        : Serializer_Object.SupplierLink == null ? new Dictionary<int, string>()
                        : new Dictionary<int, string>
                        {
                            {Serializer_Object.SupplierLink.Contains("efuma") ? 1 : 2, Serializer_Object.SupplierLink}
                        };
                }
            }
        }

        /// <summary>
        /// Virtual so a derived class can return its own type when this instance is used as a
        /// prototype.
        /// </summary>
        public virtual IProduct CreateNew()
        {
            return new ProductDTO();
        }

    }
}
