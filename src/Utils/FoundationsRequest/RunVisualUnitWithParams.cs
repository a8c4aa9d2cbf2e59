/*
 * Request to run a visual unit whose definition travels with the call in visualUnitDef, next to
 * the dashboard and unit ids, paging, viewer type, grand-total flag, sort and table settings. It
 * holds no logic.
 */
using DataTransferObjects;
using ValtaTo.DataTransferObjects;

namespace ValtaTo.BusinessLayer.Utils.FoundationsRequest
{
    public class RunVisualUnitWithParams : ClientDtoRequest
    {
        public int dashBoardId { get; set; }
        public int visualUnitId { get; set; }
        public int tempVisualUnitId { get; set; }
        public int pageSize { get; set; }
        public int pageNumber { get; set; }
        public int viewerType { get; set; }
        public DTO_VisualUnit visualUnitDef { get; set; }
        public bool grandTotal { get; set; }
        public string sortColumn { get; set; }
        public string sortOrder { get; set; }
        public DTO_TableSettings tableSettings { get; set; }
    }
}
