/*
 * Contract for importing shooters and, per competition and OpticScore file, results.
 */
namespace ImportOpticScore
{
    interface IBLOpticScore
    {
        void ImportSchuetzen();
        void ImportErgebnisse(string sWettkampf, string sOpticScoreDatei, bool alleSchuss);
    }
}
