/*
 * Connects to a PBX monitor server over TCP, logs in with a line-based username/method/credential
 * handshake, then drives calls by writing XML action messages such as originate, hangup, redirect,
 * record, search and license checks. Connection settings live under HKEY_CURRENT_USER in the
 * subkey held in path. The constructors and Init copy them into the shared UserData instance, and
 * the parameterless Connect re-reads them before every attempt. After an md5 login, IdentityParse
 * reads server lines until one carries mycall="1", which gives the own extension. StartListener
 * then opens a second logged-in socket whose background thread raises onIncomingCall for ring
 * events on that extension. Action methods write to the command socket, so a successful Connect
 * must come first. CallSingle and CheckLicense also wait for a reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace RenviLor
{
    /// <summary>
    /// Parametri di connessione al monitor del pbx
    /// </summary>
    public class Configurator
    {
        /// <summary>
        /// SaveConfig copies these values into the registry. Port stays a string until Connect
        /// parses it with Convert.ToInt32, and Password is written base64-encoded rather than as
        /// given.
        /// </summary>
        public string IP { get; set; }
        public string Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Holds one command socket in client and, after a successful parameterless Connect, a separate
    /// event socket in listenerClient; Disconnect closes both.
    /// </summary>
    public class VoisMonitor
    {
        /// <summary>
        /// Dati della chiamata in arrivo
        /// </summary>
        public class CallInfo
        {
            /// <summary>
            /// Filled from the callerid attribute of a matching ring event.
            /// </summary>
            public string Number { get; set; }
        }

        /// <summary>
        /// Raised from the listener's background thread, not from the thread that called Connect,
        /// so handlers that touch Windows Forms controls must marshal back to the UI thread.
        /// </summary>
        public delegate void IncomingCall(object sender, CallInfo callInfo);
        /// <summary>
        /// Raised at the end of every CheckLicense call with the requested label and the reply
        /// text; the text is empty when no matching reply was found within the loop limit.
        /// </summary>
        public delegate void CheckLicenseResult(object sender, string type, string response);

        public event IncomingCall onIncomingCall;
        public event CheckLicenseResult onCheckLicense;

        #region Variabili private

        /// <summary>
        /// Replaced by each Connect call. A failed connect attempt closes it and sets it to null,
        /// while a rejected login only closes it.
        /// </summary>
        private TcpClient client;
        private NetworkStream stream;
        /// <summary>
        /// Shared by all methods: registry values come in through Init, and the extension, identity
        /// and channel are set by IdentityParse. This class reads Typephone, MyCallchan,
        /// OtherCallchan, ParkedChannel and UniqueId but never assigns them.
        /// </summary>
        private UserData _user = new UserData();
        /// <summary>
        /// Exposed through Number. It is separate from _user.Number, which IdentityParse sets and
        /// the listener compares against.
        /// </summary>
        private string MyNumber;

        #endregion

        #region Property pubbliche

        /// <summary>
        /// SendXmlMessage calls GetStream on whatever client holds at send time, so replacing it
        /// redirects all later actions.
        /// </summary>
        public TcpClient TcpClient
        {
            get { return client; }
            set { client = value; }
        }
        /// <summary>
        /// SendXmlMessage and CheckLicense overwrite this with client.GetStream(), so a value set
        /// here lasts only until the next send.
        /// </summary>
        public NetworkStream Stream
        {
            get { return stream; }
            set { stream = value; }
        }
        public string Number
        {
            get { return MyNumber; }
            set { MyNumber = value; }
        }
        public UserData User
        {
            get { return _user; }
            set { _user = value; }
        }
        public bool Connected
        {
            // TcpClient.Connected reflects the last socket operation, so it can stay true after
            // the server has gone away until a read or write fails.
            get { return client != null && client.Connected; }
        }
        #endregion

        #region Variabile d'ambiente Registry

        /// <summary>
        /// Variabili di tipo stringa, necessaria per
        /// leggere il path delle chiavi del registry
        /// presenti su Computer\HKEY_CURRENT_USER\SOFTWARE
        /// </summary>

        private string path = "SOFTWARE\\LanvaVo\\VoiSMonitor";

        /// <summary>
        /// Root key used by the registry helpers that take no key argument.
        /// </summary>
        private RegistryKey HKey = Registry.CurrentUser;
        #endregion

        #region Costruttori
        /// <summary>
        /// Costruttore di default della classe VoisMonitor
        /// </summary>
        public VoisMonitor()
        {

            // Init throws NullReferenceException from ReadRegistryValue if the subkey or any of
            // the five values is missing, and FormatException if Pwd is not valid base64, so this
            // constructor needs the settings to be stored already.
            Init();
        }
        /// <summary>
        /// Costruttore principale della classe VoisMonitor
        /// </summary>

        public VoisMonitor(string newpath)
        {
            // Later Connect calls re-read the settings through Init from this same path. Any
            // missing value makes the constructor throw.
            path = newpath;
            HKey = Registry.CurrentUser;
            _user.Ip = ReadRegistryValue(newpath, "IP");
            _user.Port = ReadRegistryValue(newpath, "Port");
            _user.Username = ReadRegistryValue(newpath, "User");
            _user.Password = ReadRegistryValue(newpath, "Pwd");
            _user.AutoAnswer = ReadRegistryValue(newpath, "AutoAnswer");
        }

        /// <summary>
        /// Costruttore con la configurazione dell'addin: la salva nel registry letto da Init
        /// </summary>
        public VoisMonitor(Configurator config)
        {
            // Keeping the configuration lets every parameterless Connect rewrite the registry from
            // it before reading it back. It must be assigned before SaveConfig, which dereferences
            // it.
            _config = config;
            // SaveConfig runs before Init so that on a first run the keys exist by the time Init
            // reads them; in the other order Init would throw.
            SaveConfig();
            Init();
        }

        /// <summary>
        /// Non-null only when the instance was built from a Configurator.
        /// </summary>
        private Configurator _config;

        private void SaveConfig()
        {
            WriteRegistryValue(path, "IP", _config.IP);
            WriteRegistryValue(path, "Port", _config.Port);
            WriteRegistryValue(path, "User", _config.Username);
            // The password is stored as base64 of its UTF-8 bytes, and Init's base64Decode
            // reverses this: "abc" is stored as "YWJj".
            WriteRegistryValue(path, "Pwd", base64Encode(_config.Password));
            // The earlier writes have created the subkey, so key is not null here. AutoAnswer is
            // set to "0" only when it is absent, so an existing choice survives repeated
            // SaveConfig calls.
            using (RegistryKey key = HKey.OpenSubKey(path))
                if (key.GetValue("AutoAnswer") == null)
                    WriteRegistryValue(path, "AutoAnswer", "0");
        }

        #endregion

        #region Metodi di inizializzazione

        /// <summary>
        /// Inizializza le variabili membro della classe
        /// leggendo il loro valore dal registry
        /// </summary>
        public void Init()
        {
            // Each read throws if its value is missing. Pwd must decode from base64, or
            // Convert.FromBase64String throws FormatException.
            _user.Ip = ReadRegistryValue(path, "IP");
            _user.Port = ReadRegistryValue(path, "Port");
            _user.Username = ReadRegistryValue(path, "User");
            _user.Password = base64Decode(ReadRegistryValue(path, "Pwd"));
            _user.AutoAnswer = ReadRegistryValue(path, "AutoAnswer");
        }

        /// <summary>
        /// Return codes: -1 when IP, port, user or password is empty; 1 when connecting, the login
        /// I/O or the listener setup throws, which includes a non-numeric port; 2 when the server
        /// answers &lt;nologin&gt;; 0 after the identity has been read and the listener started.
        /// Registry errors from SaveConfig or Init happen before the try and reach the caller.
        /// </summary>
        public int Connect()
        {
            if (_config != null)
                SaveConfig();
            Init();
            
            // ReadRegistryValue either returns the value's text or throws, so the only missing
            // setting this check can see is an empty string.
            bool status = (!_user.Ip.Equals("") && !_user.Port.Equals("") && !_user.Username.Equals("")
                && !_user.Password.Equals(""));

            if (!status)
                return -1;

            client = new TcpClient();

            // NoDelay turns off Nagle batching so each short XML action is sent as soon as it is
            // written.
            client.SendBufferSize = 16384;
            client.ReceiveBufferSize = 16384;
            client.NoDelay = true;
             
            try
            {
                // A non-numeric port makes Convert.ToInt32 throw FormatException, which the catch
                // turns into return code 1.
                client.Connect(_user.Ip, Convert.ToInt32(_user.Port));

                // The server receives the lowercase hex MD5 of the password, not the password
                // itself.
                String _pwd = GetMd5Hash(_user.Password);

                // The handshake is three newline-terminated fields: username, method and
                // credential. For user "100" and password "abc" it sends
                // "100\nmd5\n900150983cd24fb0d6963f7d28e17f72\n".
                String data = _user.Username + "\nmd5\n" + _pwd + "\n";

                // Encoding.ASCII turns any non-ASCII character into '?'.
                Byte[] sendBytes = Encoding.ASCII.GetBytes(data);

                stream = client.GetStream();

                stream.Write(sendBytes, 0, sendBytes.Length);

                Byte[] receiveBytes = new Byte[256];

                // One Read consumes up to 256 bytes of the reply. CheckLogin looks only at the
                // first nine, and later lines are left for IdentityParse.
                stream.Read(receiveBytes, 0, receiveBytes.Length);

                status = CheckLogin(receiveBytes);
                if (!status)
                {
                    // The socket is closed but client is not set to null, so Connected reports
                    // false afterwards.
                    client.Close();
                    return 2;
                }
                // IdentityParse must come before StartListener, because the listener filters ring
                // events by the _user.Number that IdentityParse sets.
                IdentityParse();
                StartListener();
                return 0;

            }
            catch
            {
                // Closing and clearing client makes Connected false and makes action methods fail
                // on a null client until the next Connect.
                client.Close();
                client = null;
                return 1;
            }
        }

        /// <summary>
        /// Returns 32 lowercase hex characters. The bytes come from Encoding.Default, so for
        /// non-ASCII passwords the hash depends on that encoding.
        /// </summary>
        protected string GetMd5Hash(string input)
        {
            MD5 md5Hash = MD5.Create();

            byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(input));

            StringBuilder sBuilder = new StringBuilder();


            for (int i = 0; i < data.Length; i++)
            {
                // "x2" pads each byte to two digits, so 0x0A becomes "0a".
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }
        /// <summary>
        /// Logs in with method "txt" and the password as given. It does not read or write the
        /// registry settings, does not fill _user.Ip or related fields, and starts no listener, so
        /// no ring events are raised. Null arguments throw NullReferenceException before the try.
        /// Return codes match the parameterless Connect, and a failure also shows a message box.
        /// </summary>
        public int Connect(string ip, string port, string user, string pwd)
        {

            bool status = (!ip.Equals("") && !port.Equals("") && !user.Equals("")
                && !pwd.Equals(""));

            if (!status)
                return -1;

            client = new TcpClient();
            
            client.SendBufferSize = 16384;
            client.ReceiveBufferSize = 16384;
            client.NoDelay = true;

            try
            {
                client.Connect(ip, Convert.ToInt32(port));

                // For user "100" and password "abc" this sends "100\ntxt\nabc\n".
                string data = user + "\ntxt\n" + pwd + "\n";
                Byte[] sendBytes = Encoding.ASCII.GetBytes(data);

                stream = client.GetStream();

                stream.Write(sendBytes, 0, sendBytes.Length);

                Byte[] receiveBytes = new Byte[256];

                stream.Read(receiveBytes, 0, receiveBytes.Length);

                status = CheckLogin(receiveBytes);
                if (!status)
                {
                    client.Close();
                    return 2;
                }
                // This still sets _user.Number and writes NumberId to the registry.
                IdentityParse();
                return 0;

            }
            catch
            {
                client.Close();
                client = null;
                MessageBox.Show("Non è possibile stabilire la connessione.Ip o porta errati.");
                return 1;
            }
        }

        /// <summary>
        /// Tries the "txt" login on a throwaway socket and always closes it. The client and stream
        /// fields are left untouched. Returns 0 when the login is accepted, 2 on &lt;nologin&gt;
        /// and 1 on any exception. Empty arguments are not rejected up front.
        /// </summary>
        public int TestConnection(string ip, string port, string user, string pwd)
        {
            

            TcpClient test = new TcpClient();
            try
            {
                test.Connect(ip, Convert.ToInt32(port));

                string data = user + "\ntxt\n" + pwd + "\n";
                Byte[] sendBytes = Encoding.ASCII.GetBytes(data);

                NetworkStream estream = test.GetStream();

                estream.Write(sendBytes, 0, sendBytes.Length);

                Byte[] receiveBytes = new Byte[256];

                estream.Read(receiveBytes, 0, receiveBytes.Length);

                if (!CheckLogin(receiveBytes))
                {
                    test.Close();
                    return 2;
                }
                
                test.Close();
                return 0;
            }
            catch
            {
                test.Close();
                return 1;
            }
        }

        /// <summary>
        /// Closing listenerClient disposes the stream the listener thread is reading. Its ReadLine
        /// then fails or returns null, the catch absorbs the failure, and the thread ends. The
        /// fields are not set to null.
        /// </summary>
        public void Disconnect()
        {
            if (!(client == null || !client.Connected))
                client.Close();
            if (listenerClient != null)
                listenerClient.Close();
        }

        private TcpClient listenerClient;

        /// <summary>
        /// Apre una seconda sessione sul monitor (come CallSingle) che legge gli eventi
        /// e notifica le chiamate in arrivo sul proprio interno
        /// </summary>
        protected void StartListener()
        {
            // una nuova connessione chiude la sessione degli eventi della precedente (e il suo thread)
            if (listenerClient != null)
                listenerClient.Close();
            // The event socket logs in with the same md5 handshake as the command socket. Its
            // login reply is not passed to CheckLogin; the thread reads it like any other line and
            // ignores it unless it is a ring event.
            listenerClient = new TcpClient();
            listenerClient.Connect(_user.Ip, Convert.ToInt32(_user.Port));
            NetworkStream lstream = listenerClient.GetStream();
            Byte[] sendBytes = Encoding.ASCII.GetBytes(_user.Username + "\nmd5\n" + GetMd5Hash(_user.Password) + "\n");
            lstream.Write(sendBytes, 0, sendBytes.Length);

            System.Threading.Thread listener = new System.Threading.Thread(delegate()
            {
                // One XmlDocument is reused, and each LoadXml replaces its whole content.
                XmlDocument doc = new XmlDocument();
                try
                {
                    StreamReader sr = new StreamReader(lstream);
                    string line;
                    // ReadLine returns null when the server closes the connection, which ends the
                    // loop and the thread.
                    while ((line = sr.ReadLine()) != null)
                    {
                        try
                        {
                            // NUL characters are not allowed in XML, so they are stripped first. A
                            // line that still is not well-formed is skipped.
                            doc.LoadXml(line.Replace("\0", ""));
                        }
                        catch
                        {
                            continue;
                        }
                        XmlAttributeCollection xac = doc.DocumentElement.Attributes;
                        // Matches a root element named event with command="ring" and exten equal
                        // to the own extension. Example: <event command="ring" exten="201"
                        // callerid="3331234567"/> with _user.Number "201" raises onIncomingCall
                        // with Number "3331234567".
                        if (doc.DocumentElement.Name.Equals("event") && xac.GetNamedItem("command") != null
                            && xac.GetNamedItem("command").Value.Equals("ring") && xac.GetNamedItem("exten").Value.Equals(_user.Number))
                        {
                            CallInfo callInfo = new CallInfo();
                            callInfo.Number = xac.GetNamedItem("callerid").Value;
                            // Handlers run on this background thread. An exception thrown by a
                            // handler reaches the outer catch and ends the loop, so later rings
                            // are not reported.
                            if (onIncomingCall != null)
                                onIncomingCall(this, callInfo);
                        }
                    }
                }
                catch
                { }
            });
            // Being a background thread, it does not keep the process alive when the application
            // exits.
            listener.IsBackground = true;
            listener.Start();
        }

        /// <summary>
        /// Reads the command stream line by line until a root element has mycall="1", then takes
        /// number, identity and channel from it. Example: mycall="1" number="201" channel="SIP/201"
        /// sets Number to 201 and stores NumberId=201. The counter limits lines, not time: each
        /// ReadLine blocks until a line arrives or the stream ends. After the stream ends, ReadLine
        /// keeps returning null and the loop runs out its 10000 passes.
        /// </summary>
        protected void IdentityParse()
        {
            StreamReader sr = new StreamReader(stream);

            XmlDocument doc = new XmlDocument();
            int index = 0;

            XmlNode NodeMain;
            XmlAttributeCollection xac;

            string stringToRead;
            string _xmlMessage = "";

            bool _flag=false;
            int timeOut = 0;

            do
            {
                stringToRead = sr.ReadLine();
                // The plain assignment means each line is parsed on its own. The leading newline
                // is whitespace, which LoadXml accepts before the root element.
                _xmlMessage = Environment.NewLine + stringToRead;

                timeOut++;
                // Only the first NUL is removed, so a line containing more than one fails to parse
                // and is skipped.
                index = _xmlMessage.IndexOf("\0");
                if (index != -1)
                    _xmlMessage = _xmlMessage.Remove(index, 1);

                try
                {
                    doc.LoadXml(_xmlMessage);
                    NodeMain = doc.FirstChild;
                    xac = NodeMain.Attributes;
                    // A line without a mycall attribute throws here, the empty catch absorbs it,
                    // and the loop moves on to the next line.
                    if (xac.GetNamedItem("mycall").Value.Equals("1"))
                    {

                        _user.Number = xac.GetNamedItem("number").Value;
                        // The stored NumberId is what Call, CallSingle and
                        // RegistryVoiceMailMessages read back for the callerid and the SIP
                        // channel.
                        WriteRegistryValue(path, "NumberId", _user.Number);
                        _user.Identity = xac.GetNamedItem("identity").Value;
                        _user.Channel = xac.GetNamedItem("channel").Value;
                        _flag = true;
                    }
                }
                catch
                { }


            } while (!_flag && timeOut < 10000);
        }
        #endregion

        #region Metodi di comunicazione col server

        /// <summary>
        /// Needs a connected client; otherwise it shows a message box and returns false. It returns
        /// true as soon as the action is written and reads no reply.
        /// </summary>
        public bool Call(String NumberCalled)
        {
            if (!(client == null || !client.Connected))
            {
                String _variable = "";

                // An empty AutoAnswer is normalised to "0" in _user.
                if (_user.AutoAnswer.Equals(""))
                    _user.AutoAnswer = "0";

                // Typephone selects the SIP header passed as a channel variable. "2" and "8" get
                // Call-info with answer-after=0 pointing at the server address; "1", any other
                // value and null get P-Auto-answer.
                switch (_user.Typephone)
                {
                    case "1":
                        _variable = "SIPADDHEADER=P-Auto-answer: urgent";
                        break;
                    case "2":
                    case "8":
                        _variable = "SIPADDHEADER=Call-info: <sip:" + _user.Ip + ">\\;answer-after=0";
                        break;
                    default:
                        _variable = "SIPADDHEADER=P-Auto-answer: urgent";
                        break;
                }

                // Reads NumberId and User from the registry, so this throws if IdentityParse or
                // WriteNumber has never stored NumberId. With NumberId 201 and NumberCalled
                // 3331234567, the callerid is "201->3331234567" and the channel is "SIP/201".
                String _data = "<action><callerid>" + ReadRegistryValue(path, "NumberId") + "->" + NumberCalled + "</callerid><account>"
                + ReadRegistryValue(path, "User") + "</account><context>local_extensions</context><command>originate</command><exten>"
                + NumberCalled + "</exten><channel>SIP/" + ReadRegistryValue(path, "NumberId")
                + "</channel><variable>" + _variable + "</variable></action>/n";

                SendXmlMessage(_data);

                return true;
            }
            else
            {
                MessageBox.Show("Nessuna connessione attiva");
                return false;
            }
        }
        /// <summary>
        /// Sends two hangup actions, first for MyCallchan and then for OtherCallchan. Like every
        /// SendXmlMessage caller, it throws if client is null or no longer connected.
        /// </summary>
        public void Hangup()
        {

            string _dataHangUpBusiness = "<action><command>hangup</command><callchan>" + _user.MyCallchan + "</callchan></action>/n";

            SendXmlMessage(_dataHangUpBusiness);

            string _dataHangUpTrasfer = "<action><command>hangup</command><callchan>" + _user.OtherCallchan + "</callchan></action>/n";

            SendXmlMessage(_dataHangUpTrasfer);
        }

        /// <summary>
        /// Hangs up only the channel passed in.
        /// </summary>
        public void Hangup(string channel)
        {

            string _dataHangUpBusiness = "<action><command>hangup</command><callchan>" + channel + "</callchan></action>/n";

            SendXmlMessage(_dataHangUpBusiness);

        }

        /// <summary>
        /// Hangs up the channel held in _user.ParkedChannel.
        /// </summary>
        public void HangupParkCall()
        {
            string _dataHangUpPark = "<action><command>hangup</command><callchan>" + _user.ParkedChannel + "</callchan></action>/n";

            SendXmlMessage(_dataHangUpPark);
        }

        /// <summary>
        /// Transfers OtherCallchan to NumTrasf in the local_extensions context. It always returns
        /// true because no reply is read.
        /// </summary>
        public bool Redirect(string NumTrasf)
        {

            string _dataTrasf = "<action><command>redirect</command><exten>" +
                        NumTrasf + "</exten><callchan>" + _user.OtherCallchan +
                        "</callchan><context>local_extensions</context></action>/n";

            SendXmlMessage(_dataTrasf);

            return true;
        }
        /// <summary>
        /// Same transfer, but for the channel passed in.
        /// </summary>
        public bool Redirect(string NumTrasf, string channel)
        {

            string _dataTrasf = "<action><command>redirect</command><exten>" +
                        NumTrasf + "</exten><callchan>" + channel +
                        "</callchan><context>local_extensions</context></action>/n";

            SendXmlMessage(_dataTrasf);

            return true;
        }
        /// <summary>
        /// Redirects OtherCallchan to the fixed extension *701 in local_extensions. It always
        /// returns true.
        /// </summary>
        public bool ParkCall()
        {

            string _dataTrasf = "<action><command>redirect</command><context>local_extensions</context><exten>*701</exten><callchan>" +
                        _user.OtherCallchan + "</callchan></action>/n";

            SendXmlMessage(_dataTrasf);

            return true;
        }

     
        /// <summary>
        /// Redirects the given channel to the own extension _user.Number. It always returns true.
        /// </summary>
        public bool RemoveParkCall(string callchan)
        {
            string _dataTrasf = "<action><command>redirect</command><exten>" +
                        _user.Number + "</exten><callchan>" + callchan +
                        "</callchan><context>local_extensions</context></action>/n";

            SendXmlMessage(_dataTrasf);

            return true;
        }

        /// <summary>
        /// Sends parkthiscall for the given channel. No reply is read.
        /// </summary>
        public void ParkTailCall(string channel)
        {
            string _dataTrasf = "<action><callchan>" + channel + "</callchan><command>parkthiscall</command></action>/n";

            SendXmlMessage(_dataTrasf);
        }


        /// <summary>
        /// Redirects the channel to extension 10000 in the parkedcalls context.
        /// </summary>
        public void Link(string channel)
        {
            String _dataTrasf = "<action><command>redirect</command><context>parkedcalls</context><exten>10000</exten><callchan>" + channel + "</callchan>" + "</action>/n";

            SendXmlMessage(_dataTrasf);

            
        }

        /// <summary>
        /// Starts recording MyCallchan in wav format, labelled with namefile and tagged with
        /// Username and UniqueId. It always returns true.
        /// </summary>
        public bool RecordCall(string namefile)
        {

            string _dataTrasf = "<action><command>extmonitor</command><callchan>" +
                        _user.MyCallchan + "</callchan><username>" + _user.Username + "</username><uniqueid>" + _user.UniqueId + "</uniqueid><formato>wav</formato><label>" +
                        namefile + "</label></action>/n";
               

            SendXmlMessage(_dataTrasf);

            return true;

        }

        /// <summary>
        /// Stops recording on MyCallchan.
        /// </summary>
        public bool StopRecordCall()
        {

            string _dataTrasf = "<action><command>stopmonitor</command><callchan>" +
                        _user.MyCallchan + "</callchan></action>/n";

            SendXmlMessage(_dataTrasf);

            return true;

        }

        /// <summary>
        /// Requests call history for the own extension. typecall, numPag and numCall go into type,
        /// limite and maxnum as given. This method only sends and reads no reply.
        /// </summary>
        public bool SearchCall(string typecall, string numPag, string numCall)
        {

            string _dataTrasf = "<action><command>searchcall</command><username>" + _user.Username + "</username><number>" +
                        _user.Number + "</number><type>" + typecall + "</type><limite>" + numPag + "</limite><maxnum>" + numCall + "</maxnum></action>/n";

            SendXmlMessage(_dataTrasf);

            return true;

        }

        /// <summary>
        /// Same search, adding date1 and date2 in whatever text format the caller supplies.
        /// </summary>
        public bool SearchCall(string typecall, string numPag, string numCall, string dataIn, string dataOut)
        {

            string _dataTrasf = "<action><command>searchcall</command><username>" + _user.Username + "</username><number>" +
                        _user.Number + "</number><type>" + typecall + "</type><date1>" + dataIn +
                        "</date1><date2>" + dataOut +
                        "</date2><limite>" + numPag + "</limite><maxnum>" + numCall + "</maxnum></action>/n";

            SendXmlMessage(_dataTrasf);

            return true;

        }

        /// <summary>
        /// Same search, but for NumTel instead of the own extension.
        /// </summary>
        public bool SearchCall(string typecall,string numPag, string numCall,string NumTel)
        {

            string _dataTrasf = "<action><command>searchcall</command><username>" + _user.Username + "</username><number>" +
                        NumTel + "</number><type>" + typecall + "</type><limite>" + numPag + "</limite><maxnum>" + numCall + "</maxnum></action>/n";
            
            SendXmlMessage(_dataTrasf);

            return true;

        }

        /// <summary>
        /// Asks the server for the phone type of the own extension. The reply is not read here, and
        /// _user.Typephone is not set by it.
        /// </summary>
        public bool TypePhone()
        {

            string _dataTrasf = "<action><command>typephone</command><username>" + _user.Username + "</username><number>" +
                        _user.Number + "</number><type>typephone</type></action>/n";


            SendXmlMessage(_dataTrasf);

            return true;
        }

        /// <summary>
        /// Originates a call from the own SIP channel to vsrec in the SysCtx_vmail_record context.
        /// Channel variables carry the auto-answer header, the username, the message type and the
        /// channel language.
        /// </summary>
        public void RegistryVoiceMailMessages(string typeMessage, string language)
        {
            string _variable = "SIPADDHEADER=P-Auto-answer: urgent";

            string _data = "<action><callerid>" + ReadRegistryValue(path, "NumberId") + "->vsrec</callerid><account>"
                + ReadRegistryValue(path, "User") + "</account><context>SysCtx_vmail_record</context><command>originate</command><exten>vsrec</exten><channel>SIP/"
                + ReadRegistryValue(path, "NumberId") + "</channel><variable>" + _variable
                + "</variable><variable> __VS_MSGRECORD_USERNAME=" + _user.Username
                + "</variable><variable>__VS_MSGRECORD_TYPE=" + typeMessage
                + "</variable><variable>CHANNEL(language)=" + language + "</variable></action>/n";

            SendXmlMessage(_data);
        }

        /// <summary>
        /// Needs a connected client, because GetStream throws otherwise and nothing catches it.
        /// Returns true only when a reply matching the label has inner text "ok".
        /// </summary>
        public bool CheckLicense(string applicationLabel)
        {
            string _data = "<action><command>check_license</command><license>" + applicationLabel + "</license></action>\n";

            Byte[] sendBytes = Encoding.ASCII.GetBytes(_data);

            stream = client.GetStream();

            stream.Write(sendBytes, 0, sendBytes.Length);

            Byte[] receiveBytes = new Byte[256];

            // Up to 256 bytes are consumed directly, before the line loop below starts reading.
            stream.Read(receiveBytes, 0, receiveBytes.Length);

            StreamReader sr = new StreamReader(stream);
            XmlDocument doc = new XmlDocument();
            int index = 0;

            XmlNode NodeMain;
            XmlAttributeCollection xac;

            string stringToRead;
            string _xmlMessage = "";

            bool _flag = false;
            bool _licensed = false;
            string _response = "";
            int timeOut = 0;

            // Reads up to 500 lines, looking for command="check_license" with license equal to the
            // label. Example: <reply command="check_license" license="crm">ok</reply> with label
            // "crm" gives _licensed true and passes "ok" to the event.
            do
            {
                stringToRead = sr.ReadLine();
                _xmlMessage = Environment.NewLine + stringToRead;

                timeOut++;
                index = _xmlMessage.IndexOf("\0");
                if (index != -1)
                    _xmlMessage = _xmlMessage.Remove(index, 1);

                try
                {
                    doc.LoadXml(_xmlMessage);
                    NodeMain = doc.FirstChild;
                    xac = NodeMain.Attributes;
                    if (xac.GetNamedItem("command").Value.Equals("check_license"))
                    {
                        if (xac.GetNamedItem("license").Value.Equals(applicationLabel))
                        {
                            _response = NodeMain.InnerText;
                            _licensed = _response.Equals("ok");
                            _flag = true;
                        }
                    }
                }
                catch
                { }

            } while (!_flag && timeOut < 500);

            // Fires whether or not a match was found.
            if (onCheckLicense != null)
                onCheckLicense(this, applicationLabel, _response);

            return _licensed;
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Encodes the text as ASCII and writes it to the command socket's stream. Values are
        /// concatenated into the XML unescaped, so callers' arguments must not contain &lt;, &gt;
        /// or &amp;.
        /// </summary>
        protected void SendXmlMessage(string xmlString)
        {
            Byte[] sendBytes = Encoding.ASCII.GetBytes(xmlString);

            stream = client.GetStream();

            stream.Write(sendBytes, 0, sendBytes.Length);
        }

        #endregion

        #region Login Methods

        /// <summary>
        /// Decodes the first nine bytes as ASCII and returns false only when they are exactly
        /// "&lt;nologin&gt;"; any other content counts as success. The buffer must hold at least
        /// nine bytes, and every caller passes 256.
        /// </summary>
        public bool CheckLogin(byte[] dataReceive)
        {
            string _noLogin = Encoding.ASCII.GetString(dataReceive, 0, 9);

            if (_noLogin.Equals("<nologin>"))
                return false;
            else
                return true;
        }

        #endregion

        #region Registry Methods

        /// <summary>
        /// Overwrites NumberId, the extension used for callerid and channel in Call, CallSingle and
        /// RegistryVoiceMailMessages.
        /// </summary>
        public void WriteNumber(String number)
        {
            WriteRegistryValue(path, "NumberId", number);
        }
        /// <summary>
        /// CreateSubKey makes the subkey if it is missing, so the writable OpenSubKey that follows
        /// finds it. The string is stored as a REG_SZ value.
        /// </summary>
        public void WriteRegistryValue(string path, string keyName, string value)
        {
            RegistryKey myRegistry = HKey;
            myRegistry.CreateSubKey(path);
            RegistryKey registry = myRegistry.OpenSubKey(path, true);
            registry.SetValue(keyName, value);
            registry.Close();
            registry = null;
            myRegistry.Close();
            myRegistry = null;
        }

        /// <summary>
        /// Returns the stored value's ToString(). A missing subkey or value causes a
        /// NullReferenceException, which is rethrown with a message naming keyName. Other
        /// exceptions are rethrown.
        /// </summary>
        public string ReadRegistryValue(string path, string keyName)
        {
            RegistryKey myRegistry = HKey;
            RegistryKey registry = myRegistry.OpenSubKey(path, false);
            string keyValue = string.Empty;

            try
            {
                keyValue = registry.GetValue(keyName).ToString();
            }
            catch (NullReferenceException)
            {
                throw new NullReferenceException("La Chiave " + keyName + " non è presente");
            }
            catch (Exception ex)
            {
                throw ex;
            }

            registry.Close();
            registry = null;
            myRegistry.Close();
            myRegistry = null;

            return keyValue;
        }



        /// <summary>
        /// Same as the other WriteRegistryValue, but under the root key given instead of HKey.
        /// </summary>
        public void WriteRegistryValue(RegistryKey Key, string path, string keyName, string value)
        {
            RegistryKey myRegistry = Key;
            myRegistry.CreateSubKey(path);
            RegistryKey registry = myRegistry.OpenSubKey(path, true);
            registry.SetValue(keyName, value);
            registry.Close();
            registry = null;
            myRegistry.Close();
            myRegistry = null;
        }
        /// <summary>
        /// Same as the other ReadRegistryValue, but under the root key given instead of HKey.
        /// </summary>
        public string ReadRegistryValue(RegistryKey key, string path, string keyName)
        {
            RegistryKey myRegistry = key;
            RegistryKey registry = myRegistry.OpenSubKey(path, false);
            string keyValue = string.Empty;

            try
            {
                keyValue = registry.GetValue(keyName).ToString();
            }
            catch (NullReferenceException)
            {
                throw new NullReferenceException("La Chiave " + keyName + " non è presente");
            }
            catch (Exception ex)
            {
                throw ex;
            }

            registry.Close();
            registry = null;
            myRegistry.Close();
            myRegistry = null;

            return keyValue;
        }
        #endregion

        #region Encode Decode

        /// <summary>
        /// Converts the string to UTF-8 bytes and then to base64, so "abc" becomes "YWJj". Any
        /// failure, including a null input, is rethrown as a plain Exception whose message starts
        /// with "Error in base64Encode".
        /// </summary>
        public string base64Encode(string sData) // Encode    
        {
            try
            {
                // Declarazione e inizializzazione
                // della dimensione del vettore di Byte
                // in base alla dimensione della stringa
                // inizializzata in input.
                byte[] encData_byte = new byte[sData.Length];
                // Conversione della stringa in input
                // in sequenza di Byte
                encData_byte = System.Text.Encoding.UTF8.GetBytes(sData);

                // Chiamata del metodo ToBase64String
                // della classe ausiliaria Convert che
                // restituisce la stringa del vettore di
                // Byte cosi convertito(32 bit)

                return Convert.ToBase64String(encData_byte);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in base64Encode" + ex.Message);
            }
        }

        /// <summary>
        /// Reverses base64Encode: "YWJj" becomes "abc". Invalid base64 throws FormatException. Byte
        /// sequences that are not valid UTF-8 decode to replacement characters rather than
        /// throwing.
        /// </summary>
        public string base64Decode(string sData)
        {
            // Creazione di un decoder per stringhe
            // codificate in UTF8
            System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();

            // Decoder della stringa UTF8 in array di caratteri
            System.Text.Decoder utf8Decode = encoder.GetDecoder();

            // Conversione della stringa UTF8 in array di Byte
            byte[] todecode_byte = Convert.FromBase64String(sData);

            // Counter del Numeri di caratteri
            // all'interno della stringa sData codificata
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);

            //Creazione dell'array dei caratteri della
            // stringa dopo il conteggio
            char[] decoded_char = new char[charCount];

            // Metodo della classe Encoding che decodifica
            // la stringa all'interno di un array di Byte
            // poi passato in input a un array di caratteri
            utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);

            //Creazione della stringa decodificata

            return new String(decoded_char);
        }
        #endregion

        #region other metodi

        /// <summary>
        /// Originates from an explicit SIP/NumberCaller channel without the auto-answer header and
        /// without checking the connection first, so it throws if client is null.
        /// </summary>
        public void Call(String NumberCaller,String NumberCalled)
        {
            
            String _data = "<action><command>originate</command><callerid>" + NumberCaller + "->" + NumberCalled + "</callerid><channel>SIP/" + NumberCaller
            + "</channel><exten>" + NumberCalled + "</exten><context>local_extensions</context></action>/n";

            SendXmlMessage(_data);
        }

        /// <summary>
        /// Needs the main connection, but places the call through a new socket that logs in with
        /// md5, sends the same originate action as Call, and waits for the reply. Returns true only
        /// when an originate reply with callchan "SIP/"+NumberId has inner text "success". A
        /// rejected login, a non-success reply, or 500 lines without a match return false.
        /// </summary>
        public bool CallSingle(String NumberCalled)
        {
            
            if (!(client == null || !client.Connected))
            {
                String _variable = "";

                using TcpClient Client = new TcpClient();
                //connetto in socket
                Client.Connect(_user.Ip, Convert.ToInt32(_user.Port));
                //prendo lo stream
                NetworkStream stream = Client.GetStream();
                //faccio login con nuovo socket
                if (Client.Connected)
                {
                    String pwd = GetMd5Hash(_user.Password);
                    String data = _user.Username + "\nmd5\n" + pwd + "\n";

                    Byte[] sendBytes = Encoding.ASCII.GetBytes(data);

                    // stream here is the local variable, which shadows the field, so the command
                    // connection's stream is left untouched.
                    stream = Client.GetStream();

                    stream.Write(sendBytes, 0, sendBytes.Length);

                    Byte[] receiveBytes = new Byte[256];

                    stream.Read(receiveBytes, 0, receiveBytes.Length);

                    if (!CheckLogin(receiveBytes))
                    {
                        Client.Close();
                        return false;
                    }

                    if (_user.AutoAnswer.Equals(""))
                        _user.AutoAnswer = "0";

                    // Same header choice as in Call: "2" and "8" get Call-info, everything else
                    // gets P-Auto-answer.
                    switch (_user.Typephone)
                    {
                        case "1":
                            _variable = "SIPADDHEADER=P-Auto-answer: urgent";
                            break;
                        case "2":
                        case "8":
                            _variable = "SIPADDHEADER=Call-info: <sip:" + _user.Ip + ">\\;answer-after=0";
                            break;
                        default:
                            _variable = "SIPADDHEADER=P-Auto-answer: urgent";
                            break;
                    }

                    //preparo stringa per chiamata
                    String _data = "<action><callerid>" + ReadRegistryValue(path, "NumberId") + "->" + NumberCalled + "</callerid><account>"
                    + ReadRegistryValue(path, "User") + "</account><context>local_extensions</context><command>originate</command><exten>"
                    + NumberCalled + "</exten><channel>SIP/" + ReadRegistryValue(path, "NumberId")
                    + "</channel><variable>" + _variable + "</variable></action>/n";

                    sendBytes = Encoding.ASCII.GetBytes(_data);
                    
                    stream = Client.GetStream();

                    stream.Write(sendBytes, 0, sendBytes.Length);

                    StreamReader sr = new StreamReader(stream);
                    XmlDocument doc = new XmlDocument();
                    int index = 0;

                    string _xmlMessage = "";
                    XmlNode NodeMain;
                    XmlAttributeCollection xac;
                    
                    bool _flag = false;
                    int timeOut = 0;
                    string stringToRead;
                    //leggo la risposta ricevuta
                    do
                    {
                        stringToRead = sr.ReadLine();
                        _xmlMessage = Environment.NewLine + stringToRead;

                        timeOut++;
                        index = _xmlMessage.IndexOf("\0");
                        if (index != -1)
                            _xmlMessage = _xmlMessage.Remove(index, 1);

                        try
                        {
                            doc.LoadXml(_xmlMessage);
                            NodeMain = doc.FirstChild;
                            xac = NodeMain.Attributes;
                            if (xac.GetNamedItem("command").Value.Equals("originate"))
                            {
                                // NumberId is read from the registry again for every originate
                                // reply. Example: callchan="SIP/201" with NumberId 201 matches.
                                if (xac.GetNamedItem("callchan").Value.Equals("SIP/" + ReadRegistryValue(path, "NumberId")))
                                {
                                    _flag = true;
                                    if (NodeMain.InnerText.Equals("success"))
                                    {
                                        Client.Close();
                                        return true;
                                    }
                                    else
                                    {
                                        Client.Close();
                                        return false;
                                    }
                                }
                            }
                        }
                        catch
                        { }


                    } while (!_flag && timeOut < 500);

                }
                // Reached when the read loop ends without a match, or when the new socket does not
                // report itself connected.
                Client.Close();
                return false;
            }
            else
            {
                MessageBox.Show("Nessuna connessione attiva");
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Plain property bag shared through VoisMonitor.User with no validation. After Init,
        /// Password holds the decoded text.
        /// </summary>
        public class UserData
        {
            #region Variabili private

            private string _username;
            private string _password;
            private string _ip;
            private string _port;
            private string _number;
            private string _identity;
            private string _channel;
            private string _myCallchan;
            private string _otherCallchan;
            private string _redirectNumber;
            private string _UniqueId;
            private string _typePhone;
            private string _autoanswer;
            private string _parkedChannel;

            #endregion

            #region Property pubbliche

            public string Username
            {
                get { return _username; }
                set { _username = value; }
            }
            public string Password
            {
                get { return _password; }
                set { _password = value; }
            }
            public string Ip
            {
                get { return _ip; }
                set { _ip = value; }
            }

            public string Port
            {
                get { return _port; }
                set { _port = value; }
            }

            public string Number
            {
                get { return _number; }
                set { _number = value; }
            }

            public string Identity
            {
                get { return _identity; }
                set { _identity = value; }
            }

            public string Channel
            {
                get { return _channel; }
                set { _channel = value; }
            }

            public string MyCallchan
            {
                get { return _myCallchan; }
                set { _myCallchan = value; }
            }

            public string OtherCallchan
            {
                get { return _otherCallchan; }
                set { _otherCallchan = value; }
            }

            public string RedirectNumber
            {
                get { return _redirectNumber; }
                set { _redirectNumber = value; }
            }

            public string UniqueId
            {
                get { return _UniqueId; }
                set { _UniqueId = value; }
            }

            public string Typephone
            {
                get { return _typePhone; }
                set { _typePhone = value; }
            }

            public string AutoAnswer
            {
                get { return _autoanswer; }
                set { _autoanswer = value; }
            }

            public string ParkedChannel
            {
                get { return _parkedChannel; }
                set { _parkedChannel = value; }
            }

            #endregion
        }

    }
}
