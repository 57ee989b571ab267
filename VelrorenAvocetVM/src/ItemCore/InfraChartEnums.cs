using System;

namespace Velroren.AvocetVM.ItemCore
{
    /// <summary>
    /// Interval unit of a chart axis
    /// </summary>
    public enum InfraAxisIntervalType
    {
        /// <summary>
        /// NotSet, at 0, is the default for an unassigned interval.
        /// </summary>
        NotSet,
        Milliseconds,
        Seconds,
        Minutes,
        Hours,
        Days,
        Weeks,
        Months,
        Years
    }

    /// <summary>
    /// Kind of chart to draw
    /// </summary>
    public enum InfraChartType
    {
        /// <summary>
        /// Member order sets each value, so reordering changes any stored number.
        /// </summary>
        StepLineChart,
        StepAreaChart,
        LineChart,
        SplineChart,
        AreaChart,
        SplineAreaChart,
        StackLineChart,
        StackSplineChart,
        StackAreaChart,
        StackSplineAreaChart,
        ColumnChart,
        StackColumnChart,
        BarChart,
        StackBarChart,
        RadarChart,
        PieChart,
        DoughnutChart,
        ParetoChart,
        ScatterChart,
        PolarChart,
        ProbabilityChart,
        BubbleChart
    }

    /// <summary>
    /// How missing values are plotted
    /// </summary>
    public enum InfraNullHandling
    {
        /// <summary>
        /// Zero draws gaps at 0, DontPlot leaves them out, InterpolateSimple fills them.
        /// </summary>
        Zero,
        DontPlot,
        InterpolateSimple
    }

    /// <summary>
    /// Symbol drawn at the data points
    /// </summary>
    public enum InfraSymbolIcon
    {
        Character,
        Random,
        Plus,
        X,
        Triangle,
        Square,
        Circle,
        Diamond,
        UpsideDownTriangle,
        None
    }

    /// <summary>
    /// Size of the symbol drawn at the data points
    /// </summary>
    public enum InfraSymbolIconSize
    {
        /// <summary>
        /// Explicit values are used, apparently as point sizes; Auto is -1 so it cannot be mistaken
        /// for a size.
        /// </summary>
        Auto = -1,
        Small = 5,
        Medium = 11,
        Large = 17
    }
}
