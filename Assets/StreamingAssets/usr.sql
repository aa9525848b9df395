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
	action_point_update_date TEXT NOT NULL DEFAULT '0',
	sort_type TEXT NOT NULL DEFAULT 'Id',
	last_play_stage TEXT NOT NULL DEFAULT '',
	cleared_stage_count INTEGER NOT NULL DEFAULT 0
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
-- The characters held: fortify level and count per character id.
CREATE TABLE user_character (
	character_id TEXT PRIMARY KEY,
	fortify_level INTEGER NOT NULL DEFAULT 1,
	character_count INTEGER NOT NULL DEFAULT 0
);
INSERT INTO user_character (character_id, character_count) VALUES ('11000101', 2), ('11000301', 1), ('11000901', 1), ('11001501', 1);
-- The regular team: a character id per slot.
CREATE TABLE user_regular (
	slot INTEGER PRIMARY KEY,
	character_id TEXT NOT NULL
);
INSERT INTO user_regular VALUES (1, '11000101'), (2, '11000301'), (3, '11000901');
