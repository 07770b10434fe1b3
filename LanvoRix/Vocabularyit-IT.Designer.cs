namespace LanvoRix {
    /// <summary>
    ///   Una classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // mediante uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Vocabularyit_IT {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Vocabularyit_IT() {
        }
        
        /// <summary>
        ///   Restituisce la classe ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanvoRix.Vocabularyit-IT", typeof(Vocabularyit_IT).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Your mobile operator don&apos;t support voicemail credentials retrieving function.
        /// </summary>
        internal static string AccessMenu {
            get {
                return ResourceManager.GetString("AccessMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Add Conference.
        /// </summary>
        internal static string AddConference {
            get {
                return ResourceManager.GetString("AddConference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a All.
        /// </summary>
        internal static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Appointments copied succesfully.
        /// </summary>
        internal static string AppointmentsCopied {
            get {
                return ResourceManager.GetString("AppointmentsCopied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Assistant phone.
        /// </summary>
        internal static string AssistantTelephoneNumber {
            get {
                return ResourceManager.GetString("AssistantTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Away.
        /// </summary>
        internal static string Away {
            get {
                return ResourceManager.GetString("Away", resourceCulture);
            }
        }
        
        internal static string BodyDesc {
            get {
                return ResourceManager.GetString("BodyDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Office phone 2.
        /// </summary>
        internal static string Business2TelephoneNumber {
            get {
                return ResourceManager.GetString("Business2TelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Office fax.
        /// </summary>
        internal static string BusinessFaxNumber {
            get {
                return ResourceManager.GetString("BusinessFaxNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Office phone.
        /// </summary>
        internal static string BusinessTelephoneNumber {
            get {
                return ResourceManager.GetString("BusinessTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Calendar.
        /// </summary>
        internal static string Calendar {
            get {
                return ResourceManager.GetString("Calendar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Calendar Contacts.
        /// </summary>
        internal static string CalendarContacts {
            get {
                return ResourceManager.GetString("CalendarContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Call.
        /// </summary>
        internal static string Call {
            get {
                return ResourceManager.GetString("Call", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Callback phone.
        /// </summary>
        internal static string CallbackTelephoneNumber {
            get {
                return ResourceManager.GetString("CallbackTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Car phone.
        /// </summary>
        internal static string CarTelephoneNumber {
            get {
                return ResourceManager.GetString("CarTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Company phone.
        /// </summary>
        internal static string CompanyMainTelephoneNumber {
            get {
                return ResourceManager.GetString("CompanyMainTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Conference.
        /// </summary>
        internal static string Conference {
            get {
                return ResourceManager.GetString("Conference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Selection Conference.
        /// </summary>
        internal static string ConferenceInstruction {
            get {
                return ResourceManager.GetString("ConferenceInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Contacts.
        /// </summary>
        internal static string Contacts {
            get {
                return ResourceManager.GetString("Contacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Your message were copied into the selected folder.
        /// </summary>
        internal static string CopyMsg {
            get {
                return ResourceManager.GetString("CopyMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Copy To Outlook.
        /// </summary>
        internal static string CopyOutlook {
            get {
                return ResourceManager.GetString("CopyOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Create.
        /// </summary>
        internal static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Create Conference.
        /// </summary>
        internal static string CreateConference {
            get {
                return ResourceManager.GetString("CreateConference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a There are unknown PBX contacts added to folder you selected. Do you want to create them in Outlook contact folder?.
        /// </summary>
        internal static string CreateContactQst {
            get {
                return ResourceManager.GetString("CreateContactQst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Current.
        /// </summary>
        internal static string CurrentSync {
            get {
                return ResourceManager.GetString("CurrentSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Every Day.
        /// </summary>
        internal static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Set the sync end date.
        /// </summary>
        internal static string DataEndError {
            get {
                return ResourceManager.GetString("DataEndError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Set an end date more than fequency&apos;s date.
        /// </summary>
        internal static string DataEndFrequencyError {
            get {
                return ResourceManager.GetString("DataEndFrequencyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Set the sync start date.
        /// </summary>
        internal static string DataStartError {
            get {
                return ResourceManager.GetString("DataStartError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Date isn&apos;t valid..
        /// </summary>
        internal static string DateNotValid {
            get {
                return ResourceManager.GetString("DateNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Are you sure to delete this conference from PBX?.
        /// </summary>
        internal static string DeleteConferenceQst {
            get {
                return ResourceManager.GetString("DeleteConferenceQst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Your have deleted contact/s from the selected folder.
        /// </summary>
        internal static string DeleteMsg {
            get {
                return ResourceManager.GetString("DeleteMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Do you realy want to delete these Contact/s from the selected folder?.
        /// </summary>
        internal static string DeleteQstMsg {
            get {
                return ResourceManager.GetString("DeleteQstMsg", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Do Not Disturb.
        /// </summary>
        internal static string DoNotDisturb {
            get {
                return ResourceManager.GetString("DoNotDisturb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Every 5 min.
        /// </summary>
        internal static string Every5min {
            get {
                return ResourceManager.GetString("Every5min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Every 60 min.
        /// </summary>
        internal static string Every60min {
            get {
                return ResourceManager.GetString("Every60min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Extended away.
        /// </summary>
        internal static string ExtendedAway {
            get {
                return ResourceManager.GetString("ExtendedAway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Fax In.
        /// </summary>
        internal static string FaxIn {
            get {
                return ResourceManager.GetString("FaxIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Fax Out.
        /// </summary>
        internal static string FaxOut {
            get {
                return ResourceManager.GetString("FaxOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a for Date.
        /// </summary>
        internal static string ForDate {
            get {
                return ResourceManager.GetString("ForDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Free To Chat.
        /// </summary>
        internal static string FreeToChat {
            get {
                return ResourceManager.GetString("FreeToChat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Conferences.
        /// </summary>
        internal static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Home phone 2.
        /// </summary>
        internal static string Home2TelephoneNumber {
            get {
                return ResourceManager.GetString("Home2TelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Home fax.
        /// </summary>
        internal static string HomeFaxNumber {
            get {
                return ResourceManager.GetString("HomeFaxNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Home phone.
        /// </summary>
        internal static string HomeTelephoneNumber {
            get {
                return ResourceManager.GetString("HomeTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Not available.
        /// </summary>
        internal static string IMNotAvailable {
            get {
                return ResourceManager.GetString("IMNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Incoming call.
        /// </summary>
        internal static string IncomingCall {
            get {
                return ResourceManager.GetString("IncomingCall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Info Sync.
        /// </summary>
        internal static string InfoSync {
            get {
                return ResourceManager.GetString("InfoSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Description of synchronization to use in the calendar.
        /// </summary>
        internal static string InfoSynchro {
            get {
                return ResourceManager.GetString("InfoSynchro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Phonebook.
        /// </summary>
        internal static string InPhonebook {
            get {
                return ResourceManager.GetString("InPhonebook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a You must insert a description.
        /// </summary>
        internal static string InsertDescription {
            get {
                return ResourceManager.GetString("InsertDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a In the Folder.
        /// </summary>
        internal static string InTheFolder {
            get {
                return ResourceManager.GetString("InTheFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a server ip or porta is empty or not valid.
        /// </summary>
        internal static string IpPortError {
            get {
                return ResourceManager.GetString("IpPortError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a New items has been found to add on PBX.
        /// </summary>
        internal static string ItemsChange {
            get {
                return ResourceManager.GetString("ItemsChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Last.
        /// </summary>
        internal static string LastSync {
            get {
                return ResourceManager.GetString("LastSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  You cannot use this from because it is your license don&apos;t cover this features. Please check your license configuration.
        /// </summary>
        internal static string LicenseNotSufficient {
            get {
                return ResourceManager.GetString("LicenseNotSufficient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  Your LanvaVo licence cannot be reactivated for the next 1 day - Last time you have executed your PBX the licence didn&apos;t arrive to the server in time and has been used all your daily limit.
        ///Please check in Lanvavo Data Office that you connection can arrive to licence server and restart your pbx.
        ///.
        /// </summary>
        internal static string LicExpireMsg {
            get {
                return ResourceManager.GetString("LicExpireMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Your LanvaVo %1str licence for number of %2str users cannot be reactivated for the next 1 day - Last time you have executed your PBX the licence didn&apos;t arrive to the server in time and has been used all your daily limit.
        ///.
        /// </summary>
        internal static string LicExpireProdMsg {
            get {
                return ResourceManager.GetString("LicExpireProdMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a LanvaVo Licence Server don&apos;t arrive and your PBX has reached your daily limit of unconfirmed connections. Your PBX is offline now. Please restart your PBX in the next 24 hours after you have verify your connection are up and running correctly except failures in our licence server.
        ///.
        /// </summary>
        internal static string LicNotReceiveMsg {
            get {
                return ResourceManager.GetString("LicNotReceiveMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  Your LanvaVo licence is not valid.
        ///You reach your total limitation of unconfirmed Off-line activations of your PBX. Please contact our technicians helpdesk.
        ///.
        /// </summary>
        internal static string LicNotValidMsg {
            get {
                return ResourceManager.GetString("LicNotValidMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Your LanvaVo %1str number of %2str users licence is not valid.
        ///You reach your total limitation of unconfirmed Off-line activations of  this product. Please contact our technicians helpdesk.
        ///.
        /// </summary>
        internal static string LicNotValidProdMsg {
            get {
                return ResourceManager.GetString("LicNotValidProdMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a True.
        /// </summary>
        internal static string LicValidMsg {
            get {
                return ResourceManager.GetString("LicValidMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a From the Libray.
        /// </summary>
        internal static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MacAddress is not valid..
        /// </summary>
        internal static string MacAddressNotValid {
            get {
                return ResourceManager.GetString("MacAddressNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Default Email Address.
        /// </summary>
        internal static string MailDescription {
            get {
                return ResourceManager.GetString("MailDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mobile phone.
        /// </summary>
        internal static string MobileTelephoneNumber {
            get {
                return ResourceManager.GetString("MobileTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mobility.
        /// </summary>
        internal static string Mobility {
            get {
                return ResourceManager.GetString("Mobility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The mobility service is not active. Please contact your administrator..
        /// </summary>
        internal static string MobilityNotActive {
            get {
                return ResourceManager.GetString("MobilityNotActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Monthly.
        /// </summary>
        internal static string Monthly {
            get {
                return ResourceManager.GetString("Monthly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Change email that you will use for login into LanvaVo Datagate Auto-Configuration Web page..
        /// </summary>
        internal static string moreThenOutlook {
            get {
                return ResourceManager.GetString("moreThenOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Are you sure that you want to automatic update all telephone numbers of this contact in the PBX ? [number found: 1].
        /// </summary>
        internal static string moreThenPBX {
            get {
                return ResourceManager.GetString("moreThenPBX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Some needful network adapters are disabled, this will cause malfunction in your application.
        ///Maybe you installed pbx into a virtualization server woth some VPN (for example cisco vpn) that doesnt allow disabled network adapters (even if they unused). Please, enable the adapters you found in warning list.
        ///
        ///You can retry license validation after adapters is enabled.
        ///.
        /// </summary>
        internal static string NetworkAdapterEnable {
            get {
                return ResourceManager.GetString("NetworkAdapterEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  Your lanvavo Aplication has identified a misconfigured network and this may cause some features malfunction.
        ///Maybe you installed PBX into a virtualization server woth some VPN (for example cisco vpn) that doesnt allow disabled network adapters (even if they unused). Please, enable the adapters you found in warning list.
        ///
        ///You can retry license validation after adapters is enabled.
        ///.
        /// </summary>
        internal static string NetworkAdapterLicense {
            get {
                return ResourceManager.GetString("NetworkAdapterLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a New Contacts.
        /// </summary>
        internal static string NewContacts {
            get {
                return ResourceManager.GetString("NewContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a New Sync.
        /// </summary>
        internal static string NewSync {
            get {
                return ResourceManager.GetString("NewSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a No new version found.
        /// </summary>
        internal static string NoNewVersion {
            get {
                return ResourceManager.GetString("NoNewVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Buddy.
        /// </summary>
        internal static string NotBuddy {
            get {
                return ResourceManager.GetString("NotBuddy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a PBX Failed to receive a response from the telephone.
        ///.
        /// </summary>
        internal static string NotCallMsg {
            get {
                return ResourceManager.GetString("NotCallMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a PBX is not connected. Please check your connection..
        /// </summary>
        internal static string NotConnectMsg {
            get {
                return ResourceManager.GetString("NotConnectMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Contact is not associated with a phone number.
        ///.
        /// </summary>
        internal static string NotContactAssociated {
            get {
                return ResourceManager.GetString("NotContactAssociated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The trial period did not expire.
        /// </summary>
        internal static string NotExpired {
            get {
                return ResourceManager.GetString("NotExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nothing contact were found in this folder....
        /// </summary>
        internal static string Nothing {
            get {
                return ResourceManager.GetString("Nothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile to nothing items to sync..
        /// </summary>
        internal static string NothingSync {
            get {
                return ResourceManager.GetString("NothingSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a You don&apos;t have enough permissions to edit items into a PBX.
        /// </summary>
        internal static string NotPermission {
            get {
                return ResourceManager.GetString("NotPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Number.
        /// </summary>
        internal static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a  In your LanvaVo %1str license you have %2str users license but you created %3 users.
        ///You don&apos;t have number licenses sufficient to finish this installation.
        ///.
        /// </summary>
        internal static string NumbersNotSufficient {
            get {
                return ResourceManager.GetString("NumbersNotSufficient", resourceCulture);
            }
        }
        
        internal static string ObjDesc {
            get {
                return ResourceManager.GetString("ObjDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Old Contacts.
        /// </summary>
        internal static string OldContacts {
            get {
                return ResourceManager.GetString("OldContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Old sync exists.
        /// </summary>
        internal static string OldSyncExist {
            get {
                return ResourceManager.GetString("OldSyncExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Once Day.
        /// </summary>
        internal static string OnceDay {
            get {
                return ResourceManager.GetString("OnceDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Montly.
        /// </summary>
        internal static string OnceMonth {
            get {
                return ResourceManager.GetString("OnceMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Once Week.
        /// </summary>
        internal static string OnceWeek {
            get {
                return ResourceManager.GetString("OnceWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Open.
        /// </summary>
        internal static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a There are several contacts added to folder you selected. Do you want to open contact folder?.
        /// </summary>
        internal static string OpenContactQst {
            get {
                return ResourceManager.GetString("OpenContactQst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Other fax.
        /// </summary>
        internal static string OtherFaxNumber {
            get {
                return ResourceManager.GetString("OtherFaxNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Other phone.
        /// </summary>
        internal static string OtherTelephoneNumber {
            get {
                return ResourceManager.GetString("OtherTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Outlook Folder.
        /// </summary>
        internal static string OutlookFolder {
            get {
                return ResourceManager.GetString("OutlookFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Outlook Presence.
        /// </summary>
        internal static string OutlookPresence {
            get {
                return ResourceManager.GetString("OutlookPresence", resourceCulture);
            }
        }
        
        internal static string OverWrite {
            get {
                return ResourceManager.GetString("OverWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Pager.
        /// </summary>
        internal static string PagerNumber {
            get {
                return ResourceManager.GetString("PagerNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Password per Voicemail Expired, please change it on telephone..
        /// </summary>
        internal static string PasswordExpired {
            get {
                return ResourceManager.GetString("PasswordExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Phonebook.
        /// </summary>
        internal static string PbxPhonebook {
            get {
                return ResourceManager.GetString("PbxPhonebook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Personal.
        /// </summary>
        internal static string Personal {
            get {
                return ResourceManager.GetString("Personal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Personal Numbers.
        /// </summary>
        internal static string PersonalNumbers {
            get {
                return ResourceManager.GetString("PersonalNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Personal Settings.
        /// </summary>
        internal static string PersonalSettings {
            get {
                return ResourceManager.GetString("PersonalSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Primary phone.
        /// </summary>
        internal static string PrimaryTelephoneNumber {
            get {
                return ResourceManager.GetString("PrimaryTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Public.
        /// </summary>
        internal static string Public {
            get {
                return ResourceManager.GetString("Public", resourceCulture);
            }
        }
        
        internal static string PwdDesc {
            get {
                return ResourceManager.GetString("PwdDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Radio.
        /// </summary>
        internal static string RadioTelephoneNumber {
            get {
                return ResourceManager.GetString("RadioTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The device is rebooting.
        /// </summary>
        internal static string RebootMsg {
            get {
                return ResourceManager.GetString("RebootMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Recipients.
        /// </summary>
        internal static string Recipients {
            get {
                return ResourceManager.GetString("Recipients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Record.
        /// </summary>
        internal static string Record {
            get {
                return ResourceManager.GetString("Record", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a This telephone has this kind of call recording disabled. If you want to record call you must destinate the call to a pbx extension/queue which has recording enabled..
        /// </summary>
        internal static string RecordNotPossible {
            get {
                return ResourceManager.GetString("RecordNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Recording in progress.
        /// </summary>
        internal static string RecordProgress {
            get {
                return ResourceManager.GetString("RecordProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Recordings.
        /// </summary>
        internal static string Records {
            get {
                return ResourceManager.GetString("Records", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Recording not active. Please contact your administrator..
        /// </summary>
        internal static string RecordStop {
            get {
                return ResourceManager.GetString("RecordStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Reset Sync.
        /// </summary>
        internal static string ResetSync {
            get {
                return ResourceManager.GetString("ResetSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Are you sure to cancel synchronization?.
        /// </summary>
        internal static string ResetSyncQuestion {
            get {
                return ResourceManager.GetString("ResetSyncQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The device is restarting.
        ///You can use the phone keypad as soon as the led starts blinking..
        /// </summary>
        internal static string RestartMsg {
            get {
                return ResourceManager.GetString("RestartMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Active call forwarding rules.
        /// </summary>
        internal static string Rules {
            get {
                return ResourceManager.GetString("Rules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Start Scheduling.
        /// </summary>
        internal static string Scheduling {
            get {
                return ResourceManager.GetString("Scheduling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Please select how you want to update.
        /// </summary>
        internal static string SelectOptionAlert {
            get {
                return ResourceManager.GetString("SelectOptionAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Call.
        /// </summary>
        internal static string SendCall {
            get {
                return ResourceManager.GetString("SendCall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Send Fax.
        /// </summary>
        internal static string SendFax {
            get {
                return ResourceManager.GetString("SendFax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Send Sms.
        /// </summary>
        internal static string SendSms {
            get {
                return ResourceManager.GetString("SendSms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Settings.
        /// </summary>
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Sms in.
        /// </summary>
        internal static string SmsIn {
            get {
                return ResourceManager.GetString("SmsIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Sms out.
        /// </summary>
        internal static string SmsOut {
            get {
                return ResourceManager.GetString("SmsOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Start Chat.
        /// </summary>
        internal static string StartChat {
            get {
                return ResourceManager.GetString("StartChat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Call currently busy... click on this button to erase the conversation memo.
        /// </summary>
        internal static string StartRecCall {
            get {
                return ResourceManager.GetString("StartRecCall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stop.
        /// </summary>
        internal static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Your current call has stop recording.
        /// </summary>
        internal static string StopRecCall {
            get {
                return ResourceManager.GetString("StopRecCall", resourceCulture);
            }
        }
        
        internal static string Sync {
            get {
                return ResourceManager.GetString("Sync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Automatic Update is Enable updates will be automatic at start up. You can change opion in Download Update section.
        /// </summary>
        internal static string SyncAutoAlert {
            get {
                return ResourceManager.GetString("SyncAutoAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Synchronization completed.
        /// </summary>
        internal static string SyncCompleted {
            get {
                return ResourceManager.GetString("SyncCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Current Sync.
        /// </summary>
        internal static string SyncCurrent {
            get {
                return ResourceManager.GetString("SyncCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Automatic Update is Disable. You can update now by Download Update section.
        /// </summary>
        internal static string SynchroAutoDis {
            get {
                return ResourceManager.GetString("SynchroAutoDis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Updates is Disable please activate Automatic Update!!.
        /// </summary>
        internal static string SynchroAutoEn {
            get {
                return ResourceManager.GetString("SynchroAutoEn", resourceCulture);
            }
        }
        
        internal static string SynchroPBX {
            get {
                return ResourceManager.GetString("SynchroPBX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a A previous synchronization exists.
        /// </summary>
        internal static string SyncOldExist {
            get {
                return ResourceManager.GetString("SyncOldExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Test is not valid.
        /// </summary>
        internal static string TestNotValid {
            get {
                return ResourceManager.GetString("TestNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Test is valid.
        /// </summary>
        internal static string TestValid {
            get {
                return ResourceManager.GetString("TestValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a There are.
        /// </summary>
        internal static string ThereAre {
            get {
                return ResourceManager.GetString("ThereAre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a New Name.
        /// </summary>
        internal static string UpdateConferenceLabel {
            get {
                return ResourceManager.GetString("UpdateConferenceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Please define a new name for this conference and click save button.
        /// </summary>
        internal static string UpdateConferenceMsg {
            get {
                return ResourceManager.GetString("UpdateConferenceMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a User.
        /// </summary>
        internal static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        internal static string UserDesc {
            get {
                return ResourceManager.GetString("UserDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a User or Password not valid. Please verify email and password.
        /// </summary>
        internal static string UserPwdError {
            get {
                return ResourceManager.GetString("UserPwdError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Enter your voicemail password and then press #..
        /// </summary>
        internal static string VoicemailMsg {
            get {
                return ResourceManager.GetString("VoicemailMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Voice Mail not active. Please contact your administrator..
        /// </summary>
        internal static string VoiceMailNotActive {
            get {
                return ResourceManager.GetString("VoiceMailNotActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a WebService is not avaiable, syncronization failure.
        /// </summary>
        internal static string WebServiceErrorMsg {
            get {
                return ResourceManager.GetString("WebServiceErrorMsg", resourceCulture);
            }
        }
        
        internal static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }
    }
}
