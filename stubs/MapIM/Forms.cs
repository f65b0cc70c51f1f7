// Stand-in for the AutoCAD Map 3D Industry Model forms (Autodesk.Map.IM.Data.Doc.Forms): the entry forms (dialogs) of
// the tables and their controls, kept in TB_DIALOG / TB_DIALOG_CONTROL of the IM database. Called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>The forms of the document, by table.</summary>
    public class DialogCollection
    {
        private readonly TBConnection _conn;
        internal DialogCollection(TBConnection conn) { _conn = conn; }

        /// <summary>The forms of a table (empty when it has none).</summary>
        public ICollection<Dialog> this[string tableName]
        {
            get
            {
                return _conn.Query("select ID, TABLE_NAME, NAME from TB_DIALOG where upper(TABLE_NAME) = upper(@t) order by ID", new DataParameter("@t", tableName))
                    .Select(r => new Dialog(_conn, Convert.ToInt64(r[0]), (string)r[1], (string)r[2], true)).ToList();
            }
        }

        /// <summary>
        /// Creates the default form of a table: one text box per field (the geometry excepted), one 28-pixel row each
        /// from top 5, caption = the field's caption.
        /// </summary>
        public Dialog AddNewDefaultDialog(string tableName)
        {
            List<Attribute> fields = _conn.AttributesOf(tableName);
            if (fields.Count == 0) throw new ArgumentException("Die Tabelle " + tableName + " hat keine Felder.", nameof(tableName));
            _conn.ExecuteNonQuery("insert into TB_DIALOG (TABLE_NAME, NAME) values (@t, @t)", new DataParameter("@t", tableName));
            var dialog = new Dialog(_conn, Convert.ToInt64(_conn.Scalar("select last_insert_rowid()")), tableName, tableName, false);
            int top = 5;
            foreach (Attribute a in fields.Where(f => f.DataType != "GEOMETRY"))
            {
                var box = new TextBoxControl(dialog) { Name = a.Name, ColumnName = a.Name, Caption = a.Caption ?? a.Name, ToolTipText = a.Description, Top = top, Left = 160, Width = 200, Height = 22, ColWidth = 150 };
                dialog.Controls.Add(box);
                top += 28;
            }
            return dialog;
        }
    }

    public class Dialog
    {
        internal Dialog(TBConnection conn, long id, string tableName, string name, bool load)
        {
            Connection = conn; Id = id; TableName = tableName; Name = name;
            Controls = new ControlCollection(this);
            if (load)
                foreach (object[] r in conn.Query("select * from TB_DIALOG_CONTROL where DIALOG_ID = @d order by ID", new DataParameter("@d", id)))
                    Controls.Load(Control.FromRecord(this, r));
        }
        internal TBConnection Connection { get; }
        public long Id { get; }
        public string TableName { get; }
        public string Name { get; }
        public ControlCollection Controls { get; }
    }

    public class ControlCollection : IEnumerable<Control>
    {
        private readonly Dialog _dialog;
        private readonly List<Control> _items = new List<Control>();
        internal ControlCollection(Dialog dialog) { _dialog = dialog; }

        /// <summary>The control of that name, null when the form has none.</summary>
        public Control this[string name] { get { return _items.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); } }
        public Control this[int index] { get { return _items[index]; } }
        public int Count { get { return _items.Count; } }

        /// <summary>Adds the control to the form and stores it.</summary>
        public void Add(Control control)
        {
            _dialog.Connection.ExecuteNonQuery("insert into TB_DIALOG_CONTROL (DIALOG_ID, CONTROL_TYPE) values (@d, @t)",
                new DataParameter("@d", _dialog.Id), new DataParameter("@t", control.ControlType));
            control.Id = Convert.ToInt64(_dialog.Connection.Scalar("select last_insert_rowid()"));
            _items.Add(control);
            control.Update();
        }

        internal void Load(Control control) { _items.Add(control); }
        internal void Drop(Control control) { _items.Remove(control); }

        public IEnumerator<Control> GetEnumerator() { return _items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A control of a form; Update() stores its properties, Remove() deletes it.</summary>
    public class Control
    {
        protected Control(Dialog dialog) { Dialog = dialog; ControlType = GetType().Name; }
        internal long Id { get; set; }
        public Dialog Dialog { get; }
        /// <summary>The stored type (the class name, or what a statement on TB_DIALOG_CONTROL set, e.g. CheckBoxControl)</summary>
        public string ControlType { get; internal set; }
        public string Name { get; set; }
        public string ColumnName { get; set; }
        public string Caption { get; set; }
        public string ToolTipText { get; set; }
        public int Top { get; set; }
        public int Left { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int ColWidth { get; set; }
        internal bool MultiLineValue, WordWrapValue, AllowReferenceValue, BaseVisibilityValue, ProjectionButtonValue, ReferenceButtonValue;
        internal string DetailTableValue, DetailFieldValue, MasterFieldValue, FilterValue;

        public void Update()
        {
            Dialog.Connection.ExecuteNonQuery("update TB_DIALOG_CONTROL set NAME = @n, CONTROL_TYPE = @t, COLUMN_NAME = @c, CAPTION = @cap, TOOLTIP = @tip, " +
                "POS_TOP = @top, POS_LEFT = @left, WIDTH = @w, HEIGHT = @h, COL_WIDTH = @cw, MULTILINE = @ml, WORDWRAP = @ww, DETAIL_TABLE = @dt, DETAIL_FIELD = @df, " +
                "MASTER_FIELD = @mf, FILTER = @f, ALLOW_REFERENCE = @ar, BASE_VISIBILITY = @bv, PROJECTION_BUTTON = @pb, REFERENCE_BUTTON = @rb where ID = @id",
                new DataParameter("@n", Name), new DataParameter("@t", ControlType), new DataParameter("@c", ColumnName), new DataParameter("@cap", Caption),
                new DataParameter("@tip", ToolTipText), new DataParameter("@top", Top), new DataParameter("@left", Left), new DataParameter("@w", Width),
                new DataParameter("@h", Height), new DataParameter("@cw", ColWidth), new DataParameter("@ml", MultiLineValue ? 1 : 0),
                new DataParameter("@ww", WordWrapValue ? 1 : 0), new DataParameter("@dt", DetailTableValue), new DataParameter("@df", DetailFieldValue),
                new DataParameter("@mf", MasterFieldValue), new DataParameter("@f", FilterValue), new DataParameter("@ar", AllowReferenceValue ? 1 : 0),
                new DataParameter("@bv", BaseVisibilityValue ? 1 : 0), new DataParameter("@pb", ProjectionButtonValue ? 1 : 0),
                new DataParameter("@rb", ReferenceButtonValue ? 1 : 0), new DataParameter("@id", Id));
        }

        public void Remove()
        {
            Dialog.Connection.ExecuteNonQuery("delete from TB_DIALOG_CONTROL where ID = @id", new DataParameter("@id", Id));
            Dialog.Controls.Drop(this);
        }

        private sealed class StoredControl : Control { internal StoredControl(Dialog d) : base(d) { } }

        internal static Control FromRecord(Dialog dialog, object[] r)
        {
            string type = (string)r[3];
            Control c = type == nameof(TextBoxControl) ? new TextBoxControl(dialog) : type == nameof(ReferenceControl) ? new ReferenceControl(dialog)
                : type == nameof(ComplexReferenceControl) ? new ComplexReferenceControl(dialog) : (Control)new StoredControl(dialog);
            Func<int, int> i = n => Convert.ToInt32(r[n] ?? 0);
            c.Id = Convert.ToInt64(r[0]); c.Name = (string)r[2]; c.ControlType = type; c.ColumnName = (string)r[4]; c.Caption = (string)r[5]; c.ToolTipText = (string)r[6];
            c.Top = i(7); c.Left = i(8); c.Width = i(9); c.Height = i(10); c.ColWidth = i(11); c.MultiLineValue = i(12) != 0; c.WordWrapValue = i(13) != 0;
            c.DetailTableValue = (string)r[14]; c.DetailFieldValue = (string)r[15]; c.MasterFieldValue = (string)r[16]; c.FilterValue = (string)r[17];
            c.AllowReferenceValue = i(18) != 0; c.BaseVisibilityValue = i(19) != 0; c.ProjectionButtonValue = i(20) != 0; c.ReferenceButtonValue = i(21) != 0;
            return c;
        }
    }

    public class TextBoxControl : Control
    {
        public TextBoxControl(Dialog dialog) : base(dialog) { }
        public bool MultiLine { get { return MultiLineValue; } set { MultiLineValue = value; } }
        public bool WordWrap { get { return WordWrapValue; } set { WordWrapValue = value; } }
    }

    /// <summary>A button that opens the records of a detail table that refer to the current record.</summary>
    public class ReferenceControl : Control
    {
        public ReferenceControl(Dialog dialog) : base(dialog) { }
        public bool AllowReference { get { return AllowReferenceValue; } set { AllowReferenceValue = value; } }
        public bool BaseVisibility { get { return BaseVisibilityValue; } set { BaseVisibilityValue = value; } }
        public bool ProjectionButton { get { return ProjectionButtonValue; } set { ProjectionButtonValue = value; } }
        public bool ReferenceButton { get { return ReferenceButtonValue; } set { ReferenceButtonValue = value; } }
        public string DetailTable { get { return DetailTableValue; } set { DetailTableValue = value; } }
        public string DetailFieldName { get { return DetailFieldValue; } set { DetailFieldValue = value; } }
        public string MasterFieldName { get { return MasterFieldValue; } set { MasterFieldValue = value; } }
    }

    /// <summary>A button that opens the records of a detail table chosen by a filter ({FIELD} = value of the current record).</summary>
    public class ComplexReferenceControl : Control
    {
        public ComplexReferenceControl(Dialog dialog) : base(dialog) { }
        public bool AllowReference { get { return AllowReferenceValue; } set { AllowReferenceValue = value; } }
        public bool BaseVisibility { get { return BaseVisibilityValue; } set { BaseVisibilityValue = value; } }
        public string DetailTable { get { return DetailTableValue; } set { DetailTableValue = value; } }
        public string Filter { get { return FilterValue; } set { FilterValue = value; } }
    }
}
