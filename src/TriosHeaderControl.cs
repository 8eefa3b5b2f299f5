/*
 * Header strip that shows an image and a text label over a fixed background image. Its two public
 * properties pass straight through to the child PictureBox and Label, so changing them updates the
 * displayed header at once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.InstrumentGeneralUI.Properties;

namespace CalroVex.InstrumentGeneralUI
{
    public class TriosHeaderControl : UserControl
    {
        public TriosHeaderControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marked Localizable so the designer stores this text in resources for each culture; it
        /// reads and writes the label directly.
        /// </summary>
        [Localizable(true)]
        public string HeaderText
        {
            get
            {
                return headerText.Text;
            }

            set
            {
                headerText.Text = value;
            }
        }

        public Image HeaderImage
        {
            get
            {
                return headerPictureBox.Image;
            }

            set
            {
                headerPictureBox.Image = value;
            }
        }

        /// <summary>
        /// Disposes the designer container when there is one, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriosHeaderControl));
            this.headerPictureBox = new System.Windows.Forms.PictureBox();
            this.headerText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.headerPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // headerPictureBox
            // 
            this.headerPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.headerPictureBox, "headerPictureBox");
            this.headerPictureBox.Name = "headerPictureBox";
            this.headerPictureBox.TabStop = false;
            // 
            // headerText
            // 
            resources.ApplyResources(this.headerText, "headerText");
            this.headerText.BackColor = System.Drawing.Color.Transparent;
            this.headerText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.headerText.Name = "headerText";
            // 
            // TriosHeaderControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::CalroVex.InstrumentGeneralUI.Properties.Resources.Header3;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.headerText);
            this.Controls.Add(this.headerPictureBox);
            this.Name = "TriosHeaderControl";
            ((System.ComponentModel.ISupportInitialize)(this.headerPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox headerPictureBox;
        private System.Windows.Forms.Label headerText;
        private System.ComponentModel.IContainer components = null;
    }
}
