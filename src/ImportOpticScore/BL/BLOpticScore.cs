/*
 * Imports shooters and shot results from an XML file into a competition database reached through
 * TablesAccess. ImportSchuetzen reads the XML shooter rows, drops repeated start numbers and adds
 * each shooter whose ID number is not yet in the competition. For each new shooter it finds or
 * creates the club and fills the record from the overall shooter database or from the XML.
 * ImportErgebnisse reopens the competition and maps the XML competition text to a combination. For
 * each discipline of that combination it writes ring series, single teiler shots or combined
 * ring-teiler entries, chosen by the discipline's Ringe and Teiler flags. Both imports match
 * shooters by AusweisNr, with the XML shooter ID as fallback, and both close the competition file
 * when done.
 */
using ImportOpticScore.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using WM_Utils;
using System.Data.OleDb;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace ImportOpticScore
{
    /// <summary>
    /// Holds the view, the registry key and the file paths for one import session; the competition
    /// file is opened once in the constructor and closed again at the end of each import.
    /// </summary>
    class BLOpticScore : IBLOpticScore
    {
        private IImportView view;
        private TablesAccess dbZugriff;
        /// <summary>
        /// Registry key under the current user, opened writable in the constructor. It supplies the
        /// fallback overall-database path, the name separator flag and the name-order flag.
        /// </summary>
        private RegistryKey keyWMShotAnzeige = null;
        /// <summary>
        /// Competition file given to the constructor; ImportErgebnisse replaces it with its own
        /// argument before reopening.
        /// </summary>
        private String sWettkampfDatei;
        /// <summary>
        /// Filled in ImportSchuetzen from GesamtDatenbankName and then used to read the overall
        /// Schützen and Verein tables.
        /// </summary>
        private String sSchuetzenGesamtDatenbankDatei;
        /// <summary>
        /// XML path used only by ImportSchuetzen; ImportErgebnisse reads the path passed to it as a
        /// parameter instead.
        /// </summary>
        private String sOpticScoreDatei;
        /// <summary>
        /// Starts as true but is always overwritten in the constructor with the result of
        /// RegistryUtils.IstDemoVersion.
        /// </summary>
        private bool bDemoVersion = true;

        /// <summary>
        /// Stores the paths and the view, creates the table access object on the competition file
        /// and reads the demo flag once, so a later change to the demo state only takes effect for
        /// a new instance.
        /// </summary>
        public BLOpticScore(IImportView view, String sWMshotWettkampfDatei, String sXMLDatei)
        {
            // Key für die Anzeige in der WM-Shot Oberfläche
            keyWMShotAnzeige = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\VB and VBA Program Settings\WM-Shot-40\Daten", true);

            sWettkampfDatei = sWMshotWettkampfDatei;
            sOpticScoreDatei = sXMLDatei;
            this.view = view;
            dbZugriff = new TablesAccess(sWettkampfDatei);
            bDemoVersion = RegistryUtils.IstDemoVersion();
        }

        /// <summary>
        /// Chooses which overall shooter database to use: the competition-specific path when the
        /// competition row has GesamtdatenbankAuswahl set to "1", otherwise the global
        /// "Gesamtdatenbank" value from the registry key. For example, a competition row with
        /// selection "1" returns its GesamtdatenbankWk text, and a row with "0" returns the
        /// registry path.
        /// </summary>
        private String GesamtDatenbankName(DataRow wettkampfZeile)
        {
            String gesamtdatenbank = "";
            if (wettkampfZeile["GesamtdatenbankAuswahl"].ToString() == "1")
            {
                // Es ist eine Gesamtschützendatenbank im Wettkamp einfestelltl
                gesamtdatenbank = wettkampfZeile["GesamtdatenbankWk"].ToString();

            }
            else
            {
                gesamtdatenbank = keyWMShotAnzeige.GetValue("Gesamtdatenbank").ToString();
            }
            return gesamtdatenbank;
        }

        /// <summary>
        /// Adds the shooters from the XML file to the competition. XML entries are first collected
        /// without repeated start numbers, each new shooter is then matched or added by AusweisNr,
        /// and every step is reported to the view. Existing competition shooters with the same
        /// AusweisNr are left unchanged.
        /// </summary>
        public void ImportSchuetzen()
        {
            DataTable dtSchuetzen;
            // The adapters for Schützen and Verein are kept because both tables are written back
            // later; the Wettkampf adapter is not needed because that table is only read.
            OleDbDataAdapter dsSchuetzen = dbZugriff.WettkampfTabelle("Schützen", out dtSchuetzen);
            DataTable dtVerein;
            OleDbDataAdapter dsVerein = dbZugriff.WettkampfTabelle("Verein", out dtVerein);
            
            // Referenzdatum für die Ermittelung der Klassen
            DataTable dtWettkampf;
            dbZugriff.WettkampfTabelle("Wettkampf", out dtWettkampf);
            // Only the first Wettkampf row is used; its RefDatum is the reference date for the
            // class lookup in ErmittleKlassenID.
            DateTime referenzDatum = Convert.ToDateTime(dtWettkampf.Rows[0]["RefDatum"]);

            // Lesen der WM-Shot Gesamtschützendatei aus dem Wettkampf steuert (bentigt zur Ermittelung der Vereinsnamen)
            sSchuetzenGesamtDatenbankDatei = GesamtDatenbankName(dtWettkampf.Rows[0]);

            DataTable dtSchuetzenGesamt;
            // The overall Schützen and Verein tables are only read, to find a club for shooters
            // whose XML entry has no club name and to copy personal data.
            dbZugriff.GesamtWettkampfTabelle(sSchuetzenGesamtDatenbankDatei, "Schützen", out dtSchuetzenGesamt);

            DataTable dtVereinGesamt;
            dbZugriff.GesamtWettkampfTabelle(sSchuetzenGesamtDatenbankDatei, "Verein", out dtVereinGesamt);

            DataSet dsSchuetzenXML = new DataSet();
            // XmlReadMode.Auto infers the schema from the file, so the table and column names used
            // below come straight from the XML element names.
            dsSchuetzenXML.ReadXml(sOpticScoreDatei, XmlReadMode.Auto);

            if (dsSchuetzenXML != null)
            {
                // Liste aler zu importierenden Schützen anlegen
                List<EntitySchuetze> importSchuetzen = new List<EntitySchuetze>();
                // Each XML shooter row becomes an EntitySchuetze holding only names, start number,
                // club name and ID number.
                foreach (DataRow schuetze in dsSchuetzenXML.Tables["shooter"].Rows)
                {
                    EntitySchuetze dISAGSchuetze = new EntitySchuetze();

                    dISAGSchuetze.Vorname = schuetze["firstname"].ToString();
                    dISAGSchuetze.Nachname = schuetze["lastname"].ToString();
                    // The XML shooter ID becomes the start number and is the key for the duplicate
                    // check further down.
                    dISAGSchuetze.Startnummer = schuetze["idShooters"].ToString();
                    dISAGSchuetze.DISAG_Vereinsname = schuetze["clubsname"].ToString();
                    dISAGSchuetze.AusweisNr = schuetze["identification"].ToString();
                    // The fallback to the shooter ID matches the one in GetWMShotSchuetze, so
                    // ImportErgebnisse can find shooters stored without an identification.
                    if (string.IsNullOrEmpty(dISAGSchuetze.AusweisNr))
                    {
                        // Da die AusweisNr leer ist, nehmen wir die Startnummer
                        dISAGSchuetze.AusweisNr = schuetze["idShooters"].ToString();
                    }

                    // First occurrence of a start number wins; later XML rows with the same ID are
                    // dropped even if their other fields differ.
                    if ((from schuetzen in importSchuetzen where schuetzen.Startnummer == dISAGSchuetze.Startnummer select schuetzen).ToList().Count == 0)
                    {
                        // Schütze noch nicht in der Liste, wird ihre Liste aufgenommen
                        importSchuetzen.Add(dISAGSchuetze);
                        // In the demo version collection stops as soon as the seventh distinct
                        // shooter is added, so at most seven shooters are imported and the notice
                        // appears only once.
                        if (bDemoVersion && importSchuetzen.Count >= 7)
                        {
                            MessageBox.Show("Demo-Version: Es werden nur die ersten 7 Schützen importiert", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }
                    }
                }

                // Check ob die Anzeige nach Vorname oder nach Nachname erfolgt
                // sowie ob das Trennzeichen für die Anzeige von Vorname zu Nachname "-" ist
                String sTrennzeichenVorNachname = " ";
                // A registry value of "-1" switches the separator from a space to a comma, e.g.
                // "Meier Anna" becomes "Meier, Anna" when the surname comes first.
                if (keyWMShotAnzeige.GetValue("TrennzeichenVorNachname") != null && keyWMShotAnzeige.GetValue("TrennzeichenVorNachname").ToString() == "-1")
                {
                    sTrennzeichenVorNachname = ", ";
                }

                // One progress object is reused for the whole loop, so its Position carries over
                // from shooter to shooter.
                UpdateImportAnzeigeObjekt updateObj = new UpdateImportAnzeigeObjekt();
                foreach (EntitySchuetze schuetze in importSchuetzen)
                {
                    // Only shooters whose AusweisNr is not yet in the competition are created;
                    // single quotes are doubled because DataTable.Select expects that escape
                    // inside string literals.
                    if ((from schuetzenRow in dtSchuetzen.Select("AusweisNr = '" + schuetze.AusweisNr.Replace("'", "''") + "'") select schuetzenRow).ToList().Count == 0)
                    {
                        // Both stay 0 when no club can be found or created, so the shooter is
                        // saved with VereinsID 0 and bVerein 0.
                        Int64 vereinsID = 0;
                        int vereinZugeordnet = 0;

                        // With a club name in the XML the club is matched by that name; without
                        // one, the club is taken from the shooter's entry in the overall database.
                        if (!string.IsNullOrEmpty(schuetze.DISAG_Vereinsname))
                        {
                            // Verein in der aktuellen Wettkampfdatei suchen
                            List<DataRow> vereine = (from vereinRow in dtVerein.Select("Name = '" + schuetze.DISAG_Vereinsname.Replace("'", "''") + "'") select vereinRow).ToList();
                            // Clubs are matched by exact name, and the first matching row supplies
                            // the ID.
                            if (vereine.Count > 0)
                            {
                                // Verein exisitiert in der Wettkampfdatenbank -> ID ermitteln
                                vereinsID = Convert.ToInt32(vereine[0]["ID"]);
                                vereinZugeordnet = 1;
                            }
                            else
                            {
                                // Verein muss in der Wettkampfdatenbank angelegt werden
                                DataRow vereinsZeile = dtVerein.NewRow();
                                // A new club gets the XML name as both its name and its short
                                // name.
                                vereinsZeile["Name"] = schuetze.DISAG_Vereinsname;
                                vereinsZeile["Kurzname"] = schuetze.DISAG_Vereinsname;
                                dtVerein.Rows.Add(vereinsZeile);
                                // The adapter writes the new row to the database before the table
                                // is reloaded and searched again for the generated ID.
                                dsVerein.Update(dtVerein);
                                // Die Tabelle muss neu geladen werden, da die DataRows im CommandTable der Datenbank seit 11/2021 ein anderes Schreibrecht im aktuell Scope haben (z.B. Update)
                                dsVerein = dbZugriff.WettkampfTabelle("Verein", out dtVerein);

                                // Den eben nagelegten Verein in der Verein-Tabelle suchen und seine ID vergeben
                                vereine = (from vereinRow in dtVerein.Select("Name = '" + schuetze.DISAG_Vereinsname.Replace("'", "''") + "'") select vereinRow).ToList();
                                // If the reloaded table still has no row with that name, the
                                // shooter stays without a club.
                                if (vereine.Count > 0)
                                {
                                    vereinsID = Convert.ToInt32(vereine[0]["ID"]);
                                    vereinZugeordnet = 1;
                                }
                            }
                        }
                        else
                        {
                            // Im Schützendatensatz ist kein Verein zugeordnert, Zuordnung seiner Vereinsinhalte von der WM-Shot Gesamtschützendatenbank abholen
                            List<DataRow> gesamtSchuetzenListe = (from vereinRow in dtSchuetzenGesamt.Select("AusweisNr = '" + schuetze.AusweisNr.Replace("'", "''") + "'") select vereinRow).ToList();
                            // The overall database is searched by AusweisNr; only the first hit is
                            // used and its VereinsID points into the overall Verein table.
                            if (gesamtSchuetzenListe.Count > 0)
                            {
                                long VereinsIDSchuetzenGesamt = Convert.ToInt64(gesamtSchuetzenListe[0]["VereinsID"]);
                                List<DataRow> gesamtVereinsListe = (from vereinRow in dtVereinGesamt.Select("ID = " + VereinsIDSchuetzenGesamt.ToString()) select vereinRow).ToList();
                                // The overall club's ID is not copied; only its name is used to
                                // find or create the club in the competition, whose IDs are
                                // separate.
                                if (gesamtVereinsListe.Count > 0)
                                {
                                    // Vereinsinhalt aus Gesamtschützendatenbank gefunden
                                    // Nun muss gecheckt werden ob der Verein im Wettkampf bereits einfestellt ist
                                    List<DataRow> vereine = (from vereinRow in dtVerein.Select("Name = '" + gesamtVereinsListe[0]["Name"].ToString().Replace("'", "''") + "'") select vereinRow).ToList();
                                    // An existing competition club with the same name is reused,
                                    // so importing several shooters of one club creates it only
                                    // once.
                                    if (vereine.Count > 0)
                                    {
                                        // Verein ist im Wettkampf einfestellt, also wird seine ID genutzt.
                                        vereinsID = Convert.ToInt32(vereine[0]["ID"]);
                                        vereinZugeordnet = 1;
                                    }
                                    else
                                    {
                                        // Verein ist nicht im Wettkampf einfestellt, also muss er eingefestellt werden
                                        DataRow vereinsZeile = dtVerein.NewRow();
                                        // The club is created from the overall database's name,
                                        // again used for both name and short name.
                                        vereinsZeile["Name"] = gesamtVereinsListe[0]["Name"];
                                        vereinsZeile["Kurzname"] = gesamtVereinsListe[0]["Name"];
                                        dtVerein.Rows.Add(vereinsZeile);
                                        // Same write-and-reload sequence as in the XML-name
                                        // branch, so the generated ID can be read back.
                                        dsVerein.Update(dtVerein);
                                        // Die Tabelle muss neu geladen werden, da die DataRows im CommandTable der Datenbank seit 11/2021 ein anderes Schreibrecht im aktuell Scope haben (z.B. Update)
                                        dsVerein = dbZugriff.WettkampfTabelle("Verein", out dtVerein);

                                        // Den eben nagelegten Verein in der Verein-Tabelle suchen und seine ID vergeben
                                        vereine = (from vereinRow in dtVerein.Select("Name = '" + gesamtVereinsListe[0]["Name"].ToString().Replace("'", "''") + "'") select vereinRow).ToList();
                                        // Without a match after the reload the shooter is saved
                                        // without a club.
                                        if (vereine.Count > 0)
                                        {
                                            vereinsID = Convert.ToInt32(vereine[0]["ID"]);
                                            vereinZugeordnet = 1;
                                        }
                                    }
                                }
                            }
                        }

                        // The competition record is filled either from the overall database row,
                        // which carries full personal data, or from the few fields in the XML.
                        EntitySchuetze wmShotSchuetze = new EntitySchuetze();



                        // Schauen ob der Schütze in der WM-Shot Gesamtdatenbank vorhanden ist
                        List<DataRow> gesamtSchuetzen = (from schuetzenRow in dtSchuetzenGesamt.Select("AusweisNr = '" + schuetze.AusweisNr.Replace("'", "''") + "'") select schuetzenRow).ToList();
                        if (gesamtSchuetzen.Count > 0)
                        {
                            // Der Schütze kommt aus der WM-Shot Gesamtdatenbank
                            DataRow gesamtSchuetzeZeile = gesamtSchuetzen[0];

                            // The start number is the highest numeric start number in the
                            // competition plus one, computed by NeuStartnummerWettkampf.
                            wmShotSchuetze.Startnummer = NeuStartnummerWettkampf(dtSchuetzen);
                            wmShotSchuetze.Anrede = gesamtSchuetzeZeile["Anrede"].ToString();
                            // A missing, empty or "0" registry value means surname first; e.g.
                            // with the comma separator the display name becomes "Meier, Anna",
                            // otherwise "Anna, Meier".
                            if (keyWMShotAnzeige.GetValue("AnzeigeNachVorname") == null ||
                                keyWMShotAnzeige.GetValue("AnzeigeNachVorname").ToString() == "" ||
                                keyWMShotAnzeige.GetValue("AnzeigeNachVorname").ToString() == "0")
                            {
                                // Anzeige nach Nachname
                                wmShotSchuetze.Name = gesamtSchuetzeZeile["Nachname"].ToString() + sTrennzeichenVorNachname + gesamtSchuetzeZeile["Vorname"].ToString();
                            }
                            else
                            {
                                // Anzeige nach Vorname
                                wmShotSchuetze.Name = gesamtSchuetzeZeile["Vorname"].ToString() + sTrennzeichenVorNachname + gesamtSchuetzeZeile["Nachname"].ToString();
                            }
                            wmShotSchuetze.Nachname = gesamtSchuetzeZeile["Nachname"].ToString();
                            wmShotSchuetze.Vorname = gesamtSchuetzeZeile["Vorname"].ToString();
                            wmShotSchuetze.Strasse = gesamtSchuetzeZeile["Strasse"].ToString();
                            wmShotSchuetze.PLZ = gesamtSchuetzeZeile["PLZ"].ToString();
                            wmShotSchuetze.Ort = gesamtSchuetzeZeile["Ort"].ToString();
                            wmShotSchuetze.Telefon = gesamtSchuetzeZeile["Telefon"].ToString();
                            wmShotSchuetze.Geschlecht = gesamtSchuetzeZeile["Geschlecht"].ToString();
                            wmShotSchuetze.Gebdat = gesamtSchuetzeZeile["GebDat"].ToString();
                            // The AusweisNr is taken from the overall row, which matched the XML
                            // value in the lookup above.
                            wmShotSchuetze.AusweisNr = gesamtSchuetzeZeile["AusweisNr"].ToString();
                            // Fixed defaults for every shooter taken from the overall database.
                            wmShotSchuetze.Meistbeteiligung = 1;
                            wmShotSchuetze.Auflage = false;
                            // Class is derived from birth date, sex and the competition's
                            // reference date; 0 means no matching class row.
                            wmShotSchuetze.KlassenID = ErmittleKlassenID(wmShotSchuetze.Gebdat, wmShotSchuetze.Geschlecht, referenzDatum);
                            // Da das Gebdat als DateTime lief, wird immer das korrekte Geburtsdatum angezeigt
                            wmShotSchuetze.bGebDat = 1;
                            // The club ID is narrowed from Int64 to Int32 and the assignment flag
                            // to Int16 to match the entity's fields.
                            wmShotSchuetze.VereinsID = Convert.ToInt32(vereinsID);
                            wmShotSchuetze.bVerein = Convert.ToInt16(vereinZugeordnet);
                        }
                        else
                        {
                            // Da der Schütz nicht in der WM0-Shot Gesamtdatenbank gefunden wurde, wird das Minimum der für einen Wettkampf nötigen Felder bereits vom ISAG-Schützen gefüllt
                            wmShotSchuetze.Startnummer = NeuStartnummerWettkampf(dtSchuetzen);
                            // Shooters not in the overall database get only names, ID number,
                            // start number and club; no class, birth date or address is set.
                            wmShotSchuetze.Name = "";
                            wmShotSchuetze.Nachname = schuetze.Nachname;
                            wmShotSchuetze.Vorname = schuetze.Vorname;
                            if (keyWMShotAnzeige.GetValue("AnzeigeNachVorname") == null ||
                                keyWMShotAnzeige.GetValue("AnzeigeNachVorname").ToString() == "" ||
                                keyWMShotAnzeige.GetValue("AnzeigeNachVorname").ToString() == "0")
                            {
                                // Anzeige nach Nachname
                                wmShotSchuetze.Name = schuetze.Nachname + sTrennzeichenVorNachname + schuetze.Vorname;
                            }
                            else
                            {
                                // Anzeige nach Vorname
                                wmShotSchuetze.Name = schuetze.Vorname + sTrennzeichenVorNachname + schuetze.Nachname;
                            }
                            // Uses the XML ID number, or the XML start number when it is empty, so
                            // the stored AusweisNr matches what GetWMShotSchuetze searches for
                            // later.
                            if (!string.IsNullOrEmpty(schuetze.AusweisNr))
                            {
                                wmShotSchuetze.AusweisNr = schuetze.AusweisNr;
                            }
                            else
                            {
                                wmShotSchuetze.AusweisNr = schuetze.Startnummer;
                            }
                            wmShotSchuetze.VereinsID = Convert.ToInt32(vereinsID);
                            wmShotSchuetze.bVerein = Convert.ToInt16(vereinZugeordnet);
                        }

                        // Writes the new shooter through the Schützen adapter into the competition
                        // database.
                        DataAccess.SaveSchuetze(dsSchuetzen, dtSchuetzen, wmShotSchuetze);
                    }

                    // The progress update runs for every listed shooter, including those skipped
                    // because they already exist, so the bar reaches the full count.
                    updateObj.Name = "Import Schützen";
                    // The description reads the entry at the current Position before Position is
                    // advanced, so index and loop step move together.
                    updateObj.Description = importSchuetzen[updateObj.Position].Nachname + ", " + importSchuetzen[updateObj.Position].Vorname;
                    updateObj.MinPosition = 0;
                    updateObj.MaxPosition = importSchuetzen.Count;
                    updateObj.Position = updateObj.Position + 1;
                    view.AnzeigeUpdate(updateObj);

                }

                // The competition file is closed here; ImportErgebnisse reopens it through
                // WettkampfOeffnen before reading any table.
                dbZugriff.WettkampfSchliessen();


                // Import beendet, Progressbar ausblenden
                UpdateImportAnzeigeObjekt updateObj2 = new UpdateImportAnzeigeObjekt();
                updateObj2.Name = "Import Schützen beendet";
                updateObj2.Description = "";
                updateObj2.MinPosition = 0;
                updateObj2.MaxPosition = 0;
                updateObj2.Position = 0;
                view.AnzeigeUpdate(updateObj2);
            }
        }

        /// <summary>
        /// Finds the first class row whose age range covers the birth date, whose Auflage flag is
        /// false and whose sex code fits. Ages are turned into a birth-year window around the
        /// reference year: with "Alter von" 21, "Alter bis" 45 and reference year Y, births from
        /// January 1 of Y-45 to December 31 of Y-21 qualify. Returns 0 for an unparsable birth date
        /// or when no row fits.
        /// </summary>
        private int ErmittleKlassenID(String gebDatum, String geschlecht, DateTime referenzDatum)
        {
            int klassenID = 0;

            DataTable dtSchuetzenklassen;
            // The class table is reloaded on every call, i.e. once for each imported shooter taken
            // from the overall database.
            OleDbDataAdapter dsSchuetzenklassen = dbZugriff.WettkampfTabelle("Schützenklassen", out dtSchuetzenklassen);

            DateTime geburtsDatum;
            // Birth dates arrive as text; when parsing fails the loop is skipped and the result
            // stays 0.
            if (DateTime.TryParse(gebDatum, out geburtsDatum))
            {
                foreach (DataRow row in dtSchuetzenklassen.Rows)
                {
                    // In die Tabelle werden die Jahrgänge - 1 eingetragen -> Daher muss hier der Wert manuell um 1 Jahr angepasst werden
                    DateTime datumVon = new DateTime(referenzDatum.Year, 1, 1);
                    datumVon = datumVon.AddYears(-Convert.ToInt32(row["Alter bis"]));
                    DateTime datumBis = new DateTime(referenzDatum.Year, 12, 31);
                    datumBis = datumBis.AddYears(-Convert.ToInt32(row["Alter von"]));
                    // Both bounds are inclusive, and classes marked Auflage are never chosen here.
                    if (DateTime.Compare(datumVon, geburtsDatum) <= 0 && DateTime.Compare(datumBis, geburtsDatum) >= 0 && Convert.ToBoolean(row["Auflage"]) == false)
                    {
                        // Code "1" accepts only "M" (case-insensitive), code "2" accepts every
                        // other value, and code "0" accepts any sex.
                        if (row["Geschlecht"].ToString() == "1" && geschlecht.ToUpper() == "M")
                        {
                            // Männlich
                            klassenID = Convert.ToInt32(row["ID"]);
                        }
                        if (row["Geschlecht"].ToString() == "2" && geschlecht.ToUpper() != "M")
                        {
                            // Weiblich
                            klassenID = Convert.ToInt32(row["ID"]);
                        }
                        if (row["Geschlecht"] == null || row["Geschlecht"].ToString() == "0")
                        {
                            // Egal es wird die erste richtige Alterklasse gewählt
                            klassenID = Convert.ToInt32(row["ID"]);
                        }
                        // The first fitting row in table order wins; later rows are not
                        // considered.
                        if (klassenID > 0) break;
                    }
                }

            }

            return klassenID;
        }

        /// <summary>
        /// Returns the next free start number as text: "1" for an empty table, otherwise the
        /// largest numeric start number plus one.
        /// </summary>
        private String NeuStartnummerWettkampf(DataTable schuetzen)
        {
            String sStartnummer = "1";

            // The work is done on a copy so the extra sort column is never added to the
            // competition table itself.
            DataTable dtSortierung = schuetzen.Copy();
            // The expression column converts Startnummer to int, so "10" sorts above "9" and the
            // result after "9" and "10" is "11", not "10".
            dtSortierung.Columns.Add("ValStartnummer", typeof(int), "Startnummer");

            // ValStartnummer ist ein Integer, daher korrekt sortierung
            dtSortierung.DefaultView.Sort = "ValStartnummer DESC";
            if (dtSortierung.Rows.Count > 0)
            {
                sStartnummer = (Convert.ToInt32(dtSortierung.DefaultView[0]["Startnummer"].ToString()) + 1).ToString();
            }

            return sStartnummer;
        }

        /// <summary>
        /// Imports results from the given XML file into the given competition. With alleSchuss true
        /// every shot counts; otherwise only shots flagged as both a shot and valid. Disciplines
        /// are taken from the combination whose name equals the XML competition text, and each is
        /// processed in one of three modes.
        /// </summary>
        public void ImportErgebnisse(string sWettkampf, string sOpticScoreDatei, bool alleSchuss)
        {
            // gesamtImport is the overall progress range; gesamtImportNr grows by one for each
            // shooter and discipline processed.
            int gesamtImport = 0;
            int gesamtImportNr = 0;
            
            // Setzen des Wettkampfs der aktuellen Instanz
            this.sWettkampfDatei = sWettkampf;
            // Wettkampfdatei für nachfolgende Zugriffe öffnen.
            dbZugriff.WettkampfOeffnen(sWettkampf);

            DataTable dtKombinationName;
            dbZugriff.WettkampfTabelle("Kombination_Name", out dtKombinationName);

            DataTable dtKombinationDiszi;
            dbZugriff.WettkampfTabelle("Kombination_Diszi", out dtKombinationDiszi);

            DataTable dtDisziplin;
            dbZugriff.WettkampfTabelle("Disziplin", out dtDisziplin);

            DataTable dtMeldeDisziplin;
            dbZugriff.WettkampfTabelle("MeldeDisziplin", out dtMeldeDisziplin);

            DataTable dtSchuss;
            // Adapters for Schuss and SchussSerien are kept because teiler shots and ring series
            // are written through them.
            OleDbDataAdapter dsSchuss = dbZugriff.WettkampfTabelle("Schuss", out dtSchuss);

            DataTable dtSchussSerien;
            OleDbDataAdapter dsSchussSerien = dbZugriff.WettkampfTabelle("SchussSerien", out dtSchussSerien);

            DataTable dtSchuetzen;
            dbZugriff.WettkampfTabelle("Schützen", out dtSchuetzen);

            DataSet dsOpticScore = new DataSet();
            dsOpticScore.ReadXml(sOpticScoreDatei, XmlReadMode.Auto);
            if (dsOpticScore != null)
            {
                
                // The shooter rows provide IDs and identification numbers; the shot rows hold all
                // shots, linked to shooters by shootersid.
                DataTable dtXMLShooter = dsOpticScore.Tables["Shooter"];
                DataTable dtXMLShot = dsOpticScore.Tables["shot"];

                // Der Wettkampf-Ergebnisdaten liefern immer eine Competition-ID -> Aus der Competition wird auf die Disziplin geschlossen
                String sFlexCompetitionId = dsOpticScore.Tables["shot"].Rows[0]["flexCompetitionId"].ToString();

                String wettkampfDisziplin = "";
                // Without a break, the last competition row with that ID supplies the discipline
                // text.
                foreach (DataRow row in dsOpticScore.Tables["competition"].Rows)
                {
                    if (row["idCompetitions"].ToString() == sFlexCompetitionId)
                    {
                        wettkampfDisziplin = row["competition_Text"].ToString();
                    }
                }

                // Die ID der Disziplin abholen, 0 wenn die Disziplin nicht vorhanden ist
                Int64 iKombinationsID = GetKombinationWMShotID(wettkampfDisziplin, dtKombinationName);

                // Wetterkampfdisziplinen zur Kombination abholen
                List<DataRow> listKombinationsDisziplinen = (from komboRows in dtKombinationDiszi.Select("KombiID = " + iKombinationsID.ToString()) select komboRows).ToList();
                // Progress total is shots times disciplines, e.g. 120 shots and 2 disciplines give
                // 240.
                gesamtImport = dtXMLShot.Rows.Count * listKombinationsDisziplinen.Count;

                foreach (DataRow disziRow in listKombinationsDisziplinen)
                {
                    // The discipline row is looked up by DisziID; if it is missing, the loop ends
                    // and later disciplines of the combination are not imported.
                    List<DataRow> wmShotDisziplinen = (from komboRows in dtDisziplin.Select("ID = " + disziRow["DisziID"].ToString()) select komboRows).ToList();
                    DataRow wmShotDisziplin = dtDisziplin.NewRow();
                    if (wmShotDisziplinen.Count > 0) wmShotDisziplin = wmShotDisziplinen[0];
                    else break;



                    // The three mode checks use the Ringe/Teiler flags: -1/0 ring series, 0/-1
                    // single teiler, -1/-1 combined ring-teiler entries; any other pair imports
                    // nothing.
                    if (RingDisziplin(wmShotDisziplin) == true)
                    {
                        // WM-Shot Disziplin ist Ringdisziplin
                        // Hole Max-Ergebniswert der Auswertungsklasse
                        double dblMaxWertAuswertungklasse = 0.0;
                        // With bMaxWert "0" the threshold stays 0.0, so every non-negative series
                        // reaches it and is saved.
                        if (wmShotDisziplin["bMaxWert"].ToString() != "0")
                        {
                            dblMaxWertAuswertungklasse = Convert.ToDouble(wmShotDisziplin["dblMaxWert"].ToString());
                        }
                        // Eine Zehntelwertung ersetzt die ganzen oder Zehntelringe
                        bool bZehntelWertung = Convert.ToInt16(wmShotDisziplin["Ring05Zehntel"]) != 0 || Convert.ToInt16(wmShotDisziplin["Ring0xZehntel"]) != 0 || Convert.ToInt16(wmShotDisziplin["RingXXZehntel"]) != 0;



                        // alle Schützen der XML-Datei durchlaufen (jede shooterid nur einmal bearbeiten
                        List<DataRow> listShooterIDs = new List<DataRow>();
                        foreach (DataRow isagShooter in dtXMLShooter.Rows)
                        {
                            bool bShooterBearbeitet = false;

                            foreach (DataRow schuetzenIDs in listShooterIDs)
                            {
                                if (schuetzenIDs["idshooters"].ToString() == isagShooter["idshooters"].ToString())
                                {
                                    // Schütze wurde bereits bearbeitet
                                    bShooterBearbeitet = true;
                                }
                            }

                            // In the demo version the loop ends once seven distinct shooters have
                            // been handled in this discipline.
                            if (bDemoVersion & listShooterIDs.Count >= 7)
                            {
                                // Demoversion beendet importieren
                                break;
                            }

                            if (bShooterBearbeitet == false)
                            {
                                listShooterIDs.Add(isagShooter);

                                // Ermittele WM-SHOt Primärschlüssel des Schützen für die Ergebniseintragung
                                DataRow schuetze = GetWMShotSchuetze(isagShooter, dtSchuetzen);

                                // Hole alle Schüsse des Schützen in der Serientabelle
                                EntitySchussSerien serie = new EntitySchussSerien(schuetze);
                                serie.DisziID = Convert.ToInt32(wmShotDisziplin["ID"]);
                                // The series size label is the RingSerie count followed by "er",
                                // e.g. 10 becomes "10er".
                                serie.Anz = Convert.ToInt32(wmShotDisziplin["RingSerie"]).ToString() + "er";
                                int anzSchussSerie = 0;
                                double dblSerieErgebnis = 0.0;
                                double dblFolgeSumme = 0.0;
                                // Shots are selected by shooter ID in table order; the order
                                // decides which shots fall into which series.
                                List<DataRow> listSchussFolge = (from schuesse in dtXMLShot.Select("shootersid = '" + isagShooter["idshooters"].ToString().Replace("'", "''") + "'") select schuesse).ToList();

                                // Progressbarobjekt
                                UpdateImportAnzeigeObjekt updateObj = new UpdateImportAnzeigeObjekt();
                                updateObj.MinPosition = 0;
                                // Progress for one shooter runs over all their XML shots, counted
                                // shots or not.
                                updateObj.MaxPosition = listSchussFolge.Count;
                                updateObj.MaxPositionGesamt = gesamtImport;
                                updateObj.PositionGesamt = gesamtImportNr++;
                                updateObj.Name = "Import Serien..";


                                foreach (DataRow schuss in listSchussFolge)
                                {
                                    OpticScoreShot shot = new OpticScoreShot(schuss);
                                    updateObj.Description = schuetze["Name"].ToString() + " - " + shot.dec.ToString() + " - " + shot.teiler.ToString();
                                    updateObj.Position = updateObj.Position + 1;
                                    view.AnzeigeUpdate(updateObj);

                                    // && binds tighter than ||, so the test reads alleSchuss ||
                                    // (ishot && isvalid).
                                    if (alleSchuss == true || shot.ishot == true && shot.isvalid == true)
                                    {
                                        anzSchussSerie = anzSchussSerie + 1;
                                        serie.Datum = shot.datetime;
                                        serie.WTyp = shot.disktyp.ToUpper();
                                        // Plain scoring: whole rings when Ringzentel is 0, decimal
                                        // rings otherwise; dblSerieErgebnis holds the single
                                        // shot's value for the shot lists.
                                        if (!bZehntelWertung && Convert.ToInt16(wmShotDisziplin["Ringzentel"]) == 0)
                                        {
                                            serie.Ergebnis = serie.Ergebnis + shot.full;
                                            dblFolgeSumme = dblFolgeSumme + shot.full;
                                            dblSerieErgebnis = shot.full;
                                        }
                                        if (!bZehntelWertung && Convert.ToInt16(wmShotDisziplin["Ringzentel"]) != 0)
                                        {
                                            serie.Ergebnis = serie.Ergebnis + shot.dec;
                                            dblFolgeSumme = dblFolgeSumme + shot.dec;
                                            dblSerieErgebnis = shot.dec;
                                        }
                                        // Half-ring mode: 9.7 gives 9.5, while 9.5 and 10.3 give 9
                                        // and 10, because only a fraction above .5 adds the half
                                        // ring.
                                        if (Convert.ToInt16(wmShotDisziplin["Ring05Zehntel"]) != 0)
                                        {
                                            double dblZehntel = 0.0;
                                            double dblZehntelgetrennt = Math.Abs(shot.dec);
                                            long i64Zehnteltrennt = (long)dblZehntelgetrennt;
                                            if (dblZehntelgetrennt - i64Zehnteltrennt > 0.5)
                                            {
                                                dblZehntel = i64Zehnteltrennt + 0.5;
                                            }
                                            else
                                            {
                                                dblZehntel = i64Zehnteltrennt;
                                            }
                                            serie.Ergebnis = (serie.Ergebnis + dblZehntel);
                                            dblFolgeSumme = dblFolgeSumme + dblZehntel;
                                            dblSerieErgebnis = dblZehntel;
                                        }
                                        // Tenth-only mode keeps just the decimal digit as a whole
                                        // number: 9.7 contributes 7, and 10.0 contributes 0.
                                        if (Convert.ToInt16(wmShotDisziplin["Ring0xZehntel"]) != 0)
                                        {
                                            double dblZehntelgetrennt = Math.Abs(shot.dec);
                                            long i64Zehnteltrennt = (long)dblZehntelgetrennt;
                                            double dblZehntel = Math.Round(dblZehntelgetrennt - i64Zehnteltrennt, 1);
                                            serie.Ergebnis = (serie.Ergebnis + dblZehntel * 10);
                                            dblFolgeSumme = dblFolgeSumme + dblZehntel * 10;
                                            dblSerieErgebnis = dblZehntel * 10;
                                        }

                                        // This mode adds the whole ring and the tenth digit: 9.7
                                        // contributes 9 + 7 = 16.
                                        if (Convert.ToInt16(wmShotDisziplin["RingXXZehntel"]) != 0)
                                        {
                                            double dblZehntelgetrennt = Math.Abs(shot.dec);
                                            long i64Zehnteltrennt = (long)dblZehntelgetrennt;
                                            double dblZehntel = Math.Round(dblZehntelgetrennt - i64Zehnteltrennt, 1);
                                            serie.Ergebnis = (serie.Ergebnis + (i64Zehnteltrennt + dblZehntel * 10));
                                            dblFolgeSumme = dblFolgeSumme + (i64Zehnteltrennt + dblZehntel * 10);
                                            dblSerieErgebnis = i64Zehnteltrennt + dblZehntel * 10;
                                        }
                                        // After every tenth counted shot the running sum is padded
                                        // to eight characters and appended, e.g. 95 gives
                                        // "00000095" and 96.3 gives "000096.3".
                                        if (anzSchussSerie % 10 == 0)
                                        {
                                            String sFolge = "00000000" + dblFolgeSumme.ToString();
                                            sFolge = sFolge.Substring(sFolge.Length - 8);

                                            serie.Folge = serie.Folge + sFolge;
                                            dblFolgeSumme = 0;
                                        }
                                        // Teiler für Mehrscheibenauswertung nach offizieller ESA-Regel
                                        double dblTeiler = TeilerNachFaktorPruefung(dtMeldeDisziplin, shot.teiler, serie.WTyp);

                                        // Every counted shot's teiler is appended with a '|'
                                        // separator, with no length limit.
                                        serie.EinzelfolgeTeiler = serie.EinzelfolgeTeiler + dblTeiler.ToString() + "|";
                                        // Single values go into Einzelfolge until it reaches 250
                                        // characters and then into Einzelfolge2; a "-" marks the
                                        // end of each block of ten shots.
                                        if (serie.Einzelfolge == null || serie.Einzelfolge.Length < 250)
                                        {
                                            serie.Einzelfolge = serie.Einzelfolge + dblSerieErgebnis.ToString() + "|";
                                            if (anzSchussSerie % 10 == 0)
                                            {
                                                serie.Einzelfolge = serie.Einzelfolge + "-";
                                            }

                                        }
                                        else
                                        {
                                            serie.Einzelfolge2 = serie.Einzelfolge2 + dblSerieErgebnis.ToString() + "|";
                                            if (anzSchussSerie % 10 == 0)
                                            {
                                                serie.Einzelfolge2 = serie.Einzelfolge2 + "-";
                                            }
                                        }
                                        // Serie abgeschlossen, Daten in die Datenbank schreiben
                                        if (anzSchussSerie == Convert.ToInt32(wmShotDisziplin["RingSerie"]))
                                        {
                                            serie.SerieXY = "";
                                            if (dblMaxWertAuswertungklasse <= serie.Ergebnis)
                                            {
                                                // Ergebnis erreicht mindestens den Grenzwert der Auswertungsklasse
                                                DataAccess.SaveSerie(dsSchussSerien, dtSchussSerien, serie);
                                            }

                                            // neues Serienobjekt 
                                            serie = new EntitySchussSerien(schuetze);
                                            // The new series gets the same discipline and size
                                            // label as the finished one; the per-shot counters are
                                            // reset as well.
                                            serie.DisziID = Convert.ToInt32(wmShotDisziplin["ID"]);
                                            serie.Anz = Convert.ToInt32(wmShotDisziplin["RingSerie"]).ToString() + "er";
                                            anzSchussSerie = 0;
                                            dblFolgeSumme = 0;
                                        }
                                    }
                                }
                                // A leftover partial series, e.g. 7 shots for a 10-shot
                                // discipline, is stored without the threshold check.
                                if (anzSchussSerie > 0 && anzSchussSerie != Convert.ToInt32(wmShotDisziplin["RingSerie"]))
                                {
                                    // Es gibt bereits ausgewertete Schüsse aber die Anzahl entspricht nicht der Serienanzahl der Disziplin. 
                                    DataAccess.SaveSerie(dsSchussSerien, dtSchussSerien, serie);

                                    // neues Serienobjekt 
                                    serie = new EntitySchussSerien(schuetze);
                                    serie.DisziID = Convert.ToInt32(wmShotDisziplin["ID"]);
                                    serie.Anz = Convert.ToInt32(wmShotDisziplin["RingSerie"]).ToString() + "er";
                                    anzSchussSerie = 0;
                                    dblFolgeSumme = 0;
                                }
                            }
                        }
                    }

                    // Teiler mode stores each counted shot as its own record of type "T", with
                    // ring value, coordinates and time.
                    if (TeilerDisziplin(wmShotDisziplin) == true)
                    {
                        // WM-Shot Disziplin ist Teilerdisziplin
                        // Hole Max-Ergebniswert der Auswertungsklasse
                        double dblMaxWertAuswertungklasse = 9999.0;
                        // With bMaxWert "0" the threshold stays 9999.0; a shot is kept only if its
                        // adjusted teiler is strictly below it.
                        if (wmShotDisziplin["bMaxWert"].ToString() != "0")
                        {
                            dblMaxWertAuswertungklasse = Convert.ToDouble(wmShotDisziplin["dblMaxWert"].ToString());
                        }

                        // alle Schützen der XML-Datei durchlaufen (jede shooterid nur einmal bearbeiten
                        List<DataRow> listShooterIDs = new List<DataRow>();
                        foreach (DataRow isagShooter in dtXMLShooter.Rows)
                        {
                            bool bShooterBearbeitet = false;

                            foreach (DataRow schuetzenIDs in listShooterIDs)
                            {
                                if (schuetzenIDs["idshooters"].ToString() == isagShooter["idshooters"].ToString())
                                {
                                    // Schütze wurde bereits bearbeitet
                                    bShooterBearbeitet = true;
                                }
                            }
                            {
                                // The shooter lookup runs before the demo and duplicate checks, so
                                // it also happens for shooters that end up skipped.
                                DataRow schuetze = GetWMShotSchuetze(isagShooter, dtSchuetzen);
                                // The demo limit is checked before the duplicate check and stops
                                // the loop after seven distinct shooters.
                                if (bDemoVersion & listShooterIDs.Count >= 7)
                                {
                                    // Demoversion beendet importieren
                                    break;
                                }
                                if (bShooterBearbeitet == false)
                                {
                                    listShooterIDs.Add(isagShooter);

                                    List<DataRow> listSchussFolge =
                                        (from schuesse in dtXMLShot.Select("shootersid = '" + isagShooter["idshooters"].ToString().Replace("'", "''") + "'") select schuesse).ToList();

                                    // Progressbarobjekt
                                    UpdateImportAnzeigeObjekt updateObj = new UpdateImportAnzeigeObjekt();
                                    updateObj.MinPosition = 0;
                                    updateObj.MaxPosition = listSchussFolge.Count;
                                    updateObj.MaxPositionGesamt = gesamtImport;
                                    updateObj.PositionGesamt = gesamtImportNr++;
                                    updateObj.Name = "Import Teiler...";
                                    foreach (DataRow schuss in listSchussFolge)
                                    {
                                        OpticScoreShot shot = new OpticScoreShot(schuss);
                                        updateObj.Description = schuetze["Name"].ToString() + " - " + shot.dec.ToString() + " - " + shot.teiler.ToString();
                                        updateObj.Position = updateObj.Position + 1;
                                        view.AnzeigeUpdate(updateObj);

                                        // A new shot record is made for every XML shot, built on
                                        // the matched competition shooter row.
                                        EntitySchuss wmShotSchuss = new EntitySchuss(schuetze);
                                        if (alleSchuss == true || shot.ishot == true && shot.isvalid == true)
                                        {
                                            wmShotSchuss.DisziId = Convert.ToInt32(wmShotDisziplin["ID"]);
                                            // The target type is taken as delivered; it also
                                            // selects the factor row in TeilerNachFaktorPruefung.
                                            wmShotSchuss.WTyp = shot.disktyp;
                                            wmShotSchuss.Art = "T";

                                            // Teiler für Mehrscheibenauswertung nach offizieller ESA-Regel
                                            double teiler = TeilerNachFaktorPruefung(dtMeldeDisziplin, shot.teiler, wmShotSchuss.WTyp);
                                            // Example: adjusted teiler 85.3 with threshold 100 is
                                            // saved, while 120.0 is dropped.
                                            if (teiler < dblMaxWertAuswertungklasse)
                                            {
                                                wmShotSchuss.Ergebnis = teiler;
                                                wmShotSchuss.OriginalErgebnis = teiler;
                                                wmShotSchuss.Ring = shot.full;
                                                wmShotSchuss.x = shot.x;
                                                wmShotSchuss.y = shot.y;
                                                wmShotSchuss.SchussXY = "";
                                                wmShotSchuss.Datum = shot.datetime;
                                                DataAccess.SaveTeiler(dsSchuss, dtSchuss, wmShotSchuss);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Combined mode sums rings and keeps the smallest teiler per series, then
                    // stores one "RT" record per series.
                    if (DSBWertungDisziplin(wmShotDisziplin) == true)
                    {
                        // WM-Shot Disziplin ist DSB-Wertung-Disziplin
                        // Hole Max-Ergebniswert der Auswertungsklasse
                        double dblMaxWertAuswertungklasse = 9999.0;
                        // With bMaxWert "0" the threshold stays 9999.0; a record is saved only if
                        // its result is at or below it.
                        if (wmShotDisziplin["bMaxWert"].ToString() != "0")
                        {
                            dblMaxWertAuswertungklasse = Convert.ToDouble(wmShotDisziplin["dblMaxWert"].ToString());
                        }

                        // alle Schützen der XML-Datei durchlaufen (jede shooterid nur einmal bearbeiten
                        List<DataRow> listShooterIDs = new List<DataRow>();
                        foreach (DataRow isagShooter in dtXMLShooter.Rows)
                        {
                            bool bShooterBearbeitet = false;

                            foreach (DataRow schuetzenIDs in listShooterIDs)
                            {
                                if (schuetzenIDs["idshooters"].ToString() == isagShooter["idshooters"].ToString())
                                {
                                    // Schütze wurde bereits bearbeitet
                                    bShooterBearbeitet = true;
                                }
                            }

                            if (bShooterBearbeitet == false)
                            {
                                listShooterIDs.Add(isagShooter);
                                // One shot record per shooter is reused for all their series; its
                                // totals are set again for each series before saving.
                                DataRow schuetze = GetWMShotSchuetze(isagShooter, dtSchuetzen);
                                EntitySchuss wmShotSchuss = new EntitySchuss(schuetze);
                                wmShotSchuss.DisziId = Convert.ToInt32(wmShotDisziplin["ID"]);
                                wmShotSchuss.Art = "RT";

                                int anzSchussSerie = 0;
                                double dblRingGesamt = 0;
                                // 9999 is the starting minimum, so the first counted shot's teiler
                                // always replaces it.
                                double dblTeilerMin = 9999;

                                List<DataRow> listSchussFolge =
                                    (from schuesse in dtXMLShot.Select("shootersid = '" + isagShooter["idshooters"].ToString().Replace("'", "''") + "'") select schuesse).ToList();

                                // Progressbarobjekt
                                UpdateImportAnzeigeObjekt updateObj = new UpdateImportAnzeigeObjekt();
                                updateObj.MinPosition = 0;
                                updateObj.MaxPosition = listSchussFolge.Count;
                                updateObj.MaxPositionGesamt = gesamtImport;
                                updateObj.PositionGesamt = gesamtImportNr++;
                                updateObj.Name = "Import DSB-Wertung...";
                                foreach (DataRow schuss in listSchussFolge)
                                {
                                    OpticScoreShot shot = new OpticScoreShot(schuss);
                                    updateObj.Description = schuetze["Name"].ToString() + " - " + shot.dec.ToString() + " - " + shot.teiler.ToString();
                                    updateObj.Position = updateObj.Position + 1;
                                    view.AnzeigeUpdate(updateObj);

                                    if (alleSchuss == true || shot.ishot == true && shot.isvalid == true)
                                    {
                                        anzSchussSerie = anzSchussSerie + 1;
                                        wmShotSchuss.Datum = shot.datetime;
                                        wmShotSchuss.WTyp = shot.disktyp.ToUpper();
                                        // Rings count as whole or decimal values depending on
                                        // Ringzentel.
                                        if (Convert.ToInt16(wmShotDisziplin["Ringzentel"]) == 0)
                                        {
                                            dblRingGesamt = dblRingGesamt + shot.full;
                                        }
                                        if (Convert.ToInt16(wmShotDisziplin["Ringzentel"]) != 0)
                                        {
                                            dblRingGesamt = dblRingGesamt + shot.dec;
                                        }
                                        // The minimum is taken from the raw teilers; the factor is
                                        // applied once to that minimum when the series closes.
                                        if(dblTeilerMin > shot.teiler)
                                        {
                                            dblTeilerMin = shot.teiler;
                                        }
                                        // Serie abgeschlossen, Datensatz in Datenbank schreiben
                                        if (anzSchussSerie == Convert.ToInt32(wmShotDisziplin["RingSerie"]))
                                        {
                                            // Teiler für Mehrscheibenauswertung nach offizieller ESA-Regel
                                            dblTeilerMin = TeilerNachFaktorPruefung(dtMeldeDisziplin, dblTeilerMin, wmShotSchuss.WTyp);

                                            // When a limit is active a larger teiler is capped,
                                            // e.g. limit 100 and minimum 250 give 100.
                                            if (Convert.ToInt32(wmShotDisziplin["DSBTeilerGrenze"]) > 0 && Convert.ToDouble(wmShotDisziplin["DSBTeilerGrenzwert"]) < dblTeilerMin)
                                            {
                                                // DSB Teilergrenze gesetzt und Teiler muss verschoben werden.
                                                dblTeilerMin = Convert.ToDouble(wmShotDisziplin["DSBTeilerGrenzwert"]);
                                            }

                                            wmShotSchuss.DSBTeiler = dblTeilerMin;
                                            wmShotSchuss.OriginalDSBTeiler = dblTeilerMin;
                                            wmShotSchuss.DSBRinge = dblRingGesamt;
                                            
                                            double dblSerieDSB = Convert.ToDouble(wmShotDisziplin["dblMaxSerieDSB"]);
                                            // Result is maximum series rings minus rings shot plus
                                            // teiler; e.g. 109 - 98.5 + 35.2 = 45.7.
                                            wmShotSchuss.Ergebnis = dblSerieDSB - wmShotSchuss.DSBRinge + wmShotSchuss.DSBTeiler;
                                            wmShotSchuss.SchussXY = "";

                                            // Records above the threshold are not written, but the
                                            // counters are still reset so the next series starts
                                            // clean.
                                            if (wmShotSchuss.Ergebnis <= dblMaxWertAuswertungklasse)
                                            {
                                                DataAccess.SaveTeiler(dsSchuss, dtSchuss, wmShotSchuss);
                                            }
                                            // Werte für die neue Serie zurücksetzen
                                            anzSchussSerie = 0;
                                            dblRingGesamt = 0;
                                            dblTeilerMin = 9999;
                                        }
                                    }
                                }
                                // A partial last series is completed the same way but saved
                                // without the threshold check.
                                if (anzSchussSerie > 0 && anzSchussSerie != Convert.ToInt32(wmShotDisziplin["RingSerie"]))
                                {
                                    // Teiler für Mehrscheibenauswertung nach offizieller ESA-Regel
                                    dblTeilerMin = TeilerNachFaktorPruefung(dtMeldeDisziplin, dblTeilerMin, wmShotSchuss.WTyp);

                                    // Serie kurz vor Abschluss, Datensatz trotzdem in die Datenbank schreiben
                                    if (Convert.ToInt32(wmShotDisziplin["DSBTeilerGrenze"]) > 0 && Convert.ToDouble(wmShotDisziplin["DSBTeilerGrenzwert"]) < dblTeilerMin)
                                    {
                                        // DSB Teilergrenze gesetzt und Teiler muss verschoben werden.
                                        dblTeilerMin = Convert.ToDouble(wmShotDisziplin["DSBTeilerGrenzwert"]);
                                    }
                                    wmShotSchuss.DSBTeiler = dblTeilerMin;
                                    wmShotSchuss.OriginalDSBTeiler = dblTeilerMin;
                                    wmShotSchuss.DSBRinge = dblRingGesamt;
                                    double dblSerieDSB = Convert.ToDouble(wmShotDisziplin["dblMaxSerieDSB"]);
                                    wmShotSchuss.Ergebnis = dblSerieDSB - wmShotSchuss.DSBRinge + wmShotSchuss.DSBTeiler;
                                    wmShotSchuss.SchussXY = "";
                                    DataAccess.SaveTeiler(dsSchuss, dtSchuss, wmShotSchuss);
                                }

                            }
                        }
                    }
                }

                // Wettkampf schließen
                dbZugriff.WettkampfSchliessen();

                // Import beendet, Progressbar ausblenden
                UpdateImportAnzeigeObjekt updateObj2 = new UpdateImportAnzeigeObjekt();
                // Ends the progress display; only the name and the range are set.
                updateObj2.Name = "Import beendet";
                updateObj2.MaxPosition = 0;
                view.AnzeigeUpdate(updateObj2);

            }
            else
            {
                // Shown when no data set was produced from the XML read.
                MessageBox.Show("Fehler");
            }
        }


        /// <summary>
        /// Prüfung ob es sich um die Scheibe für ESA-Regel-Berechnung im Wettkampf einfestellt ist
        /// </summary>
        /// <param name="dtMeldeDisziplinen">Tabelle der Meldegruppen</param>
        /// <param name="teiler">Teiler</param>
        /// <param name="wTyp">Anzuwendenden Teiler</param>
        /// <returns>Teiler</returns>
        private double TeilerNachFaktorPruefung(DataTable dtMeldeDisziplinen, double teiler, String wTyp)
        {
            // Looks up the registered discipline whose SCHEIBENKZ equals the target type and
            // divides the teiler by its ESA factor, rounded to one decimal: teiler 150 with factor
            // 2.5 gives 60.0. Without a matching row, with a null factor or with factor 0 the
            // teiler is returned unchanged.
            double ergebnis = teiler;
            DataRow[] melde = dtMeldeDisziplinen.Select("SCHEIBENKZ = '" + wTyp + "'");

            if (melde.Length > 0 && melde[0]["TeilerfaktorESA"] != System.DBNull.Value)
            {
                double dblFaktor = Convert.ToDouble(melde[0]["TeilerfaktorESA"]);
                if (dblFaktor != 0)
                {
                    ergebnis = Math.Round(teiler / dblFaktor, 1);
                }
            }
            return ergebnis;
        }

        /// <summary>
        /// Ring mode means Ringe is -1 and Teiler is 0.
        /// </summary>
        private bool RingDisziplin(DataRow disziplin)
        {
            bool ret = false;
            if (Convert.ToInt32(disziplin["Ringe"]) == -1 && Convert.ToInt32(disziplin["Teiler"]) == 0)
            {
                // Ringdisziplin
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Teiler mode means Ringe is 0 and Teiler is -1.
        /// </summary>
        private bool TeilerDisziplin(DataRow disziplin)
        {
            bool ret = false;
            if (Convert.ToInt32(disziplin["Ringe"]) == 0 && Convert.ToInt32(disziplin["Teiler"]) == -1)
            {
                // Teilerdisziplin
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Combined mode means both Ringe and Teiler are -1.
        /// </summary>
        private bool DSBWertungDisziplin(DataRow disziplin)
        {
            bool ret = false;
            if (Convert.ToInt32(disziplin["Ringe"]) == -1 && Convert.ToInt32(disziplin["Teiler"]) == -1)
            {
                // DSB-Wertung-Disziplin
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Serializes any object to XML text with XmlSerializer, using the object's runtime type
        /// rather than T.
        /// </summary>
        private String SerializeObject<T>(T toSerialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());
            using (System.IO.StringWriter textWriter = new System.IO.StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }

        /// <summary>
        /// Ermittelt die ID der Kombination mit der übergebenen Kombinationsnamen, sonst 0 wenn nicht vorhanden
        /// </summary>
        /// <param name="kombinationName"></param>
        /// <returns></returns>
        private int GetKombinationWMShotID(String kombinationName, DataTable kombi)
        {
            int kombinationID = 0;
            foreach (DataRow row in kombi.Rows)
            {
                if (row["Kombinationsname"].ToString() == kombinationName)
                {
                    kombinationID = Convert.ToInt32(row["ID"]);
                }
            }
            return kombinationID;
        }

        /// <summary>
        /// Finds the competition shooter by identification, or by the XML shooter ID when
        /// identification is empty, matching how ImportSchuetzen stored AusweisNr. Without a match
        /// it returns a new row that is not added to the table, so the caller sees only its default
        /// values.
        /// </summary>
        private DataRow GetWMShotSchuetze(DataRow schuetze, DataTable dtSchuetzen)
        {
            String where = "";
            if (!string.IsNullOrEmpty(schuetze["identification"].ToString()))
            {
                where = "AusweisNr = '" + schuetze["identification"].ToString().Replace("'", "''") + "'";
            }
            else
            {
                where = "AusweisNr = '" + schuetze["idShooters"].ToString().Replace("'", "''") + "'";
            }
            
            List<DataRow> listschuetzen = (from komboRows in dtSchuetzen.Select(@where) select komboRows).ToList();
            // When several shooters share an AusweisNr, the first one in table order is returned.
            if (listschuetzen.Count > 0) return listschuetzen[0];

            return dtSchuetzen.NewRow();
        }
    }
}
