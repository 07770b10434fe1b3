// Stand-in for Microsoft.Office.Core (office.dll: ribbon, contact card, task-pane dock, legacy command bars) and stdole.IPictureDisp.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility { string GetCustomUI(string RibbonID); }

    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
    }

    // The ribbon the host builds: the add-in's invalidations reach the host through Invalidated (null id = every control).
    public class RibbonUI : IRibbonUI
    {
        public event Action<string> Invalidated;
        public void Invalidate() => Invalidated?.Invoke(null);
        public void InvalidateControl(string ControlID) => Invalidated?.Invoke(ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        string Tag { get; }
        object Context { get; }
    }

    // The control the host passes to the callbacks.
    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, string tag, object context) { Id = id; Tag = tag; Context = context; }
        public string Id { get; }
        public string Tag { get; }
        public object Context { get; }
    }

    public enum MsoContactCardAddressType { msoContactCardAddressTypeOutlook = 1 }

    public interface IMsoContactCard
    {
        string Address { get; }
        MsoContactCardAddressType AddressType { get; }
    }

    public enum MsoCTPDockPosition { msoCTPDockPositionTop = 1, msoCTPDockPositionRight = 2 }

    public interface CommandBar { }
    public interface CommandBarControl { }
    public interface CommandBarPopup { }
    public interface CommandBarButton { }
    public interface CommandBarComboBox { }
}

namespace stdole
{
    [ComImport, Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPictureDisp { }
}
