select EXPORT_ID from qry_EXPORT where SC_PROF = '{0}' and SC_CODE = '{1}' and OBJ_PLAN = {2} order by EXPORT_ID
