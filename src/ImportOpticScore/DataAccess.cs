/*
 * Writes imported records into OLE DB tables. Each method fills a new row of the caller's
 * DataTable from one entity, adds it to the table, and saves it at once through the caller's
 * adapter. The table must already have the columns named here, and the adapter must have an insert
 * command for added rows. SaveSerie also clears the series totals on its entity so the same object
 * can collect the next series.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace ImportOpticScore
{
    class DataAccess
    {
        /// <summary>
        /// Column names come from EntitySchuetze constants. Update sends every pending change in
        /// dtSchuetze, so any earlier unsaved rows go out too. The result is always true, and
        /// failures arrive as exceptions.
        /// </summary>
        public static Boolean SaveSchuetze(OleDbDataAdapter adapter, DataTable dtSchuetze, EntitySchuetze schuetze)
        {
            DataRow dr = dtSchuetze.NewRow();

            dr[EntitySchuetze.COLUMN_STARTNUMMER] = schuetze.Startnummer;
            dr[EntitySchuetze.COLUMN_ANREDE] = schuetze.Anrede;
            dr[EntitySchuetze.COLUMN_NAME] = schuetze.Name;
            dr[EntitySchuetze.COLUMN_NACHNAME] = schuetze.Nachname;
            dr[EntitySchuetze.COLUMN_VORNAME] = schuetze.Vorname;
            dr[EntitySchuetze.COLUMN_STRASSE] = schuetze.Strasse;
            dr[EntitySchuetze.COLUMN_PLZ] = schuetze.PLZ;
            dr[EntitySchuetze.COLUMN_ORT] = schuetze.Ort;
            dr[EntitySchuetze.COLUMN_TELEFON] = schuetze.Telefon;
            dr[EntitySchuetze.COLUMN_GESCHLECHT] = schuetze.Geschlecht;
            dr[EntitySchuetze.COLUMN_GEBDAT] = schuetze.Gebdat;
            dr[EntitySchuetze.COLUMN_AUSWEISNR] = schuetze.AusweisNr;
            dr[EntitySchuetze.COLUMN_MEISTBETEILIGUNG] = schuetze.Meistbeteiligung;
            dr[EntitySchuetze.COLUMN_KLASSENID] = schuetze.KlassenID;
            dr[EntitySchuetze.COLUMN_BGEBDAT] = schuetze.bGebDat;
            dr[EntitySchuetze.COLUMN_VEREINSID] = schuetze.VereinsID;
            dr[EntitySchuetze.COLUMN_BVEREIN] = schuetze.bVerein;

            dtSchuetze.Rows.Add(dr);
            adapter.Update(dtSchuetze);

            return true;
        }

        /// <summary>
        /// Literal column names must match the columns of dtSchuss, or the row indexer throws
        /// before anything is saved.
        /// </summary>
        public static Boolean SaveTeiler(OleDbDataAdapter adapter, DataTable dtSchuss, EntitySchuss teiler)
        {
            DataRow dr = dtSchuss.NewRow();

            dr["Startnummer"] = teiler.Startnummer;
            dr["MannID"] = teiler.MannID;
            dr["KlassenID"] = teiler.KlassenID;
            dr["DisziID"] = teiler.DisziId;
            dr["WTyp"] = teiler.WTyp;
            dr["Art"] = teiler.Art;
            dr["Ergebnis"] = teiler.Ergebnis;
            dr["Ring"] = teiler.Ring;
            dr["x"] = teiler.x;
            dr["y"] = teiler.y;
            dr["SchussXY"] = teiler.SchussXY;
            dr["Datum"] = teiler.Datum;
            dr["DSBTeiler"] = teiler.DSBTeiler;
            dr["DSBRinge"] = teiler.DSBRinge;
            dr["OriginalDSBTeiler"] = teiler.OriginalDSBTeiler;
            dr["OriginalErgebnis"] = teiler.OriginalErgebnis;

            dtSchuss.Rows.Add(dr);
            adapter.Update(dtSchuss);
            return true;
        }

        public static Boolean SaveSerie(OleDbDataAdapter adapter, DataTable dtRinge, EntitySchussSerien serie)
        {
            DataRow dr = dtRinge.NewRow();

            dr["Ergebnis"] = serie.Ergebnis;
            dr["Startnummer"] = serie.Startnummer;
            dr["MannID"] = serie.MannId;
            dr["KlassenID"] = serie.KlassenID;
            dr["DisziID"] = serie.DisziID;
            dr["Anz"] = serie.Anz;
            dr["Folge"] = serie.Folge;
            dr["Einzelfolge"] = serie.Einzelfolge;
            dr["Einzelfolge2"] = serie.Einzelfolge2;
            // VorMannID is always written as 0 and is not taken from serie.
            dr["VorMannID"] = 0;
            dr["EinzelfolgeTeiler"] = serie.EinzelfolgeTeiler;
            dr["SerieXY"] = serie.SerieXY;
            dr["Datum"] = serie.Datum;
            dr["Wtyp"] = serie.WTyp;
            // OriginalErgebnis is filled from the same Ergebnis value, so the two columns match
            // when the row is inserted.
            dr["OriginalErgebnis"] = serie.Ergebnis;
            // The radius, SPO and 10er/9er columns get empty strings rather than values from
            // serie.
            dr["EinzelfolgeRadius"] = "";
            dr["BesterTeiler"] =serie.BesterTeiler;
            dr["LetzterTeiler"] = serie.LetzterTeiler;
            dr["SPOWertung"] = "";
            dr["Anz10er9erWertung"] = "";
            dr["LetzterEinzelschussWertung"] =serie.LetzterEinzelschussWertung;
            dr["Innen10erWertung"] = serie.Innen10erWertung;
            

            // Tiefendaten auf null setzen, weil ja neue Serie
            dtRinge.Rows.Add(dr);
            // Values were already copied into dr, so clearing serie does not change the stored
            // row. Startnummer, MannId, Anz, Datum and WTyp are kept for the next series, and both
            // Teiler fields restart at 9999 rather than 0.
            serie.Ergebnis = 0;
            serie.Folge = "";
            serie.Einzelfolge = "";
            serie.Einzelfolge2 = "";
            serie.EinzelfolgeTeiler = "";
            serie.SerieXY = "";
            serie.BesterTeiler = 9999;
            serie.LetzterTeiler = 9999;
            serie.LetzterEinzelschussWertung = "";
            serie.Innen10erWertung = "";
            // Update runs after the reset, so if it throws, serie is already cleared while the row
            // stays pending in dtRinge.
            adapter.Update(dtRinge);
            return true;
        }
    }
}
