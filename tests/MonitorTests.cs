using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenviLor;
using Xunit;

namespace LanvoRix.Tests
{
    // RenviLor.VoisMonitor as a library, against the PBX stand-in
    [Collection("addin")]
    public class MonitorTests
    {
        readonly Addin addin;
        public MonitorTests(Addin addin) { this.addin = addin; }

        static VoisMonitor Monitor(string user, string password)
        {
            // Port 5042 is the monitor port the fixture passed to Pbx.Start.
            return new VoisMonitor(new Configurator { IP = "127.0.0.1", Port = "5042", Username = user, Password = password });
        }

        List<string> Commands(string user, int from)
        {
            // Locks the server because its thread appends to Actions while the test reads it.
            // Skipping to index from leaves out actions logged by earlier tests.
            lock (addin.Pbx)
                return addin.Pbx.Actions.Skip(from).Where(a => a.Attribute("user").Value == user).Select(a => (string)a.Element("command")).ToList();
        }

        [Fact]
        public void LoginReadsTheIdentityAndRefusesABadPassword()
        {
            VoisMonitor monitor = Monitor("lbianchi", "secret2");
            // The result codes the test expects are 0 when connected, 2 for a wrong password, -1
            // for an empty user name and 1 when nothing answers on the port. TestConnection gives
            // the same codes from its arguments alone, with no Configurator.
            Assert.Equal(0, monitor.Connect());
            Assert.True(monitor.Connected);
            Assert.Equal("202", monitor.User.Number);
            Assert.Equal("SIP/202", monitor.User.Channel);
            monitor.Disconnect();

            Assert.Equal(2, Monitor("lbianchi", "wrong").Connect());
            Assert.Equal(-1, Monitor("", "secret2").Connect());
            VoisMonitor unreachable = new VoisMonitor(new Configurator { IP = "127.0.0.1", Port = "5999", Username = "lbianchi", Password = "secret2" });
            Assert.Equal(1, unreachable.Connect());
            Assert.False(unreachable.Connected);
            unreachable.Disconnect();
            Assert.Equal(0, new VoisMonitor().TestConnection("127.0.0.1", "5042", "gverdi", "secret3"));
            Assert.Equal(2, new VoisMonitor().TestConnection("127.0.0.1", "5042", "gverdi", "secret2"));
        }

        [Fact]
        public void CallsReachThePbx()
        {
            VoisMonitor monitor = Monitor("lbianchi", "secret2");
            monitor.Connect();
            int from;
            lock (addin.Pbx) from = addin.Pbx.Actions.Count;

            Assert.True(monitor.Call("0212345678"));
            Assert.True(monitor.CallSingle("201"));
            // Call and CallSingle return before the server has logged the actions, so the test
            // waits until both appear.
            Addin.WaitFor(() => Commands("lbianchi", from).Count == 2);
            lock (addin.Pbx)
            {
                // The first logged action is Call's originate, with the dialled number as exten
                // and the channel that login read for user 202.
                var originate = addin.Pbx.Actions.Skip(from).First();
                Assert.Equal("0212345678", (string)originate.Element("exten"));
                Assert.Equal("SIP/202", (string)originate.Element("channel"));
                Assert.Equal("success", originate.Attribute("result").Value);
            }
            monitor.Disconnect();
        }

        [Fact]
        public void EveryCommandIsSentToThePbx()
        {
            VoisMonitor monitor = Monitor("lbianchi", "secret2");
            monitor.Connect();
            int from;
            lock (addin.Pbx) from = addin.Pbx.Actions.Count;

            monitor.Call("202", "201");
            monitor.Hangup("SIP/202-1");
            monitor.Redirect("203", "SIP/202-1");
            monitor.ParkCall();
            monitor.RemoveParkCall("SIP/202-2");
            monitor.ParkTailCall("SIP/202-3");
            monitor.Link("SIP/202-4");
            monitor.RecordCall("rec1");
            monitor.StopRecordCall();
            monitor.SearchCall("in", "1", "10");
            monitor.TypePhone();
            monitor.RegistryVoiceMailMessages("busy", "it");

            // One entry per call, in call order. Call gives originate. Hangup gives hangup.
            // Redirect, ParkCall, RemoveParkCall and Link each give redirect. ParkTailCall gives
            // parkthiscall. RecordCall and StopRecordCall give extmonitor and stopmonitor.
            // SearchCall and TypePhone give searchcall and typephone. RegistryVoiceMailMessages
            // gives originate.
            string[] sent = { "originate", "hangup", "redirect", "redirect", "redirect", "parkthiscall", "redirect",
                "extmonitor", "stopmonitor", "searchcall", "typephone", "originate" };
            Addin.WaitFor(() => Commands("lbianchi", from).Count == sent.Length);
            Assert.Equal(sent, Commands("lbianchi", from));
            monitor.Disconnect();
        }

        [Fact]
        public void TheLicenceIsRefusedAndARingReachesTheExtension()
        {
            VoisMonitor monitor = Monitor("gverdi", "secret3");
            monitor.Connect();
            string answer = null;
            string caller = null;
            monitor.onCheckLicense += (sender, type, response) => answer = type + ":" + response;
            monitor.onIncomingCall += (sender, call) => caller = call.Number;

            // For gverdi the licence is refused. CheckLicense returns false and raises
            // onCheckLicense with the licence type and "ko".
            Assert.False(monitor.CheckLicense("outlookplugin_seats"));
            Assert.Equal("outlookplugin_seats:ko", answer);

            // Ring is called again until it returns 2. The caller number must then arrive through
            // onIncomingCall.
            Addin.WaitFor(() => addin.Pbx.Ring("203", "0655512345") == 2);
            Addin.WaitFor(() => caller != null);
            Assert.Equal("0655512345", caller);
            monitor.Disconnect();
        }
    }
}
