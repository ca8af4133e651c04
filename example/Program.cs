/*
 * Merges App.config appSettings with command-line key=value pairs, which override them, into the
 * host's parameter map. It then runs EntryPoint as the DCI host would: init(), start() on a thread
 * of its own, and stop() once Enter is read.
 */
namespace example
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Threading;
    using vs.com.dalbero.easbg.easbu.dci.ped.impl;
    using vs.com.dalbero.gdsbg.easbu.dci.ped.itf;
    using vs.com.galretro.dds.util.wcf;

    /// <summary>
    /// The host's part: loads the WCF module, starts it, and stops it on Enter.
    /// </summary>
    public static class Program
    {
        /// <param name="args">key=value parameters, over the App.config's appSettings</param>
        public static void Main(string[] args)
        {
            var map = new Dictionary<string, object>();
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
                map[key] = ConfigurationManager.AppSettings[key];
            foreach (string arg in args)
            {
                // Splitting into at most two parts keeps later '=' in the value, so "a=b=c" gives
                // key "a" and value "b=c". An argument with no '=' gets "".
                string[] kv = arg.Split(new[] { '=' }, 2);
                map[kv[0]] = kv.Length > 1 ? kv[1] : "";
            }

            var program = new EntryPoint(new DCIConfiguration(map), new DCIConsoleLog());
            program.init();
            var thread = new Thread(() => program.start());
            thread.Start();
            Console.ReadLine();
            program.stop();
            // Waits for start() to return after stop().
            thread.Join();
        }
    }
}
