/*
 * Handles submitted orders: each order is first stored in the shared OrderManager, replacing any
 * earlier order with the same number, and then checked for expiry and logged. When configuration
 * asks for a response, a reply goes to the address in OrderResponseContext. The reply carries null
 * for success or a fault for an expired order.
 */
namespace vs.com.galretro.dds.util.wcf
{
    using System;
    using System.Messaging;
    using System.Net.Security;
    using System.ServiceModel;
    using vs.com.galretro.dds.util.wcf.config;
    using vs.com.galretro.dds.util.wcf.itf;
    using vs.com.galretro.dds.util.wcf.model;
    using vs.com.galretro.dds.util.wcf.store;

    public class MSMQOrderProcessorService : IOrderProcessor
    {
        public void Submit(Order order)
        {
            // 将接收到的 Order 对象加入到订单管理器中。
            OrderManager.getInstance().Add(order);
            // 在控制台记录接收到的订单消息。
            Console.WriteLine("INF: Receive an order.\n{0}", order.ToString());
            // 检查 Order 对象是否过期，处理逻辑
            FaultException exception = null;
            // The comparison is with today's date at midnight, so an order dated earlier today
            // still counts as current, while one from yesterday is expired.
            if (order.OrderDate < DateTime.Today)
            {
                exception = 
                    new FaultException(
                            new FaultReason("The order has expried"),
                            new FaultCode("sender"));

                Console.WriteLine("ERR: It's failed to process the order.\n\tOrder No.: {0}\n\tReason:{1}",
                                        order.OrderNo, "The order has expired");
            }
            else
            {
                Console.WriteLine("INF: It's successful to process the order.\n\tOrder No.: {0}",
                                        order.OrderNo);
            }


            // The reply is sent only when comparing response.is_required with 1 yields 0.
            if ( WCFHelper.IDCIConfiguration.compareGlobalParam<int>("response.is_required", 1, -1) == 0 )
            {
                // 创建 ChannelFactory<IOrderResponse> 的新实例，然后将返回结果赋值给 factory         
                NetMsmqBinding binding = new NetMsmqBinding();
                // Turning ExactlyOnce off and setting no MSMQ authentication or protection lets
                // the reply go to a non-transactional queue without security settings.
                binding.ExactlyOnce = false;
                binding.Security.Transport.MsmqAuthenticationMode = MsmqAuthenticationMode.None;
                binding.Security.Transport.MsmqProtectionLevel = ProtectionLevel.None;

                ChannelFactory<IOrderResponse> factory = new ChannelFactory<IOrderResponse>(binding);
                IOrderResponse orderResponse =
                    factory.CreateChannel(new EndpointAddress(OrderResponseContext.Current.ResponseAddress));
                Console.WriteLine("OrderResponseContext.Current.ResponseAddress = {0}", OrderResponseContext.Current.ResponseAddress);
                // The scope makes the reply channel the current operation context for the call;
                // the expiry fault travels as an argument, not as a thrown fault.
                using (new OperationContextScope((IContextChannel)orderResponse))
                {
                    orderResponse.SubmitOrderResponse(order.OrderNo, exception);
                }
                // 关闭 factory 及其创建的 channel
                factory.Close();
            }
        }
    }
}
