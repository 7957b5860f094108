namespace TorraTia.Forms
{
    partial class EntitlementManagementForm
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

        private void InitializeComponent()
        {
            Telerik.WinControls.UI.GridViewTextBoxColumn applicationNameColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn originColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn statusColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewDateTimeColumn creationDateColumn = new Telerik.WinControls.UI.GridViewDateTimeColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn expiryColumn = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.Data.GroupDescriptor originGroupDescriptor = new Telerik.WinControls.Data.GroupDescriptor();
            Telerik.WinControls.Data.SortDescriptor originGroupSortDescriptor = new Telerik.WinControls.Data.SortDescriptor();
            Telerik.WinControls.Data.SortDescriptor applicationNameSortDescriptor = new Telerik.WinControls.Data.SortDescriptor();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition = new Telerik.WinControls.UI.TableViewDefinition();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntitlementManagementForm));
            this.redeemEntitlementButton = new Telerik.WinControls.UI.RadButton();
            this.entitlementsGridView = new Telerik.WinControls.UI.RadGridView();
            this.buttonPanel = new Telerik.WinControls.UI.RadPanel();
            this.delegateButton = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.redeemEntitlementButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.entitlementsGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.entitlementsGridView.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonPanel)).BeginInit();
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.delegateButton)).BeginInit();
            this.SuspendLayout();
            // 
            // redeemEntitlementButton
            // 
            this.redeemEntitlementButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.redeemEntitlementButton.Location = new System.Drawing.Point(740, 12);
            this.redeemEntitlementButton.Name = "redeemEntitlementButton";
            this.redeemEntitlementButton.Size = new System.Drawing.Size(110, 24);
            this.redeemEntitlementButton.TabIndex = 0;
            this.redeemEntitlementButton.Text = "Register Key";
            this.redeemEntitlementButton.Click += new System.EventHandler(this.redeemEntitlementButton_Click);
            // 
            // entitlementsGridView
            // 
            this.entitlementsGridView.BackColor = System.Drawing.SystemColors.Control;
            this.entitlementsGridView.Cursor = System.Windows.Forms.Cursors.Default;
            this.entitlementsGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entitlementsGridView.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.entitlementsGridView.ForeColor = System.Drawing.SystemColors.ControlText;
            this.entitlementsGridView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.entitlementsGridView.Location = new System.Drawing.Point(0, 42);
            // 
            // 
            // 
            this.entitlementsGridView.MasterTemplate.AllowAddNewRow = false;
            this.entitlementsGridView.MasterTemplate.AllowColumnReorder = false;
            this.entitlementsGridView.MasterTemplate.AllowDeleteRow = false;
            this.entitlementsGridView.MasterTemplate.AllowDragToGroup = false;
            this.entitlementsGridView.MasterTemplate.AllowEditRow = false;
            applicationNameColumn.AllowGroup = false;
            applicationNameColumn.AllowSort = false;
            applicationNameColumn.EnableExpressionEditor = false;
            applicationNameColumn.HeaderText = "Product";
            applicationNameColumn.Name = "applicationNameColumn";
            applicationNameColumn.ReadOnly = true;
            applicationNameColumn.SortOrder = Telerik.WinControls.UI.RadSortOrder.Ascending;
            applicationNameColumn.Width = 223;
            originColumn.AllowSort = false;
            originColumn.EnableExpressionEditor = false;
            originColumn.HeaderText = "Origin";
            originColumn.Name = "originColumn";
            originColumn.ReadOnly = true;
            originColumn.Width = 200;
            statusColumn.AllowGroup = false;
            statusColumn.AllowSort = false;
            statusColumn.EnableExpressionEditor = false;
            statusColumn.HeaderText = "Status";
            statusColumn.Name = "statusColumn";
            statusColumn.ReadOnly = true;
            statusColumn.Width = 240;
            creationDateColumn.AllowGroup = false;
            creationDateColumn.AllowSort = false;
            creationDateColumn.EnableExpressionEditor = false;
            creationDateColumn.HeaderText = "Created";
            creationDateColumn.Name = "entitlementCreationDateColumn";
            creationDateColumn.Width = 135;
            expiryColumn.AllowGroup = false;
            expiryColumn.AllowSort = false;
            expiryColumn.EnableExpressionEditor = false;
            expiryColumn.HeaderText = "Expiry";
            expiryColumn.Name = "entitlementExpiryColumn";
            expiryColumn.Width = 135;
            this.entitlementsGridView.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            applicationNameColumn,
            originColumn,
            statusColumn,
            creationDateColumn,
            expiryColumn});
            this.entitlementsGridView.MasterTemplate.EnableSorting = false;
            originGroupSortDescriptor.Direction = System.ComponentModel.ListSortDirection.Descending;
            originGroupSortDescriptor.PropertyName = "originColumn";
            originGroupDescriptor.GroupNames.AddRange(new Telerik.WinControls.Data.SortDescriptor[] {
            originGroupSortDescriptor});
            this.entitlementsGridView.MasterTemplate.GroupDescriptors.AddRange(new Telerik.WinControls.Data.GroupDescriptor[] {
            originGroupDescriptor});
            this.entitlementsGridView.MasterTemplate.ShowGroupedColumns = true;
            applicationNameSortDescriptor.PropertyName = "applicationNameColumn";
            this.entitlementsGridView.MasterTemplate.SortDescriptors.AddRange(new Telerik.WinControls.Data.SortDescriptor[] {
            applicationNameSortDescriptor});
            this.entitlementsGridView.MasterTemplate.ViewDefinition = tableViewDefinition;
            this.entitlementsGridView.Name = "entitlementsGridView";
            this.entitlementsGridView.ReadOnly = true;
            this.entitlementsGridView.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.entitlementsGridView.Size = new System.Drawing.Size(1008, 687);
            this.entitlementsGridView.TabIndex = 1;
            this.entitlementsGridView.Text = "radGridView1";
            this.entitlementsGridView.SelectionChanged += new System.EventHandler(this.entitlementsGridView_SelectionChanged);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.delegateButton);
            this.buttonPanel.Controls.Add(this.redeemEntitlementButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonPanel.Location = new System.Drawing.Point(0, 0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(1008, 42);
            this.buttonPanel.TabIndex = 2;
            // 
            // delegateButton
            // 
            this.delegateButton.Location = new System.Drawing.Point(856, 12);
            this.delegateButton.Name = "delegateButton";
            this.delegateButton.Size = new System.Drawing.Size(140, 24);
            this.delegateButton.TabIndex = 1;
            this.delegateButton.Text = "Delegate Entitlement";
            this.delegateButton.Click += new System.EventHandler(this.delegateButton_Click);
            // 
            // EntitlementManagementForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.entitlementsGridView);
            this.Controls.Add(this.buttonPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EntitlementManagementForm";
            this.Text = "Entitlement Management";
            ((System.ComponentModel.ISupportInitialize)(this.redeemEntitlementButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.entitlementsGridView.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.entitlementsGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonPanel)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.delegateButton)).EndInit();
            this.ResumeLayout(false);
        }

        private Telerik.WinControls.UI.RadButton redeemEntitlementButton;
        private Telerik.WinControls.UI.RadGridView entitlementsGridView;
        private Telerik.WinControls.UI.RadPanel buttonPanel;
        private Telerik.WinControls.UI.RadButton delegateButton;
    }
}
