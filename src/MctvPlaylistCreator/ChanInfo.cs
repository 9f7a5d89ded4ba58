/*
 * Mutable record of one channel's number, group, IP address string and name, each kept in a
 * private field behind an unchecked property.
 */
namespace MctvPlaylistCreator
{
    public class ChanInfo
    {
        private int chanNum;
        private string group;
        private string ip;
        private string name;

        /// <summary>
        /// Stores the four values exactly as given, in the order number, group, address, name.
        /// </summary>
        public ChanInfo(int num, string grp, string ipaddr, string ChanName)
        {
            chanNum = num;
            group = grp;
            ip = ipaddr;
            name = ChanName;
        }

        public int ChanNum
        {
            get { return chanNum; }
            set { chanNum = value; }
        }

        public string Group
        {
            get { return group; }
            set { group = value; }
        }

        public string Ip
        {
            get { return ip; }
            set { ip = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
