-- Schema of the shop database that the library reads and writes: only the tables, columns, view
-- and keys that its queries use.

-- Shops, languages and employees (dbStores, dbEmployee)
CREATE TABLE ps_shop (
  id_shop INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(64) NOT NULL
);
CREATE TABLE ps_shop_url (
  id_shop_url INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_shop INT UNSIGNED NOT NULL,
  domain VARCHAR(150) NOT NULL,
  domain_ssl VARCHAR(150) NOT NULL DEFAULT ''
);
CREATE TABLE ps_lang (
  id_lang INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(32) NOT NULL
);
CREATE TABLE ps_lang_shop (
  id_lang INT UNSIGNED NOT NULL,
  id_shop INT UNSIGNED NOT NULL,
  PRIMARY KEY (id_lang, id_shop)
);
CREATE TABLE ps_employee (
  id_employee INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_profile INT UNSIGNED NOT NULL,
  lastname VARCHAR(255) NOT NULL,
  firstname VARCHAR(255) NOT NULL,
  email VARCHAR(255) NOT NULL,
  passwd VARCHAR(255) NOT NULL,
  active TINYINT(1) UNSIGNED NOT NULL DEFAULT 0
);
CREATE TABLE ps_employee_shop (
  id_employee INT UNSIGNED NOT NULL,
  id_shop INT UNSIGNED NOT NULL,
  PRIMARY KEY (id_employee, id_shop)
);
CREATE TABLE ps_profile_lang (
  id_lang INT UNSIGNED NOT NULL,
  id_profile INT UNSIGNED NOT NULL,
  name VARCHAR(128) NOT NULL,
  PRIMARY KEY (id_profile, id_lang)
);
CREATE TABLE ps_authorization_role (
  id_authorization_role INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  slug VARCHAR(191) NOT NULL UNIQUE
);
CREATE TABLE ps_access (
  id_profile INT UNSIGNED NOT NULL,
  id_authorization_role INT UNSIGNED NOT NULL,
  PRIMARY KEY (id_profile, id_authorization_role)
);
CREATE TABLE ps_tab (
  id_tab INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  class_name VARCHAR(64) NOT NULL
);

-- Products, variants, images and stock (dbProduct)
CREATE TABLE ps_manufacturer (
  id_manufacturer INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(64) NOT NULL
);
CREATE TABLE ps_product (
  id_product INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_manufacturer INT UNSIGNED,
  id_category_default INT UNSIGNED,
  on_volume_discount TINYINT(1) NOT NULL DEFAULT 0,
  ean13 VARCHAR(13),
  reference VARCHAR(64),
  wholesale_price DECIMAL(20,6) NOT NULL DEFAULT 0,
  weight DECIMAL(20,6) NOT NULL DEFAULT 0,
  RedLineQuantity INT NOT NULL DEFAULT 0,
  SerializedObject TEXT,
  OutOfSupplierStock TINYINT(1) NOT NULL DEFAULT 0,
  AdditionalEAN VARCHAR(64)
);
CREATE TABLE ps_product_shop (
  id_product INT UNSIGNED NOT NULL,
  id_shop INT UNSIGNED NOT NULL,
  id_category_default INT UNSIGNED,
  price DECIMAL(20,6) NOT NULL DEFAULT 0,
  wholesale_price DECIMAL(20,6) NOT NULL DEFAULT 0,
  active TINYINT(1) UNSIGNED NOT NULL DEFAULT 0,
  PRIMARY KEY (id_product, id_shop)
);
CREATE TABLE ps_product_lang (
  id_product INT UNSIGNED NOT NULL,
  id_shop INT UNSIGNED NOT NULL,
  id_lang INT UNSIGNED NOT NULL,
  name VARCHAR(128) NOT NULL,
  description TEXT,
  description_short TEXT,
  link_rewrite VARCHAR(128),
  meta_title VARCHAR(255),
  meta_description VARCHAR(512),
  PRIMARY KEY (id_product, id_shop, id_lang)
);
CREATE TABLE ps_product_attribute (
  id_product_attribute INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_product INT UNSIGNED NOT NULL,
  reference VARCHAR(64),
  ean13 VARCHAR(13),
  RedLineQuantity INT NOT NULL DEFAULT 0,
  SerializedObject TEXT,
  OutOfSupplierStock TINYINT(1) NOT NULL DEFAULT 0,
  AdditionalEAN VARCHAR(64)
);
CREATE TABLE ps_product_attribute_shop (
  id_product INT UNSIGNED NOT NULL,
  id_product_attribute INT UNSIGNED NOT NULL,
  id_shop INT UNSIGNED NOT NULL,
  PRIMARY KEY (id_product_attribute, id_shop)
);
CREATE TABLE ps_product_attribute_combination (
  id_attribute INT UNSIGNED NOT NULL,
  id_product_attribute INT UNSIGNED NOT NULL,
  PRIMARY KEY (id_attribute, id_product_attribute)
);
CREATE TABLE ps_attribute_lang (
  id_attribute INT UNSIGNED NOT NULL,
  id_lang INT UNSIGNED NOT NULL,
  name VARCHAR(128) NOT NULL,
  PRIMARY KEY (id_attribute, id_lang)
);
CREATE TABLE ps_image (
  id_image INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_product INT UNSIGNED NOT NULL,
  position SMALLINT UNSIGNED NOT NULL DEFAULT 0,
  cover TINYINT(1) UNSIGNED
);
CREATE TABLE ps_image_shop (
  id_product INT UNSIGNED NOT NULL,
  id_image INT UNSIGNED NOT NULL,
  id_shop INT UNSIGNED NOT NULL,
  PRIMARY KEY (id_image, id_shop)
);
CREATE TABLE ps_image_lang (
  id_image INT UNSIGNED NOT NULL,
  id_lang INT UNSIGNED NOT NULL,
  PRIMARY KEY (id_image, id_lang)
);
CREATE TABLE ps_image_type (
  id_image_type INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(64) NOT NULL
);
CREATE TABLE ps_product_attribute_image (
  id_product_attribute INT UNSIGNED NOT NULL,
  id_image INT UNSIGNED NOT NULL,
  PRIMARY KEY (id_product_attribute, id_image)
);
CREATE TABLE ps_stock_available (
  id_stock_available INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_product INT UNSIGNED NOT NULL,
  id_product_attribute INT UNSIGNED NOT NULL,
  id_shop INT UNSIGNED NOT NULL,
  quantity INT NOT NULL DEFAULT 0,
  physical_quantity INT NOT NULL DEFAULT 0,
  reserved_quantity INT NOT NULL DEFAULT 0,
  location VARCHAR(255) NOT NULL DEFAULT '',
  UNIQUE KEY (id_product, id_product_attribute, id_shop)
);

-- Categories (dbCategory, dbProduct)
CREATE TABLE ps_category (
  id_category INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_parent INT UNSIGNED NOT NULL,
  active TINYINT(1) UNSIGNED NOT NULL DEFAULT 0,
  position INT UNSIGNED NOT NULL DEFAULT 0
);
CREATE TABLE ps_category_lang (
  id_category INT UNSIGNED NOT NULL,
  id_shop INT UNSIGNED NOT NULL,
  id_lang INT UNSIGNED NOT NULL,
  name VARCHAR(128) NOT NULL,
  description TEXT,
  short_description TEXT,
  link_rewrite VARCHAR(128),
  meta_title VARCHAR(255),
  meta_description VARCHAR(512),
  PRIMARY KEY (id_category, id_shop, id_lang)
);
CREATE TABLE ps_category_product (
  id_category INT UNSIGNED NOT NULL,
  id_product INT UNSIGNED NOT NULL,
  position INT UNSIGNED NOT NULL DEFAULT 0,
  PRIMARY KEY (id_category, id_product)
);

-- Purchase orders (dbPurchaseOrder, dbPurchaseOrder_Detail; waiting quantities in dbProduct)
CREATE TABLE DCMS_purchase_order (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  purchase_order_number VARCHAR(64),
  supplier_id INT,
  order_date DATE,
  recieved_date DATE,
  sub_total DECIMAL(20,6) NOT NULL DEFAULT 0,
  frieght DECIMAL(20,6) NOT NULL DEFAULT 0,
  tax DECIMAL(20,6) NOT NULL DEFAULT 0,
  Total DECIMAL(20,6) NOT NULL DEFAULT 0,
  status INT NOT NULL DEFAULT 0,
  invoice_no VARCHAR(64)
);
CREATE TABLE DCMS_purchase_order_details (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  POID INT,
  purchase_order_number VARCHAR(64),
  supplier_id INT,
  product_id INT,
  product_attribute_id INT,
  product_name VARCHAR(255),
  quantity INT,
  quantity_in_stock INT,
  quantity_recieved INT,
  product_price DECIMAL(20,6)
);
-- Each line gets the number and supplier of its order when it is inserted.
CREATE TRIGGER DCMS_purchase_order_details_order BEFORE INSERT ON DCMS_purchase_order_details FOR EACH ROW
  SET NEW.purchase_order_number = (SELECT purchase_order_number FROM DCMS_purchase_order WHERE id = NEW.POID),
      NEW.supplier_id = (SELECT supplier_id FROM DCMS_purchase_order WHERE id = NEW.POID);

-- Suppliers and settings (dbSupplier, dbSettings)
CREATE TABLE ps_supplier (
  id_supplier INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(64) NOT NULL,
  default_shipping_cost DECIMAL(20,6) NOT NULL DEFAULT 0
);
CREATE TABLE DCMS_Settings (
  SettingsName VARCHAR(64) NOT NULL PRIMARY KEY,
  Value TEXT
);
INSERT INTO DCMS_Settings (SettingsName, Value) VALUES ('Emails', ''), ('Pakkings', '');

-- Customers, web orders and their lines (dbOrder, dbOrderItem, dbContact)
CREATE TABLE ps_gender_lang (
  id_gender INT UNSIGNED NOT NULL,
  id_lang INT UNSIGNED NOT NULL,
  name VARCHAR(20) NOT NULL,
  PRIMARY KEY (id_gender, id_lang)
);
CREATE TABLE ps_customer (
  id_customer INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_shop INT UNSIGNED NOT NULL DEFAULT 1,
  id_gender INT UNSIGNED NOT NULL DEFAULT 0,
  firstname VARCHAR(255) NOT NULL,
  lastname VARCHAR(255) NOT NULL,
  email VARCHAR(255) NOT NULL,
  newsletter TINYINT(1) UNSIGNED NOT NULL DEFAULT 0,
  active TINYINT(1) UNSIGNED NOT NULL DEFAULT 0,
  deleted TINYINT(1) NOT NULL DEFAULT 0,
  date_add DATETIME NOT NULL
);
CREATE TABLE ps_country (
  id_country INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  iso_code VARCHAR(3) NOT NULL
);
CREATE TABLE ps_country_lang (
  id_country INT UNSIGNED NOT NULL,
  id_lang INT UNSIGNED NOT NULL,
  name VARCHAR(64) NOT NULL,
  PRIMARY KEY (id_country, id_lang)
);
CREATE TABLE ps_address (
  id_address INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_country INT UNSIGNED NOT NULL,
  alias VARCHAR(32) NOT NULL,
  company VARCHAR(255),
  address1 VARCHAR(128) NOT NULL,
  postcode VARCHAR(12),
  city VARCHAR(64) NOT NULL,
  phone VARCHAR(32)
);
CREATE TABLE ps_carrier (
  id_carrier INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_reference INT UNSIGNED NOT NULL
);
CREATE TABLE ps_order_state_lang (
  id_order_state INT UNSIGNED NOT NULL,
  id_lang INT UNSIGNED NOT NULL,
  name VARCHAR(64) NOT NULL,
  PRIMARY KEY (id_order_state, id_lang)
);
CREATE TABLE ps_orders (
  id_order INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  reference VARCHAR(9),
  id_carrier INT UNSIGNED NOT NULL DEFAULT 0,
  id_customer INT UNSIGNED NOT NULL,
  id_address_delivery INT UNSIGNED NOT NULL,
  id_address_invoice INT UNSIGNED NOT NULL,
  current_state INT UNSIGNED NOT NULL,
  total_discounts DECIMAL(20,6) NOT NULL DEFAULT 0,
  total_paid DECIMAL(20,6) NOT NULL DEFAULT 0,
  total_paid_tax_excl DECIMAL(20,6) NOT NULL DEFAULT 0,
  total_products_wt DECIMAL(20,6) NOT NULL DEFAULT 0,
  total_shipping DECIMAL(20,6) NOT NULL DEFAULT 0,
  invoice_date DATETIME,
  delivery_date DATETIME,
  note TEXT,
  data TEXT,
  smo_service_point TEXT
);
CREATE TABLE ps_order_carrier (
  id_order_carrier INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_order INT UNSIGNED NOT NULL,
  weight DECIMAL(20,6),
  tracking_number VARCHAR(64)
);
CREATE TABLE ps_order_history (
  id_order_history INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_employee INT UNSIGNED NOT NULL,
  id_order INT UNSIGNED NOT NULL,
  id_order_state INT UNSIGNED NOT NULL,
  date_add DATETIME NOT NULL
);
CREATE TABLE ps_order_detail (
  id_order_detail INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_order INT UNSIGNED NOT NULL,
  product_id INT UNSIGNED NOT NULL,
  product_attribute_id INT UNSIGNED,
  product_name VARCHAR(255) NOT NULL,
  product_quantity INT UNSIGNED NOT NULL DEFAULT 0,
  product_quantity_discount DECIMAL(20,6) NOT NULL DEFAULT 0,
  product_ean13 VARCHAR(13),
  product_reference VARCHAR(64),
  discount_quantity_applied TINYINT(1) NOT NULL DEFAULT 0,
  total_price_tax_incl DECIMAL(20,6) NOT NULL DEFAULT 0,
  total_price_tax_excl DECIMAL(20,6) NOT NULL DEFAULT 0,
  unit_price_tax_incl DECIMAL(20,6) NOT NULL DEFAULT 0,
  unit_price_tax_excl DECIMAL(20,6) NOT NULL DEFAULT 0,
  purchase_supplier_price DECIMAL(20,6) NOT NULL DEFAULT 0
);
CREATE TABLE ps_customer_thread (
  id_customer_thread INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_lang INT UNSIGNED NOT NULL,
  id_order INT UNSIGNED
);
CREATE TABLE ps_customer_message (
  id_customer_message INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_customer_thread INT,
  message MEDIUMTEXT NOT NULL,
  private TINYINT NOT NULL DEFAULT 0
);

-- One row an order with its customer, both addresses, state, carrier and service point.
CREATE VIEW WebOrders AS
SELECT O.id_order, O.reference, O.id_customer,
  DA.address1 AS delivery_address, DA.alias AS delivery_address_alias, DA.city AS delivery_address_city,
  DA.company AS delivery_address_company, DA.phone AS delivery_address_phone, DA.postcode AS delivery_address_postcode,
  DCL.name AS delivery_address_country, DC.iso_code AS delivery_address_country_iso_code,
  IA.address1 AS invoice_address, IA.alias AS invoice_address_alias, IA.city AS invoice_address_city,
  IA.company AS invoice_address_company, IA.phone AS invoice_address_phone, IA.postcode AS invoice_address_postcode,
  ICL.name AS invoice_address_country, IC.iso_code AS invoice_address_country_iso_code,
  O.note, C.email AS customeremail, CONCAT(C.firstname, ' ', C.lastname) AS customername,
  OSL.name AS orderstate, O.current_state AS orderstateid, O.id_carrier AS shippingmethodid,
  CA.id_reference AS carrier_ref_id, OC.weight, OC.tracking_number,
  O.total_paid AS total, O.total_paid_tax_excl AS subtotal,
  (SELECT SUM(OD.purchase_supplier_price * OD.product_quantity) FROM ps_order_detail OD WHERE OD.id_order = O.id_order) AS TotalCost,
  O.total_discounts, ROUND(O.total_discounts * 100 / NULLIF(O.total_products_wt, 0), 2) AS discountpercent,
  O.total_shipping, O.invoice_date, O.delivery_date, O.data, O.smo_service_point
FROM ps_orders O
LEFT JOIN ps_customer C ON C.id_customer = O.id_customer
LEFT JOIN ps_address DA ON DA.id_address = O.id_address_delivery
LEFT JOIN ps_country DC ON DC.id_country = DA.id_country
LEFT JOIN ps_country_lang DCL ON DCL.id_country = DA.id_country AND DCL.id_lang = 1
LEFT JOIN ps_address IA ON IA.id_address = O.id_address_invoice
LEFT JOIN ps_country IC ON IC.id_country = IA.id_country
LEFT JOIN ps_country_lang ICL ON ICL.id_country = IA.id_country AND ICL.id_lang = 1
LEFT JOIN ps_order_state_lang OSL ON OSL.id_order_state = O.current_state AND OSL.id_lang = 1
LEFT JOIN ps_carrier CA ON CA.id_carrier = O.id_carrier
LEFT JOIN ps_order_carrier OC ON OC.id_order = O.id_order;

-- Tags (dbTag, dbProductTag)
CREATE TABLE ps_tag (
  id_tag INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_lang INT UNSIGNED NOT NULL,
  name VARCHAR(32) NOT NULL
);
CREATE TABLE ps_product_tag (
  id_product INT UNSIGNED NOT NULL,
  id_tag INT UNSIGNED NOT NULL,
  id_lang INT UNSIGNED NOT NULL,
  PRIMARY KEY (id_product, id_tag)
);
