/*
 * Drill-through request raised from a cell of a visual unit: it names the unit, temporary unit,
 * dashboard and drill-through set, and carries the cell's id, value, series and category names,
 * paging, search string and search column list, and measure details. The fields are carried as
 * set, with no logic to pick or check them.
 */
using DataTransferObjects;
using ValtaTo.BusinessLayer.Utils.FoundationsResponse;
using ValtaTo.DataTransferObjects;
using System.Collections.Generic;

namespace ValtaTo.BusinessLayer.Utils.FoundationsRequest
{
    public class DrillThruVisualUnitWithId : ClientDtoRequest
    {
        public int vuId { get; set; }
        public int vuTempId { get; set; }
        public string cellId { get; set; }
        public string cellValue { get; set; }
        public string cellValueseriesName { get; set; }
        public string cellValuecategoryName { get; set; }
        public int vudetails_viewerType { get; set; }
        public int pageSize { get; set; }
        public int pageNumber { get; set; }
        /// <summary>
        /// The type is written with the FoundationsResponse prefix, so both drillThruDP and
        /// drilldownDP use the DrillThruDP from that namespace; they are separate properties, and
        /// setting one leaves the other null.
        /// </summary>
        public FoundationsResponse.DrillThruDP drillThruDP { get; set; }
        public int drillThruSetId { get; set; }
        public int dashBoardId { get; set; }
        public string drillThruSearchString { get; set; }
        public string drillThruActionType { get; set; }
        public string callerType { get; set; }
        public string EngineType { get; set; } = null;
        public List<SearchColumnValues> InputSearchList { get; set; }
        public int TotalRows { get; set; }
        public bool isSummaryReport { get; set; }
        public string MeasureListValue { get; set; }
        public string CurrentClickedMeasure { get; set; }
        public bool ishelprequest { get; set; }
        public FoundationsResponse.DrillThruDP drilldownDP { get; set; }

        /// <summary>
        /// A list of DTO_VisualUnitDetail entries that stays null unless the caller sets it, since
        /// it has no initializer.
        /// </summary>
        public List<DTO_VisualUnitDetail> pastDrillThruVUD { get; set; }
    }
}
