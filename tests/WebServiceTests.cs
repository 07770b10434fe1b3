using System;
using System.Linq;
using System.Net;
using WSVoiSmartDll.Common;
using WSVoiSmartDll.LdapContactsWebReference;
using WSVoiSmartDll.PBX;
using Xunit;

namespace LanvoRix.Tests
{
    // the web-service calls the jobs use, against the PBX stand-in
    [Collection("addin")]
    public class WebServiceTests
    {
        const string Ip = "127.0.0.1";
        readonly Addin addin;
        public WebServiceTests(Addin addin) { this.addin = addin; }

        [Fact]
        public void TokensAndPermissionBits()
        {
            Assert.Equal("loginError", new Auth(Ip).GetToken("lbianchi", "wrong"));
            string token = new Auth(Ip).GetToken("lbianchi", "secret2");
            int perms = new Users(Ip).getUserPerms(token);
            Assert.Equal(1 << 16, perms & (1 << 16));
            Assert.Equal(0, perms & (1 << (int)Settings.PrivilegeEnum.Admin));
            Assert.Throws<WebException>(() => new Users(Ip).getUserPerms("no-token"));
        }

        [Fact]
        public void InternalsAreSearchedByNumber()
        {
            string token = new Auth(Ip).GetToken("mrossi", "secret1");
            var found = new Internals(Ip).pbxSearchInternals(token, "", "", "202", 1, 100);
            Assert.Equal("Bianchi", found.entries.Single().sn);
            Assert.Empty(new Internals(Ip).pbxSearchInternals(token, "", "", "0212345678", 1, 100).entries ?? new WSVoiSmartDll.SearchContactsWebReference.ldapSearchContactsLite[0]);
        }

        [Fact]
        public void PhonebookChangesAreSeenInALaterSearch()
        {
            string token = new Auth(Ip).GetToken("gverdi", "secret3");
            LDAP ldap = new LDAP(Ip, 0);
            int personal = (int)Settings.RubricaType.Personal;
            string[] all = { "entryuuid" }, any = { "*" };

            string dn = ldap.ldapAddContact(token, new inputDatiContatto { sn = "Viola", givenname = "Ada" },
                new[] { new inputVoismartNumber { vsnumber = "0299999999", vsnumtype = "TelUfficio" } }, personal, 1);
            ldapSyncContactDetails entry = ldap.ldapGetSyncContacts(token, all, any, personal, "gverdi", 0, 1).Single();
            Assert.Equal(dn, entry.dn);
            Assert.Equal("0299999999", entry.vsnumbers.Single().vsnumber);

            ldap.ldapModifySyncContact(token, dn, new inputDatiContatto { sn = "Viola", givenname = "Adele" }, new inputVoismartNumber[0], personal, 1);
            Assert.Equal("Adele", ldap.ldapGetSyncContacts(token, all, any, personal, "gverdi", 0, 1).Single().givenname);

            ldap.ldapRemoveContacts(token, new[] { dn }, 1);
            Assert.Empty(ldap.ldapGetSyncContacts(token, all, any, personal, "gverdi", 0, 1) ?? new ldapSyncContactDetails[0]);
        }
    }
}
