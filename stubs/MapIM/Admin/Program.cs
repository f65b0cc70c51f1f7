// Stand-in for the Map 3D Infrastructure Administrator's "update data model" (Autodesk.Map.IM): loads a plug-in
// assembly, runs the structure update of each DocumentStructureUpdatePlugIn in it on an IM database (a SQLite file,
// created when missing) and lists what the database then holds: data models, topics, feature classes, value lists,
// fields, relations, forms, settings.
// Usage: mono MapIMAdmin.exe <im-database> <plug-in.dll>   (WinForms dialogs of the plug-in need a display)
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Admin
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2) { Console.Error.WriteLine("Aufruf: MapIMAdmin <IM-Datenbank> <PlugIn.dll>"); return 2; }
            Application.EnableVisualStyles();
            using (var conn = new TBConnection(args[0]))
            {
                foreach (Type t in Assembly.LoadFrom(args[1]).GetTypes().Where(t => !t.IsAbstract && typeof(DocumentStructureUpdatePlugIn).IsAssignableFrom(t)))
                {
                    var plugIn = (DocumentStructureUpdatePlugIn)Activator.CreateInstance(t);
                    int steps = plugIn.Run(conn);
                    Console.WriteLine("Datenmodell " + plugIn.DataModelCode + " (" + plugIn.DataModelCodeText + "): " + steps + " Schritt(e)");
                }
                Print(conn);
            }
            return 0;
        }

        /// <summary>Lists what the IM database holds.</summary>
        public static void Print(TBConnection conn)
        {
            foreach (object[] r in conn.Query("select DM_CODE, VERSION from TB_DATAMODEL")) Console.WriteLine("DATAMODEL " + r[0] + " " + r[1]);
            foreach (object[] r in conn.Query("select NAME, CAPTION from TB_TOPIC")) Console.WriteLine("TOPIC " + r[0] + " (" + r[1] + ")");
            foreach (Domain d in conn.Domains)
                Console.WriteLine("DOMAIN " + d.Name + " (" + d.Caption + "): " + string.Join(", ", conn.Query("select ID, SHORT_VALUE from " + d.Name + " order by ID").Select(r => r[0] + "=" + r[1])));
            foreach (FeatureClass f in conn.FeatureClasses)
                Console.WriteLine("CLASS " + f.TopicName + "/" + f.Name + " " + f.Type + " (" + f.Caption + "): " +
                    string.Join(", ", conn.AttributesOf(f.Name).Select(a => a.Name + " " + a.DataType + (a.NotNull ? " NN" : ""))));
            foreach (object[] r in conn.Query("select name from sqlite_master where type = 'table' and name not like 'TB\\_%' escape '\\' and name not in (select F_CLASS_NAME from TB_DICTIONARY) and name not in (select NAME from TB_DOMAIN) and name not like 'sqlite%'"))
                Console.WriteLine("TABLE " + r[0] + ": " + conn.Query("select count(*) from " + r[0])[0][0] + " row(s)");
            foreach (Relation r in conn.Relations)
                Console.WriteLine("RELATION " + r.ParentTableName + "." + r.ParentColumnName + " -> " + r.ChildTableName + "." + r.ChildColumnName + " " + r.Type);
            foreach (object[] d in conn.Query("select TABLE_NAME from TB_DIALOG order by ID"))
                foreach (var dialog in conn.DialogList[(string)d[0]])
                    Console.WriteLine("FORM " + dialog.TableName + ": " + string.Join(", ", dialog.Controls.Select(c => c.Name + (c.ControlType == "TextBoxControl" ? "" : "[" + c.ControlType + "]"))));
            foreach (object[] r in conn.Query("select SECTION, KEY, VALUE from TB_SETTINGS")) Console.WriteLine("SETTING " + r[0] + "/" + r[1] + " = " + r[2]);
        }
    }
}
