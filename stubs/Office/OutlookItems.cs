// Stand-in for Microsoft.Office.Interop.Outlook (Outlook 2010 PIA): Items (Find/Restrict filters, events) and the item types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlBusyStatus { olFree = 0, olTentative = 1, olBusy = 2, olOutOfOffice = 3 }
    public enum OlUserPropertyType { olInteger = 20 }
    public enum OlRecurrenceType { olRecursDaily = 0, olRecursWeekly = 1, olRecursMonthly = 2 }

    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
    public delegate void ItemsEvents_ItemRemoveEventHandler();
    public delegate void ItemEvents_10_BeforeDeleteEventHandler(object Item, ref bool Cancel);
    public delegate void ItemEvents_10_PropertyChangeEventHandler(string Name);
    public delegate void ItemEvents_10_CustomPropertyChangeEventHandler(string Name);

    public class Items : IEnumerable
    {
        static readonly Regex token = new Regex(@"\G\s*(?:\[([^\]]+)\]\s*(<>|>=|<=|=|>|<)\s*'((?:[^']|'')*)'|(AND|OR)(?![\w]))\s*", RegexOptions.IgnoreCase);
        readonly MAPIFolder folder;
        readonly string[] filters;
        string findFilter;
        int findPos;

        internal Items(MAPIFolder folder, params string[] filters) { this.folder = folder; this.filters = filters; }

        List<ItemBase> View() { lock (NameSpace.sync) return folder.list.Where(i => filters.All(f => Match(i, f))).ToList(); }

        public int Count => View().Count;
        public object this[object Index] => View()[(int)Index - 1];
        // live, as Outlook's: an item deleted while the collection is walked moves the later ones down a place
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; ; i++)
            {
                List<ItemBase> view = View();
                if (i >= view.Count) yield break;
                yield return view[i];
            }
        }
        public event ItemsEvents_ItemAddEventHandler ItemAdd;
        public event ItemsEvents_ItemChangeEventHandler ItemChange;
        public event ItemsEvents_ItemRemoveEventHandler ItemRemove;

        public object Add(object Type = null) => ItemBase.Create(Type is OlItemType t ? t : folder.DefaultItemType, folder);

        public Items Restrict(string Filter) { Match(null, Filter); return new Items(folder, filters.Concat(new[] { Filter }).ToArray()); }

        public object Find(string Filter) { findFilter = Filter; findPos = 0; return FindNext(); }

        public object FindNext()
        {
            List<ItemBase> view = View();
            while (findPos < view.Count)
            {
                ItemBase i = view[findPos++];
                if (Match(i, findFilter)) return i;
            }
            return null;
        }

        internal void Raise(ItemBase added, ItemBase changed)
        {
            if (added != null) ItemAdd?.Invoke(added);
            else if (changed != null) ItemChange?.Invoke(changed);
            else ItemRemove?.Invoke();
        }

        // Jet filter: [Prop] op 'value' terms joined by AND / OR (AND binds tighter); item null only checks the syntax.
        static bool Match(ItemBase item, string filter)
        {
            // Parentheses, NOT and @SQL queries, which Outlook's Restrict and Find accept, are not
            // parsed here: the token pattern stops at them, leaving pos short of the end, so the
            // filter is rejected with ArgumentException.
            bool any = false, all = true;
            int pos = 0;
            for (Match m = token.Match(filter); m.Success && pos < filter.Length; m = token.Match(filter, pos))
            {
                pos += m.Length;
                if (m.Groups[4].Success)
                {
                    if (m.Groups[4].Value.Equals("OR", StringComparison.OrdinalIgnoreCase)) { any |= all; all = true; }
                }
                else if (item != null) all &= Test(item, m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value.Replace("''", "'"));
            }
            if (pos < filter.Length) throw new ArgumentException("Cannot parse condition: " + filter);
            return any | all;
        }

        static bool Test(ItemBase item, string prop, string op, string value)
        {
            var p = item.GetType().GetProperty(prop);
            if (p == null) return false;
            object v = p.GetValue(item, null);
            // Any value that is not a DateTime is compared as text, ignoring case, so a stored 10
            // tested with [X] < '9' matches, because "10" sorts before "9"; Outlook compares
            // numeric properties by value.
            int c = v is DateTime d ? d.CompareTo(DateTime.Parse(value, CultureInfo.CurrentCulture))
                : string.Compare(Convert.ToString(v, CultureInfo.CurrentCulture) ?? "", value, StringComparison.OrdinalIgnoreCase);
            switch (op)
            {
                case "=": return c == 0;
                case "<>": return c != 0;
                case ">": return c > 0;
                case "<": return c < 0;
                case ">=": return c >= 0;
                default: return c <= 0;
            }
        }
    }

    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
        event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        event ItemEvents_10_CustomPropertyChangeEventHandler CustomPropertyChange;
    }

    // Common part of the item classes: properties kept by name (so they are stored and filtered generically).
    public abstract class ItemBase : ItemEvents_10_Event
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
        internal MAPIFolder Parent;
        internal OlItemType ItemType;

        protected ItemBase() { UserProperties = new UserProperties(this); }

        internal T G<T>(T def = default, [CallerMemberName] string n = null) => props.TryGetValue(n, out object v) ? (T)v : def;
        internal void S(object v, [CallerMemberName] string n = null) { props[n] = v; PropertyChange?.Invoke(n); }

        public string EntryID => G<string>();
        public string Subject { get => G<string>(); set => S(value); }
        public string Body { get => G<string>(); set => S(value); }
        public DateTime LastModificationTime => G<DateTime>();
        public UserProperties UserProperties { get; }
        public event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
        public event ItemEvents_10_PropertyChangeEventHandler PropertyChange;
        public event ItemEvents_10_CustomPropertyChangeEventHandler CustomPropertyChange;

        internal void RaiseCustom(string name) => CustomPropertyChange?.Invoke(name);

        public void Save()
        {
            bool added;
            lock (NameSpace.sync)
            {
                DateTime now = DateTime.Now;
                props["LastModificationTime"] = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
                if (EntryID == null) props["EntryID"] = Guid.NewGuid().ToString("N").ToUpperInvariant();
                added = !Parent.list.Contains(this);
                if (added) Parent.list.Add(this);
            }
            NameSpace.Shared.Persist();
            Parent.Items.Raise(added ? this : null, this);
        }

        public void Delete()
        {
            bool cancel = false;
            BeforeDelete?.Invoke(this, ref cancel);
            if (cancel) return;
            bool removed;
            lock (NameSpace.sync) removed = Parent.list.Remove(this);
            if (!removed) return;
            NameSpace.Shared.Persist();
            Parent.Items.Raise(null, null);
        }

        /// <summary>
        /// Display opens no window in this stub: it only adds or reuses an inspector and raises
        /// NewInspector and then Activate.
        /// </summary>
        public void Display(object Modal = null) => Application.inspectors.Open(this, Modal is bool b && b);

        public void Close(OlInspectorClose SaveMode)
        {
            Inspector i = Application.inspectors.list.FirstOrDefault(x => x.CurrentItem == this);
            if (i != null) i.Close(SaveMode);
            else if (SaveMode == OlInspectorClose.olSave) Save();
        }

        internal static ItemBase Create(OlItemType type, MAPIFolder folder)
        {
            ItemBase i = type == OlItemType.olContactItem ? new ContactItemClass() : type == OlItemType.olAppointmentItem ? new AppointmentItem()
                : type == OlItemType.olJournalItem ? new JournalItem() : type == OlItemType.olDistributionListItem ? new DistListItem() : (ItemBase)new MailItem();
            i.ItemType = type;
            i.Parent = folder;
            return i;
        }

        internal XElement ToXml() => new XElement("item", new XAttribute("type", ItemType),
            props.Select(p => Value("p", p.Key, p.Value)),
            UserProperties.list.Select(u => Value("u", u.Name, u.Value, new XAttribute("type", u.Type))),
            (this as AppointmentItem)?.Recipients.list.Select(r => new XElement("r", r.Name)));

        static XElement Value(string tag, string name, object v, XAttribute extra = null) => new XElement(tag, new XAttribute("n", name), extra,
            v == null || v is string ? null : new XAttribute("t", v.GetType().FullName),
            v is DateTime d ? d.ToString("o") : Convert.ToString(v, CultureInfo.InvariantCulture));

        // A value's type: its "t" attribute, else the type of the item property of that name, else string.
        static object Parse(XElement x, Type declared = null)
        {
            string t = (string)x.Attribute("t");
            Type type = t == null ? declared ?? typeof(string) : Type.GetType(t) ?? typeof(ItemBase).Assembly.GetType(t);
            if (type == typeof(string)) return x.Value;
            return type == typeof(DateTime) ? DateTime.Parse(x.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                : type.IsEnum ? Enum.Parse(type, x.Value) : Convert.ChangeType(x.Value, type, CultureInfo.InvariantCulture);
        }

        internal static ItemBase Load(XElement x, MAPIFolder folder)
        {
            ItemBase i = Create(x.Attribute("type") == null ? folder.DefaultItemType : (OlItemType)Enum.Parse(typeof(OlItemType), (string)x.Attribute("type")), folder);
            foreach (XElement p in x.Elements("p")) i.props[(string)p.Attribute("n")] = Parse(p, i.GetType().GetProperty((string)p.Attribute("n"))?.PropertyType);
            if (i.EntryID == null) i.props["EntryID"] = Guid.NewGuid().ToString("N").ToUpperInvariant();
            foreach (XElement u in x.Elements("u"))
                i.UserProperties.list.Add(new UserProperty(i, (string)u.Attribute("n"), (OlUserPropertyType)Enum.Parse(typeof(OlUserPropertyType), (string)u.Attribute("type")), Parse(u, typeof(int))));
            foreach (XElement r in x.Elements("r")) ((AppointmentItem)i).Recipients.Add(r.Value);
            return i;
        }
    }

    public class UserProperties : IEnumerable
    {
        readonly ItemBase item;
        internal readonly List<UserProperty> list = new List<UserProperty>();
        internal UserProperties(ItemBase item) { this.item = item; }

        public int Count => list.Count;
        public UserProperty this[object Index] => Index is int i ? list[i - 1] : Find((string)Index);
        public UserProperty Find(string Name, object Custom = null) => list.FirstOrDefault(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));

        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            UserProperty p = Find(Name);
            if (p == null) list.Add(p = new UserProperty(item, Name, Type, Type == OlUserPropertyType.olInteger ? (object)0 : null));
            return p;
        }

        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }

    public class UserProperty
    {
        readonly ItemBase item;
        object value;
        internal UserProperty(ItemBase item, string name, OlUserPropertyType type, object value) { this.item = item; Name = name; Type = type; this.value = value; }

        public string Name { get; }
        public OlUserPropertyType Type { get; }
        public object Value { get => value; set { this.value = value; item.RaiseCustom(Name); } }
        public void Delete() { item.UserProperties.list.Remove(this); item.RaiseCustom(Name); }
    }

    public interface ContactItem : ItemEvents_10_Event
    {
        string EntryID { get; }
        string Subject { get; set; }
        string Body { get; set; }
        DateTime LastModificationTime { get; }
        UserProperties UserProperties { get; }
        void Save();
        void Delete();
        void Display(object Modal = null);
        void Close(OlInspectorClose SaveMode);
        string FullName { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string CompanyName { get; set; }
        string CustomerID { get; set; }
        string Title { get; set; }
        string WebPage { get; set; }
        string Email1Address { get; set; }
        string Email2Address { get; set; }
        string Email3Address { get; set; }
        string IMAddress { get; set; }
        string MailingAddressStreet { get; set; }
        string MailingAddressCity { get; set; }
        string MailingAddressCountry { get; set; }
        string MailingAddressPostalCode { get; set; }
        string BusinessTelephoneNumber { get; set; }
        string Business2TelephoneNumber { get; set; }
        string MobileTelephoneNumber { get; set; }
        string HomeTelephoneNumber { get; set; }
        string Home2TelephoneNumber { get; set; }
        string OtherTelephoneNumber { get; set; }
        string PagerNumber { get; set; }
        string CompanyMainTelephoneNumber { get; set; }
        string CarTelephoneNumber { get; set; }
        string CallbackTelephoneNumber { get; set; }
        string AssistantTelephoneNumber { get; set; }
        string TTYTDDTelephoneNumber { get; set; }
        string TelexNumber { get; set; }
        string RadioTelephoneNumber { get; set; }
        string PrimaryTelephoneNumber { get; set; }
        string HomeFaxNumber { get; set; }
        string BusinessFaxNumber { get; set; }
        string OtherFaxNumber { get; set; }
        string ISDNNumber { get; set; }
    }

    class ContactItemClass : ItemBase, ContactItem
    {
        internal ContactItemClass() { }
        public string FullName { get => G<string>() ?? (FirstName == null && LastName == null ? null : (FirstName + " " + LastName).Trim()); set => S(value); }
        public string FirstName { get => G<string>(); set => S(value); }
        public string LastName { get => G<string>(); set => S(value); }
        public string CompanyName { get => G<string>(); set => S(value); }
        public string CustomerID { get => G<string>(); set => S(value); }
        public string Title { get => G<string>(); set => S(value); }
        public string WebPage { get => G<string>(); set => S(value); }
        public string Email1Address { get => G<string>(); set => S(value); }
        public string Email2Address { get => G<string>(); set => S(value); }
        public string Email3Address { get => G<string>(); set => S(value); }
        public string IMAddress { get => G<string>(); set => S(value); }
        public string MailingAddressStreet { get => G<string>(); set => S(value); }
        public string MailingAddressCity { get => G<string>(); set => S(value); }
        public string MailingAddressCountry { get => G<string>(); set => S(value); }
        public string MailingAddressPostalCode { get => G<string>(); set => S(value); }
        public string BusinessTelephoneNumber { get => G<string>(); set => S(value); }
        public string Business2TelephoneNumber { get => G<string>(); set => S(value); }
        public string MobileTelephoneNumber { get => G<string>(); set => S(value); }
        public string HomeTelephoneNumber { get => G<string>(); set => S(value); }
        public string Home2TelephoneNumber { get => G<string>(); set => S(value); }
        public string OtherTelephoneNumber { get => G<string>(); set => S(value); }
        public string PagerNumber { get => G<string>(); set => S(value); }
        public string CompanyMainTelephoneNumber { get => G<string>(); set => S(value); }
        public string CarTelephoneNumber { get => G<string>(); set => S(value); }
        public string CallbackTelephoneNumber { get => G<string>(); set => S(value); }
        public string AssistantTelephoneNumber { get => G<string>(); set => S(value); }
        public string TTYTDDTelephoneNumber { get => G<string>(); set => S(value); }
        public string TelexNumber { get => G<string>(); set => S(value); }
        public string RadioTelephoneNumber { get => G<string>(); set => S(value); }
        public string PrimaryTelephoneNumber { get => G<string>(); set => S(value); }
        public string HomeFaxNumber { get => G<string>(); set => S(value); }
        public string BusinessFaxNumber { get => G<string>(); set => S(value); }
        public string OtherFaxNumber { get => G<string>(); set => S(value); }
        public string ISDNNumber { get => G<string>(); set => S(value); }
    }

    public interface _AppointmentItem { UserProperties UserProperties { get; } }

    public class AppointmentItem : ItemBase, _AppointmentItem
    {
        internal AppointmentItem()
        {
            props["GlobalAppointmentID"] = "040000008200E00074C5B7101A82E008" + Guid.NewGuid().ToString("N").ToUpperInvariant();
            DateTime now = DateTime.Now;
            props["Start"] = now.Date.AddMinutes((Math.Floor(now.TimeOfDay.TotalMinutes / 30) + 1) * 30);
        }

        public string GlobalAppointmentID => G<string>();
        public DateTime Start { get => G<DateTime>(); set => S(value); }
        public DateTime End { get => G(Start.AddMinutes(30)); set => S(value); }
        public string Location { get => G<string>(); set => S(value); }
        public OlBusyStatus BusyStatus { get => G(OlBusyStatus.olBusy); set => S(value); }
        public bool IsRecurring => G<bool>();
        public Recipients Recipients { get; } = new Recipients();
        public RecurrencePattern GetRecurrencePattern() { props["IsRecurring"] = true; return new RecurrencePattern(this); }
    }

    public class RecurrencePattern
    {
        readonly AppointmentItem a;
        internal RecurrencePattern(AppointmentItem a) { this.a = a; }
        public OlRecurrenceType RecurrenceType { get => a.G(OlRecurrenceType.olRecursWeekly); set => a.S(value); }
        public bool NoEndDate { get => a.G(true); set => a.S(value); }
        public DateTime PatternEndDate { get => a.G(new DateTime(4501, 1, 1)); set { a.S(value); a.S(false, nameof(NoEndDate)); } }
    }

    public class JournalItem : ItemBase
    {
        internal JournalItem() { }
        public DateTime Start { get => G<DateTime>(); set => S(value); }
    }

    // a contact group, kept in a contacts folder beside the contacts
    public class DistListItem : ItemBase { internal DistListItem() { } }

    public class MailItem : ItemBase
    {
        internal MailItem() { }
        public string To { get => G<string>(); set => S(value); }
        /// <summary>
        /// Sent is never set in this stub, because MailItem has no Send method, so it reads false
        /// unless a loaded item carries it.
        /// </summary>
        public bool Sent => G<bool>();
    }
}
