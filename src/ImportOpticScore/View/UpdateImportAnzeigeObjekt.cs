/*
 * Holds one progress message: two texts for the labels and two counters. Position runs from
 * MinPosition to MaxPosition for the first bar, and PositionGesamt from 0 to MaxPositionGesamt for
 * the overall bar. A maximum of 0 or less hides the matching bar in ImportView.AnzeigeUpdate,
 * which ends the display.
 */
namespace ImportOpticScore
{
    /// <summary>
    /// Fortschrittsmeldung eines Imports an die Oberfläche (IImportView.AnzeigeUpdate)
    /// </summary>
    internal class UpdateImportAnzeigeObjekt
    {
        /// <summary>
        /// The fields are protected, so a derived message class can set them without going through
        /// the properties.
        /// </summary>
        protected string _Name;
        protected string _Description;
        protected int _MinPosition;
        protected int _MaxPosition;
        protected int _Position;
        protected int _MaxPositionGesamt;
        protected int _PositionGesamt;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public int MinPosition
        {
            get { return _MinPosition; }
            set { _MinPosition = value; }
        }

        public int MaxPosition
        {
            get { return _MaxPosition; }
            set { _MaxPosition = value; }
        }

        public int Position
        {
            get { return _Position; }
            set { _Position = value; }
        }

        public int MaxPositionGesamt
        {
            get { return _MaxPositionGesamt; }
            set { _MaxPositionGesamt = value; }
        }

        public int PositionGesamt
        {
            get { return _PositionGesamt; }
            set { _PositionGesamt = value; }
        }
    }
}
