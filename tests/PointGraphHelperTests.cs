/*
 * Tests that PointGraphHelper configures a TAGraphControl from the PointDataGraphDefinition picked
 * by its GraphIndex. Each test edits the shared definition, calls a helper method and asserts on
 * the graph's axes, curves, capabilities and display settings. The delayed-update test runs a real
 * WinForms message loop and counts Invalidated events to observe idle redraws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.Definitions;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Capabilities;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using Xunit;

namespace CalroVex.InstrumentGeneralUI.Tests
{
    public class PointGraphHelperTests
    {
        /// <summary>
        /// Seven distinct variable ids shared by all tests; tests pick them by index and keep some
        /// unused.
        /// </summary>
        private static readonly Guid[] Variables = Enumerable.Range(0, 7).Select(i => Guid.NewGuid()).ToArray();
        private readonly TAGraphControl graph = new TAGraphControl();
        private readonly PointDataGraphDefinition graphDefinition = new PointDataGraphDefinition { YAxisWidth = 40, XAxisHeight = 30, ShowLegend = true, DoDisplayTicksY = true };
        private readonly PointDataDefinition definition = new PointDataDefinition();
        private readonly PointGraphHelper helper;

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets a fresh graph, definition and
        /// MainApp.App.
        /// </summary>
        public PointGraphHelperTests()
        {
            MainApp.App = new MainApp();
            // The default entry at index 0 makes GraphIndex = 1 meaningful: assertions only pass
            // if the helper reads graphDefinition, not the first entry.
            definition.GraphDefinitions.Add(new PointDataGraphDefinition());
            definition.GraphDefinitions.Add(graphDefinition);
            helper = new PointGraphHelper(graph) { GraphIndex = 1 };
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void InitializeGraphMakesADisplayOnlyWaveformOrXyPlot(bool isWaveform)
        {
            graphDefinition.IsWaveform = isWaveform;
            graphDefinition.CurveColors.AddRange(new[] { Color.Red, Color.Blue });

            helper.InitializeGraph(definition);

            // A waveform turns off axis auto-sizing, axis titles and Y ticks; an XY plot keeps
            // them.
            Assert.Equal(!isWaveform, graph.AutoSizeAxes);
            Assert.Equal(!isWaveform, graph.WhatToDraw[DrawingPart.AxisTitle]);
            Assert.Equal(!isWaveform, graph.WhatToDraw[DrawingPart.YAxisTick]);
            Assert.False(graph.WhatToDraw[DrawingPart.XLeftBound] || graph.WhatToDraw[DrawingPart.YUpperBound] || graph.Title.Visible);
            Assert.All(graph.WhatCanBeSelected.Values, Assert.False);
            Assert.False(graph.Capabilities.AllAllowed);
            Assert.Empty(graph.Capabilities.Commands);
            Assert.Equal(ListedCommands.None, graph.Capabilities.AllowListedCommands);
            // The single YAxisWidth of 40 is applied to all four Y axes, and XAxisHeight to both X
            // axes.
            Assert.Equal(new[] { 40, 40, 40, 40 }, graph.GraphLayout.YAxisWidths);
            Assert.Equal(new[] { 30, 30 }, graph.GraphLayout.XAxisHeights);
            Assert.Equal("Arial", graph.AxesCommonSettings.LabelFont.Name);
            // CurveColors[1] is Blue, so curve 1 gets a manual colour of Blue.
            Assert.Equal(Color.Blue, graph.CurvesDisplaySettings.GetManualSettings(1).Color);
            Assert.False(graph.CurvesDisplaySettings.AutoGenerateStyle);
            Assert.True(graph.Legend.Visible);
            Assert.Equal(8, graph.Legend.Font.Size);
        }

        [Theory]
        [InlineData(PointGraphScalingMode.Linear, AxisScalingMode.Linear)]
        [InlineData(PointGraphScalingMode.XYPlotNumeric, AxisScalingMode.XYPlotNumeric)]
        [InlineData(PointGraphScalingMode.Auto, AxisScalingMode.AutoScale)]
        public void ScalingModeReachesEveryAxis(PointGraphScalingMode mode, AxisScalingMode expected)
        {
            IAxis[] axes = graph.YAxes.Concat(new[] { graph.AxisX1 }).ToArray();
            foreach (IAxis axis in axes)
            {
                // Presets each axis to the next mode value modulo 3, which differs from expected,
                // so the assertion fails unless InitializeGraph overwrote it.
                axis.Scaling.AutoScalingMode = (AxisScalingMode)(((int)expected + 1) % 3);
            }

            graphDefinition.AxisScalingMode = mode;
            helper.InitializeGraph(definition);

            Assert.All(axes, axis => Assert.Equal(expected, axis.Scaling.AutoScalingMode));
        }

        [Fact]
        public void FixedRangeAndYAxisLineApplyOnlyWhenSet()
        {
            graphDefinition.FixedRangeY = true;
            graphDefinition.MinY = -1;
            graphDefinition.MaxY = 5;
            graphDefinition.DisplayYAxisAtValue = true;
            graphDefinition.YAxisAtValue = 2.5;
            helper.InitializeGraph(definition);

            // The fixed Y range and the line at a value are asserted on AxisY3.
            Assert.True(graph.AxisY3.Scaling.IsManualScale);
            Assert.Equal(new[] { -1.0, 5.0 }, new[] { graph.AxisY3.Scaling.ManualRange.Min, graph.AxisY3.Scaling.ManualRange.Max });
            Assert.Equal(GraphLineStyle.Full, graph.AxisY3.Line.Style);
            Assert.Equal(2.5, graph.AxisY3.Line.LineAtValue);

            // A fresh control checks the result with both flags off without inheriting the manual
            // scale and line set on the first graph.
            TAGraphControl other = new TAGraphControl();
            graphDefinition.FixedRangeY = false;
            graphDefinition.DisplayYAxisAtValue = false;
            new PointGraphHelper(other) { GraphIndex = 1 }.InitializeGraph(definition);

            Assert.False(other.AxisY3.Scaling.IsManualScale);
            Assert.False(other.AxisY3.Line.DisplayLineAtValue);
        }

        [Fact]
        public void SetCurveOnGraphShowsTheMatrixAndAssignsVariablesOnlyWhenNoneAreDefined()
        {
            ResultsMatrix matrix = new ResultsMatrix(Variables);
            graphDefinition.XVariables = new List<Guid> { Variables[6] };
            // With XVariables defined, the helper takes no variables from the matrix, and the X
            // axis stays empty.
            helper.SetCurveOnGraph(new ResultsMatrix(Variables[5]), definition);
            Assert.Empty(graph.AxisX1.DisplayedVariables);

            // With a null definition the matrix's variables are assigned: the first to X and the
            // next four to Y1 to Y4, one each. Variables[5] and [6] stay unused. Single() also
            // shows that the earlier curve was replaced.
            helper.SetCurveOnGraph(matrix, null);

            Assert.Same(matrix, graph.Curves.Single().Results);
            Assert.Equal(GraphCurveSelectionType.Nothing, graph.Curves[0].SelectionType);
            Assert.Equal(new[] { Variables[0] }, graph.AxisX1.DisplayedVariables);
            Assert.Equal(Variables.Skip(1).Take(4), graph.YAxes.Select(axis => axis.DisplayedVariables.Single()));
        }

        [Fact]
        public void AnyVariablesDefinedLooksAtXAndEachYAxis()
        {
            // An empty X list and default Y lists count as no variables. One non-empty Y list,
            // here index 3, is enough. A null definition gives false.
            graphDefinition.XVariables = new List<Guid>();
            Assert.False(helper.AnyVariablesDefinedForGraph(definition));

            graphDefinition.YVariables[3] = new List<Guid> { Variables[0] };
            Assert.True(helper.AnyVariablesDefinedForGraph(definition));
            Assert.False(helper.AnyVariablesDefinedForGraph(null));
        }

        [Fact]
        public void CopyVariablesToGraphGivesEachAxisExactlyItsVariables()
        {
            // A stale variable on AxisY2 must be cleared. Empty or untouched Y entries leave their
            // axis empty.
            graph.AxisY2.DisplayedVariables.Add(Variables[6]);
            graphDefinition.XVariables = new List<Guid> { Variables[0] };
            graphDefinition.YVariables[0] = new List<Guid> { Variables[1], Variables[2] };
            graphDefinition.YVariables[2] = new List<Guid>();

            helper.CopyVariablesToGraph(definition);

            Assert.Equal(new[] { Variables[0] }, graph.AxisX1.DisplayedVariables);
            Assert.Equal(new[] { Variables[1], Variables[2] }, graph.AxisY1.DisplayedVariables);
            Assert.All(new[] { graph.AxisY2, graph.AxisY3, graph.AxisY4 }, axis => Assert.Empty(axis.DisplayedVariables));
        }

        [Fact]
        public void DelayedUpdateRedrawsTheGraphOnIdleOnceUntilDisconnected()
        {
            // The form is shown so the graph has a window handle, which BeginInvoke and painting
            // need.
            using (Form form = new Form())
            {
                form.Controls.Add(graph);
                form.Show();
                definition.UseDelayedUpdate = true;
                helper.InitializeGraph(definition);
                // Initializing twice must still give one redraw, so the idle hookup does not
                // stack.
                helper.InitializeGraph(definition);
                Assert.Equal(1, RunUntilRedrawn(5000));

                helper.DisconnectDelayedUpdate();
                Assert.Equal(0, RunUntilRedrawn(1500));

                helper.ConnectDelayedUpdate();
                // After reconnecting, a definition with delayed update off must produce no idle
                // redraw.
                definition.UseDelayedUpdate = false;
                helper.InitializeGraph(definition);
                Assert.Equal(0, RunUntilRedrawn(1500));
            }
        }

        /// <summary>
        /// Runs a message loop until the graph's first Invalidated event or until the timeout, then
        /// returns how many Invalidated events arrived.
        /// </summary>
        private int RunUntilRedrawn(int milliseconds)
        {
            int redraws = 0;
            using (ApplicationContext loop = new ApplicationContext())
            using (Timer timeout = new Timer { Interval = milliseconds })
            {
                InvalidateEventHandler redrawn = (sender, e) =>
                {
                    // The exit is posted rather than called inline, so invalidations already
                    // queued in the same pass are still counted and a double redraw shows up as 2.
                    if (redraws++ == 0)
                    {
                        graph.BeginInvoke(new Action(loop.ExitThread));
                    }
                };
                graph.Invalidated += redrawn;
                timeout.Tick += (sender, e) => loop.ExitThread();
                timeout.Start();
                Application.Run(loop);
                // Unsubscribing keeps later loops from incrementing this call's counter.
                graph.Invalidated -= redrawn;
            }

            return redraws;
        }

        [Fact]
        public void CurveColorAndThicknessChangeTheFirstTwoManualSettingsOnly()
        {
            // Presets a dash style to check that colour and thickness changes leave the line style
            // intact.
            graph.CurvesDisplaySettings.SetManualLineStyle(1, new LineSettings(DashStyle.Dash, 1));

            PointGraphHelper.SetCurveColor(1, Color.Green, graph);
            PointGraphHelper.SetCurveThickness(1, 3, graph);

            Assert.Equal(Color.Green, PointGraphHelper.GetCurveColor(1, graph));
            Assert.Equal(3, PointGraphHelper.GetCurveThickness(1, graph));
            Assert.Equal(DashStyle.Dash, graph.CurvesDisplaySettings.GetManualSettings(1).LineStyle.LineStyle);
            // Indices 2 and -1 throw for both get and set.
            Assert.Throws<ArgumentOutOfRangeException>(() => PointGraphHelper.GetCurveColor(2, graph));
            Assert.Throws<ArgumentOutOfRangeException>(() => PointGraphHelper.SetCurveColor(-1, Color.Red, graph));
            Assert.Throws<ArgumentOutOfRangeException>(() => PointGraphHelper.GetCurveThickness(2, graph));
            Assert.Throws<ArgumentOutOfRangeException>(() => PointGraphHelper.SetCurveThickness(2, 1, graph));
        }
    }
}
