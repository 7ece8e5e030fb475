/*
 * Tests each rule the imports rely on once, through the same Wettkampf helper and buttons as
 * ImportViewTests. They cover class assignment by birth year and gender, name order from the
 * database settings, the Teiler factor of a target type, limit values that keep rows out, the
 * three tenths ratings in both variants, the cap on the best Teiler, and a competition name that
 * matches nothing.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace ImportOpticScore.Tests
{
    /// <summary>
    /// Die Regeln, auf denen die Importe beruhen, je einmal
    /// </summary>
    public class RegelTests
    {
        [Fact]
        public void Schuetzenklasse_NachJahrgangGeschlechtUndOhneAuflage()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                // Referenzdatum 2026: Erika 1985 (W) -> Altersklasse 41-99 ohne Auflage, Lena 31.12.2005 (W) -> Damenklasse 21-40,
                // Paul 01.01.2006 (M) -> Jugend 0-20 für jedes Geschlecht
                wettkampf.Schuetze("13", "Erika", "Musterfrau", null, "2003");
                wettkampf.Schuetze("15", "Lena", "Klein", null, "2004");
                wettkampf.Schuetze("16", "Paul", "Jung", null, "2005");

                wettkampf.Importieren("btnSchuetzenImportieren");

                // ID > 1 leaves out the shooter who was in the database before the import; the
                // expected classes follow in import order.
                Assert.Equal(new[] { 5, 2, 3 }, wettkampf.Tabelle("Schützen", "ID > 1").Select(zeile => (int)zeile["KlassenID"]));
            }
        }

        [Fact]
        public void Name_NachVornameMitKommaNachWMShotEinstellung()
        {
            // A value of -1 switches each setting on, like the short flags set to -1 in the
            // Disziplin table.
            using (Wettkampf wettkampf = new Wettkampf(anzeigeNachVorname: "-1", trennzeichenVorNachname: "-1"))
            {
                wettkampf.Schuetze("12", "Max", "Mustermann", "SV Tell Musterdorf", "2002");
                wettkampf.Schuetze("14", "Tom", "Neu", "SC Neustadt");

                wettkampf.Importieren("btnSchuetzenImportieren");

                // With both settings on, the first name comes first and a comma separates it from
                // the last name, the reverse of the default "last first".
                Assert.Equal(new[] { "Max, Mustermann", "Tom, Neu" }, wettkampf.Tabelle("Schützen", "ID > 1").Select(zeile => zeile["Name"].ToString()));
            }
        }

        [Fact]
        public void Teiler_MitESAFaktorDerScheibe()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                wettkampf.Schuetze("11", "Anna", "Huber", "SV Tell Musterdorf", "1001");
                wettkampf.Schuss("11", 10.2, 38.0, disktyp: "LP");
                wettkampf.Schuss("11", 9.6, 100.0, disktyp: "LP");

                wettkampf.Importieren("btnErgebnisseImportieren");

                // Luftpistole: Teiler / 3,8 auf eine Stelle
                Assert.Equal(new[] { 10.0, 26.3 }, wettkampf.Tabelle("Schuss", "Art = 'T'").Select(zeile => (double)zeile["Ergebnis"]));
                Assert.Equal("10|26,3|", Assert.Single(wettkampf.Tabelle("SchussSerien"))["EinzelfolgeTeiler"]);
                // The RT row uses the best Teiler after the factor, 10.0, not the raw 38.
                Assert.Equal(10.0, Assert.Single(wettkampf.Tabelle("Schuss", "Art = 'RT'"))["DSBTeiler"]);
            }
        }

        [Fact]
        public void Maximalwert_HaeltSerieTeilerUndDSBWertungFern()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                wettkampf.Aendern("Disziplin", disziplin =>
                {
                    disziplin["bMaxWert"] = (short)-1;
                    // The array is indexed by discipline ID, and entry 0 only pads it; ID 1
                    // (series) gets 95, ID 2 (Teiler) 50 and ID 3 30.
                    disziplin["dblMaxWert"] = new[] { 0, 95.0, 50.0, 30.0 }[(int)disziplin["ID"]];
                });
                wettkampf.Schuetze("11", "Anna", "Huber", "SV Tell Musterdorf", "1001");
                // Ten shots of 9.4; only the first has a Teiler below the limit of 50.
                wettkampf.Schuss("11", 9.4, 40.0);
                for (int i = 0; i < 9; i++)
                {
                    wettkampf.Schuss("11", 9.4, 60.0);
                }

                wettkampf.Importieren("btnErgebnisseImportieren");

                // Serie 90 Ringe unter dem Mindestwert 95, nur der Teiler 40 unter 50, DSB-Wertung 109 - 94 + 40 über 30
                Assert.Empty(wettkampf.Tabelle("SchussSerien"));
                Assert.Equal(40.0, Assert.Single(wettkampf.Tabelle("Schuss", "Art = 'T'"))["Ergebnis"]);
                Assert.Empty(wettkampf.Tabelle("Schuss", "Art = 'RT'"));
            }
        }

        [Theory]
        [InlineData("Ring05Zehntel", false, "9,5|9|", 18.5)]
        [InlineData("Ring05Zehntel", true, "9,5|9|", 18.5)]
        [InlineData("Ring0xZehntel", false, "7|3|", 10.0)]
        [InlineData("Ring0xZehntel", true, "7|3|", 10.0)]
        [InlineData("RingXXZehntel", false, "16|12|", 28.0)]
        [InlineData("RingXXZehntel", true, "16|12|", 28.0)]
        public void Zehntelwertung_ErsetztDieRingeDerSerie(string wertung, bool flex, string einzelfolge, double ergebnis)
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                wettkampf.Aendern("Disziplin", disziplin =>
                {
                    // The rating is switched on only for discipline 1, the series discipline; the
                    // same data then runs through both variants.
                    if ((int)disziplin["ID"] == 1) disziplin[wertung] = (short)-1;
                });
                wettkampf.Schuetze("11", "Anna", "Huber", "SV Tell Musterdorf", "1001");
                wettkampf.Schuss("11", 9.7, 60.0);
                wettkampf.Schuss("11", 9.3, 90.0);

                wettkampf.Importieren("btnErgebnisseImportieren", flex: flex);

                // 9,7 und 9,3: halbe Ringe 9,5 und 9, nur die Zehntel 7 und 3, Ring und Zehntel 9 + 7 und 9 + 3
                DataRow serie = Assert.Single(wettkampf.Tabelle("SchussSerien"));
                Assert.Equal(einzelfolge, serie["Einzelfolge"]);
                // The result is the sum of the replaced values, for example 16 + 12 = 28 with ring
                // plus tenths.
                Assert.Equal(ergebnis, (double)serie["Ergebnis"], 6);
            }
        }

        [Fact]
        public void DSBTeilergrenze_BegrenztDenBestenTeiler()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                wettkampf.Schuetze("11", "Anna", "Huber", "SV Tell Musterdorf", "1001");
                for (int i = 0; i < 10; i++)
                {
                    // Ten shots of 8.5 with Teiler 450 to 459, so even the best Teiler of 450 is
                    // above the cap.
                    wettkampf.Schuss("11", 8.5, 450.0 + i);
                }

                wettkampf.Importieren("btnErgebnisseImportieren");

                DataRow dsb = Assert.Single(wettkampf.Tabelle("Schuss", "Art = 'RT'"));
                Assert.Equal(300.0, dsb["DSBTeiler"]);
                // Worked through: 109 - 85 + 300 = 324, with the cap of 300 used in place of 450.
                Assert.Equal(109 - 85 + 300.0, (double)dsb["Ergebnis"], 6);
            }
        }

        [Fact]
        public void UnbekannteKombination_ImportiertNichts()
        {
            using (Wettkampf wettkampf = new Wettkampf())
            {
                wettkampf.Schuetze("11", "Anna", "Huber", "SV Tell Musterdorf", "1001");
                wettkampf.Schuss("11", 10.0, 50.0);

                // No combination matches the competition name, so neither a series nor any Schuss
                // row is written, not even single Teiler rows.
                wettkampf.Importieren("btnErgebnisseImportieren", competition: "Luftpistole");

                Assert.Empty(wettkampf.Tabelle("SchussSerien"));
                Assert.Empty(wettkampf.Tabelle("Schuss"));
            }
        }
    }
}
