namespace vFileServe
{
    partial class vFileServe
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(vFileServe));
            this.mainPanel1 = new vFileServeBase.MainPanel();
            this.SuspendLayout();
            // 
            // mainPanel1
            // 
            this.mainPanel1.AllowExit = false;
            this.mainPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel1.Location = new System.Drawing.Point(0, 0);
            this.mainPanel1.LogRequestedFiles = true;
            this.mainPanel1.MaxMessages = 500;
            this.mainPanel1.Name = "mainPanel1";
            this.mainPanel1.Port = ((ushort)(4225));
            this.mainPanel1.Size = new System.Drawing.Size(808, 610);
            this.mainPanel1.TabIndex = 0;
            // 
            // vFileServe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(808, 610);
            this.Controls.Add(this.mainPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "vFileServe";
            this.Text = "vFileServe";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.vFileServe_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion

        private vFileServeBase.MainPanel mainPanel1;
    }
}
