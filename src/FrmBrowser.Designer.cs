using System.ComponentModel;
using System.Windows.Forms;

namespace ZimbraClient.Forms
{
    partial class FrmBrowser
    {
        private IContainer components = null;
        private Timer timerNotify;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem impostazioniToolStripMenuItem;
        private ToolStripMenuItem esciToolStripMenuItem;
        private NotifyIcon notifyIcon;
        private ToolStripMenuItem verificaAggiornamentiToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBrowser));
            timerNotify = new Timer(components);
            contextMenuStrip1 = new ContextMenuStrip(components);
            impostazioniToolStripMenuItem = new ToolStripMenuItem();
            verificaAggiornamentiToolStripMenuItem = new ToolStripMenuItem();
            esciToolStripMenuItem = new ToolStripMenuItem();
            notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // timerNotify
            // 
            timerNotify.Enabled = true;
            timerNotify.Interval = 5000;
            timerNotify.Tick += new System.EventHandler(this.timerNotify_Tick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { impostazioniToolStripMenuItem, verificaAggiornamentiToolStripMenuItem, esciToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(331, 118);
            // 
            // impostazioniToolStripMenuItem
            // 
            impostazioniToolStripMenuItem.Name = "impostazioniToolStripMenuItem";
            impostazioniToolStripMenuItem.Size = new System.Drawing.Size(330, 38);
            impostazioniToolStripMenuItem.Text = "&Impostazioni";
            impostazioniToolStripMenuItem.Click += new System.EventHandler(impostazioniToolStripMenuItem_Click);
            // 
            // verificaAggiornamentiToolStripMenuItem
            // 
            this.verificaAggiornamentiToolStripMenuItem.Name = "verificaAggiornamentiToolStripMenuItem";
            this.verificaAggiornamentiToolStripMenuItem.Size = new System.Drawing.Size(330, 38);
            this.verificaAggiornamentiToolStripMenuItem.Text = "Verifica aggiornamenti";
            this.verificaAggiornamentiToolStripMenuItem.Click += new System.EventHandler(this.verificaAggiornamentiToolStripMenuItem_Click);
            // 
            // esciToolStripMenuItem
            // 
            esciToolStripMenuItem.Name = "esciToolStripMenuItem";
            esciToolStripMenuItem.Size = new System.Drawing.Size(330, 38);
            esciToolStripMenuItem.Text = "&Esci";
            esciToolStripMenuItem.Click += new System.EventHandler(esciToolStripMenuItem_Click);
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = contextMenuStrip1;
            this.notifyIcon.Text = "Zimbra Client";
            this.notifyIcon.Visible = true;
            // 
            // FrmBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12.0F, 25.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1398, 744);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            Margin = new Padding(6);
            Name = "FrmBrowser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Zimbra Client";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            FormClosing += new FormClosingEventHandler(FrmBrowser_FormClosing);
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
