/*
 * Sets up a TAGraphControl to plot point data as described by one graph entry of a
 * PointDataDefinition, chosen by GraphIndex. InitializeGraph applies either the waveform or the
 * XY-plot layout; both configure axes, manual curve colours and legend, and make the graph
 * display-only. It then re-registers the optional idle-time delayed update. SetCurveOnGraph puts a
 * results matrix on the graph as its single curve, and CopyVariablesToGraph assigns the
 * definition's variable ids to the X axis and four Y axes. GraphIndex must be set before these
 * calls, since each one looks its graph definition up by that index. The static members read or
 * change the manual colour and line width of curves 0 and 1 on any graph.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.Definitions;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Capabilities;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.InstrumentGeneralUI
{
    public class PointGraphHelper
    {
        private TAGraphControl Graph { get; set; }

        public PointGraphHelper(TAGraphControl graph)
        {
            CheckParameter.ForNull(graph, "The graph must be defined");
            Graph = graph;
        }

        /// <summary>
        /// Index passed to GetGraphDefinition by every instance method; it defaults to 0.
        /// </summary>
        public int GraphIndex { get; set; }

        public void InitializeGraph(PointDataDefinition definitions)
        {
            PointDataGraphDefinition graphDef = definitions.GetGraphDefinition(GraphIndex);

            if (graphDef.IsWaveform)
            {
                InitializeWaveFormGraph(graphDef);
            }
            else
            {
                InitializeXyPlotGraph(graphDef);
            }

            // Removes any earlier idle registration before registering again under the new
            // UseDelayedUpdate setting, so switching it off also stops the callback.
            DisconnectDelayedUpdate();

            Graph.DelayedUpdateEnabled = definitions.UseDelayedUpdate;

            ConnectDelayedUpdate();

            // Applied after the type-specific setup, so bound markers and the title stay hidden
            // for both waveform and XY plots.
            Graph.WhatToDraw.Set(DrawingPart.XLeftBound, false);
            Graph.WhatToDraw.Set(DrawingPart.YLowerBound, false);
            Graph.WhatToDraw.Set(DrawingPart.YUpperBound, false);
            Graph.Title.Visible = false;
        }

        /// <summary>
        /// Replaces all curves with the given matrix. When the definition has no variables for this
        /// graph (or is null), the first five matrix variables are spread over the axes: variable 0
        /// to X and variables 1 to 4 to YAxes[0] to YAxes[3]; with three variables, for example, X
        /// gets 0, YAxes[0] gets 1 and YAxes[1] gets 2.
        /// </summary>
        public void SetCurveOnGraph(ResultsMatrix resultsMatrix, PointDataDefinition definition)
        {
            Graph.Curves.RemoveAll();

            if (!AnyVariablesDefinedForGraph(definition))
            {
                for (int i = 0; i < resultsMatrix.VariableCount && i < 5; ++i)
                {
                    if (i == 0)
                    {
                        Graph.AxisX1.DisplayedVariables.Add(resultsMatrix.GetVariable(i));
                    }
                    else
                    {
                        Graph.YAxes[i - 1].DisplayedVariables.Add(resultsMatrix.GetVariable(i));
                    }
                }
            }

            Graph.Curves.Add(resultsMatrix, GraphCurveSelectionType.Curve, GraphCurveMoveType.VerticalAndHorizontal);
            // The curve is added selectable, and its selection is then turned off so the user
            // cannot pick it.
            Graph.Curves[0].SelectionType = GraphCurveSelectionType.Nothing;
        }

        /// <summary>
        /// Each axis is cleared first, so a null or empty list in the definition leaves that axis
        /// without variables.
        /// </summary>
        public void CopyVariablesToGraph(PointDataDefinition dataDefinitions)
        {
            PointDataGraphDefinition graphDefinition = dataDefinitions.GetGraphDefinition(GraphIndex);

            CopyVariablesToAxis(Graph.AxisX1, graphDefinition.XVariables);
            CopyVariablesToAxis(Graph.AxisY1, graphDefinition.GetYVariables(0));
            CopyVariablesToAxis(Graph.AxisY2, graphDefinition.GetYVariables(1));
            CopyVariablesToAxis(Graph.AxisY3, graphDefinition.GetYVariables(2));
            CopyVariablesToAxis(Graph.AxisY4, graphDefinition.GetYVariables(3));
        }

        /// <summary>
        /// Registers only when the graph already has DelayedUpdateEnabled set, passing 6 and a
        /// one-second TimeSpan to the idle scheduler.
        /// </summary>
        public void ConnectDelayedUpdate()
        {
            if (Graph.DelayedUpdateEnabled)
            {
                MainApp.App.IdleScheduler.AddClientForIdleProcessing(6, new TimeSpan(0, 0, 1), OnDelayedUpdate);
            }
        }

        /// <summary>
        /// Unconditional, so it also removes a registration made before delayed update was switched
        /// off.
        /// </summary>
        public void DisconnectDelayedUpdate()
        {
            MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnDelayedUpdate);
        }

        private void OnDelayedUpdate(object sender, EventArgs e)
        {
            Graph.OnDelayedUpdate();
        }

        /// <summary>
        /// doShowToolTip is never passed here, so the border is always Fixed3D. Axis labels and
        /// ticks are hidden for waveforms, and the title is positioned even though it stays hidden.
        /// </summary>
        private void InitializeWaveFormGraph(PointDataGraphDefinition graphDefinition, bool doShowToolTip = false)
        {
            if (!doShowToolTip)
                ((System.Windows.Forms.UserControl)Graph).BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            Graph.BorderCurvesArea = CurvesBorderStyle.Rectangle;

            InitializeAxes(graphDefinition);
            InitializeGraphWhatToDraw(false, false);
            GraphDisallowInterraction();

            Graph.Title.Visible = false;
            Graph.Title.XPosition = XDisplayPosition.Center;
            Graph.Title.YPosition = YDisplayPosition.Above;
            Graph.Title.BorderStyle = CommonComponents.Graph.BorderStyle.None;

            InitializeCurveSettings(graphDefinition);

            Graph.Legend.Visible = graphDefinition.ShowLegend;
            Graph.Legend.Font.Size = 8;
        }

        /// <summary>
        /// Unlike the waveform path, axis titles are drawn and the ticks follow DoDisplayTicksY.
        /// </summary>
        private void InitializeXyPlotGraph(PointDataGraphDefinition graphDefinition, bool doShowToolTip = false)
        {
            if (!doShowToolTip)
                ((System.Windows.Forms.UserControl)Graph).BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            else
                Graph.BackgroundStyle = BackgroundStyle.Transparent;

            Graph.BorderCurvesArea = CurvesBorderStyle.Rectangle;
            InitializeGraphWhatToDraw(true, graphDefinition.DoDisplayTicksY);
            InitializeAxes(graphDefinition);
            // InitializeAxes has just set AutoSizeAxes to false with fixed axis sizes; turning it
            // back on here means XY plots size their axes automatically, while waveforms keep the
            // fixed sizes.
            Graph.AutoSizeAxes = true;
            GraphDisallowInterraction();

            Graph.Title.Visible = false;
            InitializeCurveSettings(graphDefinition);

            Graph.Legend.Visible = graphDefinition.ShowLegend;
            Graph.Legend.Font.Size = 8;
        }

        /// <summary>
        /// Turns off automatic styles and gives each colour slot in the definition a thin solid
        /// line, continuous or not as the definition says; PreventReplaceSettings then keeps these
        /// manual settings in place.
        /// </summary>
        private void InitializeCurveSettings(PointDataGraphDefinition graphDefinition)
        {
            Graph.CurvesDisplaySettings.AutoGenerateStyle = false;
            ICurvesManualSettings manualSettings = Graph.CurvesDisplaySettings as ICurvesManualSettings;
            CheckParameter.ForNull(manualSettings, null);

            if (manualSettings != null)
            {
                for (int i = 0; i < graphDefinition.CurveColorCount; ++i)
                {
                    manualSettings.SetManualSettings(i, new CurveSettings(graphDefinition.GetCurveColor(i), -1, -1, LineSettings.ThinSolid, graphDefinition.IsContinuousCurve));
                }
            }

            Graph.CurvesDisplaySettings.PreventReplaceSettings = true;
        }

        /// <summary>
        /// Gives all four Y axes the same width and both X axes the same height from the
        /// definition.
        /// </summary>
        private void InitializeAxisLayout(PointDataGraphDefinition graphDefinition)
        {
            Graph.AutoSizeAxes = false;

            Graph.GraphLayout.SetYAxisWidth(0, graphDefinition.YAxisWidth);
            Graph.GraphLayout.SetYAxisWidth(1, graphDefinition.YAxisWidth);
            Graph.GraphLayout.SetYAxisWidth(2, graphDefinition.YAxisWidth);
            Graph.GraphLayout.SetYAxisWidth(3, graphDefinition.YAxisWidth);
            Graph.GraphLayout.SetXAxisHeight(0, graphDefinition.XAxisHeight);
            Graph.GraphLayout.SetXAxisHeight(1, graphDefinition.XAxisHeight);
            Graph.GraphLayout.AxisToLabelSpacing = graphDefinition.AxisToLabelSpacing;
        }

        /// <summary>
        /// X and every Y axis share one scaling mode; the layout is set last, after the label font.
        /// </summary>
        private void InitializeAxes(PointDataGraphDefinition graphDefinition)
        {
            AxisScalingMode scalingMode = GetAxisScalingMode(graphDefinition);

            InitializeXAxis(graphDefinition, scalingMode);

            foreach (IAxis yAxis in Graph.YAxes)
            {
                InitializeYAxis(graphDefinition, scalingMode, yAxis);
            }

            Graph.AxesCommonSettings.LabelFont = new FontSettings("Arial", 10);
            InitializeAxisLayout(graphDefinition);
        }

        /// <summary>
        /// Any mode other than Linear or XYPlotNumeric falls back to AutoScale.
        /// </summary>
        private static AxisScalingMode GetAxisScalingMode(PointDataGraphDefinition graphDefinition)
        {
            AxisScalingMode scalingMode;
            switch (graphDefinition.AxisScalingMode)
            {
                case PointGraphScalingMode.Linear:
                    scalingMode = AxisScalingMode.Linear;
                    break;
                case PointGraphScalingMode.XYPlotNumeric:
                    scalingMode = AxisScalingMode.XYPlotNumeric;
                    break;
                default:
                    scalingMode = AxisScalingMode.AutoScale;
                    break;
            }
            return scalingMode;
        }

        /// <summary>
        /// With DisplayYAxisAtValue the axis line is drawn full at YAxisAtValue; otherwise the
        /// normal style is used. Sub-ticks are always turned off.
        /// </summary>
        private static void InitializeYAxis(PointDataGraphDefinition graphDefinition, AxisScalingMode scalingMode, IAxis yAxis)
        {
            SetYScale(graphDefinition, scalingMode, yAxis);

            if (graphDefinition.DisplayYAxisAtValue)
            {
                yAxis.Line.Style = GraphLineStyle.Full;
                yAxis.Line.DisplayLineAtValue = true;
                yAxis.Line.LineAtValue = graphDefinition.YAxisAtValue;
            }
            else
            {
                yAxis.Line.Style = GraphLineStyle.Normal;
            }

            yAxis.TickMarkPresentation.LabelStyle = graphDefinition.DoDisplayTicksY ? TickLabelStyle.Normal : TickLabelStyle.NoTick;
            yAxis.TickMarkCalculation.LinearSubTickIntervalCount = 0;
        }

        /// <summary>
        /// A manual range is set only when FixedRangeY is true; otherwise the existing manual-scale
        /// setting is left as it was.
        /// </summary>
        private static void SetYScale(PointDataGraphDefinition graphDefinition, AxisScalingMode scalingMode, IAxis yAxis)
        {
            yAxis.Scaling.AutoScalingMode = scalingMode;
            yAxis.Scaling.NormalizedScale = graphDefinition.NormalizeData;

            if (graphDefinition.FixedRangeY)
            {
                yAxis.Scaling.IsManualScale = true;
                yAxis.Scaling.ManualRange = new DoubleRange(graphDefinition.MinY, graphDefinition.MaxY);
            }
        }

        /// <summary>
        /// X tick labels are always hidden, whatever DoDisplayTicksY says; ticks point outwards.
        /// </summary>
        private void InitializeXAxis(PointDataGraphDefinition graphDefinition, AxisScalingMode scalingMode)
        {
            Graph.AxisX1.Line.DisplayLineAtValue = graphDefinition.DisplayXAxisAtValue;
            Graph.AxisX1.Line.LineAtValue = graphDefinition.XAxisAtValue;

            Graph.AxisX1.Scaling.AutoScalingMode = scalingMode;
            Graph.AxisX1.Scaling.NormalizedScale = graphDefinition.NormalizeData;
            Graph.AxisX1.TickMarkPresentation.LabelStyle = TickLabelStyle.NoTick;
            Graph.AxisX1.TickMarkPresentation.Style = TickMarkStyle.Outside;
        }

        /// <summary>
        /// Blocks selection of the listed parts and removes every capability and command, which
        /// leaves the graph display-only.
        /// </summary>
        private void GraphDisallowInterraction()
        {
            Graph.WhatCanBeSelected.Set(DrawingPart.None, false);
            Graph.WhatCanBeSelected.Set(DrawingPart.Date, false);
            Graph.WhatCanBeSelected.Set(DrawingPart.Legend, false);
            Graph.WhatCanBeSelected.Set(DrawingPart.GraphZoomRectangle, false);

            Graph.Capabilities.AllAllowed = false;
            Graph.Capabilities.ClearCommands();
            Graph.Capabilities.AllowListedCommands = ListedCommands.None;
        }

        private void InitializeGraphWhatToDraw(bool showAxisLabel, bool showTicks)
        {
            Graph.WhatToDraw.Set(DrawingPart.AxisTitle, showAxisLabel);
            Graph.WhatToDraw.Set(DrawingPart.YAxisTick, showTicks);
            Graph.WhatToDraw.Set(DrawingPart.XAxisTick, showTicks);
            Graph.WhatToDraw.Set(DrawingPart.CurvesAcquisitionTime, false);
            Graph.WhatToDraw.Set(DrawingPart.SoftwareErrors, false);
        }

        private void CopyVariablesToAxis(IAxis axis, List<Guid> variables)
        {
            axis.DisplayedVariables.Clear();

            if (variables != null && variables.Count > 0)
            {
                foreach (Guid variable in variables)
                {
                    axis.DisplayedVariables.Add(variable);
                }
            }
        }

        /// <summary>
        /// A null definition counts as having no variables. The X list is checked first, then the
        /// four Y lists, stopping at the first one that is non-empty.
        /// </summary>
        public bool AnyVariablesDefinedForGraph(PointDataDefinition definition)
        {
            bool someVariablesDefined = false;

            if (definition != null)
            {
                PointDataGraphDefinition graphDefinition = definition.GetGraphDefinition(GraphIndex);

                if (AnyVariablesDefined(graphDefinition.XVariables))
                {
                    someVariablesDefined = true;
                }
                else
                {
                    for (int yIndex = 0; yIndex < 4; yIndex++)
                    {
                        if (AnyVariablesDefined(graphDefinition.GetYVariables(yIndex)))
                        {
                            someVariablesDefined = true;
                            break;
                        }
                    }
                }
            }

            return someVariablesDefined;
        }

        private bool AnyVariablesDefined(List<Guid> variables)
        {
            return variables != null && variables.Count > 0;
        }

        #region CurveColor

        /// <summary>
        /// Only indices 0 and 1 are allowed; if the display settings do not support manual
        /// settings, black is returned.
        /// </summary>
        public static Color GetCurveColor(int index, TAGraphControl graph)
        {
            CheckParameter.ForOutOfRange(index, 0, 1, "curve color index");
            ICurvesManualSettings manualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
            CheckParameter.ForNull(manualSettings, null);

            return manualSettings != null ? manualSettings.GetManualSettings(index).Color : Color.Black;
        }

        public static void SetCurveColor(int index, Color color, TAGraphControl graph)
        {
            CheckParameter.ForOutOfRange(index, 0, 1, "curve color index");
            ICurvesManualSettings manualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
            CheckParameter.ForNull(manualSettings, null);

            if (manualSettings != null)
            {
                manualSettings.SetManualColor(index, color);
            }
        }

        /// <summary>
        /// Falls back to a width of 1 when the display settings do not support manual settings.
        /// </summary>
        public static int GetCurveThickness(int index, TAGraphControl graph)
        {
            CheckParameter.ForOutOfRange(index, 0, 1, "curve thickness index");
            ICurvesManualSettings manualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
            CheckParameter.ForNull(manualSettings, null);
            return manualSettings != null ? manualSettings.GetManualSettings(index).LineStyle.Width : 1;
        }

        /// <summary>
        /// Keeps the curve's current line style and replaces only its width.
        /// </summary>
        public static void SetCurveThickness(int index, int lineThickness, TAGraphControl graph)
        {
            CheckParameter.ForOutOfRange(index, 0, 1, "curve thickness index");
            ICurvesManualSettings manualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
            CheckParameter.ForNull(manualSettings, null);

            if (manualSettings != null)
            {
                manualSettings.SetManualLineStyle(index, new LineSettings(manualSettings.GetManualSettings(index).LineStyle.LineStyle, lineThickness));
            }
        }

        #endregion
    }

    /// <summary>
    /// Options for what a point graph title shows.
    /// </summary>
    public enum PointGraphTitleType
    {
        None,
        PointNumber,
        TimeStamp
    }
}
