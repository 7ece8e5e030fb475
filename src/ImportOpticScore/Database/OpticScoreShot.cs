using System;
using System.Data;
using System.Globalization;

namespace ImportOpticScore
{
    /// <summary>
    /// Ein Schuss aus der Tabelle "shot" des OpticScore-Exports.
    /// Der Export schreibt Zahlen mit Dezimalpunkt und Zeiten als 2026-12-01T10:15:00, unabhängig von der Kultur des Rechners.
    /// </summary>
    internal class OpticScoreShot
    {
        public OpticScoreShot(DataRow shot)
        {
            dec = Convert.ToDouble(shot["dec"], CultureInfo.InvariantCulture);
            full = Convert.ToDouble(shot["full"], CultureInfo.InvariantCulture);
            teiler = Convert.ToDouble(shot["teiler"], CultureInfo.InvariantCulture);
            x = Convert.ToDouble(shot["x"], CultureInfo.InvariantCulture);
            y = Convert.ToDouble(shot["y"], CultureInfo.InvariantCulture);
            ishot = Wahr(shot["ishot"]);
            isvalid = Wahr(shot["isvalid"]);
            datetime = Convert.ToDateTime(shot["datetime"], CultureInfo.InvariantCulture);
            disktyp = shot["disktyp"].ToString();
        }

        // Wahrheitswerte stehen als 1/0 oder true/false im Export
        private static bool Wahr(object wert)
        {
            string s = wert.ToString();
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public double dec { get; }
        public double full { get; }
        public double teiler { get; }
        public double x { get; }
        public double y { get; }
        public bool ishot { get; }
        public bool isvalid { get; }
        public DateTime datetime { get; }
        public string disktyp { get; }
    }
}
