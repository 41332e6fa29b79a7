/*
 * A dialog that keeps a saved list of web image addresses and hands a chosen address to the main
 * form for download. On load it fills the list box from a text file beside the executable, and on
 * closing it rewrites that file from the list box, so the list box holds the working state between
 * the two. Clicking a list entry copies it into the address box. The download button passes that
 * box's text to Form1.OpenWebPicture after a basic emptiness check.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace zaltaDor
{
    public class OpenURL : System.Windows.Forms.Form
    {
        /// <summary>
        /// The owner form that receives the address chosen for download; set once by the
        /// constructor.
        /// </summary>
        private Form1 mainForm;
        private List<string> urlList = null;
        private string urlFilePath = null;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox newUrlTextBox;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Label newUrlLabel;
        private System.Windows.Forms.Label picUrlLabel;
        private System.Windows.Forms.TextBox picUrlTextBox;
        private System.Windows.Forms.ListBox urlListBox;
        private System.Windows.Forms.Button downloadButton;
        private System.Windows.Forms.Button returnButton;
        
        public OpenURL(Form1 f)
        {
            mainForm=f;
            InitializeComponent();
        }

        private void OpenURL_Load(object a,EventArgs b)
        {
            urlList=new List<string>();
            // The closing handler builds the same path again rather than reading this field, so a
            // change here must be repeated there.
            urlFilePath=Application.StartupPath + "\\.WebURL.txt";
            if(System.IO.File.Exists(urlFilePath))
            {
                string[] lines=System.IO.File.ReadAllLines(urlFilePath);
                for(int i=0;i<lines.Length;i++)
                {
                    if(lines[i].Length<7) continue;
                    if(lines[i].Substring(0,4).ToLower()=="http")
                    {
                        urlListBox.Items.Add(lines[i]);
                    }
                }
            }

        }

        private void OpenURL_FormClosing(object a,FormClosingEventArgs b)
        {
            try
            {
                // Truncating first means an empty list box leaves an empty file.
                System.IO.File.WriteAllText(Application.StartupPath + "\\.WebURL.txt","");
                for(int i=0;i<urlListBox.Items.Count;i++)
                {
                    // The first item overwrites the file and each later one is appended after a
                    // CRLF, giving one address per line with no trailing newline; for items A and
                    // B the file holds "A\r\nB".
                    if(i==0)
                        System.IO.File.WriteAllText(Application.StartupPath + "\\.WebURL.txt",urlListBox.Items[0].ToString());
                    else
                        System.IO.File.AppendAllText(Application.StartupPath + "\\.WebURL.txt","\r\n"+urlListBox.Items[i].ToString());
                }
            }
            catch(Exception e)
            {
                // A list file that cannot be written is reported and the dialog still closes.
                MessageBox.Show(e.Message);
            }
        }

        private void downloadButton_Click(object a,EventArgs b)
        {
            if(picUrlTextBox.Text.Length==0 || picUrlTextBox.Text.ToLower()=="http://" || picUrlTextBox.Text.ToLower()=="http:/"  ||picUrlTextBox.Text.ToLower()=="http:")
            {
                MessageBox.Show("请先输入有效的图片地址!");
                return;
            }
            mainForm.OpenWebPicture(picUrlTextBox.Text);
        }

        private void returnButton_Click(object a,EventArgs b)
        {
            Close();
        }

        private void addButton_Click(object a,EventArgs b)
        {
            // The same prefix check as the download button.
            if(newUrlTextBox.Text.Length==0 || newUrlTextBox.Text.ToLower()=="http://" || newUrlTextBox.Text.ToLower()=="http:/"  || newUrlTextBox.Text.ToLower()=="http:" )
            {
                MessageBox.Show("请先输入有效的图片地址!");
                return;
            }
            // The list is capped at 50 entries. Loading does not apply this cap, so a longer file
            // still loads in full.
            if(urlListBox.Items.Count>=50)
            {
                MessageBox.Show("最多只能保存50条网址!请先删除多余的网址.");
                return;
            }
            if(urlListBox.Items.IndexOf(newUrlTextBox.Text)>=0)
            {
                MessageBox.Show("此网址已经存在!");
                return;
            }
            urlListBox.Items.Add(newUrlTextBox.Text);
        }

        /// <summary>
        /// Removes the last entry rather than the selected one, and does nothing on an empty list.
        /// </summary>
        private void removeLastUrl_Click(object a,EventArgs b)
        {
            if(urlListBox.Items.Count>0) urlListBox.Items.RemoveAt(urlListBox.Items.Count-1);
        }

        private void urlListBox_MouseClick(object a,MouseEventArgs b)
        {
            // Ignores clicks that leave no selection, such as a click on an empty list.
            if(urlListBox.SelectedItem==null || urlListBox.SelectedItem.ToString().Length==0) return;
            picUrlTextBox.Text=urlListBox.SelectedItem.ToString();
        }

        protected override void Dispose(bool disposing)
        {
                 if(disposing && components != null)
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }
        private void InitializeComponent()
		{
            newUrlTextBox = new System.Windows.Forms.TextBox();
            addButton = new System.Windows.Forms.Button();
            removeButton = new System.Windows.Forms.Button();
            newUrlLabel = new System.Windows.Forms.Label();
            picUrlLabel = new System.Windows.Forms.Label();
            picUrlTextBox = new System.Windows.Forms.TextBox();
            urlListBox = new System.Windows.Forms.ListBox();
            downloadButton = new System.Windows.Forms.Button();
            returnButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // newUrlTextBox
            // 
            newUrlTextBox.Location = new System.Drawing.Point(137, 65);
            newUrlTextBox.Name = "newUrlTextBox";
            newUrlTextBox.Size = new System.Drawing.Size(216, 21);
            newUrlTextBox.TabIndex = 5;
            // 
            // addButton
            // 
            addButton.Location = new System.Drawing.Point(137, 95);
            addButton.Name = "addButton";
            addButton.Size = new System.Drawing.Size(45, 23);
            addButton.TabIndex = 1;
            addButton.Text = "添加";
            addButton.Click += new System.EventHandler(addButton_Click);
            // 
            // removeButton
            // 
            removeButton.Location = new System.Drawing.Point(188, 95);
            removeButton.Name = "removeButton";
            removeButton.Size = new System.Drawing.Size(45, 23);
            removeButton.TabIndex = 3;
            removeButton.Text = "删除";
            removeButton.Click += new System.EventHandler(removeLastUrl_Click);
            // 
            // newUrlLabel
            // 
            newUrlLabel.Location = new System.Drawing.Point(11, 65);
            newUrlLabel.Name = "newUrlLabel";
            newUrlLabel.Size = new System.Drawing.Size(112, 21);
            newUrlLabel.TabIndex = 7;
            newUrlLabel.Text = "新增或保存地址:";
            newUrlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picUrlLabel
            // 
            picUrlLabel.Location = new System.Drawing.Point(12, 23);
            picUrlLabel.Name = "picUrlLabel";
            picUrlLabel.Size = new System.Drawing.Size(73, 21);
            picUrlLabel.TabIndex = 7;
            picUrlLabel.Text = "图片网络地址:";
            picUrlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picUrlTextBox
            // 
            picUrlTextBox.Location = new System.Drawing.Point(12, 155);
            picUrlTextBox.Name = "picUrlTextBox";
            picUrlTextBox.Size = new System.Drawing.Size(210, 21);
            picUrlTextBox.TabIndex = 2;
            // 
            // urlListBox
            // 
            urlListBox.Location = new System.Drawing.Point(12, 195);
            urlListBox.Name = "urlListBox";
            urlListBox.Size = new System.Drawing.Size(209, 95);
            urlListBox.TabIndex = 4;
            urlListBox.MouseClick += new System.Windows.Forms.MouseEventHandler(urlListBox_MouseClick);
            // 
            // downloadButton
            // 
            downloadButton.Location = new System.Drawing.Point(12, 305);
            downloadButton.Name = "downloadButton";
            downloadButton.Size = new System.Drawing.Size(78, 23);
            downloadButton.TabIndex = 6;
            downloadButton.Text = "下载WEB图片";
            downloadButton.Click += new System.EventHandler(downloadButton_Click);
            // 
            // returnButton
            // 
            returnButton.Location = new System.Drawing.Point(146, 305);
            returnButton.Name = "returnButton";
            returnButton.Size = new System.Drawing.Size(75, 23);
            returnButton.TabIndex = 8;
            returnButton.Text = "返回";
            returnButton.Click += new System.EventHandler(returnButton_Click);
            // 
            // OpenURL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(239, 350);
            this.Controls.Add(this.returnButton);
            this.Controls.Add(this.downloadButton);
            this.Controls.Add(this.urlListBox);
            this.Controls.Add(this.picUrlTextBox);
            this.Controls.Add(this.picUrlLabel);
            this.Controls.Add(this.newUrlLabel);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.newUrlTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenURL";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "添加网络图片浏览";
            this.Load += new System.EventHandler(OpenURL_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(OpenURL_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
