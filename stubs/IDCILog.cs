// Stand-in for the DCI host framework's log interface (no registry serves it).
namespace vs.com.dalbero.easbg.easbu.dci.ped.itf
{
    /// <summary>
    /// The host's log.
    /// </summary>
    public interface IDCILog
    {
        /// <summary>writes a message at a level</summary>
        void log(int level, string message);
    }
}
