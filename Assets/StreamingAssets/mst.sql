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
	evolution_next_id TEXT NOT NULL DEFAULT '',
	evolution_materials TEXT NOT NULL DEFAULT ''
);
INSERT INTO character_mst VALUES
	('11000101', 'Swordsman', 1, 100, 500, 10, 100, 1, '11000102', '11000301,11000102'),
	('11000102', 'Knight', 2, 180, 900, 20, 200, 2, '', ''),
	('11000301', 'Archer', 1, 120, 400, 10, 100, 1, '', ''),
	('11000901', 'Mage', 1, 140, 350, 10, 120, 2, '', ''),
	('11001501', 'Cheerleader', 1, 80, 450, 10, 100, 3, '', '');
-- Soldiers 12000101 to 12000140 for the character box.
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 40)
INSERT INTO character_mst (character_id, name, rarity, attack, hp, fortify_max_level, fortify_energy, build_ratio_type)
	SELECT printf('120001%02d', i), 'Soldier ' || i, 1 + i % 3, 50 + i * 5, 300 + i * 10, 10, 80, 1 + i % 3 FROM n;
