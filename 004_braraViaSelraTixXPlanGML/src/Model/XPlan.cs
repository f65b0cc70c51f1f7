namespace braraVia.SelraTix.XPlanGML
{
	/// <summary>
	/// Eine Planart des Schemas (CONV_PLANART), z.B. 2 "Bebauungsplan".
	/// </summary>
	public class XPlan
	{
		public int Id { get; private set; }
		public string Name { get; private set; }

		public XPlan(int id, string name)
		{
			Id = id;
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// Planart der Zeichnung (Wert XPLAN_ART der Zeichnungseinstellungen), die Werte wie bei XPlanGMLPlanType.
	/// </summary>
	public enum PlanType
	{
		FPlan = 1,
		BPlan = 2,
		LPlan = 3,
		RPlan = 4,
		SoPlan = 5
	}
}
