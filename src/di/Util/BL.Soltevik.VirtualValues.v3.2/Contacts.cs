using System.Collections.Generic;
namespace BL.Soltevik.Contacts
{
    /// <summary>
    /// The tests read these numbers back from the type fields: 1 private, 2 private group, 3
    /// public.
    /// </summary>
    public enum CONTACT_TYPE
    {
        UNKNOWN = 0,
        PRIVATE = 1,
        PRIVATE_GROUP = 2,
        PUBLIC = 3
    }
    public class Contact
    {
        public string Name { get; set; }
        public long Pid { get; set; }
        public int HopSet { get; set; }
        public CONTACT_TYPE Type { get; set; }
    }
    public class PrivateCnt : Contact
    {
        /// <summary>The number of private groups that hold this contact.</summary>
        public int GrpCount { get; set; }
    }
    public class PrivateGrpCnt : Contact
    {
        /// <summary>The member contacts, keyed by name.</summary>
        public Dictionary<string, Contact> members = new Dictionary<string, Contact>();
    }
    public class ContactPool
    {
        public List<Contact> AllPublicGrps { get; } = new List<Contact>();
        public List<Contact> AllPrivateGrps { get; } = new List<Contact>();
        public List<Contact> AllPrivates { get; } = new List<Contact>();
        /// <summary>
        /// Counts read the lists live, so removing entries changes them at once.
        /// </summary>
        public int CountOfPublicCnts => AllPublicGrps.Count;
        public int CountOfPrivateGrpCnts => AllPrivateGrps.Count;
        public int CountOfPrivateCnts => AllPrivates.Count;
        /// <summary>
        /// The private contacts grouped by hopset, in list order.
        /// </summary>
        public Dictionary<int, List<Contact>> hopset2privates
        {
            // Built anew on each read from AllPrivates, so edits to the returned dictionary are
            // not kept. Hopsets 1, 2, 1 give {1: [first, third], 2: [second]}.
            get
            {
                Dictionary<int, List<Contact>> groups = new Dictionary<int, List<Contact>>();
                foreach (Contact cnt in AllPrivates)
                {
                    if (!groups.ContainsKey(cnt.HopSet))
                    {
                        groups.Add(cnt.HopSet, new List<Contact>());
                    }
                    groups[cnt.HopSet].Add(cnt);
                }
                return groups;
            }
        }
        /// <summary>
        /// Get the contact at the index of the list of that type.
        /// </summary>
        /// <returns>the contact, or null when the index is outside the list</returns>
        public Contact QueryContactByIndex(CONTACT_TYPE type, int index)
        {
            List<Contact> cnts = null;
            if (CONTACT_TYPE.PUBLIC == type)
            {
                cnts = AllPublicGrps;
            }
            else if (CONTACT_TYPE.PRIVATE_GROUP == type)
            {
                cnts = AllPrivateGrps;
            }
            else if (CONTACT_TYPE.PRIVATE == type)
            {
                cnts = AllPrivates;
            }
            // UNKNOWN leaves cnts null, so it gives null just like an out-of-range index.
            if (cnts == null || index < 0 || index >= cnts.Count)
            {
                return null;
            }
            return cnts[index];
        }
    }
}
