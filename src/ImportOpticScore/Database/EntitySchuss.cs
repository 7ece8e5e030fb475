/*
 * Holds the values of one shot or DSB score of a shooter as a plain data object. The constructor
 * copies the shooter's identity (start number, MannID, KlassenID) out of a competition DataRow.
 * Every other value is written afterwards through the public setters, which store what they are
 * given without checks. The static helper Zahl turns a DBNull cell into 0 and is also called by
 * EntitySchussSerien.
 */
using System;
using System.Data;

namespace ImportOpticScore
{
    /// <summary>
    /// Ein Schuss (Teiler) bzw. eine DSB-Wertung eines Schützen für die Tabelle Schuss
    /// </summary>
    internal class EntitySchuss
    {
        /// <summary>
        /// Only the first three fields are filled by the constructor; the rest keep their defaults
        /// (0, null strings, DateTime.MinValue) until a setter writes them.
        /// </summary>
        protected string _Startnummer;
        protected int _MannID;
        protected int _KlassenID;
        protected int _DisziId;
        protected string _WTyp;
        protected string _Art;
        protected double _Ergebnis;
        protected double _Ring;
        protected double _x;
        protected double _y;
        protected string _SchussXY;
        protected DateTime _Datum;
        protected double _DSBTeiler;
        protected double _DSBRinge;
        protected double _OriginalDSBTeiler;
        protected double _OriginalErgebnis;

        /// <summary>
        /// Übernimmt Startnummer, MannID und KlassenID aus der Schützenzeile des Wettkampfs
        /// (eine neue, leere Zeile ergibt "" und 0)
        /// </summary>
        public EntitySchuss(DataRow schuetze)
        {
            _Startnummer = schuetze[EntitySchuetze.COLUMN_STARTNUMMER].ToString();
            // The value comes from the COLUMN_LMANNID column, whose name differs from the MannID
            // property it feeds.
            _MannID = Zahl(schuetze, EntitySchuetze.COLUMN_LMANNID);
            _KlassenID = Zahl(schuetze, EntitySchuetze.COLUMN_KLASSENID);
        }

        internal static int Zahl(DataRow zeile, string spalte)
        {
            // A null cell gives 0 instead of throwing. Otherwise Convert.ToInt32 converts the
            // value: the string "12" becomes 12, a double 2.5 rounds to even and gives 2, and text
            // that is not a number throws FormatException.
            return zeile.IsNull(spalte) ? 0 : Convert.ToInt32(zeile[spalte]);
        }

        public string Startnummer
        {
            get { return _Startnummer; }
            set { _Startnummer = value; }
        }

        public int MannID
        {
            get { return _MannID; }
            set { _MannID = value; }
        }

        public int KlassenID
        {
            get { return _KlassenID; }
            set { _KlassenID = value; }
        }

        public int DisziId
        {
            get { return _DisziId; }
            set { _DisziId = value; }
        }

        public string WTyp
        {
            get { return _WTyp; }
            set { _WTyp = value; }
        }

        public string Art
        {
            get { return _Art; }
            set { _Art = value; }
        }

        public double Ergebnis
        {
            get { return _Ergebnis; }
            set { _Ergebnis = value; }
        }

        public double Ring
        {
            get { return _Ring; }
            set { _Ring = value; }
        }

        public double x
        {
            get { return _x; }
            set { _x = value; }
        }

        public double y
        {
            get { return _y; }
            set { _y = value; }
        }

        public string SchussXY
        {
            get { return _SchussXY; }
            set { _SchussXY = value; }
        }

        public DateTime Datum
        {
            get { return _Datum; }
            set { _Datum = value; }
        }

        public double DSBTeiler
        {
            get { return _DSBTeiler; }
            set { _DSBTeiler = value; }
        }

        public double DSBRinge
        {
            get { return _DSBRinge; }
            set { _DSBRinge = value; }
        }

        /// <summary>
        /// The Original values are separate fields; nothing in this class copies DSBTeiler or
        /// Ergebnis into them, so each stays 0 until set.
        /// </summary>
        public double OriginalDSBTeiler
        {
            get { return _OriginalDSBTeiler; }
            set { _OriginalDSBTeiler = value; }
        }

        public double OriginalErgebnis
        {
            get { return _OriginalErgebnis; }
            set { _OriginalErgebnis = value; }
        }
    }
}
