/*
 * Carries one page of active-panel output: the form and data as HTML, paging and sort state,
 * per-cell drill-through points, chart type options, and several lists of the sites the user may
 * see. Like the other responses it only holds values, and its lists stay null until assigned.
 */
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities.Helper;
using System.Collections.Generic;

namespace ValtaTo.BusinessLayer.Utils.FoundationsResponse
{
    public class RunActivePanel : ClientDtoResponse
    {
        public string formAsHtml { get; set; }
        public DTO_VisualUnit vuDetails { get; set; }
        public string dataDisplayAsHtml { get; set; }
        public string actionsDisplayAsHtml { get; set; }
        public string paramsActionsDisplayAsHtml { get; set; }
        public int totalRows { get; set; }
        public VisualUnitViewerType viewerType { get; set; }

        /// <summary>
        /// pageNumber, pageSize, totalPages and totalRows are independent fields, so whoever fills
        /// them must keep totalPages consistent with totalRows and pageSize.
        /// </summary>
        public int pageNumber { get; set; }
        public int pageSize { get; set; }
        public int totalPages { get; set; }
        public bool isSingleVU { get; set; }

        public string chartVariationType { get; set; }

        public List<VisualUnitViewerType> availableChartTypes { get; set; }

        public List<DrillThruDP> drillThruDPList { get; set; }

        public List<SortColDP> sortColumnList { get; set; }

        /// <summary>
        /// sortColumn and sortOrder are free strings, and no set of allowed values is checked here.
        /// </summary>
        public string sortColumn { get; set; }

        public string sortOrder { get; set; }

        public bool userSpecific { get; set; }

        /// <summary>
        /// These permitted-site lists are separate, and nothing here ties an entry in one to the
        /// same position in another or requires equal lengths.
        /// </summary>
        public List<string> permittedsitelist { get; set; }
        public List<int> permittedsitekeylist { get; set; }
        public List<string> permittedsitecodes { get; set; }

        public List<string> permittedsitecasetypes { get; set; }

        public List<string> permittedsitecernerlist { get; set; }

        public List<string> permittedcernersitePrefix { get; set; }

        public List<string> permittedVistaSitecodes { get; set; }
        
        public bool AllowStatPortal { get; set; }
    }
}
