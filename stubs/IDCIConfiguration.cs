// Stand-in for the DCI host framework's configuration (no registry serves it): the interface and the host's implementation.
namespace vs.com.dalbero.gdsbg.easbu.dci.ped.itf
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The host's configuration of an eas program.
    /// </summary>
    public interface IDCIConfiguration
    {
        /// <summary>the global parameters</summary>
        IDictionary<string, object> GlobalParamMap { get; }

        /// <summary>
        /// Compares the parameter, read as T (defaultValue when it is absent), with value: 0 when they are equal.
        /// </summary>
        int compareGlobalParam<T>(string key, T value, T defaultValue);
    }

    /// <summary>
    /// The host's configuration, built from its parameters.
    /// </summary>
    public class DCIConfiguration : IDCIConfiguration
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="globalParamMap">the global parameters</param>
        public DCIConfiguration(IDictionary<string, object> globalParamMap)
        {
            GlobalParamMap = globalParamMap;
        }

        /// <inheritdoc/>
        public IDictionary<string, object> GlobalParamMap { get; private set; }

        /// <inheritdoc/>
        public int compareGlobalParam<T>(string key, T value, T defaultValue)
        {
            T param = GlobalParamMap.ContainsKey(key)
                ? (T)Convert.ChangeType(GlobalParamMap[key], typeof(T))
                : defaultValue;
            return Comparer<T>.Default.Compare(param, value);
        }
    }
}
