/*
 * Exercises the WCF module end to end. Each test starts a Host whose bind.service_class parameter
 * names one service. It then calls that service through a client channel on its port and checks
 * the replies, callbacks, faults or printed log. Disposing each Host at the end of its using block
 * stops the module and frees the port. Tests run one at a time, so only one host listens at once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ServiceModel;
using System.ServiceModel.Channels;
using vs.com.dalbero.gdsbg.easbu.dci.ped.helper;
using vs.com.galretro.dds.util.wcf.exception;
using vs.com.galretro.dds.util.wcf.itf;
using vs.com.galretro.dds.util.wcf.message;
using vs.com.galretro.dds.util.wcf.model;
using vs.com.galretro.dds.util.wcf.store;
using vs.com.galretro.dds.util.wcf.util;
using Xunit;

namespace tests
{
    public class ModuleTests
    {
        /// <summary>
        /// Prefix of the parameter; a test appends a class name. For example, "CalculatorService"
        /// yields bind.service_class=vs.com.galretro.dds.util.wcf.CalculatorService.
        /// </summary>
        private const string Service = "bind.service_class=vs.com.galretro.dds.util.wcf.";

        [Fact]
        public void CalculatorService_answers_and_calls_back()
        {
            using (new Host(Service + "CalculatorService"))
            {
                var results = new Results();
                // Passing a callback makes Host.Channel build a DuplexChannelFactory, which
                // ICalculator needs because it declares a callback contract.
                var calculator = Host.Channel<ICalculator>("net.tcp://127.0.0.1:8111/CalculatorService", results);
                // Headers added to OperationContext.Current apply only to calls made inside this
                // scope, so only the Add call carries the username header.
                using (new OperationContextScope((IContextChannel)calculator))
                {
                    OperationContext.Current.OutgoingMessageHeaders.Add(
                        MessageHeader.CreateHeader("username", "http://demo.galretro.com", "admin"));
                    Assert.Equal(5, calculator.Add(2, 3));
                }
                Assert.Equal(-1, calculator.Subtract(2, 3));
                Assert.Equal(1.5, calculator.Divide(3, 2));
                // This one-way call returns at once. The sum arrives later through DisplayResult1,
                // and Results.Next waits up to 20 seconds for it.
                calculator.Async_Add(2, 3);
                Assert.Equal(5, results.Next());
                // The double overload both returns the sum and calls back with it, so two checks
                // follow, each expecting 4.
                Assert.Equal(4, calculator.Async_Add(1.5, 2.5));
                Assert.Equal(4, results.Next());
            }
        }

        [Fact]
        public void CalculatorService_Multiply_answers_a_new_DCISoapHeaderNode()
        {
            using (new Host(Service + "CalculatorService"))
            {
                var headers = new ReplyHeaders();
                // ReplyHeaders records the reply's headers through a client message inspector,
                // because OperationContext.Current.IncomingMessageHeaders is left null at the
                // client.
                var calculator = Host.Channel<ICalculator>("net.tcp://127.0.0.1:8111/CalculatorService", new Results(), headers);
                using (new OperationContextScope((IContextChannel)calculator))
                {
                    // The request header's value is a DCISoapHeader2 serialized to a JSON string.
                    OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("DCISoapHeaderNode",
                        "http://galretro.com/demo/CalculatorService", JsonHelper.getInstance().Serialize(new DCISoapHeader2("request"))));
                    Assert.Equal(6, calculator.Multiply(2, 3));
                }
                string json = headers.Last.GetHeader<string>("DCISoapHeaderNode", "http://galretro.com/demo/CalculatorService");
                string stamp = JsonHelper.getInstance().Deserialize<DCISoapHeader2>(json).Stamp;
                // Only the first eight characters, the local date as yyyyMMdd, are compared; the
                // rest of the stamp is not checked.
                Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), stamp.Substring(0, 8));
            }
        }

        [Fact]
        public void DuplexCalculatorService_calls_back_with_the_sum()
        {
            using (new Host(Service + "DuplexCalculatorService"))
            {
                var results = new Results();
                // Add is one-way, so the only result is the callback that Next waits for.
                Host.Channel<IDuplexCalculator>("net.tcp://127.0.0.1:8121/DuplexCalculatorService", results).Add(2, 3);
                Assert.Equal(5, results.Next());
            }
        }

        [Fact]
        public void GeneralCalculatorService_adds_up_per_session()
        {
            using (new Host(Service + "GeneralCalculatorService"))
            {
                var first = Host.Channel<IGeneralCalculator>("net.tcp://127.0.0.1:8131/GeneralCalculatorService");
                // Two channels open two sessions, so their AddMore totals stay apart: first
                // reaches 1 + 2 = 3, while second keeps 10.
                var second = Host.Channel<IGeneralCalculator>("net.tcp://127.0.0.1:8131/GeneralCalculatorService");
                first.AddMore(1);
                second.AddMore(10);
                first.AddMore(2);
                Assert.Equal(3, first.GetAddMoreResult());
                Assert.Equal(10, second.GetAddMoreResult());
                // The overloads reach the service as Add1 and Add2, giving 1 + 2 = 3 and 1 + 2 + 3
                // = 6.
                Assert.Equal(3, first.Add(1, 2));
                Assert.Equal(6, first.Add(1, 2, 3));
            }
        }

        [Fact]
        public void GeneralCalculatorService_fault_arrives_typed()
        {
            using (new Host(Service + "GeneralCalculatorService"))
            {
                var calculator = Host.Channel<IGeneralCalculator>("net.tcp://127.0.0.1:8131/GeneralCalculatorService");
                // The declared fault contract lets the client catch FaultException<MyMathError>
                // and read the detail's fields, instead of getting an untyped fault.
                var fault = Assert.Throws<FaultException<MyMathError>>(() => calculator.throwDivideByZeroException());
                Assert.Equal("Divide (操作)", fault.Detail.Operation);
                Assert.Equal("自動拋出 DivideByZeroException (信息)", fault.Detail.Message);
            }
        }

        [Fact]
        public void C7SimpleWhetherForecastService_answers_rain_23()
        {
            using (new Host(Service + "C7SimpleWhetherForecastService"))
            {
                // The http scheme makes Host.Channel choose BasicHttpBinding instead of
                // NetTcpBinding.
                C7BasicWhetherInfo info = Host.Channel<IC7SimpleWhetherForecast>(
                    "http://127.0.0.1:8151/C7SimpleWhetherForecastService").GetBasicWhetherInfo("100");
                Assert.Equal(WhetherConditions.Rain, info.Conditions);
                Assert.Equal(23, info.Temperature);
            }
        }

        [Fact]
        public void C7FullWhetherForecastService_answers_wind_and_basic_info()
        {
            using (new Host(Service + "C7FullWhetherForecastService"))
            {
                // The full contract inherits GetBasicWhetherInfo, so one channel calls both
                // operations.
                var forecast = Host.Channel<IC7FullWhetherForecast>("http://127.0.0.1:8161/C7FullWhetherForecastService");
                C7WindInfo wind = forecast.GetWindInfo("100");
                Assert.Equal(WindDirection.Northeast, wind.Direction);
                Assert.Equal("12km/h", wind.Speed);
                Assert.Equal(23, forecast.GetBasicWhetherInfo("100").Temperature);
            }
        }

        [Fact]
        public void Queues_are_created_found_and_renewed()
        {
            // Queue folders persist between processes, so a fresh GUID suffix gives each run its
            // own path and keeps the first host's outcome "created".
            string path = @".\private$\orders" + Guid.NewGuid().ToString("N");
            string queues = "msmq.paths=" + path + ",1";
            // On the first host the queue doesn't exist yet, so it is created and logged under its
            // format name, which is DIRECT=OS: followed by the path.
            using (var host = new Host(Service + "C7SimpleWhetherForecastService", queues))
                Assert.Contains("queue is created: queue-path = DIRECT=OS:" + path, host.Output);
            // A second host with the same parameters finds the existing queue and logs the bare
            // path without renewing it.
            using (var host = new Host(Service + "C7SimpleWhetherForecastService", queues))
            {
                Assert.Contains("queue is existed: queue-path = " + path, host.Output);
                Assert.DoesNotContain("renewed", host.Output);
            }
            // With msmq.is_reset_when_existed=1, the existing queue is renewed and logged again
            // under its format name.
            using (var host = new Host(Service + "C7SimpleWhetherForecastService", queues, "msmq.is_reset_when_existed=1"))
                Assert.Contains("queue is renewed: queue-path = DIRECT=OS:" + path, host.Output);
        }

        /// <summary>
        /// Each case sets the observer component id. ConsoleServiceObserver prints the metadata
        /// address; a type lacking IWCFServiceObserver and an id with no object each log an error.
        /// </summary>
        [Theory]
        [InlineData("ConsoleServiceObserver", "ConsoleServiceObserver.onServiceOpened(): meta-address = http://127.0.0.1:8150/C7SimpleWhetherForecastService/meta")]
        [InlineData("NotAnObserver", "component-id=NotAnObserver 沒有實作接口 IWCFServiceObserver")]
        [InlineData("Unknown", "component-id=Unknown 尚未在 spring context 中生成, 無法取得!!")]
        public void Observer_is_told_the_metadata_address(string id, string expected)
        {
            // The observer is given the meta-address on port 8150, while other tests call the same
            // service on port 8151.
            using (var host = new Host(Service + "C7SimpleWhetherForecastService", "wcf.service.observer.component.id=" + id))
                Assert.Contains(expected, host.Output);
        }

        [Fact]
        public void Start_opens_the_service_and_stop_closes_it()
        {
            var host = new Host(Service + "C7SimpleWhetherForecastService");
            using (host)
            {
                Assert.Contains("meta-address = http://127.0.0.1:8150/C7SimpleWhetherForecastService/meta", host.Output);
                // Stop returns true only when start() returns within 10 seconds of stop().
                Assert.True(host.Stop());
            }
            // Output still holds everything printed after dispose, so the shutdown message can be
            // checked here.
            Assert.Contains("EntryPoint.Intertimer_Tick(): down.", host.Output);
            // After stop, nothing listens on the endpoint, so the call fails with a
            // CommunicationException subclass, which ThrowsAny accepts.
            Assert.ThrowsAny<CommunicationException>(() => Host.Channel<IC7SimpleWhetherForecast>(
                "http://127.0.0.1:8151/C7SimpleWhetherForecastService").GetBasicWhetherInfo("100"));
        }

        [Fact]
        public void Start_rethrows_when_services_config_lacks_the_class()
        {
            // store.OrderManager has no entry in conf/WCF/services.config, so start() throws. Host
            // catches the exception into StartError instead of letting the thread die with it.
            using (var host = new Host(Service + "store.OrderManager"))
            {
                Assert.IsType<InvalidOperationException>(host.StartError);
                Assert.Contains("ERR: 參數 bind.service_class 無法對應 conf/WCF/services.config", host.Output);
            }
        }

        [Fact]
        public void Orders_are_stored_and_processed_or_expired()
        {
            using (var host = new Host(Service + "MSMQOrderProcessorService"))
            {
                var current = new Order { OrderNo = Guid.NewGuid(), OrderDate = DateTime.Now };
                // Dated yesterday, this order is the one logged as expired, while the current one
                // is processed.
                var expired = new Order { OrderNo = Guid.NewGuid(), OrderDate = DateTime.Today.AddDays(-1) };
                var processor = Host.Channel<IOrderProcessor>("net.tcp://127.0.0.1:8141/MSMQOrderProcessorService");
                processor.Submit(current);
                processor.Submit(expired);
                // Submit is one-way, so the test polls the log, up to 300 × 50 ms, for the later
                // order before checking both.
                host.WaitFor("Order No.: " + expired.OrderNo + "\n\tReason:The order has expired");
                Assert.Contains("successful to process the order.\n\tOrder No.: " + current.OrderNo, host.Output);
                Assert.Contains("Order No.: " + expired.OrderNo + "\n\tReason:The order has expired", host.Output);
                // The processed order is kept in the OrderManager singleton, which the test can
                // reach because the service runs in the same process.
                Assert.Equal(current.OrderDate, OrderManager.getInstance().GetOrder(current.OrderNo).OrderDate);
                // orders that arrive at once, as concurrent service instances add them
                var orders = Enumerable.Range(0, 100000).Select(i => new Order { OrderNo = Guid.NewGuid() }).ToArray();
                OrderManager manager = OrderManager.getInstance();
                // Four long-running tasks add disjoint stripes of the array: task t takes indexes
                // t, t+4, t+8 and so on. Every order is added once while the adds overlap in time.
                Task.WaitAll(Enumerable.Range(0, 4).Select(t => Task.Factory.StartNew(() => {
                    for (int i = t; i < orders.Length; i += 4) manager.Add(orders[i]);
                }, TaskCreationOptions.LongRunning)).ToArray());
                // Assert.Same checks that each lookup returns the very instance added, so no order
                // was lost or replaced under concurrent adds.
                Assert.All(orders, order => Assert.Same(order, manager.GetOrder(order.OrderNo)));
            }
        }
    }
}
