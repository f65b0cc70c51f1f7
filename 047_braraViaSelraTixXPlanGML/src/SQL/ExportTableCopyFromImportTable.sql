select i.SC_CODE, i.SC_TEXT, i.CASE_ID, c.OBJ_TOPOL from CONV_IMPORT i join CONV_CASES c on c.ID = i.CASE_ID join DEF_OBJNAME o on o.ID = c.OBJ_ID
 where i.SCHEMA_ID = {0} and i.SC_PROF = '{1}'
 and not exists (select 1 from qry_EXPORT d where d.SC_PROF = i.SC_PROF and d.SC_CODE = i.SC_CODE and d.OBJ_PLAN = o.OBJ_PLAN)
