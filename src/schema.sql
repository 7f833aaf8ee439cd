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
  status INT NOT NULL DEFAULT 0
);
CREATE TABLE DCMS_purchase_order_details (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  POID INT,
  product_id INT,
  product_attribute_id INT,
  quantity INT
);
