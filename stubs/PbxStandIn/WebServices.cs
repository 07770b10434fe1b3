// Stands in for the VoiSmart PBX web services (the methods WSVoiSmartDll calls), answering from and changing the data file's state.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PbxStandIn
{
    public partial class PbxServer
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // a[i] are the <arg> elements; the answer is <r>, which the client reads back with XmlSerializer
        private XElement Call(string method, XElement[] a)
        {
            if (method == "GetToken")
            {
                XElement u = Users.FirstOrDefault(x => (string)x.Attribute("username") == a[0].Value && (string)x.Attribute("password") == a[1].Value);
                if (u == null) return R("loginError");
                string token = Guid.NewGuid().ToString("N");
                Tokens[token] = u;
                return R(token);
            }
            XElement user, pbx = Data.Root;
            if (!Tokens.TryGetValue(a[0].Value, out user)) throw new UnauthorizedAccessException("invalid token");
            string name = (string)user.Attribute("username");
            XElement agenda = pbx.Element("agenda");
            var mine = agenda.Elements("appointment").Where(x => (string)x.Attribute("owner") == name);
            switch (method)
            {
                case "getSystemTime":
                    DateTime now = DateTime.Now;
                    TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(now);
                    return R(new XElement("date", now.ToString("yyyy-MM-dd HH:mm:ss", Inv)), new XElement("timezoneoffset", (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hh\\:mm")));
                case "getLicenseCode": return R((string)pbx.Attribute("license"));
                case "getVersion": return R((string)pbx.Attribute("version"));
                case "GetEmailFaxDomain": return R((string)pbx.Attribute("faxdomain"));
                case "getUserPerms": return R((string)user.Attribute("perms"));
                case "GetUserId": return R((string)user.Attribute("id"));
                case "getUserMobility": return R((string)Users.First(x => (string)x.Attribute("id") == a[1].Value).Attribute("mobility"));
                case "pbxSearchInternals":
                    int limit = int.Parse(a[5].Value);
                    return R(new XElement("entries", pbx.Element("internals").Elements("internal")
                        .Where(x => Like(x, "sn", a[1].Value) && Like(x, "givenname", a[2].Value) && Like(x, "number", a[3].Value))
                        .Skip((int.Parse(a[4].Value) - 1) * limit).Take(limit).Select(x => Fields("ldapSearchContactsLite", x))));
                case "ldapGetSyncContacts":
                    string[] attrs = a[1].Elements().Select(x => x.Value).ToArray(), values = a[2].Elements().Select(x => x.Value).ToArray();
                    return R(Book(user, a[3].Value, false).Elements("entry")
                        .Where(e => attrs.Select((at, i) => values[i] == "*" || (at == "modifyTimestamp" ? string.CompareOrdinal((string)e.Attribute(at), values[i]) >= 0 : (string)e.Attribute(at) == values[i])).All(ok => ok))
                        .Select(e => Fields("ldapSyncContactDetails", e, new XElement("vsnumbers", e.Elements("number").Select(n =>
                            new XElement("voismartNumber", new XElement("vsnumber", n.Value), new XElement("vsnumtype", (string)n.Attribute("type"))))))));
                case "ldapAddContact":
                    XElement book = Book(user, a[3].Value, true);
                    XElement added = new XElement("entry", new XAttribute("dn", "uid=" + Guid.NewGuid().ToString("N").Substring(0, 12) + ",ou=" + ((string)book.Attribute("owner") ?? "public") + ",dc=pbx"));
                    book.Add(added);
                    return R(Contact(added, a[1], a[2]));
                case "ldapModifySyncContact":
                    XElement entry = Book(user, a[4].Value, true).Elements("entry").FirstOrDefault(e => (string)e.Attribute("dn") == a[1].Value);
                    if (entry == null) throw new ArgumentException("no contact " + a[1].Value);
                    entry.Attributes().Where(x => x.Name != "dn").Remove();
                    return R(Contact(entry, a[2], a[3]));
                case "ldapRemoveContacts":
                    var dns = a[1].Elements().Select(x => x.Value).ToList();
                    pbx.Elements("phonebook").Where(b => Writable(user, b)).Elements("entry").Where(e => dns.Contains((string)e.Attribute("dn"))).Remove();
                    return R();
                case "getUserAppointments":
                    string from = (string)a[1].Element("fromDate"), to = (string)a[1].Element("toDate");
                    return R(mine.Where(x => (string.IsNullOrEmpty(to) || string.CompareOrdinal((string)x.Attribute("agDateStart"), to) <= 0)
                        && (string.IsNullOrEmpty(from) || string.CompareOrdinal((string)x.Attribute("agDateStop"), from) >= 0)).Select(Appointment));
                case "getUserAppointmentById":
                    var found = mine.Where(x => (string)x.Attribute("agId") == a[1].Value).Select(Appointment).ToList();
                    return found.Count > 0 ? R(found) : R(new XElement("agendaAppointments", new XElement("agId", 0)));
                case "addConference":
                    int id = agenda.Elements("appointment").Select(x => (int)x.Attribute("agId")).DefaultIfEmpty().Max() + 1;
                    XElement conference = new XElement("appointment", new XAttribute("agId", id), new XAttribute("owner", name));
                    agenda.Add(conference);
                    Conference(conference, a[1]);
                    return R(id);
                case "updateConference":
                    XElement old = mine.FirstOrDefault(x => (string)x.Attribute("agId") == a[2].Value);
                    if (old == null) throw new ArgumentException("no conference " + a[2].Value);
                    Conference(old, a[1]);
                    return R();
                case "deleteConference":
                    var ids = a[1].Elements().Select(x => x.Value).ToList();
                    mine.Where(x => ids.Contains((string)x.Attribute("agId"))).Remove();
                    return R();
                case "startRecording":
                    pbx.Element("callrecs").Add(new XElement("rec", new XAttribute("user", name), new XAttribute("number", (string)user.Attribute("extension")),
                        new XAttribute("description", a[1].Value), new XAttribute("start", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", Inv))));
                    return R();
                case "stopRecording":
                    XElement rec = pbx.Element("callrecs").Elements("rec").LastOrDefault(x => (string)x.Attribute("user") == name && x.Attribute("stop") == null);
                    if (rec == null) throw new InvalidOperationException("no recording in progress");
                    rec.SetAttributeValue("stop", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", Inv));
                    return R();
            }
            throw new NotSupportedException(method);
        }

        private static XElement R(params object[] content) => new XElement("r", content);

        // the element's attributes as child elements (the shape XmlSerializer reads), plus more content
        private static XElement Fields(string name, XElement from, params object[] more) =>
            new XElement(name, from.Attributes().Select(x => new XElement(x.Name, x.Value)), more);

        private static bool Like(XElement e, string attribute, string value) => value == "" || ((string)e.Attribute(attribute) ?? "") == value;

        private static bool Admin(XElement user) => ((int)user.Attribute("perms") & (1 << 10)) != 0;

        // phonebook type 1: the user's personal one (created on first use); 0: the public one, writable by admins only
        private static bool Writable(XElement user, XElement book) =>
            (string)book.Attribute("type") == "1" ? (string)book.Attribute("owner") == (string)user.Attribute("username") : Admin(user);

        private XElement Book(XElement user, string type, bool write)
        {
            string owner = (string)user.Attribute("username");
            XElement book = Data.Root.Elements("phonebook").FirstOrDefault(b => (string)b.Attribute("type") == type && (type != "1" || (string)b.Attribute("owner") == owner));
            if (book == null && type == "1") Data.Root.Add(book = new XElement("phonebook", new XAttribute("type", 1), new XAttribute("owner", owner)));
            if (book == null) throw new ArgumentException("no phonebook of type " + type);
            if (write && !Writable(user, book)) throw new UnauthorizedAccessException("phonebook " + type + " is read-only for " + owner);
            return book;
        }

        // writes an inputDatiContatto and its inputVoismartNumber[] into an entry; returns the dn
        private static string Contact(XElement entry, XElement contact, XElement numbers)
        {
            foreach (XElement field in contact.Elements()) entry.SetAttributeValue(field.Name.LocalName, field.Value);
            entry.SetAttributeValue("modifyTimestamp", DateTime.UtcNow.ToString("yyyyMMddHHmmss", Inv) + "Z");
            entry.Elements("number").Remove();
            entry.Add(numbers.Elements().Where(n => n.Element("vsnumber") != null)
                .Select(n => new XElement("number", new XAttribute("type", (string)n.Element("vsnumtype") ?? ""), (string)n.Element("vsnumber"))));
            return (string)entry.Attribute("dn");
        }

        private static XElement Appointment(XElement x) =>
            Fields("agendaAppointments", x, new XElement("partecipanti", x.Elements("p").Select(p => new XElement("string", p.Value))));

        // an agendaConference (unix-time start, local end date) into the appointment's agenda fields
        private static void Conference(XElement appointment, XElement conf)
        {
            DateTime start = Epoch.AddSeconds((int)conf.Element("dateTime")).ToLocalTime();
            int stop = (int?)conf.Element("dateStop") ?? 0;
            string frequency = (string)conf.Element("frequency");
            appointment.SetAttributeValue("agFreq", string.IsNullOrEmpty(frequency) ? "unique" : frequency);
            appointment.SetAttributeValue("agDateStart", start.ToString("yyyy-MM-dd", Inv));
            appointment.SetAttributeValue("agTime", start.ToString("HH:mm", Inv));
            appointment.SetAttributeValue("agDateStop", (stop > 0 ? Epoch.AddSeconds(stop) : start).ToString("yyyy-MM-dd", Inv));
            appointment.SetAttributeValue("agDescription", (string)conf.Element("description") ?? "");
            appointment.Elements("p").Remove();
            appointment.Add(conf.Element("numbers")?.Elements().Where(n => n.Value != "").Select(n => new XElement("p", n.Value)));
        }
    }
}
