/*
 * Keeps the add-in's settings as an XML document loaded from the settings file path, and exposes
 * each setting as a property that reads or writes the text of the first element with the matching
 * tag name. Most values pass through as plain text, the password goes through base64Encode and
 * base64Decode, and flags are stored as the strings "true" and "false". Every change stays in
 * memory until Save writes the whole document back to the same path, and Reload discards unsaved
 * changes by parsing the file again. Sync keys live as repeated syncKey children of a syncKeys
 * element and are copied into a list by getSyncKeys.
 */
namespace LanvoRix
{
    using System;
    using System.Xml;
    using System.Collections;
    using VSUtilityDll;
    using System.Windows.Forms;

    /// <summary>
    /// The constructor below has no access modifier, so it is private and the static instance is
    /// the only one; every caller shares the same in-memory document.
    /// </summary>
    public sealed class Settings
    {
        /// <summary>
        /// Created during type initialization, so the settings file is read before Instance is
        /// first used; if the file is missing or is not well-formed XML, that first access fails
        /// with a TypeInitializationException, and later accesses fail the same way.
        /// </summary>
        private static readonly Settings instance = new Settings();

        private string _ip;
        private string _port;
        private string _username;
        private string _password;
        /// <summary>
        /// In-memory copy of the settings file that every property goes through, so edits are lost
        /// unless Save runs before Reload or before the process ends.
        /// </summary>
        XmlDocument xmlDoc = null;
        /// <summary>
        /// Shared list that getSyncKeys rebuilds on each read; SyncKeys returns this same instance,
        /// so a list obtained earlier changes when the keys are read again.
        /// </summary>
        private ArrayList _syncKeys = new ArrayList();

        /// <summary>
        /// Tipo di rubrica del pbx passato ai web service LDAP
        /// </summary>
        public enum RubricaType { Public = 0, Personal = 1 }

        /// <summary>
        /// Bit dei permessi dell'utente sul pbx
        /// </summary>
        public enum PrivilegeEnum { Admin = 10 }

        Settings()
        {
            xmlDoc = new XmlDocument();
            // The path comes from the add-in's main class, so ThisAddIn.mainClassref must already
            // be set when Settings is first touched.
            xmlDoc.LoadXml(System.IO.File.ReadAllText(ThisAddIn.mainClassref.pathFileSettings));
        }

        public static Settings Instance
        {
            get
            {
                return instance;
            }
        }

        public string IP
        {
            // Like every simple property here, a missing ip element makes getParameter throw
            // instead of returning a default, so the file must already hold each tag.
            get { return getParameter(xmlDoc, "ip"); }
            set { setParameter(xmlDoc, "ip", value); }
        }

        public string Port
        {
            get { return getParameter(xmlDoc, "port"); }
            set { setParameter(xmlDoc, "port", value); }
        }

        public string Username
        {
            get { return getParameter(xmlDoc, "username"); }
            set { setParameter(xmlDoc, "username", value); }
        }

        public string Password
        {
            get
            {
                // The element holds the text written by the setter through base64Encode, and it is
                // returned through base64Decode; a value edited by hand in the file must be in the
                // form that helper accepts.
                string passcrypted = getParameter(xmlDoc, "password");
                return VSUtilityDll.Cryptography.Decode.base64Decode(passcrypted);
            }
            set {
                // Encodes before storing so the getter's decode step gets back what was set.
                string passcrypted = VSUtilityDll.Cryptography.Encode.base64Encode(value);
                setParameter(xmlDoc, "password", passcrypted);
            }
        }

        public string Language
        {
            get { return getParameter(xmlDoc, "language"); }
            set { setParameter(xmlDoc, "language", value); }
        }

        public bool NotifyCall
        {
            get
            {
                string showcall = getParameter(xmlDoc, "notifyCall");
                // Exact, case-sensitive match: only "true" gives true, so "True", "1" or an empty
                // element all read as false; every flag property below uses the same rule.
                if (showcall.Equals("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Writes lowercase literals so that reading the value back matches the getter's
                // comparison.
                if (value)
                    setParameter(xmlDoc, "notifyCall", "true");
                else
                    setParameter(xmlDoc, "notifyCall", "false");
            }
        }

        public bool NotifyInternalCall
        {
            get
            {
                string showcall = getParameter(xmlDoc, "notifyInternalCall");
                if (showcall.Equals("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                    setParameter(xmlDoc, "notifyInternalCall", "true");
                else
                    setParameter(xmlDoc, "notifyInternalCall", "false");
            }
        }

        public bool NotifyCallInDiary
        {
            get
            {
                string showcall = getParameter(xmlDoc, "notifyCallInDiary");
                if (showcall.Equals("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                    setParameter(xmlDoc, "notifyCallInDiary", "true");
                else
                    setParameter(xmlDoc, "notifyCallInDiary", "false");
            }
        }

        public bool AutomaticOpenContact
        {
            get
            {
                string showcall = getParameter(xmlDoc, "automaticOpenContact");
                if (showcall.Equals("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                    setParameter(xmlDoc, "automaticOpenContact", "true");
                else
                    setParameter(xmlDoc, "automaticOpenContact", "false");
            }
        }

        public string Prefix
        {
            get { return getParameter(xmlDoc, "prefix"); }
            set { setParameter(xmlDoc, "prefix", value); }
        }

        public string PrefixInternational
        {
            get { return getParameter(xmlDoc, "prefixInternational"); }
            set { setParameter(xmlDoc, "prefixInternational", value); }
        }

        public string PasswordFaxToMail
        {
            // Unlike Password, this value is stored and returned as it is, with no encoding step.
            get { return getParameter(xmlDoc, "passwordFaxToMail"); }
            set { setParameter(xmlDoc, "passwordFaxToMail", value); }
        }

        public string SyncKey
        {
            // figlio diretto di params: gli elementi di syncKeys hanno lo stesso nome
            get { return xmlDoc.DocumentElement["syncKey"].InnerText; }
            // Both accessors need a syncKey element directly under the root; without one the
            // indexer yields null and InnerText throws a NullReferenceException, even if syncKeys
            // holds keys.
            set { xmlDoc.DocumentElement["syncKey"].InnerText = value; }
        }

        public ArrayList SyncKeys
        {
            get
            {
                // Rebuilds the list from the document first, so keys appended by addSyncKey show
                // up even before Save.
                getSyncKeys(xmlDoc);
                return _syncKeys;
            }
            set { }
        }

        public string SyncTimestamp
        {
            // Kept as raw text; no date format is checked here.
            get { return getParameter(xmlDoc, "syncTimestamp"); }
            set { setParameter(xmlDoc, "syncTimestamp", value); }
        }

        public string SyncLdapTimestamp
        {
            get { return getParameter(xmlDoc, "syncLdapTimestamp"); }
            set { setParameter(xmlDoc, "syncLdapTimestamp", value); }
        }
        
        public string SyncFolderOutlook
        {
            get { return getParameter(xmlDoc, "syncFolderOutlook"); }
            set { setParameter(xmlDoc, "syncFolderOutlook", value); }
        }

        public string SyncFolderPbx
        {
            get { return getParameter(xmlDoc, "syncFolderPbx"); }
            set { setParameter(xmlDoc, "syncFolderPbx", value); }
        }

        public string SyncPbx
        {
            get { return getParameter(xmlDoc, "syncPbx"); }
            set { setParameter(xmlDoc, "syncPbx", value); }
        }

        public string SyncUser
        {
            get { return getParameter(xmlDoc, "syncUser"); }
            set { setParameter(xmlDoc, "syncUser", value); }
        }


        public string SyncTimestampCalendar
        {
            get { return getParameter(xmlDoc, "syncTimestampCalendar"); }
            set { setParameter(xmlDoc, "syncTimestampCalendar", value); }
        }

        public string SyncAuto
        {
            get { return getParameter(xmlDoc, "syncAuto"); }
            set { setParameter(xmlDoc, "syncAuto", value); }
        }

        
        public string SyncAutoContacts
        {
            get { return getParameter(xmlDoc, "syncAutoContacts"); }
            set { setParameter(xmlDoc, "syncAutoContacts", value); }
        }

        
        public string SyncAutoCalendar
        {
            get { return getParameter(xmlDoc, "syncAutoCalendar"); }
            set { setParameter(xmlDoc, "syncAutoCalendar", value); }
        }

        public string SyncAutoFrequency
        {
            // Returned as text; no conversion to a number is done here.
            get { return getParameter(xmlDoc, "syncAutoFrequency"); }
            set { setParameter(xmlDoc, "syncAutoFrequency", value); }
        }


        public bool viewUpdateForm
        {
            get
            {
                string show = getParameter(xmlDoc, "viewUpdateForm");
                // Same exact-match rule as the other flags; UpdateForm writes this flag when it
                // closes, but only if its checkbox was shown.
                if (show.Equals("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                    setParameter(xmlDoc, "viewUpdateForm", "true");
                else
                    setParameter(xmlDoc, "viewUpdateForm", "false");
            }
        }

        public bool popupCall
        {
            get
            {
                string show = getParameter(xmlDoc, "popupCall");
                if (show.Equals("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                    setParameter(xmlDoc, "popupCall", "true");
                else
                    setParameter(xmlDoc, "popupCall", "false");
            }
        }

        public string CurrentVersion
        {
            get { return getParameter(xmlDoc, "currentVersion"); }
            set { setParameter(xmlDoc, "currentVersion", value); }
        }

        public void Save()
        {
            // Overwrites the settings file with the whole in-memory document, including every
            // setter change and every addSyncKey since the load or the last Reload.
            xmlDoc.Save(ThisAddIn.mainClassref.pathFileSettings);
        }

        public void Reload()
        {
            // Reuses the same XmlDocument, so unsaved edits are dropped; _syncKeys keeps its old
            // contents until the next getSyncKeys call refills it.
            xmlDoc.LoadXml(System.IO.File.ReadAllText(ThisAddIn.mainClassref.pathFileSettings));
        }

        public void addSyncKey(string syncKey)
        {
            // Refreshes _syncKeys from the document so the duplicate check also sees keys added
            // earlier in this session.
            getSyncKeys(xmlDoc);
            // ArrayList.Contains compares strings by value and case-sensitively, so "abc" and
            // "ABC" count as different keys; an exact duplicate is skipped without error.
            if (!_syncKeys.Contains(syncKey))
            {
                if (xmlDoc != null)
                {
                    XmlNodeList elemList = xmlDoc.GetElementsByTagName("syncKeys");
                    if (elemList.Count > 0)
                    {
                        // The element is created with an empty namespace URI and only enters the
                        // tree once it is appended below.
                        XmlNode nuovo = xmlDoc.CreateNode(XmlNodeType.Element, "syncKey", "");
                        nuovo.InnerText = syncKey;
                        // Appends under the first syncKeys element in document order, so keys keep
                        // their insertion order: adding "k3" to k1,k2 gives k1,k2,k3.
                        elemList[0].AppendChild(nuovo);
                    }
                    else
                    {
                        // The syncKeys container is never created here, so the settings file must
                        // already contain it.
                        throw new Exception("Missing parameter : synckeys");
                    }
                }
                else
                {
                    throw new Exception("settings document null");
                }
            }
        }

        /// <summary>
        /// Reads from the document passed in, but fills the instance's shared _syncKeys list
        /// instead of returning a new one.
        /// </summary>
        public void getSyncKeys(XmlDocument xmldoc)
        {
            if (xmldoc != null)
            {
                // Clears before the container check, so when syncKeys is missing the list is left
                // empty and the exception follows.
                _syncKeys.Clear();
                XmlNodeList elemList = xmldoc.GetElementsByTagName("syncKeys");
                if (elemList.Count > 0)
                {
                    // An empty syncKeys element leaves the list empty without error.
                    if (elemList[0].HasChildNodes)
                    {
                        foreach (XmlNode node in elemList[0].ChildNodes)
                        {
                            // Takes the InnerText of every child node in document order, without
                            // filtering by node name.
                            _syncKeys.Add(node.InnerText);
                        }
                    }
                }
                else
                {
                    throw new Exception("Missing parameter : syncKeys");
                }
            }
            else
            {
                throw new Exception("settings document null");
            }
        }

        /// <summary>
        /// Writes through InnerText, which replaces all content of the first matching element with
        /// a single text node; setParameter(doc, "port", "5060") turns &lt;port&gt;80&lt;/port&gt;
        /// into &lt;port&gt;5060&lt;/port&gt;.
        /// </summary>
        public void setParameter(XmlDocument xmldoc, string parameter, string value)
        {
            if (xmldoc != null)
            {
                // GetElementsByTagName searches the whole document by exact, case-sensitive tag
                // name, so only the first match in document order is updated, even if the name
                // appears at several depths.
                XmlNodeList elemList = xmldoc.GetElementsByTagName(parameter);
                if (elemList.Count > 0)
                {
                    elemList[0].InnerText = value;
                }
                else
                {
                    // A missing element is never created, so every setter for an absent tag
                    // throws.
                    throw new Exception("Missing parameter : " + parameter);
                }
            }
            else
            {
                throw new Exception("settings document null");
            }
        }

        /// <summary>
        /// Returns the text of the first element with that tag name; an empty element gives ""
        /// rather than null, and the flag getters depend on this when they call Equals on the
        /// result.
        /// </summary>
        public string getParameter(XmlDocument xmldoc, string parameter)
        {
            if (xmldoc != null)
            {
                XmlNodeList elemList = xmldoc.GetElementsByTagName(parameter);
                if (elemList.Count > 0)
                {
                    return elemList[0].InnerText;
                }
                else
                {
                    throw new Exception("Missing parameter : " + parameter);
                }
            }
            else
            {
                throw new Exception("settings document null");
            }
        }
    }
}
