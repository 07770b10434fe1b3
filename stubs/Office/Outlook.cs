// Stand-in for Microsoft.Office.Interop.Outlook (Outlook 2010 PIA): application, session, folders, windows.
// One shared session behind every Application, kept in the XML file named by LANVORIX_OUTLOOK_STORE.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders { olFolderInbox = 6, olFolderCalendar = 9, olFolderContacts = 10, olFolderJournal = 11, olFolderDrafts = 16 }
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olJournalItem = 4, olDistributionListItem = 7 }
    public enum OlInspectorClose { olSave = 0, olDiscard = 1 }
    public enum OlFormRegionMode { olFormRegionRead = 0, olFormRegionCompose = 1 }
    public enum OlFormRegionSize { olFormRegionTypeSeparate = 0, olFormRegionTypeAdjoining = 1 }

    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_CloseEventHandler();
    public delegate void InspectorEvents_10_CloseEventHandler();
    public delegate void InspectorEvents_10_ActivateEventHandler();

    public interface _Application
    {
        NameSpace Session { get; }
        NameSpace GetNamespace(string Type);
        object CreateItem(OlItemType ItemType);
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
    }

    public class Application : _Application
    {
        internal static readonly Explorers explorers = new Explorers();
        internal static readonly Inspectors inspectors = new Inspectors();
        public NameSpace Session => NameSpace.Shared;
        public Explorers Explorers => explorers;
        public Inspectors Inspectors => inspectors;

        public NameSpace GetNamespace(string Type)
        {
            if (!"MAPI".Equals(Type, StringComparison.OrdinalIgnoreCase)) throw new ArgumentException("Unknown namespace " + Type);
            return Session;
        }

        /// <summary>
        /// Only item types that a default folder holds can be created in this stub:
        /// olDistributionListItem has no entry in kinds, so First throws, whereas Outlook's
        /// CreateItem creates a distribution list.
        /// </summary>
        public object CreateItem(OlItemType ItemType) =>
            Session.GetDefaultFolder(NameSpace.kinds.First(k => k.Value == ItemType).Key).Items.Add(ItemType);

        public Explorer ActiveExplorer() => explorers.list.LastOrDefault();
        public Inspector ActiveInspector() => inspectors.list.LastOrDefault();
    }

    public class ApplicationClass : Application { }

    public class NameSpace
    {
        internal static readonly Dictionary<OlDefaultFolders, OlItemType> kinds = new Dictionary<OlDefaultFolders, OlItemType>
        {
            { OlDefaultFolders.olFolderCalendar, OlItemType.olAppointmentItem }, { OlDefaultFolders.olFolderContacts, OlItemType.olContactItem },
            { OlDefaultFolders.olFolderJournal, OlItemType.olJournalItem }, { OlDefaultFolders.olFolderDrafts, OlItemType.olMailItem },
            { OlDefaultFolders.olFolderInbox, OlItemType.olMailItem },
        };
        internal static readonly object sync = new object();
        static NameSpace shared;
        readonly string path;
        readonly List<Folder> roots = new List<Folder>();

        internal static NameSpace Shared { get { lock (sync) return shared ?? (shared = new NameSpace()); } }

        NameSpace()
        {
            string p = Environment.GetEnvironmentVariable("LANVORIX_OUTLOOK_STORE");
            path = Path.GetFullPath(string.IsNullOrEmpty(p) ? "outlook-store.xml" : p);
            if (!File.Exists(path)) return;
            foreach (XElement f in XDocument.Load(path).Root.Elements("folder")) roots.Add(Folder.Load(f, null));
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            lock (sync)
            {
                Folder f = roots.FirstOrDefault(r => r.Kind == FolderType);
                if (f == null) roots.Add(f = new Folder(FolderType.ToString().Substring(8), kinds[FolderType], FolderType));
                return f;
            }
        }

        /// <summary>
        /// The current user here is the Windows account name, used as the address too, rather than
        /// the mailbox user of the Outlook profile.
        /// </summary>
        public Recipient CurrentUser => new Recipient(Environment.UserName);

        /// <summary>
        /// In this stub an entry ID is just the hex form of the UTF-8 address that
        /// Recipient.EntryID builds, so the ID is turned back into a Recipient; Outlook's entry IDs
        /// are opaque store identifiers.
        /// </summary>
        public AddressEntry GetAddressEntryFromID(string ID) =>
            new Recipient(Encoding.UTF8.GetString(Enumerable.Range(0, ID.Length / 2).Select(i => Convert.ToByte(ID.Substring(i * 2, 2), 16)).ToArray())).AddressEntry;

        internal IEnumerable<ItemBase> AllItems()
        {
            lock (sync) return roots.SelectMany(r => r.Tree()).SelectMany(f => f.list).ToList();
        }

        internal void Persist()
        {
            lock (sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                new XDocument(new XElement("outlook", roots.Select(r => r.ToXml()))).Save(path);
            }
        }
    }

    public class MAPIFolder
    {
        internal readonly List<ItemBase> list = new List<ItemBase>();
        internal readonly OlDefaultFolders? Kind;
        internal readonly OlItemType DefaultItemType;

        internal MAPIFolder(string name, OlItemType type, OlDefaultFolders? kind)
        {
            Name = name; DefaultItemType = type; Kind = kind;
            Items = new Items(this);
            Folders = new Folders(this);
        }

        public string Name { get; }
        public Items Items { get; }
        public Folders Folders { get; }

        internal IEnumerable<MAPIFolder> Tree() => new[] { this }.Concat(Folders.list.SelectMany(f => f.Tree()));

        internal XElement ToXml() => new XElement("folder", new XAttribute("name", Name), new XAttribute("type", DefaultItemType),
            Kind == null ? null : new XAttribute("default", Kind), list.Select(i => i.ToXml()), Folders.list.Select(f => f.ToXml()));
    }

    public class Folder : MAPIFolder
    {
        internal Folder(string name, OlItemType type, OlDefaultFolders? kind) : base(name, type, kind) { }

        internal static Folder Load(XElement x, MAPIFolder parent)
        {
            OlDefaultFolders? kind = x.Attribute("default") == null ? (OlDefaultFolders?)null : (OlDefaultFolders)Enum.Parse(typeof(OlDefaultFolders), (string)x.Attribute("default"));
            OlItemType type = x.Attribute("type") != null ? (OlItemType)Enum.Parse(typeof(OlItemType), (string)x.Attribute("type"))
                : parent?.DefaultItemType ?? (kind == null ? OlItemType.olContactItem : NameSpace.kinds[kind.Value]);
            var f = new Folder((string)x.Attribute("name") ?? kind.ToString().Substring(8), type, kind);
            foreach (XElement i in x.Elements("item")) f.list.Add(ItemBase.Load(i, f));
            foreach (XElement s in x.Elements("folder")) f.Folders.list.Add(Load(s, f));
            return f;
        }
    }

    public class Folders : IEnumerable
    {
        readonly MAPIFolder owner;
        internal readonly List<Folder> list = new List<Folder>();
        internal Folders(MAPIFolder owner) { this.owner = owner; }

        public int Count => list.Count;

        /// <summary>
        /// A name that matches no folder gives null in this stub, where Outlook raises an error.
        /// </summary>
        public MAPIFolder this[object Index] => Index is int i ? list[i - 1]
            : list.FirstOrDefault(f => string.Equals(f.Name, (string)Index, StringComparison.OrdinalIgnoreCase));

        public MAPIFolder Add(string Name, object Type = null)
        {
            if (this[Name] != null) throw new ArgumentException("A folder named " + Name + " already exists");
            var f = new Folder(Name, Type is OlDefaultFolders d ? NameSpace.kinds[d] : owner.DefaultItemType, null);
            lock (NameSpace.sync) list.Add(f);
            NameSpace.Shared.Persist();
            return f;
        }

        public IEnumerator GetEnumerator() { lock (NameSpace.sync) return list.ToList().GetEnumerator(); }
    }

    public class Recipient
    {
        public Recipient(string Name) { this.Name = Name; Address = Name; }
        public string Name { get; }
        public string Address { get; }
        public string EntryID => string.Concat(Encoding.UTF8.GetBytes(Address).Select(b => b.ToString("X2")));

        public AddressEntry AddressEntry
        {
            get
            {
                ContactItem c = NameSpace.Shared.AllItems().OfType<ContactItem>().FirstOrDefault(i =>
                    new[] { i.Email1Address, i.Email2Address, i.Email3Address }.Contains(Address, StringComparer.OrdinalIgnoreCase));
                return new AddressEntry(c?.FullName ?? Name, Address);
            }
        }
    }

    public class Recipients : IEnumerable
    {
        internal readonly List<Recipient> list = new List<Recipient>();
        public int Count => list.Count;
        public Recipient this[object Index] => list[(int)Index - 1];
        public Recipient Add(string Name) { var r = new Recipient(Name); list.Add(r); return r; }
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }

    public class AddressEntry
    {
        internal AddressEntry(string name, string address) { Name = name; Address = address; }
        public string Name { get; }
        public string Address { get; }
        /// <summary>
        /// Always SMTP in this stub, while Outlook also reports EX for Exchange entries.
        /// </summary>
        public string Type => "SMTP";
    }

    public class Selection : IEnumerable
    {
        readonly List<object> list;
        internal Selection(List<object> items) { list = items.ToList(); }
        public int Count => list.Count;
        public object this[object Index] => list[(int)Index - 1];
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class Attachment { public string DisplayName { get; } }

    public class AttachmentSelection : IEnumerable
    {
        readonly List<Attachment> list = new List<Attachment>();
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public interface OutlookBarShortcut { string Name { get; } }
    public interface Store { string DisplayName { get; } }
    public interface View { string Name { get; } }
    public interface NavigationGroup { string Name { get; } }
    public interface NavigationModule { }

    public interface ExplorerEvents_10_Event { event ExplorerEvents_10_CloseEventHandler Close; }

    public class Explorer : ExplorerEvents_10_Event
    {
        readonly List<object> selected = new List<object>();
        MAPIFolder folder;
        ExplorerEvents_10_CloseEventHandler close;
        internal Explorer(MAPIFolder folder) { this.folder = folder; }

        public MAPIFolder CurrentFolder { get => folder; set { folder = value; ClearSelection(); } }
        public Selection Selection => new Selection(selected);
        /// <summary>
        /// Each read gives a new, empty selection, and Attachment.DisplayName is never set, unlike
        /// Outlook, where this lists the attachments the user has selected.
        /// </summary>
        public AttachmentSelection AttachmentSelection => new AttachmentSelection();
        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        event ExplorerEvents_10_CloseEventHandler ExplorerEvents_10_Event.Close { add => close += value; remove => close -= value; }

        public void Close() { if (Application.explorers.list.Remove(this)) close?.Invoke(); }
        public void AddToSelection(object Item) { selected.Add(Item); SelectionChange?.Invoke(); }
        public void ClearSelection() { selected.Clear(); SelectionChange?.Invoke(); }
    }

    public class Explorers : IEnumerable
    {
        internal readonly List<Explorer> list = new List<Explorer>();
        public int Count => list.Count;
        public Explorer this[object Index] => list[(int)Index - 1];
        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

        /// <summary>
        /// DisplayMode is ignored in this stub, and NewExplorer fires as soon as the explorer joins
        /// the list.
        /// </summary>
        public Explorer Add(object Folder, object DisplayMode = null)
        {
            var e = new Explorer((MAPIFolder)Folder);
            list.Add(e);
            NewExplorer?.Invoke(e);
            return e;
        }

        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }

    public interface InspectorEvents_10_Event { event InspectorEvents_10_CloseEventHandler Close; }

    public class Inspector : InspectorEvents_10_Event
    {
        Word.Document editor;
        InspectorEvents_10_CloseEventHandler close;
        internal Inspector(ItemBase item, bool modal) { CurrentItem = item; Modal = modal; }

        public object CurrentItem { get; }
        public bool Modal { get; }
        public AttachmentSelection AttachmentSelection => new AttachmentSelection();
        public object WordEditor => editor ?? (editor = new Word.Document(((ItemBase)CurrentItem).Body));
        public event InspectorEvents_10_ActivateEventHandler Activate;
        event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close { add => close += value; remove => close -= value; }

        internal void Show() => Activate?.Invoke();

        public void Close(OlInspectorClose SaveMode)
        {
            if (SaveMode == OlInspectorClose.olSave) ((ItemBase)CurrentItem).Save();
            if (Application.inspectors.list.Remove(this)) close?.Invoke();
        }
    }

    public class Inspectors : IEnumerable
    {
        internal readonly List<Inspector> list = new List<Inspector>();
        public int Count => list.Count;
        public Inspector this[object Index] => list[(int)Index - 1];
        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        internal void Open(ItemBase item, bool modal)
        {
            Inspector i = list.FirstOrDefault(x => x.CurrentItem == item);
            if (i == null)
            {
                list.Add(i = new Inspector(item, modal));
                NewInspector?.Invoke(i);
            }
            i.Show();
        }

        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }

    public class FormRegion
    {
        public FormRegion(Inspector Inspector) { this.Inspector = Inspector; }
        public Inspector Inspector { get; }
        public object Item => Inspector.CurrentItem;
    }
}
