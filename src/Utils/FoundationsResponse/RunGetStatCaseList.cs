/*
 * Response objects returned to the client, each a plain set of auto-properties derived from
 * ClientDtoResponse (BriefVisualUnitInfo has no base class) with no logic of their own, so whoever
 * fills them keeps their values consistent. RunGetStatCaseList pairs rendered HTML fragments with
 * paging, sorting, chart-type and drill-through lists and a list of DTO_AP_StatCase items.
 * FinancialTransactions, CaseNotes and PatientLookup return transaction and note lists and patient
 * data, part of it as DataTable objects. GetAllVisualUnits returns a list of BriefVisualUnitInfo
 * summaries.
 */
using DataTransferObjects;
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities.Helper;
using System.Collections.Generic;
using System.Data;

namespace ValtaTo.BusinessLayer.Utils.FoundationsResponse
{
    public class RunGetStatCaseList : ClientDtoResponse
    {

        public string formAsHtml { get; set; }
        public DTO_VisualUnit vuDetails { get; set; }
        public string dataDisplayAsHtml { get; set; }

        public string actionsDisplayAsHtml { get; set; }
        public string paramsActionsDisplayAsHtml { get; set; }
        public int totalRows { get; set; }
        public VisualUnitViewerType viewerType { get; set; }

        //Needed for Pagination
        public int pageNumber { get; set; }
        public int pageSize { get; set; }
        public int totalPages { get; set; }

        public bool isSingleVU { get; set; }
        public string chartVariationType { get; set; }

        public List<VisualUnitViewerType> availableChartTypes { get; set; }
        public List<DrillThruDP> drillThruDPList { get; set; }
        public List<SortColDP> sortColumnList { get; set; }
        /// <summary>
        /// Sort column and order are free strings with no validation here, while sortColumnList
        /// carries the column choices as SortColDP items.
        /// </summary>
        public string sortColumn { get; set; }
        public string sortOrder { get; set; }
        public bool userSpecific { get; set; }

        public List<DTO_AP_StatCase> caselist { get; set; }

        public List<string> permittedsitelist { get; set; }
        public bool AllowStatPortal { get; set; }


    }

    public class FinancialTransactions : ClientDtoResponse
    {
        public List<DTO_FinancialTransaction> ft { get; set; }
    }

    public class CaseNotes : ClientDtoResponse
    {
        public List<DTO_CaseNote> cn { get; set; }
    }

    public class PatientLookup : ClientDtoResponse
    {
        public int patientkey { get; set; }
        public int contextkey { get; set; }
        public string patientDataAsHtml { get; set; }
        public string pt { get; set; }
        public List<int> procedurekeys { get; set; }
        /// <summary>
        /// The System.Data DataTable properties hold rows whose columns are read by name or index
        /// rather than through typed members, so a renamed column is not caught at compile time.
        /// </summary>
        public System.Data.DataTable procedurelist { get; set; }
        public string procedures { get; set; }
        public System.Data.DataTable workflow { get; set; }
        public System.Data.DataTable clinical { get; set; }
        public System.Data.DataTable staff { get; set; }
        public System.Data.DataTable inventory { get; set; }
        public System.Data.DataTable vitalsigns { get; set; }
        public List<string> allowedtransactiontypes { get; set; }
        public List<DTO_FinancialTransaction> ft { get; set; }
        public List<string> allowednotetypes { get; set; }
        public List<DTO_CaseNote> notes { get; set; }
    }
    public class GetAllVisualUnits : ClientDtoResponse
    {
        public List<BriefVisualUnitInfo> visualUnitInfo { get; set; }
    }
    public class BriefVisualUnitInfo
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int userId { get; set; }
        public string createdBy { get; set; }
        /// <summary>
        /// Both timestamps are stored as strings, so their format is whatever the producing code
        /// writes.
        /// </summary>
        public string createdOn { get; set; }
        public string lastUpdatedOn { get; set; }
        public bool isSummary { get; set; }
        public int privacyLock { get; set; }
        public int updatedByUserId { get; set; }
        public string updatedByUserName { get; set; }
        /// <summary>
        /// viewerType is a plain int here, unlike the VisualUnitViewerType property on
        /// RunGetStatCaseList, so any conversion between the two happens outside these classes.
        /// </summary>
        public int viewerType { get; set; }
    }
}
