-- The tests' own data, loaded after src/schema.sql. Employee admin@shop.test logs in with "secret".
INSERT INTO ps_shop (id_shop, name) VALUES (1, 'Main Shop'), (2, 'Outlet');
INSERT INTO ps_shop_url (id_shop, domain) VALUES (1, 'shop.test'), (2, 'outlet.test');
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
