/*
 * Plain property classes for the store, order, product, purchasing, stock and tag interfaces.
 * Setup.Init assigns one instance of each to a static field on the matching db* class. Every class
 * except Address has a CreateNew that returns a new empty object of its own class. Code that holds
 * one instance only through its interface can therefore make more of the same concrete type. Tag
 * is the only class that saves itself: it passes itself to dbTag.PersistTag and keeps the id that
 * comes back.
 */
using System;
using System.Collections.Generic;
using ETS_Interface;
using PRIVALIN_Interface;

namespace SyleLin.Tests
{
    // The calling program's own classes, handed in as the db* classes' prototypes.
    public class Store : IStore
    {
        /// <summary>
        /// The tests expect 0 here for the All Shops entry that GetStores puts first, and real shop
        /// ids from 1 up.
        /// </summary>
        public long Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Keyed by language id, with the language name as the value. The tests expect an empty
        /// dictionary, not null, for a shop with no language rows.
        /// </summary>
        public Dictionary<int, string> Languages { get; set; }
        /// <summary>
        /// Ids of the employees linked to the shop. The tests compare them after sorting, so their
        /// order carries no meaning.
        /// </summary>
        public List<long> IdEmployee { get; set; }
        public IStore CreateNew() => new Store();
    }

    /// <summary>
    /// Address has no CreateNew, because Order creates its two addresses itself.
    /// </summary>
    public class Address : IAddress
    {
        public string Address1 { get; set; }
        public string Alias { get; set; }
        public string City { get; set; }
        public string Company { get; set; }
        public string Phone { get; set; }
        public string ZipCode { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
    }

    public class Order : IOrder
    {
        public long id { get; set; }
        public string Reference { get; set; }
        public long CustomerId { get; set; }
        /// <summary>
        /// Get-only and created together with the order, so a new Order never has a null address.
        /// Callers fill in the fields of the existing Address and cannot swap in another one.
        /// </summary>
        public IAddress DeliveryAddress { get; } = new Address();
        public IAddress InvoiceAddress { get; } = new Address();
        public string Country { get; set; }
        public string CountryIsoCode { get; set; }
        public string Note { get; set; }
        public string Customer_Email { get; set; }
        public string Customer { get; set; }
        public string orderStatus { get; set; }
        public long orderStatusID { get; set; }
        public long shippingID { get; set; }
        public long shippingReferenceID { get; set; }
        public decimal OrderWeight { get; set; }
        public string TrackingNo { get; set; }
        public decimal TotalPaid { get; set; }
        public decimal TotalPaid_NoTax { get; set; }
        public decimal TotalCost { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal TotalDiscountPercent { get; set; }
        public decimal TotalShipping { get; set; }
        public DateTime Invoice_Date { get; set; }
        public DateTime DeliveryDate { get; set; }
        public string ServicePoint { get; set; }
        public IOrder CreateNew() => new Order();
    }

    public class OrderItem : IOrderItem
    {
        public long id { get; set; }
        public long OrderID { get; set; }
        public string OrdersId { get; set; }
        public long ProductID { get; set; }
        public long CombinationID { get; set; }
        public string Description { get; set; }
        public string EanCode { get; set; }
        public string AdditionalEAN { get; set; }
        public string Reference { get; set; }
        public decimal Quantity { get; set; }
        public decimal TotalPaid { get; set; }
        public decimal TotalPaid_NoTAX { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal LineDiscount { get; set; }
        public decimal LineCost { get; set; }
        public string SerializedObject { get; set; }
        public long ContactID { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public DateTime OrderDate { get; set; }
        public IOrderItem CreateNew() => new OrderItem();
    }

    public class Category : ICategory
    {
        public long Id { get; set; }
        public long parentID { get; set; }
        public int Position { get; set; }
        public bool Active { get; set; }
        public string Name { get; set; }
        public string MetaTitle { get; set; }
        public string MetaDescription { get; set; }
        public string PageURL { get; set; }
        public string ShortDescription { get; set; }
        public string Description { get; set; }
        public bool Update { get; set; }
        public ICategory CreateNew() => new Category();
    }

    public class Contact : IContact
    {
        public int ID { get; set; }
        public string SocialTitle { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool Active { get; set; }
        public bool NewsletterSubscribed { get; set; }
        public DateTime DateAdded { get; set; }
        public IContact CreateNew() => new Contact();
    }

    public class PurchaseOrder : IPurchaseOrder
    {
        public int Id { get; set; }
        public string OrderId { get; set; }
        public int SupplierID { get; set; }
        public DateTime OrderDate { get; set; }
        /// <summary>
        /// Nullable because an order still waiting has no received date yet. The purchase order
        /// tests expect null before receiving and a date after ReceivePurchaseOrder.
        /// </summary>
        public DateTime? RecievedDate { get; set; }
        public decimal subtotal { get; set; }
        public decimal freight { get; set; }
        public decimal tax { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// Stored as a number. The tests read Received back as 1 in the raw status column.
        /// </summary>
        public PurchaseOrderStatus status { get; set; }
        public string InvoiceNo { get; set; }
        public IPurchaseOrder CreateNew() => new PurchaseOrder();
    }

    public class PurchaseOrder_Detail : IPurchaseOrder_Detail
    {
        public int Id { get; set; }
        public int PO_ID { get; set; }
        /// <summary>
        /// Typed as the interface. The tests put a ProductDTO here with product id, attribute id,
        /// name and combination name.
        /// </summary>
        public IProduct Product { get; set; }
        public int Quantity { get; set; }
        public int StockQuantity { get; set; }
        /// <summary>
        /// Written by ReceivePurchaseOrder_Details, and the tests check it in the quantity_recieved
        /// column.
        /// </summary>
        public int QuantityRecieved { get; set; }
        public decimal CostPrice { get; set; }
        public IPurchaseOrder_Detail CreateNew() => new PurchaseOrder_Detail();
    }

    public class Supplier : ISupplier
    {
        public int id { get; set; }
        public string Name { get; set; }
        public decimal DefaultShippingCost { get; set; }
        public ISupplier CreateNew() => new Supplier();
    }

    public class StockItem : IStockItem
    {
        public long id { get; set; }
        public long ProductAttributeId { get; set; }
        public long ProductId { get; set; }
        public string Refrence { get; set; }
        public string Description { get; set; }
        public string EanCode { get; set; }
        /// <summary>
        /// The stock test expects a FinalQuantity written by PersistStockItems to come back here on
        /// the next LoadStockItems.
        /// </summary>
        public int InitialQuantity { get; set; }
        public int ReservedQuantity { get; set; }
        public int FinalQuantity { get; set; }
        public int PhysicalQuantity { get; set; }
        public bool ProductActive { get; set; }
        /// <summary>
        /// JSON text. The tests compare it as a whole string or look for one key inside it.
        /// </summary>
        public string SerializedObject { get; set; }
        public decimal Cost_Price { get; set; }
        public decimal Price { get; set; }
        public int MinimumQuantityRed { get; set; }
        public IStockItem CreateNew() => new StockItem();
    }

    public class Tag : ITag
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public int IdLang { get; set; }
        /// <summary>
        /// PersistTag returns the new id, and it overwrites Id so this object counts as saved
        /// afterwards.
        /// </summary>
        public void saveTag() => Id = new dbTag().PersistTag(this);
        public ITag CreateNew() => new Tag();
    }

    public class ProductTags : IProductTags
    {
        public long IdProduct { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Semicolon-joined tag names as read by GetProductTags. An empty string means the product
        /// has no tags.
        /// </summary>
        public string Tags { get; set; }
        /// <summary>
        /// The list that PersistProductTag works from. It may hold unsaved tags with Id -1 next to
        /// saved ones.
        /// </summary>
        public List<ITag> TagsList { get; set; }
        public IProductTags CreateNew() => new ProductTags();
    }
}
