// Stand-in für den Jet-OLE-DB-Provider (Microsoft.Jet.OLEDB.4.0), den Mono nicht hat.
// Nur was ImportOpticScore aufruft. Eine Datenbank ist hier eine Datei mit einem DataSet
// als XML samt Schema (WriteXml mit XmlWriteMode.WriteSchema); eine Tabelle des DataSets ist eine Tabelle der Datenbank.
// Wird nur ausserhalb von Windows in ImportOpticScore.exe übersetzt und tritt dort an die Stelle von System.Data.OleDb.
using System.IO;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly string Datei;

        public OleDbConnection(string connectionString)
        {
            foreach (string teil in connectionString.Split(';'))
            {
                if (teil.StartsWith("Data Source=", StringComparison.OrdinalIgnoreCase))
                {
                    Datei = teil.Substring("Data Source=".Length);
                }
            }
        }

        public void Open()
        {
            if (!File.Exists(Datei))
            {
                throw new FileNotFoundException("Die Datei '" + Datei + "' konnte nicht gefunden werden.", Datei);
            }
        }

        public void Close()
        {
        }

        internal DataSet Lesen()
        {
            DataSet datenbank = new DataSet();
            datenbank.ReadXml(Datei, XmlReadMode.ReadSchema);
            return datenbank;
        }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbConnection verbindung;
        private readonly string tabelle;

        /// <param name="selectCommandText">Select * from Tabelle</param>
        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            verbindung = connection;
            tabelle = selectCommandText.Substring(selectCommandText.IndexOf(" from ", StringComparison.OrdinalIgnoreCase) + " from ".Length).Trim();
        }

        /// <summary>
        /// Füllt die Tabelle mit den Spalten (Name und Typ, ohne Schlüssel) und Zeilen der Datenbanktabelle
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            DataTable quelle = verbindung.Lesen().Tables[tabelle];
            foreach (DataColumn spalte in quelle.Columns)
            {
                dataTable.Columns.Add(spalte.ColumnName, spalte.DataType);
            }
            foreach (DataRow zeile in quelle.Rows)
            {
                dataTable.Rows.Add(zeile.ItemArray);
            }
            dataTable.AcceptChanges();
            return quelle.Rows.Count;
        }

        /// <summary>
        /// Hängt die neuen Zeilen an die Datenbanktabelle an; eine AutoIncrement-Spalte ID nummeriert sie wie ein AutoWert
        /// </summary>
        public int Update(DataTable dataTable)
        {
            DataSet datenbank = verbindung.Lesen();
            DataTable ziel = datenbank.Tables[tabelle];
            int anzahl = 0;
            foreach (DataRow zeile in dataTable.Rows)
            {
                if (zeile.RowState != DataRowState.Added) continue;
                DataRow neu = ziel.NewRow();
                foreach (DataColumn spalte in dataTable.Columns)
                {
                    if (!zeile.IsNull(spalte)) neu[spalte.ColumnName] = zeile[spalte];
                }
                ziel.Rows.Add(neu);
                anzahl++;
            }
            datenbank.WriteXml(verbindung.Datei, XmlWriteMode.WriteSchema);
            dataTable.AcceptChanges();
            return anzahl;
        }
    }

    public class OleDbCommandBuilder
    {
        // Der Adapter des Stand-ins schreibt seine Zeilen selbst; der Builder hat nichts zu tun
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
        }
    }
}
