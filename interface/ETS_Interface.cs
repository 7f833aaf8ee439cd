/*
 * Declares the contracts for products, shops and stock lines that the data-access classes fill and
 * their callers read. Each interface has only settable properties plus a CreateNew member that
 * returns its own interface type, so code holding just the interface can get another object of
 * that type without naming a concrete class.
 */
using System.Collections.Generic;

namespace ETS_Interface
{
    public interface IProduct
    {
        long id { get; set; }
        /// <summary>
        /// ProductTests key web products as id and IdProductAttribute, with 0 here for a product
        /// without variants and the variant's number otherwise, e.g. 2:10 and 2:11 for two variants
        /// of product 2.
        /// </summary>
        long IdProductAttribute { get; set; }
        string Reference { get; set; }
        long CategoryID { get; set; }
        string Name { get; set; }
        string CombinationName { get; set; }
        string Ean13 { get; set; }
        string Short_desc { get; set; }
        string Long_desc { get; set; }
        string Meta_title { get; set; }
        string Meta_description { get; set; }
        int Quantity { get; set; }
        bool MegaRabbat { get; set; }
        int Minimum_Quantity_Red { get; set; }
        string seo_short { get; set; }
        decimal Price { get; set; }
        decimal Cost_Price { get; set; }
        bool Active { get; set; }
        string AdditionalEAN { get; set; }
        bool OutOfSupplierStock { get; set; }
        List<long> categories { get; set; }
        string Stock_location { get; set; }
        /// <summary>
        /// On ProductDTO this holds JSON text from which fields such as Stock_location, Comment and
        /// Links are read back.
        /// </summary>
        string SerializedObject { get; set; }
        IProduct CreateNew();
    }

    public interface IStore
    {
        long Id { get; set; }
        string Name { get; set; }
        string Url { get; set; }
        Dictionary<int, string> Languages { get; set; }
        List<long> IdEmployee { get; set; }
        IStore CreateNew();
    }

    public interface IStockItem
    {
        long id { get; set; }
        long ProductAttributeId { get; set; }
        long ProductId { get; set; }
        string Refrence { get; set; }
        string Description { get; set; }
        string EanCode { get; set; }
        int InitialQuantity { get; set; }
        int ReservedQuantity { get; set; }
        int FinalQuantity { get; set; }
        int PhysicalQuantity { get; set; }
        bool ProductActive { get; set; }
        string SerializedObject { get; set; }
        decimal Cost_Price { get; set; }
        decimal Price { get; set; }
        int MinimumQuantityRed { get; set; }
        IStockItem CreateNew();
    }
}
