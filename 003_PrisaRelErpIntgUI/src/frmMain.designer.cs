namespace PrisaRel.ErpIntg.UI
{
    partial class frmMain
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dtpBaslangic = new System.Windows.Forms.DateTimePicker();
            this.lblBaslangic = new System.Windows.Forms.Label();
            this.lblBitis = new System.Windows.Forms.Label();
            this.dtpBitis = new System.Windows.Forms.DateTimePicker();
            this.btnEntegrasyonVerileriGetir = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDepoVal = new System.Windows.Forms.Label();
            this.lblDepoId = new System.Windows.Forms.Label();
            this.btnEntegrasyonVerileriniAktar = new System.Windows.Forms.Button();
            this.btnOrganizationsRefresh = new System.Windows.Forms.Button();
            this.cbOganizations = new System.Windows.Forms.ComboBox();
            this.lblOrgId = new System.Windows.Forms.Label();
            this.tabData = new System.Windows.Forms.TabControl();
            this.salesTransaction = new System.Windows.Forms.TabPage();
            this.dgvSalesTransactions = new System.Windows.Forms.DataGridView();
            this.materialTransactions = new System.Windows.Forms.TabPage();
            this.dgvMaterialTransactions = new System.Windows.Forms.DataGridView();
            this.paymentTransactions = new System.Windows.Forms.TabPage();
            this.dgvPaymentTransactions = new System.Windows.Forms.DataGridView();
            this.dgvEndOfDay = new System.Windows.Forms.DataGridView();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnlOps = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1.SuspendLayout();
            this.tabData.SuspendLayout();
            this.salesTransaction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSalesTransactions)).BeginInit();
            this.materialTransactions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMaterialTransactions)).BeginInit();
            this.paymentTransactions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPaymentTransactions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEndOfDay)).BeginInit();
            this.panel4.SuspendLayout();
            this.pnlOps.SuspendLayout();
            this.panel2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtpBaslangic
            // 
            this.dtpBaslangic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpBaslangic.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpBaslangic.Location = new System.Drawing.Point(124, 33);
            this.dtpBaslangic.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dtpBaslangic.Name = "dtpBaslangic";
            this.dtpBaslangic.Size = new System.Drawing.Size(187, 23);
            this.dtpBaslangic.TabIndex = 0;
            // 
            // lblBaslangic
            // 
            this.lblBaslangic.AutoSize = true;
            this.lblBaslangic.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblBaslangic.Location = new System.Drawing.Point(4, 36);
            this.lblBaslangic.Name = "lblBaslangic";
            this.lblBaslangic.Size = new System.Drawing.Size(76, 19);
            this.lblBaslangic.TabIndex = 1;
            this.lblBaslangic.Text = "Başlangıç:";
            // 
            // lblBitis
            // 
            this.lblBitis.AutoSize = true;
            this.lblBitis.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblBitis.Location = new System.Drawing.Point(4, 67);
            this.lblBitis.Name = "lblBitis";
            this.lblBitis.Size = new System.Drawing.Size(41, 19);
            this.lblBitis.TabIndex = 2;
            this.lblBitis.Text = "Bitiş:";
            // 
            // dtpBitis
            // 
            this.dtpBitis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpBitis.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpBitis.Location = new System.Drawing.Point(124, 67);
            this.dtpBitis.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dtpBitis.Name = "dtpBitis";
            this.dtpBitis.Size = new System.Drawing.Size(187, 23);
            this.dtpBitis.TabIndex = 3;
            // 
            // btnEntegrasyonVerileriGetir
            // 
            this.btnEntegrasyonVerileriGetir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEntegrasyonVerileriGetir.Location = new System.Drawing.Point(9, 99);
            this.btnEntegrasyonVerileriGetir.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnEntegrasyonVerileriGetir.Name = "btnEntegrasyonVerileriGetir";
            this.btnEntegrasyonVerileriGetir.Size = new System.Drawing.Size(302, 38);
            this.btnEntegrasyonVerileriGetir.TabIndex = 4;
            this.btnEntegrasyonVerileriGetir.Text = "Entegrasyon Verilerini Getir";
            this.btnEntegrasyonVerileriGetir.UseVisualStyleBackColor = true;
            this.btnEntegrasyonVerileriGetir.Click += new System.EventHandler(this.btnEntegrasyonVerileriGetir_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblDepoVal);
            this.panel1.Controls.Add(this.lblDepoId);
            this.panel1.Controls.Add(this.btnEntegrasyonVerileriniAktar);
            this.panel1.Controls.Add(this.dtpBaslangic);
            this.panel1.Controls.Add(this.btnEntegrasyonVerileriGetir);
            this.panel1.Controls.Add(this.lblBaslangic);
            this.panel1.Controls.Add(this.dtpBitis);
            this.panel1.Controls.Add(this.lblBitis);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 191);
            this.panel1.TabIndex = 5;
            // 
            // lblDepoVal
            // 
            this.lblDepoVal.AutoSize = true;
            this.lblDepoVal.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDepoVal.Location = new System.Drawing.Point(124, 9);
            this.lblDepoVal.Name = "lblDepoVal";
            this.lblDepoVal.Size = new System.Drawing.Size(12, 15);
            this.lblDepoVal.TabIndex = 8;
            this.lblDepoVal.Text = "-";
            // 
            // lblDepoId
            // 
            this.lblDepoId.AutoSize = true;
            this.lblDepoId.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDepoId.Location = new System.Drawing.Point(4, 7);
            this.lblDepoId.Name = "lblDepoId";
            this.lblDepoId.Size = new System.Drawing.Size(63, 19);
            this.lblDepoId.TabIndex = 7;
            this.lblDepoId.Text = "Depo ID";
            // 
            // btnEntegrasyonVerileriniAktar
            // 
            this.btnEntegrasyonVerileriniAktar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEntegrasyonVerileriniAktar.Location = new System.Drawing.Point(9, 141);
            this.btnEntegrasyonVerileriniAktar.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnEntegrasyonVerileriniAktar.Name = "btnEntegrasyonVerileriniAktar";
            this.btnEntegrasyonVerileriniAktar.Size = new System.Drawing.Size(302, 38);
            this.btnEntegrasyonVerileriniAktar.TabIndex = 5;
            this.btnEntegrasyonVerileriniAktar.Text = "Entegrasyon Verilerini Aktar";
            this.btnEntegrasyonVerileriniAktar.UseVisualStyleBackColor = true;
            this.btnEntegrasyonVerileriniAktar.Click += new System.EventHandler(this.btnEntegrasyonVerileriniAktar_Click);
            // 
            // btnOrganizationsRefresh
            // 
            this.btnOrganizationsRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOrganizationsRefresh.Location = new System.Drawing.Point(252, 7);
            this.btnOrganizationsRefresh.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnOrganizationsRefresh.Name = "btnOrganizationsRefresh";
            this.btnOrganizationsRefresh.Size = new System.Drawing.Size(59, 25);
            this.btnOrganizationsRefresh.TabIndex = 8;
            this.btnOrganizationsRefresh.Text = "Yenile";
            this.btnOrganizationsRefresh.UseVisualStyleBackColor = true;
            this.btnOrganizationsRefresh.Click += new System.EventHandler(this.btnOrganizationsRefresh_Click);
            // 
            // cbOganizations
            // 
            this.cbOganizations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbOganizations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOganizations.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbOganizations.FormattingEnabled = true;
            this.cbOganizations.Location = new System.Drawing.Point(124, 8);
            this.cbOganizations.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbOganizations.Name = "cbOganizations";
            this.cbOganizations.Size = new System.Drawing.Size(123, 23);
            this.cbOganizations.TabIndex = 8;
            this.cbOganizations.SelectedIndexChanged += new System.EventHandler(this.cbOganizations_SelectedIndexChanged);
            // 
            // lblOrgId
            // 
            this.lblOrgId.AutoSize = true;
            this.lblOrgId.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblOrgId.Location = new System.Drawing.Point(4, 8);
            this.lblOrgId.Name = "lblOrgId";
            this.lblOrgId.Size = new System.Drawing.Size(114, 19);
            this.lblOrgId.TabIndex = 6;
            this.lblOrgId.Text = "Organization ID";
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.salesTransaction);
            this.tabData.Controls.Add(this.materialTransactions);
            this.tabData.Controls.Add(this.paymentTransactions);
            this.tabData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabData.Location = new System.Drawing.Point(323, 0);
            this.tabData.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabData.Name = "tabData";
            this.tabData.SelectedIndex = 0;
            this.tabData.Size = new System.Drawing.Size(769, 614);
            this.tabData.TabIndex = 0;
            // 
            // salesTransaction
            // 
            this.salesTransaction.Controls.Add(this.dgvSalesTransactions);
            this.salesTransaction.Location = new System.Drawing.Point(4, 24);
            this.salesTransaction.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.salesTransaction.Name = "salesTransaction";
            this.salesTransaction.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.salesTransaction.Size = new System.Drawing.Size(761, 586);
            this.salesTransaction.TabIndex = 0;
            this.salesTransaction.Text = "Satış İşlemleri";
            this.salesTransaction.UseVisualStyleBackColor = true;
            // 
            // dgvSalesTransactions
            // 
            this.dgvSalesTransactions.AllowUserToAddRows = false;
            this.dgvSalesTransactions.AllowUserToDeleteRows = false;
            this.dgvSalesTransactions.AllowUserToResizeColumns = false;
            this.dgvSalesTransactions.AllowUserToResizeRows = false;
            this.dgvSalesTransactions.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgvSalesTransactions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvSalesTransactions.ColumnHeadersHeight = 29;
            this.dgvSalesTransactions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSalesTransactions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSalesTransactions.Location = new System.Drawing.Point(3, 2);
            this.dgvSalesTransactions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dgvSalesTransactions.MultiSelect = false;
            this.dgvSalesTransactions.Name = "dgvSalesTransactions";
            this.dgvSalesTransactions.ReadOnly = true;
            this.dgvSalesTransactions.RowHeadersVisible = false;
            this.dgvSalesTransactions.RowHeadersWidth = 51;
            this.dgvSalesTransactions.RowTemplate.Height = 29;
            this.dgvSalesTransactions.Size = new System.Drawing.Size(755, 582);
            this.dgvSalesTransactions.TabIndex = 1;
            this.dgvSalesTransactions.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvSalesTransactions_CellFormatting);
            // 
            // materialTransactions
            // 
            this.materialTransactions.Controls.Add(this.dgvMaterialTransactions);
            this.materialTransactions.Location = new System.Drawing.Point(4, 24);
            this.materialTransactions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.materialTransactions.Name = "materialTransactions";
            this.materialTransactions.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.materialTransactions.Size = new System.Drawing.Size(761, 586);
            this.materialTransactions.TabIndex = 1;
            this.materialTransactions.Text = "Hammadde İşlemleri";
            this.materialTransactions.UseVisualStyleBackColor = true;
            // 
            // dgvMaterialTransactions
            // 
            this.dgvMaterialTransactions.AllowUserToAddRows = false;
            this.dgvMaterialTransactions.AllowUserToDeleteRows = false;
            this.dgvMaterialTransactions.AllowUserToResizeColumns = false;
            this.dgvMaterialTransactions.AllowUserToResizeRows = false;
            this.dgvMaterialTransactions.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgvMaterialTransactions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvMaterialTransactions.ColumnHeadersHeight = 29;
            this.dgvMaterialTransactions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMaterialTransactions.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMaterialTransactions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMaterialTransactions.Location = new System.Drawing.Point(3, 2);
            this.dgvMaterialTransactions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dgvMaterialTransactions.MultiSelect = false;
            this.dgvMaterialTransactions.Name = "dgvMaterialTransactions";
            this.dgvMaterialTransactions.ReadOnly = true;
            this.dgvMaterialTransactions.RowHeadersVisible = false;
            this.dgvMaterialTransactions.RowHeadersWidth = 51;
            this.dgvMaterialTransactions.RowTemplate.Height = 29;
            this.dgvMaterialTransactions.Size = new System.Drawing.Size(755, 582);
            this.dgvMaterialTransactions.TabIndex = 1;
            this.dgvMaterialTransactions.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvMaterialTransactions_CellFormatting);
            // 
            // paymentTransactions
            // 
            this.paymentTransactions.Controls.Add(this.dgvPaymentTransactions);
            this.paymentTransactions.Location = new System.Drawing.Point(4, 24);
            this.paymentTransactions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.paymentTransactions.Name = "paymentTransactions";
            this.paymentTransactions.Size = new System.Drawing.Size(761, 586);
            this.paymentTransactions.TabIndex = 2;
            this.paymentTransactions.Text = "Ödeme İşlemleri";
            this.paymentTransactions.UseVisualStyleBackColor = true;
            // 
            // dgvPaymentTransactions
            // 
            this.dgvPaymentTransactions.AllowUserToAddRows = false;
            this.dgvPaymentTransactions.AllowUserToDeleteRows = false;
            this.dgvPaymentTransactions.AllowUserToResizeColumns = false;
            this.dgvPaymentTransactions.AllowUserToResizeRows = false;
            this.dgvPaymentTransactions.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgvPaymentTransactions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvPaymentTransactions.ColumnHeadersHeight = 29;
            this.dgvPaymentTransactions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPaymentTransactions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPaymentTransactions.Location = new System.Drawing.Point(0, 0);
            this.dgvPaymentTransactions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dgvPaymentTransactions.MultiSelect = false;
            this.dgvPaymentTransactions.Name = "dgvPaymentTransactions";
            this.dgvPaymentTransactions.ReadOnly = true;
            this.dgvPaymentTransactions.RowHeadersVisible = false;
            this.dgvPaymentTransactions.RowHeadersWidth = 51;
            this.dgvPaymentTransactions.RowTemplate.Height = 29;
            this.dgvPaymentTransactions.Size = new System.Drawing.Size(761, 586);
            this.dgvPaymentTransactions.TabIndex = 1;
            this.dgvPaymentTransactions.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvPaymentTransactions_CellFormatting);
            // 
            // dgvEndOfDay
            // 
            this.dgvEndOfDay.AllowUserToAddRows = false;
            this.dgvEndOfDay.AllowUserToDeleteRows = false;
            this.dgvEndOfDay.AllowUserToResizeColumns = false;
            this.dgvEndOfDay.AllowUserToResizeRows = false;
            this.dgvEndOfDay.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dgvEndOfDay.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvEndOfDay.ColumnHeadersHeight = 29;
            this.dgvEndOfDay.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEndOfDay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvEndOfDay.Location = new System.Drawing.Point(0, 191);
            this.dgvEndOfDay.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dgvEndOfDay.MultiSelect = false;
            this.dgvEndOfDay.Name = "dgvEndOfDay";
            this.dgvEndOfDay.RowHeadersVisible = false;
            this.dgvEndOfDay.RowHeadersWidth = 51;
            this.dgvEndOfDay.RowTemplate.Height = 29;
            this.dgvEndOfDay.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEndOfDay.Size = new System.Drawing.Size(320, 384);
            this.dgvEndOfDay.TabIndex = 0;
            this.dgvEndOfDay.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvEndOfDay_CellClick);
            this.dgvEndOfDay.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvEndOfDay_CellDoubleClick);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pnlOps);
            this.panel4.Controls.Add(this.panel2);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.MinimumSize = new System.Drawing.Size(320, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(320, 614);
            this.panel4.TabIndex = 8;
            // 
            // pnlOps
            // 
            this.pnlOps.Controls.Add(this.dgvEndOfDay);
            this.pnlOps.Controls.Add(this.panel1);
            this.pnlOps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOps.Location = new System.Drawing.Point(0, 39);
            this.pnlOps.Name = "pnlOps";
            this.pnlOps.Size = new System.Drawing.Size(320, 575);
            this.pnlOps.TabIndex = 7;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnOrganizationsRefresh);
            this.panel2.Controls.Add(this.cbOganizations);
            this.panel2.Controls.Add(this.lblOrgId);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(320, 39);
            this.panel2.TabIndex = 6;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(320, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 614);
            this.splitter1.TabIndex = 9;
            this.splitter1.TabStop = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 614);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1092, 22);
            this.statusStrip1.TabIndex = 12;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(16, 17);
            this.lblStatus.Text = "...";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1092, 636);
            this.Controls.Add(this.tabData);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.statusStrip1);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BELLAVEX Restoran ERP Entegrasyon";
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabData.ResumeLayout(false);
            this.salesTransaction.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSalesTransactions)).EndInit();
            this.materialTransactions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMaterialTransactions)).EndInit();
            this.paymentTransactions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPaymentTransactions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEndOfDay)).EndInit();
            this.panel4.ResumeLayout(false);
            this.pnlOps.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.DateTimePicker dtpBaslangic;
        private System.Windows.Forms.Label lblBaslangic;
        private System.Windows.Forms.Label lblBitis;
        private System.Windows.Forms.DateTimePicker dtpBitis;
        private System.Windows.Forms.Button btnEntegrasyonVerileriGetir;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabData;
        private System.Windows.Forms.TabPage salesTransaction;
        private System.Windows.Forms.DataGridView dgvSalesTransactions;
        private System.Windows.Forms.TabPage materialTransactions;
        private System.Windows.Forms.DataGridView dgvMaterialTransactions;
        private System.Windows.Forms.TabPage paymentTransactions;
        private System.Windows.Forms.DataGridView dgvPaymentTransactions;
        private System.Windows.Forms.DataGridView dgvEndOfDay;
        private System.Windows.Forms.Button btnEntegrasyonVerileriniAktar;
        private System.Windows.Forms.Label lblDepoVal;
        private System.Windows.Forms.ComboBox cbOganizations;
        private System.Windows.Forms.Label lblDepoId;
        private System.Windows.Forms.Label lblOrgId;
        private System.Windows.Forms.Button btnOrganizationsRefresh;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel pnlOps;
    }
}
