/*
 * Holds one ring series of a shooter as a plain data object, filled through its setters after
 * construction. The constructor takes the start number, MannId and KlassenID from a competition
 * DataRow, using EntitySchuss.Zahl so that a null ID becomes 0. Most string fields start as empty
 * strings and the two Teiler fields start at 9999, so a series read before any setter runs already
 * has these values.
 */
using System;
using System.Data;

namespace ImportOpticScore
{
    /// <summary>
    /// Eine Ringserie eines Schützen für die Tabelle SchussSerien
    /// </summary>
    internal class EntitySchussSerien
    {
        protected double _Ergebnis;
        protected string _Startnummer;
        /// <summary>
        /// Spelled MannId here but MannID in EntitySchuss; code copying between the two types must
        /// use each spelling.
        /// </summary>
        protected int _MannId;
        protected int _KlassenID;
        protected int _DisziID;
        /// <summary>
        /// Unlike the string fields below, _Anz (like _WTyp) has no initializer and stays null
        /// until set, so reading it early gives null rather than an empty string.
        /// </summary>
        protected string _Anz;
        protected string _Folge = "";
        protected string _Einzelfolge = "";
        protected string _Einzelfolge2 = "";
        protected string _EinzelfolgeTeiler = "";
        protected string _SerieXY = "";
        /// <summary>
        /// Not set by the constructor, so it is DateTime.MinValue until a setter writes it.
        /// </summary>
        protected DateTime _Datum;
        protected string _WTyp;
        /// <summary>
        /// Both Teiler fields start at 9999 rather than 0; the setters accept any value, so nothing
        /// here keeps them at or below that start.
        /// </summary>
        protected double _BesterTeiler = 9999;
        protected double _LetzterTeiler = 9999;
        protected string _LetzterEinzelschussWertung = "";
        protected string _Innen10erWertung = "";

        /// <summary>
        /// Neue, leere Serie des Schützen aus der Schützenzeile des Wettkampfs
        /// </summary>
        public EntitySchussSerien(DataRow schuetze)
        {
            // Read with ToString rather than Zahl, so a null start number becomes an empty string,
            // not 0.
            _Startnummer = schuetze[EntitySchuetze.COLUMN_STARTNUMMER].ToString();
            _MannId = EntitySchuss.Zahl(schuetze, EntitySchuetze.COLUMN_LMANNID);
            _KlassenID = EntitySchuss.Zahl(schuetze, EntitySchuetze.COLUMN_KLASSENID);
        }

        public double Ergebnis
        {
            get { return _Ergebnis; }
            set { _Ergebnis = value; }
        }

        public string Startnummer
        {
            get { return _Startnummer; }
            set { _Startnummer = value; }
        }

        public int MannId
        {
            get { return _MannId; }
            set { _MannId = value; }
        }

        public int KlassenID
        {
            get { return _KlassenID; }
            set { _KlassenID = value; }
        }

        public int DisziID
        {
            get { return _DisziID; }
            set { _DisziID = value; }
        }

        public string Anz
        {
            get { return _Anz; }
            set { _Anz = value; }
        }

        public string Folge
        {
            get { return _Folge; }
            set { _Folge = value; }
        }

        public string Einzelfolge
        {
            get { return _Einzelfolge; }
            set { _Einzelfolge = value; }
        }

        public string Einzelfolge2
        {
            get { return _Einzelfolge2; }
            set { _Einzelfolge2 = value; }
        }

        public string EinzelfolgeTeiler
        {
            get { return _EinzelfolgeTeiler; }
            set { _EinzelfolgeTeiler = value; }
        }

        public string SerieXY
        {
            get { return _SerieXY; }
            set { _SerieXY = value; }
        }

        public DateTime Datum
        {
            get { return _Datum; }
            set { _Datum = value; }
        }

        public string WTyp
        {
            get { return _WTyp; }
            set { _WTyp = value; }
        }

        public double BesterTeiler
        {
            get { return _BesterTeiler; }
            set { _BesterTeiler = value; }
        }

        public double LetzterTeiler
        {
            get { return _LetzterTeiler; }
            set { _LetzterTeiler = value; }
        }

        public string LetzterEinzelschussWertung
        {
            get { return _LetzterEinzelschussWertung; }
            set { _LetzterEinzelschussWertung = value; }
        }

        public string Innen10erWertung
        {
            get { return _Innen10erWertung; }
            set { _Innen10erWertung = value; }
        }
    }
}
