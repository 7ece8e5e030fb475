using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ImportOpticScore.DAL;
using Microsoft.Win32;
using Xunit;

// Registry, Dateien und Fenster sind geteilt: die Tests laufen nacheinander
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImportOpticScore.Tests
{
    /// <summary>
    /// Eine eigene Kopie des Beispielwettkampfs und der Gesamtdatenbank, auf die WM-Shots Einstellungen zeigen,
    /// ein eigener kleiner OpticScore-Export und das Programmfenster ImportView, das ihn importiert.
    /// </summary>
    internal sealed class Wettkampf : IDisposable
    {
        /// <summary>
        /// A fresh folder per instance keeps parallel leftovers and earlier runs apart, so the
        /// copies below never collide.
        /// </summary>
        private readonly string ordner = Path.Combine(Path.GetTempPath(), "ImportOpticScoreTest-" + Guid.NewGuid().ToString("N"));
        private readonly StringBuilder schuetzen = new StringBuilder();
        private readonly StringBuilder schuesse = new StringBuilder();
        /// <summary>
        /// Shot counter across the whole competition; its value mod 60 gives the minute, so the
        /// 61st shot repeats the first time stamp.
        /// </summary>
        private int schussNr;
        /// <summary>
        /// Built by the field initializer, that is, before the constructor sets the culture and the
        /// registry values.
        /// </summary>
        internal readonly ImportView Fenster = new ImportView();

        internal Wettkampf(string anzeigeNachVorname = "0", string trennzeichenVorNachname = "0")
        {
            // WM-Shot läuft mit deutscher Kultur; der Export schreibt trotzdem Dezimalpunkte
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            Directory.CreateDirectory(ordner);
            foreach (string datei in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wm-shot")))
            {
                File.Copy(datei, Path.Combine(ordner, Path.GetFileName(datei)));
            }
            // Derselbe Schlüsselname wie in den BL-Klassen: Mono hält je Schreibweise des Namens eigene, einmal gelesene Werte
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\VB and VBA Program Settings\WM-Shot-40\Daten"))
            {
                // Points the program at the copied total database, so the file in the build output
                // stays unchanged.
                key.SetValue("Gesamtdatenbank", Path.Combine(ordner, "Gesamtdatenbank.mdb"));
                // Written on every construction, so one test's name settings never carry over to
                // the next.
                key.SetValue("AnzeigeNachVorname", anzeigeNachVorname);
                key.SetValue("TrennzeichenVorNachname", trennzeichenVorNachname);
            }
        }

        internal string Datei => Path.Combine(ordner, "Wettkampf.mdb");
        internal string Export => Path.Combine(ordner, "Export.xml");

        internal void Schuetze(string id, string vorname, string nachname, string verein = null, string ausweisNr = null)
        {
            // Values go in unescaped, so they must not hold XML markup characters; a null club
            // gives an empty element.
            schuetzen.Append("<shooter><idShooters>" + id + "</idShooters><firstname>" + vorname + "</firstname><lastname>" + nachname + "</lastname>" +
                "<clubsname>" + verein + "</clubsname><identification>" + ausweisNr + "</identification></shooter>\n");
        }

        internal void Schuss(string schuetze, double dec, double teiler, bool gueltig = true, string disktyp = "LG")
        {
            // Invariant culture writes decimal points despite the German thread culture; full is
            // the floored value, so 9.7 gives 9.
            schuesse.AppendFormat(CultureInfo.InvariantCulture,
                "<shot><shootersid>{0}</shootersid><flexCompetitionId>5</flexCompetitionId><dec>{1}</dec><full>{2}</full><teiler>{3}</teiler>" +
                "<x>0.5</x><y>-0.25</y><ishot>1</ishot><isvalid>{4}</isvalid><datetime>2026-12-01T10:{5:00}:00</datetime><disktyp>{6}</disktyp></shot>\n",
                schuetze, dec, Math.Floor(dec), teiler, gueltig ? "1" : "0", schussNr++ % 60, disktyp);
        }

        /// <summary>
        /// Schreibt den Export und klickt im Fenster auf den Knopf; competition nennt die Kombination für BLOpticScore, result für BLOpticScoreFlex
        /// </summary>
        internal void Importieren(string knopf, bool flex = false, bool alleSchuesse = false, string competition = "Luftgewehr", string result = "Luftgewehr")
        {
            // Rewritten on every call, with all shooters and shots added so far.
            File.WriteAllText(Export, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<opticscore>\n" + schuetzen + schuesse +
                "<competition><idCompetitions>5</idCompetitions><competition_Text>" + competition + "</competition_Text></competition>\n" +
                "<result><name>" + result + "</name></result>\n</opticscore>\n");
            // PerformClick raises Click only when the button can be selected, which needs a shown
            // form.
            Fenster.Show();
            Steuerelement<TextBox>("txtWettkampf").Text = Datei;
            Steuerelement<TextBox>("txtOpticScore").Text = Export;
            Steuerelement<CheckBox>("chkOpticScoreFlex").Checked = flex;
            Steuerelement<CheckBox>("chkAlleSchuesse").Checked = alleSchuesse;
            Steuerelement<Button>(knopf).PerformClick();
        }

        internal T Steuerelement<T>(string name) where T : Control
        {
            // Searches nested controls; a missing name throws on [0].
            return (T)Fenster.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Die Zeilen einer Wettkampftabelle, wie das Programm sie liest, nach ID
        /// </summary>
        internal DataRow[] Tabelle(string tabelle, string filter = "")
        {
            DataTable dataTable;
            new TablesAccess(Datei).WettkampfTabelle(tabelle, out dataTable);
            // An empty filter returns all rows.
            return dataTable.Select(filter, "ID");
        }

        /// <summary>
        /// Ändert Zeilen der Wettkampfkopie im Dateiformat des OleDb-Stand-ins (das Programm selbst ändert keine Zeilen)
        /// </summary>
        internal void Aendern(string tabelle, Action<DataRow> aenderung)
        {
            DataSet datenbank = new DataSet();
            // Read and written with the schema, so column types such as short survive the round
            // trip.
            datenbank.ReadXml(Datei, XmlReadMode.ReadSchema);
            foreach (DataRow zeile in datenbank.Tables[tabelle].Rows)
            {
                aenderung(zeile);
            }
            datenbank.WriteXml(Datei, XmlWriteMode.WriteSchema);
        }

        public void Dispose()
        {
            Fenster.Dispose();
            Directory.Delete(ordner, true);
        }
    }
}
