// Stand-in for the maker's CalroVex.CommonComponents.Definitions: the point data definitions that
// describe how point graphs are shown.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CalroVex.CommonComponents.Definitions
{
    public enum PointGraphScalingMode
    {
        Auto,
        Linear,
        XYPlotNumeric
    }

    public class PointDataDefinition
    {
        public List<PointDataGraphDefinition> GraphDefinitions { get; } = new List<PointDataGraphDefinition>();

        public bool UseDelayedUpdate { get; set; }

        public PointDataGraphDefinition GetGraphDefinition(int index)
        {
            return GraphDefinitions[index];
        }
    }

    public class PointDataGraphDefinition
    {
        public bool IsWaveform { get; set; }

        public bool ShowLegend { get; set; }

        public bool DoDisplayTicksY { get; set; }

        public List<Color> CurveColors { get; } = new List<Color>();

        public int CurveColorCount
        {
            get { return CurveColors.Count; }
        }

        public bool IsContinuousCurve { get; set; }

        public int YAxisWidth { get; set; }

        public int XAxisHeight { get; set; }

        public int AxisToLabelSpacing { get; set; }

        public PointGraphScalingMode AxisScalingMode { get; set; }

        public bool DisplayYAxisAtValue { get; set; }

        public double YAxisAtValue { get; set; }

        public bool NormalizeData { get; set; }

        public bool FixedRangeY { get; set; }

        public double MinY { get; set; }

        public double MaxY { get; set; }

        public bool DisplayXAxisAtValue { get; set; }

        public double XAxisAtValue { get; set; }

        public List<Guid> XVariables { get; set; }

        /// <summary>
        /// The variables of Y axes 0 to 3; a null entry is an axis with none.
        /// </summary>
        public List<Guid>[] YVariables { get; } = new List<Guid>[4];

        public Color GetCurveColor(int index)
        {
            return CurveColors[index];
        }

        public List<Guid> GetYVariables(int axis)
        {
            return YVariables[axis];
        }
    }
}
