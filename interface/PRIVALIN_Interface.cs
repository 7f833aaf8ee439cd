/*
 * Declares the shop-side contracts for employees, categories, customers, addresses, orders and
 * order lines, tags, purchase orders and suppliers, with the enums they use. IOrder exposes its
 * delivery and invoice addresses through get-only IAddress members, so callers holding an IOrder
 * change address fields on the returned object rather than replacing it. IPurchaseOrder_Detail
 * refers to IProduct from ETS_Interface, which links the two sets of contracts. ISettings and
 * IPakking declare no members.
 */
using System;
using System.Collections.Generic;
using ETS_Interface;

namespace PRIVALIN_Interface
{
    public interface IEmployee
    {
        long IdEmployee { get; set; }
        long IdProfile { get; set; }
        string Email { get; set; }
        string Password { get; set; }
        string LastName { get; set; }
        string FirstName { get; set; }
        string UserProfile { get; set; }
        bool Active { get; set; }
        List<string> Slugs { get; set; }
        List<string> IdAuthorizationRoles { get; set; }
        List<string> Tabs { get; set; }
        /// <summary>
        /// Unlike the other interfaces, CreateNew is a get-only property here; LogAndHelperTests
        /// reads it to reset SharedVariables.employee after a test.
        /// </summary>
        IEmployee CreateNew { get; }
    }

    public interface ICategory
    {
        long Id { get; set; }
        long parentID { get; set; }
        int Position { get; set; }
        bool Active { get; set; }
        string Name { get; set; }
        string MetaTitle { get; set; }
        string MetaDescription { get; set; }
        /// <summary>
        /// ProductTests expect PageURL to keep its stored value when a category is renamed through
        /// UpdateCategories.
        /// </summary>
        string PageURL { get; set; }
        string ShortDescription { get; set; }
        string Description { get; set; }
        bool Update { get; set; }
        ICategory CreateNew();
    }

    public interface IContact
    {
        int ID { get; set; }
        string SocialTitle { get; set; }
        string Name { get; set; }
        string LastName { get; set; }
        string Email { get; set; }
        bool Active { get; set; }
        bool NewsletterSubscribed { get; set; }
        /// <summary>
        /// GetNewSubscribedCustomers selects on this value lying within its two dates, and the end
        /// date covers that whole day: a contact added at 09:00 on the end day is still returned.
        /// </summary>
        DateTime DateAdded { get; set; }
        IContact CreateNew();
    }

    public interface IAddress
    {
        string Address1 { get; set; }
        string Alias { get; set; }
        string City { get; set; }
        string Company { get; set; }
        string Phone { get; set; }
        string ZipCode { get; set; }
        string Country { get; set; }
        string CountryCode { get; set; }
    }

    public interface IOrder
    {
        long id { get; set; }
        string Reference { get; set; }
        long CustomerId { get; set; }
        /// <summary>
        /// In OrderTests, Country and CountryIsoCode agree with this address while the invoice
        /// address lies in another country, so the two addresses are filled independently.
        /// </summary>
        IAddress DeliveryAddress { get; }
        IAddress InvoiceAddress { get; }
        string Country { get; set; }
        string CountryIsoCode { get; set; }
        string Note { get; set; }
        string Customer_Email { get; set; }
        string Customer { get; set; }
        /// <summary>
        /// OrderTests set only orderStatusID before UpdateOrderStatus and get the matching text
        /// back here on the next load.
        /// </summary>
        string orderStatus { get; set; }
        long orderStatusID { get; set; }
        long shippingID { get; set; }
        long shippingReferenceID { get; set; }
        decimal OrderWeight { get; set; }
        string TrackingNo { get; set; }
        decimal TotalPaid { get; set; }
        decimal TotalPaid_NoTax { get; set; }
        decimal TotalCost { get; set; }
        decimal TotalDiscount { get; set; }
        /// <summary>
        /// OrderTests' figures fit the discount over paid plus discount: 10 / (80 + 10) = 11.11.
        /// </summary>
        decimal TotalDiscountPercent { get; set; }
        decimal TotalShipping { get; set; }
        DateTime Invoice_Date { get; set; }
        DateTime DeliveryDate { get; set; }
        /// <summary>
        /// May be null: OrderTests expect a value, an empty string or null depending on the order.
        /// </summary>
        string ServicePoint { get; set; }
        IOrder CreateNew();
    }

    public interface IOrderItem
    {
        long id { get; set; }
        long OrderID { get; set; }
        /// <summary>
        /// Comma-separated order ids when LoadOrdersDetail merges lines of several orders, e.g.
        /// "1,2" for a product bought in orders 1 and 2.
        /// </summary>
        string OrdersId { get; set; }
        long ProductID { get; set; }
        long CombinationID { get; set; }
        string Description { get; set; }
        string EanCode { get; set; }
        string AdditionalEAN { get; set; }
        string Reference { get; set; }
        decimal Quantity { get; set; }
        decimal TotalPaid { get; set; }
        decimal TotalPaid_NoTAX { get; set; }
        decimal UnitPrice { get; set; }
        decimal LineDiscount { get; set; }
        decimal LineCost { get; set; }
        string SerializedObject { get; set; }
        /// <summary>
        /// ContactID through OrderDate are filled by LoadItemOrdersHistory, which gives one row per
        /// order with the buyer's name, email and the order date.
        /// </summary>
        long ContactID { get; set; }
        string ContactName { get; set; }
        string ContactEmail { get; set; }
        DateTime OrderDate { get; set; }
        IOrderItem CreateNew();
    }

    public interface ITag
    {
        long Id { get; set; }
        string Name { get; set; }
        int IdLang { get; set; }
        void saveTag();
        ITag CreateNew();
    }

    public interface IProductTags
    {
        long IdProduct { get; set; }
        string Name { get; set; }
        string Tags { get; set; }
        List<ITag> TagsList { get; set; }
        IProductTags CreateNew();
    }

    public interface IPurchaseOrder
    {
        int Id { get; set; }
        string OrderId { get; set; }
        int SupplierID { get; set; }
        DateTime OrderDate { get; set; }
        /// <summary>
        /// Nullable, unlike OrderDate: null means no received date is set.
        /// </summary>
        DateTime? RecievedDate { get; set; }
        decimal subtotal { get; set; }
        decimal freight { get; set; }
        decimal tax { get; set; }
        decimal Total { get; set; }
        PurchaseOrderStatus status { get; set; }
        string InvoiceNo { get; set; }
        IPurchaseOrder CreateNew();
    }

    public interface IPurchaseOrder_Detail
    {
        int Id { get; set; }
        int PO_ID { get; set; }
        IProduct Product { get; set; }
        int Quantity { get; set; }
        int StockQuantity { get; set; }
        int QuantityRecieved { get; set; }
        decimal CostPrice { get; set; }
        IPurchaseOrder_Detail CreateNew();
    }

    public interface ISupplier
    {
        int id { get; set; }
        string Name { get; set; }
        decimal DefaultShippingCost { get; set; }
        ISupplier CreateNew();
    }

    public interface ISettings
    {
    }

    public interface IPakking
    {
    }

    /// <summary>
    /// Only SalesOrdersData (0) is named; OrderTests also pass the unnamed value 1 to
    /// LoadItemOrdersHistory and still expect two rows.
    /// </summary>
    public enum ImportType
    {
        SalesOrdersData
    }

    /// <summary>
    /// Waiting is 0, the enum's default value, so a status field that is never set reads as
    /// Waiting.
    /// </summary>
    public enum PurchaseOrderStatus
    {
        Waiting = 0,
        Received = 1
    }

    /// <summary>
    /// The packing kinds whose prices stand in DCMS_Settings under the same name.
    /// </summary>
    public enum PackingType
    {
        Envelope,
        Box,
        Pallet
    }
}
