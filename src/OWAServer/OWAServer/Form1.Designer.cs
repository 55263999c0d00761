namespace OWAServer
{
    partial class Form1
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.button_start = new System.Windows.Forms.Button();
            this.button_stop = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.menu_WFO = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menu_hide = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Show = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Start = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Stop = new System.Windows.Forms.ToolStripMenuItem();
            this.hyperlink_box = new System.Windows.Forms.LinkLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_WFO.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_start
            // 
            this.button_start.Location = new System.Drawing.Point(10, 51);
            this.button_start.Name = "button_start";
            this.button_start.Size = new System.Drawing.Size(75, 23);
            this.button_start.TabIndex = 0;
            this.button_start.Text = "Start";
            this.button_start.UseVisualStyleBackColor = true;
            this.button_start.Click += new System.EventHandler(this.button_start_Click);
            // 
            // button_stop
            // 
            this.button_stop.Enabled = false;
            this.button_stop.Location = new System.Drawing.Point(91, 51);
            this.button_stop.Name = "button_stop";
            this.button_stop.Size = new System.Drawing.Size(75, 23);
            this.button_stop.TabIndex = 2;
            this.button_stop.Text = "Stop";
            this.button_stop.UseVisualStyleBackColor = true;
            this.button_stop.Click += new System.EventHandler(this.button_stop_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.menu_WFO;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "OutlookBridge";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // menu_WFO
            // 
            this.menu_WFO.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_hide,
            this.menu_Show,
            this.menu_Start,
            this.menu_Stop});
            this.menu_WFO.Name = "menu_WFO";
            this.menu_WFO.Size = new System.Drawing.Size(112, 92);
            this.menu_WFO.Text = "WFO";
            // 
            // menu_hide
            // 
            this.menu_hide.Name = "menu_hide";
            this.menu_hide.Size = new System.Drawing.Size(111, 22);
            this.menu_hide.Text = "Hide";
            this.menu_hide.Click += new System.EventHandler(this.hideToolStripMenuItem_Click);
            // 
            // menu_Show
            // 
            this.menu_Show.Enabled = false;
            this.menu_Show.Name = "menu_Show";
            this.menu_Show.Size = new System.Drawing.Size(111, 22);
            this.menu_Show.Text = "Show";
            this.menu_Show.Click += new System.EventHandler(this.menu_Show_Click);
            // 
            // menu_Start
            // 
            this.menu_Start.Name = "menu_Start";
            this.menu_Start.Size = new System.Drawing.Size(111, 22);
            this.menu_Start.Text = "Start";
            this.menu_Start.Click += new System.EventHandler(this.button_start_Click);
            // 
            // menu_Stop
            // 
            this.menu_Stop.Enabled = false;
            this.menu_Stop.Name = "menu_Stop";
            this.menu_Stop.Size = new System.Drawing.Size(111, 22);
            this.menu_Stop.Text = "Stop";
            this.menu_Stop.Click += new System.EventHandler(this.button_stop_Click);
            // 
            // hyperlink_box
            // 
            this.hyperlink_box.AutoSize = true;
            this.hyperlink_box.Location = new System.Drawing.Point(12, 35);
            this.hyperlink_box.Name = "hyperlink_box";
            this.hyperlink_box.Size = new System.Drawing.Size(60, 13);
            this.hyperlink_box.TabIndex = 5;
            this.hyperlink_box.TabStop = true;
            this.hyperlink_box.Text = "outlookbridge.example";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(178, 24);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configurationToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // configurationToolStripMenuItem
            // 
            this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
            this.configurationToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.configurationToolStripMenuItem.Text = "Configuration";
            this.configurationToolStripMenuItem.Click += new System.EventHandler(this.configurationToolStripMenuItem_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(178, 86);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.button_stop);
            this.Controls.Add(this.hyperlink_box);
            this.Controls.Add(this.button_start);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "OutlookBridge";
            this.menu_WFO.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_start;
        private System.Windows.Forms.Button button_stop;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip menu_WFO;
        private System.Windows.Forms.ToolStripMenuItem menu_Show;
        private System.Windows.Forms.ToolStripMenuItem menu_Start;
        private System.Windows.Forms.ToolStripMenuItem menu_Stop;
        private System.Windows.Forms.ToolStripMenuItem menu_hide;
        private System.Windows.Forms.LinkLabel hyperlink_box;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configurationToolStripMenuItem;

    }
}
