namespace TorraTia.Forms
{
    partial class DelegateSelectionForm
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
            this.promptLabel = new System.Windows.Forms.Label();
            this.userEntryTextBox = new System.Windows.Forms.MaskedTextBox();
            this.submitButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // promptLabel
            // 
            this.promptLabel.AutoSize = true;
            this.promptLabel.Location = new System.Drawing.Point(12, 9);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new System.Drawing.Size(310, 13);
            this.promptLabel.TabIndex = 2;
            this.promptLabel.Text = "Enter target user email address (or leave blank for no delegation)";
            // 
            // userEntryTextBox
            // 
            this.userEntryTextBox.Location = new System.Drawing.Point(12, 25);
            this.userEntryTextBox.Name = "userEntryTextBox";
            this.userEntryTextBox.Size = new System.Drawing.Size(419, 20);
            this.userEntryTextBox.TabIndex = 4;
            this.userEntryTextBox.ValidatingType = typeof(System.Guid);
            // 
            // submitButton
            // 
            this.submitButton.Location = new System.Drawing.Point(356, 51);
            this.submitButton.Name = "submitButton";
            this.submitButton.Size = new System.Drawing.Size(75, 23);
            this.submitButton.TabIndex = 3;
            this.submitButton.Text = "Submit";
            this.submitButton.UseVisualStyleBackColor = true;
            this.submitButton.Click += new System.EventHandler(this.submitButton_Click);
            // 
            // DelegateSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 87);
            this.Controls.Add(this.userEntryTextBox);
            this.Controls.Add(this.submitButton);
            this.Controls.Add(this.promptLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DelegateSelectionForm";
            this.Text = "Select User";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DelegateSelectionForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.MaskedTextBox userEntryTextBox;
        private System.Windows.Forms.Button submitButton;
    }
}
