/*
 * Builds an in-memory codeplug for one radio and returns its top node. It fills in the radio info
 * and one resource string, and stores a contact pool and two byte blobs as codeplug data. It then
 * lays out a tree under root: fixed limits in ER, virtual fields in Main, channel data in DY and
 * contact pages in CT. Plain values are stored as given, while virtual fields carry get functions,
 * and some also set functions, from the Soltevik and Vanuatu functions. Each record set is filled
 * child by child, with Cursor[0] as the record index that picks per-record values from local
 * arrays.
 */
using System.Text;
using BL.Soltevik.Contacts;
using Motorola.CommonTool.DL.Interface;
using Motorola.CommonTool.ResourceManager;
using static BL.Soltevik.VirtualValues.Functions;
namespace Example
{
    /// <summary>
    /// Does the host's part: builds a small codeplug, puts the contacts in under KEY_CNT and binds
    /// the virtual fields of the Main, Channel and Contact pages to their functions.
    /// </summary>
    public static class Codeplug
    {
        /// <summary>
        /// Each call makes a new Document, so repeated calls give separate trees, but the resource
        /// string goes into the static ResourceServiceSingleton.Strings table and is written again
        /// on every call.
        /// </summary>
        public static Node Build()
        {
            Document doc = new Document { Language = "en" };
            doc.RadioInfor.Model = "XRS66V3A";
            doc.RadioInfor.SN = "841TQB1234";
            doc.RadioInfor.FirmwareVersion = "R01.02.03";
            doc.RadioInfor.Version = "3.2";
            // The key's language, "en", matches doc.Language set above.
            ResourceServiceSingleton.Strings[("en", "TUPImage")] = "Imported voice prompt";

            ContactPool pool = new ContactPool();
            string[] names = { "Alice", "Bob", "Carol", "Dave" };
            for (int i = 0; i < names.Length; ++i)
            {
                // Gives IDs 100000001 to 100000004 and hopsets 1, 1, 2, 2 (i / 2 + 1 with integer
                // division). GrpCount is 1 for Alice, Bob and Carol, the three contacts placed in
                // a group below, and 0 for Dave, who is in none.
                pool.AllPrivates.Add(new PrivateCnt { Name = names[i], Pid = 100000001 + i, HopSet = i / 2 + 1, Type = CONTACT_TYPE.PRIVATE, GrpCount = i < 3 ? 1 : 0 });
            }
            // Team A reuses Alice's ID 100000001 and Team B reuses Carol's 100000003; the ID
            // choices listed further down are built around these two IDs.
            PrivateGrpCnt teamA = new PrivateGrpCnt { Name = "Team A", Pid = 100000001, HopSet = 1, Type = CONTACT_TYPE.PRIVATE_GROUP };
            teamA.members.Add("Alice", pool.AllPrivates[0]);
            teamA.members.Add("Bob", pool.AllPrivates[1]);
            PrivateGrpCnt teamB = new PrivateGrpCnt { Name = "Team B", Pid = 100000003, HopSet = 2, Type = CONTACT_TYPE.PRIVATE_GROUP };
            teamB.members.Add("Carol", pool.AllPrivates[2]);
            pool.AllPrivateGrps.Add(teamA);
            pool.AllPrivateGrps.Add(teamB);
            for (int i = 0; i < 22; ++i)
            {
                // IDs count down from 2000000000, the value of startPublicGrpIdLsw, to 1999999979
                // for the 22nd group; the PublicGroups record set below is also made with 22
                // records.
                pool.AllPublicGrps.Add(new Contact { Name = "Public " + (i + 1), Pid = 2000000000 - i, HopSet = 1, Type = CONTACT_TYPE.PUBLIC });
            }
            // The pool passes through an object variable because the call takes its value by ref.
            object cnts = pool;
            doc.IOCodePlugData("KEY_CNT", ref cnts, true);
            // The radio's own ID, stored as ASCII digits, is the same number as Alice's and Team
            // A's ID.
            byte[] radioPid = Encoding.ASCII.GetBytes("100000001");
            doc.IOCodePlugData("PID000", ref radioPid, true);
            byte[] prompt = { 1, 2, 3 };
            doc.IOCodePlugData("UP0000", ref prompt, true);

            // Node names here form the paths the functions read; the PIN rules, for example, read
            // /root/ER/maxHopset.
            Node root = doc.Top.AddNode("root");
            Node er = root.AddNode("ER");
            er.Add("maxChanCount", 16);
            // With maxHopset 8, the PIN rules map a PIN of 9 to hopset 9 % 8 + 1 = 2 and block 9 /
            // 8 = 1, and the pin of 0 set in Section1 to hopset 1 and block 0.
            er.Add("maxHopset", 8);
            er.Add("maxNumDefGrps", 2);
            er.Add("maxContacts", 64);
            er.Add("maxPrivGroups", 8);
            er.Add("maxPubGroups", 40);
            er.Add("publicGrpListSize", 24);
            er.Add("startValidIdMsb", 0);
            er.Add("startValidIdLsw", 999999999);
            er.Add("startPublicVanGrpIdMsb", 0);
            er.Add("startPublicVanGrpIdLsw", 2000000100);
            er.Add("startPublicGrpIdMsb", 0);
            er.Add("startPublicGrpIdLsw", 2000000000);
            er.Add("radioPrivateId", get: SoltevikGetVirtulaRadioPrivateId);

            Node main = root.AddNode("Main");
            main.Add("regionCode", get: SoltevikGetVirtualRegionCode);
            main.Add("serialNum", get: SoltevikGetVirtulaSerialNum);
            main.Add("fwVersion", get: SoltevikGetVirtualFWVersion);
            main.Add("cpVersion", get: SoltevikGetVirtualCpVersion);
            main.Add("radioPrivateName", get: SoltevikGetVirtulaRadioPrivateName);
            main.Add("addChannelEn", get: SoltevikGetVirtualAddChannelEn);
            main.Add("deleteChannelEn", get: SoltevikGetVirtualDeleteChannelEn);
            main.Add("upImage", get: SoltevikGetUPImage);
            main.Add("cvNum", get: SoltevikGetCVNum);
            main.Add("txVpNum", get: SoltevikGetTxVPNum);
            main.Add("audioEnableTxVp", get: SoltevikGetAudioEnableTxVpString1);
            main.Add("hasImportVoiceTxVp", get: SoltevikGetHasImportVoiceTxVpString1);

            Node dy = root.AddNode("DY");
            Node section1 = dy.AddNode("Section1");
            section1.Add("numOfChannels", 3);
            section1.Add("pin", "0");
            Node section2 = dy.AddNode("Section2");
            section2.Add("pinLock", false);
            section2.Add("directIdMsb", 0L);
            // Points the direct call at Bob, 100000002, with contact type 1, the same type the
            // channels below pair with a private contact's ID.
            section2.Add("directIdLsw", 100000002L);
            section2.Add("directContactType", 1);
            section2.Add("directCallContact", get: SoltevikGetDirectCallContact, set: SoltevikSetDirectCallContact);
            // a public group past the first 20, a private group and a private contact
            int[] types = { 3, 2, 1 };
            long[] ids = { 2000000000 - 21, 100000003, 100000002 };
            // Cursor[0] runs from 0 to 2 over these records, so the types and ids arrays need at
            // least three entries each.
            RecSet channels = dy.AddNode("Channels").AddSet("Channel", 3);
            foreach (Node ch in channels.Children)
            {
                ch.Add("contactType", types[ch.Cursor[0]]);
                ch.Add("idMsb", 0L);
                ch.Add("idLsw", ids[ch.Cursor[0]]);
                ch.Add("userDefVp", true);
                ch.Add("name", get: SoltevikGetChannelName);
                ch.Add("pinMode", get: SoltevikGetChannelMode);
                ch.Add("contactName", get: SoltevikGetChannelContactName);
                ch.Add("contactNameTitle", get: SoltevikGetChannelContactNameTitle);
                ch.Add("hasImportVoice", get: SoltevikGetHasImportVoiceChannelName);
                ch.Add("audioEnable", get: SoltevikGetAudioEnableChannelName);
            }

            Node ct = root.AddNode("CT");
            ct.Add("numOfPrivate", get: SoltevikGetPrivateContactNum);
            ct.Add("numOfPrivateGrp", get: SoltevikGetPrivateGrpContactNum);
            ct.Add("numOfPublic", get: SoltevikGetPublicGrpContactNum);
            ct.Add("validPidStart", get: SoltevikGetValidPidStart);
            ct.Add("validPidEnd", get: SoltevikGetValidPidEnd);
            ct.Add("addPrivateGroupEn", get: VanuatuGetAddPrivateGroupEn);
            ct.Add("delPrivateGroupEn", get: VanuatuGetDelPrivateGroupEn);
            ct.Add("addPublicGroupEn", get: VanuatuGetAddPublicGroupEn);
            ct.Add("delPublicGroupEn", get: VanuatuGetDelPublicGroupEn);
            ct.Add("addPrivateEn", get: VanuatuGetAddPrivateEn);
            ct.Add("delPrivateEn", get: VanuatuGetDelPrivateEn);
            // Four records, one for each private contact added to the pool above.
            foreach (Node rec in ct.AddSet("PrivateContacts", 4).Children)
            {
                rec.Add("type", get: SoltevikGetPrivateContactType);
                rec.Add("strType", get: SoltevikGetPrivateContactStrType);
                rec.Add("name", get: SoltevikGetPrivateContactName, set: SoltevikSetPrivateContactName);
                rec.Add("pid", get: SoltevikGetPrivateContactId, set: SoltevikSetPrivateContactId);
                rec.Add("strPid", get: SoltevikGetPrivateContactStrpid);
                rec.Add("hopset", get: SoltevikGetPrivateContactHopset, set: SoltevikSetPrivateContactHopset);
                rec.Add("refCount", get: SoltevikGetPrivateContactRefCount);
            }
            // the IDs that each private group can choose: its own and those that no other group holds
            string[][] choices = { new[] { "100000001", "100000002", "100000004" }, new[] { "100000002", "100000003", "100000004" } };
            foreach (Node rec in ct.AddSet("PrivateGroups", 2).Children)
            {
                rec.Add("type", get: SoltevikGetPrivateGrpContactType);
                rec.Add("name", get: SoltevikGetPrivateGrpContactName, set: SoltevikSetPrivateGrpContactName);
                rec.Add("hopset", get: SoltevikGetPrivateGrpContactHopset, set: SoltevikSetPrivateGrpContactHopset);
                // Record 0 (Team A) gets the first list, which holds its own 100000001 but not
                // Team B's 100000003; record 1 (Team B) gets the second list.
                rec.Add("id", get: SoltevikGetPrivateGrpContactId, set: SoltevikSetPrivateGrpContactId).Choices = choices[rec.Cursor[0]];
                rec.Add("pidValue", get: SoltevikGetPrivateGrpContactPidValue);
                rec.Add("members", get: SoltevikGetPrivateGrpContactMembers);
                rec.Add("memberType", get: SoltevikGetPrivateGrpMemberType);
                rec.Add("memberStatus", get: SoltevikGetMemberStatus);
            }
            foreach (Node rec in ct.AddSet("PublicGroups", 22).Children)
            {
                rec.Add("type", get: SoltevikGetPublicGrpContactType, set: SoltevikSetPublicGrpContactType);
                rec.Add("name", get: SoltevikGetPublicGrpContactName, set: SoltevikSetPublicGrpContactName);
                rec.Add("hopset", get: SoltevikGetPublicGrpContactHopset, set: SoltevikSetPublicGrpContactHopset);
                rec.Add("id", get: SoltevikGetPublicGrpContactId, set: SoltevikSetPublicGrpContactId);
            }
            // Returns Top, the parent of root, not root itself.
            return doc.Top;
        }
    }
}
