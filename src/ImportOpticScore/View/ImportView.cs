/*
 * Main window for choosing the competition database and the export file, picking the import
 * variant and starting either the shooter or the results import. Paths and window state are
 * restored on Load and saved again on FormClosing, so they survive a restart. Each click builds a
 * fresh import object from the current fields, and that object reports back through AnzeigeUpdate,
 * which fills the labels and both bars and repaints at once.
 */
using System;
using System.Windows.Forms;
using WM_Utils;

namespace ImportOpticScore
{
    partial class ImportView : Form, IImportView
    {
        public ImportView()
        {
            InitializeComponent();
        }

        private void ImportView_Load(object sender, EventArgs e)
        {
            HilfsmethodenDialog.LoadFormState(this);
            txtWettkampf.Text = RegistryUtils.Lesen("Wettkampf");
            txtOpticScore.Text = RegistryUtils.Lesen("OpticScoreDatei");
        }

        private void ImportView_FormClosing(object sender, FormClosingEventArgs e)
        {
            HilfsmethodenDialog.SaveFormState(this);
            RegistryUtils.Schreiben("Wettkampf", txtWettkampf.Text);
            RegistryUtils.Schreiben("OpticScoreDatei", txtOpticScore.Text);
        }

        private void btnWettkampf_Click(object sender, EventArgs e)
        {
            DateiWaehlen(txtWettkampf, "WM-Shot Wettkampf (*.mdb)|*.mdb");
        }

        private void btnOpticScore_Click(object sender, EventArgs e)
        {
            DateiWaehlen(txtOpticScore, "OpticScore Export (*.xml)|*.xml");
        }

        /// <summary>
        /// The dialog opens on the path already in the field, and the field changes only on OK, so
        /// Cancel keeps the old text.
        /// </summary>
        private void DateiWaehlen(TextBox feld, string filter)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filter;
                dialog.FileName = feld.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    feld.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// The check box is read at click time, so switching variants needs no restart; both
        /// classes get the same two paths and this window for progress.
        /// </summary>
        private IBLOpticScore ImportAnlegen()
        {
            if (chkOpticScoreFlex.Checked)
            {
                return new BLOpticScoreFlex(this, txtWettkampf.Text, txtOpticScore.Text);
            }
            return new BLOpticScore(this, txtWettkampf.Text, txtOpticScore.Text);
        }

        private void btnSchuetzenImportieren_Click(object sender, EventArgs e)
        {
            ImportAnlegen().ImportSchuetzen();
        }

        private void btnErgebnisseImportieren_Click(object sender, EventArgs e)
        {
            // Unlike the shooter import, the results import gets the paths again plus the
            // all-shots flag, which is read only when the button is clicked.
            ImportAnlegen().ImportErgebnisse(txtWettkampf.Text, txtOpticScore.Text, chkAlleSchuesse.Checked);
        }

        private void btnFensterpositionenReset_Click(object sender, EventArgs e)
        {
            HilfsmethodenDialog.FensterPositionenReset();
        }

        public void AnzeigeUpdate(UpdateImportAnzeigeObjekt e)
        {
            lblName.Text = e.Name;
            lblDescription.Text = e.Description;
            FortschrittAnzeigen(progressBarSchuetze, e.MinPosition, e.MaxPosition, e.Position);
            // The overall bar always starts at 0; only the first bar takes its minimum from the
            // message.
            FortschrittAnzeigen(progressBarGesamt, 0, e.MaxPositionGesamt, e.PositionGesamt);
            // Der Import läuft im Thread des Fensters: neu zeichnen
            Refresh();
        }

        private static void FortschrittAnzeigen(ProgressBar progressBar, int minimum, int maximum, int position)
        {
            // Maximum 0: Import beendet, Progressbar ausblenden
            progressBar.Visible = maximum > 0;
            if (maximum > 0)
            {
                progressBar.Minimum = minimum;
                progressBar.Maximum = maximum;
                // Clamping to the maximum keeps a position past the end from making the
                // ProgressBar throw ArgumentOutOfRangeException.
                progressBar.Value = Math.Min(position, maximum);
            }
        }
    }
}
