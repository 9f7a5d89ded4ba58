/*
 * Collects the channel numbers, as strings, that belong to one group name; the name is fixed at
 * construction and the list is exposed live, so callers may add through Channels directly.
 */
using System.Collections.Generic;

namespace MulticastTV
{
    public class Node
    {
        private string group;
        private List<string> channels;

        public Node(string grp)
        {
            group = grp;
            channels = new List<string>();
        }

        public string Group
        {
            get { return group; }
        }

        public List<string> Channels
        {
            get { return channels; }
        }

        public void AddChannels(string ch)
        {
            channels.Add(ch);
        }
    }
}
