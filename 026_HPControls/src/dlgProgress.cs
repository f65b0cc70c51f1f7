/*
 * Progress dialog with an info label, a public progress bar and a cancel button that asks an
 * assigned BackgroundWorker to stop. Cancel stays disabled until EnablePBCancel(true).
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace HPControls
{
    public partial class dlgProgress : Form
    {
        /// <summary>
        /// Must be assigned before cancelling is enabled, because the cancel handler uses it
        /// directly.
        /// </summary>
        public BackgroundWorker oWorker;

        public dlgProgress()
        {
            InitializeComponent();
            pbCancel.Enabled = false;
            
           
        }

        public void EnablePBCancel(bool lEnable)
        {
            pbCancel.Enabled = lEnable;
        }

        public string _cInfo
        {
            get { return this.ftInfo.Text; }
            set { this.ftInfo.Text = value; }
        }

        public string _cCaption
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        private void pbCancel_Click(object sender, EventArgs e)
        {
            // Cancel the asynchronous operation.
            if (this.oWorker.IsBusy)
                this.oWorker.CancelAsync();
        }

    }
}
