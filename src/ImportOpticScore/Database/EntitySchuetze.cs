/*
 * Holds the values of one SCHÜTZEN record in memory. It pairs a set of upper-case column-name
 * string constants with one protected backing field per constant, each exposed through a plain
 * get/set property marked for XML serialization under its own element name. The properties do no
 * validation or conversion, so whatever is assigned, including null strings, is stored and
 * returned unchanged. One extra property, DISAG_Vereinsname, has no column constant. Clone
 * produces a field-by-field copy that other code can edit without touching the original.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security;
using System.Data.OleDb;
namespace ImportOpticScore
{
    /// <summary>
    /// The class is internal, so only code in this assembly can create or pass these records. It
    /// declares no interface, so Clone is reached only through this type.
    /// </summary>
    internal class EntitySchuetze
    {
        /// <summary>
        /// These are static readonly rather than const, so other code reads the values at run time.
        /// Each text equals the upper-cased property name, e.g. COLUMN_KTOINHABER is "KTOINHABER"
        /// for KtoInhaber, and renaming a property does not change its constant.
        /// </summary>
        public static readonly string COLUMN_AMATEURSCHUETZE = "AMATEURSCHUETZE";
        public static readonly string COLUMN_ANREDE = "ANREDE";
        public static readonly string COLUMN_AUFLAGE = "AUFLAGE";
        public static readonly string COLUMN_AUSWEISNR = "AUSWEISNR";
        public static readonly string COLUMN_BANK = "BANK";
        public static readonly string COLUMN_BEMERKUNGEN = "BEMERKUNGEN";
        public static readonly string COLUMN_BGEBDAT = "BGEBDAT";
        public static readonly string COLUMN_BGEBKLASSEMANUELL = "BGEBKLASSEMANUELL";
        public static readonly string COLUMN_BIC = "BIC";
        public static readonly string COLUMN_BLZ = "BLZ";
        public static readonly string COLUMN_BVEREIN = "BVEREIN";
        public static readonly string COLUMN_EMAIL = "EMAIL";
        public static readonly string COLUMN_GEBDAT = "GEBDAT";
        public static readonly string COLUMN_GESCHLECHT = "GESCHLECHT";
        public static readonly string COLUMN_HOMEPAGE = "HOMEPAGE";
        public static readonly string COLUMN_IBAN = "IBAN";
        public static readonly string COLUMN_ID = "ID";
        public static readonly string COLUMN_KLASSENID = "KLASSENID";
        public static readonly string COLUMN_KTO = "KTO";
        public static readonly string COLUMN_KTOINHABER = "KTOINHABER";
        public static readonly string COLUMN_LMANNID = "LMANNID";
        public static readonly string COLUMN_MANDATSREFERENZ = "MANDATSREFERENZ";
        public static readonly string COLUMN_MEISTBETEILIGUNG = "MEISTBETEILIGUNG";
        public static readonly string COLUMN_MELDEDISZIID = "MELDEDISZIID";
        public static readonly string COLUMN_NACHNAME = "NACHNAME";
        public static readonly string COLUMN_NAME = "NAME";
        public static readonly string COLUMN_NSTARTNUMMEREINZEL = "NSTARTNUMMEREINZEL";
        public static readonly string COLUMN_ORT = "ORT";
        public static readonly string COLUMN_PLZ = "PLZ";
        public static readonly string COLUMN_SPOKEY = "SPOKEY";
        public static readonly string COLUMN_STARTNUMMER = "STARTNUMMER";
        public static readonly string COLUMN_STARTNUMMEREINZEL = "STARTNUMMEREINZEL";
        public static readonly string COLUMN_STARTNUMMERMEYTON = "STARTNUMMERMEYTON";
        public static readonly string COLUMN_STRASSE = "STRASSE";
        public static readonly string COLUMN_TELEFON = "TELEFON";
        public static readonly string COLUMN_VEREINSID = "VEREINSID";
        public static readonly string COLUMN_VORNAME = "VORNAME";
        /// <summary>
        /// The table name contains the non-ASCII letter Ü, so any text built from it must keep that
        /// character intact through encoding.
        /// </summary>
        public static readonly string TABELLEN_NAME = "SCHÜTZEN";

        #region vars

        /// <summary>
        /// Fields are protected, so a subclass can set them directly and bypass the properties.
        /// Unassigned fields keep the CLR defaults: null for strings, 0 for the numeric types,
        /// false for _Auflage and DateTime.MinValue for _bGebKlasseManuell.
        /// </summary>
        protected short _AmateurSchuetze;
        protected string _Anrede;
        protected bool _Auflage;
        protected string _AusweisNr;
        protected string _Bank;
        protected string _Bemerkungen;
        /// <summary>
        /// _bGebDat and _bVerein are short, not bool, so they can hold any value from -32768 to
        /// 32767 rather than just two states.
        /// </summary>
        protected short _bGebDat;
        /// <summary>
        /// Unlike _bGebDat this field is a DateTime, a value type that can never be null, so an
        /// unset value cannot be told apart from an explicit DateTime.MinValue.
        /// </summary>
        protected DateTime _bGebKlasseManuell;
        protected string _BIC;
        protected string _BLZ;
        protected short _bVerein;
        protected string _email;
        /// <summary>
        /// _Gebdat is kept as free text, not as a DateTime, so no date format is checked when it is
        /// set.
        /// </summary>
        protected string _Gebdat;
        protected string _Geschlecht;
        protected string _homepage;
        protected string _IBAN;
        /// <summary>
        /// _ID, _KlassenID, _lMannID, _MeldeDisziID and _VereinsID are 32-bit ints. Because 0 is
        /// both the default and a storable value, a fresh object cannot tell an unset ID from ID 0.
        /// </summary>
        protected int _ID;
        protected int _KlassenID;
        protected string _Kto;
        protected string _KtoInhaber;
        protected int _lMannID;
        protected string _Mandatsreferenz;
        protected short _Meistbeteiligung;
        protected int _MeldeDisziID;
        protected string _Nachname;
        protected string _Name;
        protected short _nStartnummerEinzel;
        protected string _Ort;
        protected string _PLZ;
        protected string _SPOKey;
        /// <summary>
        /// The three start-number strings are independent of the short _nStartnummerEinzel; nothing
        /// in this class keeps _StartnummerEinzel and _nStartnummerEinzel in step.
        /// </summary>
        protected string _Startnummer;
        protected string _StartnummerEinzel;
        protected string _StartnummerMeyton;
        protected string _Strasse;
        protected string _Telefon;
        protected int _VereinsID;
        protected string _Vorname;

        //Fremdspalten
        protected string _DISAG_Vereinsname;

        #endregion


        /// <summary>
        /// The XML element name is fixed by the ElementName text, not by the property name.
        /// Renaming a property leaves the XML unchanged, while editing an ElementName changes the
        /// element XmlSerializer expects and writes.
        /// </summary>
        [XmlElement(ElementName = " AmateurSchuetze")]
        public short AmateurSchuetze
        {
            get { return _AmateurSchuetze; }
            set { _AmateurSchuetze = value; }
        }



        [XmlElement(ElementName = " Anrede")]
        public string Anrede
        {
            get { return _Anrede; }
            set { _Anrede = value; }
        }



        /// <summary>
        /// Auflage is the only bool property, so XmlSerializer writes it as the text true or false.
        /// </summary>
        [XmlElement(ElementName = " Auflage")]
        public bool Auflage
        {
            get { return _Auflage; }
            set { _Auflage = value; }
        }



        [XmlElement(ElementName = " AusweisNr")]
        public string AusweisNr
        {
            get { return _AusweisNr; }
            set { _AusweisNr = value; }
        }



        [XmlElement(ElementName = " Bank")]
        public string Bank
        {
            get { return _Bank; }
            set { _Bank = value; }
        }



        [XmlElement(ElementName = " Bemerkungen")]
        public string Bemerkungen
        {
            get { return _Bemerkungen; }
            set { _Bemerkungen = value; }
        }



        [XmlElement(ElementName = " bGebDat")]
        public short bGebDat
        {
            get { return _bGebDat; }
            set { _bGebDat = value; }
        }



        /// <summary>
        /// XmlSerializer writes a DateTime in its date-time text form, so even an unset value
        /// produces an element holding DateTime.MinValue.
        /// </summary>
        [XmlElement(ElementName = " bGebKlasseManuell")]
        public DateTime bGebKlasseManuell
        {
            get { return _bGebKlasseManuell; }
            set { _bGebKlasseManuell = value; }
        }



        [XmlElement(ElementName = " BIC")]
        public string BIC
        {
            get { return _BIC; }
            set { _BIC = value; }
        }



        [XmlElement(ElementName = " BLZ")]
        public string BLZ
        {
            get { return _BLZ; }
            set { _BLZ = value; }
        }



        [XmlElement(ElementName = " bVerein")]
        public short bVerein
        {
            get { return _bVerein; }
            set { _bVerein = value; }
        }



        [XmlElement(ElementName = " email")]
        public string email
        {
            get { return _email; }
            set { _email = value; }
        }



        [XmlElement(ElementName = " Gebdat")]
        public string Gebdat
        {
            get { return _Gebdat; }
            set { _Gebdat = value; }
        }



        [XmlElement(ElementName = " Geschlecht")]
        public string Geschlecht
        {
            get { return _Geschlecht; }
            set { _Geschlecht = value; }
        }



        [XmlElement(ElementName = " homepage")]
        public string homepage
        {
            get { return _homepage; }
            set { _homepage = value; }
        }



        [XmlElement(ElementName = " IBAN")]
        public string IBAN
        {
            get { return _IBAN; }
            set { _IBAN = value; }
        }



        /// <summary>
        /// A new EntitySchuetze reports ID 0 until a value is set, like the other int properties.
        /// </summary>
        [XmlElement(ElementName = " ID")]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }



        [XmlElement(ElementName = " KlassenID")]
        public int KlassenID
        {
            get { return _KlassenID; }
            set { _KlassenID = value; }
        }



        [XmlElement(ElementName = " Kto")]
        public string Kto
        {
            get { return _Kto; }
            set { _Kto = value; }
        }



        [XmlElement(ElementName = " KtoInhaber")]
        public string KtoInhaber
        {
            get { return _KtoInhaber; }
            set { _KtoInhaber = value; }
        }



        [XmlElement(ElementName = " lMannID")]
        public int lMannID
        {
            get { return _lMannID; }
            set { _lMannID = value; }
        }



        [XmlElement(ElementName = " Mandatsreferenz")]
        public string Mandatsreferenz
        {
            get { return _Mandatsreferenz; }
            set { _Mandatsreferenz = value; }
        }



        [XmlElement(ElementName = " Meistbeteiligung")]
        public short Meistbeteiligung
        {
            get { return _Meistbeteiligung; }
            set { _Meistbeteiligung = value; }
        }



        [XmlElement(ElementName = " MeldeDisziID")]
        public int MeldeDisziID
        {
            get { return _MeldeDisziID; }
            set { _MeldeDisziID = value; }
        }



        [XmlElement(ElementName = " Nachname")]
        public string Nachname
        {
            get { return _Nachname; }
            set { _Nachname = value; }
        }



        [XmlElement(ElementName = " Name")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }



        [XmlElement(ElementName = " nStartnummerEinzel")]
        public short nStartnummerEinzel
        {
            get { return _nStartnummerEinzel; }
            set { _nStartnummerEinzel = value; }
        }



        [XmlElement(ElementName = " Ort")]
        public string Ort
        {
            get { return _Ort; }
            set { _Ort = value; }
        }



        [XmlElement(ElementName = " PLZ")]
        public string PLZ
        {
            get { return _PLZ; }
            set { _PLZ = value; }
        }



        [XmlElement(ElementName = " SPOKey")]
        public string SPOKey
        {
            get { return _SPOKey; }
            set { _SPOKey = value; }
        }



        [XmlElement(ElementName = " Startnummer")]
        public string Startnummer
        {
            get { return _Startnummer; }
            set { _Startnummer = value; }
        }



        [XmlElement(ElementName = " StartnummerEinzel")]
        public string StartnummerEinzel
        {
            get { return _StartnummerEinzel; }
            set { _StartnummerEinzel = value; }
        }



        [XmlElement(ElementName = " StartnummerMeyton")]
        public string StartnummerMeyton
        {
            get { return _StartnummerMeyton; }
            set { _StartnummerMeyton = value; }
        }



        [XmlElement(ElementName = " Strasse")]
        public string Strasse
        {
            get { return _Strasse; }
            set { _Strasse = value; }
        }



        [XmlElement(ElementName = " Telefon")]
        public string Telefon
        {
            get { return _Telefon; }
            set { _Telefon = value; }
        }



        [XmlElement(ElementName = " VereinsID")]
        public int VereinsID
        {
            get { return _VereinsID; }
            set { _VereinsID = value; }
        }



        [XmlElement(ElementName = " Vorname")]
        public string Vorname
        {
            get { return _Vorname; }
            set { _Vorname = value; }
        }



        /// <summary>
        /// DISAG_Vereinsname is serialized like the column-backed properties even though no COLUMN_
        /// constant names it, so a list made from the COLUMN_ constants alone would not include it.
        /// </summary>
        [XmlElement(ElementName = " DISAG_Vereinsname")]
        public string DISAG_Vereinsname
        {
            get { return _DISAG_Vereinsname; }
            set { _DISAG_Vereinsname = value; }
        }

        /// <summary>
        /// Clone returns object, so callers must cast the result back to EntitySchuetze before
        /// using its properties.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies every field, including _DISAG_Vereinsname. All fields are
            // value types or immutable strings, so assigning a property on the copy never changes
            // the original; e.g. setting copy.Name leaves original.Name as it was. A subclass with
            // reference-type fields would share those objects between both copies.
            return this.MemberwiseClone();
        }

    }
}
