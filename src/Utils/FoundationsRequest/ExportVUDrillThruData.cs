/*
 * Export request for drill-through data that repeats a subset of DrillThruVisualUnitWithId's
 * fields under the same names and types: unit ids, cell id and value, paging, drill-through data
 * point and set, dashboard, search string, search column list and engine type. It holds no logic.
 */
using DataTransferObjects;
using ValtaTo.BusinessLayer.Utils.FoundationsResponse;
using ValtaTo.DataTransferObjects;
using System.Collections.Generic;

namespace ValtaTo.BusinessLayer.Utils.FoundationsRequest
{
    public class ExportVUDrillThruData : ClientDtoRequest
    {
        public int vuId { get; set; }
        public int vuTempId { get; set; }
        public string cellId { get; set; }
        public string cellValue { get; set; }
        public int pageSize { get; set; }
        public int pageNumber { get; set; }
        public FoundationsResponse.DrillThruDP drillThruDP { get; set; }
        public int drillThruSetId { get; set; }
        public int dashBoardId { get; set; }
        public string drillThruSearchString { get; set; }
        public List<SearchColumnValues> InputSearchList { get; set; }
        public string EngineType { get; set; }
    }
}
