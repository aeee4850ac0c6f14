namespace GdLiteN
{
    partial class frmAggBox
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
            this.lbMessaggio = new System.Windows.Forms.Label();
            this.cmdOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbMessaggio
            // 
            this.lbMessaggio.Location = new System.Drawing.Point(12, 12);
            this.lbMessaggio.Name = "lbMessaggio";
            this.lbMessaggio.Size = new System.Drawing.Size(330, 60);
            this.lbMessaggio.TabIndex = 0;
            // 
            // cmdOk
            // 
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(267, 80);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 26);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "OK";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // frmAggBox
            // 
            this.AcceptButton = this.cmdOk;
            this.ClientSize = new System.Drawing.Size(354, 118);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.lbMessaggio);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAggBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Aggiornamento";
            this.Load += new System.EventHandler(this.frmAggBox_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lbMessaggio;
        private System.Windows.Forms.Button cmdOk;
    }
}
