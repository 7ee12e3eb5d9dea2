using System.Windows.Forms;

namespace ZimbraClient.Forms
{
    partial class FrmSettings
    {
        private PropertyGrid propertyGrid;
        private Button btnSalva;

        private void InitializeComponent()
        {
            propertyGrid = new PropertyGrid();
            btnSalva = new Button();
            SuspendLayout();
            propertyGrid.Dock = DockStyle.Fill;
            btnSalva.Dock = DockStyle.Bottom;
            btnSalva.Text = "Salva";
            btnSalva.Click += new System.EventHandler(btnSalva_Click);
            ClientSize = new System.Drawing.Size(500, 450);
            Controls.Add(propertyGrid);
            Controls.Add(btnSalva);
            Text = "Impostazioni";
            FormClosed += new FormClosedEventHandler(FrmSettings_FormClosed);
            ResumeLayout(false);
        }
    }
}
