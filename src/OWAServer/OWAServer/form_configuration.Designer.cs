namespace OWAServer
{
    partial class form_configuration
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_portwait = new System.Windows.Forms.Label();
            this.label_portsend = new System.Windows.Forms.Label();
            this.numeric_portwait = new System.Windows.Forms.NumericUpDown();
            this.numeric_portsend = new System.Windows.Forms.NumericUpDown();
            this.button_save = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_portwait)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_portsend)).BeginInit();
            this.SuspendLayout();
            // 
            // label_portwait
            // 
            this.label_portwait.AutoSize = true;
            this.label_portwait.Location = new System.Drawing.Point(12, 14);
            this.label_portwait.Name = "label_portwait";
            this.label_portwait.Size = new System.Drawing.Size(48, 13);
            this.label_portwait.TabIndex = 0;
            this.label_portwait.Text = "portwait:";
            // 
            // label_portsend
            // 
            this.label_portsend.AutoSize = true;
            this.label_portsend.Location = new System.Drawing.Point(12, 40);
            this.label_portsend.Name = "label_portsend";
            this.label_portsend.Size = new System.Drawing.Size(50, 13);
            this.label_portsend.TabIndex = 2;
            this.label_portsend.Text = "portsend:";
            // 
            // numeric_portwait
            // 
            this.numeric_portwait.Location = new System.Drawing.Point(68, 12);
            this.numeric_portwait.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numeric_portwait.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numeric_portwait.Name = "numeric_portwait";
            this.numeric_portwait.Size = new System.Drawing.Size(98, 20);
            this.numeric_portwait.TabIndex = 1;
            this.numeric_portwait.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numeric_portsend
            // 
            this.numeric_portsend.Location = new System.Drawing.Point(68, 38);
            this.numeric_portsend.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numeric_portsend.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numeric_portsend.Name = "numeric_portsend";
            this.numeric_portsend.Size = new System.Drawing.Size(98, 20);
            this.numeric_portsend.TabIndex = 3;
            this.numeric_portsend.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // button_save
            // 
            this.button_save.Location = new System.Drawing.Point(91, 64);
            this.button_save.Name = "button_save";
            this.button_save.Size = new System.Drawing.Size(75, 23);
            this.button_save.TabIndex = 4;
            this.button_save.Text = "Save";
            this.button_save.UseVisualStyleBackColor = true;
            this.button_save.Click += new System.EventHandler(this.button_save_Click);
            // 
            // form_configuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(178, 99);
            this.Controls.Add(this.button_save);
            this.Controls.Add(this.numeric_portsend);
            this.Controls.Add(this.numeric_portwait);
            this.Controls.Add(this.label_portsend);
            this.Controls.Add(this.label_portwait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "form_configuration";
            this.Text = "Configuration";
            ((System.ComponentModel.ISupportInitialize)(this.numeric_portwait)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_portsend)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_portwait;
        private System.Windows.Forms.Label label_portsend;
        private System.Windows.Forms.NumericUpDown numeric_portwait;
        private System.Windows.Forms.NumericUpDown numeric_portsend;
        private System.Windows.Forms.Button button_save;
    }
}
