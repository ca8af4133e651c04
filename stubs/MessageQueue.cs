// Stand-in for MSMQ (a Windows server; Mono's System.Messaging throws NotImplementedException):
// each queue is a folder under msmq/ beside the program, so that it outlives the process.
namespace System.Messaging
{
    using System.IO;

    /// <summary>
    /// A message queue.
    /// </summary>
    public class MessageQueue : System.ComponentModel.Component
    {
        private static readonly string s_root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "msmq");

        private MessageQueue(string path)
        {
            FormatName = "DIRECT=OS:" + path;
        }

        /// <summary>the name that addresses the queue</summary>
        public string FormatName { get; private set; }

        /// <summary>whether a queue exists at the path</summary>
        public static bool Exists(string path) { return Directory.Exists(Folder(path)); }

        /// <summary>creates a queue at the path</summary>
        public static MessageQueue Create(string path, bool transactional)
        {
            string folder = Folder(path);
            Directory.CreateDirectory(folder);
            if (transactional)
                File.WriteAllText(Path.Combine(folder, "transactional"), "");
            return new MessageQueue(path);
        }

        /// <summary>deletes the queue at the path</summary>
        public static void Delete(string path) { Directory.Delete(Folder(path), true); }

        private static string Folder(string path) { return Path.Combine(s_root, Uri.EscapeDataString(path)); }
    }
}
