-- braraVia.Analyse.CreateOverlapTable.sql: the table OVL of <drawing>_ovl.sqlite (Export.ExportOverlapTable), one row per
-- overlap area; the columns are the keys of the records Export inserts (a rest area has only AREA and HANDLE_OVL).
create table OVL (
  ID integer not null primary key autoincrement unique,
  AREA real,
  HANDLE_OVL varchar2(255),
  HANDLE_P1 varchar2(255),
  HANDLE_P2 varchar2(255),
  CODE_NR_P1 varchar2(255),
  CODE_NR_P2 varchar2(255),
  ID_P1 varchar2(255),
  ID_P2 varchar2(255),
  PROFILE_P1 varchar2(255),
  PROFILE_P2 varchar2(255),
  TYPUS_P1 varchar2(255),
  TYPUS_P2 varchar2(255)
)
