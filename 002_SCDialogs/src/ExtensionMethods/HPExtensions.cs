/*
 * Recursive helpers for WinForms trees. GetAll walks a control's nested Controls collections and
 * keeps controls whose runtime type equals the given type. The two Descendants overloads flatten a
 * TreeView or a TreeNode into every node below it.
 */
using SCStandard;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Data;
using System;
using System.Windows.Forms;
using SelveDor;
using HPControls;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using ComboBox = System.Windows.Forms.ComboBox;
using ListBox = System.Windows.Forms.ListBox;
using static System.Windows.Forms.DataFormats;
using System.Linq.Expressions;
using TreeView = System.Windows.Forms.TreeView;


namespace ExtensionMethods
{
  public static class HPExtensions
  {

    #region Winforms 
    public static IEnumerable<Control> GetAll(this Control control, Type type)
    {
      var controls = control.Controls.Cast<Control>();
      // The test is an exact GetType() match, so controls of derived types are left out. On each
      // level, the deeper results come before that level's own children.
      return controls.SelectMany(ctrl => ctrl.GetAll(type)).Concat(controls).Where(c => c.GetType() == type);
    }
    public static IEnumerable<TreeNode> Descendants(this TreeView treeView)
    {
      var nodes = treeView.Nodes.Cast<TreeNode>();

      // This returns all levels, not only the root nodes. A node's subtree comes before its
      // siblings in the sequence.
      return nodes.SelectMany(node => node.Descendants()).Concat(nodes);
    }

    public static IEnumerable<TreeNode> Descendants(this TreeNode treeNode)
    {
      var nodes = treeNode.Nodes.Cast<TreeNode>();

      return nodes.SelectMany(node => node.Descendants()).Concat(nodes);
    }
    #endregion
  }
}
