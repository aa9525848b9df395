-- The save bundled with the app: usr.db is made from this file (sqlite3 usr.db < usr.sql).
CREATE TABLE user_data (
	uuid TEXT NOT NULL DEFAULT '',
	invite_code TEXT NOT NULL DEFAULT '',
	first_login_date TEXT NOT NULL DEFAULT '0',
	tutorial_status TEXT NOT NULL DEFAULT '',
	character_count_limit INTEGER NOT NULL DEFAULT 100,
	gem INTEGER NOT NULL DEFAULT 0,
	energy INTEGER NOT NULL DEFAULT 0,
	action_point INTEGER NOT NULL DEFAULT 5,
	action_point_update_date TEXT NOT NULL DEFAULT '0'
);
INSERT INTO user_data DEFAULT VALUES;
-- The app versions that have written this save, the latest last.
CREATE TABLE version_mst (
	id INTEGER PRIMARY KEY,
	version TEXT NOT NULL,
	update_date TEXT NOT NULL,
	major_version TEXT NOT NULL,
	is_validating INTEGER NOT NULL DEFAULT 0
);
INSERT INTO version_mst (version, update_date, major_version, is_validating) VALUES ('1.0.0', '2013-05-01-00-00-00', '1', 0);
