/*
 * Form subclass that only stores a FixedFont flag, false by default.
 */
using System.Windows.Forms;

public class HPForm : Form
{
    bool _FixedFont = false;
    public bool FixedFont
    {
        get { return _FixedFont; }
        set { _FixedFont = value; }
    }
}
