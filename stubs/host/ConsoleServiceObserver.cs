// Stand-in for the host's observer of the WCF module (an object of the host's Spring context): prints what it is told.
// It is compiled into the example host, since it implements the module's IWCFServiceObserver.
namespace vs.com.dalbero.easbg.easbu.dci.ped.impl
{
    using System;
    using vs.com.galretro.dds.util.wcf.itf;

    /// <summary>
    /// Prints the address of each service that opens.
    /// </summary>
    public class ConsoleServiceObserver : IWCFServiceObserver
    {
        /// <inheritdoc/>
        public void onServiceOpened(string metaAddress)
        {
            Console.WriteLine("ConsoleServiceObserver.onServiceOpened(): meta-address = {0}", metaAddress);
        }
    }
}
