/*
 * Holds the parameters for the island calculation: the method, an outward offset, an angle for arc
 * segmentation, and a flag for drawing offset polylines for debugging. The settings can be
 * round-tripped through a string-keyed dictionary, using the same keys in both directions.
 */
using System;
using System.Collections.Generic;

namespace braraVia.Analyse
{
    public class IslandSettings
    {
        public const double StandardOffset = 0.05;
        public const IslandSettingsType StandardMethod = IslandSettingsType.UsingOffset;
        public const double StandardAngleForSegmentation = 3.0;

        public double Offset { get; set; }
        public IslandSettingsType Method { get; set; }
        public bool CreateOffsetPlinesForDebug { get; set; }
        public double AngleForSegmentation { get; set; }

        /// <summary>
        /// These defaults equal the Standard constants: offset 0.05, method UsingOffset and angle
        /// 3.0.
        /// </summary>
        public IslandSettings()
        {
            Offset = StandardOffset;
            Method = IslandSettingsType.UsingOffset;
            AngleForSegmentation = 3.0;
        }

        /// <summary>
        /// Keys that are missing keep the defaults set by this(). Offset and angle must be stored
        /// as boxed doubles and the flag as a boxed int, or the casts throw. Negative numbers are
        /// made positive, so -0.05 becomes 0.05. Only a flag value of exactly 1 counts as true.
        /// </summary>
        public IslandSettings(Dictionary<string, object> lstValues)
            : this()
        {
            object obj;
            if (lstValues.TryGetValue("ISL_OFFSET", out obj)) Offset = Math.Abs((double)obj);
            if (lstValues.TryGetValue("ISL_METHOD", out obj)) Method = (IslandSettingsType)obj;
            if (lstValues.TryGetValue("ISL_ANGSEG", out obj)) AngleForSegmentation = Math.Abs((double)obj);
            if (lstValues.TryGetValue("ISL_CREATE_OFFSET", out obj)) CreateOffsetPlinesForDebug = ((int)obj == 1);
        }
        /// <summary>
        /// Writes the method as an int and the flag as 1 or 0, which matches what the dictionary
        /// constructor reads back.
        /// </summary>
        public Dictionary<string, object> AsDictionary()
        {
            Dictionary<string, object> lstValues = new Dictionary<string, object>();
            lstValues.Add("ISL_CREATE_OFFSET", CreateOffsetPlinesForDebug ? 1 : 0);
            lstValues.Add("ISL_OFFSET", Offset);
            lstValues.Add("ISL_ANGSEG", AngleForSegmentation);
            lstValues.Add("ISL_METHOD", (int)Method);
            return lstValues;
        }
    }
}
