-- SQLite database of the program (DB/ElraRex.db is built from this file:
--   sqlite3 src/DB/ElraRex.db < src/DB/ElraRex.sql)

CREATE TABLE dict (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    key_str TEXT,
    value_str TEXT
);

CREATE TABLE sys_userinfo (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    username TEXT,
    password TEXT,
    role_id INTEGER,
    time TEXT
);

CREATE TABLE log_login (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    username TEXT,
    role_name TEXT,
    device TEXT,
    time TEXT
);

CREATE TABLE park_site (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT,
    address TEXT,
    head TEXT,
    tel TEXT,
    space_num TEXT,
    free_minute TEXT,
    time TEXT,
    state INTEGER
);

CREATE TABLE park_channel (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    park_id INTEGER,
    park TEXT,
    name TEXT,
    in_out TEXT,
    ocr_type TEXT,
    ocr_ip TEXT,
    time TEXT,
    state_curr TEXT,
    state INTEGER
);

CREATE TABLE park_record (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    park_id INTEGER,
    park_name TEXT,
    car_no TEXT,
    car_no_color TEXT,
    channel_in TEXT,
    time_in TEXT,
    pic_in TEXT,
    channel_out TEXT,
    time_out TEXT,
    pic_out TEXT,
    car_type TEXT,
    car_owner TEXT,
    car_owner_type TEXT,
    time_park TEXT,
    money TEXT,
    money_real TEXT,
    pay_type TEXT,
    is_pay TEXT,
    time TEXT,
    remarks TEXT,
    state TEXT
);

CREATE TABLE park_car_owner (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    type TEXT,
    name TEXT,
    car_no TEXT,
    tel TEXT,
    time_start TEXT,
    time_end TEXT,
    park_num TEXT,
    remark TEXT,
    time TEXT,
    state TEXT
);

CREATE TABLE black_list (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    car_no TEXT,
    card_no TEXT,
    time TEXT
);

CREATE TABLE car_no_ocr (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    type TEXT,
    ip TEXT,
    port TEXT,
    username TEXT,
    password TEXT,
    state INTEGER,
    open_infrared INTEGER,
    update_time TEXT,
    is_preview INTEGER,
    wb_no INTEGER
);

CREATE TABLE controller (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    wb_no INTEGER,
    type TEXT,
    link_type TEXT,
    com TEXT,
    baud TEXT,
    ip TEXT,
    port_str TEXT,
    open_infrared INTEGER
);

INSERT INTO dict (key_str, value_str) VALUES ('isBlack', '1');

INSERT INTO sys_userinfo (username, password, role_id, time) VALUES ('admin', '123456', 1, '2026-01-01 00:00:00');

INSERT INTO park_site (name, state) VALUES ('停车场1', 1);
INSERT INTO park_site (name, state) VALUES ('停车场2', 0);
INSERT INTO park_site (name, state) VALUES ('停车场3', 0);
INSERT INTO park_site (name, state) VALUES ('停车场4', 0);

INSERT INTO park_channel (park_id, park, name, in_out, ocr_type, ocr_ip, state_curr, state) VALUES (1, '停车场1', '入口', '进口', '海康威视', '127.0.0.1', '', 1);
INSERT INTO park_channel (park_id, park, name, in_out, ocr_type, ocr_ip, state_curr, state) VALUES (1, '停车场1', '出口', '出口', '海康威视', '127.0.0.2', '', 1);
