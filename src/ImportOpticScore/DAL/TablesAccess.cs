/*
 * Loads a whole table from a Jet/Access database through OLE DB into a new DataTable and returns
 * the adapter that filled it. Each adapter has a command builder attached, so the caller can later
 * write changes back with Update. Every load goes through the one shared connection field: it
 * opens the connection, closing any earlier one first, then fills and closes it in a finally
 * block. The returned adapter therefore holds a closed connection, which the adapter reopens by
 * itself when Update runs.
 */
using System.Linq;
using System.Data;
using System.Data.OleDb;

namespace ImportOpticScore.DAL
{
    public class TablesAccess
    {

        OleDbConnection _connect;

        private string wettkampfDatei { get; set; }

        public TablesAccess(string wettkampfDatei)
        {
            this.wettkampfDatei = wettkampfDatei;
        }

        public void WettkampfOeffnen(string sWettkampf)
        {
            // Closes the previous connection before replacing it, so reopening does not leave an
            // earlier connection open.
            _connect?.Close();
            _connect = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + sWettkampf);
            _connect.Open();
        }

        public void WettkampfSchliessen()
        {
            // Requires an earlier WettkampfOeffnen, because _connect stays null until then.
            _connect.Close();
        }

        public OleDbDataAdapter WettkampfTabelle(string sTabelle, out DataTable dataTable)
        {
            // Uses the database path given to the constructor.
            WettkampfOeffnen(wettkampfDatei);

            OleDbDataAdapter dataAdapter = new OleDbDataAdapter("Select * from " + sTabelle, _connect);
            // The builder registers with the adapter and derives insert, update and delete
            // commands from the select statement, so it must be created before the adapter is
            // returned.
            OleDbCommandBuilder builder = new OleDbCommandBuilder(dataAdapter);

            dataTable = new DataTable();
            try
            {
                dataAdapter.Fill(dataTable);
            }
            finally
            {
                // Runs even when Fill throws, so a failed load never leaves the shared connection
                // open.
                WettkampfSchliessen();
            }
            return dataAdapter;

        }

        /// <summary>
        /// Same steps as WettkampfTabelle, using the stored database path.
        /// </summary>
        public OleDbDataAdapter WettkampfMeldeDisziplinTabelle(string sTabelle, out DataTable dataTable)
        {
            WettkampfOeffnen(wettkampfDatei);

            OleDbDataAdapter dataAdapter = new OleDbDataAdapter("Select * from " + sTabelle, _connect);
            OleDbCommandBuilder builder = new OleDbCommandBuilder(dataAdapter);

            dataTable = new DataTable();
            try
            {
                dataAdapter.Fill(dataTable);
            }
            finally
            {
                WettkampfSchliessen();
            }
            return dataAdapter;

        }

        /// <summary>
        /// Differs from the other loaders only in opening the path passed in, not the one from the
        /// constructor.
        /// </summary>
        public OleDbDataAdapter GesamtWettkampfTabelle(string sGesamtDatenbank, string sTabelle, out DataTable dataTable)
        {

            WettkampfOeffnen(sGesamtDatenbank);

            OleDbDataAdapter dataAdapter = new OleDbDataAdapter("Select * from " + sTabelle, _connect);
            OleDbCommandBuilder builder = new OleDbCommandBuilder(dataAdapter);

            dataTable = new DataTable();
            try
            {
                dataAdapter.Fill(dataTable);
            }
            finally
            {
                WettkampfSchliessen();
            }
            return dataAdapter;

        }
    }
}
