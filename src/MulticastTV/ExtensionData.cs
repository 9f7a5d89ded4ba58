/*
 * Carries one track's values while the XSPF import collects them before adding a row.
 */
namespace MulticastTV {
    class ExtensionData {
        public int num;
        public bool hasChanNumInfo;
        public string group = "";
        public string lang = "";
        public string epgid = "";
        public string logo = "";
    }
}
