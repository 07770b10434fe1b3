// Stands in for WSVoiSmartDll.dll, VoiSmart's client of the PBX web services: each method is one HTTP call to http://{ip}/ (the PBX stand-in).
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace WSVoiSmartDll
{
    // POST http://{ip}/ws/{Class}/{method}, body <call><arg/>...</call> (each argument as XmlSerializer writes it); the answer <r/> is read back as T
    public abstract class WebService
    {
        private readonly string ip;
        protected WebService(string ip) { this.ip = ip; }

        protected T Call<T>(string method, params object[] args)
        {
            StringBuilder body = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(body, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("call");
                foreach (object a in args)
                    new XmlSerializer(a == null ? typeof(string) : a.GetType(), new XmlRootAttribute("arg")).Serialize(w, a);
                w.WriteEndElement();
            }
            using (WebClient web = new WebClient { Encoding = Encoding.UTF8 })
            {
                web.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                string answer = web.UploadString("http://" + ip + "/ws/" + GetType().Name + "/" + method, body.ToString());
                return (T)new XmlSerializer(typeof(T), new XmlRootAttribute("r")).Deserialize(new StringReader(answer));
            }
        }
    }
}

namespace WSVoiSmartDll.Common
{
    public class Auth : WebService
    {
        public Auth(string ip) : base(ip) { }
        // a token, or "loginError" for bad credentials
        public string GetToken(string user, string password) => Call<string>("GetToken", user, password);
    }

    public class Generic : WebService
    {
        public Generic(string ip) : base(ip) { }
        public GenericWebReference.DateTime getSystemTime(string token) => Call<GenericWebReference.DateTime>("getSystemTime", token);
        public string getLicenseCode(string token) => Call<string>("getLicenseCode", token);
        public string getVersion(string token) => Call<string>("getVersion", token);
        public string GetEmailFaxDomain(string token) => Call<string>("GetEmailFaxDomain", token);
    }

    public class Users : WebService
    {
        public Users(string ip) : base(ip) { }
        public int getUserPerms(string token) => Call<int>("getUserPerms", token);
        public int GetUserId(string token) => Call<int>("GetUserId", token);
    }
}

namespace WSVoiSmartDll.PBX
{
    using AgendaWebReference;
    using LdapContactsWebReference;

    public class LDAP : WebService
    {
        public LDAP(string ip, int n) : base(ip) { }
        public ldapSyncContactDetails[] ldapGetSyncContacts(string token, string[] filterAttributes, string[] filterValues, int phonebookType, string username, int a, int b)
            => Call<ldapSyncContactDetails[]>("ldapGetSyncContacts", token, filterAttributes, filterValues, phonebookType, username, a, b);
        public string ldapAddContact(string token, inputDatiContatto contact, inputVoismartNumber[] numbers, int phonebookType, int n)
            => Call<string>("ldapAddContact", token, contact, numbers, phonebookType, n);
        public string ldapModifySyncContact(string token, string dn, inputDatiContatto contact, inputVoismartNumber[] numbers, int phonebookType, int n)
            => Call<string>("ldapModifySyncContact", token, dn, contact, numbers, phonebookType, n);
        public void ldapRemoveContacts(string token, string[] dns, int n) => Call<string>("ldapRemoveContacts", token, dns, n);
    }

    public class Agenda : WebService
    {
        public Agenda(string ip) : base(ip) { }
        public agendaAppointments[] getUserAppointments(string token, agendaSearchParams p) => Call<agendaAppointments[]>("getUserAppointments", token, p);
        public agendaAppointments[] getUserAppointmentById(string token, int id) => Call<agendaAppointments[]>("getUserAppointmentById", token, id);
        public int addConference(string token, agendaConference conf) => Call<int>("addConference", token, conf);
        public void updateConference(string token, agendaConference conf, int id) => Call<string>("updateConference", token, conf, id);
        public void deleteConference(string token, int[] ids) => Call<string>("deleteConference", token, ids);
    }

    public class Internals : WebService
    {
        public Internals(string ip) : base(ip) { }
        public InternalWebReference.ldapSearchContactsLiteReturn pbxSearchInternals(string token, string sn, string givenname, string number, int page, int limit)
            => Call<InternalWebReference.ldapSearchContactsLiteReturn>("pbxSearchInternals", token, sn, givenname, number, page, limit);
    }

    public class CallRecs : WebService
    {
        public CallRecs(string ip) : base(ip) { }
        public void startRecording(string token, string description, int n, string a, string b) => Call<string>("startRecording", token, description, n, a, b);
        public void stopRecording(string token) => Call<string>("stopRecording", token);
    }

    public class Mobility : WebService
    {
        public Mobility(string ip) : base(ip) { }
        public int getUserMobility(string token, int userId) => Call<int>("getUserMobility", token, userId);
    }
}

namespace WSVoiSmartDll.GenericWebReference
{
    public class DateTime
    {
        public string date;
        public string timezoneoffset;
    }
}

namespace WSVoiSmartDll.InternalWebReference
{
    public class ldapSearchContactsLiteReturn
    {
        public SearchContactsWebReference.ldapSearchContactsLite[] entries;
    }
}

namespace WSVoiSmartDll.SearchContactsWebReference
{
    public class ldapSearchContactsLite
    {
        public string sn, givenname, mail;
    }
}

namespace WSVoiSmartDll.LdapContactsWebReference
{
    public class ldapSyncContactDetails
    {
        public string dn, givenname, sn, o, mail, title, url, street, l, st, postalcode, description;
        public LDAPWebReference.voismartNumber[] vsnumbers;
    }

    public class inputDatiContatto
    {
        public string sn, givenname, o, mail, postalcode, l, st, street, title, url, description, vsctowner, vsctgroup;
    }

    public class inputVoismartNumber
    {
        public string vsnumber, vsnumtype, vsinfo;
    }
}

namespace WSVoiSmartDll.LDAPWebReference
{
    public class voismartNumber
    {
        public string vsnumber, vsnumtype;
    }
}

namespace WSVoiSmartDll.AgendaWebReference
{
    public class agendaSearchParams
    {
        public string fromDate, toDate;
    }

    public class agendaAppointments
    {
        public int agId;
        public string agFreq, agDateStart, agDateStop, agTime, agDescription;
        public string[] partecipanti;
    }

    public class agendaConference
    {
        public int dateTime, dateStop;
        public string frequency, description;
        public string[] numbers;
    }
}

// Namespace the add-in only imports: one empty type so that the `using` directive resolves.
namespace WSVoiSmartDll.Group { public static class Groups { } }
