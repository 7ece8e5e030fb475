/*
 * Contract for a view that receives import display updates as UpdateImportAnzeigeObjekt values.
 */
namespace ImportOpticScore
{
   internal interface IImportView
    {
        void AnzeigeUpdate(UpdateImportAnzeigeObjekt e);
    }
}
