namespace braraVia.Properties
{
    /// <summary>
    /// Stark typisierte Ressourcenklasse für Resources.resx (Symbole der Kontextmenüs und Dialoge).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("braraVia.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon icoArc => (System.Drawing.Icon)ResourceManager.GetObject("icoArc");
        internal static System.Drawing.Icon icoArc3P => (System.Drawing.Icon)ResourceManager.GetObject("icoArc3P");
        internal static System.Drawing.Icon icoArcBulge => (System.Drawing.Icon)ResourceManager.GetObject("icoArcBulge");
        internal static System.Drawing.Icon icoArcFillet => (System.Drawing.Icon)ResourceManager.GetObject("icoArcFillet");
        internal static System.Drawing.Icon icoArcLine => (System.Drawing.Icon)ResourceManager.GetObject("icoArcLine");
        internal static System.Drawing.Icon icoArcRadius => (System.Drawing.Icon)ResourceManager.GetObject("icoArcRadius");
        internal static System.Drawing.Icon icoArcTangential => (System.Drawing.Icon)ResourceManager.GetObject("icoArcTangential");
        internal static System.Drawing.Icon icoCenter => (System.Drawing.Icon)ResourceManager.GetObject("icoCenter");
        internal static System.Drawing.Icon icoCheckMark => (System.Drawing.Icon)ResourceManager.GetObject("icoCheckMark");
        internal static System.Drawing.Icon icoDist => (System.Drawing.Icon)ResourceManager.GetObject("icoDist");
        internal static System.Drawing.Icon icoDot => (System.Drawing.Icon)ResourceManager.GetObject("icoDot");
        internal static System.Drawing.Icon icoOsmodeAin => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeAin");
        internal static System.Drawing.Icon icoOsmodeCen => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeCen");
        internal static System.Drawing.Icon icoOsmodeEnd => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeEnd");
        internal static System.Drawing.Icon icoOsmodeIns => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeIns");
        internal static System.Drawing.Icon icoOsmodeInt => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeInt");
        internal static System.Drawing.Icon icoOsmodeMid => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeMid");
        internal static System.Drawing.Icon icoOsmodeNea => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeNea");
        internal static System.Drawing.Icon icoOsmodeNone => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeNone");
        internal static System.Drawing.Icon icoOsmodePer => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodePer");
        internal static System.Drawing.Icon icoOsmodePnt => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodePnt");
        internal static System.Drawing.Icon icoOsmodeQua => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeQua");
        internal static System.Drawing.Icon icoOsmodeTan => (System.Drawing.Icon)ResourceManager.GetObject("icoOsmodeTan");
        internal static System.Drawing.Icon icoPlineClose => (System.Drawing.Icon)ResourceManager.GetObject("icoPlineClose");
        internal static System.Drawing.Icon icoPlineFollower => (System.Drawing.Icon)ResourceManager.GetObject("icoPlineFollower");
        internal static System.Drawing.Icon icoPointBackward => (System.Drawing.Icon)ResourceManager.GetObject("icoPointBackward");
        internal static System.Drawing.Icon icoPointForward => (System.Drawing.Icon)ResourceManager.GetObject("icoPointForward");
        internal static System.Drawing.Icon icoPointPolar => (System.Drawing.Icon)ResourceManager.GetObject("icoPointPolar");
        internal static System.Drawing.Icon icoRedraw => (System.Drawing.Icon)ResourceManager.GetObject("icoRedraw");
        internal static System.Drawing.Icon icoRegen => (System.Drawing.Icon)ResourceManager.GetObject("icoRegen");
        internal static System.Drawing.Icon icoReverseSegment => (System.Drawing.Icon)ResourceManager.GetObject("icoReverseSegment");
        internal static System.Drawing.Icon icoSettings => (System.Drawing.Icon)ResourceManager.GetObject("icoSettings");
        internal static System.Drawing.Icon icoSurveyPoint => (System.Drawing.Icon)ResourceManager.GetObject("icoSurveyPoint");
        internal static System.Drawing.Icon icoSurveyTool => (System.Drawing.Icon)ResourceManager.GetObject("icoSurveyTool");
        internal static System.Drawing.Icon icoTime => (System.Drawing.Icon)ResourceManager.GetObject("icoTime");
        internal static System.Drawing.Icon icoUndo => (System.Drawing.Icon)ResourceManager.GetObject("icoUndo");
        internal static System.Drawing.Icon icoFolderClosed => (System.Drawing.Icon)ResourceManager.GetObject("icoFolderClosed");
        internal static System.Drawing.Icon icoFolderOpened => (System.Drawing.Icon)ResourceManager.GetObject("icoFolderOpened");
        internal static System.Drawing.Icon icoLine => (System.Drawing.Icon)ResourceManager.GetObject("icoLine");
        internal static System.Drawing.Icon icoPoint => (System.Drawing.Icon)ResourceManager.GetObject("icoPoint");
        internal static System.Drawing.Icon icoPolygon => (System.Drawing.Icon)ResourceManager.GetObject("icoPolygon");
        internal static System.Drawing.Icon icoProfile => (System.Drawing.Icon)ResourceManager.GetObject("icoProfile");
        internal static System.Drawing.Icon icoMultiClass => (System.Drawing.Icon)ResourceManager.GetObject("icoMultiClass");
        internal static System.Drawing.Icon icoTriangleRed => (System.Drawing.Icon)ResourceManager.GetObject("icoTriangleRed");
        internal static System.Drawing.Icon icoPlan => (System.Drawing.Icon)ResourceManager.GetObject("icoPlan");
        internal static System.Drawing.Icon icoProduct => (System.Drawing.Icon)ResourceManager.GetObject("icoProduct");
        internal static System.Drawing.Icon icoError => (System.Drawing.Icon)ResourceManager.GetObject("icoError");
        internal static System.Drawing.Icon icoQuest => (System.Drawing.Icon)ResourceManager.GetObject("icoQuest");
        internal static System.Drawing.Icon icoHelp => (System.Drawing.Icon)ResourceManager.GetObject("icoHelp");
        internal static System.Drawing.Icon icoDatabase => (System.Drawing.Icon)ResourceManager.GetObject("icoDatabase");
        internal static System.Drawing.Icon icoExcel => (System.Drawing.Icon)ResourceManager.GetObject("icoExcel");
        internal static System.Drawing.Icon icoOoCalc => (System.Drawing.Icon)ResourceManager.GetObject("icoOoCalc");
        internal static System.Drawing.Icon icoText => (System.Drawing.Icon)ResourceManager.GetObject("icoText");
        internal static System.Drawing.Icon icoRebuild => (System.Drawing.Icon)ResourceManager.GetObject("icoRebuild");
        internal static System.Drawing.Icon icoFilter => (System.Drawing.Icon)ResourceManager.GetObject("icoFilter");
        internal static System.Drawing.Icon icoDwg => (System.Drawing.Icon)ResourceManager.GetObject("icoDwg");
    }
}
