/*
 * Static getter and setter functions that compute virtual field values for a document's field
 * tree, each receiving the field (or node) being evaluated. Most read other fields by absolute
 * path, or fetch the contact pool stored in the document under "KEY_CNT" and use the last element
 * of the field's Cursor as the row index into one contact list. Setters write straight onto the
 * pooled Contact objects or into paired Msb/Lsw fields. Wide IDs are always joined as (msb << 32)
 * | lsw and split back the same way. Enable functions compare the pool's counts with limits read
 * from /root/ER fields, and a few getters call other getters here (the title calls the channel
 * mode).
 */
using System;
using System.Collections.Generic;
using Motorola.CommonTool.DL.Interface;
using Motorola.CommonTool.ResourceManager;
using BL.Soltevik.Constants;
using BL.Soltevik.Contacts;
namespace BL.Soltevik.VirtualValues
{
    public static class Functions
    {
        /// <summary>
        /// Looks up the "TUPImage" key in the language resource service for the document's current
        /// language and returns that string.
        /// </summary>
        public static object SoltevikGetUPImage(IField self)
        {
            IResourceService resService = ResourceServiceSingleton.LanguageResource();
            return resService.GetString("TUPImage", self.Document.Language);
        }
        /// <summary>
        /// Returns the constant 16 whatever the field is.
        /// </summary>
        public static object SoltevikGetCVNum(IField self)
        {
            return 16;
        }
        /// <summary>
        /// Fetches the contact pool and returns the name of the public contact at the row given by
        /// the last cursor element, throwing when the pool has no contact at that index.
        /// </summary>
        public static object SoltevikGetChannelName(IField self)
        {
            object pool = null;
            self.Document.IOCodePlugData("KEY_CNT", ref pool, false);
            ContactPool cnts = (pool as ContactPool);
            // The last element of Cursor is used as the row index; for a cursor of {0, 5} this is
            // 5.
            int iContactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PUBLIC, iContactIndex);
            if (cnt != null)
            {
                return cnt.Name;
            }
            throw new System.Exception(string.Format("failed to retrieve channel name with the contact index {0}", iContactIndex));
        }
        /// <summary>
        /// Returns a mode code for the channel row: 0 for rows at or beyond numOfChannels or an
        /// UNKNOWN contact type, 0 or 3 for a public contact depending on its position in
        /// AllPublicGrps, 1 for a private group, 2 for a private contact, and an exception for any
        /// other type.
        /// </summary>
        public static object SoltevikGetChannelMode(IField self)
        {
            int iContactIndex = self.Cursor[self.Cursor.Length - 1];
            int iNumOfChannels = Convert.ToInt32(self.GetField("/root/DY/Section1/numOfChannels").CPValue);
            // Rows past the channel count return 0 before the pool is read, so unused rows never
            // reach the PID search or its exception.
            if (iContactIndex >= iNumOfChannels)
            {
                return 0;
            }
            object pool = null;
            self.Document.IOCodePlugData("KEY_CNT", ref pool, false);

            ContactPool cnts = (pool as ContactPool);

            CONTACT_TYPE cntType = (CONTACT_TYPE)Convert.ToInt32(self.Parent.GetField("contactType").CPValue);
            if (CONTACT_TYPE.UNKNOWN == cntType)
            {
                return 0;
            }
            else if (CONTACT_TYPE.PUBLIC == cntType)
            {
                // Joins the two halves into one PID; idMsb 1 and idLsw 5 give (1 << 32) | 5 =
                // 4294967301.
                long pid = (Convert.ToInt64(self.Parent.GetField("idMsb").CPValue) << 32) | Convert.ToInt64(self.Parent.GetField("idLsw").CPValue);
                int contactIndex = -1;
                // Linear search by PID, so when two public contacts share a PID the first one
                // wins.
                for (int i = 0; i < cnts.AllPublicGrps.Count; ++i)
                {
                    if (cnts.AllPublicGrps[i].Pid == pid)
                    {
                        contactIndex = i;
                        break;
                    }
                }
                if (-1 == contactIndex)
                {
                    throw new System.Exception(string.Format("failed to find the contact corresponding to the PID {0}", pid));
                }

                // The position decides the code: a PID found at position 7 gives 0, at position 25
                // gives 3.
                return contactIndex < 20 ? 0 : 3;
            }
            else if (CONTACT_TYPE.PRIVATE_GROUP == cntType)
            {
                return 1;
            }
            else if (CONTACT_TYPE.PRIVATE == cntType)
            {
                return 2;
            }
            else
            {
                throw new System.Exception(string.Format("invalid contact type {0}", cntType));
            }
        }
        /// <summary>
        /// Returns the position of the row's contact, found by PID in the list picked by the
        /// contact type, as the list value. Rows past numOfChannels return 0; a PID missing from
        /// the list or an unlisted type throws.
        /// </summary>
        public static object SoltevikGetChannelContactName(IField self)
        {
            int iContactIndex = self.Cursor[self.Cursor.Length - 1];
            int iNumOfChannels = Convert.ToInt32(self.GetField("/root/DY/Section1/numOfChannels").CPValue);
            // Same early exit as the channel mode, so both getters agree on rows that hold no
            // channel.
            if (iContactIndex >= iNumOfChannels)
            {
                return 0;
            }
            object pool = null;
            self.Document.IOCodePlugData("KEY_CNT", ref pool, false);

            ContactPool cnts = (pool as ContactPool);
            long pid = (Convert.ToInt64(self.Parent.GetField("idMsb").CPValue) << 32) | Convert.ToInt64(self.Parent.GetField("idLsw").CPValue);
            CONTACT_TYPE cntType = (CONTACT_TYPE)Convert.ToInt32(self.Parent.GetField("contactType").CPValue);
            Contact[] arrCnts = null;
            // UNKNOWN searches the public list too, but the later shift by 20 applies only to
            // PUBLIC, so an UNKNOWN match at position 23 stays 23.
            if (CONTACT_TYPE.UNKNOWN == cntType || CONTACT_TYPE.PUBLIC == cntType)
            {
                arrCnts = cnts.AllPublicGrps.ToArray();
            }
            else if (CONTACT_TYPE.PRIVATE_GROUP == cntType)
            {
                arrCnts = cnts.AllPrivateGrps.ToArray();
            }
            else if (CONTACT_TYPE.PRIVATE == cntType)
            {
                arrCnts = cnts.AllPrivates.ToArray();
            }
            else
            {
                throw new System.Exception(string.Format("Invalid contact type {0}", cntType));
            }
            int contactIndex = -1;
            for (int i = 0; i < arrCnts.Length; ++i)
            {
                if (arrCnts[i].Pid == pid)
                {
                    contactIndex = i;
                    break;
                }
            }
            if (-1 == contactIndex)
            {
                throw new System.Exception(string.Format("failed to find the contact corresponding to the PID {0}", pid));
            }
            // Positions 20 and up in the public list are folded back by 20, so a public contact at
            // position 23 yields 3; together with mode 3 from SoltevikGetChannelMode this
            // identifies it.
            if (contactIndex >= 20 && 
                CONTACT_TYPE.PUBLIC == cntType)
            {
                contactIndex -= 20;
            }
            return contactIndex;
        }

        /// <summary>
        /// Maps the channel mode to a resource key: 0 and 3 give "TPublic", 1 gives
        /// "TPrivateGroup", and anything else (2) gives "TPrivate". Because the mode is 0 for
        /// unused rows and UNKNOWN types, those show "TPublic"; exceptions from the mode getter
        /// propagate.
        /// </summary>
        public static object SoltevikGetChannelContactNameTitle(IField self)
        {
            int iMode = (int)SoltevikGetChannelMode(self);
            if (0 == iMode || 3 == iMode)
            {
                return "TPublic";
            }
            else if (1 == iMode)
            {
                return "TPrivateGroup";
            }
            else
            {
                return "TPrivate";
            }
        }

        /// <summary>
        /// Adding is enabled only while the channel count is strictly below maxChanCount; with a
        /// limit of 16, 15 channels give true and 16 give false.
        /// </summary>
        public static object SoltevikGetVirtualAddChannelEn(IField self) 
        {
            int maxChanCount = Convert.ToInt32(self.GetField("/root/ER/maxChanCount").CPValue);
            int numOfChannels = Convert.ToInt32(self.GetField("/root/DY/Section1/numOfChannels").CPValue);
            return numOfChannels < maxChanCount;
        }
        /// <summary>
        /// Deleting is enabled only above one channel, so the last channel can never be removed
        /// through this check.
        /// </summary>
        public static object SoltevikGetVirtualDeleteChannelEn(IField self)
        {
            int numOfChannels = Convert.ToInt32(self.GetField("/root/DY/Section1/numOfChannels").CPValue);
            return numOfChannels > 1;
        }

        /// <summary>
        /// Uses the first cursor element, unlike most getters here, and reads data keyed "UP" plus
        /// the cursor as four zero-padded digits, so cursor 7 reads "UP0007".
        /// </summary>
        public static object SoltevikGetHasImportVoiceChannelName(INode self)
        {
            IField field = self as IField;
            int cursor = field.Cursor[0];
            byte[] value = null;
            int iChMaxCount = Convert.ToInt32(self.GetField("/root/ER/maxChanCount").CPValue);
            // Cursors at or beyond maxChanCount skip the lookup, leaving value null so the result
            // is false.
            if (cursor < iChMaxCount) {
                self.Document.IOCodePlugData(string.Format("UP{0:D4}", cursor), ref value, false);
            }
            //return true if the VP has been imported, otherwise return false
            return (null != value);
        }
        /// <summary>
        /// Starts from the row's userDefVp flag and turns it off only when pinMode is 0 and
        /// contactName is 18 or 19. For example userDefVp true, pinMode 0, contactName 18 gives
        /// false, while pinMode 1 with the same name gives true.
        /// </summary>
        public static object SoltevikGetAudioEnableChannelName(INode self)
        {
            IField field = self as IField;
            int cursor = field.Cursor[0];
            // Rows of the channel record set are addressed by the first cursor element and a
            // column name.
            IRecSet rs = self.GetSet("/root/DY/Channels/Channel") as IRecSet;
            Boolean bUserDefVp = Convert.ToBoolean(rs[cursor, "userDefVp"].CPValue);
            if (bUserDefVp)
            {
                int iPinMode = Convert.ToInt32(rs[cursor, "pinMode"].CPValue);
                if (0 == iPinMode)
                {
                    int iChName = Convert.ToInt32(rs[cursor, "contactName"].CPValue);
                    if (iChName == 19 || iChName == 18)
                    {
                        bUserDefVp = false;
                    }
                }
            }
            return bUserDefVp;
        }
        /// <summary>
        /// Returns true for every node.
        /// </summary>
        public static object SoltevikGetAudioEnableTxVpString1(INode self)
        {
            return true;
        }
        /// <summary>
        /// The format index is fixed at 0, so this always checks the data keyed "TP0000" and
        /// returns true only when it exists.
        /// </summary>
        public static object SoltevikGetHasImportVoiceTxVpString1(INode self)
        {
            byte[] value = null;
            self.Document.IOCodePlugData(string.Format("TP{0:D4}", 0), ref value, false);
            return (null != value);
        }
        /// <summary>
        /// Returns the constant 1 whatever the field is.
        /// </summary>
        public static object SoltevikGetTxVPNum(IField self)
        {
            return 1;
        }
        #region "Additional Functions for Main Page"
        /// <summary>
        /// Rebuilds the direct-call PID from its two halves and returns the 1-based row of the
        /// first private contact with that PID among the first numOfPrivate rows. 0 means no match
        /// or no private contacts, so a match at row 2 returns 3.
        /// </summary>
        public static object SoltevikGetDirectCallContact(IField self)
        {
            long directIdLsw = Convert.ToInt64(self.GetField("/root/DY/Section2/directIdLsw").CPValue);
            long directIdMsb = Convert.ToInt64(self.GetField("/root/DY/Section2/directIdMsb").CPValue);
            long pid = (directIdMsb << 32) | directIdLsw;

            int numOfContacts = Convert.ToInt32(self.GetField("/root/CT/numOfPrivate").CPValue);
            if (numOfContacts > 0)
            {
                IRecSet set = self.Parent.GetSet("/root/CT/PrivateContacts") as IRecSet;
                for (int i = 0; i < numOfContacts; ++i)
                {
                    long valuePid = Convert.ToInt64(set[i, "pid"].CPValue);
                    if (valuePid == pid)
                    {
                        return i + 1;
                    }
                }

                return 0;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Inverse of the getter: the list's AbsIndex is taken as a 1-based row, and that row's pid
        /// is split into directIdMsb and directIdLsw. Index 0 or one past numOfPrivate writes pid
        /// 0. The contact type field is set to PRIVATE in every case.
        /// </summary>
        public static void SoltevikSetDirectCallContact(IField self, object objValue)
        {
            int numOfContacts = Convert.ToInt32((self.GetField("/root/CT/numOfPrivate") as IRangeField).Value);
            int value = (self as IListField).AbsIndex;
            long pid = 0;
            if (numOfContacts > 0 && value > 0 && value <= numOfContacts)
            {
               IRecSet set = self.Parent.GetSet("/root/CT/PrivateContacts") as IRecSet;
               pid = (set[value-1, "pid"] as IRangeField).Value;
            }

            // The high half is pid shifted right by 32.
            self.GetField("/root/DY/Section2/directIdMsb").CPValue = pid >> 32;
            // The uint cast keeps the low 32 bits, so pid 4294967301 stores msb 1 and lsw 5.
            self.GetField("/root/DY/Section2/directIdLsw").CPValue = (uint)pid;
            self.GetField("/root/DY/Section2/directContactType").CPValue = (int)CONTACT_TYPE.PRIVATE;
        }
        /// <summary>
        /// For a model longer than six characters returns the seventh character left-padded with
        /// '0' to two characters ("ABCDEFG123" gives "0G"); shorter or six-character models are
        /// returned whole.
        /// </summary>
        public static object SoltevikGetVirtualRegionCode(IField self)
        {
            string szModel = self.Document.RadioInfor.Model;
            if (szModel.Length > 6)
            {
                return szModel.Substring(6, 1).PadLeft(2, '0');
            }
            return szModel;
        }
        /// <summary>
        /// Returns the serial number from the document's radio information.
        /// </summary>
        public static object SoltevikGetVirtulaSerialNum(IField self)
        {
            return self.Document.RadioInfor.SN;
        }
        /// <summary>
        /// Returns the firmware version from the document's radio information.
        /// </summary>
        public static object SoltevikGetVirtualFWVersion(IField self)
        {
            return self.Document.RadioInfor.FirmwareVersion;
        }
        /// <summary>
        /// Returns the version from the document's radio information.
        /// </summary>
        public static object SoltevikGetVirtualCpVersion(IField self)
        {
            return self.Document.RadioInfor.Version;
        }
        /// <summary>
        /// Decodes the bytes stored under "PID000" as ASCII text. When there is no data it returns
        /// the "XXXXXXXXXXX" placeholder, which SoltevikGetVirtulaRadioPrivateName compares
        /// against, so the two strings must match exactly.
        /// </summary>
        public static object SoltevikGetVirtulaRadioPrivateId(IField self)
        {
            string privateid = "XXXXXXXXXXX";
            byte[] dataPrivateId = null;
            self.Document.IOCodePlugData("PID000", ref dataPrivateId, false);
            if (null != dataPrivateId)
            {
                privateid = System.Text.Encoding.ASCII.GetString(dataPrivateId);
            }

            return privateid;
        }
        /// <summary>
        /// Unless radioPrivateId holds the placeholder, parses it as a number and returns the name
        /// of the first private contact with that PID; with no match or the placeholder, the
        /// placeholder comes back.
        /// </summary>
        public static object SoltevikGetVirtulaRadioPrivateName(IField self)
        {
            string privatename = "XXXXXXXXXXX";
            string szPrivateId = self.GetField("/root/ER/radioPrivateId").CPValue.ToString();

            if (szPrivateId != "XXXXXXXXXXX")
            {
                // Convert.ToInt64 throws FormatException for any non-numeric text other than the
                // exact placeholder.
                long rpid = Convert.ToInt64(szPrivateId);
                object pool = null;
                self.Document.IOCodePlugData("KEY_CNT", ref pool, false);
                ContactPool cnts = (pool as ContactPool);
                foreach(Contact cnt in cnts.AllPrivates)
                {
                    if (cnt.Pid == rpid)
                    {
                        privatename = cnt.Name;
                        break;
                    }
                }
            }

            return privatename;
        }
        #endregion

        #region "Additional Functions for Contact Page"
        /// <summary>
        /// Get the object containing all the contacts.
        /// </summary>
        /// <param name="self"></param>
        /// <returns>the ContactPool object</returns>
        private static ContactPool SoltevikGetContactPool(IField self)
        {
            // Every contact-page function gets the pool through this; the result is null when the
            // stored object is not a ContactPool, and callers dereference it without a check.
            object pool = null;
            self.Document.IOCodePlugData("KEY_CNT", ref pool, false);
            return pool as ContactPool;
        }

        /// <summary>
        /// Returns the constant 100000000 whatever the field is.
        /// </summary>
        public static object SoltevikGetValidPidStart(IField self)
        {
            return 100000000;
        }
        /// <summary>
        /// Returns the 64-bit value joined from startValidIdMsb and startValidIdLsw.
        /// </summary>
        public static object SoltevikGetValidPidEnd(IField self)
        {
            long fullPid = Convert.ToInt64(self.GetField("/root/ER/startValidIdMsb").CPValue) << 32
		                    | Convert.ToInt64(self.GetField("/root/ER/startValidIdLsw").CPValue);
            return fullPid;
        }
        /// <summary>
        /// Returns the PRIVATE enum value as an int.
        /// </summary>
        public static object SoltevikGetPrivateContactType(IField self)
        {
            return (int)CONTACT_TYPE.PRIVATE;
        }
        /// <summary>
        /// Returns how many more groups the private contact at this row can join: maxNumDefGrps
        /// minus its GrpCount, floored at 0. A maximum of 4 with GrpCount 1 gives 3, and GrpCount 6
        /// gives 0. With no contact at the index it returns 0.
        /// </summary>
        public static object SoltevikGetPrivateContactRefCount(IField self)
        {
            int iRefCount = 0;
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE, contactIndex);
            if (cnt != null)
            {
                int iNumberOfCntDefInGrps = Convert.ToInt32(self.GetField("/root/ER/maxNumDefGrps").CPValue);
                iRefCount = Math.Max(iNumberOfCntDefInGrps - (cnt as PrivateCnt).GrpCount, 0);
            }
            
            return iRefCount;
        }

        /// <summary>
        /// When pinLock is set the hopset comes from the pin through SoltevikCons.GetHopsetByPin,
        /// otherwise from the contact itself. The result is raised to at least 1, and 1 is returned
        /// when no contact exists at the row.
        /// </summary>
        public static object SoltevikGetPrivateContactHopset(IField self)
        {
            int iHopset = 1;
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE, contactIndex);
            if (cnt != null)
            {
                bool isPinLock = Convert.ToBoolean(GetCpValue(self, "/root/DY/Section2/pinLock"));
                if (isPinLock)
                {
                    int iPin = Convert.ToInt32(GetCpValue(self, "/root/DY/Section1/pin"));
                    iHopset = SoltevikCons.GetHopsetByPin(iPin, self);
                }
                else
                {
                    iHopset = cnt.HopSet;
                }
                iHopset = Math.Max(iHopset, 1);
            }
            return iHopset;
        }

        /// <summary>
        /// Writes the hopset onto the pooled contact; (int)value unboxes, so value must be a boxed
        /// int or an InvalidCastException is thrown. A row with no contact is ignored.
        /// </summary>
        public static void SoltevikSetPrivateContactHopset(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE, contactIndex);
            if (cnt != null)
            {
                cnt.HopSet = (int)value;
            }
        }

        /// <summary>
        /// Returns the contact's PID as a long, or 0 when there is no contact at the row.
        /// </summary>
        public static object SoltevikGetPrivateContactId(IField self)
        {
            long pid = 0;

            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE, contactIndex);
            if (cnt != null)
            {
                pid = cnt.Pid;
            }

            return pid;
        }
        /// <summary>
        /// Returns the sibling "pid" field's CPValue as text.
        /// </summary>
        public static object SoltevikGetPrivateContactStrpid(IField self)
        {
            return (self.Parent.GetChild("pid") as IRangeField).CPValue.ToString();
        }
        /// <summary>
        /// Convert.ToInt64 accepts both numeric strings and boxed numbers; a row with no contact is
        /// ignored.
        /// </summary>
        public static void SoltevikSetPrivateContactId(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE, contactIndex);
            if (cnt != null)
            {
                cnt.Pid = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// Returns the contact's name, or the "TPrivateName" key when there is no contact at the
        /// row.
        /// </summary>
        public static object SoltevikGetPrivateContactName(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            string szName = "TPrivateName";
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE, contactIndex);
            if (cnt != null)
            {
                szName = cnt.Name;
            }

            return szName;
        }
        /// <summary>
        /// Stores value.ToString() as the contact's name; a row with no contact is ignored.
        /// </summary>
        public static void SoltevikSetPrivateContactName(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE, contactIndex);
            if (cnt != null)
            {
                cnt.Name = value.ToString();
            }
        }

        /// <summary>
        /// Returns the PRIVATE_GROUP enum value as an int.
        /// </summary>
        public static object SoltevikGetPrivateGrpContactType(IField self)
        {
            return (int)CONTACT_TYPE.PRIVATE_GROUP;
        }

        /// <summary>
        /// Same pin-lock and clamp-to-1 logic as the private contact hopset, applied to a private
        /// group.
        /// </summary>
        public static object SoltevikGetPrivateGrpContactHopset(IField self)
        {
            int iHopset = 1;
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, contactIndex);
            if (cnt != null)
            {
                bool isPinLock = Convert.ToBoolean(GetCpValue(self, "/root/DY/Section2/pinLock"));
                if (isPinLock)
                {
                    int iPin = Convert.ToInt32(GetCpValue(self, "/root/DY/Section1/pin"));
                    iHopset = SoltevikCons.GetHopsetByPin(iPin, self);
                }
                else
                {
                    iHopset = cnt.HopSet;
                }
                iHopset = Math.Max(iHopset, 1);
            }

            return iHopset;
        }

        /// <summary>
        /// Writes the hopset onto the pooled private group; value must be a boxed int.
        /// </summary>
        public static void SoltevikSetPrivateGrpContactHopset(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, contactIndex);
            if (cnt != null)
            {
                cnt.HopSet = (int)value;
            }
        }

        /// <summary>
        /// Returns the group's name, or the "TGroupName" key when there is no group at the row.
        /// </summary>
        public static object SoltevikGetPrivateGrpContactName(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            string szName = "TGroupName";
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, contactIndex);
            if (cnt != null)
            {
                szName = cnt.Name;
            }

            return szName;
        }
        /// <summary>
        /// Stores value.ToString() as the group's name; a row with no group is ignored.
        /// </summary>
        public static void SoltevikSetPrivateGrpContactName(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, contactIndex);
            if (cnt != null)
            {
                cnt.Name = value.ToString();
            }
        }
        /// <summary>
        /// Returns the group's PID as a position in a sorted list. The list holds this group's PID
        /// plus every private contact PID, minus PIDs used by other private groups. With privates
        /// {5, 9, 12}, another group on 9 and this group on 12, the keys are {12, 5}, sorted to [5,
        /// 12], giving 1. With no group at the row it returns 0.
        /// </summary>
        public static object SoltevikGetPrivateGrpContactId(IField self)
        {
            int iPidIndex = 0;
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, contactIndex);
            if (cnt != null)
            {
                // The dictionary works as a set whose values are null; the ContainsKey checks keep
                // Add from throwing on duplicate PIDs.
                Dictionary<Int64, object> container = new Dictionary<Int64, object>();
                container.Add(cnt.Pid, null);
                foreach (Contact cntValue in cnts.AllPrivates)
                {
                    if (!container.ContainsKey(cntValue.Pid))
                    {
                        container.Add(cntValue.Pid, null);
                    }
                }
                
                foreach (PrivateGrpCnt cntValue in cnts.AllPrivateGrps)
                {
                    if (container.ContainsKey(cntValue.Pid))
                    {
                        // The group's own PID is never removed, so it is always in the list and
                        // the index loop stops on it.
                        if (cnt.Pid != cntValue.Pid)
                        {
                            container.Remove(cntValue.Pid);
                        }
                    }
                }
                List<Int64> pids = new List<Int64>(container.Keys);
                pids.Sort();
                foreach (Int64 pidValue in pids)
                {
                    if (cnt.Pid == pidValue)
                    {
                        break;
                    }
                    iPidIndex++;
                }
            }

            return iPidIndex;
        }
        /// <summary>
        /// The value argument is not read: the PID is parsed from the list field's selected choice
        /// text, so that text must be a decimal number or Int64.Parse throws.
        /// </summary>
        public static void SoltevikSetPrivateGrpContactId(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, contactIndex);
            if (cnt != null)
            {
                IListField field = self as IListField;
                String strPid = field.SelChoice;
                cnt.Pid = Int64.Parse(strPid);
            }
        }
        /// <summary>
        /// Returns the group's raw PID, or 0 when there is no group at the row.
        /// </summary>
        public static object SoltevikGetPrivateGrpContactPidValue(IField self)
        {
            long pid = 0;
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, contactIndex);
            if (cnt != null)
            {
                pid = cnt.Pid;
            }

            return pid;
        }
        /// <summary>
        /// Builds a string of '1' and '0' flags over the private contacts in the group's hopset
        /// bucket, where '1' means the group's members dictionary contains that private's name.
        /// Each flag is prepended, so the first private ends up rightmost: privates A, B, C with
        /// members {A} give "001".
        /// </summary>
        public static object SoltevikGetPrivateGrpContactMembers(IField self)
        {
            string strMembers = string.Empty;
            ContactPool cnts = SoltevikGetContactPool(self);
            PrivateGrpCnt cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, self.Cursor[self.Cursor.Length - 1]) as PrivateGrpCnt;
            if (cnt != null)
            {
                IList<Contact> privates = cnts.hopset2privates[cnt.HopSet];
                foreach (Contact privateValue in privates)
                {
                    if (cnt.members.ContainsKey(privateValue.Name))
                    {
                        strMembers = "1" + strMembers;
                    }
                    else
                    {
                        strMembers = "0" + strMembers;
                    }
                }
            }

            return strMembers;
        }
        /// <summary>
        /// For each private in the group's hopset bucket, inserts "3" at the front when its PID
        /// equals the radio's private ID and "0" otherwise, then joins them with '^'. Privates P1
        /// and P2, with P2 being the radio, give "3^0". If radioPrivateId does not parse, no
        /// private is compared against anything but 0.
        /// </summary>
        public static object SoltevikGetPrivateGrpMemberType(IField self)
        {
            string strMembers = string.Empty;
            ContactPool cnts = SoltevikGetContactPool(self);
            PrivateGrpCnt cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, self.Cursor[self.Cursor.Length - 1]) as PrivateGrpCnt;
            if (cnt != null)
            {
                string privatePid = self.GetField("/root/ER/radioPrivateId").CPValue.ToString();
                long iPrivatePid = 0;
                long.TryParse(privatePid, out iPrivatePid);
                List<string> members = new List<string>();
                IList<Contact> privates = cnts.hopset2privates[cnt.HopSet];
                foreach (Contact privateValue in privates)
                {
                    members.Insert(0, (privateValue.Pid == iPrivatePid) ? "3" : "0");
                }
                strMembers = string.Join("^", members);
            }

            return strMembers;
        }
        /// <summary>
        /// Returns "3" when the sibling pid equals the radio's private ID and "0" otherwise,
        /// including when radioPrivateId is not numeric, such as the placeholder.
        /// </summary>
        public static object SoltevikGetPrivateContactStrType(IField self)
        {
            string memberType = "0";
            long iPrivatePid = 0;
            bool ret = long.TryParse(self.GetField("/root/ER/radioPrivateId").CPValue.ToString(), out iPrivatePid);
            if (ret)
            {
                long pid = Convert.ToInt64((self.Parent.GetChild("pid") as IRangeField).CPValue);
                if (pid == iPrivatePid)
                {
                    memberType = "3";
                }
            }
           
            return memberType;
        }
        /// <summary>
        /// Get the member status of the current private group contact.
        /// </summary>
        /// <param name="self"></param>
        /// <returns>A array of status in a string, where each element represents the number of group contacts that the private contact can be added to.</returns>
        public static object SoltevikGetMemberStatus(IField self)
        {
            // Each private in the group's hopset bucket contributes maxNumDefGrps minus its
            // GrpCount, prepended with a '^' and then trimmed. Unlike the ref count, the value is
            // not floored, so it can go negative. With a maximum of 4 and GrpCounts 1 then 4, the
            // result is "0^3", in the same right-to-left order as the members string.
            string strStatus = string.Empty;
            ContactPool cnts = SoltevikGetContactPool(self);
            PrivateGrpCnt curCnt = cnts.QueryContactByIndex(CONTACT_TYPE.PRIVATE_GROUP, self.Cursor[self.Cursor.Length - 1]) as PrivateGrpCnt;
            if (curCnt != null)
            {
                IList<Contact> privates = cnts.hopset2privates[curCnt.HopSet];
                int maxNumDefGrps = Convert.ToInt32(self.GetField("/root/ER/maxNumDefGrps").CPValue);
                foreach(Contact cnt in privates)
                {
                    strStatus = (maxNumDefGrps - (cnt as PrivateCnt).GrpCount).ToString() + '^' + strStatus;
                }
                strStatus = strStatus.TrimEnd('^');
            }

            return strStatus;
        }
        /// <summary>
        /// Returns the stored type of the public contact at the row as an int, falling back to
        /// PUBLIC when there is none.
        /// </summary>
        public static object SoltevikGetPublicGrpContactType(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PUBLIC, contactIndex);
            if (cnt != null)
            {
                return (int)cnt.Type;
            }
            return (int)CONTACT_TYPE.PUBLIC;
        }
        /// <summary>
        /// Overwrites the pooled contact's Type with the converted value; a row with no contact is
        /// ignored.
        /// </summary>
        public static void SoltevikSetPublicGrpContactType(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PUBLIC, contactIndex);
            if (cnt != null)
            {
                cnt.Type = (CONTACT_TYPE)Convert.ToInt32(value);
            }
        }
        /// <summary>
        /// Same pin-lock and clamp-to-1 logic as the private hopsets, applied to a public contact.
        /// </summary>
        public static object SoltevikGetPublicGrpContactHopset(IField self)
        {
            int iHopset = 1;
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PUBLIC, contactIndex);
            if (cnt != null)
            {
                bool isPinLock = Convert.ToBoolean(GetCpValue(self, "/root/DY/Section2/pinLock"));
                if (isPinLock)
                {
                    int iPin = Convert.ToInt32(GetCpValue(self, "/root/DY/Section1/pin"));
                    iHopset = SoltevikCons.GetHopsetByPin(iPin, self);
                }
                else
                {
                    iHopset = cnt.HopSet;
                }
                iHopset = Math.Max(iHopset, 1);
            }

            return iHopset;
        }

        /// <summary>
        /// Writes the hopset onto the pooled public contact; value must be a boxed int.
        /// </summary>
        public static void SoltevikSetPublicGrpContactHopset(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PUBLIC, contactIndex);
            if (cnt != null)
            {
                cnt.HopSet = (int)value;
            }
        }

        /// <summary>
        /// Returns the contact's name, or the "TPublicName" key when there is no contact at the
        /// row.
        /// </summary>
        public static object SoltevikGetPublicGrpContactName(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            string szName = "TPublicName";
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PUBLIC, contactIndex);
            if (cnt != null)
            {
                szName = cnt.Name;
            }

            return szName;
        }
        /// <summary>
        /// Stores value.ToString() as the public contact's name; a row with no contact is ignored.
        /// </summary>
        public static void SoltevikSetPublicGrpContactName(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int contactIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PUBLIC, contactIndex);
            if (cnt != null)
            {
                cnt.Name = value.ToString();
            }
        }
        /// <summary>
        /// Get the control value in the property panel.
        /// </summary>
        /// <param name="strFullPath">Full path of the control to retrieve.</param>
        /// <returns>The control value.</returns>
        private static object GetCpValue(IField self, string strFullPath)
        {
            // GetField must find the path, since its CPValue is read directly.
            return self.GetField(strFullPath).CPValue;
        }
        /// <summary>
        /// Reverse calculate the ID index value according to the groups startid.
        /// For public groups, the current group's ID is the startID minus the index value.
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static object SoltevikGetPublicGrpContactId(IField self)
        {
            // Returns the offset of the contact's PID below a start ID. Rows under 20 with a pin
            // above 0 use the van start lowered by 20 per block index from the pin; other rows use
            // the public group start. Rows at or past maxPubGroups, or with no contact, give 0.
            ContactPool cnts = SoltevikGetContactPool(self);
            int iCntIndex = self.Cursor[self.Cursor.Length - 1];
            int placeHolderIndex = 0;
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PUBLIC, iCntIndex);
            if (cnt != null)
            {
                Int64 startPublicVan = Convert.ToInt64(GetCpValue(self, "/root/ER/startPublicVanGrpIdMsb")) << 32
			                    | Convert.ToInt64(GetCpValue(self, "/root/ER/startPublicVanGrpIdLsw"));
                Int64 startPublicGrp = Convert.ToInt64(GetCpValue(self, "/root/ER/startPublicGrpIdMsb")) << 32
			                    | Convert.ToInt64(GetCpValue(self, "/root/ER/startPublicGrpIdLsw"));
                int iCurPin = Convert.ToInt32(GetCpValue(self, "/root/DY/Section1/pin"));

                int iMaxNoOfPublicGrps = Convert.ToInt32(GetCpValue(self, "/root/ER/maxPubGroups"));
                if (iCntIndex < iMaxNoOfPublicGrps)
                {
                    if (iCntIndex < 20 && iCurPin > 0)
                    {
                        int iOffsetIndex = SoltevikCons.GetBlockIndexByPin(iCurPin, self);
                        // With a van start of 1000 and block index 2 the base becomes 960, so a
                        // PID of 955 gives 5.
                        startPublicVan -= iOffsetIndex * 20;
                        // The difference is cast to int, so only offsets within int range come
                        // back unchanged.
                        placeHolderIndex = (int)(startPublicVan - cnt.Pid);
                    }
                    else
                    {
                        placeHolderIndex = (int)(startPublicGrp - cnt.Pid);
                    }
                }
            }

            return placeHolderIndex;
        }
        /// <summary>
        /// Inverse of the getter: PID = base minus the index parsed from value, with the same
        /// van/group base choice. A base of 960 and value "5" give PID 955. Rows here are limited
        /// by numOfPublic rather than maxPubGroups, and int.Parse throws on non-numeric text.
        /// </summary>
        public static void SoltevikSetPublicGrpContactId(IField self, object value)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int iCntIndex = self.Cursor[self.Cursor.Length - 1];
            Contact cnt = cnts.QueryContactByIndex(CONTACT_TYPE.PUBLIC, iCntIndex);
            if (cnt != null)
            {
                Int64 startPublicVan = ((self.GetField("/root/ER/startPublicVanGrpIdMsb") as IRangeField).Value << 32) 
                    | (self.GetField("/root/ER/startPublicVanGrpIdLsw") as IRangeField).Value;
                Int64 startPublicGrp = ((self.GetField("/root/ER/startPublicGrpIdMsb") as IRangeField).Value << 32) 
                    | (self.GetField("/root/ER/startPublicGrpIdLsw") as IRangeField).Value;
                // The pin is read as the text value of a string field and converted.
                int curPin = Convert.ToInt32((self.GetField("/root/DY/Section1/pin") as IStrField).Value);
                int iPublicNum = (int)(self.GetField("/root/CT/numOfPublic") as IRangeField).Value;

                int iIndex = int.Parse(value.ToString());
                if (iCntIndex < iPublicNum)
                {
                    if (iCntIndex < 20 && curPin > 0)
                    {
                        int iOffsetIndex = SoltevikCons.GetBlockIndexByPin(curPin, self);
                        startPublicVan -= iOffsetIndex * 20;
                        cnt.Pid = startPublicVan -  iIndex;
                    }
                    else
                    {
                        cnt.Pid = startPublicGrp - iIndex;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the number of private contacts in the pool.
        /// </summary>
        public static object SoltevikGetPrivateContactNum(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            return cnts.AllPrivates.Count;
        }
        /// <summary>
        /// Returns the number of private groups in the pool.
        /// </summary>
        public static object SoltevikGetPrivateGrpContactNum(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            return cnts.AllPrivateGrps.Count;
        }
        /// <summary>
        /// Returns the number of public contacts in the pool.
        /// </summary>
        public static object SoltevikGetPublicGrpContactNum(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            return cnts.AllPublicGrps.Count;
        }
        /// <summary>
        /// Adding a private group needs a free contact slot, fewer groups than private contacts,
        /// and fewer groups than maxPrivGroups. Below maxNumDefGrps groups that is enough;
        /// otherwise at least one private contact row must show a positive refCount.
        /// </summary>
        public static object VanuatuGetAddPrivateGroupEn(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int iCountOfPrivates = cnts.CountOfPrivateCnts;
            int iCountOfPrivateGrps = cnts.CountOfPrivateGrpCnts;
            int iCountOfPublic = cnts.CountOfPublicCnts;

            int iTotalNoOfCnts = Convert.ToInt32(GetCpValue(self, "/root/ER/maxContacts"));
            int iTotalNoOfPrivateGrps = Convert.ToInt32(GetCpValue(self, "/root/ER/maxPrivGroups"));
            // With maxContacts 50, 10 privates, 2 groups and 20 public contacts, 18 slots are
            // free, and 2 < 10 allows the add if maxPrivGroups is above 2.
            bool enableAdd = (iTotalNoOfCnts - iCountOfPrivates - iCountOfPrivateGrps - iCountOfPublic) > 0
                                && iCountOfPrivateGrps < iCountOfPrivates
                                && iCountOfPrivateGrps < iTotalNoOfPrivateGrps;

            if (!enableAdd)
            {
                return enableAdd;
            }

            int iNumberOfCntDefInGrps = Convert.ToInt32(self.GetField("/root/ER/maxNumDefGrps").CPValue);
            if (iCountOfPrivateGrps < iNumberOfCntDefInGrps)
            {
                return iCountOfPrivateGrps < iCountOfPrivates;
            }

            //add a check to see if there is any private contacts with the refcount > 0
            IRecSet set = self.GetSet("/root/CT/PrivateContacts") as IRecSet;
            enableAdd = false;
            // Scans only the first iCountOfPrivates rows and stops at the first positive refCount.
            for (int i = 0; i < iCountOfPrivates; ++i)
            {
                if (Convert.ToInt32((set[i, "refCount"].CPValue)) > 0)
                {
                    enableAdd = true;
                    break;
                }
            }

            return enableAdd;
        }
        /// <summary>
        /// Deleting a private group is enabled whenever at least one exists.
        /// </summary>
        public static object VanuatuGetDelPrivateGroupEn(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            return cnts.CountOfPrivateGrpCnts > 0;
        }
        /// <summary>
        /// Adding a public group needs a free contact slot and fewer than maxPubGroups public
        /// contacts. After that, pin 0 caps the count at publicGrpListSize and a nonzero pin allows
        /// 20 more; a list size of 10, pin 3 and 25 public contacts give 25 &lt; 30, so true.
        /// </summary>
        public static object VanuatuGetAddPublicGroupEn(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int iNumOfPrivates = cnts.CountOfPrivateCnts;
            int iNumOfPrivateGrps = cnts.CountOfPrivateGrpCnts;
            int iNumOfPublic = cnts.CountOfPublicCnts;

            int iTotalCount = Convert.ToInt32(GetCpValue(self, "/root/ER/maxContacts"));
            int iMaxNoOfPublicGrps = Convert.ToInt32(GetCpValue(self, "/root/ER/maxPubGroups"));
            bool enableAdd = (iTotalCount - iNumOfPrivates - iNumOfPrivateGrps - iNumOfPublic) > 0 && iNumOfPublic < iMaxNoOfPublicGrps;
            if (enableAdd)
            {
                int iPin = Convert.ToInt32(GetCpValue(self, "/root/DY/Section1/pin"));
                int iMaxNumPubGroup = Convert.ToInt32(GetCpValue(self, "/root/ER/publicGrpListSize"));
                if (iPin == 0)
                {
                    enableAdd = (iNumOfPublic < iMaxNumPubGroup);
                }
                else
                {
                    enableAdd = (iNumOfPublic < iMaxNumPubGroup + 20);
                }
                
            }

            return enableAdd;
        }
        /// <summary>
        /// Deleting is enabled only above 20 public contacts, so this check never allows the count
        /// to drop below 20.
        /// </summary>
        public static object VanuatuGetDelPublicGroupEn(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int iCountOfPublic = cnts.CountOfPublicCnts;
            return iCountOfPublic > 20;
        }
        /// <summary>
        /// Adding a private contact needs only one free slot under maxContacts across all three
        /// contact kinds.
        /// </summary>
        public static object VanuatuGetAddPrivateEn(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int iCountOfPrivates = cnts.CountOfPrivateCnts;
            int iCountOfPrivateGrps = cnts.CountOfPrivateGrpCnts;
            int iCountOfPublic = cnts.CountOfPublicCnts;

            int iTotalCount = Convert.ToInt32(GetCpValue(self, "/root/ER/maxContacts"));

            return (iTotalCount - iCountOfPrivates - iCountOfPrivateGrps - iCountOfPublic) > 0;
        }
        /// <summary>
        /// Deleting a private contact is enabled whenever at least one exists.
        /// </summary>
        public static object VanuatuGetDelPrivateEn(IField self)
        {
            ContactPool cnts = SoltevikGetContactPool(self);
            int iCountOfPrivate = cnts.CountOfPrivateCnts;
            return iCountOfPrivate > 0;
        }
        #endregion
    }
}
