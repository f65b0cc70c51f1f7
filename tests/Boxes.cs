/*
 * A WinForms timer checks every 100 ms for visible modal forms: message boxes are logged and
 * closed with the given answer, and any other form goes to the callback on each tick until
 * something closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>Answers every message box shown while it lives and records "caption|text"; hands other modal forms to <c>other</c>.</summary>
    sealed class Boxes : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        readonly Timer t = new Timer { Interval = 100 };

        public Boxes(DialogResult answer = DialogResult.OK, Action<Form> other = null)
        {
            t.Tick += (s, e) =>
            {
                // The snapshot is needed because closing a form changes OpenForms during the loop.
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (f.GetType().Name != "MessageBoxForm") { other?.Invoke(f); continue; }
                    // The box text comes from a private field read by reflection.
                    Seen.Add(f.Text + "|" + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.DialogResult = answer;
                }
            };
            t.Start();
        }

        public void Dispose() => t.Dispose();
    }
}
