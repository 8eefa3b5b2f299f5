/*
 * xUnit tests that build a CalibrationsListPanel on the stub CalibrationDocumentManager and
 * DocViewApp, then check the panel's single ListView and Label. Documents have types 7, 8 and 9,
 * so a type never equals its list index. Tests that need real window handles, for selection or the
 * simulated double-click, show the panel in a Form and pump messages with Application.DoEvents.
 * Calibration state is driven through SetCalibrating, and document activation through
 * DocViewApp.ActiveDocument or ShowDocument.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Xunit;

namespace CalroVex.InstrumentGeneralUI.Tests
{
    public class CalibrationsListPanelTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts with no active document
        /// and a fresh idle scheduler.
        /// </summary>
        public CalibrationsListPanelTests()
        {
            MainApp.App = new MainApp();
            ApplicationHelper.DocViewApp = new DocViewApp();
        }

        private static Document ActiveDocument
        {
            get { return ApplicationHelper.DocViewApp.ActiveDocument; }
        }

        private static CalibrationDocumentManager Manager(Instrument instrument)
        {
            return new CalibrationDocumentManager(instrument,
                new[] { "Temperature", "Force", "Displacement" }.Select((title, i) => new CalibrationDocumentSettings { Type = 7 + i, Title = title, Description = title + " calibration", Image = new Bitmap(16, 16) }).ToArray());
        }

        /// <summary>
        /// Single fails the test if the panel holds no ListView or more than one.
        /// </summary>
        private static ListView List(CalibrationsListPanel panel)
        {
            return panel.Controls.OfType<ListView>().Single();
        }

        /// <summary>
        /// The caller disposes the returned form, which also disposes the panel inside it.
        /// </summary>
        private static Form Shown(CalibrationsListPanel panel)
        {
            Form form = new Form();
            form.Controls.Add(panel);
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static void DoubleClick(ListView list)
        {
            // Calls the protected Control.OnMouseDoubleClick by reflection with a left-button,
            // two-click event at (5, 5), raising the list's double-click handlers without real
            // mouse input.
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
        }

        [Fact]
        public void ListsEachDocumentWithItsPlainAndCalibratingImage()
        {
            using (CalibrationsListPanel panel = new CalibrationsListPanel(Manager(new Instrument { IsOnline = true })))
            {
                ListView list = List(panel);
                ListViewItem[] items = list.Items.Cast<ListViewItem>().ToArray();

                Assert.Equal(new[] { "Temperature", "Force", "Displacement" }, items.Select(item => item.Text));
                Assert.Equal(new object[] { 7, 8, 9 }, items.Select(item => item.Tag));
                Assert.Equal("Force calibration", items[1].ToolTipText);
                // Each document takes two image slots, plain at 2i and calibrating at 2i + 1, so
                // three documents give indexes 0, 2, 4 and six images.
                Assert.Equal(new[] { 0, 2, 4 }, items.Select(item => item.ImageIndex));
                Assert.Equal(6, list.SmallImageList.Images.Count);
                // MakeFullImage draws the red dot as an 8 by 8 ellipse from (8, 8) on a 16 by 16
                // image, so pixel (12, 12) is red only in the calibrating image of Force.
                Assert.NotEqual(((Bitmap)list.SmallImageList.Images[2]).GetPixel(12, 12), ((Bitmap)list.SmallImageList.Images[3]).GetPixel(12, 12));
                Assert.True(list.Visible);
                Assert.False(panel.Controls.OfType<Label>().Single().Visible);
            }
        }

        [Fact]
        public void OfflineInstrumentShowsOnlyTheOfflineLabel()
        {
            using (CalibrationsListPanel panel = new CalibrationsListPanel(Manager(new OwnerDrawInstrument { IsOnline = false })))
            {
                Label offlineLabel = panel.Controls.OfType<Label>().Single();

                Assert.Empty(List(panel).Items);
                Assert.False(List(panel).Visible);
                Assert.True(offlineLabel.Visible);
                Assert.Equal("The instrument is offline.", offlineLabel.Text);
            }
        }

        [Fact]
        public void DoubleClickOpensTheSelectedDocument()
        {
            using (CalibrationsListPanel panel = new CalibrationsListPanel(Manager(new Instrument { IsOnline = true })))
            using (Shown(panel))
            {
                // Selecting an item of a plain Instrument does not open anything; only the
                // double-click does, and the stub opens documents as type 4 with the title as file
                // name.
                List(panel).Items[1].Selected = true;
                Assert.Null(ActiveDocument);

                DoubleClick(List(panel));

                Assert.Equal(4, ActiveDocument.Type);
                Assert.Equal("Force", ActiveDocument.FileName);
            }
        }

        [Fact]
        public void OwnerDrawInstrumentOpensTheFirstDocumentThenOnSelection()
        {
            using (CalibrationsListPanel panel = new CalibrationsListPanel(Manager(new OwnerDrawInstrument { IsOnline = true })))
            using (Shown(panel))
            {
                // For an owner-draw instrument, showing the panel has already opened the first
                // document, and a selection alone opens another.
                Assert.Equal("Temperature", ActiveDocument.FileName);

                List(panel).Items[2].Selected = true;
                Assert.Equal("Displacement", ActiveDocument.FileName);

                // With the active document cleared, a double-click opens nothing for an owner-draw
                // instrument.
                ApplicationHelper.DocViewApp.ActiveDocument = null;
                DoubleClick(List(panel));
                Assert.Null(ActiveDocument);
            }
        }

        [Fact]
        public void ItemFollowsCalibrationStateFromAnyThreadUntilDisposed()
        {
            CalibrationDocumentManager manager = Manager(new Instrument { IsOnline = true });
            CalibrationsListPanel panel = new CalibrationsListPanel(manager);
            ListViewItem[] items = List(panel).Items.Cast<ListViewItem>().ToArray();

            // On the test thread, the change is applied at once: item 1, type 8, moves from image
            // 2 to 3 and back.
            manager.SetCalibrating(8, true);
            Assert.Equal(3, items[1].ImageIndex);
            manager.SetCalibrating(8, false);
            Assert.Equal(2, items[1].ImageIndex);

            // From a worker thread the test expects the change to arrive through the UI message
            // queue, so it pumps messages every 10 ms, for about one second at most, until item 2
            // shows image 5.
            Thread worker = new Thread(() => manager.SetCalibrating(9, true));
            worker.Start();
            worker.Join();
            for (int i = 0; i < 100 && items[2].ImageIndex != 5; ++i)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            Assert.Equal(5, items[2].ImageIndex);

            // After Dispose the panel no longer follows state changes, so item 0 keeps image 0.
            panel.Dispose();
            manager.SetCalibrating(7, true);
            Assert.Equal(0, items[0].ImageIndex);
        }

        [Fact]
        public void SelectsTheItemOfTheActiveCalibrationDocumentUntilDisposed()
        {
            CalibrationDocumentManager manager = Manager(new Instrument { IsOnline = true });
            CalibrationsListPanel panel = new CalibrationsListPanel(manager);
            ListViewItem first = List(panel).Items[0];
            using (Shown(panel))
            {
                // A type 3 document named Force selects nothing, whereas ShowDocument(9) opens a
                // type 4 document named Displacement, which selects that item.
                ApplicationHelper.DocViewApp.ActiveDocument = new Document(3, "Force");
                Assert.Empty(List(panel).SelectedItems);

                manager.ShowDocument(9);
                Assert.Equal("Displacement", List(panel).SelectedItems.Cast<ListViewItem>().Single().Text);
            }

            // The form, and with it the panel, is disposed here, so opening type 7 no longer
            // selects the first item.
            manager.ShowDocument(7);
            Assert.False(first.Selected);
        }

        [Fact]
        public void OwnerDrawPanelIgnoresTheFirstActiveDocumentChange()
        {
            // This panel is never shown, so nothing is opened at start. The first active document
            // change is ignored, and only the second one selects its item.
            using (CalibrationsListPanel panel = new CalibrationsListPanel(Manager(new OwnerDrawInstrument { IsOnline = true })))
            {
                ApplicationHelper.DocViewApp.ActiveDocument = new Document(4, "Force");
                Assert.False(List(panel).Items[1].Selected);

                ApplicationHelper.DocViewApp.ActiveDocument = new Document(4, "Displacement");
                Assert.True(List(panel).Items[2].Selected);
            }
        }
    }
}
