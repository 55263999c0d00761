/*
 * Dialog for the two server ports. The constructor loads portwait and portsend from
 * Settings.Default into the fields, and Save writes them back, stores them and closes the dialog.
 */
using System;
using System.Windows.Forms;
using OWAServer.Properties;

namespace OWAServer
{
    public partial class form_configuration : Form
    {
        public form_configuration()
        {
            InitializeComponent();
            // The designer limits both fields to 1 through 65535; a stored value outside that
            // range makes NumericUpDown throw ArgumentOutOfRangeException.
            numeric_portwait.Value = Settings.Default.portwait;
            numeric_portsend.Value = Settings.Default.portsend;
        }

        private void button_save_Click(object sender, EventArgs e)
        {
            Settings.Default.portwait = (int)numeric_portwait.Value;
            Settings.Default.portsend = (int)numeric_portsend.Value;
            Settings.Default.Save();
            this.Close();
        }
    }
}
