using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using vs.com.dalbero.easbg.easbu.dci.ped.impl;
using vs.com.dalbero.gdsbg.easbu.dci.ped.itf;
using vs.com.galretro.dds.util.wcf;
using vs.com.galretro.dds.util.wcf.itf;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Does the host's part, as the example host does: EntryPoint with the host's configuration, init(), start() on a
    /// thread, stop(); and keeps what the module prints.
    /// </summary>
    public sealed class Host : IDisposable
    {
        private readonly StringWriter m_out = new StringWriter();
        private readonly TextWriter m_console = Console.Out;
        private readonly Thread m_thread;
        public readonly EntryPoint Program;
        public Exception StartError;

        public Host(params string[] parameters)
        {
            Console.SetOut(m_out);
            Program = new EntryPoint(
                new DCIConfiguration(parameters.Select(p => p.Split('=')).ToDictionary(kv => kv[0], kv => (object)kv[1])),
                new DCIConsoleLog());
            Program.init();
            m_thread = new Thread(() => { try { Program.start(); } catch (Exception e) { StartError = e; } });
            m_thread.Start();
            WaitFor("WCF module is started.", () => !m_thread.IsAlive);
        }

        /// <summary>what the module has printed</summary>
        public string Output { get { lock (Console.Out) return m_out.ToString(); } }

        /// <summary>waits until the module has printed the text, or done is true</summary>
        public void WaitFor(string text, Func<bool> done = null)
        {
            for (int i = 0; i < 300 && !Output.Contains(text) && (done == null || !done()); i++)
                Thread.Sleep(50);
        }

        /// <summary>stops the module; true when start() has returned</summary>
        public bool Stop()
        {
            Program.stop();
            return m_thread.Join(10000);
        }

        public void Dispose()
        {
            Stop();
            Console.SetOut(m_console);
        }

        /// <summary>a client channel, on the binding the address's scheme names</summary>
        public static T Channel<T>(string address, object callback = null, IEndpointBehavior behavior = null)
        {
            Binding binding = address.StartsWith("http") ? (Binding)new BasicHttpBinding() : new NetTcpBinding(SecurityMode.None);
            var factory = callback == null
                ? new ChannelFactory<T>(binding, address)
                : new DuplexChannelFactory<T>(new InstanceContext(callback), binding, address);
            if (behavior != null)
                factory.Endpoint.Behaviors.Add(behavior);
            return factory.CreateChannel();
        }
    }

    /// <summary>
    /// Keeps the results that the calculators call back with.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class Results : ICalculatorCB, IDuplexCalculatorCallback
    {
        public readonly BlockingCollection<double> Received = new BlockingCollection<double>();

        public void DisplayResult1(double x, double y, double result) { Received.Add(result); }

        public void DisplayResult(double x, double y, double result) { Received.Add(result); }

        public double Next()
        {
            double r;
            Xunit.Assert.True(Received.TryTake(out r, 20000), "no callback");
            return r;
        }
    }

    /// <summary>
    /// Reads a reply's headers (Mono leaves OperationContext.Current.IncomingMessageHeaders null at the client).
    /// </summary>
    public class ReplyHeaders : IEndpointBehavior, IClientMessageInspector
    {
        public MessageHeaders Last;

        public void AfterReceiveReply(ref Message reply, object correlationState) { Last = new MessageHeaders(reply.Headers); }
        public object BeforeSendRequest(ref Message request, IClientChannel channel) { return null; }
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime runtime) { runtime.MessageInspectors.Add(this); }
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection parameters) { }
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher dispatcher) { }
        public void Validate(ServiceEndpoint endpoint) { }
    }
}
