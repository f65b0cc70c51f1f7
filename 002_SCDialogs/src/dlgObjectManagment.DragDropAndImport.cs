/*
 * Handles two jobs of the object management dialog: dragging nodes within the object tree, and
 * importing objects from export archives into the SQLite object database. During a drag,
 * treeViewObjects_DragOver classifies the cursor position over a leaf or folder and encodes the
 * drop target as a "|"-separated index path via SetNewNodeMap. SetMapsEqual compares that path
 * with the shared NodeMap field, so the tree is only repainted and a marker drawn when the target
 * changes. Import starts from the menu handler, which passes each chosen file to ImportObjects;
 * that method unpacks the archive into a temporary folder, loads either an XML table set or a
 * legacy DBF file through a COM server, copies drawing, line and pattern files into the data
 * folders, and finally rebuilds the tree and selects the last imported code. The remaining
 * handlers duplicate the current object, remember the previous selection and keep the form from
 * being maximized.
 */
using SCStandard;
using ExtensionMethods;
using SelveDor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace SCDialogs
{
    public partial class dlgObjectManagment : Form
    {
        /// <summary>
        /// Runs repeatedly while a node is dragged over the tree. The vertical offset of the cursor
        /// inside the hovered row decides the target: the upper or lower half for leaves, and the
        /// upper third, lower third or middle for folders. Each branch builds a candidate target
        /// path, returns early when it equals the stored one, and otherwise repaints and draws the
        /// matching marker.
        /// </summary>
        private void treeViewObjects_DragOver(object sender, DragEventArgs e)
        {
            System.Drawing.Point formP = treeViewObjects.PointToClient(Cursor.Position);

            TreeNode overNode = this.treeViewObjects.GetNodeAt(formP);
            // draggedNode is read from the drag data under the TreeNode type name; it is null when
            // the drag carries no tree node.
            TreeNode draggedNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");


            treeViewObjects.Scroll();

            try
            {
                // Hovering the dragged node itself is ignored, except when it is the last child of
                // its parent, because its bottom half can then still mean a position at a higher
                // level (see the leaf bottom branch).
                if ((overNode != null) && (overNode != draggedNode || (overNode.Parent != null && overNode.Index == overNode.Parent.Nodes.Count - 1)))
                {
                    // OffsetY is the cursor height inside the hovered row, 0 at its top edge. With
                    // a 16-pixel row the leaf split is at 8, and the folder thirds end at 5 and
                    // start above 11.
                    int OffsetY = treeViewObjects.PointToClient(Cursor.Position).Y - overNode.Bounds.Top;
                    int imgWidth = treeViewObjects.ImageList.Images[overNode.ImageIndex].Size.Width + 8;
                    Graphics g = treeViewObjects.CreateGraphics();
                    // Image index 1 marks a leaf; any other index is treated as a folder.
                    if (overNode.ImageIndex == 1)  //Leaf
                    {
                        // Upper half of a leaf: the drop position is the leaf's own index, that
                        // is, directly before it.
                        if (OffsetY < overNode.Bounds.Height / 2)
                        {//Top
                            //Prüfung ob gleiche Ebene der Platzhalter eigentlich auf einen selbst zeigt
                            for (TreeNode tmp = overNode; tmp.Parent != null; tmp = tmp.Parent)
                            {
                                // Walking up from the hovered node, a parent equal to the dragged
                                // node means the target lies inside the dragged subtree, so
                                // NodeMap is cleared and nothing is drawn.
                                if (tmp.Parent == draggedNode)
                                {
                                    NodeMap = "";
                                    return;
                                }
                            }
                            // false keeps the index of overNode itself. SetMapsEqual then stores
                            // the new path and returns true only if it matches the one already
                            // drawn, which avoids a repaint on every mouse move.
                            SetNewNodeMap(overNode, false);
                            if (SetMapsEqual()) return;
                            // Refresh erases the marker drawn for the previous target, because
                            // markers are painted straight onto the control and are not part of
                            // its own painting.
                            Refresh();
                            DrawLeafTopPlaceholders(overNode);
                        }
                        else
                        {//Bottom
                            //Prüfung ob Platzhalter eigentlich auf einen selbst zeigt
                            for (TreeNode tmp = overNode; tmp.Parent != null; tmp = tmp.Parent)
                            {
                                if (tmp.Parent == draggedNode)
                                {
                                    NodeMap = "";
                                    return;
                                }
                            }

                            //Wenn letzter Knoten in einem Ordner dann muss dies bis zur höchsten existierenden Ebene ausgewertet werden.
                            TreeNode ParentDragDrop = null;
                            // Only the last child of a folder can leave that folder from its
                            // bottom edge. Moving the cursor left of the node's bounds targets the
                            // position after the parent, and moving further left than the parent's
                            // icon targets the position after the grandparent, if there is one.
                            // Example: with parent text starting at x=40 and a 16-pixel icon, any
                            // x below 24 climbs one more level.
                            if (overNode.Parent != null && overNode.Index == overNode.Parent.Nodes.Count - 1)
                            {
                                int LocationX = treeViewObjects.PointToClient(Cursor.Position).X;
                                if (LocationX < overNode.Bounds.Left)
                                {
                                    ParentDragDrop = overNode.Parent; //Parent existiert mindestens
                                    if (LocationX < ParentDragDrop.Bounds.Left - treeViewObjects.ImageList.Images[ParentDragDrop.ImageIndex].Size.Width)
                                    {
                                        if (ParentDragDrop.Parent != null)
                                            ParentDragDrop = ParentDragDrop.Parent;
                                    }
                                }
                            }
                            // With true, the path points one past the chosen node, that is,
                            // directly after it at its own level.
                            SetNewNodeMap(ParentDragDrop ?? overNode, true);
                            if (SetMapsEqual()) return;
                            Refresh();
                            // The line is still drawn at the bottom of the hovered row, but it
                            // starts at the indentation of the chosen ancestor, so the target
                            // level can be seen.
                            DrawLeafBottomPlaceholders(overNode, ParentDragDrop);
                        }
                    }
                    else
                    {   //Folder
                        // Upper third of a folder: the drop position is before the folder.
                        if (OffsetY < (overNode.Bounds.Height / 3))
                        {
                            //Prüfung ob Platzhalter eigentlich auf einen selbst zeigt
                            for (TreeNode tmp = overNode; tmp.Parent != null; tmp = tmp.Parent)
                                if (tmp.Parent == draggedNode)
                                {
                                    NodeMap = "";
                                    return;
                                }
                            SetNewNodeMap(overNode, false);
                            if (SetMapsEqual()) return;
                            Refresh();
                            DrawFolderTopPlaceholders(overNode);
                        }
                        else if (overNode.Parent != null && overNode.Index == 0 && OffsetY > overNode.Bounds.Height - (overNode.Bounds.Height / 3))
                        {
                            //Prüfung ob Platzhalter eigentlich auf einen selbst zeigt
                            for (TreeNode tmp = overNode; tmp.Parent != null; tmp = tmp.Parent)
                                if (tmp.Parent == draggedNode)
                                {
                                    NodeMap = "";
                                    return;
                                }
                            // Lower third of a folder that is its parent's first child: the path
                            // uses index + 1, the position after the folder.
                            SetNewNodeMap(overNode, true);
                            if (SetMapsEqual()) return;
                            Refresh();
                            DrawFolderTopPlaceholders(overNode);
                        }
                        else
                        {
                            // Middle of a folder that has children: no target is set. Instead, the
                            // folder is expanded once the cursor has stayed on it for more than
                            // two seconds.
                            if (overNode.Nodes.Count > 0)
                            {
                                // lastDragDestination and lastDragDestinationTime record when
                                // hovering over this folder began; moving to another node restarts
                                // the clock.
                                if (overNode != lastDragDestination)
                                {
                                    lastDragDestination = overNode;
                                    lastDragDestinationTime = System.DateTime.Now;
                                }
                                else
                                {
                                    TimeSpan ts = System.DateTime.Now.Subtract(lastDragDestinationTime);
                                    if (ts.TotalSeconds > 2)
                                    {
                                        overNode.Expand();
                                    }
                                }
                            }
                            else
                            {
                                // Middle of an empty folder: the drop goes into the folder as its
                                // first child.
                                if (draggedNode == overNode) return;
                                //Prüfung ob Platzhalter eigentlich auf einen selbst zeigt
                                for (TreeNode tmp = overNode; tmp.Parent != null; tmp = tmp.Parent)
                                    if (tmp.Parent == draggedNode)
                                    {
                                        NodeMap = "";
                                        return;
                                    }
                                SetNewNodeMap(overNode, false);
                                // Appending "|0" turns the folder's path into the path of slot 0
                                // inside it, e.g. "1|2" becomes "1|2|0".
                                NewNodeMap.Insert(NewNodeMap.Length, "|0");
                                if (SetMapsEqual()) return;
                                Refresh();
                                // Here the marker is a small arrow beside the folder's text
                                // instead of a line across the row.
                                DrawAddToFolderPlaceholder(overNode);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while computing or drawing is only logged, so the drag operation
                // itself goes on.
                SCStd.WriteSCErrorLog(ex, "Fehler bei DragDrop im Objekttree");
            }
        }

        /// <summary>
        /// Draws the insert-before marker: a 2-pixel black line along the hovered row's top edge,
        /// from the icon's left side (icon width + 8 left of the text) to 4 pixels short of the
        /// control's right edge, with small filled wedges at both ends. Example: text at x=40 with
        /// a 16-pixel icon gives a line starting at x=16.
        /// </summary>
        private void DrawLeafTopPlaceholders(TreeNode NodeOver)
        {
            Graphics g = treeViewObjects.CreateGraphics();
            int imgWidth = treeViewObjects.ImageList.Images[NodeOver.ImageIndex].Size.Width + 8;
            int leftPos_fix = NodeOver.Bounds.Left - imgWidth;
            int rightPos_fix = treeViewObjects.Width - 4;
            Point[] p1 = { new Point(leftPos_fix, NodeOver.Bounds.Top - 4), new Point(leftPos_fix, NodeOver.Bounds.Top + 4), new Point(leftPos_fix + 4, NodeOver.Bounds.Y), new Point(leftPos_fix + 4, NodeOver.Bounds.Top - 1), new Point(leftPos_fix, NodeOver.Bounds.Top - 5) };
            Point[] p2 = { new Point(rightPos_fix, NodeOver.Bounds.Top - 4), new Point(rightPos_fix, NodeOver.Bounds.Top + 4), new Point(rightPos_fix - 4, NodeOver.Bounds.Y), new Point(rightPos_fix - 4, NodeOver.Bounds.Top - 1), new Point(rightPos_fix, NodeOver.Bounds.Top - 5) };
            g.FillPolygon(Brushes.Black, p1);
            g.FillPolygon(Brushes.Black, p2);
            g.DrawLine(new Pen(Color.Black, 2), new Point(leftPos_fix, NodeOver.Bounds.Top), new Point(rightPos_fix, NodeOver.Bounds.Top));
        }
        /// <summary>
        /// Draws the same marker along the row's bottom edge. When ParentDragDrop is given, the
        /// line starts at that ancestor's icon instead, so it reaches further left the higher the
        /// target level.
        /// </summary>
        private void DrawLeafBottomPlaceholders(TreeNode NodeOver, TreeNode ParentDragDrop)
        {
            Graphics g = treeViewObjects.CreateGraphics();
            int imgWidth = treeViewObjects.ImageList.Images[NodeOver.ImageIndex].Size.Width + 8;
            int leftPos_fix;
            if (ParentDragDrop != null)
                leftPos_fix = ParentDragDrop.Bounds.Left - (treeViewObjects.ImageList.Images[ParentDragDrop.ImageIndex].Size.Width + 8);
            else
                leftPos_fix = NodeOver.Bounds.Left - imgWidth;
            int rightPos_fix = treeViewObjects.Width - 4;
            Point[] p1 = { new Point(leftPos_fix, NodeOver.Bounds.Bottom - 4), new Point(leftPos_fix, NodeOver.Bounds.Bottom + 4), new Point(leftPos_fix + 4, NodeOver.Bounds.Bottom), new Point(leftPos_fix + 4, NodeOver.Bounds.Bottom - 1), new Point(leftPos_fix, NodeOver.Bounds.Bottom - 5) };
            Point[] p2 = { new Point(rightPos_fix, NodeOver.Bounds.Bottom - 4), new Point(rightPos_fix, NodeOver.Bounds.Bottom + 4), new Point(rightPos_fix - 4, NodeOver.Bounds.Bottom), new Point(rightPos_fix - 4, NodeOver.Bounds.Bottom - 1), new Point(rightPos_fix, NodeOver.Bounds.Bottom - 5) };
            g.FillPolygon(Brushes.Black, p1);
            g.FillPolygon(Brushes.Black, p2);
            g.DrawLine(new Pen(Color.Black, 2), new Point(leftPos_fix, NodeOver.Bounds.Bottom), new Point(rightPos_fix, NodeOver.Bounds.Bottom));
        }
        /// <summary>
        /// Draws the same shapes as DrawLeafTopPlaceholders, for folder targets.
        /// </summary>
        private void DrawFolderTopPlaceholders(TreeNode NodeOver)
        {
            Graphics g = treeViewObjects.CreateGraphics();
            int imgWidth = treeViewObjects.ImageList.Images[NodeOver.ImageIndex].Size.Width + 8;
            int leftPos_fix = NodeOver.Bounds.Left - imgWidth;
            int rightPos_fix = treeViewObjects.Width - 4;
            Point[] p1 = { new Point(leftPos_fix, NodeOver.Bounds.Top - 4), new Point(leftPos_fix, NodeOver.Bounds.Top + 4), new Point(leftPos_fix + 4, NodeOver.Bounds.Y), new Point(leftPos_fix + 4, NodeOver.Bounds.Top - 1), new Point(leftPos_fix, NodeOver.Bounds.Top - 5) };
            Point[] p2 = { new Point(rightPos_fix, NodeOver.Bounds.Top - 4), new Point(rightPos_fix, NodeOver.Bounds.Top + 4), new Point(rightPos_fix - 4, NodeOver.Bounds.Y), new Point(rightPos_fix - 4, NodeOver.Bounds.Top - 1), new Point(rightPos_fix, NodeOver.Bounds.Top - 5) };
            g.FillPolygon(Brushes.Black, p1);
            g.FillPolygon(Brushes.Black, p2);
            g.DrawLine(new Pen(Color.Black, 2), new Point(leftPos_fix, NodeOver.Bounds.Top), new Point(rightPos_fix, NodeOver.Bounds.Top));
        }
        /// <summary>
        /// Draws a small left-pointing wedge 6 pixels right of the folder text, vertically centred
        /// on the row.
        /// </summary>
        private void DrawAddToFolderPlaceholder(TreeNode NodeOver)
        {
            Graphics g = treeViewObjects.CreateGraphics();
            int newPos = NodeOver.Bounds.Right + 6;
            Point[] p1 = { new Point(newPos, NodeOver.Bounds.Y + (NodeOver.Bounds.Height / 2) + 4), new Point(newPos, NodeOver.Bounds.Y + (NodeOver.Bounds.Height / 2) + 4), new Point(newPos - 4, NodeOver.Bounds.Y + (NodeOver.Bounds.Height / 2)), new Point(newPos - 4, NodeOver.Bounds.Y + (NodeOver.Bounds.Height / 2) - 1), new Point(newPos, NodeOver.Bounds.Y + (NodeOver.Bounds.Height / 2) - 5) };
            // Refresh runs before the fill, so the wedge lands on a freshly repainted control.
            Refresh();
            g.FillPolygon(Brushes.Black, p1);
        }

        /// <summary>
        /// Builds the target path in NewNodeMap. The last element is the node's index, plus one
        /// when boolBelowNode is true, and it is prefixed by the index of each ancestor up to the
        /// root level, joined by "|". Example: a node at index 2 under a top-level node at index 1
        /// gives "1|2", or "1|3" when below. Only the node's own index is shifted; ancestor indexes
        /// are written unchanged.
        /// </summary>
        private void SetNewNodeMap(TreeNode tnNode, bool boolBelowNode)
        {
            // Setting Length to 0 empties the builder, so each call starts a new path.
            NewNodeMap.Length = 0;
            if (boolBelowNode)
                NewNodeMap.Insert(0, tnNode.Index + 1);
            else
                NewNodeMap.Insert(0, tnNode.Index);
            TreeNode tmpNode = tnNode;
            while (tmpNode.Parent != null)
            {
                tmpNode = tmpNode.Parent;
                if (NewNodeMap.Length == 0 && boolBelowNode)
                {
                    NewNodeMap.Insert(0, (tmpNode.Index + 1).ToString() + "|");
                }
                else
                {
                    NewNodeMap.Insert(0, tmpNode.Index.ToString() + "|");
                }
            }
        }

        /// <summary>
        /// Compares the freshly built path with the last one stored. When they differ, NodeMap
        /// takes the new value and false tells the caller to repaint, so NodeMap always holds the
        /// most recent target path computed.
        /// </summary>
        private bool SetMapsEqual()
        {
            if (NewNodeMap.ToString() == NodeMap)
                return true;
            else
            {
                NodeMap = NewNodeMap.ToString();
                return false;
            }
        }




        /// <summary>
        /// Stores the unique ID, CODE_NR and PREVIEW of the current row in m_CopyInfo, then calls
        /// buttonInsert_Click with the same arguments.
        /// </summary>
        private void buttonDuplicate_Click(object sender, EventArgs e)
        {
            m_CopyInfo[0] = m_CurUniqueID;
            m_CopyInfo[1] = (string)m_CurrentRow["CODE_NR"];
            m_CopyInfo[2] = (string)m_CurrentRow["PREVIEW"];
            buttonInsert_Click(sender, e);
        }

        /// <summary>
        /// Lets the user pick one or more export files (.FEDX, or .FED from older versions) and
        /// imports each of them in turn.
        /// </summary>
        private void objekteImportierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Dateien auswählen
            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Title = "Objekt(e) importieren";
                openFileDialog1.Multiselect = true;

                // The dialog starts in the folder saved under FILEOPEN/OBJEKTIMPORT; after
                // confirmation, the first chosen file's folder is written back there.
                openFileDialog1.InitialDirectory = SCStd.GetUserSettingAsString("FILEOPEN", "OBJEKTIMPORT");
                openFileDialog1.Filter = "Objektexportdatei|*.FEDX|Objektexportdatei (Version17 und älter)|*.FED";
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (openFileDialog1.FileNames.Length > 0)
                    {
                        SCStd.SetUserSetting("FILEOPEN", "OBJEKTIMPORT", Path.GetDirectoryName(openFileDialog1.FileNames[0]));
                        foreach (string s in openFileDialog1.FileNames)
                        {
                            // Each file has its own try, so an error in one file is logged and the
                            // next file is still imported.
                            try
                            {
                                ImportObjects(s);
                            }
                            catch (Exception ex)
                            {
                                SCStd.WriteSCErrorLog(ex, "Fehler beim Objektimport");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Objektimport");
            }
        }

        /// <summary>
        /// Imports one export archive into the object database for the current unique ID
        /// m_CurUniqueID. The archive is a zip that is copied into a new temp folder and extracted
        /// there. If it contains OED_OBJECTS.XML, the rows are inserted from that file; otherwise
        /// the first .DBF file is read through a COM database server. Afterwards, drawing, line and
        /// pattern files are copied and the tree is rebuilt. The rebuild also happens when the
        /// import fails, because those steps lie outside the try.
        /// </summary>
        private void ImportObjects(string FileName)
        {
            // NewCode ends up as the CODE_NR of the last XML row processed, including rows the
            // user declined to overwrite, and drives the final tree selection. PreviewNames
            // collects the PREVIEW values of rows that reached the insert step.
            string NewCode = string.Empty;
            List<string> PreviewNames = new List<string>();
            try
            {
                string TmpDir = SCStd.CreateTmpDir();
                string newZip = Path.Combine(TmpDir, Path.GetFileName(FileName));
                // The archive is copied into the temp folder first and extracted next to its copy,
                // so the chosen file itself is only read.
                File.Copy(FileName, newZip, true);
                ZipFile.ExtractToDirectory(newZip, TmpDir);

                if (File.Exists(Path.Combine(TmpDir, "OED_OBJECTS.XML")))
                {   //Daten sind vollständig, Store ab Version18 (18.4498)
                    using (System.Data.SQLite.SQLiteConnection sqlConn = new System.Data.SQLite.SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(SCStd.GetDBKDir(), "SCObjects.DB"))))
                    {
                        sqlConn.Open();
                        System.Data.SQLite.SQLiteCommand sqlCmd = new System.Data.SQLite.SQLiteCommand(sqlConn);
                        DataSet ds = new DataSet();
                        // InferSchema derives the tables and columns from the XML itself, so the
                        // columns written come from the export file and not from the database.
                        ds.ReadXml(Path.Combine(TmpDir, "OED_OBJECTS.XML"), XmlReadMode.InferSchema);
                        foreach (DataTable tmpTable in ds.Tables)
                        {
                            string CommandString = "INSERT into OBJEKTE (";
                            string CommandValues = "";
                            // There is one parameter name per column except the ID column, so the
                            // array is one shorter than the first row's value count.
                            string[] parameters = new string[tmpTable.Rows[0].ItemArray.Length - 1];

                            int k = 0;
                            // Builds the column list with each name in double quotes (embedded
                            // quotes doubled) and a matching @p0, @p1, ... placeholder; the
                            // trailing ", " of both strings is cut afterwards. Example: columns
                            // ID, CODE_NR and TYPUS give INSERT into OBJEKTE ("CODE_NR", "TYPUS")
                            // VALUES (@p0, @p1).
                            foreach (DataColumn tmpColumn in tmpTable.Columns)
                            {
                                if (tmpColumn.ColumnName != "ID")
                                {
                                    CommandString = CommandString + "\"" + tmpColumn.ColumnName.Replace("\"", "\"\"") + "\", ";
                                    CommandValues = CommandValues + "@p" + k + ", ";
                                    parameters[k] = "@p" + k;
                                    k++;
                                }
                            }

                            CommandValues = CommandValues.Substring(0, CommandValues.Length - 2);
                            CommandString = CommandString.Substring(0, CommandString.Length - 2) + ") VALUES (" + CommandValues + ")";

                            sqlCmd.CommandText = CommandString;
                            // Rows whose parent does not exist under this unique ID are attached
                            // to the selected object, or to "0000000000" when no row is selected.
                            string ParentCodeNr = "0000000000";
                            if (m_CurrentRow != null)
                            {
                                ParentCodeNr = m_CurrentRow["CODE_NR"].ToString();
                            }
                            foreach (DataRow tmpRow in tmpTable.Rows)
                            {
                                string tmpCodeNr = (string)tmpRow["CODE_NR"];
                                NewCode = tmpCodeNr;
                                bool DeleteAndInsert = false;
                                System.Data.SQLite.SQLiteTransaction trans = null;
                                System.Data.SQLite.SQLiteCommand sqlCmd1 = new System.Data.SQLite.SQLiteCommand(sqlConn);
                                //Vorhandene Objekte prüfen
                                if (SCStd.ObjectExists(m_CurUniqueID, tmpCodeNr))
                                {
                                    // An existing object with the same code is only replaced after
                                    // the user confirms. The question shows the old type, or both
                                    // the old and the new type when they differ ignoring case.
                                    string CurTypus = SCStd.GetObjectTypus(m_CurUniqueID, tmpCodeNr);
                                    string NewTypus = (string)tmpRow["TYPUS"];

                                    string FrageChange = "(" + CurTypus + ")" + Environment.NewLine;
                                    if (CurTypus.ToUpper() != NewTypus.ToUpper())
                                    {
                                        FrageChange = "Objektbeschreibung alt: " + CurTypus + Environment.NewLine + "Objektbeschreibung neu: " + NewTypus + Environment.NewLine;
                                    }

                                    DialogResult delResult = MessageBox.Show("Ein Objekt mit der Schlüsselnummer " + tmpCodeNr + " existiert bereits." + Environment.NewLine + FrageChange
                                        + "Soll ich es überschreiben?", "Objektimport", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                    // Answering No skips the row entirely, so it is neither
                                    // inserted nor added to PreviewNames.
                                    if (delResult == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        // To overwrite, a transaction is opened, a placeholder row
                                        // TMPPARENT is inserted, the old object's children are
                                        // moved under it, and the old object is deleted. The
                                        // children are kept while their parent is missing, and a
                                        // rollback restores the old state.
                                        DeleteAndInsert = true;
                                        //bis das neue Objekt eingefügt ist, kann das Überschreiben zurückgenommen werden
                                        trans = sqlConn.BeginTransaction();
                                        sqlCmd1.Parameters.AddWithValue("@UNIQUEID", m_CurUniqueID);
                                        sqlCmd1.Parameters.AddWithValue("@CODE_NR", tmpCodeNr);
                                        sqlCmd1.CommandText = "insert into objekte (CODE_NR,UNIQUEID,TYPUS) values ('TMPPARENT',@UNIQUEID,'TMPPARENT')";
                                        int count = sqlCmd1.ExecuteNonQuery();
                                        sqlCmd1.CommandText = "update objekte set PARENT_ID='TMPPARENT' WHERE PARENT_ID=@CODE_NR and UNIQUEID=@UNIQUEID";
                                        count = sqlCmd1.ExecuteNonQuery();
                                        //Objekt löschen
                                        sqlCmd1.CommandText = "delete from objekte WHERE CODE_NR=@CODE_NR and UNIQUEID=@UNIQUEID";
                                        count = sqlCmd1.ExecuteNonQuery();
                                    }
                                    else
                                        continue;
                                }
                                int startPos = 0;
                                string ParentId = (string)tmpRow["PARENT_ID"];
                                PreviewNames.Add((string)tmpRow["PREVIEW"]);
                                //Datensatz zusammenbauen
                                for (int o = 0; o < tmpRow.ItemArray.Length; o++)
                                {
                                    // Passing the ID column moves o one step further and sets
                                    // startPos to 1, so later columns use parameter index o - 1
                                    // and match the names built without ID. Example: columns ID,
                                    // CODE_NR and UNIQUEID map CODE_NR to @p0 and UNIQUEID to @p1.
                                    if (tmpTable.Columns[o].Caption.ToUpper() == "ID")
                                    {
                                        startPos = 1;
                                        o++;
                                    }

                                    // UNIQUEID is replaced by the current unique ID, so imported
                                    // objects belong to the open set whatever their source.
                                    if (tmpTable.Columns[o].Caption.ToUpper() == "UNIQUEID")
                                    {
                                        sqlCmd.Parameters.AddWithValue(parameters[o - startPos], m_CurUniqueID);
                                    }
                                    else if (tmpTable.Columns[o].Caption.ToUpper() == "PARENT_ID")
                                    {
                                        // A PARENT_ID with no object under the current unique ID
                                        // is redirected to ParentCodeNr.
                                        if (!SCStd.ObjectExists(m_CurUniqueID, ParentId))
                                        {
                                            ParentId = ParentCodeNr;
                                        }
                                        sqlCmd.Parameters.AddWithValue(parameters[o - startPos], ParentId);
                                    }
                                    else
                                    {
                                        // All other values are passed as read from the XML, with
                                        // null turned into DBNull.
                                        sqlCmd.Parameters.AddWithValue(parameters[o - startPos], tmpRow.ItemArray[o] ?? DBNull.Value);
                                    }
                                }
                                // A failed insert rolls back the transaction, if one was opened,
                                // which brings back the deleted object and its children. It also
                                // clears DeleteAndInsert so the re-linking below is skipped.
                                try
                                {
                                    sqlCmd.ExecuteNonQuery();

                                }
                                catch (Exception ex)
                                {
                                    SCStd.WriteSCErrorLog(ex, "Fehler beim Objektimport");
                                    trans?.Rollback(); //altes Objekt und Zuordnungen bleiben
                                    DeleteAndInsert = false;
                                }
                                // After a successful overwrite, the children parked under
                                // TMPPARENT move to the new object's code, the placeholder row is
                                // removed, and the transaction is committed.
                                if (DeleteAndInsert)
                                {
                                    sqlCmd1.CommandText = "update objekte set PARENT_ID=@CODE_NR WHERE PARENT_ID='" + "TMPPARENT" + "' and UNIQUEID=@UNIQUEID";
                                    int count = sqlCmd1.ExecuteNonQuery();
                                    sqlCmd1.CommandText = "delete from objekte WHERE CODE_NR='" + "TMPPARENT" + "' and UNIQUEID=@UNIQUEID";
                                    count = sqlCmd1.ExecuteNonQuery();
                                    trans.Commit();
                                }
                            }
                        }
                    }
                }
                else
                {   //Daten nicht vollständig, nur die alte Datenbank ist vorhanden
                    try
                    {
                        // Only the first .DBF file found in the temp folder is imported.
                        string[] s = Directory.GetFiles(TmpDir, "*.DBF");
                        string SourceFoxpro = string.Empty;
                        if (s.Length > 0)
                        {
                            SourceFoxpro = s[0];
                        }
                        if (SourceFoxpro != string.Empty)
                        {


                            // The COM class is looked up by the ProgID stored in the user setting
                            // COM/DBSERVER, and all of its members are called late-bound through
                            // InvokeMember.
                            Type t = Type.GetTypeFromProgID(SCStd.GetUserSettingAsString("COM", "DBSERVER"));
                            try
                            {
                                object obj = Activator.CreateInstance(t);
                                try
                                {
                                    if (obj != null)
                                    {
                                        Object[] parametersOD = new Object[] { SourceFoxpro };
                                        // OpenDB returns a table object; all later calls
                                        // (CopyDelimited, Reccount, GoTop, FCount, FieldInfo,
                                        // FieldGet, EoF, Skip, Close) go to that object.
                                        Object tmpDB = obj.GetType().InvokeMember("OpenDB", BindingFlags.InvokeMethod, null, obj, parametersOD);

                                        parametersOD = null;

                                        // The text delimiter comes from ALLGEMEIN/SQLDELIMITER, or
                                        // is a backslash when that setting is empty. The table is
                                        // exported as a delimited text file next to the DBF, with
                                        // .DBF replaced by .SDF in the upper-cased path.
                                        string DBCopyDelimeter = SCStd.GetUserSettingAsString("ALLGEMEIN", "SQLDELIMITER");
                                        if (DBCopyDelimeter == string.Empty)
                                            DBCopyDelimeter = "\\";
                                        string DelimitedFile = SourceFoxpro.ToUpper().Replace(".DBF", ".SDF");

                                        Object[] parametersCD = new Object[] { DelimitedFile, DBCopyDelimeter };
                                        tmpDB.GetType().InvokeMember("CopyDelimited", BindingFlags.InvokeMethod, null, tmpDB, parametersCD);

                                        parametersCD = null;


                                        int NumRecs = (int)tmpDB.GetType().InvokeMember("Reccount", BindingFlags.GetProperty, null, tmpDB, null);
                                        tmpDB.GetType().InvokeMember("GoTop", BindingFlags.InvokeMethod, null, tmpDB, null);
                                        int FCount = (int)tmpDB.GetType().InvokeMember("FCount", BindingFlags.GetProperty, null, tmpDB, null);
                                        string FieldNames = "UNIQUEID,";

                                        List<VOdbFieldInfo> FieldInfos = new List<VOdbFieldInfo>();
                                        // Fields are numbered from 1. FieldInfo called with 1
                                        // returns the field's name and called with 2 its type.
                                        // Fields of type M are left out of both FieldNames and
                                        // FieldInfos, so the row insert covers only the other
                                        // fields.
                                        for (int i = 1; i <= FCount; i++)
                                        {
                                            Object[] parameterFN = new Object[] { (object)1, i };
                                            string FName = (string)tmpDB.GetType().InvokeMember("FieldInfo", BindingFlags.InvokeMethod, null, tmpDB, parameterFN);
                                            parameterFN[0] = 2;
                                            string FType = (string)tmpDB.GetType().InvokeMember("FieldInfo", BindingFlags.InvokeMethod, null, tmpDB, parameterFN);
                                            if (FType != "M")
                                            {
                                                FieldNames = FieldNames + "\"" + FName.Replace("\"", "\"\"") + "\",";
                                                VOdbFieldInfo Field = new VOdbFieldInfo();
                                                Field.FieldName = FName;
                                                Field.FieldType = FType;
                                                FieldInfos.Add(Field);
                                            }
                                        }
                                        FieldNames = FieldNames.Substring(0, FieldNames.Length - 1);

                                        // The delimited file is read with the system default
                                        // encoding, one record per line.
                                        StreamReader s1 = new StreamReader(DelimitedFile, System.Text.Encoding.Default);
                                        string Line_Content = string.Empty;
                                        JALVOVO sqlDB = new JALVOVO(System.IO.Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "OBJEKTE");
                                        int Count = 0;
                                        while ((Line_Content = s1.ReadLine()) != null)
                                        {
                                            Count++;
                                            // The statement is the same for every line: UNIQUEID
                                            // first, then @p0 to @pN-1 in FieldInfos order.
                                            // Example with three fields: insert into OBJEKTE
                                            // (UNIQUEID,"A","B","C") values
                                            // (@UNIQUEID,@p0,@p1,@p2).
                                            string SaveString = "insert into OBJEKTE (" + FieldNames + ") values (@UNIQUEID" + string.Concat(FieldInfos.Select((f, i) => ",@p" + i)) + ")";

                                            //Prüfung der Anzahl der Felder. Kann passieren, wenn im Memo Schlüsselung Felder fehlen. Anschließend (Datenbankstruktur evtl. nicht in Ordnung)
                                            if (!(Line_Content.Length - Line_Content.Replace(",", "").Length < FieldInfos.Count - 1))
                                            {
                                                // A line with fewer commas than the field count
                                                // minus one is skipped. Extra commas are allowed,
                                                // because text values may contain commas. Each
                                                // accepted line gets its own connection and command,
                                                // and a failing insert is logged with its SQL before
                                                // the next line is read.
                                                try
                                                {
                                                    using (System.Data.SQLite.SQLiteConnection sqlConn = new System.Data.SQLite.SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"))))
                                                    using (System.Data.SQLite.SQLiteCommand sqlCmd = new System.Data.SQLite.SQLiteCommand(SaveString, sqlConn))
                                                    {
                                                        sqlCmd.Parameters.AddWithValue("@UNIQUEID", m_CurUniqueID);
                                                        //Werte nach Feldtyp: Text zwischen den Begrenzern (bis zum Begrenzer vor dem nächsten Komma), logisch T/F als 1/0, leer als NULL
                                                        for (int n = 0, p = 0, e; n < FieldInfos.Count; n++)
                                                        {
                                                            // p marks the start of the current value. A C field
                                                            // counts as text only if the delimiter stands at p;
                                                            // its value then runs to the next delimiter that is
                                                            // followed by a comma, or, for the last field, to
                                                            // the closing delimiter at the end of the line.
                                                            // Other values end at the next comma or at the end
                                                            // of the line. Example with delimiter \ and fields
                                                            // C, N, L: the line \ab,c\,12,T yields "ab,c", "12"
                                                            // and "1".
                                                            bool Text = FieldInfos[n].FieldType == "C" && string.CompareOrdinal(Line_Content, p, DBCopyDelimeter, 0, DBCopyDelimeter.Length) == 0;
                                                            if (Text) p += DBCopyDelimeter.Length;
                                                            e = !Text ? Line_Content.IndexOf(',', p) : n < FieldInfos.Count - 1 ? Line_Content.IndexOf(DBCopyDelimeter + ",", p, StringComparison.Ordinal) : -1;
                                                            if (e < 0) e = Text ? Line_Content.Length - DBCopyDelimeter.Length : Line_Content.Length;
                                                            string Value = Line_Content.Substring(p, e - p);
                                                            // p moves past the value, the closing delimiter for
                                                            // text, and the comma.
                                                            p = e + (Text ? DBCopyDelimeter.Length : 0) + 1;
                                                            if (FieldInfos[n].FieldType == "L") Value = Value == "T" ? "1" : Value == "F" ? "0" : Value;
                                                            sqlCmd.Parameters.AddWithValue("@p" + n, Text || Value.Length > 0 ? Value : (object)DBNull.Value);
                                                        }
                                                        sqlConn.Open();
                                                        sqlCmd.ExecuteNonQuery();
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    SCStd.WriteSCErrorLog(ex, SaveString);
                                                }
                                            }
                                        }
                                        s1.Close();
                                        s1 = null;
                                        // A second pass over the DBF records via GoTop, EoF and
                                        // Skip copies LEGSATZUNG into the rows just inserted,
                                        // matched by unique ID and CODE_NR; an empty value leaves
                                        // its row untouched. The values are written into the SQL
                                        // text with single quotes doubled.
                                        tmpDB.GetType().InvokeMember("GoTop", BindingFlags.InvokeMethod, null, tmpDB, null);
                                        //Bei Objektwechsler keine Legende vorhanden eine Legende durch den ersten Satz erzeugen.
                                        Object[] paraCodeNr = { "CODE_NR" };
                                        Object[] paraLegsatzung = { "LEGSATZUNG" };
                                        while (!(bool)tmpDB.GetType().InvokeMember("EoF", BindingFlags.GetProperty, null, tmpDB, null))
                                        {
                                            string CNr = (string)tmpDB.GetType().InvokeMember("FieldGet", BindingFlags.GetProperty, null, tmpDB, paraCodeNr);
                                            string Legsatz = (string)tmpDB.GetType().InvokeMember("FieldGet", BindingFlags.GetProperty, null, tmpDB, paraLegsatzung);
                                            if (Legsatz.Length > 0)
                                            {
                                                string s3 = "update OBJEKTE set LEGSATZUNG='" + Legsatz.Replace("'", "''") + "' where UNIQUEID='" + m_CurUniqueID.Replace("'", "''") + "' and CODE_NR='" + (CNr ?? string.Empty).Replace("'", "''") + "'";
                                                sqlDB.Execute(s3);
                                            }
                                            tmpDB.GetType().InvokeMember("Skip", BindingFlags.InvokeMethod, null, tmpDB, null);
                                        }
                                        sqlDB = null;
                                        tmpDB.GetType().InvokeMember("Close", BindingFlags.InvokeMethod, null, tmpDB, null);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    SCStd.WriteSCErrorLog(ex, "Lese SCDBServer");
                                }
                                obj = null;
                            }
                            catch (Exception ex2)
                            {
                                SCStd.WriteSCErrorLog(ex2, "Instantiate SCDBServer " + SourceFoxpro);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        SCStd.WriteSCErrorLog(ex, "Fehler beim Objektimport");
                    }
                }
                //Vorschaudateien kopieren
                string PreviewDir = SCStd.GetDataDir() + "GFK\\PREVIEWS\\" + m_CurUniqueID;
                string s_tmpFile;
                // Preview drawings are copied only if the preview folder for this unique ID
                // already exists. Each name from PreviewNames becomes name.dwg in both folders,
                // and IsInsideDirectory skips any name whose resolved path would lie outside the
                // temp or preview folder.
                if (System.IO.Directory.Exists(PreviewDir))
                {
                    foreach (string s in PreviewNames)
                    {
                        s_tmpFile = Path.Combine(TmpDir, s + ".dwg");
                        string s_destFile = Path.Combine(PreviewDir, s + ".dwg");
                        if (!IsInsideDirectory(TmpDir, s_tmpFile) || !IsInsideDirectory(PreviewDir, s_destFile))
                            continue;
                        File.Copy(s_tmpFile, s_destFile, true);
                    }
                }
                //GFK-Dateien
                string[] gfkFiles = System.IO.Directory.GetFiles(TmpDir, "*.DWG", SearchOption.TopDirectoryOnly);
                // All top-level .DWG files of the archive go to the GFK data folder, .LIN files to
                // LIN and .PAT files to PAT, overwriting files of the same name. GetFiles already
                // returns full paths, and Path.Combine returns a rooted second argument unchanged,
                // so the source is the found file itself.
                string gfkPath = SCStd.GetDataDir() + "GFK";
                foreach (string s in gfkFiles)
                {
                    System.IO.File.Copy(Path.Combine(TmpDir, s), Path.Combine(gfkPath, Path.GetFileName(s)), true);
                }
                //LIN-Dateien
                string[] LinFiles = System.IO.Directory.GetFiles(TmpDir, "*.LIN", SearchOption.TopDirectoryOnly);
                string linPath = SCStd.GetDataDir() + "LIN";
                foreach (string s in LinFiles)
                {
                    System.IO.File.Copy(Path.Combine(TmpDir, s), Path.Combine(linPath, Path.GetFileName(s)), true);
                }
                //PAT-Dateien
                string[] PatFiles = System.IO.Directory.GetFiles(TmpDir, "*.PAT", SearchOption.TopDirectoryOnly);
                string patPath = SCStd.GetDataDir() + "PAT";
                foreach (string s in PatFiles)
                {
                    System.IO.File.Copy(Path.Combine(TmpDir, s), Path.Combine(patPath, Path.GetFileName(s)), true);
                }
                //TMP-Verzeichnis löschen

                try
                {
                    // A failure to remove the temp folder is only logged and does not undo the
                    // import.
                    System.IO.Directory.Delete(TmpDir, true);
                }
                catch (Exception ex)
                {
                    SCStd.WriteSCErrorLog(ex, "Fehler beim Löschen des TMP-Verzeichnisses " + TmpDir);
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Objektimport aus " + FileName);
            }



            // These steps run outside the try, so the tree is rebuilt from the database even after
            // a failed import. The binding source is closed, the data reloaded and the tree built;
            // then the node whose Tag equals NewCode is selected and scrolled into view before the
            // binding source is set up again.
            CloseBindingSource();
            InitDBObjekte();
            BuildTreeViewItems();
            if (NewCode != string.Empty)
            {
                try
                {
                    TreeNode foundNode = (from x in treeViewObjects.Descendants() where x.Tag as string == NewCode select x).FirstOrDefault();
                    if (foundNode != null)
                    {
                        treeViewObjects.SelectedNode = foundNode;
                        treeViewObjects.SelectedNode.EnsureVisible();
                    }
                }
                catch (Exception ex)
                {
                    SCStd.WriteSCErrorLog(ex, "Fehler bei der Selektion von " + NewCode);
                }
            }
            InitBindingSource();
        }


        /// <summary>
        /// Resolves both paths to absolute form and checks that the path starts with the base plus
        /// exactly one separator, ignoring case. The added separator keeps a sibling such as
        /// C:\Tmp2\x.dwg from matching the base C:\Tmp, and a name like ..\x.dwg resolves outside
        /// the base and returns false.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        private void buttonSave_EnabledChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// While the profile box has focus, m_IsInitializing is true exactly when buttonSave is
        /// disabled; leaving the box sets it back to false.
        /// </summary>
        private void comboBoxProfiles_Enter(object sender, EventArgs e)
        {
            m_IsInitializing = !buttonSave.Enabled;
        }

        private void comboBoxProfiles_Leave(object sender, EventArgs e)
        {
            m_IsInitializing = false;
        }

        /// <summary>
        /// The menu entry runs the same code as the duplicate button.
        /// </summary>
        private void duplizierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.buttonDuplicate_Click(sender, e);
        }

        /// <summary>
        /// Stores the current selection before it changes, so OldSelectedNode still refers to the
        /// previous node once the new one is selected.
        /// </summary>
        private void treeViewObjects_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            OldSelectedNode = treeViewObjects.SelectedNode;
        }

        /// <summary>
        /// Instead of staying maximized, the form is set back to normal state, placed at the
        /// top-left corner and sized to its parent's client area. It reads this.Parent, so it needs
        /// a parent control.
        /// </summary>
        private void dlgObjectManagment_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
                this.Location = new Point(0, 0);
                this.Size = new Size(this.Parent.ClientSize.Width, this.Parent.ClientSize.Height);
            }
        }
    }
}
