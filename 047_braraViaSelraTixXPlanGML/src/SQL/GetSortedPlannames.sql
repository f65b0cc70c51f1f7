select ID, PLAN_NAME from CONV_PLANART order by PLAN_NAME
