/*
 * A viewer window that shows one picture in an embedded image viewer and is kept alive between
 * uses: closing only hides it, and isShow records whether it is shown. Callers pass an
 * Exifinf.ExifinfClass to SetPath, which loads the small picture path when that file exists and
 * otherwise the full picture path. The menu item opens the loaded file with its associated
 * program.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace zaltaDor
{
	public class picForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Every hide path here sets this false, and nothing in this class sets it true, so code
        /// that shows the form must set it.
        /// </summary>
        public bool isShow = false;
        public Exifinf.ExifinfClass EC = null;
        private KaiwaProjects.KpImageViewer imageViewer = null;
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem openFileMenuItem;
        private System.Windows.Forms.Panel viewerPanel;

        public void SetPath(Exifinf.ExifinfClass ec)
        {
            EC=ec;
            // Falls back to PicPath when SmallPicPath is null or names a missing file. PicPath
            // itself is not checked for existence.
            if(ec.EP.SmallPicPath!=null && System.IO.File.Exists(ec.EP.SmallPicPath)) 
            {
                try
                {
                    imageViewer.ImageFile = ec.EP.SmallPicPath;
                }
                catch(Exception e){
                    // On a load failure the title shows the file name and only the first line of
                    // the exception text, cut at the first carriage return.
                    this.Text = EC.Path.fGetname(EC.EP.SmallPicPath) + " - "+e.ToString().Split('\r')[0];
                }
            }
            else
            {
                try
                {
                    imageViewer.ImageFile=ec.EP.PicPath;
                }
                catch(Exception e)
                {
                    this.Text = EC.Path.fGetname(EC.EP.PicPath) + " - "+e.ToString().Split('\r')[0];
                }
            }
        }

        public picForm()
        {
            InitializeComponent();
        }
        
        private void HideForm_Click(object a,EventArgs b)
        {
            isShow=false;
            this.Hide();
        }
       
        public void fHide()
        {
            isShow=false;
            this.Hide();
        }
        
        private void picForm_FormClosing(object a,FormClosingEventArgs b)
        {
            // Cancelling the close keeps the form and its viewer for reuse; the form is only
            // hidden.
            b.Cancel=true;
            isShow=false;
            this.Hide();
        }

        private void openFileMenuItem_Click(object a,EventArgs b)
        {
            // With no image loaded there is no file to open.
            if(imageViewer.ImageFile==null) return;
            
            OpenFolderAndSelectFile(imageViewer.ImageFile);
        }
        
        public void OpenFolderAndSelectFile(string fileFullName)
		{
			try{
				// Starts the file itself with the Open verb, which launches the program associated
				// with its type rather than a folder window. A start failure is shown in a message
				// box.
				System.Diagnostics.Process p=new System.Diagnostics.Process();
				p.StartInfo.FileName=fileFullName;
				p.StartInfo.Verb="Open";
				p.StartInfo.WindowStyle=System.Diagnostics.ProcessWindowStyle.Normal;
				p.Start();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}
        
		protected override void Dispose( bool disposing )
		{
                 if(disposing && components != null)
            {
                components.Dispose();
            }
            
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			imageViewer = new KaiwaProjects.KpImageViewer();
			menuStrip = new System.Windows.Forms.MenuStrip();
			openFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			viewerPanel = new System.Windows.Forms.Panel();
			menuStrip.SuspendLayout();
			viewerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageViewer
			// 
			imageViewer.Cursor = System.Windows.Forms.Cursors.SizeAll;
			imageViewer.EnableKeyboard = false;
			imageViewer.EnableMouse = false;
			imageViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			imageViewer.Image = null;
			imageViewer.ImageFile = null;
			imageViewer.Location = new System.Drawing.Point(0, 0);
			imageViewer.LoadImageControlValue = false;
			imageViewer.Name = "imageViewer";
			imageViewer.Size = new System.Drawing.Size(492, 359);
			imageViewer.TabIndex = 0;
			// 
			// menuStrip
			// 
			menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFileMenuItem});
			menuStrip.Location = new System.Drawing.Point(0, 0);
			menuStrip.Name = "menuStrip";
			menuStrip.Size = new System.Drawing.Size(492, 25);
			menuStrip.TabIndex = 2;
			menuStrip.Text = "menuStrip1";
			// 
			// openFileMenuItem
			// 
			openFileMenuItem.Name = "openFileMenuItem";
			openFileMenuItem.Click += new System.EventHandler(openFileMenuItem_Click);
			// 
			// viewerPanel
			// 
			viewerPanel.Controls.Add(imageViewer);
			viewerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			viewerPanel.Location = new System.Drawing.Point(0, 25);
			viewerPanel.Name = "viewerPanel";
			viewerPanel.Size = new System.Drawing.Size(492, 359);
			viewerPanel.TabIndex = 3;
			// 
			// picForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 384);
			this.Controls.Add(viewerPanel);
			this.Controls.Add(menuStrip);
			this.Name = "picForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "图片浏览";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(picForm_FormClosing);
			menuStrip.ResumeLayout(false);
			menuStrip.PerformLayout();
			viewerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }
}
