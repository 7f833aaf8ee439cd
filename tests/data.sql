-- The tests' own data, loaded after src/schema.sql. Employee admin@shop.test logs in with "secret".
INSERT INTO ps_shop (id_shop, name) VALUES (1, 'Main Shop'), (2, 'Outlet');
INSERT INTO ps_shop_url (id_shop, domain, domain_ssl) VALUES (1, 'shop.test', 'secure.shop.test'), (2, 'outlet.test', 'secure.outlet.test');
INSERT INTO ps_lang (id_lang, name) VALUES (1, 'English'), (2, 'Dansk');
INSERT INTO ps_lang_shop (id_lang, id_shop) VALUES (1, 1), (2, 1), (1, 2);
INSERT INTO ps_employee (id_employee, id_profile, lastname, firstname, email, passwd, active) VALUES
 (1, 1, 'Admin', 'Anna', 'admin@shop.test', '$2a$11$aQehXGnC6HCNwnRdG9rtweVqgbarmRpDY/QSoQ5fLDTxXwzh1hWoa', 1),
 (2, 1, 'Gone', 'Otto', 'old@shop.test', '$2a$11$aQehXGnC6HCNwnRdG9rtweVqgbarmRpDY/QSoQ5fLDTxXwzh1hWoa', 0);
INSERT INTO ps_employee_shop (id_employee, id_shop) VALUES (1, 1), (2, 1), (1, 2);
INSERT INTO ps_profile_lang (id_lang, id_profile, name) VALUES (1, 1, 'SuperAdmin'), (2, 1, 'Superbruger');
INSERT INTO ps_authorization_role (id_authorization_role, slug) VALUES
 (1, 'ROLE_MOD_TAB_ADMINORDERS_READ'), (2, 'ROLE_MOD_TAB_ADMINPRODUCTS_UPDATE'), (3, 'ROLE_MOD_MODULE_STATS_READ');
INSERT INTO ps_access (id_profile, id_authorization_role) VALUES (1, 1), (1, 2), (1, 3);
INSERT INTO ps_tab (id_tab, class_name) VALUES (1, 'AdminOrders'), (2, 'AdminProducts'), (3, 'AdminCustomers');

-- Products: 1 Mug (shops 1 and 2), 2 Shirt with variants 10 Red and 11 Blue, 3 Poster and 4 Cap with
-- variant 12 Green (both changed by the update tests).
INSERT INTO ps_manufacturer (id_manufacturer, name) VALUES (1, 'Acme');
INSERT INTO ps_product (id_product, id_manufacturer, id_category_default, on_volume_discount, ean13, reference, weight, RedLineQuantity, SerializedObject, OutOfSupplierStock, AdditionalEAN) VALUES
 (1, 1, 4, 1, '5700000000011', 'MUG-1', 0.4, 3, '{"Stock_location":"A1","Stock_location_Alternative":"B1","On_the_Way":2,"Comment":"fragile","SupplierLink":"https://efuma.test/mug","Links":{"1":"https://efuma.test/mug","3":"https://other.test/mug"}}', 0, '5700000000099'),
 (2, 1, 3, 0, '5700000000028', 'SHIRT', 0.2, 1, '', 0, NULL),
 (3, 1, 5, 0, '5700000000035', 'POSTER', 0.1, 2, '', 0, NULL),
 (4, 1, 3, 0, '5700000000042', 'CAP', 0.1, 0, '', 0, NULL);
INSERT INTO ps_product_shop (id_product, id_shop, id_category_default, price, wholesale_price, active) VALUES
 (1, 1, 4, 50, 20, 1), (1, 2, 4, 45, 20, 1), (2, 1, 3, 100, 40, 1), (3, 1, 5, 30, 10, 1), (4, 1, 3, 25, 8, 1);
INSERT INTO ps_product_lang (id_product, id_shop, id_lang, name, description, description_short, link_rewrite, meta_title, meta_description) VALUES
 (1, 1, 1, 'Mug', 'A big mug', 'Mug', 'mug', 'Mug title', 'Mug meta'),
 (1, 1, 2, 'Krus', 'Et stort krus', 'Krus', 'krus', 'Krus', 'Krus'),
 (1, 2, 1, 'Mug', 'A big mug', 'Mug', 'mug', 'Mug title', 'Mug meta'),
 (2, 1, 1, 'Shirt', 'A shirt', 'Shirt', 'shirt', 'Shirt', 'Shirt'),
 (3, 1, 1, 'Poster', 'A poster', 'Poster', 'poster', 'Poster', 'Poster'),
 (4, 1, 1, 'Cap', 'A cap', 'Cap', 'cap', 'Cap', 'Cap');
INSERT INTO ps_product_attribute (id_product_attribute, id_product, reference, ean13, RedLineQuantity, SerializedObject, OutOfSupplierStock, AdditionalEAN) VALUES
 (10, 2, 'SHIRT-RED', '5700000000103', 4, '{"Stock_location":"C3","SupplierLink":"https://maker.test/red","Links":null}', 1, '2200000000103'),
 (11, 2, 'SHIRT-BLUE', '5700000000110', 0, NULL, 0, NULL),
 (12, 4, 'CAP-GREEN', '5700000000127', 0, '', 0, NULL);
INSERT INTO ps_product_attribute_shop (id_product, id_product_attribute, id_shop) VALUES (2, 10, 1), (2, 11, 1), (4, 12, 1);
INSERT INTO ps_product_attribute_combination (id_attribute, id_product_attribute) VALUES (1, 10), (2, 11), (3, 12);
INSERT INTO ps_attribute_lang (id_attribute, id_lang, name) VALUES (1, 1, 'Red'), (2, 1, 'Blue'), (3, 1, 'Green'), (1, 2, 'Rød');
INSERT INTO ps_image (id_image, id_product, position, cover) VALUES (1, 1, 1, 1), (2, 1, 2, NULL), (3, 2, 2, NULL), (4, 2, 1, 1);
INSERT INTO ps_image_shop (id_product, id_image, id_shop) VALUES (1, 1, 1), (1, 2, 1), (1, 1, 2), (1, 2, 2), (2, 3, 1), (2, 4, 1);
INSERT INTO ps_image_lang (id_image, id_lang) VALUES (1, 1), (2, 1), (3, 1), (4, 1);
INSERT INTO ps_image_type (id_image_type, name) VALUES (4, 'home_default');
INSERT INTO ps_product_attribute_image (id_product_attribute, id_image) VALUES (10, 3), (11, 4);
INSERT INTO ps_stock_available (id_stock_available, id_product, id_product_attribute, id_shop, quantity, physical_quantity, reserved_quantity) VALUES
 (1, 1, 0, 0, 10, 12, 2), (2, 2, 0, 0, 9, 9, 0), (3, 2, 10, 0, 6, 7, 1), (4, 2, 11, 0, 3, 3, 0),
 (5, 3, 0, 0, 1, 1, 0), (6, 4, 12, 0, 2, 3, 1);

-- Categories: 1 Root, 2 Home, 3 Shirts, 4 Mugs, 5 Posters (changed by the update test).
INSERT INTO ps_category (id_category, id_parent, active, position) VALUES (1, 0, 1, 0), (2, 1, 1, 0), (3, 2, 1, 0), (4, 2, 1, 1), (5, 2, 0, 2);
INSERT INTO ps_category_lang (id_category, id_shop, id_lang, name, description, short_description, link_rewrite, meta_title, meta_description) VALUES
 (1, 1, 1, 'Root', '', '', 'root', '', ''), (2, 1, 1, 'Home', '', '', 'home', '', ''),
 (3, 1, 1, 'Shirts', 'All shirts', 'Shirts', 'shirts', 'Shirts', 'Shirt meta'), (3, 2, 1, 'Shirts', 'All shirts', 'Shirts', 'shirts', 'Shirts', 'Shirt meta'),
 (4, 1, 1, 'Mugs', 'All mugs', 'Mugs', 'mugs', 'Mugs', 'Mug meta'), (4, 2, 1, 'Mugs', 'All mugs', 'Mugs', 'mugs', 'Mugs', 'Mug meta'),
 (5, 1, 1, 'Posters', 'All posters', 'Posters', 'posters', 'Posters', 'Poster meta');
INSERT INTO ps_category_product (id_category, id_product, position) VALUES (2, 1, 0), (4, 1, 0), (2, 2, 0), (3, 2, 0), (2, 3, 0), (5, 3, 0), (3, 4, 0);

-- Purchase orders: 1 waiting (5 mugs, 4 red shirts), 2 received (not counted as on order).
INSERT INTO DCMS_purchase_order (id, purchase_order_number, supplier_id, order_date, status) VALUES (1, 'PO-1', 1, '2026-06-01', 0), (2, 'PO-2', 1, '2026-05-01', 1);
INSERT INTO DCMS_purchase_order_details (POID, product_id, product_attribute_id, quantity) VALUES (1, 1, 0, 5), (1, 2, 10, 4), (2, 1, 0, 100);

-- Customers, addresses and orders: 1, 4 and 6 are Carl's; 2 and 3 Dora's (3 has two red shirt lines); 5 is changed by
-- the status test.
INSERT INTO ps_gender_lang (id_gender, id_lang, name) VALUES (1, 1, 'Mr'), (2, 1, 'Mrs');
INSERT INTO ps_customer (id_customer, id_shop, id_gender, firstname, lastname, email, newsletter, active, deleted, date_add) VALUES
 (1, 1, 1, 'Carl', 'Customer', 'carl@mail.test', 1, 1, 0, '2026-03-10 09:00:00'),
 (2, 1, 2, 'Dora', 'Doe', 'dora@mail.test', 1, 1, 0, '2026-05-01 09:00:00'),
 (3, 1, 2, 'Eve', 'Quiet', 'eve@mail.test', 0, 1, 0, '2026-03-11 09:00:00'),
 (4, 1, 1, 'Finn', 'Gone', 'finn@mail.test', 1, 1, 1, '2026-03-12 09:00:00');
INSERT INTO ps_country (id_country, iso_code) VALUES (1, 'DK'), (2, 'SE');
INSERT INTO ps_country_lang (id_country, id_lang, name) VALUES (1, 1, 'Denmark'), (2, 1, 'Sweden');
INSERT INTO ps_address (id_address, id_country, alias, company, address1, postcode, city, phone) VALUES
 (1, 1, 'Home', '', 'Main Street 1', '1000', 'Copenhagen', '11111111'),
 (2, 2, 'Office', 'Carl AB', 'Storgatan 2', '11122', 'Stockholm', '22222222');
INSERT INTO ps_carrier (id_carrier, id_reference) VALUES (1, 7);
INSERT INTO ps_order_state_lang (id_order_state, id_lang, name) VALUES (2, 1, 'Payment accepted'), (4, 1, 'Shipped'), (5, 1, 'Delivered');
INSERT INTO ps_orders (id_order, reference, id_carrier, id_customer, id_address_delivery, id_address_invoice, current_state, total_discounts, total_paid, total_paid_tax_excl, total_products_wt, total_shipping, invoice_date, delivery_date, note, data, smo_service_point) VALUES
 (1, 'ORD1', 1, 1, 1, 2, 2, 10, 80, 64, 90, 5, '2026-06-01 10:00:00', '2026-06-03 12:00:00', 'Leave at door', '{"service-point-id":"SP-1"}', NULL),
 (2, 'ORD2', 1, 1, 1, 1, 4, 0, 150, 120, 150, 0, '2026-06-10 23:30:00', NULL, NULL, '', '{"id":"SMO-2","service-point-id":"other"}'),
 (3, 'ORD3', 1, 2, 1, 1, 4, 0, 50, 40, 50, 0, '2026-06-11 00:00:00', NULL, NULL, '{"flexSelect":"FLEX-3"}', NULL),
 (4, 'ORD4', 1, 1, 1, 1, 5, 0, 60, 48, 60, 0, '2026-05-01 10:00:00', NULL, NULL, '{"other":1}', NULL),
 (5, 'ORD5', 1, 2, 1, 1, 2, 0, 20, 16, 20, 0, '2026-06-12 10:00:00', NULL, NULL, NULL, NULL),
 (6, 'ORD6', 1, 1, 1, 1, 5, 0, 40, 32, 40, 0, '2026-05-20 10:00:00', NULL, NULL, NULL, NULL);
INSERT INTO ps_order_carrier (id_order, weight, tracking_number) VALUES (1, 1.5, 'TRK1'), (5, 0.5, '');
INSERT INTO ps_order_detail (id_order_detail, id_order, product_id, product_attribute_id, product_name, product_quantity, product_ean13, product_reference, total_price_tax_incl, total_price_tax_excl, unit_price_tax_incl, unit_price_tax_excl, purchase_supplier_price) VALUES
 (1, 1, 1, 0, 'Mug', 2, '5700000000011', 'MUG-1', 100, 80, 50, 40, 20),
 (2, 1, 2, 10, 'Shirt - Red', 1, '5700000000103', 'SHIRT-RED', 100, 80, 100, 80, 40),
 (3, 2, 1, 0, 'Mug', 3, '5700000000011', 'MUG-1', 150, 120, 50, 40, 20),
 (4, 3, 2, 10, 'Shirt - Red', 2, '5700000000103', 'SHIRT-RED', 200, 160, 100, 80, 40),
 (5, 3, 2, 10, 'Shirt - Red', 1, '5700000000103', 'SHIRT-RED', 100, 80, 100, 80, 30);
INSERT INTO ps_customer_thread (id_customer_thread, id_lang, id_order) VALUES (1, 1, 1), (2, 2, 1);
INSERT INTO ps_customer_message (id_customer_thread, message, private) VALUES (1, 'Gift wrap please', 1), (1, 'Where is my order?', 0), (2, 'Gaveindpakning', 1);

-- Suppliers and settings
INSERT INTO ps_supplier (id_supplier, name, default_shipping_cost) VALUES (1, 'Efuma', 49.5), (2, 'Maker', 0);
INSERT INTO DCMS_Settings (SettingsName, Value) VALUES ('Envelope', '12.50'), ('Box', '30'), ('Other', '1');
UPDATE DCMS_Settings SET Value = '["a@shop.test"]' WHERE SettingsName = 'Emails';

-- Tags: the shirt has red and cotton; the poster's Danish tag stays when its English ones change.
INSERT INTO ps_tag (id_tag, id_lang, name) VALUES (1, 1, 'red'), (2, 1, 'cotton'), (3, 2, 'rød');
INSERT INTO ps_product_tag (id_product, id_tag, id_lang) VALUES (2, 1, 1), (2, 2, 1), (2, 3, 2), (3, 3, 2);
