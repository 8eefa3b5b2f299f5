// Stand-in for the host application's parts (CalroVex.CommonComponents.General and .ApplicationSupport): the main
// application with its UI-thread marshalling and idle scheduler, and the document/view application.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// The host application. Make it on the UI thread; the host sets App.
    /// </summary>
    public class MainApp
    {
        private readonly Control uiControl = new Control();

        public MainApp()
        {
            uiControl.CreateControl();
            IdleScheduler = new IdleScheduler();
        }

        public static MainApp App { get; set; }

        public IdleScheduler IdleScheduler { get; private set; }

        public bool InvokeRequiredForUI
        {
            get { return uiControl.InvokeRequired; }
        }

        public void BeginInvokeForUI(Delegate method)
        {
            uiControl.BeginInvoke(method);
        }
    }

    /// <summary>
    /// On the UI thread's idle, calls each client whose interval has passed since its last call,
    /// lowest priority number first.
    /// </summary>
    public class IdleScheduler
    {
        private class Client
        {
            public int Priority;
            public TimeSpan Interval;
            public EventHandler Handler;
            public DateTime LastCall;
        }

        private readonly List<Client> clients = new List<Client>();

        public IdleScheduler()
        {
            Application.Idle += OnIdle;
        }

        public void AddClientForIdleProcessing(int priority, TimeSpan interval, EventHandler client)
        {
            clients.Add(new Client { Priority = priority, Interval = interval, Handler = client, LastCall = DateTime.Now });
            clients.Sort((a, b) => a.Priority.CompareTo(b.Priority));
        }

        public void RemoveClientForIdleProcessing(EventHandler client)
        {
            clients.RemoveAll(c => c.Handler == client);
        }

        private void OnIdle(object sender, EventArgs e)
        {
            foreach (Client client in clients.ToArray())
            {
                if (DateTime.Now - client.LastCall >= client.Interval)
                {
                    client.LastCall = DateTime.Now;
                    client.Handler(this, EventArgs.Empty);
                }
            }
        }
    }
}

namespace CalroVex.CommonComponents.ApplicationSupport
{
    public static class ApplicationHelper
    {
        public static DocViewApp DocViewApp { get; set; }
    }

    /// <summary>
    /// The document/view application: raises ActiveDocumentChanged when another document becomes
    /// the active one.
    /// </summary>
    public class DocViewApp
    {
        private Document activeDocument;

        public event EventHandler<DocumentEventArgs> ActiveDocumentChanged;

        public Document ActiveDocument
        {
            get
            {
                return activeDocument;
            }

            set
            {
                if (value != activeDocument)
                {
                    activeDocument = value;
                    ActiveDocumentChanged?.Invoke(this, new DocumentEventArgs(value));
                }
            }
        }
    }

    public class Document
    {
        public Document(int type, string fileName)
        {
            Type = type;
            FileName = fileName;
        }

        public int Type { get; private set; }

        public string FileName { get; private set; }
    }

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; private set; }
    }
}
