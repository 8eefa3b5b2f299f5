// Stand-in for the maker's CalroVex.CommonComponents.ResultsHandler(.InstrumentGeneral) types this
// library uses, and for the host's calibration document manager (CalibrationDocumentManager).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// A table of results whose columns are variables.
    /// </summary>
    public class ResultsMatrix
    {
        private readonly List<Guid> variables;

        public ResultsMatrix(params Guid[] variables)
        {
            this.variables = variables.ToList();
        }

        public int VariableCount
        {
            get { return variables.Count; }
        }

        public Guid GetVariable(int index)
        {
            return variables[index];
        }
    }
}

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ICalibrationDocumentSettings
    {
        string Title { get; }

        int Type { get; }

        Image Image { get; }

        string Description { get; }
    }

    public interface ICalibrationDocuments
    {
        event EventHandler<CalibrationDocumentStateChangedEventArgs> CalibrationStateChanged;

        Instrument Instrument { get; }

        int Count { get; }

        ICalibrationDocumentSettings this[int index] { get; }

        void ShowDocument(int type);

        bool IsDocumentCalibrating(int type);
    }

    public class CalibrationDocumentStateChangedEventArgs : EventArgs
    {
        public CalibrationDocumentStateChangedEventArgs(int type)
        {
            Type = type;
        }

        public int Type { get; private set; }
    }

    public static class CalibrationBaseDoc
    {
        /// <summary>
        /// A new copy of the image; while calibrating, a red dot in its lower right quarter marks it.
        /// </summary>
        public static Image MakeFullImage(Image image, bool calibrating)
        {
            Bitmap fullImage = new Bitmap(image);
            if (calibrating)
            {
                using (Graphics graphics = Graphics.FromImage(fullImage))
                {
                    graphics.FillEllipse(Brushes.Red, fullImage.Width / 2, fullImage.Height / 2, fullImage.Width / 2, fullImage.Height / 2);
                }
            }

            return fullImage;
        }
    }

    public class CalibrationDocumentSettings : ICalibrationDocumentSettings
    {
        public string Title { get; set; }

        public int Type { get; set; }

        public Image Image { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// The host's calibration document manager. ShowDocument makes the document (Type 4, its title as
    /// file name) the active one of ApplicationHelper.DocViewApp; SetCalibrating, from any thread,
    /// raises CalibrationStateChanged on that thread.
    /// </summary>
    public class CalibrationDocumentManager : ICalibrationDocuments
    {
        private readonly List<ICalibrationDocumentSettings> documents;
        private readonly Dictionary<int, Document> openDocuments = new Dictionary<int, Document>();
        private readonly HashSet<int> calibrating = new HashSet<int>();

        public CalibrationDocumentManager(Instrument instrument, params ICalibrationDocumentSettings[] documents)
        {
            Instrument = instrument;
            this.documents = documents.ToList();
        }

        public event EventHandler<CalibrationDocumentStateChangedEventArgs> CalibrationStateChanged;

        public Instrument Instrument { get; private set; }

        public int Count
        {
            get { return documents.Count; }
        }

        public ICalibrationDocumentSettings this[int index]
        {
            get { return documents[index]; }
        }

        public void ShowDocument(int type)
        {
            if (!openDocuments.ContainsKey(type))
            {
                openDocuments[type] = new Document(4, documents.First(d => d.Type == type).Title);
            }

            ApplicationHelper.DocViewApp.ActiveDocument = openDocuments[type];
        }

        public bool IsDocumentCalibrating(int type)
        {
            lock (calibrating)
            {
                return calibrating.Contains(type);
            }
        }

        public void SetCalibrating(int type, bool isCalibrating)
        {
            lock (calibrating)
            {
                if (isCalibrating)
                {
                    calibrating.Add(type);
                }
                else
                {
                    calibrating.Remove(type);
                }
            }

            CalibrationStateChanged?.Invoke(this, new CalibrationDocumentStateChangedEventArgs(type));
        }
    }
}
