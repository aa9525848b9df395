-- The save bundled with the app: usr.db is made from this file (sqlite3 usr.db < usr.sql).
CREATE TABLE user_data (
	uuid TEXT NOT NULL DEFAULT '',
	invite_code TEXT NOT NULL DEFAULT '',
	first_login_date TEXT NOT NULL DEFAULT '0',
	tutorial_status TEXT NOT NULL DEFAULT '0',
	character_count_limit INTEGER NOT NULL DEFAULT 100,
	gem INTEGER NOT NULL DEFAULT 0,
	energy INTEGER NOT NULL DEFAULT 0,
	action_point INTEGER NOT NULL DEFAULT 5,
	action_point_update_date TEXT NOT NULL DEFAULT '0'
);
INSERT INTO user_data DEFAULT VALUES;
