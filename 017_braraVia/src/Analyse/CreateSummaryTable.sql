-- braraVia.Analyse.CreateSummaryTable.sql: the table Summary of <drawing>_stat_ov.sqlite (Export.ReportSummaryDatabase),
-- one row per SelraTix object definition of the drawing; the columns are the keys of the records Export inserts.
create table Summary (
  ID integer not null primary key autoincrement unique,
  PROF_ID varchar2(255),
  PROF_NAME varchar2(255),
  SC_ID varchar2(255),
  SC_NAME varchar2(255),
  CODE_SC7 varchar2(255),
  TOPOL integer,
  LEG1 varchar2(255),
  LEG2 varchar2(255),
  NUMBOFENT integer
)
