/*
 * Builds a small fixed-size settings dialog. It has a scale entry box with a unit label and three
 * yes/no drop-downs that default to "否". InitializeComponent creates and positions the controls.
 * It also connects the settings button click and the form's Load and FormClosing events to their
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CefSharp;
using Microsoft.Win32;
using yhDOM;
using ClosedXML.Excel;
using yhMath01;
using CefSharp.WinForms;
using zaltaDor.TOOL.z1;
using selsaNia;
namespace zaltaDor
{
    public partial class poseForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        WebGisMap wg;
        string[] fnpathss;
        bool timelyFlag = false;
        /// <summary>
        /// Starts at 1, which means no scaling until a scale factor is assigned.
        /// </summary>
        double postForm_scaleX = 1;
        static double static_postForm_scaleX;
        private System.Windows.Forms.Button settingButton;
        private System.Windows.Forms.Label singleAttributeLabel;
        private System.Windows.Forms.Label unitLabel;
        private System.Windows.Forms.Label scaleLabel;
        private System.Windows.Forms.ComboBox scaleComboBox;
        private System.Windows.Forms.ComboBox groupPatchComboBox;
        private System.Windows.Forms.ComboBox singleAttributeComboBox;
        private System.Windows.Forms.Label groupPatchLabel;
        private System.Windows.Forms.ComboBox mapNameComboBox;
        private System.Windows.Forms.Label mapNameLabel;
        /// <summary>
        /// Only builds the controls; no values are loaded until the Load event fires.
        /// </summary>
        public poseForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Components held in the container are released only on an explicit dispose, not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Layout is suspended while controls are added and resumed without an immediate relayout.
        /// The form icon comes from the form's resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(zaltaDor.poseForm));
            this.scaleComboBox = new System.Windows.Forms.ComboBox();
            this.scaleLabel = new System.Windows.Forms.Label();
            this.groupPatchComboBox = new System.Windows.Forms.ComboBox();
            this.singleAttributeComboBox = new System.Windows.Forms.ComboBox();
            this.groupPatchLabel = new System.Windows.Forms.Label();
            this.mapNameComboBox = new System.Windows.Forms.ComboBox();
            this.mapNameLabel = new System.Windows.Forms.Label();
            this.settingButton = new System.Windows.Forms.Button();
            this.singleAttributeLabel = new System.Windows.Forms.Label();
            this.unitLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // scaleComboBox
            // 
            this.scaleComboBox.FormattingEnabled = true;
            this.scaleComboBox.Location = new System.Drawing.Point(99, 14);
            this.scaleComboBox.Name = "scaleComboBox";
            this.scaleComboBox.Size = new System.Drawing.Size(145, 26);
            this.scaleComboBox.TabIndex = 48;
            this.scaleComboBox.Tag = "3";
            this.scaleComboBox.Text = "模数";
            // 
            // scaleLabel
            // 
            this.scaleLabel.BackColor = System.Drawing.Color.Transparent;
            this.scaleLabel.Location = new System.Drawing.Point(16, 15);
            this.scaleLabel.Name = "scaleLabel";
            this.scaleLabel.Size = new System.Drawing.Size(80, 23);
            this.scaleLabel.TabIndex = 49;
            this.scaleLabel.Text = "1cm=";
            this.scaleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupPatchComboBox
            // 
            this.groupPatchComboBox.FormattingEnabled = true;
            this.groupPatchComboBox.Items.AddRange(new object[] {
            "否",
            "是"});
            this.groupPatchComboBox.Location = new System.Drawing.Point(99, 71);
            this.groupPatchComboBox.Name = "groupPatchComboBox";
            this.groupPatchComboBox.Size = new System.Drawing.Size(145, 26);
            this.groupPatchComboBox.TabIndex = 48;
            this.groupPatchComboBox.Tag = "3";
            this.groupPatchComboBox.Text = "否";
            // 
            // singleAttributeComboBox
            // 
            this.singleAttributeComboBox.FormattingEnabled = true;
            this.singleAttributeComboBox.Items.AddRange(new object[] {
            "否",
            "是"});
            this.singleAttributeComboBox.Location = new System.Drawing.Point(99, 128);
            this.singleAttributeComboBox.Name = "singleAttributeComboBox";
            this.singleAttributeComboBox.Size = new System.Drawing.Size(145, 26);
            this.singleAttributeComboBox.TabIndex = 48;
            this.singleAttributeComboBox.Tag = "3";
            this.singleAttributeComboBox.Text = "否";
            // 
            // groupPatchLabel
            // 
            this.groupPatchLabel.Location = new System.Drawing.Point(37, 72);
            this.groupPatchLabel.Name = "groupPatchLabel";
            this.groupPatchLabel.Size = new System.Drawing.Size(70, 22);
            this.groupPatchLabel.TabIndex = 53;
            this.groupPatchLabel.Text = "群绘斑块：";
            this.groupPatchLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mapNameComboBox
            // 
            this.mapNameComboBox.FormattingEnabled = true;
            this.mapNameComboBox.Items.AddRange(new object[] {
            "否",
            "是"});
            this.mapNameComboBox.Location = new System.Drawing.Point(99, 99);
            this.mapNameComboBox.Name = "mapNameComboBox";
            this.mapNameComboBox.Size = new System.Drawing.Size(145, 26);
            this.mapNameComboBox.TabIndex = 48;
            this.mapNameComboBox.Tag = "3";
            this.mapNameComboBox.Text = "否";
            // 
            // mapNameLabel
            // 
            this.mapNameLabel.Location = new System.Drawing.Point(33, 100);
            this.mapNameLabel.Name = "mapNameLabel";
            this.mapNameLabel.Size = new System.Drawing.Size(63, 24);
            this.mapNameLabel.TabIndex = 54;
            this.mapNameLabel.Text = "以图名为：";
            this.mapNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // settingButton
            // 
            this.settingButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.settingButton.ForeColor = System.Drawing.Color.Black;
            this.settingButton.Location = new System.Drawing.Point(138, 159);
            this.settingButton.Name = "settingButton";
            this.settingButton.Size = new System.Drawing.Size(93, 29);
            this.settingButton.TabIndex = 20;
            this.settingButton.Tag = "1";
            this.settingButton.Text = "设置";
            this.settingButton.Click += new System.EventHandler(this.settingButton_Click);
            // 
            // singleAttributeLabel
            // 
            this.singleAttributeLabel.Location = new System.Drawing.Point(5, 129);
            this.singleAttributeLabel.Name = "singleAttributeLabel";
            this.singleAttributeLabel.Size = new System.Drawing.Size(98, 26);
            this.singleAttributeLabel.TabIndex = 53;
            this.singleAttributeLabel.Text = "显示单个属性：";
            this.singleAttributeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // unitLabel
            // 
            this.unitLabel.BackColor = System.Drawing.Color.Transparent;
            this.unitLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.unitLabel.ForeColor = System.Drawing.Color.Gray;
            this.unitLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.unitLabel.Location = new System.Drawing.Point(252, 14);
            this.unitLabel.Name = "unitLabel";
            this.unitLabel.Size = new System.Drawing.Size(43, 23);
            this.unitLabel.TabIndex = 55;
            this.unitLabel.Text = "地块";
            this.unitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // poseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(319, 202);
            this.Controls.Add(this.unitLabel);
            this.Controls.Add(this.scaleComboBox);
            this.Controls.Add(this.settingButton);
            this.Controls.Add(this.scaleLabel);
            this.Controls.Add(this.mapNameLabel);
            this.Controls.Add(this.groupPatchComboBox);
            this.Controls.Add(this.groupPatchLabel);
            this.Controls.Add(this.singleAttributeLabel);
            this.Controls.Add(this.mapNameComboBox);
            this.Controls.Add(this.singleAttributeComboBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(componentResourceManager.GetObject("$this.Icon")));
            this.Name = "poseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.bs_FormClosing);
            this.Load += new System.EventHandler(this.poseForm_Load);
            this.ResumeLayout(false);

        }
    }
}
