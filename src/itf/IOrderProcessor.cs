/*
 * Declares one-way order submission, plus a separate one-way contract through which the result for
 * an order number, or a fault, is sent to a reply address.
 */
namespace vs.com.galretro.dds.util.wcf.itf
{
    using System;
    using System.ServiceModel;
    using vs.com.galretro.dds.util.wcf.model;

    /// <summary>
    /// 订单处理服务
    /// </summary>
    [ServiceContract]
    public interface IOrderProcessor
    {
        [OperationContract(IsOneWay = true)]
        void Submit(Order order);
    }

    /// <summary>
    /// 订单处理结果的回复
    /// </summary>
    [ServiceContract]
    public interface IOrderResponse
    {
        [OperationContract(IsOneWay = true)]
        void SubmitOrderResponse(Guid orderNo, FaultException error);
    }
}
