/*
 * Builds an area's metadata as its page number and one-based index on that page, joined by an
 * underscore.
 */
using UnityEngine;
using EduUtils.Interface.VirtualRevista.Areas.Internal;

[CreateAssetMenu(fileName = "VirutalBookMetadadaGenerator", menuName = "ScriptableObjects/VirtualBookMetadataGenerator", order = 1)]
public class VirtualBookMetadataGenerator : AbstractMetadataGenerator
{
    public override string Generate(DrawnArea area, int leftPageNumber, int indexOnPage)
    {
        // A non-left area belongs to the page after the left one: left page 12, index 0 gives
        // "13_1".
        int pageNumberOnBook = area.Side == DrawnArea.EInAreaSide.AREA_LEFT ? leftPageNumber : leftPageNumber + 1;
        
        return string.Format("{0}_{1}", pageNumberOnBook, indexOnPage + 1);
    }

    public override void Reset()
    {
    
    }
}
