/*
 * Shows one list entry per calibration document of an instrument and opens the matching document
 * when the user activates an entry. The constructor builds the list only when the instrument is
 * online. Each document adds two images in a row, a plain one and a full one, and the
 * calibration-state handler relies on that pairing to pick an entry's icon. For instruments that
 * implement IOwnerDrawInstrument, selecting an entry opens its document instead of double-clicking
 * it, and changes of the active document are mirrored back into the list selection. Both event
 * subscriptions made in the constructor are removed on dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.InstrumentGeneralUI
{
    public class CalibrationsListPanel : Panel
    {
        /// <summary>
        /// Set only for owner-draw instruments; it makes the first ActiveDocumentChanged after
        /// construction skip re-selecting an entry, and that handler then clears it.
        /// </summary>
        private bool duringInitialUpdate;

        /// <summary>
        /// Subscribes before InitializeComponent, so the handlers are attached even if the list
        /// stays empty because the instrument is offline.
        /// </summary>
        public CalibrationsListPanel(ICalibrationDocuments documentManager)
        {
            CheckParameter.ForNull(documentManager, null);

            DocumentManager = documentManager;

            documentManager.CalibrationStateChanged += DocumentManagerCalibrationStateChanged;
            ApplicationHelper.DocViewApp.ActiveDocumentChanged += CalibrationsListPanelActiveDocumentChanged;

            InitializeComponent();

            SuspendLayout();

            if (documentManager.Instrument.IsOnline)
            {
                for (int index = 0; index < DocumentManager.Count; ++index)
                {
                    ICalibrationDocumentSettings documentSettings = DocumentManager[index];

                    // ImageIndex takes the image count before this entry's two images are added,
                    // so entry i gets image 2*i (plain) and 2*i+1 is its full version; for
                    // example, the third entry uses 4 and 5. Tag keeps the document type that
                    // ShowDocument and IsDocumentCalibrating later read back with an int cast.
                    ListViewItem lvItem = new ListViewItem(documentSettings.Title)
                    {
                        Tag = documentSettings.Type,
                        ImageIndex = imageList1.Images.Count
                    };

                    imageList1.Images.Add(documentSettings.Image);
                    imageList1.Images.Add(CalibrationBaseDoc.MakeFullImage(documentSettings.Image, true));

                    lvItem.ToolTipText = documentSettings.Description;
                    listView.Items.Add(lvItem);
                }
            }

            // When offline, the empty list is hidden and the offline label is shown in its place.
            listView.Visible = documentManager.Instrument.IsOnline;
            offlineLabel.Visible = !documentManager.Instrument.IsOnline;

            if (documentManager.Instrument is IOwnerDrawInstrument)
            {
                duringInitialUpdate = true;

                // InitializeComponent wired the double-click handler; owner-draw instruments swap
                // it for selection-based opening, so selecting item 0 below runs the same
                // ShowDocument path as a user selection.
                listView.MouseDoubleClick -= ListViewMouseDoubleClick;
                listView.SelectedIndexChanged += ListViewSelectedIndexChanged;

                if (listView.Items.Count >= 1)
                {
                    listView.Items[0].Selected = true;
                }
            }

            ResumeLayout(false);
        }

        /// <summary>
        /// Only documents whose Type is 4 are matched, by comparing the entry text (the document
        /// title) with the document's FileName; the first match is selected and the loop stops. The
        /// flag is cleared on every call, matched or not.
        /// </summary>
        private void CalibrationsListPanelActiveDocumentChanged(object sender, DocumentEventArgs e)
        {
            if (!duringInitialUpdate && e.Document != null && e.Document.Type == 4)
            {
                foreach (ListViewItem item in listView.Items)
                {
                    if (item.Text == e.Document.FileName)
                    {
                        item.Selected = true;
                        break;
                    }
                }
            }

            duringInitialUpdate = false;
        }

        private ICalibrationDocuments DocumentManager { get; set; }

        private void ListViewSizeChanged(object sender, EventArgs e)
        {
            // Keeps the single header-less column two pixels narrower than the list, so the entry
            // text fills the list width.
            columnHeader1.Width = listView.Width - 2;
        }

        /// <summary>
        /// MultiSelect is false, so at most one entry is selected and its Tag names the document to
        /// show.
        /// </summary>
        private void ListViewMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listView.SelectedItems.Count > 0 && listView.SelectedItems[0] != null)
            {
                DocumentManager.ShowDocument((int)listView.SelectedItems[0].Tag);
            }
        }

        private void ListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count > 0 && listView.SelectedItems[0] != null)
            {
                DocumentManager.ShowDocument((int)listView.SelectedItems[0].Tag);
            }
        }


        /// <summary>
        /// Matches OnCalibrationStateChanged so it can be passed to BeginInvokeForUI.
        /// </summary>
        private delegate void CalibrationStateChangedDelegate();

        /// <summary>
        /// The state event may arrive off the UI thread; then the icon refresh is posted to the UI
        /// thread asynchronously instead of touching the ListView directly.
        /// </summary>
        private void DocumentManagerCalibrationStateChanged(object sender, CalibrationDocumentStateChangedEventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new CalibrationStateChangedDelegate(OnCalibrationStateChanged));
            }
            else
            {
                OnCalibrationStateChanged();
            }
        }

        /// <summary>
        /// Recomputes every entry's icon from its position: even index 2*n for idle, 2*n+1 for
        /// calibrating. This depends on the items staying in the order in which the constructor
        /// added their image pairs.
        /// </summary>
        private void OnCalibrationStateChanged()
        {
            int index = 0;

            foreach (ListViewItem item in listView.Items)
            {
                bool isCalibrating = DocumentManager.IsDocumentCalibrating((int)item.Tag);

                int realIndex = index * 2;
                if (isCalibrating)
                {
                    ++realIndex;
                }

                item.ImageIndex = realIndex;
                ++index;
            }
        }

        /// <summary>
        /// Unhooks both handlers; DocViewApp is reached through a static helper, so without this it
        /// would keep raising events into a disposed panel.
        /// </summary>
        private void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                if (DocumentManager != null)
                {
                    DocumentManager.CalibrationStateChanged -= DocumentManagerCalibrationStateChanged;
                }

                ApplicationHelper.DocViewApp.ActiveDocumentChanged -= CalibrationsListPanelActiveDocumentChanged;
            }
        }

        /// <summary>
        /// Disposing components also disposes imageList1, which was created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationsListPanel));
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.offlineLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.listView, "listView");
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView.LargeImageList = this.imageList1;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.ShowItemToolTips = true;
            this.listView.SmallImageList = this.imageList1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SizeChanged += new System.EventHandler(this.ListViewSizeChanged);
            this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListViewMouseDoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // offlineLabel
            // 
            resources.ApplyResources(this.offlineLabel, "offlineLabel");
            this.offlineLabel.Name = "offlineLabel";
            // 
            // CalibrationsListPanel
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.offlineLabel);
            this.Controls.Add(this.listView);
            this.Name = "CalibrationsListPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IContainer components = null;

        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        /// <summary>
        /// Holds two images per document, in the same order as the list items.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label offlineLabel;
    }
}
