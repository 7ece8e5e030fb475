/*
 * Imports shooters and their results from an Optic Score XML export into a WM-Shot competition
 * database through OLE DB tables. ImportSchuetzen reads the XML "shooter" rows and adds only those
 * whose AusweisNr is not yet in the competition's Schützen table. It resolves each shooter's club
 * by name, creating the club if needed, and takes personal data from the overall shooter database
 * when the AusweisNr is found there. ImportErgebnisse reads the XML again and finds the
 * combination named in the "result" table. For each discipline of that combination it stores ring
 * series, single Teiler shots or DSB-scored series. Both methods report progress to the
 * IImportView and link XML shooters to database shooters through the same AusweisNr rule, so
 * shooters must be imported before their results can be matched.
 */
using ImportOpticScore.DAL;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ImportOpticScore
{
    /// <summary>
    /// Implements IBLOpticScore against one competition database, whose path is given at
    /// construction and replaced in ImportErgebnisse, and one Optic Score XML file. The constructor
    /// opens the WM-Shot registry key that both import paths read for display and separator
    /// settings.
    /// </summary>
    class BLOpticScoreFlex: IBLOpticScore 
    {
        /// <summary>
        /// Receives every progress update through AnzeigeUpdate, once per shooter in the shooter
        /// import and once per shot in the result import.
        /// </summary>
        IImportView view;
        /// <summary>
        /// Data access object built on the competition file; every table and adapter in this class
        /// comes from it.
        /// </summary>
        TablesAccess dbZugriff;
        /// <summary>
        /// Opened writable under HKEY_CURRENT_USER; read for the overall database location, the
        /// name separator and the name order.
        /// </summary>
        RegistryKey keyWMShotAnzeige;
        string sWettkampfDatei;
        /// <summary>
        /// Set in ImportSchuetzen from the competition's first Wettkampf row before the overall
        /// Schützen and Verein tables are loaded.
        /// </summary>
        string sSchuetzenGesamtDatenbankDatei;
        /// <summary>
        /// XML path used by ImportSchuetzen; ImportErgebnisse reads the file passed as its own
        /// parameter instead.
        /// </summary>
        string sOpticScoreDatei;
        /// <summary>
        /// Starts as true and is replaced in the constructor by the registry check; when true, each
        /// import is limited to the first 7 distinct shooters.
        /// </summary>
        bool bDemoVersion = true;

        /// <summary>
        /// The registry key is opened before the fields are set, and TablesAccess is created with
        /// the competition path that ImportSchuetzen later works on.
        /// </summary>
        public BLOpticScoreFlex(IImportView view, string sWMshotWettkampfDatei, string sXMLDatei)
        {
            //Current Registry
            keyWMShotAnzeige = Registry.CurrentUser.OpenSubKey("SOFTWARE\\VB and VBA Program Settings\\WM-Shot-40\\Daten", true);

            sWettkampfDatei = sWMshotWettkampfDatei;
            sOpticScoreDatei = sXMLDatei;
            this.view = view;
            this.dbZugriff = new TablesAccess(sWettkampfDatei);
            bDemoVersion = WM_Utils.RegistryUtils.IstDemoVersion();
        }

        /// <summary>
        /// GesamtDatenbankName: gibt den DateiNamen + Pfad der Gesamtdatenbankdatei in Abhängigkeit vom der 
        /// Datenbankzuweisung und dem "Gesamtdatenbank-Ort" in der Registry zurück
        /// </summary>
        private string GesamtDatenbankName(DataRow wettkampfZeile)
        {
            // Chooses between a database path stored per competition and the global one from the
            // registry.
            string sGesamtdatenbank = "";

            // GesamtdatenbankAuswahl "1" selects the competition's own GesamtdatenbankWk column;
            // any other value, including empty, falls back to the registry value
            // "Gesamtdatenbank".
            if (wettkampfZeile["GesamtdatenbankAuswahl"].ToString() == "1")
            {
                sGesamtdatenbank = wettkampfZeile["GesamtdatenbankWk"].ToString();
            }
            else
            {
                sGesamtdatenbank = keyWMShotAnzeige.GetValue("Gesamtdatenbank").ToString();
            }

            return sGesamtdatenbank;
        }

        /// <summary>
        /// Maskiert Hochkommas für Filterausdrücke von DataTable.Select
        /// </summary>
        private static string FilterWert(object wert)
        {
            // Doubles each single quote so the value can sit inside a quoted DataTable.Select
            // literal, for example A'B becomes A''B. A null input returns null, and concatenating
            // null gives an empty literal such as AusweisNr = ''.
            return wert?.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Importierung Schützenstamm aus Optic-Score-Datei
        /// </summary>
        public void ImportSchuetzen()
        {
            // Keeps the Schützen and Verein adapters because rows are written back through them;
            // Wettkampf is only read for the reference date and the overall database choice.
            DataTable schuetzen;
            OleDbDataAdapter OleDBAdapterSchuetzen = dbZugriff.WettkampfTabelle("Schützen", out schuetzen);
            DataTable vereine;
            OleDbDataAdapter OleDBAdapterVereine = dbZugriff.WettkampfTabelle("Verein", out vereine);

            DataTable wettkampf;
            dbZugriff.WettkampfTabelle("Wettkampf", out wettkampf);
            // Only the first Wettkampf row is used; its RefDatum is the date that age classes are
            // measured against in ErmittleKlassenID.
            DateTime referenzDatum = Convert.ToDateTime(wettkampf.Rows[0]["RefDatum"]);
            sSchuetzenGesamtDatenbankDatei = GesamtDatenbankName(wettkampf.Rows[0]);
            DataTable gesamtSchuetzen;
            dbZugriff.GesamtWettkampfTabelle(sSchuetzenGesamtDatenbankDatei, "Schützen", out gesamtSchuetzen);
            DataTable gesamtVereine;
            dbZugriff.GesamtWettkampfTabelle(sSchuetzenGesamtDatenbankDatei, "Verein", out gesamtVereine);


            // The XML is loaded by schema inference, so table and column names come from the
            // element names in the file.
            DataSet ds = new DataSet();
            ds.ReadXml(sOpticScoreDatei, XmlReadMode.Auto);

            if (ds != null)
            {
                List<EntitySchuetze> importSchuetzen = new List<EntitySchuetze>();
                // First pass: turns each XML shooter row into an entity and drops repeated rows
                // that carry the same idShooters.
                foreach (DataRow xmlSchuetze in ds.Tables["shooter"].Rows)
                {
                    EntitySchuetze oDISAGSchuetze = new EntitySchuetze();
                    oDISAGSchuetze.Vorname = xmlSchuetze["firstname"].ToString();
                    oDISAGSchuetze.Nachname = xmlSchuetze["lastname"].ToString();
                    // The XML idShooters becomes Startnummer only for de-duplication here; stored
                    // shooters get a new number from NeuStartnummerWettkampf.
                    oDISAGSchuetze.Startnummer = xmlSchuetze["idShooters"].ToString();
                    oDISAGSchuetze.DISAG_Vereinsname = xmlSchuetze["clubsname"].ToString();
                    oDISAGSchuetze.AusweisNr = xmlSchuetze["identification"].ToString();
                    // An empty identification falls back to idShooters, the same rule
                    // GetWMShotSchuetze uses, so results can later find the shooter by AusweisNr.
                    if (string.IsNullOrEmpty(oDISAGSchuetze.AusweisNr))
                    {
                        oDISAGSchuetze.AusweisNr = xmlSchuetze["idShooters"].ToString();
                    }

                    // Keeps only the first XML row per Startnummer; a repeated id adds nothing and
                    // does not count toward the demo limit.
                    if (importSchuetzen.Where(i => i.Startnummer == oDISAGSchuetze.Startnummer).ToList().Count == 0)
                    {
                        importSchuetzen.Add(oDISAGSchuetze);
                        // The check runs after adding, so the 7th distinct shooter is still kept,
                        // then a message is shown and the loop ends with exactly 7 entries.
                        if (bDemoVersion && importSchuetzen.Count >= 7)
                        {
                            MessageBox.Show("Demo-Version: Es werden nur die ersten 7 Schützen importiert", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }
                    }

                }

                string sTrennzeichen = " ";
                // The registry value "-1" switches the separator between last and first name from
                // a space to a comma and space; a missing value keeps the space.
                if (keyWMShotAnzeige.GetValue("TrennzeichenVorNachname") != null &&
                  keyWMShotAnzeige.GetValue("TrennzeichenVorNachname").ToString() == "-1")
                {
                    sTrennzeichen = ", ";
                }

                // One progress object serves the whole second pass; its Position indexes the
                // shooter whose name is shown and is advanced after each update.
                UpdateImportAnzeigeObjekt importAnzeigeObjekt = new UpdateImportAnzeigeObjekt();

                //neue Schützen einlesen
                foreach (EntitySchuetze oDISAGSchuetze in importSchuetzen)
                {
                    // Second pass: a shooter whose AusweisNr already exists in the competition is
                    // not inserted again, but still advances the progress display.
                    if (schuetzen.Select("AusweisNr = '" + FilterWert(oDISAGSchuetze.AusweisNr) + "'").ToList().Count == 0)
                    {
                        System.Int64 lVereinsId = 0;
                        Int32 bVerein = 0;

                        // Club lookup has two routes: by the club name given in the XML, or, when
                        // that is empty, through the overall database via the shooter's AusweisNr.
                        // lVereinsId stays 0 and bVerein 0 when neither route finds or creates a
                        // club.
                        if (!string.IsNullOrEmpty(oDISAGSchuetze.DISAG_Vereinsname))
                        {
                            // Matches the club by exact Name in the competition's Verein table;
                            // the first match supplies the ID.
                            List<DataRow> foundVerein = vereine.Select("Name = '" + FilterWert(oDISAGSchuetze.DISAG_Vereinsname) + "'").ToList();
                            if (foundVerein.Count > 0)
                            {
                                lVereinsId = Convert.ToInt32(foundVerein[0]["ID"]);
                                bVerein = 1;
                            }
                            else
                            {
                                //Verein in WMShot-Vereinstabelle neu anlegen
                                DataRow vereinsZeile = vereine.NewRow();
                                // The new club gets the XML name as both long and short name.
                                vereinsZeile["Name"] = oDISAGSchuetze.DISAG_Vereinsname;
                                vereinsZeile["Kurzname"] = oDISAGSchuetze.DISAG_Vereinsname;

                                vereine.Rows.Add(vereinsZeile);
                                // Writes the new club row, then reloads table and adapter so the
                                // row is read back from the database and its ID column can be
                                // found by name below.
                                OleDBAdapterVereine.Update(vereine);
                                // Both the adapter variable and the vereine table are replaced
                                // here, so later lookups and inserts in this loop use the reloaded
                                // table.
                                OleDBAdapterVereine = dbZugriff.WettkampfTabelle("Verein", out vereine);
                                List<DataRow> foundNeuerVerein = vereine.Select("Name = '" + FilterWert(oDISAGSchuetze.DISAG_Vereinsname) + "'").ToList();

                                if (foundNeuerVerein.Count > 0)
                                {
                                    lVereinsId = Convert.ToInt32(foundNeuerVerein[0]["ID"]);
                                    bVerein = 1;
                                }
                            }
                        }
                        else
                        {
                            //Verein aus Schützengesamtdatenbank anhand des Ausweisnummer suchen
                            List<DataRow> foundSchuetze = gesamtSchuetzen.Select("AusweisNr = '" + FilterWert(oDISAGSchuetze.AusweisNr) + "'").ToList();
                            // Without an overall database entry for this AusweisNr, the shooter
                            // keeps VereinsID 0 and bVerein 0.
                            if (foundSchuetze.Count > 0)
                            {
                                //Verein ist in Gesamtvereinstabelle vorhanden; nach VereintsID suchen und Zeile aus Gesamtdatenbank holen

                                //die ID des Vereins im Schützen der GesamtSchützendatenbank
                                Int64 iGesamtVereinsId = Convert.ToInt64(foundSchuetze[0]["VereinsID"]);
                                // Maps the overall database's VereinsID to its club row; the club
                                // is then matched in the competition table by name, not by ID,
                                // because the two databases number clubs independently of each
                                // other.
                                List<DataRow> foundGesamtVerein = gesamtVereine.Select("ID = " + iGesamtVereinsId.ToString()).ToList();
                                if (foundGesamtVerein.Count > 0)
                                {
                                    List<DataRow> foundVerein = vereine.Select("Name = '" + FilterWert(foundGesamtVerein[0]["Name"]) + "'").ToList();
                                    if (foundVerein.Count > 0)
                                    {
                                        lVereinsId = Convert.ToInt32(foundVerein[0]["ID"]);
                                        bVerein = 1;
                                    }
                                    else
                                    {
                                        //Verein in WMShot-Vereinstabelle neu anlegen
                                        DataRow vereinsZeile = vereine.NewRow();
                                        // Creates the competition club from the overall database's
                                        // name, using it for both Name and Kurzname, then saves
                                        // and reloads exactly as in the XML-name branch.
                                        vereinsZeile["Name"] = foundGesamtVerein[0]["Name"];
                                        vereinsZeile["Kurzname"] = foundGesamtVerein[0]["Name"];

                                        vereine.Rows.Add(vereinsZeile);
                                        OleDBAdapterVereine.Update(vereine);
                                        OleDBAdapterVereine = dbZugriff.WettkampfTabelle("Verein", out vereine);
                                        List<DataRow> foundNeuerVerein = vereine.Select("Name = '" + FilterWert(foundGesamtVerein[0]["Name"]) + "'").ToList();

                                        if (foundNeuerVerein.Count > 0)
                                        {
                                            lVereinsId = Convert.ToInt32(foundNeuerVerein[0]["ID"]);
                                            bVerein = 1;
                                        }
                                    }
                                }
                            }
                        }

                        //add new shooter to wmshot database
                        EntitySchuetze wmShotSchuetze = new EntitySchuetze();
                        // The overall database is searched a second time by AusweisNr; a hit
                        // supplies the full personal record, a miss leaves only the XML names and
                        // identification.
                        List<DataRow> foundGesamtSchuetze = gesamtSchuetzen.Select("AusweisNr = '" + FilterWert(oDISAGSchuetze.AusweisNr) + "'").ToList();
                        if (foundGesamtSchuetze.Count > 0)
                        { 
                            //Schützen aus Gesamtdatenbank Schützenanlegen
                            DataRow dbSchuetzeZeile = foundGesamtSchuetze[0];
                            // The number is derived from the current Schützen table each time a
                            // shooter is added.
                            wmShotSchuetze.Startnummer = NeuStartnummerWettkampf(schuetzen);
                            wmShotSchuetze.Anrede = dbSchuetzeZeile["Anrede"].ToString();
                            // A missing, empty or "0" AnzeigeNachVorname gives
                            // "Nachname<sep>Vorname"; any other value gives
                            // "Vorname<sep>Nachname". For example, with the separator ", " the
                            // display name becomes "Nachname, Vorname".
                            if (keyWMShotAnzeige.GetValue("AnzeigeNachVorname") == null ||
                                keyWMShotAnzeige.GetValue("AnzeigeNachVorname").ToString() == "" ||
                                keyWMShotAnzeige.GetValue("AnzeigeNachVorname").ToString() == "0")
                            {
                                wmShotSchuetze.Name = dbSchuetzeZeile["Nachname"]?.ToString() + sTrennzeichen + dbSchuetzeZeile["Vorname"]?.ToString();
                            }
                            else
                            {
                                wmShotSchuetze.Name = dbSchuetzeZeile["Vorname"]?.ToString() + sTrennzeichen + dbSchuetzeZeile["Nachname"]?.ToString();
                            }
                            wmShotSchuetze.Nachname = dbSchuetzeZeile["Nachname"].ToString();
                            wmShotSchuetze.Vorname = dbSchuetzeZeile["Vorname"].ToString();
                            wmShotSchuetze.Strasse = dbSchuetzeZeile["Strasse"].ToString();
                            wmShotSchuetze.PLZ = dbSchuetzeZeile["PLZ"].ToString();
                            wmShotSchuetze.Ort = dbSchuetzeZeile["Ort"].ToString();
                            wmShotSchuetze.Telefon = dbSchuetzeZeile["Telefon"].ToString();
                            wmShotSchuetze.Geschlecht = dbSchuetzeZeile["Geschlecht"].ToString();
                            wmShotSchuetze.Gebdat = dbSchuetzeZeile["GebDat"].ToString();
                            wmShotSchuetze.AusweisNr = dbSchuetzeZeile["AusweisNr"].ToString();
                            wmShotSchuetze.Meistbeteiligung = 1;
                            wmShotSchuetze.Auflage = false;

                            // The class is derived only on this path, because only the overall
                            // database supplies birth date and gender; it stays 0 when no age
                            // class fits.
                            wmShotSchuetze.KlassenID = this.ErmittleKlassenID(wmShotSchuetze.Gebdat, wmShotSchuetze.Geschlecht, referenzDatum);

                            wmShotSchuetze.bGebDat = 1;
                            wmShotSchuetze.VereinsID = Convert.ToInt32(lVereinsId);
                            wmShotSchuetze.bVerein = Convert.ToInt16(bVerein);
                        }
                        else
                        {
                            //Schützen ist nicht in Gesamtdatenbank vorhanden
                            //Opticscore-daten einlesen
                            wmShotSchuetze.Startnummer = NeuStartnummerWettkampf(schuetzen);
                            // XML-only shooters get no birth date, address or class; only names,
                            // AusweisNr and club are set.
                            wmShotSchuetze.Name = "";
                            wmShotSchuetze.Nachname = oDISAGSchuetze.Nachname;
                            wmShotSchuetze.Vorname = oDISAGSchuetze.Vorname;

                            if (keyWMShotAnzeige.GetValue("AnzeigeNachVorname") == null ||
                              keyWMShotAnzeige.GetValue("AnzeigeNachVorname").ToString() == "" ||
                              keyWMShotAnzeige.GetValue("AnzeigeNachVorname").ToString() == "0")
                            {
                                wmShotSchuetze.Name = oDISAGSchuetze.Nachname + sTrennzeichen + oDISAGSchuetze.Vorname;
                            }
                            else
                            {
                                wmShotSchuetze.Name = oDISAGSchuetze.Vorname + sTrennzeichen + oDISAGSchuetze.Nachname;
                            }


                            if (!string.IsNullOrEmpty(oDISAGSchuetze.AusweisNr))
                            {
                                wmShotSchuetze.AusweisNr = oDISAGSchuetze.AusweisNr;
                            }
                            else
                            {
                                wmShotSchuetze.AusweisNr = oDISAGSchuetze.Startnummer;
                            }
                            wmShotSchuetze.VereinsID = Convert.ToInt32(lVereinsId);
                            wmShotSchuetze.bVerein = Convert.ToInt16(bVerein);
                        }

                        // The shooter is written through the Schützen adapter into the table that
                        // later duplicate checks and start numbers read.
                        DataAccess.SaveSchuetze(OleDBAdapterSchuetzen, schuetzen, wmShotSchuetze);
                    }

                    // Reported for every shooter of the first pass, inserted or skipped;
                    // MaxPosition is the number of distinct shooters.
                    importAnzeigeObjekt.Name = "Import Schützen";
                    // Reads the shooter at the current Position before it is incremented, so the
                    // n-th update names the n-th entry of importSchuetzen.
                    importAnzeigeObjekt.Description = $"{importSchuetzen[importAnzeigeObjekt.Position].Nachname}, {importSchuetzen[importAnzeigeObjekt.Position].Vorname}";
                    importAnzeigeObjekt.MinPosition = 0;
                    importAnzeigeObjekt.MaxPosition = importSchuetzen.Count;
                    importAnzeigeObjekt.Position++;

                    view.AnzeigeUpdate(importAnzeigeObjekt);
                }

                // The competition data access is closed once here; ImportErgebnisse opens it again
                // before it reads any table.
                this.dbZugriff.WettkampfSchliessen();

                importAnzeigeObjekt.Name = "Import Schützen beendet";
                importAnzeigeObjekt.Description = "";
                importAnzeigeObjekt.MinPosition = 0;
                importAnzeigeObjekt.MaxPosition = 0;
                importAnzeigeObjekt.Position = 0;

                view.AnzeigeUpdate(importAnzeigeObjekt);
            }
        }

        /// <summary>
        /// Returns the ID of the first non-Auflage age class whose age range and gender fit the
        /// birth date, or 0 when the date does not parse or no class fits.
        /// </summary>
        private int ErmittleKlassenID(string gebDatum, string geschlecht, DateTime referenzDatum)
        {
            int result = 0;
            DataTable dtAltersklassen;
            // The Schützenklassen table is reloaded on every call, so each imported shooter causes
            // one fresh read of the class table.
            dbZugriff.WettkampfTabelle("Schützenklassen", out dtAltersklassen);

            DateTime geburtsdatum;
            // Parsing uses the current culture; an unparsable or empty GebDat string skips all
            // classes and returns 0.
            if (DateTime.TryParse(gebDatum, out geburtsdatum))
            {
                foreach (DataRow altersKlasse in dtAltersklassen.Rows)
                {
                    // Ages count by year of birth relative to the reference year Y. A class "Alter
                    // von" 21 to "Alter bis" 45 accepts births from 1 January of Y-45 through 31
                    // December of Y-21, so the age within the year does not matter.
                    DateTime dtAltVon = new DateTime(referenzDatum.Year, 1, 1);
                    dtAltVon = dtAltVon.AddYears(-Convert.ToInt32(altersKlasse["Alter bis"]));
                    DateTime dtAltBis = new DateTime(referenzDatum.Year, 12, 31);
                    dtAltBis = dtAltBis.AddYears(-Convert.ToInt32(altersKlasse["Alter von"]));
                    // Both bounds are inclusive, and classes flagged Auflage are never chosen
                    // here.
                    if (DateTime.Compare(dtAltVon, geburtsdatum) <= 0 &&
                        DateTime.Compare(dtAltBis, geburtsdatum) >= 0 &&
                        !Convert.ToBoolean(altersKlasse["Auflage"]))
                    {
                        // Geschlecht "1" accepts only "M" in any letter case, "2" accepts every
                        // other value including empty, and "0" accepts anyone.
                        if (altersKlasse["Geschlecht"].ToString() == "1" && geschlecht.ToUpper() == "M")
                        {
                            result = Convert.ToInt32(altersKlasse["ID"]);
                        }
                        if ((altersKlasse["Geschlecht"].ToString() == "2" && geschlecht.ToUpper() != "M"))
                        {
                            result = Convert.ToInt32(altersKlasse["ID"]);
                        }
                        if (altersKlasse["Geschlecht"] == null || altersKlasse["Geschlecht"].ToString() == "0")
                        {
                            result = Convert.ToInt32(altersKlasse["ID"]);
                        }
                        // Rows are scanned in table order and the first fitting class wins, so the
                        // order of the Schützenklassen rows decides between overlapping classes.
                        if (result > 0)
                        {
                            break;
                        }

                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Returns the highest existing Startnummer plus one, or "1" for an empty table.
        /// </summary>
        private string NeuStartnummerWettkampf(DataTable schuetzen)
        {
            string result = "1";
            // The table is copied so the helper column added next does not change the caller's
            // Schützen table.
            DataTable sortTable = schuetzen.Copy();
            // The expression column converts Startnummer to int so the sort is numeric: with
            // numbers "9" and "10" a text sort would put "9" first, while here "10" comes first
            // and the result is "11".
            sortTable.Columns.Add("ValStartnummer", typeof(int), "Startnummer");
            sortTable.DefaultView.Sort = "ValStartnummer DESC";
            if (sortTable.Rows.Count > 0)
            {
                result = (Convert.ToInt32(sortTable.DefaultView[0]["Startnummer"].ToString()) + 1).ToString();
            }
            return result;
        }

        /// <summary>
        /// Reads the results XML given by sOpticScoreDatei, which shadows the field of the same
        /// name, and writes series or Teiler rows for each discipline of the matching combination.
        /// With alleSchuss true every shot row counts; otherwise only rows flagged both ishot and
        /// isvalid count.
        /// </summary>
        public void ImportErgebnisse(string sWettkampf, string sOpticScoreDatei, bool alleSchuss)
        {
            this.sWettkampfDatei = sWettkampf;
            // The competition file is replaced and opened before any table is loaded.
            dbZugriff.WettkampfOeffnen(sWettkampf);

            //DataTables laden
            DataTable dtKombination;
            dbZugriff.WettkampfTabelle("Kombination_Name", out dtKombination);
            DataTable dtKombiDiszi;
            dbZugriff.WettkampfTabelle("Kombination_Diszi", out dtKombiDiszi);
            DataTable dtDisziplin;
            dbZugriff.WettkampfTabelle("Disziplin", out dtDisziplin);
            DataTable dtMeldeDisziplinen;
            dbZugriff.WettkampfTabelle("MeldeDisziplin", out dtMeldeDisziplinen);
            DataTable dtShot;
            OleDbDataAdapter OleDBAdapterShot = dbZugriff.WettkampfTabelle("Schuss", out dtShot);
            DataTable dtSerien;

            OleDbDataAdapter OleDBAdapterSchussSerien = dbZugriff.WettkampfTabelle("SchussSerien", out dtSerien);
            DataTable dtSchuetzen;
            dbZugriff.WettkampfTabelle("Schützen", out dtSchuetzen);
            DataSet ds = new DataSet();
            // DataSet table and column lookups by name ignore letter case when no two names differ
            // only by case, so "Shooter" and "idshooters" here reach the same XML data as
            // "shooter" and "idShooters" in ImportSchuetzen.
            ds.ReadXml(sOpticScoreDatei, XmlReadMode.Auto);

            int countShots = 0;
            int positionGesamt = 0;
            if (ds != null)
            {
                // xmlSchuetzen lists the shooters and xmlShots all their shots; shots are linked
                // to shooters through shootersid equal to idshooters.
                DataTable xmlSchuetzen = ds.Tables["Shooter"];
                DataTable xmlShots = ds.Tables["shot"];
                // The first row's name in the XML "result" table names the combination, which must
                // equal a Kombinationsname in the competition.
                string kombinationName = ds.Tables["result"].Rows[0]["name"].ToString();
                // An unknown combination name gives ID 0; unless some Kombination_Diszi row has
                // KombiID 0, the discipline list is then empty and nothing is imported.
                int iKombinationID = GetKombinationWMShotID(kombinationName, dtKombination);
                List<DataRow> kombinationsDisziplinen = dtKombiDiszi.Select("KombiID = " + iKombinationID.ToString()).ToList();
                // The total for the overall progress bar is every XML shot once per discipline,
                // because each discipline pass walks all shots again.
                countShots = xmlShots.Rows.Count * kombinationsDisziplinen.Count;

                // Each discipline is handled by exactly one of the three branches below, chosen by
                // its Ringe and Teiler flags; a combination with a value outside those three flag
                // pairs writes nothing for that discipline.
                foreach (DataRow disziplinErgebnis in kombinationsDisziplinen)
                {
                    // A discipline ID missing from the Disziplin table ends the whole discipline
                    // loop, so it and all later disciplines of the combination are not imported.
                    List<DataRow> found = dtDisziplin.Select("ID = " + disziplinErgebnis["DisziID"].ToString()).ToList();
                    DataRow dtDisziplinZeile = dtDisziplin.NewRow();
                    if (found.Count > 0)
                    {
                        dtDisziplinZeile = found[0];
                    }
                    else
                    {
                        break;
                    }


                    // Ring discipline: consecutive valid shots are summed into series of RingSerie
                    // shots, and each series becomes one SchussSerien row.
                    if (RingDisziplin(dtDisziplinZeile))
                    {
                        double dMaxWert = 0;
                        // bMaxWert other than "0" enables dblMaxWert as the minimum series total a
                        // completed series needs to be saved; otherwise the threshold is 0.
                        if (dtDisziplinZeile["bMaxWert"].ToString() != "0")
                        {
                            dMaxWert = Convert.ToDouble(dtDisziplinZeile["dblMaxWert"].ToString());
                        }
                        //Eine Zehntelwertung ersetzt die ganzen oder Zehntelringe
                        bool bZehntelWertung = Convert.ToInt16(dtDisziplinZeile["Ring05Zehntel"]) != 0 || Convert.ToInt16(dtDisziplinZeile["Ring0xZehntel"]) != 0 || Convert.ToInt16(dtDisziplinZeile["RingXXZehntel"]) != 0;

                        // Tracks the XML shooter rows already handled so a shooter appearing twice
                        // in the XML is imported only once per discipline.
                        List<DataRow> verwendeteShooters = new List<DataRow>();
                        foreach (DataRow xmlSchuetze in xmlSchuetzen.Rows)
                        {
                            bool isUsed = false;
                            foreach (DataRow verwendeterSchuetze in verwendeteShooters)
                            {
                                if (verwendeterSchuetze["idshooters"].ToString() == xmlSchuetze["idshooters"].ToString())
                                {
                                    isUsed = true;
                                }
                            }

                            // Checked before the next shooter is added, so in the demo version at
                            // most 7 distinct shooters are imported per discipline.
                            if (bDemoVersion & verwendeteShooters.Count >= 7)
                            {
                                break;
                            }

                            if (!isUsed)
                            {
                                verwendeteShooters.Add(xmlSchuetze);
                                //WMShot Schützen holen anhand des Ausweis-Id-Nummer
                                DataRow dtSchuetzeZeile = GetWMShotSchuetze(xmlSchuetze, dtSchuetzen);
                                EntitySchussSerien schussSerie = new EntitySchussSerien(dtSchuetzeZeile);
                                schussSerie.DisziID = Convert.ToInt32(dtDisziplinZeile["ID"]);
                                // Anz records the series length as text, for example RingSerie 10
                                // gives "10er".
                                schussSerie.Anz = Convert.ToInt32(dtDisziplinZeile["RingSerie"]).ToString() + "er";
                                // iZaehler counts valid shots in the current series, dCountSerie
                                // sums the current block of 10, and lastScore holds the value of
                                // the latest shot for the single-shot sequences.
                                int iZaehler = 0;
                                double dCountSerie = 0;
                                double lastScore = 0;

                                // All shots of this shooter in the order the XML lists them;
                                // series are cut from this order.
                                List<DataRow> schussFolge = xmlShots.Select("shootersid = '" + FilterWert(xmlSchuetze["idshooters"]) + "'").ToList();

                                //Update ProgessBar
                                UpdateImportAnzeigeObjekt importAnzeigeObjekt = new UpdateImportAnzeigeObjekt();
                                // The per-shooter bar runs to the number of this shooter's shots;
                                // positionGesamt is advanced once here and once per shot, so the
                                // ring branch moves the overall bar one step more per shooter than
                                // the other branches.
                                importAnzeigeObjekt.MinPosition = 0;
                                importAnzeigeObjekt.MaxPosition = schussFolge.Count;
                                importAnzeigeObjekt.MaxPositionGesamt = countShots;
                                importAnzeigeObjekt.PositionGesamt = positionGesamt++;
                                importAnzeigeObjekt.Name = "Import Serien..";

                                foreach (DataRow xmlShotZeile in schussFolge)
                                {
                                    OpticScoreShot oOptShot = new OpticScoreShot(xmlShotZeile);
                                    importAnzeigeObjekt.Description = $"{dtSchuetzeZeile["Name"]?.ToString() } - {oOptShot.dec} - {oOptShot.teiler}";
                                    importAnzeigeObjekt.Position++;
                                    importAnzeigeObjekt.PositionGesamt = positionGesamt++;
                                    view.AnzeigeUpdate(importAnzeigeObjekt);
                                    // Invalid shots are still shown in the progress display but
                                    // add nothing to the series and do not advance iZaehler.
                                    if (alleSchuss || (oOptShot.ishot && oOptShot.isvalid))
                                    {
                                        iZaehler += 1;
                                        schussSerie.Datum = oOptShot.datetime;
                                        schussSerie.WTyp = oOptShot.disktyp.ToUpper();
                                        // bZehntelWertung is true when any of Ring05Zehntel,
                                        // Ring0xZehntel or RingXXZehntel is set; in that case
                                        // neither of these two standard scorings applies. Without
                                        // it, Ringzentel 0 adds the whole ring value "full".
                                        if (!bZehntelWertung && Convert.ToInt16(dtDisziplinZeile["Ringzentel"]) == 0)
                                        {
                                            schussSerie.Ergebnis += oOptShot.full;
                                            dCountSerie += oOptShot.full;
                                            lastScore = oOptShot.full;
                                        }

                                        // Ringzentel other than 0 adds the decimal ring value
                                        // "dec" instead of the whole ring.
                                        if (!bZehntelWertung && Convert.ToInt16(dtDisziplinZeile["Ringzentel"]) != 0)
                                        {
                                            schussSerie.Ergebnis += oOptShot.dec;
                                            dCountSerie += oOptShot.dec;
                                            lastScore = oOptShot.dec;
                                        }

                                        // The three tenth scorings below are independent checks,
                                        // so every flag that is set adds its own value to the
                                        // series.
                                        if (Convert.ToInt16(dtDisziplinZeile["Ring05Zehntel"]) != 0)
                                        {
                                            double dWert = 0;
                                            // Half-ring scoring: values are floored to whole or
                                            // half rings, and a remainder of exactly 0.5 or less
                                            // drops to the whole ring. For example 9.7 gives 9.5,
                                            // while 9.5 and 9.3 both give 9.
                                            double dValue = Math.Abs(oOptShot.dec);
                                            Int64 iRingWert = (Int64)dValue;
                                            if ((dValue - iRingWert) > 0.5)
                                            {
                                                dWert = iRingWert + 0.5;
                                            }
                                            else
                                            {
                                                dWert = iRingWert;
                                            }
                                            schussSerie.Ergebnis += dWert;
                                            dCountSerie += dWert;
                                            lastScore = dWert;
                                        }

                                        // Scores only the tenth digit scaled up to a whole number:
                                        // 9.7 has the remainder 0.7, rounded to one place, giving
                                        // 7, and the ring value 9 is dropped.
                                        if (Convert.ToInt16(dtDisziplinZeile["Ring0xZehntel"]) != 0)
                                        {
                                            double dValue = Math.Abs(oOptShot.dec);
                                            Int64 iRingWert = (Int64)dValue;
                                            double dZehntel = Math.Round(dValue - iRingWert, 1);
                                            schussSerie.Ergebnis += dZehntel * 10;
                                            dCountSerie += dZehntel * 10;
                                            lastScore = dZehntel * 10;
                                        }


                                        // Adds the whole ring to ten times its tenth digit: 9.7
                                        // gives 9 + 7 = 16, and 10.4 gives 10 + 4 = 14.
                                        if (Convert.ToInt16(dtDisziplinZeile["RingXXZehntel"]) != 0)
                                        {
                                            double dValue = Math.Abs(oOptShot.dec);
                                            Int64 iRingWert = (Int64)dValue;
                                            double dZehntel = Math.Round(dValue - iRingWert, 1);
                                            schussSerie.Ergebnis += iRingWert + dZehntel * 10;
                                            dCountSerie += iRingWert + dZehntel * 10;
                                            lastScore = iRingWert + dZehntel * 10;
                                        }


                                        // After every 10th counted shot the block total is
                                        // appended to Folge and reset; with RingSerie 40, Folge
                                        // receives four blocks.
                                        if (iZaehler % 10 == 0)
                                        {
                                            //Folge führen
                                            string s = "00000000" + dCountSerie.ToString();
                                            // Left-pads the block total to 8 characters using the
                                            // current culture's number format: 97 becomes
                                            // "00000097", and 97.3 becomes "000097.3" or, with a
                                            // comma decimal separator, "000097,3".
                                            s = s.Substring(s.Length - 8);
                                            schussSerie.Folge += s;
                                            dCountSerie = 0;
                                        }

                                        //Folge Teiler
                                        double dFTeiler = TeilerNachFaktorPruefung(dtMeldeDisziplinen, oOptShot.teiler, schussSerie.WTyp);
                                        // The Teiler of every counted shot, scaled by the target's
                                        // ESA factor, is appended with a "|" separator.
                                        schussSerie.EinzelfolgeTeiler = schussSerie.EinzelfolgeTeiler + dFTeiler.ToString() + "|";

                                        // The length check runs before appending, so Einzelfolge
                                        // can run slightly past 250 characters; once it reaches
                                        // 250, later values go to Einzelfolge2, with "-" still
                                        // marking every 10th shot.
                                        if (schussSerie.Einzelfolge == null ||
                                            schussSerie.Einzelfolge.Length < 250)
                                        {
                                            schussSerie.Einzelfolge = schussSerie.Einzelfolge + lastScore.ToString() + "|";
                                            if (iZaehler % 10 == 0)
                                            {
                                                schussSerie.Einzelfolge += "-";
                                            }
                                        }
                                        else
                                        {
                                            schussSerie.Einzelfolge2 = schussSerie.Einzelfolge2 + lastScore.ToString() + "|";
                                            if (iZaehler % 10 == 0)
                                            {
                                                schussSerie.Einzelfolge2 += "-";
                                            }
                                        }

                                        // A series is complete when RingSerie counted shots are
                                        // reached; the counters restart for the next series of the
                                        // same shooter.
                                        if (iZaehler == Convert.ToInt32(dtDisziplinZeile["RingSerie"]))
                                        {
                                            schussSerie.SerieXY = "";
                                            // Only complete series whose total reaches dMaxWert
                                            // are saved; with the default threshold 0 every
                                            // non-negative total is saved.
                                            if (dMaxWert <= schussSerie.Ergebnis)
                                            {
                                                DataAccess.SaveSerie(OleDBAdapterSchussSerien, dtSerien, schussSerie);
                                            }

                                            //neue Serie
                                            schussSerie = new EntitySchussSerien(dtSchuetzeZeile);
                                            // The fresh series carries the same shooter row,
                                            // discipline and length; its shot counter and block
                                            // sum are reset with it.
                                            schussSerie.DisziID = Convert.ToInt32(dtDisziplinZeile["ID"]);
                                            schussSerie.Anz = Convert.ToInt32(dtDisziplinZeile["RingSerie"]).ToString() + "er";
                                            iZaehler = 0;
                                            dCountSerie = 0;
                                        }

                                    }
                                }

                                // A trailing partial series with fewer than RingSerie shots is
                                // saved without the dMaxWert comparison.
                                if (iZaehler > 0 && iZaehler != Convert.ToInt32(dtDisziplinZeile["RingSerie"]))
                                {
                                    DataAccess.SaveSerie(OleDBAdapterSchussSerien, dtSerien, schussSerie);
                                    //neue Serie
                                    schussSerie = new EntitySchussSerien(dtSchuetzeZeile);
                                    schussSerie.DisziID = Convert.ToInt32(dtDisziplinZeile["ID"]);
                                    schussSerie.Anz = Convert.ToInt32(dtDisziplinZeile["RingSerie"]).ToString() + "er";
                                    iZaehler = 0;
                                    dCountSerie = 0;
                                }
                            }
                        }
                    }


                    // Teiler discipline: every counted shot becomes its own Schuss row of Art "T"
                    // holding the scaled Teiler.
                    if (TeilerDisziplin(dtDisziplinZeile))
                    {
                        // 9999 serves as the default upper bound; bMaxWert other than "0" replaces
                        // it with dblMaxWert.
                        double dMaxTeiler = 9999;
                        if (dtDisziplinZeile["bMaxWert"].ToString() != "0")
                        {
                            dMaxTeiler = Convert.ToDouble(dtDisziplinZeile["dblMaxWert"].ToString());
                        }

                        List<DataRow> verwendeteShooters = new List<DataRow>();
                        foreach (DataRow xmlSchuetze in xmlSchuetzen.Rows)
                        {
                            bool isUsed = false;
                            foreach (DataRow verwendeterSchuetze in verwendeteShooters)
                            {
                                if (verwendeterSchuetze["idshooters"].ToString() == xmlSchuetze["idshooters"].ToString())
                                {
                                    isUsed = true;
                                }
                            }

                            //WMShot Schützen holen anhand des Ausweis-Id-Nummer
                            DataRow dtSchuetzeZeile = GetWMShotSchuetze(xmlSchuetze, dtSchuetzen);

                            // The demo limit works as in the ring branch: at most 7 distinct
                            // shooters per discipline.
                            if (bDemoVersion & verwendeteShooters.Count >= 7)
                            {
                                break;
                            }

                            if (!isUsed)
                            {
                                verwendeteShooters.Add(xmlSchuetze);

                                // Unlike the ring branch, positionGesamt moves only once per shot
                                // here.
                                List<DataRow> schussFolge = xmlShots.Select("shootersid = '" + FilterWert(xmlSchuetze["idshooters"]) + "'").ToList();

                                //Update ProgessBar
                                UpdateImportAnzeigeObjekt importAnzeigeObjekt = new UpdateImportAnzeigeObjekt();
                                importAnzeigeObjekt.MinPosition = 0;
                                importAnzeigeObjekt.MaxPosition = schussFolge.Count;
                                importAnzeigeObjekt.MaxPositionGesamt = countShots;
                                importAnzeigeObjekt.Name = "Import Teiler...";

                                foreach (DataRow xmlShotZeile in schussFolge)
                                {
                                    OpticScoreShot oOptShot = new OpticScoreShot(xmlShotZeile);

                                    importAnzeigeObjekt.Description = $"{dtSchuetzeZeile["Name"]?.ToString() } - {oOptShot.dec} - {oOptShot.teiler}";
                                    importAnzeigeObjekt.Position++;
                                    importAnzeigeObjekt.PositionGesamt = positionGesamt++;
                                    view.AnzeigeUpdate(importAnzeigeObjekt);

                                    // A new entity is created for every shot, so each saved Teiler
                                    // row carries only that shot's values.
                                    EntitySchuss schuss = new EntitySchuss(dtSchuetzeZeile);
                                    if (alleSchuss || (oOptShot.ishot && oOptShot.isvalid))
                                    {
                                        schuss.DisziId = Convert.ToInt32(dtDisziplinZeile["ID"]);
                                        schuss.WTyp = oOptShot.disktyp;
                                        schuss.Art = "T";
                                        // The raw Teiler is divided by the ESA factor of the
                                        // shot's target type before the limit check, so the limit
                                        // applies to the scaled value.
                                        double dTeiler = TeilerNachFaktorPruefung(dtMeldeDisziplinen, oOptShot.teiler, schuss.WTyp);
                                        // Only Teiler strictly below the limit are saved; a value
                                        // equal to dMaxTeiler is dropped.
                                        if (dTeiler < dMaxTeiler)
                                        {
                                            schuss.Ergebnis = dTeiler;
                                            schuss.OriginalErgebnis = dTeiler;
                                            schuss.Ring = oOptShot.full;
                                            schuss.x = oOptShot.x;
                                            schuss.y = oOptShot.y;

                                            schuss.SchussXY = "";
                                            schuss.Datum = oOptShot.datetime;

                                            // Stores the scaled Teiler as both current and
                                            // original result, together with ring value,
                                            // coordinates and time of the shot.
                                            DataAccess.SaveTeiler(OleDBAdapterShot, dtShot, schuss);
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // DSB-scored discipline: each series of RingSerie shots becomes one Schuss row
                    // of Art "RT" combining ring total and best Teiler.
                    if (DSBWertungDisziplin(dtDisziplinZeile))
                    {
                        // Here dblMaxWert is an upper bound on the combined DSB result, 9999 when
                        // bMaxWert is "0".
                        double dMaxTeiler = 9999;
                        if (dtDisziplinZeile["bMaxWert"].ToString() != "0")
                        {
                            dMaxTeiler = Convert.ToDouble(dtDisziplinZeile["dblMaxWert"].ToString());
                        }

                        List<DataRow> verwendeteShooters = new List<DataRow>();
                        foreach (DataRow xmlSchuetze in xmlSchuetzen.Rows)
                        {
                            bool isUsed = false;
                            foreach (DataRow verwendeterSchuetze in verwendeteShooters)
                            {
                                if (verwendeterSchuetze["idshooters"].ToString() == xmlSchuetze["idshooters"].ToString())
                                {
                                    isUsed = true;
                                }
                            }

                            // This branch applies no demo limit; all distinct XML shooters are
                            // processed.
                            if (!isUsed)
                            {
                                //WMShot Schützen holen anhand des Ausweis-Id-Nummer
                                verwendeteShooters.Add(xmlSchuetze);
                                DataRow dtSchuetzeZeile = GetWMShotSchuetze(xmlSchuetze, dtSchuetzen);
                                // One entity is created per shooter and reused for each of that
                                // shooter's series; its fields are overwritten before each
                                // SaveTeiler call.
                                EntitySchuss schuss = new EntitySchuss(dtSchuetzeZeile);
                                schuss.DisziId = Convert.ToInt32(dtDisziplinZeile["ID"]);
                                schuss.Art = "RT";
                                // iZaehler counts shots in the current series, dSumme adds their
                                // rings and dMin keeps the smallest raw Teiler; 9999 serves as the
                                // start value so the first shot always replaces it.
                                int iZaehler = 0;
                                double dSumme = 0;
                                double dMin = 9999;
                                // Shots are processed in XML order, just as in the ring branch.
                                List<DataRow> schussFolge = xmlShots.Select("shootersid = '" + FilterWert(xmlSchuetze["idshooters"]) + "'").ToList();

                                //Update ProgessBar
                                UpdateImportAnzeigeObjekt importAnzeigeObjekt = new UpdateImportAnzeigeObjekt();
                                importAnzeigeObjekt.MinPosition = 0;
                                importAnzeigeObjekt.MaxPosition = schussFolge.Count;
                                importAnzeigeObjekt.MaxPositionGesamt = countShots;
                                importAnzeigeObjekt.Name = "Import DSB-Wertung...";

                                foreach (DataRow xmlShotZeile in schussFolge)
                                {
                                    OpticScoreShot oOptShot = new OpticScoreShot(xmlShotZeile);

                                    importAnzeigeObjekt.Description = $"Schütze: {dtSchuetzeZeile["Name"]?.ToString() } - {oOptShot.dec} - {oOptShot.teiler}";
                                    importAnzeigeObjekt.Position++;
                                    importAnzeigeObjekt.PositionGesamt = positionGesamt++;
                                    view.AnzeigeUpdate(importAnzeigeObjekt);

                                    if (alleSchuss || (oOptShot.ishot && oOptShot.isvalid))
                                    {
                                        iZaehler += 1;
                                        schuss.Datum = oOptShot.datetime;
                                        schuss.WTyp = oOptShot.disktyp.ToUpper();
                                        // Ringzentel 0 sums whole rings, any other value sums
                                        // decimal rings.
                                        if (Convert.ToInt16(dtDisziplinZeile["Ringzentel"]) == 0)
                                        {
                                            dSumme += oOptShot.full;
                                        }

                                        if (Convert.ToInt16(dtDisziplinZeile["Ringzentel"]) != 0)
                                        {
                                            dSumme += oOptShot.dec;
                                        }

                                        // The best shot is the one with the smallest Teiler;
                                        // scaling by the ESA factor happens only once the series
                                        // is complete.
                                        if (dMin > oOptShot.teiler)
                                        {
                                            dMin = oOptShot.teiler;
                                        }

                                        // At RingSerie shots the series is finished: the best
                                        // Teiler is scaled, capped and combined with the ring
                                        // total.
                                        if (iZaehler == Convert.ToInt32(dtDisziplinZeile["RingSerie"]))
                                        {
                                            dMin = TeilerNachFaktorPruefung(dtMeldeDisziplinen, dMin, schuss.WTyp);
                                            // When DSBTeilerGrenze is above 0, a best Teiler above
                                            // DSBTeilerGrenzwert is replaced by the limit: limit
                                            // 100 with best Teiler 250 gives 100, while best
                                            // Teiler 80 stays 80.
                                            if (Convert.ToInt32(dtDisziplinZeile["DSBTeilerGrenze"]) > 0 &&
                                                Convert.ToDouble(dtDisziplinZeile["DSBTeilerGrenzwert"]) < dMin)
                                            {
                                                dMin = Convert.ToDouble(dtDisziplinZeile["DSBTeilerGrenzwert"]);
                                            }
                                            schuss.DSBTeiler = dMin;
                                            schuss.OriginalDSBTeiler = dMin;
                                            schuss.DSBRinge = dSumme;
                                            double dMaxDSB = Convert.ToDouble(dtDisziplinZeile["dblMaxSerieDSB"]);
                                            // Combines missing rings and Teiler into one value:
                                            // dblMaxSerieDSB 109, ring total 100.5 and Teiler 35.2
                                            // give 109 - 100.5 + 35.2 = 43.7.
                                            schuss.Ergebnis = dMaxDSB - schuss.DSBRinge + schuss.DSBTeiler;
                                            schuss.SchussXY = "";
                                            // Complete series are saved only when the combined
                                            // result does not exceed dMaxTeiler; an equal value is
                                            // kept.
                                            if (schuss.Ergebnis <= dMaxTeiler)
                                            {
                                                DataAccess.SaveTeiler(OleDBAdapterShot, dtShot, schuss);
                                            }
                                            // The counters restart after each complete series
                                            // whether or not it was saved.
                                            iZaehler = 0;
                                            dSumme = 0;
                                            dMin = 9999;
                                        }

                                    }
                                }

                                // A trailing partial series is scored the same way, using its own
                                // ring total and best Teiler.
                                if (iZaehler > 0 && iZaehler != Convert.ToInt32(dtDisziplinZeile["RingSerie"]))
                                {
                                    dMin = TeilerNachFaktorPruefung(dtMeldeDisziplinen, dMin, schuss.WTyp);
                                    if (Convert.ToInt32(dtDisziplinZeile["DSBTeilerGrenze"]) > 0 &&
                                        Convert.ToDouble(dtDisziplinZeile["DSBTeilerGrenzwert"]) < dMin)
                                    {
                                        dMin = Convert.ToDouble(dtDisziplinZeile["DSBTeilerGrenzwert"]);
                                    }
                                    schuss.DSBTeiler = dMin;
                                    schuss.OriginalDSBTeiler = dMin;
                                    schuss.DSBRinge = dSumme;
                                    double dMaxDSB = Convert.ToDouble(dtDisziplinZeile["dblMaxSerieDSB"]);
                                    schuss.Ergebnis = dMaxDSB - schuss.DSBRinge + schuss.DSBTeiler;
                                    schuss.SchussXY = "";
                                    // The partial series is saved without the dMaxTeiler
                                    // comparison applied to complete series.
                                    DataAccess.SaveTeiler(OleDBAdapterShot, dtShot, schuss);
                                }

                            }
                        }
                    }
                }
                // Closes the competition data access after all disciplines have been processed.
                this.dbZugriff.WettkampfSchliessen();
            }
            else
            {
                MessageBox.Show("Fehler");
            }
        }

        /// <summary>
        /// Divides a Teiler by the TeilerfaktorESA of the first MeldeDisziplin row whose SCHEIBENKZ
        /// equals the target type and rounds to one decimal. For example 250.0 with factor 2.5
        /// gives 100.0. The value comes back unchanged when no row matches, the factor is DBNull,
        /// or the factor is 0.
        /// </summary>
        private double TeilerNachFaktorPruefung(DataTable dtMeldeDisziplinen, double teiler, string wTyp)
        {
            double dblErgebnis = teiler;
            // The match is an exact string comparison after quote escaping; the ring and DSB
            // branches pass an upper-cased target type, the Teiler branch passes it unchanged.
            DataRow[] rows = dtMeldeDisziplinen.Select("SCHEIBENKZ = '" + FilterWert(wTyp) + "'");

            if (rows.Length > 0 && rows[0]["TeilerfaktorESA"] != DBNull.Value)
            {
                double dblFaktor = Convert.ToDouble(rows[0]["TeilerfaktorESA"]);
                if (dblFaktor != 0)
                {
                    // Rounding happens after division, so 123.45 with factor 1 becomes 123.5 or
                    // 123.4 depending on the binary value and Math.Round's default to-even rule.
                    dblErgebnis = Math.Round(teiler / dblFaktor, 1);
                }
            }

            return dblErgebnis;
        }

        /// <summary>
        /// Ringe -1 and Teiler 0: only rings are scored. The three classifiers cover mutually
        /// exclusive flag pairs.
        /// </summary>
        private bool RingDisziplin(DataRow disziplin)
        {
            bool result = false;
            if (Convert.ToInt32(disziplin["Ringe"]) == -1 && Convert.ToInt32(disziplin["Teiler"]) == 0)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Ringe 0 and Teiler -1: only Teiler are scored.
        /// </summary>
        private bool TeilerDisziplin(DataRow disziplin)
        {
            bool result = false;
            if (Convert.ToInt32(disziplin["Ringe"]) == 0 && Convert.ToInt32(disziplin["Teiler"]) == -1)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Ringe -1 and Teiler -1: rings and Teiler are scored together in the DSB method.
        /// </summary>
        private bool DSBWertungDisziplin(DataRow disziplin)
        {
            bool result = false;
            if (Convert.ToInt32(disziplin["Ringe"]) == -1 && Convert.ToInt32(disziplin["Teiler"]) == -1)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns an XML string for any object, serialized with XmlSerializer built for its
        /// runtime type rather than for T.
        /// </summary>
        private string SerializeObject<T>(T toSerialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());

            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Searches by exact name; when several rows share the name, the last one's ID is returned,
        /// and 0 means no match.
        /// </summary>
        private int GetKombinationWMShotID(string kombinationName, DataTable kombi)
        {
            int result = 0;
            foreach (DataRow kombiZeile in kombi.Rows)
            {
                if (kombiZeile["Kombinationsname"].ToString() == kombinationName)
                {
                    result = Convert.ToInt32(kombiZeile["ID"]);
                }
            }
            return result;
        }

        /// <summary>
        /// Resolves an XML shooter row to the competition Schützen row by AusweisNr, using
        /// identification when present and otherwise idShooters, the same fallback as in
        /// ImportSchuetzen.
        /// </summary>
        private DataRow GetWMShotSchuetze(DataRow schuetze, DataTable dtSchuetzen)
        {
            string suchString = "";
            if (!string.IsNullOrEmpty(schuetze["identification"].ToString()))
            {
                suchString = "AusweisNr = '" + FilterWert(schuetze["identification"]) + "'";
            }
            else
            {
                suchString = "AusweisNr = '" + FilterWert(schuetze["idShooters"]) + "'";
            }

            // Several matches return the first; none returns a new, unattached row, so callers
            // always get a row whose columns hold table defaults.
            List<DataRow> foundSchuetzeZeile = dtSchuetzen.Select(suchString).ToList();
            if (foundSchuetzeZeile.Count > 0)
            {
                return foundSchuetzeZeile[0];
            }

            return dtSchuetzen.NewRow();
        }
    }
}
