/*
 * Chart-run request that names the dashboard and visual unit and carries chart switch and chart
 * settings objects, viewer type, a 3D flag, engine and query-building inputs, a drill-down data
 * point and a list of ChartFilter entries.
 */
using DataTransferObjects;
using ValtaTo.BusinessLayer.Utils.FoundationsResponse;
using ValtaTo.DataTransferObjects;
using System.Collections.Generic;

namespace ValtaTo.BusinessLayer.Utils.FoundationsRequest
{
    public class RunVisualUnitChart : ClientDtoRequest
    {
        public int dashBoardId { get; set; }
        public int visualUnitId { get; set; }
        public int tempVisualUnitId { get; set; }
        public int viewerType { get; set; }
        public int forceRefresh { get; set; }
        public string reasonforcall { get; set; }
        public List<ChartFilter> chartFilter { get; set; }
        public DTO_ChartSwitch chartSwitch { get; set; }
        public DTO_ChartSettings chartSettings { get; set; }
        public bool viewerTypeChanged { get; set; }
        public string callerType { get; set; }
        public string EngineType { get; set; }
        public bool Is3DView { get; set; }
        public string sqlString { get; set; }
        public bool BuildQuery { get; set; }
        public DrillThruDP drilldownDP { get; set; }
    }
    /// <summary>
    /// Each ChartFilter pairs one metadata id with one filter value kept as a string, so a list of
    /// them can filter several fields at once; nothing here rejects two entries with the same
    /// metaDataId.
    /// </summary>
    public class ChartFilter
    {
        public int metaDataId { get; set; }
        public string filterValue { get; set; }
    }
}
