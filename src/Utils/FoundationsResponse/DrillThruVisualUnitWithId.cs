/*
 * Describes a drill-through result. It holds the rows as HTML and as a dictionary, a row count,
 * the active and available sort columns, search inputs and past drill steps. A set of allow flags
 * marks which actions are permitted. It holds no logic, so the flags default to false and every
 * list and dictionary to null unless set.
 */
using ValtaTo.DataTransferObjects;
using System.Collections.Generic;

namespace ValtaTo.BusinessLayer.Utils.FoundationsResponse
{
    public class DrillThruVisualUnitWithId : ClientDtoResponse
    {
        public int rowCount { get; set; }
        public int drillThruSetId { get; set; }
        public string drillThruDataAsHtml { get; set; }
        public string drillThruInfoAsHtml { get; set; }
        public string drillThruSetAsHtml { get; set; }
        public bool allowAssignDrillView { get; set; }
        public bool allowDataExport { get; set; }
        public bool allowPatientLookup { get; set; }
        public bool allowDataFix { get; set; }
        public bool allowUserNote { get; set; }
        public bool allowActivePanel { get; set; }
        public bool allowCreateDrillThruSet { get; set; }
        /// <summary>
        /// Both dictionaries map string keys to untyped values, so the receiver must know what each
        /// key holds.
        /// </summary>
        public Dictionary<string, object> drillThroughDataAsJSON { get; set; }
        public Dictionary<string, object> renderMetadata { get; set; }
        public string DrillthruQuery { get; set; }
        public List<SearchColumnValues> InputSearchList { get; set; }
        /// <summary>
        /// SortColumns and SortableColumns share one element type, and nothing here requires the
        /// first to be a subset of the second.
        /// </summary>
        public List<DTO_MetadataDrillThruColumn> SortColumns { get; set; }
        public List<DTO_MetadataDrillThruColumn> SortableColumns { get; set; }
        public int DisplayTotalpages { get; set; }
        public bool RevisitDrillthru { get; set; }
        public bool ishelprequest { get; set; }
        public string cellValue { get; set; }
        public string currentClickedMeasure { get; set; }

        public List<DTO_DrillThruSetForPresentation> DrillThruSets { get; set; }

        public List<KeyValuePair<string, string>> DrillThruInfo { get; set; }

        public List<DTO_VisualUnitDetail> pastDrillThruVUD { get; set; }
    }
}
