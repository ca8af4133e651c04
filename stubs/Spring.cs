// Stand-in for Spring.NET (Spring.Core is not served here): a context that creates the objects whose types
// the host's configuration names in its "spring" section (key: object id, value: type name).
namespace Spring.Context
{
    /// <summary>
    /// An application context.
    /// </summary>
    public interface IApplicationContext
    {
        /// <summary>the object under the id, or the default of T when it is no T</summary>
        T GetObject<T>(string id);
    }
}

namespace Spring.Context.Support
{
    using System;
    using System.Collections.Specialized;
    using System.Configuration;
    using Spring.Objects.Factory;

    /// <summary>
    /// Holds the host's context.
    /// </summary>
    public static class ContextRegistry
    {
        private static readonly IApplicationContext s_context = new ConfigurationContext();

        /// <summary>the host's context</summary>
        public static IApplicationContext GetContext() { return s_context; }

        private class ConfigurationContext : IApplicationContext
        {
            public T GetObject<T>(string id)
            {
                var objects = ConfigurationManager.GetSection("spring") as NameValueCollection;
                string typeName = objects == null ? null : objects[id];
                try
                {
                    object o = Activator.CreateInstance(Type.GetType(typeName, true));
                    return o is T ? (T)o : default(T);
                }
                catch (Exception e)
                {
                    throw new ObjectCreationException("can't create object '" + id + "' of type '" + typeName + "'", e);
                }
            }
        }
    }
}

namespace Spring.Objects.Factory
{
    using System;

    /// <summary>
    /// Thrown when the context can't create an object.
    /// </summary>
    public class ObjectCreationException : Exception
    {
        /// <summary>constructor</summary>
        public ObjectCreationException(string message, Exception inner) : base(message, inner) { }
    }
}
