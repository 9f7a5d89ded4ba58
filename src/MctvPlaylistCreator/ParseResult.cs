/*
 * Carries the outcome for one stream as plain settable properties: a data-received flag, address
 * and name strings, a first audio language, a stream type and video codec from UdpSourceTSParser,
 * table flags, a CA descriptor flag and SD, HD and UHD flags. Nothing checks the values, so the
 * three resolution flags are independent and may all be true or all false.
 */
using UdpSourceTSParser;

namespace MctvPlaylistCreator
{
    public class ParseResult
    {
        private bool dataReceived;
        /// <summary>
        /// The string fields start empty rather than null, so readers see an empty string until a
        /// setter assigns something else.
        /// </summary>
        private string ipPort = "";
        private string name = "";
        private string firstAudLang = "";
        private TS_TYPE ts_type;
        private bool sdt_found;
        private bool nit_found;
        private bool eit_found;
        private bool cat_found;
        private bool ca_desc_available;
        private bool is_hd;
        private bool is_uhd;
        private bool is_sd;
        private VidCodec vid_codec;

        /// <summary>
        /// Assigns nothing, so every flag starts false and ts_type and vid_codec hold their type's
        /// default value until set.
        /// </summary>
        public ParseResult()
        {
        }

        public bool DataReceived
        {
            get { return dataReceived; }
            set { dataReceived = value; }
        }

        public string IpPort
        {
            get { return ipPort; }
            set { ipPort = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string FirstAudLang
        {
            get { return firstAudLang; }
            set { firstAudLang = value; }
        }

        public TS_TYPE TS_Type
        {
            get { return ts_type; }
            set { ts_type = value; }
        }

        public bool SDT_found
        {
            get { return sdt_found; }
            set { sdt_found = value; }
        }

        public bool NIT_found
        {
            get { return nit_found; }
            set { nit_found = value; }
        }

        public bool EIT_found
        {
            get { return eit_found; }
            set { eit_found = value; }
        }

        public VidCodec Vid_Codec
        {
            get { return vid_codec; }
            set { vid_codec = value; }
        }

        public bool is_SD
        {
            get { return is_sd; }
            set { is_sd = value; }
        }

        public bool is_HD
        {
            get { return is_hd; }
            set { is_hd = value; }
        }

        public bool is_UHD
        {
            get { return is_uhd; }
            set { is_uhd = value; }
        }

        public bool CAT_found
        {
            get { return cat_found; }
            set { cat_found = value; }
        }

        public bool CA_desc_available
        {
            get { return ca_desc_available; }
            set { ca_desc_available = value; }
        }
    }
}
