/*
 * Request to run a stored visual unit identified by dashboard, unit and temporary unit ids,
 * carrying paging, sort, grand-total and table settings together with engine, caller,
 * query-building and drill-down inputs. It is a property bag derived from ClientDtoRequest with no
 * logic.
 */
using DataTransferObjects;
using ValtaTo.BusinessLayer.Utils.FoundationsResponse;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities.Helper;

namespace ValtaTo.BusinessLayer.Utils.FoundationsRequest
{
    public class RunVisualUnitWithId : ClientDtoRequest
    {
        public int dashBoardId { get; set; }
        public int visualUnitId { get; set; }
        public int tempVisualUnitId { get; set; }
        public int pageSize { get; set; }
        public int pageNumber { get; set; }
        public int viewerType { get; set; }
        public bool grandTotal { get; set; }
        public string sortColumn { get; set; }
        public string sortOrder { get; set; }
        /// <summary>
        /// forceRefresh is an int, not a bool, so any nonzero meaning is set by the code that reads
        /// it.
        /// </summary>
        public int forceRefresh { get; set; }
        public string reasonForCall { get; set; }
        public DTO_TableSettings tableSettings { get; set; }
        public bool viewerTypeChanged { get; set; }
        /// <summary>
        /// The null initializer matches the default for a string property.
        /// </summary>
        public string EngineType { get; set; } = null;
        public string callerType { get; set; }
        public bool IsReportFailed { get; set; }
        public bool BuildQuery { get; set; }
        public string sqlString { get; set; }
        public int totalRows { get; set; }
        public DrillThruDP drilldownDP { get; set; }
    }
}
