/*
 * Hosts one WCF service class, named in global configuration, inside the DCIApplicationBase
 * lifecycle. The constructor stores the configuration in WCFHelper and starts a timer. init
 * prepares MSMQ queues, registers an optional observer for the Opened event, and builds the
 * ServiceHost with its logging handlers. start opens the host and then blocks in a heartbeat loop,
 * and stop closes the host. init must run before start, because start uses the host that init
 * creates.
 */
namespace vs.com.galretro.dds.util.wcf
{
    using Spring.Context;
    using Spring.Context.Support;
    using System;
    using System.Messaging;
    using System.ServiceModel;
    using System.Threading;
    using vs.com.dalbero.easbg.easbu.dci.ped.impl;
    using vs.com.dalbero.easbg.easbu.dci.ped.itf;
    using vs.com.dalbero.gdsbg.easbu.dci.ped.itf;
    using vs.com.galretro.dds.util.wcf.config;
    using vs.com.galretro.dds.util.wcf.events;
    using vs.com.galretro.dds.util.wcf.itf;
    using vs.com.galretro.dds.util.wcf.util;

    /// <summary>
    /// Rule-Entry-Point
    /// </summary>
    public class EntryPoint : DCIApplicationBase, IWCF1
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="idcic"></param>
        /// <param name="idcil"></param>
        public EntryPoint(IDCIConfiguration idcic, IDCILog idcil)
            : base(idcic, idcil)
        {
            // WCFHelper.IDCIConfiguration is static, so service classes such as
            // MSMQOrderProcessorService reach this configuration through it after construction.
            WCFHelper.IDCIConfiguration = idcic;
            // With a due time of 0 and a period of 100 ms, GC.Collect runs at once and then about
            // ten times per second until stop disposes the timer.
            m_myGC = new Timer(new TimerCallback((obj) => { GC.Collect(); }), null, 0, 100);
        }

        /// <summary>
        /// Links the host's Opened event to the optional observer that init registers.
        /// </summary>
        WCFEventEmitter m_wcfee = new WCFEventEmitter();

        /// <summary>
        /// Use this method to do any initialization of the eas program. This method will be called before any messages 
        /// or events are passed to the eas program.
        /// </summary>
        public override bool init()
        {
            base.init();

            Console.Out.WriteLine(System.Reflection.Assembly.GetExecutingAssembly().FullName + ": init() is called.");
            string s;

            // msmq.paths lists path and flag pairs separated by commas. For example, "q1,1,q2,0"
            // gives two queues, the first transactional. With an odd count, the integer division
            // skips the last item. Paths are not trimmed, so a space after a comma stays part of
            // the next path.
            if (WCFHelper.IDCIConfiguration.GlobalParamMap.ContainsKey("msmq.paths"))
            {
                s = WCFHelper.IDCIConfiguration.GlobalParamMap["msmq.paths"] as String;

                String[] sy = s.Split(',');

                for (int i = 0; i < (sy.Length / 2); i++)
                {
                    String sPath = sy[2*i];
                    bool isTransactional = false;
                    // Only a flag of exactly 1 after trimming makes the queue transactional; any
                    // other value, including an empty one, gives a plain queue.
                    if (sy[2*i+1].Trim() == "1") isTransactional = true;

                    if ( MessageQueue.Exists(sPath) == false)
                    {
                        // The returned object is used only to log the format name and is disposed
                        // right after; the queue itself stays in MSMQ.
                        MessageQueue newQueue = MessageQueue.Create(sPath, isTransactional);
                        
                        Console.WriteLine("WCF\\EntryPoint.ctor: queue is created: queue-path = {0}", newQueue.FormatName);
                        newQueue.Dispose();
                    }
                    else
                    {
                        Console.WriteLine("WCF\\EntryPoint.ctor: queue is existed: queue-path = {0}", sPath);

                        // An existing queue is deleted and recreated, losing its messages, only
                        // when comparing msmq.is_reset_when_existed with 1 yields 0; otherwise the
                        // queue is kept as it is.
                        if ( WCFHelper.IDCIConfiguration.compareGlobalParam<int>("msmq.is_reset_when_existed", 1, -1) == 0 )
                        {
                            MessageQueue.Delete(sPath);
                            MessageQueue newQueue = MessageQueue.Create(sPath, isTransactional);
                            Console.WriteLine("WCF\\EntryPoint.ctor: queue is renewed: queue-path = {0}", newQueue.FormatName);
                            newQueue.Dispose();
                        }
                    }
                }
            }

            // The observer is optional: when the key is absent or empty, no listener is added and
            // the Opened event is only logged.
            if ( WCFHelper.IDCIConfiguration.GlobalParamMap.ContainsKey("wcf.service.observer.component.id") )
            {
                string sServiceOpenedObserverId = WCFHelper.IDCIConfiguration.GlobalParamMap["wcf.service.observer.component.id"] as string;
                if ( ! string.IsNullOrEmpty( sServiceOpenedObserverId ) )
                {
                    // The listener runs when Opened is emitted; the Spring object may not be
                    // created yet, so the lookup is retried.
                    m_wcfee.on("Opened", new WCFEventListener(
                        (object[] EventArgs) => {
                            int iTimeOutLoop = 5;

                            // Pre-decrementing from 5 allows at most four attempts, with a 1.5
                            // second pause after each failure. Success breaks with the counter
                            // still above 0 and returns 0, and running out of attempts leaves it
                            // at 0 and returns -1. A null lookup returns -2 at once.
                            while (--iTimeOutLoop != 0)
                            {
                                try
                                {
                                    IApplicationContext ac = ContextRegistry.GetContext();
                                    IWCFServiceObserver ico =
                                        ac.GetObject<IWCFServiceObserver>(sServiceOpenedObserverId);
                                    if (ico == null)
                                    {
                                        Console.WriteLine("WCF\\EntryPoint.ctor: component-id={0} 沒有實作接口 IWCFServiceObserver", sServiceOpenedObserverId);
                                        return -2;
                                    }
                                    // The argument is the metadata URL emitted by the Opened
                                    // handler; Convert.ToString turns a null URL into an empty
                                    // string.
                                    ico.onServiceOpened(Convert.ToString(EventArgs[0]));
                                }
                                catch (Spring.Objects.Factory.ObjectCreationException)
                                {
                                    Console.WriteLine("WCF\\EntryPoint.ctor: component-id={0} 尚未在 spring context 中生成, 無法取得!!", sServiceOpenedObserverId);
                                    Thread.Sleep(1500);
                                    continue;//while 中断
                                }
                                catch (Exception)
                                {
                                    Thread.Sleep(1500);
                                    continue;//while 中断
                                }

                                break;
                            }

                            return iTimeOutLoop == 0 ? -1 : 0;
                        }
                    ));

                    Console.WriteLine("WCF\\EntryPoint.ctor: component-id={0} is registered as observer of WCF", sServiceOpenedObserverId);
                }
            }

            // The value must be a name that Type.GetType can resolve; for a type in another
            // assembly, that means its assembly-qualified name.
            m_sServiceClass =
                WCFHelper.IDCIConfiguration.GlobalParamMap["bind.service_class"] as String;
            // No base addresses are passed here, so endpoints and addresses come from the service
            // configuration that the error in start refers to.
            m_sh =
                new System.ServiceModel.ServiceHost(Type.GetType(m_sServiceClass) , new Uri[]{});

            m_sh.Opening += new EventHandler(
                (object sender, EventArgs e) => {

                    ServiceHost sh = sender as ServiceHost;

                    if (sh != null)
                    {
                        foreach (Uri baseAddress in sh.BaseAddresses)
                        {
                            Console.WriteLine("WCF\\EntryPoint.ctor\\Opening(): ServiceName = {0}, ServiceAddress = {1}",
                                sh.Description.Name, 
                                baseAddress); 
                        }
                    }
                    else
                        Console.WriteLine("WCF\\EntryPoint.ctor\\Opening(): can't read 'bind.service_class' in config: value = {0}", m_sServiceClass);
                });

            // If no ServiceMetadataBehavior is configured, be is null, so a null URL is logged and
            // emitted.
            m_sh.Opened += new EventHandler(
                (object sender, EventArgs e) => {
                    var be = m_sh.Description.Behaviors.Find<System.ServiceModel.Description.ServiceMetadataBehavior>();
                    Console.WriteLine("WCF\\EntryPoint.ctor\\Opened(): service [{0}] is opened:\n\tmeta-address = {1}", m_sServiceClass, be?.HttpGetUrl);

                    // Emitting Opened runs the observer listener registered in init, if there is
                    // one.
                    if (m_wcfee != null)
                        m_wcfee.emit("Opened", be?.HttpGetUrl);
                });

            Console.WriteLine("WCF\\EntryPoint.ctor: WCF module is initialized.");

            return true;
        }

        /// <summary>
        /// Use this method to start any special processing that the eas program needs, such as opening a 
        /// socket, opening a file, or starting thread. 
        /// </summary>
        public override bool start()
        {
            base.start();

            Console.Out.WriteLine(System.Reflection.Assembly.GetExecutingAssembly().FullName + ": start() is called.");

            try
            {
                // An InvalidOperationException here is logged as a mismatch between
                // bind.service_class and the service configuration, then thrown on, so start
                // fails.
                m_sh.Open(); 
            }
            catch (System.InvalidOperationException ex)
            {
                Console.WriteLine(
                    "ERR: 參數 bind.service_class 無法對應 conf/WCF/services.config 中的服務配置項:\n\tvalue = {0}\nEXP = {1}\n{2}",
                    m_sServiceClass, ex.Message, ex.StackTrace);
                throw ex;
            }

            Console.WriteLine("WCF\\EntryPoint.ctor: WCF module is started.");

            // start does not return while the host runs: it pings DCIProcessLife every three
            // seconds until IsStopped becomes true, logging failures at level 5 without leaving
            // the loop.
            while (!IsStopped)
            {
                try
                {
                    DCIProcessLife.onHeartBeating();
                }
                catch (Exception e)
                {
                    log(5, "Intertimer_Tick(): DCIProcessLife.onHeartBeating(): is failed.\n" + e);
                }
                System.Threading.Thread.Sleep(3000);
            }
            Console.Out.WriteLine("EntryPoint.Intertimer_Tick(): down.");

            return true;
        }

        /// <summary>
        /// Use this method to stop any special processing that the eas program needs, such as closing a socket,
        /// closing a file, stopping a thread. 
        /// </summary>
        public override void stop()
        {
            // IsTaskDisposing lets the shutdown run only once; later calls return at once.
            if (IsTaskDisposing)
                return;

            IsTaskDisposing = true;
            // Disposing the timer ends the periodic GC.Collect calls.
            m_myGC.Dispose();

            // The null check covers a stop that comes before init has created the host.
            if (m_sh != null)
            {
                m_sh.Close();
                m_sh = null;
            }

            // Invoking EAS method "DCIApplicationBase.stop" below.
            base.stop();
        }
        /// <summary>
        /// Created in init, opened in start, and closed and cleared in stop.
        /// </summary>
        private System.ServiceModel.ServiceHost m_sh;
        private string m_sServiceClass;
        /// <summary>
        /// Kept only so that stop can dispose it.
        /// </summary>
        private Timer m_myGC;
    }
}
