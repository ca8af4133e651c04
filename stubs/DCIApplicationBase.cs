// Stand-in for the DCI host framework's application base (no registry serves it): the part of it that EntryPoint calls.
namespace vs.com.dalbero.easbg.easbu.dci.ped.impl
{
    using System;
    using vs.com.dalbero.easbg.easbu.dci.ped.itf;
    using vs.com.dalbero.gdsbg.easbu.dci.ped.itf;

    /// <summary>
    /// Base of an eas program that the DCI host loads: init(), start() on a thread of its own, stop().
    /// </summary>
    public abstract class DCIApplicationBase
    {
        private readonly IDCILog m_log;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="idcic">the host's configuration</param>
        /// <param name="idcil">the host's log</param>
        protected DCIApplicationBase(IDCIConfiguration idcic, IDCILog idcil)
        {
            m_log = idcil;
        }

        /// <summary>true once stop() has run</summary>
        public bool IsStopped { get; private set; }

        /// <summary>true while the program is being disposed</summary>
        public bool IsTaskDisposing { get; set; }

        /// <summary>called by the host before start()</summary>
        public virtual bool init() { return true; }

        /// <summary>called by the host on a thread of its own</summary>
        public virtual bool start() { return true; }

        /// <summary>called by the host to stop the program</summary>
        public virtual void stop() { IsStopped = true; }

        /// <summary>writes a line to the host's log</summary>
        public void log(int level, string message) { m_log.log(level, message); }
    }

    /// <summary>
    /// The host's liveness watch; this stand-in host has no watchdog to tell.
    /// </summary>
    public static class DCIProcessLife
    {
        /// <summary>tells the host that the program is alive</summary>
        public static void onHeartBeating() { }
    }

    /// <summary>
    /// The host's log, written to the console.
    /// </summary>
    public class DCIConsoleLog : IDCILog
    {
        /// <inheritdoc/>
        public void log(int level, string message) { Console.WriteLine("LOG[{0}]: {1}", level, message); }
    }
}
