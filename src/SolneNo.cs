/*
 * Drives the export form. Start and Stop each call SyncProcess on a new thread and then update the
 * buttons and status image through the Set* helpers. Those helpers re-invoke themselves on the UI
 * thread when called from elsewhere. The status label is updated the same way from the export
 * thread's event. Closing the form stops all processes, and minimizing hides the window until the
 * tray icon is clicked.
 */
using System;
using System.Threading;

using System.Windows.Forms;

namespace SolneNo
{
	public partial class SolneNo : Form
	{
		#region Controls' handler (delegates, event handlers, etc.) ----------
		
		private delegate void SetBtnStartExportKmlDelegate(bool status);
		/// <summary>
		/// When called from a worker thread, this method re-invokes itself on the control's thread.
		/// The second call sees InvokeRequired false and sets Enabled. The other Set* helpers below
		/// work the same way.
		/// </summary>
		private void SetBtnStartExportKml(bool status)
		{
			if (btnStartExportKml.InvokeRequired)
				btnStartExportKml.Invoke(new SetBtnStartExportKmlDelegate(SetBtnStartExportKml), status);
			else
				btnStartExportKml.Enabled = status;
		}
		
		private delegate void SetBtnStopExportKmlDelegate(bool status);
		private void SetBtnStopExportKml(bool status)
		{
			if (btnStopExportKML.InvokeRequired)
				btnStopExportKML.Invoke(new SetBtnStopExportKmlDelegate(SetBtnStopExportKml), status);
			else
				btnStopExportKML.Enabled = status;
		}


        private delegate void SetLblExportDelegate(string status);
        /// <summary>
        /// Called through syncprocess_ChangeExportKml from the export thread, so it is usually
        /// marshalled. It shows either the last upload error or the time of a successful round.
        /// </summary>
        private void SetLblExport(string status)
        {
            if (lblExportKML.InvokeRequired)
                lblExportKML.Invoke(new SetLblExportDelegate(SetLblExport), status);
            else
                lblExportKML.Text = status;
        }

		private delegate void SetExportKmlRunningDelegate();
		private void SetExportKmlRunning()
		{
			if (pictureBox1.InvokeRequired)
				pictureBox1.Invoke(new SetExportKmlRunningDelegate(SetExportKmlRunning));
			else
				pictureBox1.Image = global::SolneNo.Properties.Resources.ADisputar;
		}
		
		private delegate void SetExportKmlStoppedDelegate();
		private void SetExportKmlStopped()
		{
			if (pictureBox1.InvokeRequired)
				pictureBox1.Invoke(new SetExportKmlStoppedDelegate(SetExportKmlStopped));
			else
				pictureBox1.Image = global::SolneNo.Properties.Resources.Terminado;
		}
		
		#endregion
		
		#region Controls' event -------------------

        /// <summary>
        /// The setter multiplies by 1000, so the default 18000 seconds becomes 18,000,000 ms. The
        /// running loop reads the new value at its next sleep, not during the current one.
        /// </summary>
        private void nupTimeExport_ValueChanged(object sender, EventArgs e)
        {
            syncprocess.TimeoutExport = (int)nupTimeExport.Value;
        }

        /// <summary>
        /// stop may wait up to 5 seconds in Join, so it runs off the UI thread to keep the form
        /// responsive.
        /// </summary>
        private void btnStopExportKML_Click(object sender, EventArgs e)
        {
            System.Threading.Thread T = new System.Threading.Thread(() =>
            {
                try
                {
                    // stop returns false when no export is registered; the buttons and image are
                    // then left unchanged.
                    if (syncprocess.stop(SyncProcess.Process.Export))
                    {
                        this.SetBtnStartExportKml(true);
                        this.SetBtnStopExportKml(false);
                        this.SetExportKmlStopped();

                    }
                }
                catch (Exception exc)
                {
                    // The message box is shown from the worker thread, not the form's thread.
                    MessageBox.Show(exc.Message);
                }
            });

            T.Start();
        }

        #endregion


        private void btnStartExportKml_Click(object sender, EventArgs e)
        {
            // The spin box is read here, on the UI thread, not on the worker thread.
            int timeout = (int)nupTimeExport.Value;
            System.Threading.Thread T = new System.Threading.Thread(() =>
            {
                try
                {
                    // start returns false if an export is already registered, so a second click
                    // changes nothing.
                    if (syncprocess.start(SyncProcess.Process.Export, timeout))
                    {
                        this.SetBtnStartExportKml(false);
                        this.SetBtnStopExportKml(true);
                        this.SetExportKmlRunning();
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                }
            });

            T.Start();
        }

        /// <summary>
        /// Stops the export thread before the form closes, so the loop does not go on raising
        /// events after the form is gone.
        /// </summary>
        private void SolneNo_FormClosing(object sender, FormClosingEventArgs e)
        {
            syncprocess.stopAll();
        }

    

        /// <summary>
        /// The window is hidden on minimize and shown again by notifyIcon1_MouseClick. The balloon
        /// is requested for 3000 ms.
        /// </summary>
        private void SolneNo_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
                this.notifyIcon1.ShowBalloonTip(3000);
            }
        }
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Wired to Load in the designer but does nothing.
        /// </summary>
        private void SolneNo_Load(object sender, EventArgs e)
        {

        }
    }
}
