namespace ImportOpticScore
{
    partial class ImportView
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
            this.lblWettkampf = new System.Windows.Forms.Label();
            this.txtWettkampf = new System.Windows.Forms.TextBox();
            this.btnWettkampf = new System.Windows.Forms.Button();
            this.lblOpticScore = new System.Windows.Forms.Label();
            this.txtOpticScore = new System.Windows.Forms.TextBox();
            this.btnOpticScore = new System.Windows.Forms.Button();
            this.chkOpticScoreFlex = new System.Windows.Forms.CheckBox();
            this.chkAlleSchuesse = new System.Windows.Forms.CheckBox();
            this.btnSchuetzenImportieren = new System.Windows.Forms.Button();
            this.btnErgebnisseImportieren = new System.Windows.Forms.Button();
            this.btnFensterpositionenReset = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.progressBarSchuetze = new System.Windows.Forms.ProgressBar();
            this.progressBarGesamt = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblWettkampf
            // 
            this.lblWettkampf.AutoSize = true;
            this.lblWettkampf.Location = new System.Drawing.Point(12, 15);
            this.lblWettkampf.Name = "lblWettkampf";
            this.lblWettkampf.Size = new System.Drawing.Size(112, 13);
            this.lblWettkampf.TabIndex = 0;
            this.lblWettkampf.Text = "WM-Shot Wettkampf:";
            // 
            // txtWettkampf
            // 
            this.txtWettkampf.Location = new System.Drawing.Point(130, 12);
            this.txtWettkampf.Name = "txtWettkampf";
            this.txtWettkampf.Size = new System.Drawing.Size(330, 20);
            this.txtWettkampf.TabIndex = 1;
            // 
            // btnWettkampf
            // 
            this.btnWettkampf.Location = new System.Drawing.Point(466, 10);
            this.btnWettkampf.Name = "btnWettkampf";
            this.btnWettkampf.Size = new System.Drawing.Size(30, 23);
            this.btnWettkampf.TabIndex = 2;
            this.btnWettkampf.Text = "...";
            this.btnWettkampf.UseVisualStyleBackColor = true;
            this.btnWettkampf.Click += new System.EventHandler(this.btnWettkampf_Click);
            // 
            // lblOpticScore
            // 
            this.lblOpticScore.AutoSize = true;
            this.lblOpticScore.Location = new System.Drawing.Point(12, 44);
            this.lblOpticScore.Name = "lblOpticScore";
            this.lblOpticScore.Size = new System.Drawing.Size(112, 13);
            this.lblOpticScore.TabIndex = 3;
            this.lblOpticScore.Text = "OpticScore Export:";
            // 
            // txtOpticScore
            // 
            this.txtOpticScore.Location = new System.Drawing.Point(130, 41);
            this.txtOpticScore.Name = "txtOpticScore";
            this.txtOpticScore.Size = new System.Drawing.Size(330, 20);
            this.txtOpticScore.TabIndex = 4;
            // 
            // btnOpticScore
            // 
            this.btnOpticScore.Location = new System.Drawing.Point(466, 39);
            this.btnOpticScore.Name = "btnOpticScore";
            this.btnOpticScore.Size = new System.Drawing.Size(30, 23);
            this.btnOpticScore.TabIndex = 5;
            this.btnOpticScore.Text = "...";
            this.btnOpticScore.UseVisualStyleBackColor = true;
            this.btnOpticScore.Click += new System.EventHandler(this.btnOpticScore_Click);
            // 
            // chkOpticScoreFlex
            // 
            this.chkOpticScoreFlex.AutoSize = true;
            this.chkOpticScoreFlex.Location = new System.Drawing.Point(130, 70);
            this.chkOpticScoreFlex.Name = "chkOpticScoreFlex";
            this.chkOpticScoreFlex.Size = new System.Drawing.Size(110, 17);
            this.chkOpticScoreFlex.TabIndex = 6;
            this.chkOpticScoreFlex.Text = "OpticScore Flex";
            this.chkOpticScoreFlex.UseVisualStyleBackColor = true;
            // 
            // chkAlleSchuesse
            // 
            this.chkAlleSchuesse.AutoSize = true;
            this.chkAlleSchuesse.Location = new System.Drawing.Point(260, 70);
            this.chkAlleSchuesse.Name = "chkAlleSchuesse";
            this.chkAlleSchuesse.Size = new System.Drawing.Size(150, 17);
            this.chkAlleSchuesse.TabIndex = 7;
            this.chkAlleSchuesse.Text = "Alle Schüsse importieren";
            this.chkAlleSchuesse.UseVisualStyleBackColor = true;
            // 
            // btnSchuetzenImportieren
            // 
            this.btnSchuetzenImportieren.Location = new System.Drawing.Point(12, 100);
            this.btnSchuetzenImportieren.Name = "btnSchuetzenImportieren";
            this.btnSchuetzenImportieren.Size = new System.Drawing.Size(150, 28);
            this.btnSchuetzenImportieren.TabIndex = 8;
            this.btnSchuetzenImportieren.Text = "Schützen importieren";
            this.btnSchuetzenImportieren.UseVisualStyleBackColor = true;
            this.btnSchuetzenImportieren.Click += new System.EventHandler(this.btnSchuetzenImportieren_Click);
            // 
            // btnErgebnisseImportieren
            // 
            this.btnErgebnisseImportieren.Location = new System.Drawing.Point(168, 100);
            this.btnErgebnisseImportieren.Name = "btnErgebnisseImportieren";
            this.btnErgebnisseImportieren.Size = new System.Drawing.Size(150, 28);
            this.btnErgebnisseImportieren.TabIndex = 9;
            this.btnErgebnisseImportieren.Text = "Ergebnisse importieren";
            this.btnErgebnisseImportieren.UseVisualStyleBackColor = true;
            this.btnErgebnisseImportieren.Click += new System.EventHandler(this.btnErgebnisseImportieren_Click);
            // 
            // btnFensterpositionenReset
            // 
            this.btnFensterpositionenReset.Location = new System.Drawing.Point(324, 100);
            this.btnFensterpositionenReset.Name = "btnFensterpositionenReset";
            this.btnFensterpositionenReset.Size = new System.Drawing.Size(172, 28);
            this.btnFensterpositionenReset.TabIndex = 10;
            this.btnFensterpositionenReset.Text = "Fensterpositionen zurücksetzen";
            this.btnFensterpositionenReset.UseVisualStyleBackColor = true;
            this.btnFensterpositionenReset.Click += new System.EventHandler(this.btnFensterpositionenReset_Click);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 140);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(0, 13);
            this.lblName.TabIndex = 11;
            this.lblName.Text = "";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 160);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(0, 13);
            this.lblDescription.TabIndex = 12;
            this.lblDescription.Text = "";
            // 
            // progressBarSchuetze
            // 
            this.progressBarSchuetze.Location = new System.Drawing.Point(12, 182);
            this.progressBarSchuetze.Name = "progressBarSchuetze";
            this.progressBarSchuetze.Size = new System.Drawing.Size(484, 20);
            this.progressBarSchuetze.TabIndex = 13;
            this.progressBarSchuetze.Visible = false;
            // 
            // progressBarGesamt
            // 
            this.progressBarGesamt.Location = new System.Drawing.Point(12, 208);
            this.progressBarGesamt.Name = "progressBarGesamt";
            this.progressBarGesamt.Size = new System.Drawing.Size(484, 20);
            this.progressBarGesamt.TabIndex = 14;
            this.progressBarGesamt.Visible = false;
            // 
            // ImportView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(508, 240);
            this.Controls.Add(this.lblWettkampf);
            this.Controls.Add(this.txtWettkampf);
            this.Controls.Add(this.btnWettkampf);
            this.Controls.Add(this.lblOpticScore);
            this.Controls.Add(this.txtOpticScore);
            this.Controls.Add(this.btnOpticScore);
            this.Controls.Add(this.chkOpticScoreFlex);
            this.Controls.Add(this.chkAlleSchuesse);
            this.Controls.Add(this.btnSchuetzenImportieren);
            this.Controls.Add(this.btnErgebnisseImportieren);
            this.Controls.Add(this.btnFensterpositionenReset);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.progressBarSchuetze);
            this.Controls.Add(this.progressBarGesamt);
            this.Name = "ImportView";
            this.Text = "Import OpticScore";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImportView_FormClosing);
            this.Load += new System.EventHandler(this.ImportView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblWettkampf;
        private System.Windows.Forms.TextBox txtWettkampf;
        private System.Windows.Forms.Button btnWettkampf;
        private System.Windows.Forms.Label lblOpticScore;
        private System.Windows.Forms.TextBox txtOpticScore;
        private System.Windows.Forms.Button btnOpticScore;
        private System.Windows.Forms.CheckBox chkOpticScoreFlex;
        private System.Windows.Forms.CheckBox chkAlleSchuesse;
        private System.Windows.Forms.Button btnSchuetzenImportieren;
        private System.Windows.Forms.Button btnErgebnisseImportieren;
        private System.Windows.Forms.Button btnFensterpositionenReset;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.ProgressBar progressBarSchuetze;
        private System.Windows.Forms.ProgressBar progressBarGesamt;
    }
}
