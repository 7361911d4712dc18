namespace MxhtspTray
{
    partial class formSetting
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelDiskLetter;
        private System.Windows.Forms.TextBox textBoxDiskLetter;
        private System.Windows.Forms.CheckBox checkBoxButtonPressed;
        private System.Windows.Forms.TextBox textBoxButtonPressed;
        private System.Windows.Forms.CheckBox checkBoxDiskPlugged;
        private System.Windows.Forms.TextBox textBoxDiskPlugged;
        private System.Windows.Forms.CheckBox checkBoxDiskUnPlugged;
        private System.Windows.Forms.TextBox textBoxDiskUnPlugged;
        private System.Windows.Forms.CheckBox checkBoxCheckDiskUsage;
        private System.Windows.Forms.NumericUpDown numericUpDownDiskUsage;
        private System.Windows.Forms.CheckBox checkBoxDiskFull;
        private System.Windows.Forms.TextBox textBoxDiskFull;
        private System.Windows.Forms.Label labelScanInterval;
        private System.Windows.Forms.NumericUpDown numericUpDownScanInterval;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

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
            this.labelDiskLetter = new System.Windows.Forms.Label();
            this.textBoxDiskLetter = new System.Windows.Forms.TextBox();
            this.checkBoxButtonPressed = new System.Windows.Forms.CheckBox();
            this.textBoxButtonPressed = new System.Windows.Forms.TextBox();
            this.checkBoxDiskPlugged = new System.Windows.Forms.CheckBox();
            this.textBoxDiskPlugged = new System.Windows.Forms.TextBox();
            this.checkBoxDiskUnPlugged = new System.Windows.Forms.CheckBox();
            this.textBoxDiskUnPlugged = new System.Windows.Forms.TextBox();
            this.checkBoxCheckDiskUsage = new System.Windows.Forms.CheckBox();
            this.numericUpDownDiskUsage = new System.Windows.Forms.NumericUpDown();
            this.checkBoxDiskFull = new System.Windows.Forms.CheckBox();
            this.textBoxDiskFull = new System.Windows.Forms.TextBox();
            this.labelScanInterval = new System.Windows.Forms.Label();
            this.numericUpDownScanInterval = new System.Windows.Forms.NumericUpDown();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDiskUsage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScanInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDiskLetter
            // 
            this.labelDiskLetter.Location = new System.Drawing.Point(12, 15);
            this.labelDiskLetter.Name = "labelDiskLetter";
            this.labelDiskLetter.Size = new System.Drawing.Size(230, 16);
            this.labelDiskLetter.TabIndex = 0;
            this.labelDiskLetter.Text = "Disk Letter";
            // 
            // textBoxDiskLetter
            // 
            this.textBoxDiskLetter.Location = new System.Drawing.Point(248, 12);
            this.textBoxDiskLetter.Name = "textBoxDiskLetter";
            this.textBoxDiskLetter.Size = new System.Drawing.Size(220, 22);
            this.textBoxDiskLetter.TabIndex = 1;
            // 
            // checkBoxButtonPressed
            // 
            this.checkBoxButtonPressed.AutoSize = true;
            this.checkBoxButtonPressed.Location = new System.Drawing.Point(12, 42);
            this.checkBoxButtonPressed.Name = "checkBoxButtonPressed";
            this.checkBoxButtonPressed.Size = new System.Drawing.Size(230, 16);
            this.checkBoxButtonPressed.TabIndex = 2;
            this.checkBoxButtonPressed.Text = "Run program when the button is pressed";
            this.checkBoxButtonPressed.UseVisualStyleBackColor = true;
            // 
            // textBoxButtonPressed
            // 
            this.textBoxButtonPressed.Location = new System.Drawing.Point(248, 39);
            this.textBoxButtonPressed.Name = "textBoxButtonPressed";
            this.textBoxButtonPressed.Size = new System.Drawing.Size(220, 22);
            this.textBoxButtonPressed.TabIndex = 3;
            // 
            // checkBoxDiskPlugged
            // 
            this.checkBoxDiskPlugged.AutoSize = true;
            this.checkBoxDiskPlugged.Location = new System.Drawing.Point(12, 69);
            this.checkBoxDiskPlugged.Name = "checkBoxDiskPlugged";
            this.checkBoxDiskPlugged.Size = new System.Drawing.Size(230, 16);
            this.checkBoxDiskPlugged.TabIndex = 4;
            this.checkBoxDiskPlugged.Text = "Run program when the disk is plugged";
            this.checkBoxDiskPlugged.UseVisualStyleBackColor = true;
            // 
            // textBoxDiskPlugged
            // 
            this.textBoxDiskPlugged.Location = new System.Drawing.Point(248, 66);
            this.textBoxDiskPlugged.Name = "textBoxDiskPlugged";
            this.textBoxDiskPlugged.Size = new System.Drawing.Size(220, 22);
            this.textBoxDiskPlugged.TabIndex = 5;
            // 
            // checkBoxDiskUnPlugged
            // 
            this.checkBoxDiskUnPlugged.AutoSize = true;
            this.checkBoxDiskUnPlugged.Location = new System.Drawing.Point(12, 96);
            this.checkBoxDiskUnPlugged.Name = "checkBoxDiskUnPlugged";
            this.checkBoxDiskUnPlugged.Size = new System.Drawing.Size(230, 16);
            this.checkBoxDiskUnPlugged.TabIndex = 6;
            this.checkBoxDiskUnPlugged.Text = "Run program when the disk is unplugged";
            this.checkBoxDiskUnPlugged.UseVisualStyleBackColor = true;
            // 
            // textBoxDiskUnPlugged
            // 
            this.textBoxDiskUnPlugged.Location = new System.Drawing.Point(248, 93);
            this.textBoxDiskUnPlugged.Name = "textBoxDiskUnPlugged";
            this.textBoxDiskUnPlugged.Size = new System.Drawing.Size(220, 22);
            this.textBoxDiskUnPlugged.TabIndex = 7;
            // 
            // checkBoxCheckDiskUsage
            // 
            this.checkBoxCheckDiskUsage.AutoSize = true;
            this.checkBoxCheckDiskUsage.Location = new System.Drawing.Point(12, 123);
            this.checkBoxCheckDiskUsage.Name = "checkBoxCheckDiskUsage";
            this.checkBoxCheckDiskUsage.Size = new System.Drawing.Size(230, 16);
            this.checkBoxCheckDiskUsage.TabIndex = 8;
            this.checkBoxCheckDiskUsage.Text = "Check disk usage, limit";
            this.checkBoxCheckDiskUsage.UseVisualStyleBackColor = true;
            // 
            // numericUpDownDiskUsage
            // 
            this.numericUpDownDiskUsage.Location = new System.Drawing.Point(248, 120);
            this.numericUpDownDiskUsage.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.numericUpDownDiskUsage.Name = "numericUpDownDiskUsage";
            this.numericUpDownDiskUsage.Size = new System.Drawing.Size(220, 22);
            this.numericUpDownDiskUsage.TabIndex = 9;
            // 
            // checkBoxDiskFull
            // 
            this.checkBoxDiskFull.AutoSize = true;
            this.checkBoxDiskFull.Location = new System.Drawing.Point(12, 150);
            this.checkBoxDiskFull.Name = "checkBoxDiskFull";
            this.checkBoxDiskFull.Size = new System.Drawing.Size(230, 16);
            this.checkBoxDiskFull.TabIndex = 10;
            this.checkBoxDiskFull.Text = "Run program when the disk is full";
            this.checkBoxDiskFull.UseVisualStyleBackColor = true;
            // 
            // textBoxDiskFull
            // 
            this.textBoxDiskFull.Location = new System.Drawing.Point(248, 147);
            this.textBoxDiskFull.Name = "textBoxDiskFull";
            this.textBoxDiskFull.Size = new System.Drawing.Size(220, 22);
            this.textBoxDiskFull.TabIndex = 11;
            // 
            // labelScanInterval
            // 
            this.labelScanInterval.Location = new System.Drawing.Point(12, 177);
            this.labelScanInterval.Name = "labelScanInterval";
            this.labelScanInterval.Size = new System.Drawing.Size(230, 16);
            this.labelScanInterval.TabIndex = 12;
            this.labelScanInterval.Text = "Scan interval (seconds)";
            // 
            // numericUpDownScanInterval
            // 
            this.numericUpDownScanInterval.Location = new System.Drawing.Point(248, 174);
            this.numericUpDownScanInterval.Maximum = new decimal(new int[] {
            2147483,
            0,
            0,
            0});
            this.numericUpDownScanInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownScanInterval.Name = "numericUpDownScanInterval";
            this.numericUpDownScanInterval.Size = new System.Drawing.Size(220, 22);
            this.numericUpDownScanInterval.TabIndex = 13;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(312, 204);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 14;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(393, 204);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // formSetting
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(480, 239);
            this.Controls.Add(this.labelDiskLetter);
            this.Controls.Add(this.textBoxDiskLetter);
            this.Controls.Add(this.checkBoxButtonPressed);
            this.Controls.Add(this.textBoxButtonPressed);
            this.Controls.Add(this.checkBoxDiskPlugged);
            this.Controls.Add(this.textBoxDiskPlugged);
            this.Controls.Add(this.checkBoxDiskUnPlugged);
            this.Controls.Add(this.textBoxDiskUnPlugged);
            this.Controls.Add(this.checkBoxCheckDiskUsage);
            this.Controls.Add(this.numericUpDownDiskUsage);
            this.Controls.Add(this.checkBoxDiskFull);
            this.Controls.Add(this.textBoxDiskFull);
            this.Controls.Add(this.labelScanInterval);
            this.Controls.Add(this.numericUpDownScanInterval);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Disk Setting";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDiskUsage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownScanInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
