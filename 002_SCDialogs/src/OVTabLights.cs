/*
 * Named integer codes for two light states: Red is 0 and Green is 1.
 */
namespace SCDialogs {
    public static class OVTabLights {
        
        public const int Red = 0;
        
        public const int Green = 1;
    }
}
