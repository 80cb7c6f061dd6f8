/*
 * xUnit tests that drive the example codeplug only through field values and the stored contact
 * pool, and check what the virtual fields derive. Each test builds its own tree, because xUnit
 * creates a new class instance per test method. A test sets plain or virtual fields, or edits the
 * pool lists directly, then reads other fields. The new values must come from getters that run on
 * each read.
 */
using System;
using BL.Soltevik.Contacts;
using Example;
using Motorola.CommonTool.DL.Interface;
using Xunit;
namespace Tests
{
    /// <summary>
    /// The Main, Channel and Contact pages, through the virtual fields that the example binds.
    /// </summary>
    public class FunctionsTests
    {
        /// <summary>
        /// This is a fresh tree per test, so edits made in one test never reach another.
        /// </summary>
        private readonly Node top = Codeplug.Build();

        private IField Field(string path) => top.GetField(path);
        /// <summary>
        /// The set path is relative to /root. A record index past the set's records throws from the
        /// list indexer.
        /// </summary>
        private IField Rec(string set, int record, string name) => (top.GetSet("/root/" + set) as IRecSet)[record, name];
        private ContactPool Pool()
        {
            object pool = null;
            // This is a read with write false. If nothing is stored under the key, pool stays null
            // and the method returns null. Otherwise it returns the stored object itself, so edits
            // to its lists are seen by the virtual fields.
            top.Document.IOCodePlugData("KEY_CNT", ref pool, false);
            return (ContactPool)pool;
        }

        [Fact]
        public void ChannelName()
        {
            // Channel names are only read here, so they must come from the built codeplug or a
            // getter.
            Assert.Equal("Public 1", Rec("DY/Channels/Channel", 0, "name").CPValue);
            Assert.Equal("Public 3", Rec("DY/Channels/Channel", 2, "name").CPValue);
        }

        [Fact]
        public void ChannelContact()
        {
            string[] titles = { "TPublic", "TPrivateGroup", "TPrivate" };
            for (int i = 0; i < 3; ++i)
            {
                // The channels are expected to have pin modes 3, 1 and 2, all with contact 1, and
                // the titles TPublic, TPrivateGroup and TPrivate.
                Assert.Equal(new[] { 3, 1, 2 }[i], Rec("DY/Channels/Channel", i, "pinMode").CPValue);
                Assert.Equal(1, Rec("DY/Channels/Channel", i, "contactName").CPValue);
                Assert.Equal(titles[i], Rec("DY/Channels/Channel", i, "contactNameTitle").CPValue);
            }
        }

        [Fact]
        public void AddDeleteChannelEnable()
        {
            Assert.Equal(true, Field("/root/Main/addChannelEn").CPValue);
            Assert.Equal(true, Field("/root/Main/deleteChannelEn").CPValue);
            // At 16 channels adding is disabled, and at 1 channel deleting is disabled.
            Field("/root/DY/Section1/numOfChannels").CPValue = 16;
            Assert.Equal(false, Field("/root/Main/addChannelEn").CPValue);
            Field("/root/DY/Section1/numOfChannels").CPValue = 1;
            Assert.Equal(false, Field("/root/Main/deleteChannelEn").CPValue);
        }

        [Fact]
        public void VoicePrompts()
        {
            Assert.Equal("Imported voice prompt", Field("/root/Main/upImage").CPValue);
            Assert.Equal(16, Field("/root/Main/cvNum").CPValue);
            Assert.Equal(1, Field("/root/Main/txVpNum").CPValue);
            Assert.Equal(true, Field("/root/Main/audioEnableTxVp").CPValue);
            Assert.Equal(true, Rec("DY/Channels/Channel", 0, "hasImportVoice").CPValue);
            Assert.Equal(false, Rec("DY/Channels/Channel", 1, "hasImportVoice").CPValue);
            Assert.Equal(true, Rec("DY/Channels/Channel", 0, "audioEnable").CPValue);
            Assert.Equal(false, Field("/root/Main/hasImportVoiceTxVp").CPValue);
            // Writing a prompt under the key TP0000 turns hasImportVoiceTxVp on without any field
            // being set, so the getter reads document data directly.
            byte[] prompt = { 1 };
            top.Document.IOCodePlugData("TP0000", ref prompt, true);
            Assert.Equal(true, Field("/root/Main/hasImportVoiceTxVp").CPValue);
        }

        [Fact]
        public void DirectCallContact()
        {
            IField contact = Field("/root/DY/Section2/directCallContact");
            Assert.Equal(2, contact.CPValue);
            // Choosing private contact 3 is expected to set the direct ID words to 100000003 as a
            // uint, and 0 as a long. The literal suffixes give the expected values those types.
            contact.CPValue = 3;
            Assert.Equal(3, contact.CPValue);
            Assert.Equal(100000003u, Field("/root/DY/Section2/directIdLsw").CPValue);
            Assert.Equal(0L, Field("/root/DY/Section2/directIdMsb").CPValue);
            // Choosing 0 reads back as 0.
            contact.CPValue = 0;
            Assert.Equal(0, contact.CPValue);
        }

        [Fact]
        public void RadioInformation()
        {
            // These values are only read, so they come from what Build puts in the document. The
            // radio private ID is expected as a string.
            Assert.Equal("03", Field("/root/Main/regionCode").CPValue);
            Assert.Equal("841TQB1234", Field("/root/Main/serialNum").CPValue);
            Assert.Equal("R01.02.03", Field("/root/Main/fwVersion").CPValue);
            Assert.Equal("3.2", Field("/root/Main/cpVersion").CPValue);
            Assert.Equal("100000001", Field("/root/ER/radioPrivateId").CPValue);
            Assert.Equal("Alice", Field("/root/Main/radioPrivateName").CPValue);
        }

        [Fact]
        public void ValidPidRange()
        {
            // The start is expected as an int and the end as a long.
            Assert.Equal(100000000, Field("/root/CT/validPidStart").CPValue);
            Assert.Equal(999999999L, Field("/root/CT/validPidEnd").CPValue);
        }

        [Fact]
        public void PrivateContacts()
        {
            // Private contact 1 is expected to have type 1 and reference count 1, and contact 3 a
            // count of 2. strType gives strings, "3" for record 0 and "0" for record 1.
            Assert.Equal(1, Rec("CT/PrivateContacts", 1, "type").CPValue);
            Assert.Equal(1, Rec("CT/PrivateContacts", 1, "refCount").CPValue);
            Assert.Equal(2, Rec("CT/PrivateContacts", 3, "refCount").CPValue);
            Assert.Equal("3", Rec("CT/PrivateContacts", 0, "strType").CPValue);
            Assert.Equal("0", Rec("CT/PrivateContacts", 1, "strType").CPValue);
            Rec("CT/PrivateContacts", 1, "name").CPValue = "Bert";
            Rec("CT/PrivateContacts", 1, "hopset").CPValue = 5;
            // A long PID written here is expected back from strPid as its decimal string.
            Rec("CT/PrivateContacts", 1, "pid").CPValue = 100000042L;
            Assert.Equal("Bert", Rec("CT/PrivateContacts", 1, "name").CPValue);
            Assert.Equal(5, Rec("CT/PrivateContacts", 1, "hopset").CPValue);
            Assert.Equal("100000042", Rec("CT/PrivateContacts", 1, "strPid").CPValue);
        }

        [Fact]
        public void PrivateGroups()
        {
            // Private group 0 starts with ID choice 0 and the expected member strings. Only
            // memberStatus is expected to change once the ID and hopset are changed to 2.
            Assert.Equal(2, Rec("CT/PrivateGroups", 0, "type").CPValue);
            Assert.Equal(0, Rec("CT/PrivateGroups", 0, "id").CPValue);
            Assert.Equal("11", Rec("CT/PrivateGroups", 0, "members").CPValue);
            Assert.Equal("0^3", Rec("CT/PrivateGroups", 0, "memberType").CPValue);
            Assert.Equal("1^1", Rec("CT/PrivateGroups", 0, "memberStatus").CPValue);
            Rec("CT/PrivateGroups", 0, "name").CPValue = "Rescue";
            Rec("CT/PrivateGroups", 0, "id").CPValue = 2;
            Rec("CT/PrivateGroups", 0, "hopset").CPValue = 2;
            Assert.Equal("Rescue", Rec("CT/PrivateGroups", 0, "name").CPValue);
            // After the edits, the group's PID is expected to be 100000004 as a long.
            Assert.Equal(100000004L, Rec("CT/PrivateGroups", 0, "pidValue").CPValue);
            Assert.Equal(2, Rec("CT/PrivateGroups", 0, "id").CPValue);
            Assert.Equal(2, Rec("CT/PrivateGroups", 0, "hopset").CPValue);
            Assert.Equal("2^1", Rec("CT/PrivateGroups", 0, "memberStatus").CPValue);
        }

        [Fact]
        public void PublicGroups()
        {
            Assert.Equal(3, Rec("CT/PublicGroups", 4, "type").CPValue);
            Assert.Equal(4, Rec("CT/PublicGroups", 4, "id").CPValue);
            // Public group 4 starts with type 3 and ID 4. Every value written, type 0 included, is
            // expected to read back unchanged.
            Rec("CT/PublicGroups", 4, "type").CPValue = 0;
            Rec("CT/PublicGroups", 4, "name").CPValue = "Fire";
            Rec("CT/PublicGroups", 4, "hopset").CPValue = 3;
            Rec("CT/PublicGroups", 4, "id").CPValue = 30;
            Assert.Equal(0, Rec("CT/PublicGroups", 4, "type").CPValue);
            Assert.Equal("Fire", Rec("CT/PublicGroups", 4, "name").CPValue);
            Assert.Equal(3, Rec("CT/PublicGroups", 4, "hopset").CPValue);
            Assert.Equal(30, Rec("CT/PublicGroups", 4, "id").CPValue);
        }

        [Fact]
        public void ContactCounts()
        {
            // These counts match the pool lists. The next test relies on there being 22 public
            // groups when it removes records 20 and 21.
            Assert.Equal(4, Field("/root/CT/numOfPrivate").CPValue);
            Assert.Equal(2, Field("/root/CT/numOfPrivateGrp").CPValue);
            Assert.Equal(22, Field("/root/CT/numOfPublic").CPValue);
        }

        [Fact]
        public void AddDeleteContactEnables()
        {
            string[] enables = { "addPrivateGroupEn", "delPrivateGroupEn", "addPublicGroupEn", "delPublicGroupEn", "addPrivateEn", "delPrivateEn" };
            foreach (string name in enables)
            {
                Assert.Equal(true, Field("/root/CT/" + name).CPValue);
            }
            // With at most 20 contacts and the pool cut to 20 public groups and no private groups
            // or private contacts, every add and delete enable is expected to be false.
            Field("/root/ER/maxContacts").CPValue = 20;
            Pool().AllPublicGrps.RemoveRange(20, 2);
            Pool().AllPrivateGrps.Clear();
            Pool().AllPrivates.Clear();
            foreach (string name in enables)
            {
                Assert.Equal(false, Field("/root/CT/" + name).CPValue);
            }
        }

        [Fact]
        public void ChannelRules()
        {
            // With only 2 channels, the third record reads pin mode 0 and contact 0.
            Field("/root/DY/Section1/numOfChannels").CPValue = 2;
            Assert.Equal(0, Rec("DY/Channels/Channel", 2, "pinMode").CPValue);
            Assert.Equal(0, Rec("DY/Channels/Channel", 2, "contactName").CPValue);
            // A channel ID of 2000000000 minus 5 is expected to read as pin mode 0 with contact 5.
            Rec("DY/Channels/Channel", 0, "idLsw").CPValue = 2000000000L - 5;
            Assert.Equal(0, Rec("DY/Channels/Channel", 0, "pinMode").CPValue);
            Assert.Equal(5, Rec("DY/Channels/Channel", 0, "contactName").CPValue);
            Rec("DY/Channels/Channel", 0, "idLsw").CPValue = 7L;
            Rec("DY/Channels/Channel", 1, "idLsw").CPValue = 7L;
            // When two channels share ID 7, reading either channel's pin mode or contact is
            // expected to throw. Assert.Throws needs exactly Exception, not a subclass.
            Assert.Throws<Exception>(() => Rec("DY/Channels/Channel", 0, "pinMode").CPValue);
            Assert.Throws<Exception>(() => Rec("DY/Channels/Channel", 1, "contactName").CPValue);
        }

        [Fact]
        public void AudioPromptIsOffOnPinMode0WithContact18Or19()
        {
            foreach (int index in new[] { 17, 18, 19 })
            {
                // These are contacts 17, 18 and 19 in pin mode 0. Audio stays enabled only for 17.
                Rec("DY/Channels/Channel", 0, "idLsw").CPValue = 2000000000L - index;
                Assert.Equal(index == 17, Rec("DY/Channels/Channel", 0, "audioEnable").CPValue);
            }
            Rec("DY/Channels/Channel", 0, "idLsw").CPValue = 2000000000L - 17;
            // Contact 17 also loses audio once userDefVp is false.
            Rec("DY/Channels/Channel", 0, "userDefVp").CPValue = false;
            Assert.Equal(false, Rec("DY/Channels/Channel", 0, "audioEnable").CPValue);
        }

        [Fact]
        public void AddPrivateGroupOnceMaxNumDefGrpsStandNeedsARefCount()
        {
            // The cast assumes every private contact is a PrivateCnt. With each in 2 groups,
            // adding a private group is expected to be disabled until maxNumDefGrps is raised to
            // 3.
            foreach (Contact cnt in Pool().AllPrivates)
            {
                (cnt as PrivateCnt).GrpCount = 2;
            }
            Assert.Equal(false, Field("/root/CT/addPrivateGroupEn").CPValue);
            Field("/root/ER/maxNumDefGrps").CPValue = 3;
            Assert.Equal(true, Field("/root/CT/addPrivateGroupEn").CPValue);
        }

        [Fact]
        public void AddPublicGroupAllows20MoreWithAPin()
        {
            // With 22 public groups and a list size of 22, adding is disabled. A PIN of "5" allows
            // 20 more (22 < 42). With a list size of 2, even the PIN gives only 22 places (22 ≥
            // 22), so adding is disabled again.
            Field("/root/ER/publicGrpListSize").CPValue = 22;
            Assert.Equal(false, Field("/root/CT/addPublicGroupEn").CPValue);
            Field("/root/DY/Section1/pin").CPValue = "5";
            Assert.Equal(true, Field("/root/CT/addPublicGroupEn").CPValue);
            Field("/root/ER/publicGrpListSize").CPValue = 2;
            Assert.Equal(false, Field("/root/CT/addPublicGroupEn").CPValue);
        }

        [Fact]
        public void PrivateContactMovedToAnotherHopsetJoinsItsMembers()
        {
            // Moving private contact 3 to hopset 1 is expected to change private group 0's members
            // from "11" to "011".
            Rec("CT/PrivateContacts", 3, "hopset").CPValue = 1;
            Assert.Equal("011", Rec("CT/PrivateGroups", 0, "members").CPValue);
        }

        [Fact]
        public void PinLockFixesHopsetAndPinMovesPublicIdBlock()
        {
            Assert.Equal(1, Rec("CT/PublicGroups", 0, "hopset").CPValue);
            Assert.Equal(0, Rec("CT/PublicGroups", 0, "id").CPValue);
            // The pin lock with PIN "19" is expected to put public group 0, private group 1 and
            // private contact 3 on hopset 4, and to move public group 0's ID from 0 to 60.
            Field("/root/DY/Section2/pinLock").CPValue = true;
            Field("/root/DY/Section1/pin").CPValue = "19";
            Assert.Equal(4, Rec("CT/PublicGroups", 0, "hopset").CPValue);
            Assert.Equal(4, Rec("CT/PrivateGroups", 1, "hopset").CPValue);
            Assert.Equal(4, Rec("CT/PrivateContacts", 3, "hopset").CPValue);
            Assert.Equal(60, Rec("CT/PublicGroups", 0, "id").CPValue);
            // Writing ID 5 is expected to store PID 2000000055 in the pool, so the setter writes
            // through to the contact objects.
            Rec("CT/PublicGroups", 0, "id").CPValue = 5;
            Assert.Equal(2000000055L, Pool().AllPublicGrps[0].Pid);
        }
    }
}
