// Stand-in for the DCI host framework's SOAP header (no registry serves it).
namespace vs.com.dalbero.gdsbg.easbu.dci.ped.helper
{
    /// <summary>
    /// A header that the host carries as JSON in a SOAP header.
    /// </summary>
    public class DCISoapHeader2
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="stamp">what the header carries</param>
        public DCISoapHeader2(string stamp)
        {
            Stamp = stamp;
        }

        /// <summary>what the header carries</summary>
        public string Stamp { get; set; }
    }
}
