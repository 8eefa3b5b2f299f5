/*
 * Sets the two host globals, builds a window with a header, a calibration list of three documents
 * for an online instrument and a point graph, then runs it. The graph is described by a
 * PointDataDefinition holding one PointDataGraphDefinition, and PointGraphHelper applies it to the
 * TAGraphControl in three calls: initialize, copy variables, set the curve.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Definitions;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentGeneralUI.Example
{
    /// <summary>
    /// Does the host's part with the stand-ins of stubs/: one window with the header, the calibration
    /// list of an online instrument and a point graph.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment, and Main is that
        /// thread.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // MainApp creates its marshalling control on the calling thread, so it is made here on
            // the thread that later runs the form, before any control below exists.
            MainApp.App = new MainApp();
            ApplicationHelper.DocViewApp = new DocViewApp();

            TriosHeaderControl header = new TriosHeaderControl { Dock = DockStyle.Top, HeaderText = "Calibration", HeaderImage = SystemIcons.Information.ToBitmap() };

            CalibrationDocumentManager manager = new CalibrationDocumentManager(new Instrument { IsOnline = true },
                CalibrationDocument(1, "Temperature", Color.SteelBlue), CalibrationDocument(2, "Force", Color.SeaGreen), CalibrationDocument(3, "Displacement", Color.Orange));
            CalibrationsListPanel panel = new CalibrationsListPanel(manager) { Dock = DockStyle.Left, Width = 200 };

            Guid time = Guid.NewGuid();
            Guid temperature = Guid.NewGuid();
            PointDataGraphDefinition graphDefinition = new PointDataGraphDefinition { ShowLegend = true, DoDisplayTicksY = true, XVariables = new List<Guid> { time } };
            // YVariables is a fixed array of four axis slots that start null, so axis 0 needs its
            // own list; axes 1 to 3 stay null and show nothing.
            graphDefinition.YVariables[0] = new List<Guid> { temperature };
            graphDefinition.CurveColors.Add(Color.Red);
            PointDataDefinition definition = new PointDataDefinition { UseDelayedUpdate = true };
            definition.GraphDefinitions.Add(graphDefinition);

            TAGraphControl graph = new TAGraphControl { Dock = DockStyle.Fill };
            PointGraphHelper helper = new PointGraphHelper(graph);
            helper.InitializeGraph(definition);
            helper.CopyVariablesToGraph(definition);
            // The matrix carries only the two variable ids, time as column 0 and temperature as
            // column 1.
            helper.SetCurveOnGraph(new ResultsMatrix(time, temperature), definition);

            Form form = new Form { Text = "CalroVex.InstrumentGeneralUI example", Size = new Size(640, 400) };
            // Docking is laid out from the last added control back to the first, so the header
            // spans the top, the panel takes the left of the rest and the Fill graph, added first,
            // gets the remainder.
            form.Controls.Add(graph);
            form.Controls.Add(panel);
            form.Controls.Add(header);
            Application.Run(form);
        }

        private static CalibrationDocumentSettings CalibrationDocument(int type, string title, Color color)
        {
            Bitmap image = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(color);
            }

            // Description becomes, for example, "Force calibration", which the list shows as the
            // item's tooltip.
            return new CalibrationDocumentSettings { Type = type, Title = title, Description = title + " calibration", Image = image };
        }
    }
}
