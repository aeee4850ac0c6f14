namespace GdLiteN
{
    partial class frmPopUpProp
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
            this.lvProprieta = new System.Windows.Forms.ListView();
            this.cEtichetta = new System.Windows.Forms.ColumnHeader();
            this.cValore = new System.Windows.Forms.ColumnHeader();
            this.cmdOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvProprieta
            // 
            this.lvProprieta.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cEtichetta,
            this.cValore});
            this.lvProprieta.FullRowSelect = true;
            this.lvProprieta.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvProprieta.Location = new System.Drawing.Point(8, 8);
            this.lvProprieta.Name = "lvProprieta";
            this.lvProprieta.Size = new System.Drawing.Size(420, 170);
            this.lvProprieta.TabIndex = 0;
            this.lvProprieta.View = System.Windows.Forms.View.Details;
            this.cEtichetta.Width = 110;
            this.cValore.Width = 300;
            // 
            // cmdOk
            // 
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(353, 184);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 26);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "OK";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // frmPopUpProp
            // 
            this.AcceptButton = this.cmdOk;
            this.ClientSize = new System.Drawing.Size(436, 218);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.lvProprieta);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmPopUpProp";
            this.Text = "Proprietà";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView lvProprieta;
        private System.Windows.Forms.ColumnHeader cEtichetta;
        private System.Windows.Forms.ColumnHeader cValore;
        private System.Windows.Forms.Button cmdOk;
    }
}
