/*
 * Defines the order that clients submit, and a response context read from an incoming message
 * header that names where the order's result should go.
 */
namespace vs.com.galretro.dds.util.wcf.model
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// 订单
    /// </summary>
    [DataContract]
    public class Order
    {
        /// <summary>订单号</summary>
        [DataMember]
        public Guid OrderNo { get; set; }

        /// <summary>订单日期</summary>
        [DataMember]
        public DateTime OrderDate { get; set; }

        public override string ToString()
        {
            // Builds the tab-indented two-line block that processing logs print, for example
            // "\tOrder No.: <guid>\n\tOrder Date: <date>".
            return string.Format("\tOrder No.: {0}\n\tOrder Date: {1}", OrderNo, OrderDate);
        }
    }

    /// <summary>
    /// 订单回复的上下文: 由客户端放在消息头中
    /// </summary>
    [DataContract]
    public class OrderResponseContext
    {
        /// <summary>回复的地址</summary>
        [DataMember]
        public string ResponseAddress { get; set; }

        /// <summary>当前消息头中的 OrderResponseContext</summary>
        public static OrderResponseContext Current
        {
            get
            {
                // This works only inside a service operation, because OperationContext.Current is
                // null elsewhere. GetHeader throws when no header with this name and namespace
                // came in.
                return OperationContext.Current.IncomingMessageHeaders.GetHeader<OrderResponseContext>(
                    "OrderResponseContext", "http://galretro.com/demo/OrderProcessor");
            }
        }
    }
}
