using System;
using System.Drawing;
using System.Windows.Forms;
namespace SolneNo
{
    public partial class SolneNo : Form
    {
        private System.Windows.Forms.GroupBox grpExport;
        private System.Windows.Forms.Label lblExportKML;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnStopExportKML;
        private System.Windows.Forms.Button btnStartExportKml;
        private System.Windows.Forms.NumericUpDown nupTimeExport;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private SyncProcess syncprocess;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolneNo));
            this.grpExport = new System.Windows.Forms.GroupBox();
            this.lblExportKML = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnStopExportKML = new System.Windows.Forms.Button();
            this.btnStartExportKml = new System.Windows.Forms.Button();
            this.nupTimeExport = new System.Windows.Forms.NumericUpDown();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.grpExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupTimeExport)).BeginInit();
            this.SuspendLayout();
            // 
            // grpExport
            // 
            this.grpExport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.grpExport.Controls.Add(this.lblExportKML);
            this.grpExport.Controls.Add(this.label1);
            this.grpExport.Controls.Add(this.pictureBox1);
            this.grpExport.Controls.Add(this.btnStopExportKML);
            this.grpExport.Controls.Add(this.btnStartExportKml);
            this.grpExport.Controls.Add(this.nupTimeExport);
            this.grpExport.Location = new System.Drawing.Point(12, 12);
            this.grpExport.Name = "grpExport";
            this.grpExport.Size = new System.Drawing.Size(364, 64);
            this.grpExport.TabIndex = 1;
            this.grpExport.TabStop = false;
            this.grpExport.Text = "Base de dados para FTP";
            // 
            // lblExportKML
            // 
            this.lblExportKML.AutoSize = true;
            this.lblExportKML.Location = new System.Drawing.Point(186, 46);
            this.lblExportKML.Name = "lblExportKML";
            this.lblExportKML.Size = new System.Drawing.Size(10, 13);
            this.lblExportKML.TabIndex = 5;
            this.lblExportKML.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(125, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "segs";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SolneNo.Properties.Resources.Terminado;
            this.pictureBox1.Location = new System.Drawing.Point(7, 20);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(46, 24);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // btnStopExportKML
            // 
            this.btnStopExportKML.Enabled = false;
            this.btnStopExportKML.Location = new System.Drawing.Point(266, 20);
            this.btnStopExportKML.Name = "btnStopExportKML";
            this.btnStopExportKML.Size = new System.Drawing.Size(75, 23);
            this.btnStopExportKML.TabIndex = 0;
            this.btnStopExportKML.Text = "Stop";
            this.btnStopExportKML.UseVisualStyleBackColor = true;
            this.btnStopExportKML.Click += new System.EventHandler(this.btnStopExportKML_Click);
            // 
            // btnStartExportKml
            // 
            this.btnStartExportKml.Location = new System.Drawing.Point(185, 20);
            this.btnStartExportKml.Name = "btnStartExportKml";
            this.btnStartExportKml.Size = new System.Drawing.Size(75, 23);
            this.btnStartExportKml.TabIndex = 0;
            this.btnStartExportKml.Text = "Start";
            this.btnStartExportKml.UseVisualStyleBackColor = true;
            this.btnStartExportKml.Click += new System.EventHandler(this.btnStartExportKml_Click);
            // 
            // nupTimeExport
            // 
            this.nupTimeExport.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.nupTimeExport.Location = new System.Drawing.Point(68, 26);
            this.nupTimeExport.Maximum = new decimal(new int[] { 2147483, 0, 0, 0 });
            this.nupTimeExport.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.nupTimeExport.Name = "nupTimeExport";
            this.nupTimeExport.Size = new System.Drawing.Size(51, 20);
            this.nupTimeExport.TabIndex = 3;
            this.nupTimeExport.Value = new decimal(new int[] { 18000, 0, 0, 0 });
            this.nupTimeExport.ValueChanged += new System.EventHandler(this.nupTimeExport_ValueChanged);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon1.BalloonTipText = "Aplicação foi minimizada";
            this.notifyIcon1.BalloonTipTitle = "Sollatia DB FTP";
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // SolneNo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(389, 84);
            this.Controls.Add(this.grpExport);
            this.Name = "SolneNo";
            this.Text = "SolneNo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SolneNo_FormClosing);
            this.Load += new System.EventHandler(this.SolneNo_Load);
            this.Resize += new System.EventHandler(this.SolneNo_Resize);
            this.grpExport.ResumeLayout(false);
            this.grpExport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupTimeExport)).EndInit();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components = null;

        public SolneNo()
        {
            InitializeComponent();
            
            syncprocess = new SyncProcess();
            syncprocess.ChangeExportKml += new SyncProcess.ChangingExportKMLHandler(syncprocess_ChangeExportKml);
        }

        private void syncprocess_ChangeExportKml(object sender, CustomEventArgs ca)
        {
            this.SetLblExport(ca.Message());
        }
    }
}
