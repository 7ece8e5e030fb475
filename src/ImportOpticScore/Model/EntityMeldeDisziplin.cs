/*
 * Holds one row of the MELDEDISZIPLIN table as a plain object with one backing field per column.
 * The static strings give the table name and the upper-case column names. The properties only read
 * and write their fields, with no checks or conversions. Clone returns a shallow copy.
 */
using System;
using System.Xml.Serialization;

namespace ImportOpticScore.Model
{
    class EntityMeldeDisziplin
    {
		#region Declaration Section
        /// <summary>
        /// Table and column names kept as strings, so code can address DataTable columns without
        /// repeating the literals.
        /// </summary>
        public static readonly string TABELLEN_NAME = "MELDEDISZIPLIN"; 
        public static readonly string COLUMN_ANZEIGEN = "ANZEIGEN";
        public static readonly string COLUMN_ID = "ID";
        public static readonly string COLUMN_MELDEDISZIPLIN = "MELDEDISZIPLIN";
        public static readonly string COLUMN_MELDEKZ = "MELDEKZ";
        public static readonly string COLUMN_SCHEIBENKZ = "SCHEIBENKZ";
        public static readonly string COLUMN_TEILERFAKTORESA = "TEILERFAKTORESA";
        public static readonly string COLUMN_VORBELEGEN = "VORBELEGEN";

		protected System.DateTime _Anzeigen;
		protected int _ID;
		protected string _MeldeDisziplin;
		protected string _MeldeKZ;
        protected string _ScheibenKZ;
		protected double _TeilerfaktorESA;
		protected System.DateTime _Vorbelegen;
		#endregion

		#region Public Properties

        [XmlElement(ElementName = " Anzeigen")]
		public System.DateTime Anzeigen
		{
			get { return _Anzeigen; }
			set { _Anzeigen = value; }
		}

		[XmlElement(ElementName = " ID")]
		public int ID
		{
			get{return _ID;}
			set{  _ID = value;}
		}

        [XmlElement(ElementName = " MeldeDisziplin")]
		public string MeldeDisziplin
		{
			get{return _MeldeDisziplin;}
			set{  _MeldeDisziplin = value;}
		}

		[XmlElement(ElementName = " MeldeKZ")]
		public string MeldeKZ
		{
			get{return _MeldeKZ;}
			set{  _MeldeKZ = value;}
		}

        [XmlElement(ElementName = " ScheibenKZ")]
        public string ScheibenKZ
        {
            get { return _ScheibenKZ; }
            set { _ScheibenKZ = value; }
        }

		[XmlElement(ElementName = " TeilerfaktorESA")]
		public double TeilerfaktorESA
		{
			get{return _TeilerfaktorESA;}
			set{  _TeilerfaktorESA = value;}
		}

		[XmlElement(ElementName = " Vorbelegen")]
		public System.DateTime Vorbelegen
		{
			get { return _Vorbelegen; }
			set { _Vorbelegen = value; }
		}

        #endregion

		/// <summary>
		/// MemberwiseClone copies every field; DateTime, int and double are values and strings
		/// cannot be changed, so the copy shares no changeable state with the original.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone(); 
        }
	}
}
