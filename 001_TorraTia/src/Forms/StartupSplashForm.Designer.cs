namespace TorraTia.Forms
{
    partial class StartupSplashForm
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
            this.components = new System.ComponentModel.Container();
            this.titleLabel = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.loadProgressBar = new System.Windows.Forms.ProgressBar();
            this.entitlementsListView = new System.Windows.Forms.ListView();
            this.entitlementIcons = new System.Windows.Forms.ImageList(this.components);
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.titleLabel.Location = new System.Drawing.Point(12, 9);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(160, 25);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "EVSABEX For Revit";
            // 
            // statusLabel
            // 
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 44);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(376, 20);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Text = "Starting...";
            // 
            // loadProgressBar
            // 
            this.loadProgressBar.Location = new System.Drawing.Point(12, 67);
            this.loadProgressBar.Maximum = 1000;
            this.loadProgressBar.Name = "loadProgressBar";
            this.loadProgressBar.Size = new System.Drawing.Size(376, 16);
            this.loadProgressBar.TabIndex = 2;
            // 
            // entitlementsListView
            // 
            this.entitlementsListView.Location = new System.Drawing.Point(12, 92);
            this.entitlementsListView.Name = "entitlementsListView";
            this.entitlementsListView.Size = new System.Drawing.Size(376, 120);
            this.entitlementsListView.SmallImageList = this.entitlementIcons;
            this.entitlementsListView.TabIndex = 3;
            this.entitlementsListView.View = System.Windows.Forms.View.List;
            // 
            // entitlementIcons
            // 
            this.entitlementIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.entitlementIcons.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(313, 220);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 4;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Visible = false;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // StartupSplashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 256);
            this.ControlBox = false;
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.entitlementsListView);
            this.Controls.Add(this.loadProgressBar);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.titleLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StartupSplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EVSABEX For Revit";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ProgressBar loadProgressBar;
        private System.Windows.Forms.ListView entitlementsListView;
        private System.Windows.Forms.ImageList entitlementIcons;
        private System.Windows.Forms.Button closeButton;
    }
}
