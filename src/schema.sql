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
  domain VARCHAR(150) NOT NULL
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
