/*
 * Shows a small progress dialog while copying every file from a source folder into a destination
 * folder on a background thread. Loading the form sets the progress bar maximum to the expected
 * file count and starts the worker thread. After each file the worker calls updateGraphics, which
 * marshals to the UI thread through Invoke. When the loop ends or fails, the worker sets
 * DialogResult on the UI thread, which closes the dialog if it was shown with ShowDialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
namespace SetupLauncher
{
	public class CopiaFileInCorso : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lbl_filename;
		/// <summary>
		/// The expected number of files, used both as the progress bar maximum and as the divisor
		/// for the percentage text.
		/// </summary>
		private int nfiletocopy;
		private string source,dest;
        private System.Windows.Forms.Label lbl_progress;
        /// <summary>
        /// Written by the worker thread and read by SafeUpdateGraphics on the UI thread. Invoke
        /// waits for each read to finish, so every value is shown before the next one is written.
        /// </summary>
        private String current_lbl_filename = "...";
        private int current_progress = 0;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CopiaFileInCorso(int nfiletocopy,string source,string dest,string title)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text=title;
			this.nfiletocopy	= nfiletocopy;
			this.source			= source;
			this.dest			= dest;
		}
		
		public void SetProgressbarMaxValue(int max)
		{
            this.progressBar1.Maximum = max;	
		}

        public void updateGraphics(String lbl_filename, int progress)
        {
            current_lbl_filename = lbl_filename;
            current_progress = progress;
            // Invoke is synchronous, so the copy thread blocks until this UI update has run.
            this.Invoke(new EventHandler(SafeUpdateGraphics));
        }

        private void SafeUpdateGraphics(object sender, EventArgs e)
        {
            try
            {
                this.lbl_filename.Text = current_lbl_filename;
                // The percentage is files copied over the expected count; for example, 3 of 8
                // gives 37.5%. With nfiletocopy at 0 the double division gives infinity or NaN
                // instead of throwing.
                Double percentage = (double)current_progress / (double)this.nfiletocopy * 100d;
                lbl_progress.Text = Convert.ToString(Math.Round(percentage, 3)) + "%";
                // Once the bar is full, the filename label resets instead of stepping further.
                // Each PerformStep adds the Step of 1, one per copied file.
                if (progressBar1.Value == progressBar1.Maximum)
                {
                    this.lbl_filename.Text = "...";
                }
                else
                {
                    this.progressBar1.PerformStep();
                }
            }
            catch (Exception ex)
            {
                // Errors raised while updating are shown in a message box and are not passed back
                // to the copy thread.
                MessageBox.Show(this, ex.ToString(), "Setuplauncher - Internet Upgrade");
            }
        }

        private void setProgressBarMaxValue(int max)
        {
            this.progressBar1.Maximum = max;
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_filename = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbl_progress = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(385, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Coping file:";
            // 
            // lbl_filename
            // 
            this.lbl_filename.Location = new System.Drawing.Point(20, 32);
            this.lbl_filename.Name = "lbl_filename";
            this.lbl_filename.Size = new System.Drawing.Size(372, 16);
            this.lbl_filename.TabIndex = 1;
            this.lbl_filename.Text = "...";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(84, 56);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(308, 12);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 2;
            // 
            // lbl_progress
            // 
            this.lbl_progress.Location = new System.Drawing.Point(20, 56);
            this.lbl_progress.Name = "lbl_progress";
            this.lbl_progress.Size = new System.Drawing.Size(61, 16);
            this.lbl_progress.TabIndex = 3;
            this.lbl_progress.Text = "0%";
            // 
            // CopiaFileInCorso
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(402, 80);
            this.ControlBox = false;
            this.Controls.Add(this.lbl_progress);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lbl_filename);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CopiaFileInCorso";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Internet Upgrade";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.CopiaFileInCorso_Load);
            this.ResumeLayout(false);
        }
		#endregion

        private void CopiaFileInCorso_Load(object sender, EventArgs e)
        {
            // The maximum is set before the thread starts, so the first PerformStep is measured
            // against the file count.
            SetProgressbarMaxValue(nfiletocopy);
            // The copy runs off the UI thread so the form can repaint. A new Thread is foreground
            // by default, so the process waits for the copy to finish.
            System.Threading.Thread t = new System.Threading.Thread(new ThreadStart(CopyFileIUpgrade));
            t.Start();

        }
        public void CopyFileIUpgrade()
        {
            // dest is created if missing; nothing is copied when source does not exist or dest
            // cannot be made. The dialog closes when the copy ends: OK when every file was copied,
            // else Abort.
            DialogResult result = DialogResult.Abort;
            if (!Directory.Exists(dest))
            {
                try
                {
                    Directory.CreateDirectory(dest);
                }
                catch (Exception x1)
                {
                    // A creation error is only shown. The existence check below then skips the
                    // copy, and the dialog ends with Abort.
                    this.Invoke(new MethodInvoker(() => MessageBox.Show(this, x1.ToString())));
                }
            }
            if (Directory.Exists(source) && Directory.Exists(dest))
            {
                DirectoryInfo x = new DirectoryInfo(source);

                try
                {
                    int i = 0;
                    // Copies only the files directly in the folder, not subfolders. The true
                    // argument overwrites existing files of the same name.
                    foreach (FileInfo m in x.GetFiles())
                    {
                        m.CopyTo(Path.Combine(dest, m.Name), true);
                        i++;
                        this.updateGraphics(m.Name, i);
                        Thread.Sleep(10);

                    }
                    
                    // Reached only if every file was copied; an exception part way through leaves
                    // result as Abort.
                    result = DialogResult.OK;
                }
                catch (Exception x2)
                {
                    this.Invoke(new MethodInvoker(() => MessageBox.Show(this, x2.ToString())));
                }
            }
            // Set on the UI thread, this closes the dialog shown by ShowDialog.
            this.Invoke(new MethodInvoker(() => this.DialogResult = result));
        }
	}
}
