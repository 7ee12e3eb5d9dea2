using System;
using System.Windows.Forms;
using ZimbraClient.Properties;

namespace ZimbraClient.Forms
{
    public partial class FrmSettings : Form
    {
        public event EventHandler SaveClick;

        public FrmSettings()
        {
            InitializeComponent();
            propertyGrid.SelectedObject = Settings.Default;
        }

        private void btnSalva_Click(object sender, EventArgs e)
        {
            // Mono salva vuoto un valore rimasto al predefinito.
            Settings.Default.spellcheck_dictionaries = Settings.Default.spellcheck_dictionaries;
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
            SaveClick?.Invoke(this, EventArgs.Empty);
        }

        private void FrmSettings_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                Settings.Default.Reload();
        }
    }
}
