// Stand-in for the VSTO 3.0 (v9.0) runtime: Microsoft.Office.Tools(.Outlook), Microsoft.VisualStudio.Tools.Applications.Runtime,
// Microsoft.VisualStudio.Tools.Office. The host drives an add-in through IEntryPoint / IOfficeEntryPoint as Office does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Microsoft.VisualStudio.Tools.Office;
using OL = Microsoft.Office.Interop.Outlook;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    /// <summary>
    /// Imitates the VSTO runtime pieces an Outlook add-in builds on, so the host program can run
    /// one without Office. The host calls IEntryPoint's steps in order on an OutlookAddIn, which
    /// keeps the context and takes its item provider from it in Initialize, then asks it for the
    /// ribbon object through RequestService. Panes added through any CustomTaskPaneCollection also
    /// go into the static AllPanes list the host window reads. Open FormRegionControl instances sit
    /// in a shared list that FormRegionReadOnlyCollection copies when it is built.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute { public StartupObjectAttribute(int index) { } }

    // Start sequence: Initialize(host context), InitializeDataBindings, FinishInitialization (raises Startup); OnShutdown (raises Shutdown).
    public interface IEntryPoint
    {
        void Initialize(IServiceProvider hostContext);
        void InitializeDataBindings();
        void FinishInitialization();
        void OnShutdown();
    }

    public interface IHostItemProvider { object GetHostObject(Type primaryType, string primaryCookie); }

    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }
}

namespace Microsoft.VisualStudio.Tools.Office
{
    // RequestService(typeof(IRibbonExtensibility).GUID) returns the add-in's ribbon object.
    public interface IOfficeEntryPoint { object RequestService(Guid serviceGuid); }
}

namespace Microsoft.Office.Tools
{
    public class CustomTaskPane
    {
        bool visible;
        internal CustomTaskPane(UserControl control, string title) { Control = control; Title = title; }
        public UserControl Control { get; }
        public string Title { get; }
        public MsoCTPDockPosition DockPosition { get; set; } = MsoCTPDockPosition.msoCTPDockPositionRight;
        public int Height { get; set; }
        public event EventHandler VisibleChanged;

        public bool Visible
        {
            get => visible;
            set { if (visible == value) return; visible = value; VisibleChanged?.Invoke(this, EventArgs.Empty); }
        }
    }

    public class CustomTaskPaneCollection : IEnumerable<CustomTaskPane>, IDisposable
    {
        // Every pane created by any add-in, for the host window.
        public static readonly List<CustomTaskPane> AllPanes = new List<CustomTaskPane>();
        readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        /// <summary>
        /// All five arguments are ignored, so a pane reaches a window only through AllPanes and the
        /// host, unlike VSTO, whose panes show in Office's own windows.
        /// </summary>
        public CustomTaskPaneCollection(IHostItemProvider itemProvider, IServiceProvider hostContext, string primaryCookie, object containerComponent, string identifier) { }

        public int Count => panes.Count;
        public CustomTaskPane this[int index] => panes[index];
        public void BeginInit() { }
        public void EndInit() { }

        public CustomTaskPane Add(UserControl control, string title)
        {
            var p = new CustomTaskPane(control, title);
            panes.Add(p);
            AllPanes.Add(p);
            return p;
        }

        public void Dispose()
        {
            foreach (CustomTaskPane p in panes) { p.Visible = false; AllPanes.Remove(p); p.Control.Dispose(); }
            panes.Clear();
        }

        public IEnumerator<CustomTaskPane> GetEnumerator() => panes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    public class OutlookAddIn : IEntryPoint, IOfficeEntryPoint
    {
        public OutlookAddIn(string primaryCookie, string identifier) { }

        protected IServiceProvider HostContext { get; private set; }
        protected IHostItemProvider ItemProvider { get; private set; }
        protected ICachedDataProvider DataHost => HostContext?.GetService(typeof(ICachedDataProvider)) as ICachedDataProvider;
        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected virtual void Initialize() { }
        protected virtual void InitializeDataBindings() { }
        protected virtual void FinishInitialization() { }
        protected virtual void OnStartup() => Startup?.Invoke(this, EventArgs.Empty);
        protected virtual void OnShutdown() => Shutdown?.Invoke(this, EventArgs.Empty);
        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject() => null;
        protected void BeginInit() { }
        protected void EndInit() { }

        // Without a host item provider the host object is made directly (every Outlook Application shares one session).
        protected T GetHostItem<T>(Type primaryType, string primaryCookie) =>
            (T)(ItemProvider != null ? ItemProvider.GetHostObject(primaryType, primaryCookie) : Activator.CreateInstance(primaryType));

        void IEntryPoint.Initialize(IServiceProvider hostContext)
        {
            HostContext = hostContext;
            ItemProvider = hostContext?.GetService(typeof(IHostItemProvider)) as IHostItemProvider;
            Initialize();
        }

        void IEntryPoint.InitializeDataBindings() => InitializeDataBindings();
        void IEntryPoint.FinishInitialization() => FinishInitialization();
        void IEntryPoint.OnShutdown() => OnShutdown();
        object IOfficeEntryPoint.RequestService(Guid serviceGuid) => serviceGuid == typeof(IRibbonExtensibility).GUID ? CreateRibbonExtensibilityObject() : null;
    }

    public interface IFormRegion { }

    public interface IFormRegionFactory
    {
        FormRegionManifest Manifest { get; }
        IFormRegion CreateFormRegion(OL.FormRegion formRegion);
        byte[] GetFormRegionStorage(object outlookItem, OL.OlFormRegionMode formRegionMode, OL.OlFormRegionSize formRegionSize);
        bool IsDisplayedForItem(object outlookItem, OL.OlFormRegionMode formRegionMode, OL.OlFormRegionSize formRegionSize);
        string Kind { get; }
    }

    // A form region: FormRegionShowing when the control loads, FormRegionClosed when its inspector closes.
    public class FormRegionControl : UserControl, IFormRegion
    {
        internal static readonly List<FormRegionControl> open = new List<FormRegionControl>();

        public FormRegionControl(OL.FormRegion formRegion)
        {
            OutlookFormRegion = formRegion;
            if (formRegion?.Inspector != null) ((OL.InspectorEvents_10_Event)formRegion.Inspector).Close += InspectorClosed;
            lock (open) open.Add(this);
        }

        public OL.FormRegion OutlookFormRegion { get; }
        public object OutlookItem => OutlookFormRegion?.Item;
        public IFormRegionFactory Factory { get; set; }
        public event EventHandler FormRegionShowing;
        public event EventHandler FormRegionClosed;

        protected override void OnLoad(EventArgs e)
        {
            FormRegionShowing?.Invoke(this, EventArgs.Empty);
            base.OnLoad(e);
        }

        void InspectorClosed()
        {
            lock (open) open.Remove(this);
            FormRegionClosed?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            lock (open) open.Remove(this);
            base.Dispose(disposing);
        }
    }

    // The form regions open at construction time.
    public class FormRegionReadOnlyCollection
    {
        readonly List<IFormRegion> regions;
        protected FormRegionReadOnlyCollection() { lock (FormRegionControl.open) regions = FormRegionControl.open.ToList<IFormRegion>(); }
        protected TFormRegion FindFirst<TFormRegion>() where TFormRegion : IFormRegion => regions.OfType<TFormRegion>().FirstOrDefault();
    }

    public class FormRegionManifest
    {
        public string FormRegionName { get; set; }
        public FormRegionManifestIcons Icons { get; } = new FormRegionManifestIcons();
    }

    public class FormRegionManifestIcons
    {
        public System.Drawing.Icon Default { get; set; }
        public System.Drawing.Image Page { get; set; }
    }

    public class FormRegionInitializingEventArgs : CancelEventArgs
    {
        public FormRegionInitializingEventArgs(object outlookItem, OL.OlFormRegionMode formRegionMode, OL.OlFormRegionSize formRegionSize, bool cancel) : base(cancel)
        {
            OutlookItem = outlookItem; FormRegionMode = formRegionMode; FormRegionSize = formRegionSize;
        }
        public object OutlookItem { get; }
        public OL.OlFormRegionMode FormRegionMode { get; }
        public OL.OlFormRegionSize FormRegionSize { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class FormRegionMessageClassAttribute : Attribute
    {
        public const string Appointment = "IPM.Appointment";
        public const string Contact = "IPM.Contact";
        public FormRegionMessageClassAttribute(string messageClass) { MessageClass = messageClass; }
        public string MessageClass { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class FormRegionNameAttribute : Attribute
    {
        public FormRegionNameAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public static class FormRegionKindConstants { public const string WindowsForms = "FormRegion.WindowsForms"; }
}
