/*
 * Routes named events to listener delegates. on() appends a listener to the list kept under a
 * name. emit() calls that name's listeners in the order they were added, passing all arguments as
 * one array.
 */
namespace vs.com.galretro.dds.util.wcf.events
{
    using System.Collections.Generic;

    /// <summary>
    /// 事件的監聽者
    /// </summary>
    /// <param name="EventArgs">事件的參數</param>
    /// <returns>處理的結果</returns>
    public delegate int WCFEventListener(object[] EventArgs);

    /// <summary>
    /// 事件的發送者
    /// </summary>
    public class WCFEventEmitter
    {
        private readonly Dictionary<string, List<WCFEventListener>> m_listeners =
            new Dictionary<string, List<WCFEventListener>>();

        /// <summary>
        /// 註冊事件的監聽者
        /// </summary>
        public void on(string name, WCFEventListener listener)
        {
            if (!m_listeners.ContainsKey(name))
                m_listeners[name] = new List<WCFEventListener>();
            // Duplicates aren't checked, so a listener added twice runs twice on each emit.
            m_listeners[name].Add(listener);
        }

        /// <summary>
        /// 發送事件給其監聽者
        /// </summary>
        public void emit(string name, params object[] args)
        {
            // An unregistered name returns quietly instead of raising KeyNotFoundException.
            if (!m_listeners.ContainsKey(name))
                return;
            foreach (WCFEventListener listener in m_listeners[name])
                listener(args);
        }
    }
}
