// Stands in for Outlook 2010 running an add-in: the VSTO start sequence, the ribbons (callbacks called by name), one explorer
// window on the folder of the selected tab (inbox, contacts, calendar) with the add-in's task pane, and a window (inspector)
// for each item displayed, with Outlook's Delete command and, for a contact, the contact card's menu.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Outlook;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.VisualStudio.Tools.Office;
using Outlook = Microsoft.Office.Interop.Outlook;
using Word = Microsoft.Office.Interop.Word;

namespace OutlookHost
{
    /// <summary>
    /// Runs the add-in as Outlook would. Main calls Installer.Install on the install folder, drives
    /// the add-in through IEntryPoint in order, and fetches each ribbon's XML once, calling its
    /// onLoad with the shared Ui. It then opens an ExplorerWindow on the inbox, and an inspector's
    /// Activate opens or refocuses its InspectorWindow. RibbonView turns ribbon XML into buttons
    /// whose text, visibility and enabled state come from callbacks invoked by name through Call,
    /// and refreshes them when Ui is invalidated.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// GetCustomUI is called for these ids only, once at start-up, unlike Outlook, which asks
        /// for an inspector's ribbon when the first window of that kind opens.
        /// </summary>
        static readonly string[] ribbonIds = { "Microsoft.Outlook.Explorer", "Microsoft.Outlook.Mail.Read", "Microsoft.Mso.IMLayerUI", "Microsoft.Outlook.Contact" };
        static readonly Dictionary<string, string> ribbons = new Dictionary<string, string>();
        static IRibbonExtensibility ribbon;
        internal static readonly RibbonUI Ui = new RibbonUI();
        static Form main;

        [STAThread]
        public static void Main()
        {
            Installer.Install(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "install"));
            Application.ThreadException += (s, e) => Console.Error.WriteLine(e.Exception);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var addIn = new LanvoRix.ThisAddIn();
            IEntryPoint entry = addIn;
            // With a null context the add-in gets no host item provider or data host, unlike
            // Office, which passes one, so GetHostItem creates host objects directly.
            entry.Initialize(null);
            entry.InitializeDataBindings();
            entry.FinishInitialization();
            ribbon = (IRibbonExtensibility)((IOfficeEntryPoint)addIn).RequestService(typeof(IRibbonExtensibility).GUID);
            foreach (string id in ribbonIds)
            {
                string xml = ribbon.GetCustomUI(id);
                if (string.IsNullOrEmpty(xml)) continue;
                ribbons[id] = xml;
                Call((string)XElement.Parse(xml).Attribute("onLoad"), Ui);
            }
            var app = new Outlook.Application();
            app.Inspectors.NewInspector += inspector =>
            {
                InspectorWindow window = null;
                inspector.Activate += () => OnUi(() =>
                {
                    if (window != null && !window.IsDisposed) { window.Activate(); return; }
                    window = new InspectorWindow(app, inspector);
                    if (inspector.Modal) window.ShowDialog(main); else window.Show();
                });
            };
            Outlook.Explorer explorer = app.Explorers.Add(app.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox));
            Application.Run(main = new ExplorerWindow(app, explorer));
            entry.OnShutdown();
        }

        internal static string Ribbon(string id) => ribbons.TryGetValue(id, out string xml) ? xml : null;

        internal static void OnUi(Action action)
        {
            if (main != null && main.IsHandleCreated && main.InvokeRequired) main.BeginInvoke(action); else action();
        }

        // A ribbon callback of the add-in's ribbon object, by name; like Outlook, a failing callback is only reported.
        internal static object Call(string name, object arg)
        {
            if (name == null) return null;
            try { return ribbon.GetType().GetMethod(name).Invoke(ribbon, new[] { arg }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(name + ": " + e.InnerException); return null; }
        }
    }

    // A ribbon's tabs and context menus as plain buttons; menus drop down their items (dynamic menus from getContent).
    class RibbonView : TabControl
    {
        readonly List<Action<string>> refresh = new List<Action<string>>();

        public RibbonView(string xml, object context)
        {
            Dock = DockStyle.Top;
            Height = 100;
            foreach (XElement tab in XElement.Parse(xml).Descendants().Where(e => e.Name.LocalName == "tab" || e.Name.LocalName == "contextMenu"))
            {
                // a contact context menu acts on the selection
                Func<object> ctx = () => tab.Name.LocalName == "contextMenu" && context is Outlook.Explorer ex ? ex.Selection : context;
                var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
                var page = new TabPage((string)tab.Attribute("idMso") ?? (string)tab.Attribute("id"));
                page.Controls.Add(flow);
                TabPages.Add(page);
                foreach (XElement c in tab.Descendants().Where(e => e.Parent.Name.LocalName == "group" || e.Parent.Name.LocalName == "contextMenu"))
                    flow.Controls.Add(Make(c, c.Parent, ctx));
            }
            Program.Ui.Invalidated += Invalidated;
            Disposed += (s, e) => Program.Ui.Invalidated -= Invalidated;
            Refresh(null);
        }

        void Invalidated(string id) => Program.OnUi(() => Refresh(id));

        void Refresh(string id) => refresh.ForEach(r => r(id));

        Control Make(XElement x, XElement group, Func<object> ctx)
        {
            var b = new Button { AutoSize = true };
            bool button = x.Name.LocalName == "button";
            b.Click += (s, e) => { if (button) Call(x, "onAction", ctx); else Drop(b, x, ctx); };
            refresh.Add(id =>
            {
                if (id != null && id != (string)x.Attribute("id")) return;
                string label = Label(x, ctx);
                b.Text = (string.IsNullOrEmpty(label) ? "[" + (string)x.Attribute("id") + "]" : label) + (button ? "" : " ▾");
                b.Visible = Is(group, "getVisible", ctx) && Is(x, "getVisible", ctx);
                b.Enabled = Is(x, "getEnabled", ctx);
            });
            return b;
        }

        static void Drop(Control b, XElement x, Func<object> ctx)
        {
            string content = x.Name.LocalName == "menu" ? null : (string)Call(x, "getContent", ctx);
            IEnumerable<XElement> items = x.Name.LocalName == "menu" ? x.Elements() : string.IsNullOrEmpty(content) ? new XElement[0] : XElement.Parse(content).Elements();
            var menu = new ContextMenuStrip();
            foreach (XElement item in items.Where(i => Is(i, "getVisible", ctx)))
            {
                var mi = new ToolStripMenuItem(Label(item, ctx)) { Enabled = Is(item, "getEnabled", ctx) };
                mi.Click += (s, e) => Call(item, "onAction", ctx);
                menu.Items.Add(mi);
            }
            menu.Show(b, 0, b.Height);
        }

        static object Call(XElement x, string callback, Func<object> ctx) =>
            x.Attribute(callback) == null ? null : Program.Call((string)x.Attribute(callback), new RibbonControl((string)x.Attribute("id"), (string)x.Attribute("tag"), ctx()));

        static string Label(XElement x, Func<object> ctx) => (x.Attribute("getLabel") != null ? Call(x, "getLabel", ctx) as string : (string)x.Attribute("label")) ?? (string)x.Attribute("id");

        static bool Is(XElement x, string callback, Func<object> ctx) => !(Call(x, callback, ctx) is bool b) || b;
    }

    // Outlook's main window: the ribbon, the items of the folder of the selected tab's module (the selection) and the task pane when visible.
    class ExplorerWindow : Form
    {
        static readonly Dictionary<string, Outlook.OlDefaultFolders> modules = new Dictionary<string, Outlook.OlDefaultFolders> { { "TabMail", Outlook.OlDefaultFolders.olFolderInbox },
            { "TabContacts", Outlook.OlDefaultFolders.olFolderContacts }, { "TabCalendar", Outlook.OlDefaultFolders.olFolderCalendar } };
        readonly Outlook.Explorer explorer;
        readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        readonly Panel body = new Panel { Dock = DockStyle.Fill };
        List<Outlook.ItemBase> items = new List<Outlook.ItemBase>();

        public ExplorerWindow(Outlook.Application app, Outlook.Explorer explorer)
        {
            this.explorer = explorer;
            Size = new Size(1000, 700);
            list.SelectedIndexChanged += (s, e) =>
            {
                explorer.ClearSelection();
                if (list.SelectedIndex >= 0) explorer.AddToSelection(items[list.SelectedIndex]);
            };
            list.DoubleClick += (s, e) => { if (list.SelectedIndex >= 0) items[list.SelectedIndex].Display(); };
            body.Controls.Add(list);
            Controls.Add(body);
            string xml = Program.Ribbon("Microsoft.Outlook.Explorer");
            if (xml != null)
            {
                var ribbon = new RibbonView(xml, explorer);
                ribbon.SelectedIndexChanged += (s, e) =>
                {
                    if (!modules.TryGetValue(ribbon.SelectedTab.Text, out Outlook.OlDefaultFolders module)) return;
                    explorer.CurrentFolder = app.Session.GetDefaultFolder(module);
                    Reload();
                };
                Controls.Add(ribbon);
            }
            foreach (Outlook.OlDefaultFolders module in modules.Values)
            {
                Outlook.Items folder = app.Session.GetDefaultFolder(module).Items;
                folder.ItemAdd += i => Program.OnUi(Reload);
                folder.ItemChange += i => Program.OnUi(Reload);
                folder.ItemRemove += () => Program.OnUi(Reload);
            }
            foreach (CustomTaskPane pane in CustomTaskPaneCollection.AllPanes)
                pane.VisibleChanged += (s, e) => Program.OnUi(() => ShowPane(pane));
            Reload();
            FormClosed += (s, e) => explorer.Close();
        }

        void Reload()
        {
            Text = "Outlook - " + explorer.CurrentFolder.Name;
            Outlook.ItemBase selected = list.SelectedIndex >= 0 ? items[list.SelectedIndex] : null;
            items = explorer.CurrentFolder.Items.OfType<Outlook.ItemBase>().ToList();
            list.Items.Clear();
            list.Items.AddRange(items.Select(i => (object)(i is Outlook.ContactItem c ? c.FullName ?? c.CompanyName ?? c.Email1Address ?? ""
                : i is Outlook.AppointmentItem a ? a.Start.ToString("g") + "  " + a.Subject : i.Subject ?? "")).ToArray());
            list.SelectedIndex = items.IndexOf(selected);
        }

        // the pane's frame, of the pane's size, sizes the control (docked Fill in it); hiding the pane removes the frame
        void ShowPane(CustomTaskPane pane)
        {
            Control frame = pane.Control.Parent;
            frame?.Controls.Remove(pane.Control);
            frame?.Dispose();
            if (!pane.Visible) return;
            bool top = pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionTop;
            // Width is fixed at 300 and height defaults to 300, capped at two-thirds of the body
            // (a body 600 high allows at most 400); the user cannot resize the frame, unlike an
            // Office pane.
            frame = new Panel { Dock = top ? DockStyle.Top : DockStyle.Right, Width = 300, Height = Math.Min(pane.Height > 0 ? pane.Height : 300, body.Height * 2 / 3) };
            pane.Control.Dock = DockStyle.Fill;
            frame.Controls.Add(pane.Control);
            body.Controls.Add(frame);
        }
    }

    // An item's window: Outlook's Delete command, its fields, its ribbon (for a contact also the contact card's menu), the form
    // regions declared for its message class, and for mail the body, whose selection is the Word editor's selection.
    class InspectorWindow : Form
    {
        public InspectorWindow(Outlook.Application app, Outlook.Inspector inspector)
        {
            var item = (Outlook.ItemBase)inspector.CurrentItem;
            Text = item.Subject ?? (item as Outlook.ContactItem)?.FullName ?? item.GetType().Name;
            Size = new Size(800, 700);
            Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = item, ToolbarVisible = false });
            if (item is Outlook.MailItem)
            {
                var text = new TextBox { Dock = DockStyle.Bottom, Height = 250, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Text = item.Body ?? "" };
                void Select()
                {
                    var doc = (Word.Document)inspector.WordEditor;
                    doc.Activate();
                    doc.Application.Selection.SetRange(text.SelectionStart, text.SelectionStart + text.SelectionLength);
                }
                text.MouseUp += (s, e) => Select();
                text.KeyUp += (s, e) => Select();
                Controls.Add(text);
            }
            string messageClass = item is Outlook.ContactItem ? "IPM.Contact" : item is Outlook.AppointmentItem ? "IPM.Appointment" : "IPM.Note";
            var mode = item.EntryID == null ? Outlook.OlFormRegionMode.olFormRegionCompose : Outlook.OlFormRegionMode.olFormRegionRead;
            foreach (Type t in typeof(LanvoRix.ThisAddIn).Assembly.GetTypes().Where(t => typeof(IFormRegionFactory).IsAssignableFrom(t)
                && t.GetCustomAttribute<FormRegionMessageClassAttribute>()?.MessageClass == messageClass))
            {
                var factory = (IFormRegionFactory)Activator.CreateInstance(t);
                if (!factory.IsDisplayedForItem(item, mode, Outlook.OlFormRegionSize.olFormRegionTypeAdjoining)) continue;
                var region = (Control)factory.CreateFormRegion(new Outlook.FormRegion(inspector));
                region.Dock = DockStyle.Bottom;
                Controls.Add(region);
            }
            // Microsoft.Outlook.Appointment is not in ribbonIds, so Ribbon gives null and an
            // appointment window shows no add-in ribbon, unlike Outlook, which asks GetCustomUI
            // for that id.
            string xml = Program.Ribbon(item is Outlook.ContactItem ? "Microsoft.Outlook.Contact" : item is Outlook.MailItem ? "Microsoft.Outlook.Mail.Read" : "Microsoft.Outlook.Appointment");
            if (item is Outlook.ContactItem contact && Program.Ribbon("Microsoft.Mso.IMLayerUI") is string card) Controls.Add(new RibbonView(card, new ContactCard(contact)));
            if (xml != null) Controls.Add(new RibbonView(xml, inspector));
            var commands = new ToolStrip();
            commands.Items.Add("Delete", null, (s, e) =>
            {
                // deleted unless a BeforeDelete handler cancels (a handler added last sees the final Cancel); the window then closes unsaved
                bool deleted = false;
                Outlook.ItemEvents_10_BeforeDeleteEventHandler last = (object i, ref bool cancel) => deleted = !cancel;
                item.BeforeDelete += last;
                item.Delete();
                item.BeforeDelete -= last;
                if (deleted) inspector.Close(Outlook.OlInspectorClose.olDiscard);
            });
            Controls.Add(commands);
            ((Outlook.InspectorEvents_10_Event)inspector).Close += () => Program.OnUi(Close);
            // Closing the window while its inspector is still open always saves the item, unlike
            // Outlook, which asks before saving changes.
            FormClosed += (s, e) => { if (app.Inspectors.Cast<Outlook.Inspector>().Contains(inspector)) inspector.Close(Outlook.OlInspectorClose.olSave); };
        }
    }

    // Stands in for Office's contact card (IMsoContactCard) of a contact: an Outlook address book entry, the contact's address.
    class ContactCard : IMsoContactCard
    {
        readonly Outlook.ContactItem contact;
        public ContactCard(Outlook.ContactItem contact) { this.contact = contact; }
        public string Address => new Outlook.Recipient(contact.Email1Address ?? contact.FullName ?? "").EntryID;
        public MsoContactCardAddressType AddressType => MsoContactCardAddressType.msoContactCardAddressTypeOutlook;
    }
}
