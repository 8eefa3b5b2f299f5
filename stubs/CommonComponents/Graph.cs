// Stand-in for the maker's graph control (CalroVex.CommonComponents.Graph.*), a renderer: it draws
// nothing of its own and keeps every setting it is given, so that a reader or a test can see it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Capabilities;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph
{
    public enum DrawingPart
    {
        None, Date, Legend, GraphZoomRectangle, AxisTitle, XAxisTick, YAxisTick, XLeftBound, YLowerBound, YUpperBound,
        CurvesAcquisitionTime, SoftwareErrors
    }

    public enum XDisplayPosition { Left, Center, Right }

    public enum YDisplayPosition { Inside, Above }

    public enum BorderStyle { Single, None }

    public enum CurvesBorderStyle { None, Rectangle }

    public enum BackgroundStyle { Normal, Transparent }

    public class TAGraphControl : System.Windows.Forms.UserControl
    {
        public TAGraphControl()
        {
            YAxes = new IAxis[] { AxisY1, AxisY2, AxisY3, AxisY4 };
        }

        public bool DelayedUpdateEnabled { get; set; }

        public bool AutoSizeAxes { get; set; } = true;

        public DrawingParts WhatToDraw { get; } = new DrawingParts();

        public DrawingParts WhatCanBeSelected { get; } = new DrawingParts();

        public GraphTitle Title { get; } = new GraphTitle();

        public GraphCurves Curves { get; } = new GraphCurves();

        public IAxis AxisX1 { get; } = new GraphAxis();

        public IAxis AxisY1 { get; } = new GraphAxis();

        public IAxis AxisY2 { get; } = new GraphAxis();

        public IAxis AxisY3 { get; } = new GraphAxis();

        public IAxis AxisY4 { get; } = new GraphAxis();

        public IAxis[] YAxes { get; private set; }

        public CurvesBorderStyle BorderCurvesArea { get; set; }

        public BackgroundStyle BackgroundStyle { get; set; }

        public GraphLegend Legend { get; } = new GraphLegend();

        public CurvesDisplaySettings CurvesDisplaySettings { get; } = new CurvesDisplaySettings();

        public GraphLayout GraphLayout { get; } = new GraphLayout();

        public AxesCommonSettings AxesCommonSettings { get; } = new AxesCommonSettings();

        public GraphCapabilities Capabilities { get; } = new GraphCapabilities();

        public void OnDelayedUpdate()
        {
            Invalidate();
        }
    }

    /// <summary>
    /// A flag per drawing part.
    /// </summary>
    public class DrawingParts : Dictionary<DrawingPart, bool>
    {
        public void Set(DrawingPart part, bool value)
        {
            this[part] = value;
        }
    }

    public class GraphTitle
    {
        public bool Visible { get; set; } = true;

        public XDisplayPosition XPosition { get; set; }

        public YDisplayPosition YPosition { get; set; }

        public BorderStyle BorderStyle { get; set; }
    }

    public class GraphLegend
    {
        public bool Visible { get; set; }

        public FontSettings Font { get; } = new FontSettings("Arial", 10);
    }

    public class GraphLayout
    {
        public int[] YAxisWidths { get; } = new int[4];

        public int[] XAxisHeights { get; } = new int[2];

        public int AxisToLabelSpacing { get; set; }

        public void SetYAxisWidth(int axis, int width)
        {
            YAxisWidths[axis] = width;
        }

        public void SetXAxisHeight(int axis, int height)
        {
            XAxisHeights[axis] = height;
        }
    }

    public class AxesCommonSettings
    {
        public FontSettings LabelFont { get; set; }
    }
}

namespace CalroVex.CommonComponents.Graph.Axis
{
    public enum AxisScalingMode { AutoScale, Linear, XYPlotNumeric }

    public enum GraphLineStyle { Normal, Full }

    public enum TickLabelStyle { Normal, NoTick }

    public enum TickMarkStyle { Inside, Outside }

    public interface IAxis
    {
        List<Guid> DisplayedVariables { get; }

        AxisLine Line { get; }

        TickMarkPresentation TickMarkPresentation { get; }

        TickMarkCalculation TickMarkCalculation { get; }

        AxisScaling Scaling { get; }
    }

    public class GraphAxis : IAxis
    {
        public List<Guid> DisplayedVariables { get; } = new List<Guid>();

        public AxisLine Line { get; } = new AxisLine();

        public TickMarkPresentation TickMarkPresentation { get; } = new TickMarkPresentation();

        public TickMarkCalculation TickMarkCalculation { get; } = new TickMarkCalculation();

        public AxisScaling Scaling { get; } = new AxisScaling();
    }

    public class AxisLine
    {
        public GraphLineStyle Style { get; set; }

        public bool DisplayLineAtValue { get; set; }

        public double LineAtValue { get; set; }
    }

    public class TickMarkPresentation
    {
        public TickLabelStyle LabelStyle { get; set; }

        public TickMarkStyle Style { get; set; }
    }

    public class TickMarkCalculation
    {
        public int LinearSubTickIntervalCount { get; set; } = 4;
    }

    public class AxisScaling
    {
        public AxisScalingMode AutoScalingMode { get; set; }

        public bool NormalizedScale { get; set; }

        public bool IsManualScale { get; set; }

        public DoubleRange ManualRange { get; set; }
    }
}

namespace CalroVex.CommonComponents.Graph.Capabilities
{
    public enum ListedCommands { All, None }

    public class GraphCapabilities
    {
        public bool AllAllowed { get; set; } = true;

        public ListedCommands AllowListedCommands { get; set; }

        /// <summary>
        /// The commands a user can run on the graph.
        /// </summary>
        public List<string> Commands { get; } = new List<string> { "Zoom", "Copy" };

        public void ClearCommands()
        {
            Commands.Clear();
        }
    }
}

namespace CalroVex.CommonComponents.Graph.Curves
{
    public enum GraphCurveSelectionType { Nothing, Curve }

    public enum GraphCurveMoveType { None, VerticalAndHorizontal }

    public class GraphCurve
    {
        public GraphCurve(ResultsMatrix results, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType)
        {
            Results = results;
            SelectionType = selectionType;
            MoveType = moveType;
        }

        public ResultsMatrix Results { get; private set; }

        public GraphCurveSelectionType SelectionType { get; set; }

        public GraphCurveMoveType MoveType { get; set; }
    }

    public class GraphCurves : List<GraphCurve>
    {
        public void RemoveAll()
        {
            Clear();
        }

        public void Add(ResultsMatrix results, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType)
        {
            Add(new GraphCurve(results, selectionType, moveType));
        }
    }

    public class LineSettings
    {
        public LineSettings(DashStyle lineStyle, int width)
        {
            LineStyle = lineStyle;
            Width = width;
        }

        public static LineSettings ThinSolid
        {
            get { return new LineSettings(DashStyle.Solid, 1); }
        }

        public DashStyle LineStyle { get; private set; }

        public int Width { get; private set; }
    }

    public class CurveSettings
    {
        public CurveSettings(Color color, int markerStyle, int markerSize, LineSettings lineStyle, bool continuous)
        {
            Color = color;
            MarkerStyle = markerStyle;
            MarkerSize = markerSize;
            LineStyle = lineStyle;
            Continuous = continuous;
        }

        public Color Color { get; set; }

        public int MarkerStyle { get; private set; }

        public int MarkerSize { get; private set; }

        public LineSettings LineStyle { get; set; }

        public bool Continuous { get; private set; }
    }

    public interface ICurvesManualSettings
    {
        void SetManualSettings(int index, CurveSettings settings);

        CurveSettings GetManualSettings(int index);

        void SetManualColor(int index, Color color);

        void SetManualLineStyle(int index, LineSettings lineStyle);
    }

    /// <summary>
    /// Curve styles: generated, or the manual setting of each curve index, a black thin solid line
    /// until one is given.
    /// </summary>
    public class CurvesDisplaySettings : ICurvesManualSettings
    {
        private readonly Dictionary<int, CurveSettings> manualSettings = new Dictionary<int, CurveSettings>();

        public bool AutoGenerateStyle { get; set; } = true;

        public bool PreventReplaceSettings { get; set; }

        public void SetManualSettings(int index, CurveSettings settings)
        {
            manualSettings[index] = settings;
        }

        public CurveSettings GetManualSettings(int index)
        {
            if (!manualSettings.ContainsKey(index))
            {
                manualSettings[index] = new CurveSettings(Color.Black, -1, -1, LineSettings.ThinSolid, true);
            }

            return manualSettings[index];
        }

        public void SetManualColor(int index, Color color)
        {
            GetManualSettings(index).Color = color;
        }

        public void SetManualLineStyle(int index, LineSettings lineStyle)
        {
            GetManualSettings(index).LineStyle = lineStyle;
        }
    }
}
