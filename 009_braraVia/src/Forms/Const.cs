namespace braraVia.Forms {
    /// <summary>
    /// Windows-Nachrichten, die die Paletten in ProcessCmdKey auswerten (geschrieben nach dem Aufrufer StatisticDetails).
    /// </summary>
    internal static class Const {
        /// <summary>
        /// Taste gedrückt
        /// </summary>
        public const int WM_KEYDOWN = 0x0100;
    }
}
