/*
 * Shows licence modules and the users currently holding them, as one tree. The constructor first
 * reads the data directory from the registry. It then reads the module keys from licence.ini into
 * child nodes of a single "Module" root, and finally adds, under each module, one user node per
 * matching "*.net" file. The Refresh button rebuilds only the user nodes; the module list is read
 * once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.Win32;


namespace Userlist
{
  public partial class Form1 : Form
  {
    /// <summary>
    /// Data directory (registry value plus "/DBK") holding licence.ini and the "*.net" files; set
    /// once in the constructor.
    /// </summary>
    private string _cDir;

    public Form1()
    {
      InitializeComponent();
      // Must run first: both tree builders use _cDir, and MakeUserItems needs the module nodes
      // built by MakeModuleItems.
      ReadWorkDir();
      Text = Properties.Resources.Name + " " + Properties.Resources.Version + " Lizenznutzung";
      MakeModuleItems();
      MakeUserItems();
    }

    private void pbRefresh_Click(object sender, EventArgs e)
    {
      MakeUserItems();
    }

    private void MakeUserItems()
    {
      // Files match the module node's Name (its description) as prefix, e.g. Name "Basis" matches
      // "Basis01.net"; each becomes a child showing owner and creation time.
      foreach (TreeNode TN in treeView1.Nodes[0].Nodes)
      {
        TN.Nodes.Clear();
        string[] cFiles = System.IO.Directory.GetFiles(_cDir, TN.Name + "*.net", System.IO.SearchOption.TopDirectoryOnly);
        foreach (string cFile in cFiles)
        {
          string cOwner;
          try
          {
            FileSecurity cFS = System.IO.File.GetAccessControl(cFile);
            IdentityReference cIDRef = cFS.GetOwner(typeof (System.Security.Principal.SecurityIdentifier));
            IdentityReference cID = cIDRef.Translate(typeof (System.Security.Principal.NTAccount));
            cOwner = cID.Value;
          }
          catch (PlatformNotSupportedException) // Mono: no ACLs, the owner comes from the file's uid
          {
            cOwner = new Mono.Unix.UnixFileInfo(cFile).OwnerUser.UserName;
          }

          string cText = cOwner + " (Lizenz belegt seit " + System.IO.File.GetCreationTime(cFile) + ")";
          TreeNode cTN = TN.Nodes.Add(cText);
          cTN.ImageIndex = 7;
        }
      }
      treeView1.ExpandAll();
    }

    private void MakeModuleItems()
    {
      // With a null key, the API writes all key names of the section into the buffer, each ended
      // by '\0'. Splitting on '\0' therefore leaves blank leftovers, which the loop skips.
      string cDescription = new string(' ', 1024);
      GetPrivateProfileString("KURZBEZEICHNUNG", null, null, cDescription, 1024,
                              _cDir + "\\licence.ini");
      List<string> cModList = new List<string>(cDescription.Split('\0'));
      treeView1.Nodes.Clear();
      treeView1.Nodes.Add("Module                         ");
      treeView1.Nodes[0].NodeFont = new Font(treeView1.Font, treeView1.Font.Style | FontStyle.Bold);
      treeView1.Nodes[0].Text += String.Empty + String.Empty + String.Empty;

      cDescription = new string(' ', 256);
      // Counts every split entry, blanks included: keys "A","B" get images 1 and 2.
      int i = 0;
      foreach (string cModItem in cModList)
      {
        i++;
        if (cModItem.Trim().Length > 0)
        {
          GetPrivateProfileString("KURZBEZEICHNUNG", cModItem, null, cDescription, 256,
                                  _cDir + "\\LICENCE.INI");
          cDescription = cDescription.Trim();
          // The value ends at '\0' inside the space-filled buffer.
          if (cDescription.IndexOf('\0') > 0)
          {
            cDescription = cDescription.Substring(0, cDescription.IndexOf('\0')); 
          }
          // The node key (Name) is the description, used by MakeUserItems as the file prefix; the
          // displayed text is the INI key.
          TreeNode tN = treeView1.Nodes[0].Nodes.Add(cDescription.Trim(), cModItem);
          tN.Name = cDescription.Trim();
          tN.ImageIndex = i;
          // The API writes into the passed string, so each call needs a fresh 256-character
          // buffer.
          cDescription = new string(' ', 256);
        }
      }
    }


    [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

    private void ReadWorkDir()
    {
      RegistryKey cKeyMachine = Registry.LocalMachine;
      // The path is built from resource Name and Name+Version under the 32-bit registry view.
      RegistryKey cKey = cKeyMachine.OpenSubKey(@"Software\Wow6432Node\braraVia\"+Properties.Resources.Name+@"\"+Properties.Resources.Name+Properties.Resources.Version);
      _cDir = (string) cKey.GetValue("SCLic_DataDir")+@"/DBK";
    }

    private void pbClose_Click(object sender, EventArgs e)
    {
      Close();
    }
  }
}
