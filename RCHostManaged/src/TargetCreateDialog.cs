/*
 * A modal form that collects a hostname, a port and an optional description for a new target. The
 * Create button checks the fields and sets DialogResult to OK, which closes the dialog. If a check
 * fails, it shows a warning and focuses the box at fault instead. The values are read back through
 * the Hostname, Description and Port properties, which read the text boxes directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RCHostManaged
{
    public class TargetCreateDialog : Form
    {
        private Label label1;
        private TextBox textBoxHostname;
        private Label label2;
        private TextBox textBoxPort;
        private Label label3;
        private TextBox textBoxDescription;
        private Button buttonCreateTarget;
        private Button buttonCancel;
        private Label label4;
        private IContainer components = null;

        public TargetCreateDialog()
        {
            InitializeComponent();
            // Prefills the port with 4223, the same default that Target uses.
            textBoxPort.Text = "4223";
        }

        private void buttonCreateTarget_Click(Object sender, EventArgs e)
        {
            if (Hostname.Length == 0)
            {
                MessageBox.Show("Please specify a valid hostname.", "Invalid Hostname", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textBoxHostname.Focus();
                return;
            }
            // Port returns 0 for any text that does not parse as a UInt16, so this check also
            // rejects empty input, letters, or "70000".
            if ((Port == 0) ||
                (Port > 65535))
            {
                MessageBox.Show("Please specify a valid port number (1-65536).", "Invalid Port", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textBoxPort.Focus();
                return;
            }

            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(Object sender, EventArgs e)
        {
            // The designer also gives the Cancel button DialogResult.Cancel, so this assignment
            // has the same outcome.
            DialogResult = DialogResult.Cancel;
        }

        public String Hostname
        {
            get
            {
                return (textBoxHostname.Text);
            }
        }

        public String Description
        {
            get
            {
                return (textBoxDescription.Text);
            }
        }

        public UInt16 Port
        {
            get
            {
                UInt16 PortValue = 0;
     
                // The TryParse result is ignored; on failure PortValue stays 0, which the Create
                // handler rejects.
                UInt16.TryParse(textBoxPort.Text, out PortValue);
                return (PortValue);
            }
        }

       
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose call, not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetCreateDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxHostname = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.buttonCreateTarget = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "IP Address or Hostname:";
            // 
            // textBoxHostname
            // 
            this.textBoxHostname.Location = new System.Drawing.Point(16, 30);
            this.textBoxHostname.Name = "textBoxHostname";
            this.textBoxHostname.Size = new System.Drawing.Size(235, 20);
            this.textBoxHostname.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(254, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Port:";
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(257, 30);
            this.textBoxPort.MaxLength = 5;
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(70, 20);
            this.textBoxPort.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 99);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(109, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Description (optional):";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Location = new System.Drawing.Point(16, 116);
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(308, 20);
            this.textBoxDescription.TabIndex = 6;
            // 
            // buttonCreateTarget
            // 
            this.buttonCreateTarget.Location = new System.Drawing.Point(157, 142);
            this.buttonCreateTarget.Name = "buttonCreateTarget";
            this.buttonCreateTarget.Size = new System.Drawing.Size(89, 23);
            this.buttonCreateTarget.TabIndex = 7;
            this.buttonCreateTarget.Text = "Create Target";
            this.buttonCreateTarget.UseVisualStyleBackColor = true;
            this.buttonCreateTarget.Click += new System.EventHandler(this.buttonCreateTarget_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(252, 142);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 57);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(179, 26);
            this.label4.TabIndex = 4;
            this.label4.Text = "Note: vForge will listen on port 4224.\r\nAll other applications on port 4223.";
            // 
            // TargetCreateDialog
            // 
            this.AcceptButton = this.buttonCreateTarget;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(339, 177);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonCreateTarget);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxHostname);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TargetCreateDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create New Target";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
