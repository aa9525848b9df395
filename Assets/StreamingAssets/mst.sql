-- The master data the app ships: mst.db is made from this file (sqlite3 mst.db < mst.sql).
-- Characters at level 1; CharacterParameterBuilder works out the other levels by build ratio type. A Swordsman at
-- its max level evolves into a Knight, using up an Archer and a Knight.
CREATE TABLE character_mst (
	character_id TEXT PRIMARY KEY,
	name TEXT NOT NULL,
	rarity INTEGER NOT NULL,
	attack INTEGER NOT NULL,
	hp INTEGER NOT NULL,
	fortify_max_level INTEGER NOT NULL,
	fortify_energy INTEGER NOT NULL,
	build_ratio_type INTEGER NOT NULL,
	special_effective_time REAL NOT NULL DEFAULT 0,
	evolution_next_id TEXT NOT NULL DEFAULT '',
	evolution_materials TEXT NOT NULL DEFAULT ''
);
INSERT INTO character_mst VALUES
	('11000101', 'Swordsman', 1, 100, 500, 10, 100, 1, 0, '11000102', '11000301,11000102'),
	('11000102', 'Knight', 2, 180, 900, 20, 200, 2, 0, '', ''),
	('11000301', 'Archer', 1, 120, 400, 10, 100, 1, 0, '', ''),
	('11000901', 'Mage', 1, 140, 350, 10, 120, 2, 0, '', ''),
	('11001501', 'Cheerleader', 1, 80, 450, 10, 100, 3, 5, '', '');
-- Soldiers 12000101 to 12000140 for the character box.
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 40)
INSERT INTO character_mst (character_id, name, rarity, attack, hp, fortify_max_level, fortify_energy, build_ratio_type)
	SELECT printf('120001%02d', i), 'Soldier ' || i, 1 + i % 3, 50 + i * 5, 300 + i * 10, 10, 80, 1 + i % 3 FROM n;
-- Areas and their stages; stage 0 stands for the area. Area type 2: limited (limited_time_type 2: open from the start
-- to the end hour of limited_time; 1: open on the weekdays listed, 0 Sunday to 6), 3: the ranking area.
CREATE TABLE stage_mst (
	area_id INTEGER NOT NULL,
	stage_no INTEGER NOT NULL,
	difficulty INTEGER NOT NULL,
	area_type TEXT NOT NULL,
	area_icon INTEGER NOT NULL,
	limited_time_type INTEGER NOT NULL DEFAULT 0,
	limited_time TEXT NOT NULL DEFAULT '',
	name TEXT NOT NULL,
	PRIMARY KEY (area_id, difficulty, stage_no)
);
WITH RECURSIVE n(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM n WHERE i < 5),
areas(area_id, difficulty, area_type, area_icon, limited_time_type, limited_time, name) AS (VALUES
	(101, 2, '2', 1, 2, '2013-05-20-00_2013-05-27-12', 'Dragon Valley'),
	(101, 0, '2', 1, 2, '2013-05-20-00_2013-05-27-12', 'Dragon Valley'),
	(102, 1, '2', 2, 1, '0,6', 'Weekend Tower'),
	(103, 0, '2', 3, 2, '2013-06-01-00_2013-06-08-00', 'Summer Beach'),
	(201, 0, '3', 1, 0, '', 'Ranking Arena'))
INSERT INTO stage_mst SELECT area_id, i, difficulty, area_type, area_icon, limited_time_type, limited_time,
	CASE i WHEN 0 THEN name ELSE name || ' ' || i END FROM areas, n;
