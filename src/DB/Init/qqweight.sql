CREATE TABLE dict (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    key_str VARCHAR(255),
    value_str VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE sys_userinfo (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    username VARCHAR(255),
    password VARCHAR(255),
    role_id INT,
    time VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE log_login (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    username VARCHAR(255),
    role_name VARCHAR(255),
    device VARCHAR(255),
    time VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE park_site (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255),
    address VARCHAR(255),
    head VARCHAR(255),
    tel VARCHAR(255),
    space_num VARCHAR(255),
    free_minute VARCHAR(255),
    time VARCHAR(255),
    state INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE park_channel (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    park_id INT,
    park VARCHAR(255),
    name VARCHAR(255),
    in_out VARCHAR(255),
    ocr_type VARCHAR(255),
    ocr_ip VARCHAR(255),
    time VARCHAR(255),
    state_curr VARCHAR(255),
    state INT
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE park_record (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    park_id INT,
    park_name VARCHAR(255),
    car_no VARCHAR(255),
    car_no_color VARCHAR(255),
    channel_in VARCHAR(255),
    time_in VARCHAR(255),
    pic_in VARCHAR(255),
    channel_out VARCHAR(255),
    time_out VARCHAR(255),
    pic_out VARCHAR(255),
    car_type VARCHAR(255),
    car_owner VARCHAR(255),
    car_owner_type VARCHAR(255),
    time_park VARCHAR(255),
    money VARCHAR(255),
    money_real VARCHAR(255),
    pay_type VARCHAR(255),
    is_pay VARCHAR(255),
    time VARCHAR(255),
    remarks VARCHAR(255),
    state VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE park_car_owner (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    type VARCHAR(255),
    name VARCHAR(255),
    car_no VARCHAR(255),
    tel VARCHAR(255),
    time_start VARCHAR(255),
    time_end VARCHAR(255),
    park_num VARCHAR(255),
    remark VARCHAR(255),
    time VARCHAR(255),
    state VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE black_list (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    car_no VARCHAR(255),
    card_no VARCHAR(255),
    time VARCHAR(255)
) DEFAULT CHARSET=utf8mb4;

INSERT INTO sys_userinfo (username, password, role_id, time) VALUES ('admin', '123456', 1, '2026-01-01 00:00:00');

INSERT INTO park_site (name, state) VALUES ('停车场1', 1);
INSERT INTO park_site (name, state) VALUES ('停车场2', 0);
INSERT INTO park_site (name, state) VALUES ('停车场3', 0);
INSERT INTO park_site (name, state) VALUES ('停车场4', 0);

INSERT INTO park_channel (park_id, park, name, in_out, ocr_type, ocr_ip, state_curr, state) VALUES (1, '停车场1', '入口', '进口', '海康威视', '127.0.0.1', '', 1);
INSERT INTO park_channel (park_id, park, name, in_out, ocr_type, ocr_ip, state_curr, state) VALUES (1, '停车场1', '出口', '出口', '海康威视', '127.0.0.2', '', 1);
