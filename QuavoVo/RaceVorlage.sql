-- RaceVorlage.sql: Vorlage einer Race-Wettkampfdatenbank (Race Version 6.2) fuer QuavoVo.
-- Der Build erzeugt daraus die Vorlage mit: sqlite3 RaceVorlage.mdb < RaceVorlage.sql
-- Nur die Tabellen und Spalten, die die SQL-Texte (xml/SqlQuavoVo*.xml) und die
-- Attributauswahl (tblAttribute, tblAttributeValue) lesen und schreiben.

DROP TABLE IF EXISTS tblDbInfo;
DROP TABLE IF EXISTS tblCompetition;
DROP TABLE IF EXISTS tblManufacturer;
DROP TABLE IF EXISTS tblGlider;
DROP TABLE IF EXISTS tblNation;
DROP TABLE IF EXISTS tblOrigin;
DROP TABLE IF EXISTS tblPilot;
DROP TABLE IF EXISTS tblAttribute;
DROP TABLE IF EXISTS tblAttributeValue;

-- Datenbank-Info: dbiType 1 = Competition, dbiVersion = Race-Version (400, 600, 620)
CREATE TABLE tblDbInfo (
    dbiType     INTEGER NOT NULL,
    dbiVersion  INTEGER NOT NULL
);

-- Wettkaempfe; comAttPk1..comAttPk4 = Attribute (tblAttribute.attPk) der vier
-- Piloten-Attributplaetze tblPilot.avaPk1..avaPk4
CREATE TABLE tblCompetition (
    comPk       INTEGER NOT NULL PRIMARY KEY,
    comName     VARCHAR(100) NOT NULL,
    comLocation VARCHAR(100),
    comDateFrom DATETIME,
    comDateTo   DATETIME,
    comAttPk1   INTEGER DEFAULT 1,
    comAttPk2   INTEGER DEFAULT 2,
    comAttPk3   INTEGER,
    comAttPk4   INTEGER
);

-- Hersteller
CREATE TABLE tblManufacturer (
    manPk       INTEGER NOT NULL PRIMARY KEY,
    manName     VARCHAR(100) NOT NULL
);

-- Geraete
CREATE TABLE tblGlider (
    gliPk       INTEGER NOT NULL PRIMARY KEY,
    gliName     VARCHAR(100) NOT NULL,
    manPk       INTEGER
);

-- Nationen
CREATE TABLE tblNation (
    natPk       INTEGER NOT NULL PRIMARY KEY,
    natName     VARCHAR(100) NOT NULL,
    natCode     VARCHAR(3)
);

-- Origins (Regionen)
CREATE TABLE tblOrigin (
    oriPk       INTEGER NOT NULL PRIMARY KEY,
    oriRegion   VARCHAR(100) NOT NULL,
    natPk       INTEGER
);

-- Piloten; pilIDGlobal = globale Piloten-ID des Portals (Text);
-- avaPk1..avaPk4 = Attributwerte (tblAttributeValue.avaPk) zu tblCompetition.comAttPk1..4
CREATE TABLE tblPilot (
    pilIDGlobal  VARCHAR(20) NOT NULL PRIMARY KEY,
    pilLastName  VARCHAR(100) NOT NULL,
    pilFirstName VARCHAR(100),
    pilStartNo   INTEGER,
    gliPk        INTEGER,
    oriPk        INTEGER,
    natPk        INTEGER,
    avaPk1       INTEGER,
    avaPk2       INTEGER,
    avaPk3       INTEGER,
    avaPk4       INTEGER
);

-- Piloten-Attribute und ihre Werte (Auswahl "Liga", "Güsi", "Nicht-Güsi")
CREATE TABLE tblAttribute (
    attPk       INTEGER NOT NULL PRIMARY KEY,
    attName     VARCHAR(50) NOT NULL
);

CREATE TABLE tblAttributeValue (
    avaPk       INTEGER NOT NULL PRIMARY KEY,
    avaValue    VARCHAR(50) NOT NULL,
    attPk       INTEGER NOT NULL
);

INSERT INTO tblDbInfo (dbiType, dbiVersion) VALUES (1, 620);

INSERT INTO tblAttribute (attPk, attName) VALUES (1, 'Liga');
INSERT INTO tblAttribute (attPk, attName) VALUES (2, 'Gütesiegel');

INSERT INTO tblAttributeValue (avaPk, avaValue, attPk) VALUES (1, 'Bundesliga', 1);
INSERT INTO tblAttributeValue (avaPk, avaValue, attPk) VALUES (2, 'Landesliga', 1);
INSERT INTO tblAttributeValue (avaPk, avaValue, attPk) VALUES (3, 'Keine Liga', 1);
INSERT INTO tblAttributeValue (avaPk, avaValue, attPk) VALUES (4, 'Güsi', 2);
INSERT INTO tblAttributeValue (avaPk, avaValue, attPk) VALUES (5, 'Nicht-Güsi', 2);
