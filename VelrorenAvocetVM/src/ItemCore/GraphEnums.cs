/*
 * Declares serializable enums that describe how a graph is drawn: the series kind, the plot style,
 * the scale type, the side a scale sits on and the marker drawn at each point.
 */
using System;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// GraphType is marked obsolete, so every use of it raises a build warning that points to
	/// GraphTypeStr.
	/// </summary>
	[Obsolete("Use GraphTypeStr instead")]
    [Serializable]
    public enum GraphType
    {
        /// <summary>
        /// Unspecified is the first member, so it is the default zero value of a GraphType field.
        /// </summary>
        Unspecified,
        TimeSeries,
        NumericSeries,
        XYSeries,
        XYZSeries,
        CategorySeries,
        XYSeriesVertical,
        ErrorMarkerSeries,
        ErrorBarSeries,
        InfoStripSeries,
    }

    [Serializable]
    public enum GraphPlotType
    {
        Line,
        MarkerLine,
        Bar,
        Box,        
        FilledLine,
        StepLine,
        FilledStepLine,        
        Scatter,        
        GradientFilledLine,
        GradientFilledStepLine,        
        Point,
        DashedLine,
        ScatterMarkers,
        ScatterMarkersAndLine
    }

    [Serializable]
    public enum GraphScaleType
    {
        Linear,
        Log,
    }

    [Serializable]
    public enum GraphScaleAlign
    {
        /// <summary>
        /// Left and Right have explicit values 0 and 1, so a stored number keeps mapping to the
        /// same side.
        /// </summary>
        Left = 0,
        Right = 1
    }

    [Serializable]
    public enum GraphMarkerType
    {        
        /// <summary>
        /// None is the zero value, so an unset marker field draws no marker.
        /// </summary>
        None,
        Asterisk,
        Circle,
        Diamond,
        Hexagon,
        Pentagon,
        Plus,
        Pyramid,
        Square,
        Star,
        Triangle,       
    }
}
