/*
 * Pairs a display name with an integer index; both are set by the constructor and stay changeable
 * through properties that do no checking.
 */
using System;

namespace MctvPlaylistCreator
{
    class ComboBoxItem
    {
        private string name;
        private int index;

        public ComboBoxItem(string name, int index)
        {
            this.name = name;
            this.index = index;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
    }
}
