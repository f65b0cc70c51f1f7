// Stand-in for the AutoCAD .NET API (AcMgd Windows): main window, status bar, file/colour dialogs and
// palette sets (a WinForms form with a tab per palette), for running the plug-ins without AutoCAD.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using WF = System.Windows.Forms;

namespace Autodesk.AutoCAD.Windows
{
    // The AutoCAD frame window; there is none, so its title is only kept.
    public class Window
    {
        internal Window() { }
        /// <summary>
        /// The handle is always zero here, whereas AutoCAD returns the handle of its main frame
        /// window.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public string Text { get; set; } = "AutoCAD";
    }

    [Flags]
    public enum PaneStyles { Normal = 1, NoBorders = 2, PopOut = 4, Command = 8, Stretch = 16, Shared = 32 }
    public enum IconType { None = 0, Information = 1, Warning = 2, Critical = 3 }

    public class Pane
    {
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string ToolTipText { get; set; } = "";
        public string Text { get; set; } = "";
        public PaneStyles Style { get; set; } = PaneStyles.Normal;
    }

    public sealed class PaneCollection : IEnumerable<Pane>
    {
        readonly List<Pane> l = new List<Pane>();
        public int Count => l.Count;
        public Pane this[int i] => l[i];
        public int Add(Pane item) { l.Add(item); return l.Count - 1; }
        public void Insert(int index, Pane item) => l.Insert(Math.Min(index, l.Count), item);
        public void Remove(Pane item) => l.Remove(item);
        public IEnumerator<Pane> GetEnumerator() => l.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => l.GetEnumerator();
    }

    // There is no status bar on screen: the panes and tray items are kept.
    public class StatusBar
    {
        internal StatusBar() { }
        public PaneCollection Panes { get; } = new PaneCollection();
        public TrayItemCollection TrayItems { get; } = new TrayItemCollection();
        /// <summary>
        /// Update has an empty body in this stub, whereas AutoCAD redraws the status bar so that
        /// changes to panes and tray items show.
        /// </summary>
        public void Update() { }
    }

    public sealed class TrayItemCollection : IEnumerable<TrayItem>
    {
        readonly List<TrayItem> l = new List<TrayItem>();
        public int Count => l.Count;
        public TrayItem this[int i] => l[i];
        public int Add(TrayItem item) { l.Add(item); return l.Count - 1; }
        public void Remove(TrayItem item) => l.Remove(item);
        public IEnumerator<TrayItem> GetEnumerator() => l.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => l.GetEnumerator();
    }

    // A tray icon of the status bar; its bubble window is shown on the command line (there is no screen) and then closes.
    public class TrayItem
    {
        public Icon Icon { get; set; }
        public string ToolTipText { get; set; } = "";
        public bool Visible { get; set; } = true;
        public void ShowBubbleWindow(TrayItemBubbleWindow bubble)
        {
            Console.Write("\n[" + bubble.IconType + "] " + bubble.Title + ": " + bubble.Text
                + (string.IsNullOrEmpty(bubble.Text2) ? "" : " " + bubble.Text2)
                + (string.IsNullOrEmpty(bubble.HyperLink) ? "" : " <" + (string.IsNullOrEmpty(bubble.HyperText) ? bubble.HyperLink : bubble.HyperText + ": " + bubble.HyperLink) + ">"));
            Console.Out.Flush();
            // Closed is raised before ShowBubbleWindow returns, so handlers run before the
            // caller's next line; in AutoCAD the bubble stays up and Closed fires later, on
            // timeout or a user click.
            bubble.Close(TrayItemBubbleWindowCloseReason.TimedOut);
        }
    }

    public enum TrayItemBubbleWindowCloseReason { FailedToCreate = 0, NoIcons = 1, NoNotifications = 2, TimedOut = 3, ClosedByUser = 4, HyperlinkClicked = 5, DocumentDeactivated = 6 }
    public class TrayItemBubbleWindowClosedEventArgs : EventArgs
    {
        public TrayItemBubbleWindowClosedEventArgs(TrayItemBubbleWindowCloseReason reason) { CloseReason = reason; }
        public TrayItemBubbleWindowCloseReason CloseReason { get; }
    }
    public delegate void TrayItemBubbleWindowClosedEventHandler(object sender, TrayItemBubbleWindowClosedEventArgs e);

    public class TrayItemBubbleWindow : IDisposable
    {
        public string Title { get; set; } = "";
        public string Text { get; set; } = "";
        public string Text2 { get; set; } = "";
        public string HyperText { get; set; } = "";
        public string HyperLink { get; set; } = "";
        public IconType IconType { get; set; } = IconType.None;
        public event TrayItemBubbleWindowClosedEventHandler Closed;
        internal void Close(TrayItemBubbleWindowCloseReason reason) => Closed?.Invoke(this, new TrayItemBubbleWindowClosedEventArgs(reason));
        public void Dispose() { }
    }

    public class OpenFileDialog
    {
        [Flags]
        public enum OpenFileDialogFlags { None = 0, DefaultIsFolder = 1, ForceDefaultFolder = 2, DoNotTransferRemoteFiles = 4, AllowAnyExtension = 8,
            SearchPath = 16, DoNotWarnIfFileDoesNotExist = 32, AllowMultiple = 64, AllowFoldersOnly = 128, NoShellExtensions = 256, NoUrls = 512, NoFtpSites = 1024 }
        readonly string title, defaultName, dialogName;
        readonly string[] ext;
        readonly OpenFileDialogFlags flags;
        string[] names = new string[0];
        public OpenFileDialog(string title, string defaultName, string extension, string dialogName, OpenFileDialogFlags flags)
        {
            this.title = title; this.defaultName = defaultName; this.dialogName = dialogName; this.flags = flags;
            ext = (extension ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }
        public string Filename => names.FirstOrDefault() ?? "";
        internal static string Filter(string[] ext, string dialogName)
        {
            // dialogName is split on ';' to label each extension in the filter, for example "DWG
            // (*.dwg)" when its entry is empty; AutoCAD uses this argument instead as the name
            // under which the dialog keeps its settings.
            var descs = (dialogName ?? "").Split(';');
            return string.Join("|", ext.Select((e, i) => (i < descs.Length && descs[i].Length > 0 ? descs[i] : e.ToUpperInvariant()) + " (*." + e + ")|*." + e))
                + (ext.Length > 0 ? "|" : "") + "*.*|*.*";
        }
        /// <summary>
        /// Only AllowMultiple, DoNotWarnIfFileDoesNotExist and DefaultIsFolder have an effect here;
        /// other flags such as AllowFoldersOnly are ignored, whereas AutoCAD's file dialog honours
        /// them.
        /// </summary>
        public WF.DialogResult ShowDialog()
        {
            using (var d = new WF.OpenFileDialog { Title = title, Filter = Filter(ext, dialogName), Multiselect = (flags & OpenFileDialogFlags.AllowMultiple) != 0,
                CheckFileExists = (flags & OpenFileDialogFlags.DoNotWarnIfFileDoesNotExist) == 0 })
            {
                if ((flags & OpenFileDialogFlags.DefaultIsFolder) != 0 && Directory.Exists(defaultName)) d.InitialDirectory = defaultName;
                else if (!string.IsNullOrEmpty(defaultName)) d.FileName = defaultName;
                var r = d.ShowDialog();
                if (r == WF.DialogResult.OK) names = d.FileNames;
                return r;
            }
        }
    }

    // AutoCAD's colour picker: the WinForms colour dialog; the chosen colour comes back as a true colour.
    public class ColorDialog
    {
        public Autodesk.AutoCAD.Colors.Color Color { get; set; } = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, 7);
        public WF.DialogResult ShowDialog()
        {
            using (var d = new WF.ColorDialog { FullOpen = true, Color = Color.ColorValue })
            {
                var r = d.ShowDialog();
                if (r == WF.DialogResult.OK) Color = Autodesk.AutoCAD.Colors.Color.FromRgb(d.Color.R, d.Color.G, d.Color.B);
                return r;
            }
        }
    }

    // ----- palette sets: a tool window with one tab page per palette -----
    [Flags]
    public enum PaletteSetStyles { NameEditable = 1, ShowPropertiesMenu = 2, ShowAutoHideButton = 4, ShowCloseButton = 8, Snappable = 16,
        ShowTabForSingle = 64, UsePaletteNameAsTitleForSingle = 128, SingleRowDock = 512, SingleColDock = 4096, NoTitleBar = 32768, PauseAutoRollupForChildModalDialog = 65536 }
    [Flags]
    public enum DockSides { None = 0, Left = 4096, Right = 8192, Top = 16384, Bottom = 32768 }
    public enum PaletteSetTitleBarLocation { Left = 0, Right = 1 }

    public class Palette
    {
        internal Palette(PaletteSet set, string name, WF.TabPage page) { PaletteSet = set; Page = page; Name = name; }
        internal WF.TabPage Page { get; }
        public PaletteSet PaletteSet { get; }
        public string Name { get => Page.Text; set => Page.Text = value; }
    }

    public delegate void PalettePersistEventHandler(object sender, PalettePersistEventArgs e);
    public class PalettePersistEventArgs : EventArgs
    {
        internal PalettePersistEventArgs(Hashtable section) { ConfigurationSection = section; }
        public Hashtable ConfigurationSection { get; }
    }
    public delegate void PaletteActivatedEventHandler(object sender, PaletteActivatedEventArgs e);
    public class PaletteActivatedEventArgs : EventArgs
    {
        internal PaletteActivatedEventArgs(Palette activated, Palette deactivated) { Activated = activated; Deactivated = deactivated; }
        public Palette Activated { get; }
        public Palette Deactivated { get; }
    }
    public delegate void PaletteSetHelpEventHandler(object sender, PaletteSetHelpEventArgs e);
    public class PaletteSetHelpEventArgs : EventArgs { }

    public class PaletteSet : IDisposable
    {
        /// <summary>
        /// Settings live only in this dictionary for the running process and are lost when it
        /// exits, whereas AutoCAD stores palette set settings in the user profile so they survive a
        /// restart.
        /// </summary>
        static readonly Dictionary<Guid, Hashtable> sessions = new Dictionary<Guid, Hashtable>();
        readonly WF.Form form;
        readonly WF.TabControl tabs;
        readonly List<Palette> palettes = new List<Palette>();
        readonly Guid id;
        Palette active;
        bool loaded;

        public PaletteSet(string name) : this(name, null, Guid.Empty) { }
        public PaletteSet(string name, Guid toolId) : this(name, null, toolId) { }
        /// <summary>
        /// cmd is ignored here; AutoCAD uses it to run that command at startup so that a palette
        /// set left open is shown again.
        /// </summary>
        public PaletteSet(string name, string cmd, Guid toolId)
        {
            id = toolId;
            form = new WF.Form { Text = name, FormBorderStyle = WF.FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, StartPosition = WF.FormStartPosition.Manual };
            tabs = new WF.TabControl { Dock = WF.DockStyle.Fill };
            form.Controls.Add(tabs);
            form.FormClosing += (s, e) => { if (e.CloseReason == WF.CloseReason.UserClosing) { e.Cancel = true; Visible = false; } };
            form.HelpRequested += (s, e) => Help?.Invoke(form, new PaletteSetHelpEventArgs());
            tabs.SelectedIndexChanged += (s, e) => Activated();
        }

        public event PalettePersistEventHandler Load, Save;
        public event PaletteActivatedEventHandler PaletteActivated;
        public event PaletteSetHelpEventHandler Help;

        public string Name { get => form.Text; set => form.Text = value; }
        public Icon Icon { get => form.Icon; set => form.Icon = value; }
        /// <summary>
        /// Style, KeepFocus, AutoRollUp, TitleBarLocation, Dock and DockEnabled are only stored:
        /// the form keeps its floating tool-window look, whereas AutoCAD applies them to the
        /// palette frame, its buttons and its docking.
        /// </summary>
        public PaletteSetStyles Style { get; set; }
        public Size MinimumSize { get => form.MinimumSize; set => form.MinimumSize = value; }
        public Size Size { get => form.Size; set => form.Size = value; }
        public Point Location { get => form.Location; set => form.Location = value; }
        public bool KeepFocus { get; set; }
        public bool AutoRollUp { get; set; }
        public PaletteSetTitleBarLocation TitleBarLocation { get; set; }
        public DockSides Dock { get; set; }
        public DockSides DockEnabled { get; set; }
        public int Count => palettes.Count;
        public bool Visible
        {
            get => form.Visible;
            set
            {
                if (value == form.Visible) return;
                if (value && !loaded && id != Guid.Empty)
                {
                    loaded = true;
                    if (sessions.TryGetValue(id, out var h)) Load?.Invoke(this, new PalettePersistEventArgs(h));
                }
                if (value) form.Show(); else form.Hide();
            }
        }

        public Palette Add(string name, WF.Control control)
        {
            var page = new WF.TabPage(name);
            control.Dock = WF.DockStyle.Fill;
            page.Controls.Add(control);
            tabs.TabPages.Add(page);
            var p = new Palette(this, name, page);
            palettes.Add(p);
            if (active == null) Activated();
            return p;
        }
        public void Remove(int index)
        {
            tabs.TabPages.Remove(palettes[index].Page);
            palettes.RemoveAt(index);
        }
        public void Activate(int index)
        {
            if (index >= 0 && index < palettes.Count) tabs.SelectedIndex = index;
            Activated();
        }
        void Activated()
        {
            var now = tabs.SelectedIndex >= 0 && tabs.SelectedIndex < palettes.Count ? palettes[tabs.SelectedIndex] : null;
            if (now == active) return;
            var old = active;
            active = now;
            PaletteActivated?.Invoke(this, new PaletteActivatedEventArgs(now, old));
        }
        // Closing keeps the settings for the next palette set of the same id in this session.
        public void Close()
        {
            if (id != Guid.Empty)
            {
                var h = new Hashtable();
                Save?.Invoke(this, new PalettePersistEventArgs(h));
                sessions[id] = h;
            }
            form.Hide();
        }
        public void Dispose() => form.Dispose();
    }
}
