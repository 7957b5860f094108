namespace TorraTia.Forms
{
    partial class LicenseKeyEntryForm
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
            this.submitButton = new System.Windows.Forms.Button();
            this.promptLabel = new System.Windows.Forms.Label();
            this.keyEntryTextBox = new System.Windows.Forms.MaskedTextBox();
            this.SuspendLayout();
            // 
            // submitButton
            // 
            this.submitButton.Location = new System.Drawing.Point(356, 51);
            this.submitButton.Name = "submitButton";
            this.submitButton.Size = new System.Drawing.Size(75, 23);
            this.submitButton.TabIndex = 0;
            this.submitButton.Text = "Submit";
            this.submitButton.UseVisualStyleBackColor = true;
            this.submitButton.Click += new System.EventHandler(this.SubmitButton_Click);
            // 
            // promptLabel
            // 
            this.promptLabel.AutoSize = true;
            this.promptLabel.Location = new System.Drawing.Point(12, 9);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new System.Drawing.Size(201, 13);
            this.promptLabel.TabIndex = 1;
            this.promptLabel.Text = "Enter your QARC 4 Revit Application Key";
            // 
            // keyEntryTextBox
            // 
            this.keyEntryTextBox.Location = new System.Drawing.Point(12, 25);
            this.keyEntryTextBox.Name = "keyEntryTextBox";
            this.keyEntryTextBox.Size = new System.Drawing.Size(419, 20);
            this.keyEntryTextBox.TabIndex = 2;
            this.keyEntryTextBox.ValidatingType = typeof(System.Guid);
            // 
            // LicenseKeyEntryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 87);
            this.Controls.Add(this.keyEntryTextBox);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.submitButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseKeyEntryForm";
            this.Text = "Enter License Key";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LicenseKeyEntryForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button submitButton;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.MaskedTextBox keyEntryTextBox;
    }
}
