/*
 * End-to-end tests that drive ImportView through its buttons and then read the written tables
 * back. Each test builds a fresh Wettkampf in a using block, registers shooters and shots through
 * Schuetze and Schuss, presses a button through Importieren and checks the rows in order. They
 * cover the shooter import, the results import with series, single Teiler rows and RT rows, both
 * import variants, the saved window state and the cap on shooters in the results import.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WM_Utils;
using Xunit;

namespace ImportOpticScore.Tests
{
    /// <summary>
    /// Je Aufgabe ein Test durch das Programmfenster ImportView, wie Program es startet
    /// </summary>
    public class ImportViewTests
    {
        /// <summary>
        /// Turns one column into strings in row order, so int and text columns can be compared with
        /// string arrays; a DBNull becomes an empty string.
        /// </summary>
        private static string[] Werte(IEnumerable<DataRow> zeilen, string spalte)
        {
            return zeilen.Select(zeile => zeile[spalte].ToString()).ToArray();
        }

        [Fact]
        public void SchuetzenImportieren_LegtNeueSchuetzenMitVereinUndDatenDerGesamtdatenbankAn()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                // The third shooter has no club and the fourth no ID card number; the assertions
                // below show what fills both gaps.
                wettkampf.Schuetze("11", "Anna", "Huber", "SV Tell Musterdorf", "1001");
                wettkampf.Schuetze("12", "Max", "Mustermann", "SV Tell Musterdorf", "2002");
                wettkampf.Schuetze("13", "Erika", "Musterfrau", null, "2003");
                wettkampf.Schuetze("14", "Tom", "Neu", "SC Neustadt");
                List<string> anzeige = new List<string>();
                // Records every text the description label takes, so the test can check the order
                // in which shooters were shown.
                wettkampf.Steuerelement<Label>("lblDescription").TextChanged += (sender, e) => anzeige.Add(((Label)sender).Text);

                wettkampf.Importieren("btnSchuetzenImportieren");

                DataRow[] schuetzen = wettkampf.Tabelle("Schützen");
                // Anna hat der Wettkampf schon
                Assert.Equal(new[] { "1", "2", "3", "4" }, Werte(schuetzen, "Startnummer"));
                // By default the name is last name, a space, then first name; RegelTests checks
                // the settings that reverse it.
                Assert.Equal(new[] { "Huber Anna", "Mustermann Max", "Musterfrau Erika", "Neu Tom" }, Werte(schuetzen, "Name"));
                // The fourth shooter has no ID card number, so the import uses the export ID 14
                // instead.
                Assert.Equal(new[] { "1001", "2002", "2003", "14" }, Werte(schuetzen, "AusweisNr"));
                // The third shooter gets club 2, which the export does not name, so the club comes
                // from the overall database; the fourth shooter's new club continues the numbering
                // at 3.
                Assert.Equal(new[] { "1", "1", "2", "3" }, Werte(schuetzen, "VereinsID"));
                Assert.Equal(new[] { "SV Tell Musterdorf", "SG Hubertus Waldheim", "SC Neustadt" }, Werte(wettkampf.Tabelle("Verein"), "Name"));
                DataRow max = schuetzen[1];
                // Street, gender, class and club flag of the second shooter come from the overall
                // database; the fourth shooter is not in it and keeps a null street.
                Assert.Equal("Hauptstr. 5", max["Strasse"]);
                Assert.Equal("M", max["Geschlecht"]);
                Assert.Equal(1, max["KlassenID"]);
                Assert.Equal((short)1, max["bVerein"]);
                Assert.Equal(System.DBNull.Value, schuetzen[3]["Strasse"]);
                // Die Anzeige nennt jeden Schützen
                Assert.Equal(new[] { "Huber, Anna", "Mustermann, Max", "Musterfrau, Erika", "Neu, Tom", "" }, anzeige);

                // Ein Apostroph im Vereinsnamen
                wettkampf.Schuetze("15", "Lena", "Klein", "SV Tell's Erben", "2004");
                // A second import with one more shooter adds only the new club, as ID 4 after the
                // three existing clubs.
                wettkampf.Importieren("btnSchuetzenImportieren");

                // The apostrophe must be stored unchanged, and the shooter must point to that
                // club.
                Assert.Equal("SV Tell's Erben", wettkampf.Tabelle("Verein", "ID = 4")[0]["Name"]);
                Assert.Equal(4, wettkampf.Tabelle("Schützen", "AusweisNr = '2004'")[0]["VereinsID"]);
            }
        }

        [Fact]
        public void ErgebnisseImportieren_SchreibtSerienTeilerUndDSBWertung()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                wettkampf.Schuetze("11", "Anna", "Huber", "SV Tell Musterdorf", "1001");
                // Twelve shots, with the third one (300 Teiler) marked invalid: the ten valid
                // shots fill the first series and the twelfth starts a second one.
                double[] ringe = { 10.1, 9.5, 8.0, 10.4, 9.9, 10.0, 9.2, 10.7, 9.8, 10.2, 9.6, 10.3 };
                double[] teiler = { 45.0, 120.5, 300.0, 30.2, 80.0, 60.7, 150.3, 12.4, 95.1, 50.0, 110.0, 40.0 };
                for (int i = 0; i < ringe.Length; i++)
                {
                    wettkampf.Schuss("11", ringe[i], teiler[i], gueltig: i != 2);
                }

                // An unknown result name does not stop the standard import; the flex test shows
                // the reverse case with an unknown competition.
                wettkampf.Importieren("btnErgebnisseImportieren", result: "Unbekannt");

                DataRow[] serien = wettkampf.Tabelle("SchussSerien");
                Assert.Equal(2, serien.Length);
                // Whole rings of the first ten valid shots: five 10s and five 9s give 95, and the
                // single 10.3 gives 10.
                Assert.Equal(new[] { "95", "10" }, Werte(serien, "Ergebnis"));
                Assert.Equal(new[] { "10er", "10er" }, Werte(serien, "Anz"));
                // Folge is the series result padded with zeros to eight digits.
                Assert.Equal("00000095", serien[0]["Folge"]);
                Assert.Equal("10|9|10|9|10|9|10|9|10|9|-", serien[0]["Einzelfolge"]);
                // The Teiler list skips the invalid 300 and ends in a separator, like Einzelfolge.
                Assert.Equal("45|120,5|30,2|80|60,7|150,3|12,4|95,1|50|110|", serien[0]["EinzelfolgeTeiler"]);
                Assert.Equal("10|", serien[1]["Einzelfolge"]);
                Assert.Equal("", serien[0]["Innen10erWertung"]);
                // Series rows use discipline 1 and class 5, while the single Teiler rows below use
                // discipline 2.
                Assert.Equal(new[] { "1", "1", "5", "1" }, new[] { serien[0]["Startnummer"], serien[0]["MannID"], serien[0]["KlassenID"], serien[0]["DisziID"] }.Select(w => w.ToString()));

                DataRow[] teilerZeilen = wettkampf.Tabelle("Schuss", "Art = 'T'");
                // There are eleven Teiler rows, in shot order, without the invalid shot.
                Assert.Equal(teiler.Where((t, i) => i != 2).Select(t => t.ToString()), Werte(teilerZeilen, "Ergebnis"));
                Assert.Equal(10.0, teilerZeilen[0]["Ring"]);
                Assert.Equal(2, teilerZeilen[0]["DisziID"]);

                DataRow[] dsb = wettkampf.Tabelle("Schuss", "Art = 'RT'");
                // One RT row per series, each built from that series' ring sum and its best
                // Teiler.
                Assert.Equal(2, dsb.Length);
                // 109 - 99,4 Ringe + bester Teiler 12,4; der Rest: 109 - 10,3 + 40
                Assert.Equal(22.0, (double)dsb[0]["Ergebnis"], 6);
                Assert.Equal(12.4, dsb[0]["DSBTeiler"]);
                Assert.Equal(138.7, (double)dsb[1]["Ergebnis"], 6);

                wettkampf.Importieren("btnErgebnisseImportieren", alleSchuesse: true, result: "Unbekannt");

                // The all-shots import adds all twelve shots to the eleven already there, and it
                // is the only one to store the invalid 300.
                Assert.Equal(11 + 12, wettkampf.Tabelle("Schuss", "Art = 'T'").Length);
                Assert.Single(wettkampf.Tabelle("Schuss", "Art = 'T' AND Ergebnis = 300"));
            }
        }

        [Fact]
        public void SchuetzenImportierenFlex_LegtNeueSchuetzenAn()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                // Only two shooters and no club for the first one; the existing shooter still
                // holds start number 1.
                wettkampf.Schuetze("12", "Max", "Mustermann", null, "2002");
                wettkampf.Schuetze("14", "Tom", "Neu", "SC Neustadt");

                wettkampf.Importieren("btnSchuetzenImportieren", flex: true);

                DataRow[] schuetzen = wettkampf.Tabelle("Schützen");
                Assert.Equal(new[] { "1", "2", "3" }, Werte(schuetzen, "Startnummer"));
                Assert.Equal(new[] { "Huber Anna", "Mustermann Max", "Neu Tom" }, Werte(schuetzen, "Name"));
                Assert.Equal(new[] { "1", "1", "2" }, Werte(schuetzen, "VereinsID"));
                Assert.Equal("Hauptstr. 5", schuetzen[1]["Strasse"]);
                Assert.Equal("14", schuetzen[2]["AusweisNr"]);
            }
        }

        [Fact]
        public void ErgebnisseImportierenFlex_FindetDieKombinationUeberResult()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                wettkampf.Schuetze("11", "Anna", "Huber", "SV Tell Musterdorf", "1001");
                // The invalid 8.1 shot is left out, so the series has only 10 and 9.
                wettkampf.Schuss("11", 10.5, 20.0);
                wettkampf.Schuss("11", 8.1, 250.0, gueltig: false);
                wettkampf.Schuss("11", 9.3, 70.0);

                wettkampf.Importieren("btnErgebnisseImportieren", flex: true, competition: "Unbekannt");

                DataRow serie = Assert.Single(wettkampf.Tabelle("SchussSerien"));
                Assert.Equal(19.0, serie["Ergebnis"]);
                Assert.Equal("10|9|", serie["Einzelfolge"]);
                Assert.Equal("1", serie["Startnummer"]);
                Assert.Equal(new[] { "20", "70" }, Werte(wettkampf.Tabelle("Schuss", "Art = 'T'"), "Ergebnis"));
                DataRow dsb = Assert.Single(wettkampf.Tabelle("Schuss", "Art = 'RT'"));
                // 10.5 + 9.3 = 19.8 decimal rings, and 20 is the best Teiler.
                Assert.Equal(109 - 19.8 + 20, (double)dsb["Ergebnis"], 6);
            }
        }

        [Fact]
        public void Fenster_BehaeltPositionUndDateienBisZumZuruecksetzen()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                // The first window is moved and given both paths; closing it saves them, and the
                // fixture window must show them again.
                Point position = new Point(123, 87);
                ImportView erstes = new ImportView();
                erstes.Show();
                erstes.Location = position;
                erstes.Controls.Find("txtWettkampf", true)[0].Text = wettkampf.Datei;
                erstes.Controls.Find("txtOpticScore", true)[0].Text = wettkampf.Export;
                erstes.Close();

                wettkampf.Fenster.Show();
                Assert.Equal(position, wettkampf.Fenster.Location);
                Assert.Equal(wettkampf.Datei, wettkampf.Steuerelement<TextBox>("txtWettkampf").Text);
                Assert.Equal(wettkampf.Export, wettkampf.Steuerelement<TextBox>("txtOpticScore").Text);
                Assert.Equal(wettkampf.Datei, RegistryUtils.Lesen("Wettkampf"));

                // After the reset, a newly opened window no longer gets the saved position.
                wettkampf.Steuerelement<Button>("btnFensterpositionenReset").PerformClick();
                using (ImportView neues = new ImportView())
                {
                    neues.Show();
                    Assert.NotEqual(position, neues.Location);
                }
            }
        }

        [Fact]
        public void ErgebnisseImportieren_DemoVersionNurSiebenSchuetzen()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                // Eight shooters with one shot each, IDs 21 to 28.
                for (int i = 1; i <= 8; i++)
                {
                    wettkampf.Schuetze("2" + i, "Vorname" + i, "Nachname" + i);
                    wettkampf.Schuss("2" + i, 9.0 + i / 10.0, 100.0 + i);
                }

                wettkampf.Importieren("btnErgebnisseImportieren");

                // Only seven series and seven Teiler rows appear, so the results import stops
                // after the seventh shooter.
                Assert.Equal(7, wettkampf.Tabelle("SchussSerien").Length);
                Assert.Equal(7, wettkampf.Tabelle("Schuss", "Art = 'T'").Length);
            }
        }
    }
}
