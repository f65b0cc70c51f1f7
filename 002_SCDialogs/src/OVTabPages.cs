/*
 * Named integer indices for twelve tab pages, numbered without gaps from Topology at 0 to XPlan at
 * 11.
 */
namespace SCDialogs {
    public static class OVTabPages {
        
        public const int Topology = 0;
        
        public const int Area = 1;
        
        public const int Line = 2;
        
        public const int Symbol = 3;
        
        public const int Hatch = 4;
        
        public const int Signature = 5;

        public const int Band = 6;

        public const int BroadNarrow = 7;

        public const int SignaturewithLine = 8;

        public const int Layer = 9;

        public const int Legend = 10;

        /// <summary>
        /// Highest value in the class; no two constants here share a number.
        /// </summary>
        public const int XPlan = 11;
    }
}
