/*
 * Mirrors contacts between an Outlook contacts folder and a PBX phonebook reached through an LDAP
 * web service, and copies PBX agenda appointments into the default Outlook calendar. Each Outlook
 * contact is tied to its PBX entry by storing the entry's dn in ContactItem.CustomerID, and every
 * contact pass matches records on that value. SyncContacts picks one of three passes: a full first
 * sync, a two-way incremental sync, or a read-only mirror. The incremental passes filter by the
 * timestamps that UpdateTimeStamp and setLdapTimeStamp keep in Settings. For the calendar,
 * SynchroCalendar fetches appointments and expands recurring ones into single Outlook items tagged
 * with an IdConference property, using the handled list so a pass never deletes its own copies.
 * Many steps catch exceptions and write them to the add-in log instead of rethrowing.
 */
using System;
using System.Linq;
using System.Text;

using RenviLor;
using WSVoiSmartDll.InternalWebReference;
using WSVoiSmartDll.LdapContactsWebReference;
using WSVoiSmartDll.PBX;
using Microsoft.Office.Interop.Outlook;
using System.Collections;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WSVoiSmartDll.Common;
using VSUtilityDll.Check;
using WSVoiSmartDll.AgendaWebReference;
using UpdateWinApps;
namespace LanvoRix
{
    class SyncClass
    {
        /// <summary>
        /// Raised with a null EventArgs, so handlers must not dereference e; it is not raised when
        /// a non-first sync gets a phonebook name matching neither resource string.
        /// </summary>
        public delegate void SyncCompleted(object sender, EventArgs e);
        public event SyncCompleted onSyncCompleted;
        /// <summary>
        /// Single Outlook application object; every folder and item lookup in this class goes
        /// through its Session or namespace.
        /// </summary>
        private ApplicationClass outlookObj = new Microsoft.Office.Interop.Outlook.ApplicationClass();
        /// <summary>
        /// Web-service client bound to the IP held in Settings when this instance is constructed; a
        /// later change to Settings.Instance.IP does not reach this client.
        /// </summary>
        public  LDAP LdapWS = new LDAP(Settings.Instance.IP, 0);
        /// <summary>
        /// Holds the most recent internals search result; only AddSingleAppointment writes and
        /// reads it, and each participant lookup overwrites it.
        /// </summary>
        private ldapSearchContactsLiteReturn listReturnInterni;
        /// <summary>
        /// Counts Outlook appointments deleted during one SynchroCalendar run; reset at its start
        /// and subtracted from appointmentNew to give the reported total.
        /// </summary>
        private int appointmentDelete = 0;
        /// <summary>
        /// Counts appointments created during one SynchroCalendar run; see appointmentDelete.
        /// </summary>
        private int appointmentNew = 0;
        /// <summary>
        /// Needed because every occurrence of a recurring appointment carries the same agId:
        /// without this list, adding a later occurrence would find and delete the earlier
        /// occurrences created in the same pass. Entries are never removed in this class, so they
        /// last as long as the instance.
        /// </summary>
        private ArrayList handled = new ArrayList(); // EntryID degli appuntamenti già creati o sostituiti in questa copia




#region SYNC_INTERNAL

        /// <summary>
        /// Dispatches on firstSync and on the phonebook display name: a first sync always runs
        /// firstSync, Personal runs sync, Public runs sync for admins and syncOnlyRead for everyone
        /// else. Any other name does nothing and raises no event.
        /// </summary>
        public void SyncContacts(string outlookFolder, string PbxPhonebook, bool firstSync, bool viewSyncMessage)
        {
            if (firstSync) {

                // firstSync shows its own completion box whatever viewSyncMessage says, so this
                // branch shows none.
                this.firstSync(outlookFolder, PbxPhonebook);

                if (onSyncCompleted != null)
                    onSyncCompleted(this, null);
            }
            else
            {
                // Compared with the localized resource text, so callers must pass the same display
                // string the resource manager returns for the current culture.
                if (PbxPhonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Personal")))
                {

                    sync(outlookFolder, PbxPhonebook); 


                    if (onSyncCompleted != null)
                        onSyncCompleted(this, null);

                    if (viewSyncMessage)
                    {
                        System.Windows.Forms.MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("SyncCompleted"), ThisAddIn.mainClassref.company + " Outlook Addin", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                   
                }
                else
                {
                    if (PbxPhonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Public")))
                    {
                        // Only admins may write to the public phonebook; the else branch mirrors
                        // it into Outlook without pushing local changes.
                        if (ThisAddIn.mainClassref.PermissionValid((int)Settings.PrivilegeEnum.Admin))
                        {
                            sync(outlookFolder, PbxPhonebook);

                            if (onSyncCompleted != null)
                                onSyncCompleted(this, null);

                            if (viewSyncMessage)
                            {
                                System.Windows.Forms.MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("SyncCompleted"), ThisAddIn.mainClassref.company + " Outlook Addin", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            syncOnlyRead(outlookFolder, PbxPhonebook);

                            if (onSyncCompleted != null)
                                onSyncCompleted(this, null);

                            if (viewSyncMessage)
                            {
                                System.Windows.Forms.MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("SyncCompleted"), ThisAddIn.mainClassref.company + " Outlook Addin", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            }
                        }
                    }
                
                }
            }
        }

        /// <summary>
        /// Full merge for a folder/phonebook pair with no sync history: pushes local contacts to
        /// the PBX (write access only), pulls every PBX contact not just pushed, then deletes
        /// Outlook contacts that are unlinked or unknown to the PBX. Any exception ends the pass at
        /// that point and is only logged.
        /// </summary>
        private void firstSync(string outlookFolder, string PbxPhonebook)
        {
            try
            {
                string token = ThisAddIn.mainClassref.GetToken();
                string username = Settings.Instance.Username;

                string[] ldapfilterattribute = { "entryuuid" };
                string[] ldapfiltervalue = { "*" };

                ArrayList listDnTotal = new ArrayList(); //tutti gli id
                ArrayList listDnPbx = new ArrayList(); // tutti gli id presenti in pbx


                inputVoismartNumber inserimento = new inputVoismartNumber();


                int type = (int)Settings.RubricaType.Personal;
                string pattern = "";
                string user = "";

                #region RUBRICA->OUTLOOK

                MAPIFolder folder = null;
                MAPIFolder folderOutlook;
                MAPIFolder mFolder = null;
                Items Items = null;
                string phonebook = ThisAddIn.mainClassref.path;

                // Resolves the target folder: the default contacts folder when its name matches,
                // otherwise a direct subfolder of it with that name. If neither resolves, Items
                // stays null and the first use below throws into the catch.
                folder = outlookObj.Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                if (outlookFolder == folder.Name)
                {
                    mFolder = folder;
                    Items = mFolder.Items;
                }
                else
                {
                    folderOutlook =folder.Folders[outlookFolder];
                    if (folderOutlook != null)
                    {
                        mFolder =folderOutlook;
                        Items = mFolder.Items;
                    }
                }



               


                // Personal phonebook: each Outlook contact is created on the PBX; addContactToPbx
                // writes the returned dn into CustomerID, which is then recorded so the pull step
                // below does not import the same contact back.
                if (PbxPhonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Personal")))
                {
                    type = (int)Settings.RubricaType.Personal;
                    pattern = "vs-personal";
                    user = Settings.Instance.Username;

                    ArrayList listOutlookCsutomerID = new ArrayList();

                    foreach (ContactItem contactItem in Items.OfType<ContactItem>())
                    {
                        addContactToPbx(contactItem, token, type);
                        listDnPbx.Add(contactItem.CustomerID);
                        // Called once per contact, so the stored timestamps and sync key move
                        // forward as the pass runs, not only at its end.
                        UpdateTimeStamp(token, outlookFolder, PbxPhonebook);

                    }
                }
                else if (PbxPhonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Public")))
                {
                    type = (int)Settings.RubricaType.Public;
                    pattern = "vs-public";
                    user = Settings.Instance.Username;
                    if (ThisAddIn.mainClassref.PermissionValid((int)Settings.PrivilegeEnum.Admin))
                    {
                        ArrayList listOutlookCsutomerID = new ArrayList();

                        foreach (ContactItem contactItem in Items.OfType<ContactItem>())
                        {
                            addContactToPbx(contactItem, token, type);
                            listDnPbx.Add(contactItem.CustomerID);
                            UpdateTimeStamp(token, outlookFolder, PbxPhonebook);

                        }
                    }
                    else{

                        // A non-admin cannot push to the public phonebook, so the local folder is
                        // emptied and rebuilt from the PBX. ToList snapshots the items first so
                        // that deleting does not change the collection being enumerated.
                        Items = mFolder.Items;
                        foreach (ContactItem contactItem in Items.OfType<ContactItem>().ToList())
                        {
                            contactItem.Delete();
                          
                        }
                        type = (int)Settings.RubricaType.Public;
                        pattern = "vs-public";
                        // Once the branches finish, type selects the phonebook for the query
                        // below; pattern and user are only assigned.
                        user = "";
                    }

                }
                    // The "entryuuid" = "*" filter asks for every contact in the selected
                    // phonebook.
                    ldapSyncContactDetails[] ldapUserpbx = LdapWS.ldapGetSyncContacts(token, ldapfilterattribute, ldapfiltervalue, type, username, 0, 1);


                    foreach (ldapSyncContactDetails ldapcontact in ldapUserpbx)
                    {
                        listDnTotal.Add(ldapcontact.dn);

                        // Contacts whose dn was just pushed from Outlook already exist locally and
                        // are skipped.
                        if (!listDnPbx.Contains(ldapcontact.dn))
                        {
                            addContactToOutlook(ldapcontact, mFolder);
                            UpdateTimeStamp(token, outlookFolder, PbxPhonebook);
                        }
                    }

                // Re-read after the adds above; any contact with an empty CustomerID or a dn
                // missing from the PBX list is deleted, leaving the folder equal to the PBX
                // phonebook.
                Items = mFolder.Items;
                    foreach (ContactItem ct in Items.OfType<ContactItem>().ToList())
                    {
                        if (ct.CustomerID == null || ct.CustomerID.Equals("") || !listDnTotal.Contains(ct.CustomerID))
                        {
                            ct.Delete();
                        }
                    }
                    UpdateTimeStamp(token, outlookFolder, PbxPhonebook);

                    #endregion

                    // Shown only on success; on an exception the catch logs the error and no
                    // message appears.
                    MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("SyncCompleted"), ThisAddIn.mainClassref.company + " Outlook Addin", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
           

            }
            catch (System.Exception e)
            {
                ThisAddIn.mainClassref.log.WriteToLog("First Sync Error: " + e.Message);

            }
        }


        /// <summary>
        /// Two-way incremental sync. Outlook contacts changed since the last stamp go to the PBX
        /// first, and PBX contacts changed since the last LDAP stamp then come back, except those
        /// already handled. After that, unlinked Outlook contacts are deleted, and PBX contacts
        /// that no longer exist in Outlook are removed from the PBX.
        /// </summary>
        private void sync(string outlookFolder, string PbxPhonebook)
        {
            
            try
            {
                 // SyncTimestamp must parse as a local DateTime; if it is missing or malformed,
                 // Parse throws and the whole pass is skipped through the catch.
                 DateTime dataLastExecution = DateTime.Parse(Settings.Instance.SyncTimestamp);
                // The "g" format keeps only date, hours and minutes, matching the granularity the
                // Restrict filter below accepts.
                string dataLastSync = dataLastExecution.ToString("g");
                string ldapLastSync = Settings.Instance.SyncLdapTimestamp;

                string token = ThisAddIn.mainClassref.GetToken();
                string username = Settings.Instance.Username;

                string[] ldapfilterattribute = { "entryuuid" };
                string[] ldapfiltervalue = { "*" };



                inputVoismartNumber voisnumber = new inputVoismartNumber();

                int type = (int)Settings.RubricaType.Personal;
                string pattern = "";
                string user = "";


                ArrayList listDnPbx = new ArrayList();
                ArrayList listCustomerIDPbx = new ArrayList();
                ArrayList listModifiedIDPbx = new ArrayList();
                ArrayList listAllDnPbx = new ArrayList();
                ArrayList listModifiedDnPbx = new ArrayList();
                ArrayList listDeletedDnPbx = new ArrayList();
                ArrayList listJumpedContactModified = new ArrayList();


                MAPIFolder folder = null;
                MAPIFolder folderOutlook;
                MAPIFolder mFolder = null;
                Items Items = null;
                Items Itemslist = null;

                   folder = outlookObj.Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                   if (outlookFolder == folder.Name)
                   {
                       mFolder = folder;
                       Items = mFolder.Items;
                   }
                   else
                   {
                       folderOutlook = folder.Folders[outlookFolder];
                       if (folderOutlook != null)                        
                       {
                           mFolder = folderOutlook;
                           Items = mFolder.Items;
                       }
                   }

                // Snapshot of the dns linked in Outlook before any change; later used to decide
                // between adding and replacing a PBX contact.
                foreach (ContactItem contactItem in Items.OfType<ContactItem>())
                {
                    listCustomerIDPbx.Add(contactItem.CustomerID);
                    string modifyTime = (contactItem.LastModificationTime).ToString() + contactItem.FullName;

                }

                if (PbxPhonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Personal")))
                {
                    type = (int)Settings.RubricaType.Personal;
                    pattern = "vs-personal";
                    user = Settings.Instance.Username;

                }
                else
                {
                    if (PbxPhonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Public")))
                    {
                        type = (int)Settings.RubricaType.Public;
                        pattern = "vs-public";
                        user =Settings.Instance.Username;
                    }
                }

                // Full list of current PBX dns, used to tell a locally edited linked contact from
                // one whose PBX entry has been removed.
                ldapSyncContactDetails[] LdapContacts = LdapWS.ldapGetSyncContacts(token, ldapfilterattribute, ldapfiltervalue, type, username, 0, 1);

                foreach (ldapSyncContactDetails ldapcontact in LdapContacts)
                {
                    listAllDnPbx.Add(ldapcontact.dn);
                }


//SYNC PBX TO OUTLOOK

                string timestamp = Settings.Instance.SyncTimestamp;
                // Because the filter value has no seconds, Restrict can return items modified
                // earlier in the same minute; the exact comparison below drops those.
                string filter = "[LastModificationTime] > '" + dataLastSync + "'";
                Itemslist = Items.Restrict(filter);


                foreach (ContactItem contactItem in Itemslist.OfType<ContactItem>())
                {


                    // Only items modified more than one second after the stored stamp count as
                    // local changes, which excludes items saved just before that stamp was
                    // written.
                    if ((contactItem.LastModificationTime).CompareTo(dataLastExecution.AddSeconds(1)) > 0)
                    {
                        if (contactItem.CustomerID != null && contactItem.CustomerID != "")
                        {
                            // A linked contact that still exists on the PBX sends its local edits
                            // there.
                            if (listAllDnPbx.Contains(contactItem.CustomerID))
                            {
                                modifyContactPbx(contactItem, token, type);
                                listModifiedDnPbx.Add(contactItem.CustomerID);
                            }
                            else
                            {

                                // Linked but gone from the PBX: the PBX deletion wins and the
                                // local copy is removed.
                                contactItem.Delete();
                            }
                        }
                        else
                        {
                            // Unlinked local contact: created on the PBX. After this call
                            // CustomerID holds the new dn, which is why the next line reads it
                            // afterwards.
                            addContactToPbx(contactItem, token, type);
                            listModifiedDnPbx.Add(contactItem.CustomerID);
                        }
                    }
                    UpdateTimeStamp(token, outlookFolder, PbxPhonebook);
                }



                // Second query: contacts whose LDAP modifyTimestamp passes the stored LDAP stamp
                // (UTC, "yyyyMMddHHmmssZ" as built by setLdapTimeStamp).
                ldapfilterattribute = new string[] { "modifyTimestamp" };
                ldapfiltervalue = new string[] { ldapLastSync };

                ldapSyncContactDetails[] ldapSyncContacts = LdapWS.ldapGetSyncContacts(token, ldapfilterattribute, ldapfiltervalue, type, username, 0, 1);

                foreach (ldapSyncContactDetails ldapcontact in ldapSyncContacts)
                {
                    // A dn already sent from Outlook in this pass is skipped, so when both sides
                    // changed, the Outlook version wins.
                    if (!listModifiedDnPbx.Contains(ldapcontact.dn))
                    {
                        if (!listCustomerIDPbx.Contains(ldapcontact.dn))
                        {

                            addContactToOutlook(ldapcontact, mFolder);
                            listModifiedDnPbx.Add(ldapcontact.dn);

                            
                        }
                        else
                        {
                            // Known dn: the Outlook copy is deleted and recreated from PBX data,
                            // and the dn is marked as handled.
                            modifyContactOutlook(ldapcontact, mFolder);
                            listModifiedDnPbx.Add(ldapcontact.dn);
                        }
                        UpdateTimeStamp(token, outlookFolder, PbxPhonebook);
                    }


                }

                // Re-read because contacts were added, deleted or recreated above.
                Items = mFolder.Items;

                ldapfilterattribute = new string[] { "entryuuid" };
                ldapfiltervalue = new string[] { "*" };

                 // Fresh full dn list after the pushes above, so contacts created on the PBX in
                 // this pass are included.
                 ldapSyncContacts = LdapWS.ldapGetSyncContacts(token, ldapfilterattribute, ldapfiltervalue, type, username, 0, 1);

                 foreach (ldapSyncContactDetails ldapcontact in ldapSyncContacts)
                {
                    listDnPbx.Add(ldapcontact.dn);
                }

                // Unlinked or orphaned Outlook contacts are queued for deletion; every linked one
                // marks its dn as present.
                foreach (ContactItem ct in Items.OfType<ContactItem>())
                {
                    if (ct.CustomerID == null || ct.CustomerID.Equals(""))
                    {
                        listJumpedContactModified.Add(ct);
                    }
                    else if (!listDnPbx.Contains(ct.CustomerID))
                    {
                        listJumpedContactModified.Add(ct);
                    }
                    else
                    {
                        listModifiedDnPbx.Add(ct.CustomerID);
                    }
                }

                // Deletion happens after enumeration so that removing items does not disturb the
                // foreach over the live collection.
                foreach (ContactItem ct in listJumpedContactModified.OfType<ContactItem>())
                {
                    ct.Delete();
                }
                // A PBX dn neither present in Outlook nor handled in this pass means the contact
                // was deleted in Outlook, so it is queued for removal from the PBX.
                foreach (string dn in listDnPbx)
                {
                    if (!listModifiedDnPbx.Contains(dn))
                    {
                        listDeletedDnPbx.Add(dn);
                    }
                }
                string[] toDelete = (string[])listDeletedDnPbx.ToArray(typeof(string));
                
                // The remove call is skipped entirely when nothing is queued.
                if (toDelete.Length > 0)
                {
                    LdapWS.ldapRemoveContacts(token, toDelete, 1);
                }

                UpdateTimeStamp(token, outlookFolder, PbxPhonebook);
            }
            catch (System.Exception e)
            {
                ThisAddIn.mainClassref.log.WriteToLog("Sync Error: " + e.Message);

            }
        }

        /// <summary>
        /// One-way mirror for users without write access. It drops Outlook contacts the PBX no
        /// longer has, replaces or adds PBX contacts modified since the last LDAP stamp, and adds
        /// any PBX contact still missing. Local edits are never sent to the PBX.
        /// </summary>
        private void syncOnlyRead(string outlookFolder, string PbxPhonebook)
        {
            try
            {
                DateTime dataLastExecution = DateTime.Parse(Settings.Instance.SyncTimestamp);
                string dataLastSync = dataLastExecution.ToString("g");
                string ldapLastSync = Settings.Instance.SyncLdapTimestamp;

                string token = ThisAddIn.mainClassref.GetToken();
                string username = Settings.Instance.Username;

                string[] ldapfilterattribute = { "entryuuid" };
                string[] ldapfiltervalue = { "*" };



                inputVoismartNumber voisnumber = new inputVoismartNumber();

                int type = (int)Settings.RubricaType.Personal;
                string pattern = "";
                string user = "";

                ArrayList listAllDnPbx = new ArrayList();

                ArrayList listCustomerIDOutlook = new ArrayList();
                
                MAPIFolder folder = null;
                MAPIFolder folderOutlook;
                MAPIFolder mFolder = null;
                Items Items = null;
                Items Itemslist = null;


                // Only type affects the queries; pattern and user are assigned but not read
                // afterwards.
                if (PbxPhonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Personal")))
                {
                    type = (int)Settings.RubricaType.Personal;
                    pattern = "vs-personal";
                    user = Settings.Instance.Username;

                }
                else
                {
                    if (PbxPhonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Public")))
                    {
                        type = (int)Settings.RubricaType.Public;
                        pattern = "vs-public";
                        user = Settings.Instance.Username;
                    }
                }

                  folder = outlookObj.Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
     
                  if (outlookFolder == folder.Name)
                  {
                      mFolder = folder;
                      Items = mFolder.Items;
                  }
                  else
                  {
                      folderOutlook = folder.Folders[outlookFolder];
                      if (folderOutlook != null)
                      {

                          mFolder = folderOutlook;
                          Items = mFolder.Items;
                      }
                  }

                // Every dn currently in the selected phonebook.
                ldapSyncContactDetails[] ldapSyncContacts = LdapWS.ldapGetSyncContacts(token, ldapfilterattribute, ldapfiltervalue, type, username, 0, 1);

                foreach (ldapSyncContactDetails ldapcontact in ldapSyncContacts)
                {
                    listAllDnPbx.Add(ldapcontact.dn);
                }
                
                // ToList snapshots the items because contacts are deleted inside the loop.
                foreach (ContactItem contactItem in Items.OfType<ContactItem>().ToList())
                {


                        // Recorded before any deletion, so the list holds every dn that was linked
                        // at the start of the pass.
                        listCustomerIDOutlook.Add(contactItem.CustomerID);

                        if (contactItem.CustomerID != null || contactItem.CustomerID != "")
                        {
                            // A contact whose CustomerID is not among the PBX dns, including a
                            // null one, is removed from Outlook.
                            if (!listAllDnPbx.Contains(contactItem.CustomerID))
                                contactItem.Delete();
                        }
                        else
                        {
                           contactItem.Delete();
                        } 
                  }

                // Incremental pull: only PBX contacts whose modifyTimestamp passes the stored LDAP
                // stamp.
                ldapfilterattribute = new string[] { "modifyTimestamp" };
                ldapfiltervalue = new string[] { ldapLastSync };

                ldapSyncContacts = LdapWS.ldapGetSyncContacts(token, ldapfilterattribute, ldapfiltervalue, type, username, 0, 1);

                foreach (ldapSyncContactDetails ldapcontact in ldapSyncContacts)
                {
                    // il contatto modificato sul pbx sostituisce la copia in outlook
                    if (listCustomerIDOutlook.Contains(ldapcontact.dn))
                        modifyContactOutlook(ldapcontact, mFolder);
                    else
                        addContactToOutlook(ldapcontact, mFolder);
                    UpdateTimeStamp(token, outlookFolder, PbxPhonebook);

               }



                // Final completeness pass: re-reads the folder and the full PBX list and adds any
                // dn that still has no Outlook copy.
                Items = mFolder.Items;
                ArrayList nowInResult = new ArrayList();
                ArrayList newInResult = new ArrayList();
                ArrayList jumpedContact = new ArrayList();


                ldapfilterattribute = new string[] { "entryuuid" };
                ldapfiltervalue = new string[] { "*" };

                ldapSyncContacts = LdapWS.ldapGetSyncContacts(token, ldapfilterattribute, ldapfiltervalue, type, username, 0, 1);
                foreach (ContactItem ctItem in Items.OfType<ContactItem>())
                {
                    nowInResult.Add(ctItem.CustomerID);
                }

                foreach (ldapSyncContactDetails ldapcontact in ldapSyncContacts)
                {
                    if (!nowInResult.Contains(ldapcontact.dn))
                    {
                        addContactToOutlook(ldapcontact, mFolder);
                    }
                }



                // Unlike UpdateTimeStamp, this final save sets only the two timestamps and the
                // folder and phonebook names; the calendar stamp and the sync key are left as they
                // were.
                Settings.Instance.SyncTimestamp = System.DateTime.Now.ToString();

                Settings.Instance.SyncLdapTimestamp = setLdapTimeStamp(token);

                Settings.Instance.SyncFolderOutlook = outlookFolder;

                Settings.Instance.SyncFolderPbx = PbxPhonebook;


                Settings.Instance.Save();

            }
            catch (System.Exception e)
            {
                ThisAddIn.mainClassref.log.WriteToLog("Sync Error only read: " + e.Message);

            }
        }

        /// <summary>
        /// Records a completed sync step: local time as the contact and calendar stamp, the PBX
        /// clock as the LDAP stamp, the folder, phonebook, PBX and user, and the combined sync key.
        /// Then it saves Settings. Errors are logged and the step continues.
        /// </summary>
        private void UpdateTimeStamp(string token, string outlookFolder, string PbxPhonebook)
        {
            try{

                Settings.Instance.SyncTimestamp = System.DateTime.Now.ToString();
                Settings.Instance.SyncTimestampCalendar = Settings.Instance.SyncTimestamp;
                // Read from the PBX clock instead of the local one, so the next modifyTimestamp
                // filter uses server time; on failure setLdapTimeStamp returns "" and that is
                // stored.
                Settings.Instance.SyncLdapTimestamp = setLdapTimeStamp(token);

                Settings.Instance.SyncFolderOutlook = outlookFolder;

                Settings.Instance.SyncFolderPbx = PbxPhonebook;

                Settings.Instance.SyncPbx = Settings.Instance.IP;

                Settings.Instance.SyncUser = Settings.Instance.Username;

                Settings.Instance.SyncKey = createSynckey(Settings.Instance.IP,Settings.Instance.Username,outlookFolder,PbxPhonebook);
                
                // Registers the key only once, so repeated calls during one pass do not add
                // duplicates.
                if (Settings.Instance.SyncKeys == null || !Settings.Instance.SyncKeys.Contains(Settings.Instance.SyncKey))
                {
                    Settings.Instance.addSyncKey(Settings.Instance.SyncKey);
                }

                Settings.Instance.Save();
            }catch (System.Exception e)
            {
                ThisAddIn.mainClassref.log.WriteToLog("Sync Error update timestamp: " + e.Message);

            }  
        }

        /// <summary>
        /// Normalizes one phone field into a PBX number record, or returns null when it is not
        /// usable. It trims, removes spaces, applies the add-in's prefix rule, then strips one
        /// leading '+'. For example, if the text after ParsePrefix is "+39021234", the '+' is
        /// dropped and "39021234" passes; "02-1234" fails the digits-only test and yields null.
        /// </summary>
        private inputVoismartNumber AddNumber(string number, string typeNum)
        {
            Regex regex_cifra = new Regex(@"^[+]");
            Regex regex_numeric = new Regex("^[0-9]+$");

            // number must be non-null here; every caller checks the Outlook field for null before
            // calling.
            number = number.Trim();
            number = number.Replace(" ", "");
            number = ThisAddIn.mainClassref.ParsePrefix(number);

            inputVoismartNumber voisnumber = new inputVoismartNumber();
            if (regex_cifra.IsMatch(number))
            {
                number = number.Substring(1, number.Length - 1);
                number = number.Trim();
            }

            // Anything other than one or more ASCII digits, including an empty result, is rejected
            // with null.
            if (regex_numeric.IsMatch(number))
            {
                voisnumber.vsnumber = number;
                voisnumber.vsnumtype = typeNum;
                voisnumber.vsinfo = "TRUE";
                return voisnumber;
            }
            return null;
        }

        /// <summary>
        /// Creates a PBX contact from an Outlook contact and stores the returned dn in the
        /// contact's CustomerID, which links the two for every later pass. If anything fails, the
        /// error is logged and CustomerID keeps its previous value.
        /// </summary>
        private void addContactToPbx(ContactItem oCt, string token, int typeRubrica)
        {
            try{
                inputVoismartNumber voisnumber = new inputVoismartNumber();
                inputDatiContatto newUser = new inputDatiContatto();

                ArrayList list = new ArrayList();

                newUser.sn = oCt.LastName;
                newUser.givenname = oCt.FirstName;
                newUser.o = oCt.CompanyName;
                newUser.mail = oCt.Email1Address;
                newUser.postalcode = oCt.MailingAddressPostalCode;
                newUser.l = oCt.MailingAddressCity;
                newUser.st = oCt.MailingAddressCountry;
                newUser.street = oCt.MailingAddressStreet;
                newUser.title = oCt.Title;
                newUser.url = oCt.WebPage;
                newUser.description = oCt.Body;
                newUser.vsctowner = Settings.Instance.Username;
                newUser.vsctgroup = "vs-personal";

                // Null names are sent as "_"; addContactToOutlook turns "_" back into an empty
                // name.
                if (newUser.sn == null) newUser.sn = "_";
                if (newUser.givenname == null) newUser.givenname = "_";
                
                // Fields are read in a fixed order and several Outlook fields share a PBX type;
                // for example company main, callback, assistant, car, ISDN, pager, primary, radio,
                // telex and TTY numbers are all sent as "TelAltro".
                if (oCt.BusinessTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.BusinessTelephoneNumber, "TelUfficio");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.Business2TelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.Business2TelephoneNumber, "TelUfficio");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.MobileTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.MobileTelephoneNumber, "Cellulare");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.HomeTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.HomeTelephoneNumber, "TelAbitazione");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.Home2TelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.Home2TelephoneNumber, "TelAbitazione");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.BusinessFaxNumber != null)
                {
                    voisnumber = AddNumber(oCt.BusinessFaxNumber, "FaxUfficio");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.HomeFaxNumber != null)
                {
                    voisnumber = AddNumber(oCt.HomeFaxNumber, "FaxAbitazione");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.OtherTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.OtherTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.OtherFaxNumber != null)
                {
                    voisnumber = AddNumber(oCt.OtherFaxNumber, "FaxAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.CompanyMainTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.CompanyMainTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.CallbackTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.CallbackTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.AssistantTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.AssistantTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.CarTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.CarTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.ISDNNumber != null)
                {
                    voisnumber = AddNumber(oCt.ISDNNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.PagerNumber != null)
                {
                    voisnumber = AddNumber(oCt.PagerNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.PrimaryTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.PrimaryTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.RadioTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.RadioTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.TelexNumber != null)
                {
                    voisnumber = AddNumber(oCt.TelexNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.TTYTDDTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.TTYTDDTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                


                // list holds only non-null records, since null results from AddNumber are never
                // added, so the copy below fills every slot.
                inputVoismartNumber[] arraynumber = new inputVoismartNumber[list.Count];

                int i = 0;
                foreach (inputVoismartNumber number in list)
                {
                    if (number != null)
                    {
                        arraynumber.SetValue(number, i);
                        i++;

                    }
                }

                // The dn returned by the PBX becomes the link; Save is needed to persist it,
                // otherwise the next pass would see the contact as unlinked.
                oCt.CustomerID = LdapWS.ldapAddContact(token, newUser, arraynumber, typeRubrica, 1);
                oCt.Save();
            }catch(System.Exception e){
                ThisAddIn.mainClassref.log.WriteToLog("Sync error add contact to pbx: " + e.Message);

            }
        }

        /// <summary>
        /// Builds a new Outlook contact in the given folder from a PBX record, sets CustomerID to
        /// the dn, and maps PBX number types back onto Outlook phone fields. Errors are logged and
        /// the contact is not saved.
        /// </summary>
        private void addContactToOutlook(ldapSyncContactDetails ldapcontact, MAPIFolder folder)
        {
            try{
                ContactItem oCt = (ContactItem)(folder.Items).Add(OlItemType.olContactItem);
                oCt.CustomerID = ldapcontact.dn;
                oCt.FirstName = ldapcontact.givenname;
                oCt.LastName = ldapcontact.sn;
                oCt.CompanyName = ldapcontact.o;
                oCt.Email1Address = ldapcontact.mail;
                oCt.Title = ldapcontact.title;
                oCt.WebPage = ldapcontact.url;
                oCt.MailingAddressStreet = ldapcontact.street;
                oCt.MailingAddressCity = ldapcontact.l;
                oCt.MailingAddressCountry = ldapcontact.st;
                oCt.MailingAddressPostalCode = ldapcontact.postalcode;
                oCt.Body = ldapcontact.description;

                // Reverses the "_" placeholder that addContactToPbx and modifyContactPbx send for
                // missing names.
                if (oCt.FirstName != null)
                {
                    if (oCt.FirstName.Equals("_"))
                    {
                        oCt.FirstName = "";
                    }
                }

                if (oCt.LastName != null)
                {
                    if (oCt.LastName.Equals("_"))
                    {
                        oCt.LastName = "";
                    }
                }


                // An address that fails the Regexpr check is cleared instead of stored.
                if (oCt.Email1Address != null)
                {
                    if (!VSUtilityDll.Check.Regexpr.IsValidEmail(oCt.Email1Address))
                    {
                        oCt.Email1Address = "";
                    }
                }


                // Each PBX type fills at most one or two Outlook fields and later numbers of a
                // full type are dropped. Example: numbers [TelAltro a, TelAltro b] give
                // OtherTelephoneNumber = a, and b is lost. Unknown types are ignored.
                for (int k = 0; k < ldapcontact.vsnumbers.Length; k++)
                {
                    switch (ldapcontact.vsnumbers[k].vsnumtype)
                    {
                        // The first two "TelUfficio" numbers go to business and business 2; a
                        // third is dropped.
                        case "TelUfficio":
                            if (oCt.BusinessTelephoneNumber == null)
                                oCt.BusinessTelephoneNumber = ldapcontact.vsnumbers[k].vsnumber;
                            else
                            {
                                if (oCt.Business2TelephoneNumber == null)
                                    oCt.Business2TelephoneNumber = ldapcontact.vsnumbers[k].vsnumber;
                            }
                            break;
                        case "Cellulare":
                            if (oCt.MobileTelephoneNumber == null)
                                oCt.MobileTelephoneNumber = ldapcontact.vsnumbers[k].vsnumber;
                            break;
                        case "TelAbitazione":
                            if (oCt.HomeTelephoneNumber == null)
                                oCt.HomeTelephoneNumber = ldapcontact.vsnumbers[k].vsnumber;
                            else
                            {
                                if (oCt.Home2TelephoneNumber == null)
                                    oCt.Home2TelephoneNumber = ldapcontact.vsnumbers[k].vsnumber;
                            }
                            break;
                        case "FaxUfficio":
                            if (oCt.BusinessFaxNumber == null)
                                oCt.BusinessFaxNumber = ldapcontact.vsnumbers[k].vsnumber;
                            break;
                        case "FaxAbitazione":
                            if (oCt.HomeFaxNumber == null)
                                oCt.HomeFaxNumber = ldapcontact.vsnumbers[k].vsnumber;
                            break;
                        // All the Outlook fields sent as "TelAltro" come back into this single
                        // field, so a round trip can reduce several numbers to one.
                        case "TelAltro":
                            if (oCt.OtherTelephoneNumber == null)
                                oCt.OtherTelephoneNumber = ldapcontact.vsnumbers[k].vsnumber;
                            break;
                        case "FaxAltro":
                            if (oCt.OtherFaxNumber == null)
                                oCt.OtherFaxNumber = ldapcontact.vsnumbers[k].vsnumber;
                            break;
                    }
                }
                oCt.Save();
            }catch(System.Exception e){
                ThisAddIn.mainClassref.log.WriteToLog("Sync error add contact to outlook: " + e.Message);

            }
        }

        /// <summary>
        /// Replaces, not edits: deletes the first contact in the folder whose CustomerID equals the
        /// dn, then creates a fresh one. The new item has a new EntryID and modification time. If
        /// no match exists, the contact is simply added.
        /// </summary>
        private void modifyContactOutlook(ldapSyncContactDetails ldapcontact, MAPIFolder selectFolder)
        {
            try{
                
                Items folderItemsList = selectFolder.Items;

                foreach (ContactItem mItem in folderItemsList.OfType<ContactItem>())
                {
                    if (mItem.CustomerID.Equals(ldapcontact.dn))
                    {
                        mItem.Delete();
                        break;
                    }
                } 
                addContactToOutlook(ldapcontact, selectFolder);
            }catch(System.Exception e){
                ThisAddIn.mainClassref.log.WriteToLog("Sync modify contact outlook error: " + e.Message);

            }
        }

        /// <summary>
        /// Sends an Outlook contact's current fields to the PBX entry named by its CustomerID,
        /// using the same field and number mapping as addContactToPbx. The Outlook item itself is
        /// not changed or saved.
        /// </summary>
        private void modifyContactPbx(ContactItem oCt, string token, int typeRubrica)
        {
            try{
                inputVoismartNumber voisnumber = new inputVoismartNumber();


                inputDatiContatto modUser = new inputDatiContatto();

                ArrayList list = new ArrayList();

                modUser.sn = oCt.LastName;
                modUser.givenname = oCt.FirstName;
                modUser.o = oCt.CompanyName;
                modUser.mail = oCt.Email1Address;
                modUser.postalcode = oCt.MailingAddressPostalCode;
                modUser.l = oCt.MailingAddressCity;
                modUser.st = oCt.MailingAddressCountry;
                modUser.street = oCt.MailingAddressStreet;
                modUser.title = oCt.Title;
                modUser.url = oCt.WebPage;
                modUser.description = oCt.Body;
                modUser.vsctowner = Settings.Instance.Username;
                modUser.vsctgroup = "vs-personal";




                if (modUser.sn == null) modUser.sn = "_";
                if (modUser.givenname == null) modUser.givenname = "_";
                if (oCt.BusinessTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.BusinessTelephoneNumber, "TelUfficio");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.Business2TelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.Business2TelephoneNumber, "TelUfficio");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.MobileTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.MobileTelephoneNumber, "Cellulare");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }

                if (oCt.HomeTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.HomeTelephoneNumber, "TelAbitazione");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.Home2TelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.Home2TelephoneNumber, "TelAbitazione");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.BusinessFaxNumber != null)
                {
                    voisnumber = AddNumber(oCt.BusinessFaxNumber, "FaxUfficio");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.HomeFaxNumber != null)
                {
                    voisnumber = AddNumber(oCt.HomeFaxNumber, "FaxAbitazione");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.OtherTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.OtherTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.OtherFaxNumber != null)
                {
                    voisnumber = AddNumber(oCt.OtherFaxNumber, "FaxAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }

                if (oCt.CompanyMainTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.CompanyMainTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.CallbackTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.CallbackTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.AssistantTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.AssistantTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.CarTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.CarTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.ISDNNumber != null)
                {
                    voisnumber = AddNumber(oCt.ISDNNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.PagerNumber != null)
                {
                    voisnumber = AddNumber(oCt.PagerNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.PrimaryTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.PrimaryTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.RadioTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.RadioTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }
                if (oCt.TelexNumber != null)
                {
                    voisnumber = AddNumber(oCt.TelexNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }

                if (oCt.TTYTDDTelephoneNumber != null)
                {
                    voisnumber = AddNumber(oCt.TTYTDDTelephoneNumber, "TelAltro");
                    if (voisnumber != null)
                        list.Add(voisnumber);

                }

                inputVoismartNumber[] arraynumber = new inputVoismartNumber[list.Count];

                int i = 0;
                foreach (inputVoismartNumber number in list)
                {
                    if (number != null)
                    {
                        arraynumber.SetValue(number, i);
                        i++;

                    }
                }


                // oCt.CustomerID supplies the dn of the PBX entry being overwritten; the caller
                // only gets here when that dn is in the PBX list.
                LdapWS.ldapModifySyncContact(token, oCt.CustomerID, modUser, arraynumber, typeRubrica, 1);

            }catch(System.Exception e){
                       ThisAddIn.mainClassref.log.WriteToLog("Sync modify contact pbx error: " + e.Message);
      
            }
        }




        /// <summary>
        /// Returns the PBX clock converted to UTC in LDAP generalized-time form ("yyyyMMddHHmmss"
        /// plus "Z"), or "" if the call or parsing fails. The result is compared against LDAP
        /// modifyTimestamp in later incremental queries.
        /// </summary>
        private string setLdapTimeStamp(string token)
        {
            try
            {

                WSVoiSmartDll.Common.Generic gmodcall = new WSVoiSmartDll.Common.Generic(Settings.Instance.IP);


                WSVoiSmartDll.GenericWebReference.DateTime time = gmodcall.getSystemTime(token);


                DateTime date = DateTime.Parse(time.date.ToString());


                string timezoneoffset = time.timezoneoffset;

                // The offset is read by position: sign at index 0, hours at 1 and 2, minutes at 4
                // and 5; index 3 is skipped as a separator. A string shorter than six characters
                // makes Substring throw into the catch.
                string segno = timezoneoffset.Substring(0, 1);
                string hours = timezoneoffset.Substring(1, 2);
                string minuts = timezoneoffset.Substring(4, 2);

                TimeSpan utcOffset = new TimeSpan(Convert.ToInt32(hours), Convert.ToInt32(minuts), 0);

                // A positive offset means local time is ahead of UTC, so it is subtracted.
                // Example: PBX time 14:30 with "+01:30" gives 13:00, formatted as the date
                // followed by "130000Z".
                if (segno.Equals("+"))
                {
                    date = date.Subtract(utcOffset);
                }
                else
                {
                    date = date.Add(utcOffset);
                }

                return date.ToString("yyyyMMddHHmmss") + "Z";
            }catch(System.Exception e){
                ThisAddIn.mainClassref.log.WriteToLog("Sync error set ldap timestamp: " + e.Message);
                return "";

            }
        }


        /// <summary>
        /// Joins the PBX address, user, folder and a phonebook tag with '-'. Example: ip "A", user
        /// "u", folder "Contacts" and the Personal display name give "A-u-Contacts-Personal". A
        /// name matching neither resource string leaves the key ending in "-".
        /// </summary>
        public string createSynckey(string ip, string user, string outlookfolder, string pbxphonebook)
        {
            string key = ip + "-" + user + "-" + outlookfolder + "-";
            if (pbxphonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Personal")))
            {
                key = key + "Personal";
            }
            else
            {
                if (pbxphonebook.Equals(ThisAddIn.mainClassref.resMan.GetString("Public")))
                {
                    key = key + "Public";
                }
            }

            return key;
        }
        
#endregion
#region SYNCHROCALENDAR

        /// <summary>
        /// Copies PBX agenda appointments into the default Outlook calendar, from now onward, and
        /// reports how many net new items appeared. If the web service fails, it shows the error
        /// and leaves the calendar timestamp unchanged.
        /// </summary>
        public void SynchroCalendar()
        {
            appointmentDelete = 0;
            appointmentNew = 0;
            WSVoiSmartDll.PBX.Agenda pbx = new Agenda(Settings.Instance.IP);
            agendaSearchParams sParams = new agendaSearchParams();
            agendaAppointments[] result = null;

            try
            {
                // Default search parameters are sent, so the result is whatever the service
                // returns for an unfiltered request for this user.
                result = pbx.getUserAppointments(ThisAddIn.mainClassref.GetToken(), sParams);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ThisAddIn.mainClassref.resMan.GetString("WebServiceErrorMsg") + " " + ex.Message);
                return;
            }

            FilterAppointment(result);

            // Stamped only after the fetch succeeded; failures inside the add steps are logged and
            // do not prevent the stamp.
            Settings.Instance.SyncTimestampCalendar = System.DateTime.Now.ToString();

            Settings.Instance.Save();

            // Replacements are netted out: 5 created while 3 old copies were deleted shows 2, and
            // a result of 0 or less shows no message.
            int totalAppointments = appointmentNew - appointmentDelete;

            if (totalAppointments > 0)
                MessageBox.Show(totalAppointments + " " + ThisAddIn.mainClassref.resMan.GetString("AppointmentsCopied"), ThisAddIn.mainClassref.company + " Outlook Addin", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

        }

        /// <summary>
        /// The window runs from the current moment with no upper limit; earlier occurrences are
        /// skipped.
        /// </summary>
        private void FilterAppointment(agendaAppointments[] appointments)
        {
            AddAppointmentsToCalendar(appointments, DateTime.Now, DateTime.MaxValue);

        }

        /// <summary>
        /// "unique" appointments are copied once if their stop date at the appointment time is
        /// after dateFrom; any other agFreq value goes to FilterMultiAppointment for expansion.
        /// </summary>
        private void AddAppointmentsToCalendar(agendaAppointments[] appointments, DateTime dateFrom, DateTime dateTo)
        {
            for (int i = 0; i < appointments.Length; i++)
            {
                switch (appointments[i].agFreq)
                {
                    case "unique":
                        if (DateTime.Compare(DateTime.Parse(appointments[i].agDateStop + " " + appointments[i].agTime), dateFrom) > 0)
                        {
                            AddSingleAppointment(appointments[i]);
                        }
                        break;
                    default:
                        FilterMultiAppointment(appointments[i], dateFrom, dateTo);
                        break;
                }
            }
        }

        /// <summary>
        /// Creates one Outlook appointment for a PBX appointment, first deleting every existing
        /// copy with the same agId that this pass has not produced. The body lists each participant
        /// by Outlook contact, by PBX internal, or as unknown, and participants with known mail
        /// become recipients. Errors are logged and the item is left unsaved.
        /// </summary>
        public void AddSingleAppointment(agendaAppointments appointmentPbx)
        {
            try
            {
                NameSpace myNameSpace = this.outlookObj.Session;
                MAPIFolder MAPIcalendarFolder = myNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                Items MyItems = MAPIcalendarFolder.Items;
                string tk = ThisAddIn.mainClassref.GetToken();
                Internals iPbx = new Internals(Settings.Instance.IP);
                // Created before the search below, but it carries no IdConference until later, so
                // FindAppointment cannot match it.
                AppointmentItem appnew = (AppointmentItem)MyItems.Add(OlItemType.olAppointmentItem);
                AppointmentItem appItem;
                // Each call returns one unhandled copy; deleting it (and recording its EntryID)
                // lets the loop continue until no old copy remains.
                while ((appItem = FindAppointment(appointmentPbx)) != null)
                {
                    handled.Add(appItem.EntryID);
                    // The add-in flag is raised only around each Delete call and cleared right
                    // after.
                    ThisAddIn.mainClassref.deleteAppointment = true;
                    appItem.Delete();
                    ThisAddIn.mainClassref.deleteAppointment = false;
                    appointmentDelete++;
                }
                appnew.Subject = appointmentPbx.agDescription;
                // Start is agDateStart plus agTime; for recurring appointments
                // FilterMultiAppointment rewrites agDateStart before each call, which is how each
                // occurrence gets its own date.
                appnew.Start = DateTime.Parse(appointmentPbx.agDateStart + " " + appointmentPbx.agTime);
                string description = ThisAddIn.mainClassref.resMan.GetString("Description") + " : \n\n" + appointmentPbx.agDescription + "\n\n" + ThisAddIn.mainClassref.resMan.GetString("Recipients") + " : \n\n";
                for (int i = 0; i < appointmentPbx.partecipanti.Length; i++)
                {
                    // An Outlook contact found by exact number match supplies the name and
                    // recipient address.
                    ContactItem cntItem = SearchContactByNumber(appointmentPbx.partecipanti[i]);
                    if (cntItem != null)
                    {
                        description = description + "- " + cntItem.FullName + "\t" + ThisAddIn.mainClassref.resMan.GetString("Number") + " : " + appointmentPbx.partecipanti[i] + "\n";
                        appnew.Recipients.Add(cntItem.Email1Address);
                    
                    }
                    else
                    {
                        // Otherwise the PBX internals search by number is used, and only the first
                        // entry counts; its mail is added as a recipient only when non-empty.
                        listReturnInterni = iPbx.pbxSearchInternals(tk, "", "", appointmentPbx.partecipanti[i], 1, 1000);
                        if (listReturnInterni.entries != null && listReturnInterni.entries.Length > 0)
                        {
                            description = description + "-   " + listReturnInterni.entries[0].sn + "  " + listReturnInterni.entries[0].givenname + "\t" + ThisAddIn.mainClassref.resMan.GetString("Number") + " : " + appointmentPbx.partecipanti[i] + "\n";
                            if (!string.IsNullOrEmpty(listReturnInterni.entries[0].mail))
                            {
                                appnew.Recipients.Add(listReturnInterni.entries[0].mail);
                            }
                        }
                        else
                        {
                            // Neither source knows the number, so only the number is listed.
                            description = description + "- -\t" + ThisAddIn.mainClassref.resMan.GetString("Number") + " : " + appointmentPbx.partecipanti[i] + "\n";
                        }


                    }
                }
                // The integer IdConference property holds the PBX agId; FindAppointment relies on
                // it to find this item on later passes.
                appnew.UserProperties.Add("IdConference", OlUserPropertyType.olInteger, true, Type.Missing);
                appnew.UserProperties["IdConference"].Value = appointmentPbx.agId;
                appnew.Body = description;
                appnew.Save();
                // Recorded after Save so the stored EntryID is that of the saved item; later
                // occurrences with the same agId will then leave it alone.
                handled.Add(appnew.EntryID);
                appointmentNew++; 
            }
            catch (System.Exception ex)
            {
                ThisAddIn.mainClassref.log.WriteToLog("AddSingleAppointment: " + ex.Message);
            }




        }

        /// <summary>
        /// Expands a recurring appointment into single items between dateSearchFrom and
        /// dateSearchTo, ending at the stop date. "daily" and "weekly" step from the previous
        /// occurrence; "monthly" always counts months from the original start. Any other frequency
        /// adds at most the first occurrence.
        /// </summary>
        private void FilterMultiAppointment(agendaAppointments appointmentPbx, DateTime dateSearchFrom, DateTime dateSearchTo)
        {
            DateTime dtStart = DateTime.Parse(appointmentPbx.agDateStart + " " + appointmentPbx.agTime);
            // The end is the last minute of the stop date, so an occurrence on that day at any
            // time is still included.
            DateTime dtEnd = DateTime.Parse(appointmentPbx.agDateStop + " 23:59");
            DateTime dtStartTemp = dtStart;
            int countMonths = 0;
            // Series that ended before the window are skipped entirely; the first occurrence is
            // added only if it falls inside the window.
            if (dtEnd.CompareTo(dateSearchFrom) < 0) return;
            if (dtStart.CompareTo(dateSearchFrom) >= 0) AddSingleAppointment(appointmentPbx);
            bool appLooping = true;
            while (appLooping)
            {
                switch (appointmentPbx.agFreq)
                {
                    case "weekly":
                        dtStart = dtStart.AddDays(7);
                        break;
                    case "daily":
                        dtStart = dtStart.AddDays(1);
                        break;
                    // Counting from the original start avoids drift: a start on the 31st gives the
                    // 28th or 29th in February but the 31st again in March, instead of carrying
                    // the shortened day forward.
                    case "monthly":
                        countMonths++;
                        dtStart = dtStartTemp.AddMonths(countMonths);
                        break;
                    default:
                        // frequenza sconosciuta: solo la prima occorrenza
                        return;
                }

                // The loop stops when an occurrence passes the series end or dateSearchTo.
                // Occurrences still before dateSearchFrom are skipped while stepping continues, so
                // an old daily series steps day by day until it reaches the window.
                if (dtEnd.CompareTo(dateSearchFrom) >= 0)
                {
                    if (dtStart.CompareTo(dtEnd) <= 0)
                    {
                        if (dtStart.CompareTo(dateSearchFrom) >= 0)
                        {
                            if (dtStart.CompareTo(dateSearchTo) <= 0)
                            {
                                // Overwrites agDateStart on the caller's object; after this method
                                // returns, that field holds the date of the last occurrence added.
                                appointmentPbx.agDateStart = dtStart.ToShortDateString();
                                AddSingleAppointment(appointmentPbx);
                            }
                            else
                                appLooping = false;
                        }
                    }
                    else
                        appLooping = false;

                }
                else
                    appLooping = false;
            }

        }

        /// <summary>
        /// Scans the default calendar for the first item whose IdConference equals the PBX agId and
        /// whose EntryID is not in handled. Returns null when none matches or when the scan throws,
        /// with the error logged.
        /// </summary>
        public AppointmentItem FindAppointment(agendaAppointments appPbx)
        {
            try
            {
                NameSpace myNameSpace = this.outlookObj.Session;
                MAPIFolder MAPIcalendarFolder = myNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                Items MyItems = MAPIcalendarFolder.Items;

                foreach (AppointmentItem app in MyItems)
                {
                    if (app.UserProperties["IdConference"] != null)
                    {
                        if (app.UserProperties["IdConference"].Value != null)
                        {
                            // Equals compares the stored property value as an object with agId, so
                            // both must hold the same value and type to match.
                            if (app.UserProperties["IdConference"].Value.Equals(appPbx.agId) && !handled.Contains(app.EntryID))
                            {
                                return app;

                            }
                        }

                    }
                }
                return null;
            }
            catch (System.Exception ex)
            {
                ThisAddIn.mainClassref.log.WriteToLog("FindAppointment: " + ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Finds an Outlook contact whose phone fields equal the given number, searching the
        /// default contacts folder first, then each of its direct subfolders, and stopping at the
        /// first hit. Returns null when nothing matches.
        /// </summary>
        public ContactItem SearchContactByNumber(string number)
        {
            NameSpace myNameSpace = outlookObj.GetNamespace("mapi");
            MAPIFolder mFolder = myNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
            Items contactItems = mFolder.Items;
            // Single quotes are doubled so the number cannot end the quoted value in the Find
            // filter.
            string filterNumber = number == null ? null : number.Replace("'", "''");
            // The same value is compared for equality against thirteen number fields, so a stored
            // number that differs only in spaces or a leading '+' does not match.
            ContactItem contactItem = (ContactItem)contactItems.Find(string.Format(
            "[BusinessTelephoneNumber]='{0}'" +
            "OR[MobileTelephoneNumber]='{0}'" +
            "OR[HomeTelephoneNumber]='{0}'" +
            "OR[AssistantTelephoneNumber]='{0}'" +
            "OR[Business2TelephoneNumber]='{0}'" +
            "OR[BusinessFaxNumber]='{0}'" +
            "OR[HomeFaxNumber]='{0}'" +
            "OR[CompanyMainTelephoneNumber]='{0}'" +
            "OR[Home2TelephoneNumber]='{0}'" +
            "OR[OtherTelephoneNumber]='{0}'" +
            "OR[PrimaryTelephoneNumber]='{0}'" +
            "OR[CarTelephoneNumber]='{0}'" +
            "OR[CallbackTelephoneNumber]='{0}'",
            filterNumber)
            );
            if (contactItem == null)
            {
                // Only one level of subfolders is searched; deeper folders are not visited.
                foreach (MAPIFolder fold in mFolder.Folders)
                {
                    contactItems = fold.Items;

                    contactItem = (ContactItem)contactItems.Find(string.Format(
                    "[BusinessTelephoneNumber]='{0}'" +
                    "OR[MobileTelephoneNumber]='{0}'" +
                    "OR[HomeTelephoneNumber]='{0}'" +
                    "OR[AssistantTelephoneNumber]='{0}'" +
                    "OR[Business2TelephoneNumber]='{0}'" +
                    "OR[BusinessFaxNumber]='{0}'" +
                    "OR[HomeFaxNumber]='{0}'" +
                    "OR[CompanyMainTelephoneNumber]='{0}'" +
                    "OR[Home2TelephoneNumber]='{0}'" +
                    "OR[OtherTelephoneNumber]='{0}'" +
                    "OR[PrimaryTelephoneNumber]='{0}'" +
                    "OR[CarTelephoneNumber]='{0}'" +
                    "OR[CallbackTelephoneNumber]='{0}'",
                    filterNumber)
                    );
                    if (contactItem != null)
                        break;
                }

                if (contactItem != null)
                {
                    return contactItem;

                }
            }
            else
            {

                return contactItem;

            }
            return contactItem;
        }
#endregion
    }
}
