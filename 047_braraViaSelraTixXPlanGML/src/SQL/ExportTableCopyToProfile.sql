select s.SC_CODE, s.SC_TEXT, s.CASE_ID, s.OBJ_TOPOL from qry_EXPORT s where s.SC_PROF = '{0}' and s.SC_PROF <> '{1}'
 and not exists (select 1 from qry_EXPORT d where d.SC_PROF = '{2}' and d.SC_CODE = s.SC_CODE and d.OBJ_PLAN = s.OBJ_PLAN)
