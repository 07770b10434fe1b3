// The add-in started as Outlook starts it (installer values, VSTO start sequence) on a UI thread of its own,
// against the PBX stand-in on 127.0.0.1; message boxes are answered and recorded by a timer of that thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LanvoRix;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.VisualStudio.Tools.Office;
using Outlook = Microsoft.Office.Interop.Outlook;
using PbxStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanvoRix.Tests
{
    [CollectionDefinition("addin")]
    public class AddinCollection : ICollectionFixture<Addin> { }

    /// <summary>
    /// Shared by every test class in the "addin" collection through ICollectionFixture, so xUnit
    /// builds it once before the first of those tests and disposes it after the last.
    /// </summary>
    public sealed class Addin : IDisposable
    {
        public readonly PbxServer Pbx = new PbxServer();
        public ThisAddIn AddIn;
        public RibbonXAddin Ribbon;
        public Outlook.Explorer Explorer;
        public Outlook.Application OutlookApp;
        /// <summary>
        /// A new GUID in "N" form (32 hex digits) gives each run its own folder for the install,
        /// the Outlook store and the PBX data.
        /// </summary>
        public readonly string Home = Path.Combine(Path.GetTempPath(), "lanvorix-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// AnswerDialogs adds to this list on the UI thread while tests read it on theirs, so every
        /// access locks it.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Results for message boxes in the order the boxes appear. When the queue is empty, a box
        /// is answered OK.
        /// </summary>
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        /// <summary>
        /// A form that is never shown, created on the UI thread. Its handle is what Ui and
        /// Ui&lt;T&gt; invoke on.
        /// </summary>
        Form ui;

        public Addin()
        {
            Directory.CreateDirectory(Home);
            OutlookHost.Installer.Install(Path.Combine(Home, "install"));
            Environment.SetEnvironmentVariable("LANVORIX_OUTLOOK_STORE", Path.Combine(Home, "outlook.xml"));
            OutlookApp = new Outlook.Application();
            string data = Path.Combine(Home, "pbxdata.xml");
            // The server works on a copy in Home, not on the file in the build output.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pbxdata.xml"), data);
            // Port 80 is where the web-service client posts, since its URL has no port. Port 5042
            // is the monitor port.
            Pbx.Start(data, 80, 5042);

            // The constructor waits on this event until the thread has the form handle and the
            // timer. Without it, Ui could be called before ui exists.
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                ui = new Form();
                // Reading Handle creates the window handle without showing the form, and Invoke
                // needs that handle.
                IntPtr handle = ui.Handle;
                // A Windows Forms timer ticks on the thread that created it. A modal message box
                // runs a message loop on that same thread, so boxes are still answered while one
                // is open.
                System.Windows.Forms.Timer dialogs = new System.Windows.Forms.Timer { Interval = 100 };
                dialogs.Tick += AnswerDialogs;
                dialogs.Start();
                ready.Set();
                // Runs a message loop with no main form. The thread is a background thread, so
                // this loop does not keep the process alive.
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();

            // first start: no settings yet, so the monitor does not connect and the add-in asks to configure it
            Answers.Enqueue(DialogResult.Yes);
            // The start sequence runs on the UI thread, so the message boxes and forms it shows
            // belong to the thread the timer watches. The calls come in order: Initialize,
            // InitializeDataBindings and FinishInitialization. The ribbon is then requested by the
            // IRibbonExtensibility GUID, gets the Explorer's custom UI and is loaded.
            Ui(() =>
            {
                AddIn = new ThisAddIn();
                IEntryPoint entry = AddIn;
                entry.Initialize(null);
                entry.InitializeDataBindings();
                entry.FinishInitialization();
                Ribbon = (RibbonXAddin)((IOfficeEntryPoint)AddIn).RequestService(typeof(IRibbonExtensibility).GUID);
                Ribbon.GetCustomUI("Microsoft.Outlook.Explorer");
                Ribbon.Ribbon_Load(new RibbonUI());
            });
            ConfigForm config = WaitForForm<ConfigForm>();
            Ui(() =>
            {
                // The form's controls are private fields, so they are reached through Control by
                // reflection.
                Control(config, "IPtextBox").Text = "127.0.0.1";
                Control(config, "UsertextBox").Text = "mrossi";
                Control(config, "PasswordtextBox").Text = "secret1";
                ((Button)Control(config, "Savebutton")).PerformClick();
            });
            // The constructor returns only after the add-in has shown the LicenseNotSufficient
            // text, so no test starts while this first start is still running.
            WaitFor(() => Said("LicenseNotSufficient"));
            Explorer = Ui(() => OutlookApp.Explorers.Add(Contacts));
        }

        public Outlook.MAPIFolder Contacts { get { return OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts); } }

        /// <summary>True when a message box showed the vocabulary's text for key.</summary>
        public bool Said(string key)
        {
            // The text comes from the add-in's own resources, and Contains accepts a box that
            // shows more than that text.
            string text = Text(key);
            lock (Messages)
                return Messages.Any(m => m.Contains(text));
        }

        /// <summary>Runs an action on the add-in's UI thread.</summary>
        public void Ui(Action action) { ui.Invoke(action); }

        /// <summary>
        /// Invoke blocks until func has run on the UI thread and returns its result as object. An
        /// exception thrown there is raised again in the caller.
        /// </summary>
        public T Ui<T>(Func<T> func) { return (T)ui.Invoke(func); }

        public string Text(string key) { return AddIn.resMan.GetString(key); }

        /// <summary>The state between the monitor's connection and the licence's answer: jobs behind the check start here.</summary>
        public void BeforeLicenceAnswer()
        {
            // Connects only when the monitor is not connected yet, so calling this again does no
            // harm.
            Ui(() =>
            {
                AddIn.licenseActive = true;
                if (!AddIn.monitor.Connected)
                    AddIn.monitor.Connect();
            });
        }

        /// <summary>
        /// Checks the condition every 50 ms and fails the test once ms (15 s by default) has passed
        /// without it becoming true.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int ms = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "condition not met in time");
                Thread.Sleep(50);
            }
        }

        public T WaitForForm<T>() where T : Form
        {
            T form = null;
            // OpenForms is read on the UI thread. LastOrDefault picks the form of type T opened
            // most recently, and the lambda stores it in form for the return.
            WaitFor(() => (form = Ui(() => Application.OpenForms.OfType<T>().LastOrDefault())) != null);
            return form;
        }

        public static Control Control(Control owner, string name)
        {
            // GetField returns null for an unknown name, so a wrong name ends in a
            // NullReferenceException.
            return (Control)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        // Mono's message box is a form of type MessageBoxForm holding its text in msgbox_text
        void AnswerDialogs(object sender, EventArgs e)
        {
            // The list is copied first, since answering a box can change OpenForms while the loop
            // runs.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // Only visible boxes count, so a box that was answered and is hidden is not
                // recorded or answered again.
                if (form.GetType().Name != "MessageBoxForm" || !form.Visible)
                    continue;
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                lock (Messages)
                    Messages.Add((string)text.GetValue(form));
                // Setting DialogResult closes a modal box and makes ShowDialog return that value.
                form.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
            }
        }

        public void Dispose()
        {
            // Shuts the add-in down on its UI thread before the server stops.
            Ui(() => ((IEntryPoint)AddIn).OnShutdown());
            Pbx.Stop();
        }
    }
}
