-- The tables that dnaModel maps, with the names Entity Framework gives them.
CREATE TABLE DNASettings (
	SettingID INTEGER PRIMARY KEY,
	KeyName varchar(100) NOT NULL,
	SettingName varchar(100) NOT NULL,
	SettingType int NOT NULL,
	SettingGroup int NOT NULL,
	SettingRestriction int NOT NULL,
	StationName varchar(50) NOT NULL,
	OperatorName varchar(50) NOT NULL,
	StationLevel int NOT NULL,
	OperatorType int NOT NULL,
	OperatorProfile int NOT NULL,
	ValueSetting1 int NOT NULL,
	ValueSetting2 int NOT NULL,
	ValueSetting3 int NOT NULL,
	ValueSetting4 int NOT NULL,
	DateSetting datetime NOT NULL,
	StringSetting1 varchar(1000) NULL,
	StringSetting2 varchar(250) NULL,
	StringSetting3 varchar(250) NULL,
	StringSetting4 varchar(250) NULL,
	OperatorKey uniqueidentifier NULL
);

CREATE TABLE HostBasedMacroes (
	HostBasedMacroID INTEGER PRIMARY KEY,
	ExtHdwCategoryKey varchar(8000) NULL
);

CREATE TABLE invMdBuildings (
	BuildingID INTEGER PRIMARY KEY
);

CREATE TABLE InvMdEvents (
	EventID INTEGER PRIMARY KEY
);

CREATE TABLE InvMdLocators (
	LocatorID INTEGER PRIMARY KEY
);

CREATE TABLE InvmdSiteInfoes (
	SiteID INTEGER PRIMARY KEY
);

CREATE TABLE Keycards (
	KeycardID INTEGER PRIMARY KEY,
	KeyNumber decimal(18, 0) NOT NULL,
	HotStamp decimal(18, 0) NOT NULL,
	LastAccessHdwaddr varchar(8000) NULL,
	MobileID varchar(8000) NULL
);

CREATE TABLE Personnels (
	PersonnelID INTEGER PRIMARY KEY
);

CREATE TABLE Transactions (
	TransactionID INTEGER PRIMARY KEY,
	KeyNumber decimal(18, 0) NOT NULL,
	PackedAddress decimal(18, 0) NOT NULL,
	HdwAddr char(128) NULL
);
