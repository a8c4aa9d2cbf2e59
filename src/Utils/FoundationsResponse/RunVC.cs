/*
 * Groups the pieces of a chart response. RunVisualUnitChart sits at the top. It points to a
 * ChartData for axes and series, to ChartFilter entries for the applied filters, and to
 * DrillThruDP values. Each DrillThruDP ties a cell, by cellId, to a set of DrillThruDimDP entries.
 * Every type here is a settable property bag with no logic, so nothing checks that related fields
 * agree, and each list stays null until a caller assigns it.
 */
using ValtaTo.DataTransferObjects;
using ValtaTo.Utilities.Helper;
using System.Collections.Generic;

namespace ValtaTo.BusinessLayer.Utils.FoundationsResponse
{
    public class RunVisualUnitChart : ClientDtoResponse
    {
        public bool displayChart { get; set; }
        public DTO_VisualUnit vuDetails { get; set; }
        public string actionsDisplayAsHtml { get; set; }
        public string paramsActionsDisplayAsHtml { get; set; }
        public int totalRows { get; set; }
        public VisualUnitViewerType viewerType { get; set; }

        public List<VisualUnitViewerType> availableChartTypes { get; set; }

        public string chartVariationType { get; set; }
        public ChartData chartData { get; set; }
        public string exportChartFullUrl { get; set; }
        public string maxCategoriesMessage { get; set; }
        /// <summary>
        /// filterList and filterListAsHtml describe filters in two forms, but they are set
        /// independently and nothing here keeps them in step.
        /// </summary>
        public List<ChartFilter> filterList { get; set; }
        public string filterListAsHtml { get; set; }
        public List<DrillThruDP> drillThruDPList { get; set; }
        public DTO_ChartSwitch chartSwitch { get; set; }
        public DTO_ChartSettings chartSettings { get; set; }

        public bool isHeatmap { get; set; }

        public string sqlString { get; set; }

        public List<double> heatmapRange { get; set; }

        public bool enable3dView { get; set; }
        public int SnapshotCount { get; set; }

        /// <summary>
        /// drilldownDP and drillThruDP share the DrillThruDP type, and the caller decides which one
        /// is filled.
        /// </summary>
        public DrillThruDP drilldownDP { get; set; }

        public DrillThruDP drillThruDP { get; set; }

        public List<DTO_VisualUnitDetail> pastDrillThruVUD { get; set; }


    }

    public class ChartData
    {
        public string legendTitle { get; set; }
        public ChartDataXAxis xAxis { get; set; }
        public ChartDataYAxis yAxis { get; set; }
        public List<ChartDataSeries> dataSeries { get; set; }

        /// <summary>
        /// The parent's isHeatmap flag sits beside this list, but nothing in these classes links
        /// the flag to whether heatmapJSON or dataSeries is filled.
        /// </summary>
        public List<HeatMapDataSeries> heatmapJSON { get; set; }

    }

    public class ChartDataXAxis
    {
        public string title { get; set; }
        public List<string> category { get; set; }
    }

    public class ChartDataYAxis
    {
        public string title { get; set; }
    }

    /// <summary>
    /// A series can carry its points as plain numbers in data, as Scatterdata points with an index
    /// and a dimension, or as ColumnGroup values tagged with a stack label; any of the three lists
    /// may be null.
    /// </summary>
    public class ChartDataSeries
    {
        public string name { get; set; }
        public HLDataType measuretype { get; set; }
        public List<double> data { get; set; }
        public List<Scatterdata> Scatterdata { get; set; }
        public List<ColumnGroup> dataColGrp { get; set; }
    }

    public class HeatMapDataSeries
    {
        public string key { get; set; }
        public string name { get; set; }
        public double value { get; set; }

        public double dischargeCount { get; set; }
        public double meanLOS { get; set; }
    }

    public class Scatterdata
    {
        public double index { get; set; }
        public double value { get; set; }
        public string dimension { get; set; }
        public string dimensionName { get; set; }
    }

    public class ColumnGroup
    {

        public double val { get; set; }
        public string stack { get;set; }
    }

    public class SortColDP
    {
        public string cellId { get; set; }
        public string sortColName { get; set; }
    }

    /// <summary>
    /// sortColumns uses the same element type as DrillThruVisualUnitWithId.SortColumns, so one
    /// column list can be passed between the two.
    /// </summary>
    public class DrillThruDP
    {
        public string cellId { get; set; }
        public int meId { get; set; }
        public int vuDeId { get; set; }
        public List<DrillThruDimDP> dimDPs { get; set; }
        public int vuId { get; set; }

        public List<DTO_MetadataDrillThruColumn> sortColumns { get; set; }
    }

    /// <summary>
    /// This cellId and the cellId inside drillThruDP are separate fields, and no code here keeps
    /// them equal.
    /// </summary>
    public class DTO_TableCell
    {
        public string value { get; set; }
        public string classes { get; set; }
        public string cellId { get; set; }
        public DrillThruDP drillThruDP { get; set; }
    }

    public class DrillThruDimDP
    {
        public int mdId { get; set; }
        public int mdBId { get; set; }
        public string val { get; set; }
        public int drill { get; set; }
    }

    /// <summary>
    /// Each filter value is held in single and list form, both raw and for display, next to the
    /// visual-unit detail it applies to; the caller decides which form it fills.
    /// </summary>
    public class ChartFilter
    {
        public DTO_VisualUnitDetail filterVUDetail { get; set; }
        public string rawValue { get; set; }
        public List<string> rawValueList { get; set; }

        public string displayValue { get; set; }
        public List<string> displayValueList { get; set; }
    }
}
