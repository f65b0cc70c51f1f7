select ID as OBJ_ID, OBJ_NAME, OBJ_TOPOL from DEF_OBJNAME where OBJ_PLAN = {0} and OBJ_TOPOL > 0 and ID in (select OBJ_ID from CONV_CASES) order by OBJ_NAME
