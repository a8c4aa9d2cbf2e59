/*
 * Reports a row count and a fileGuid string referring to the exported file.
 */
namespace ValtaTo.BusinessLayer.Utils.FoundationsResponse
{
    public class ExportVUDrillThruData : ClientDtoResponse
    {
        public int rowCount { get; set; }
        public string fileGuid { get; set; }
    }
}
