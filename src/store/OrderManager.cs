namespace vs.com.galretro.dds.util.wcf.store
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using vs.com.galretro.dds.util.wcf.model;

    /// <summary>
    /// 订单管理器
    /// </summary>
    public class OrderManager
    {
        /// <summary>
        /// 添加新的 Order。
        /// </summary>
        /// <param name="order">消息对象</param>
        public void Add(Order order)
        {
            // 将参数加入到字典
            lock (s_dicgo) s_dicgo[order.OrderNo] = order;
        }

        /// <summary>
        /// 通过 Order 号查找 Order。
        /// </summary>
        /// <param name="orderNo">订单号</param>
        /// <returns>返回指定的 Order 对象</returns>
        public Order GetOrder(Guid orderNo)
        {
            // Throws KeyNotFoundException for an unknown order number. Add overwrites an entry
            // with the same number, so the last order stored is returned.
            lock (s_dicgo) return s_dicgo[orderNo];
        }

        /// <summary>
        /// 获取 OrderManager 的单例。
        /// </summary>
        /// <returns>返回 OrderManager 的单例</returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static OrderManager getInstance()
        {
            // Synchronized on the type, so concurrent first calls create only one instance. The
            // dictionary is static, so all instances share the same orders.
            if (s_omSingle != null) return s_omSingle;
            s_omSingle = new OrderManager();

            return s_omSingle;
        }

        /// <summary>
        /// 存储 OrderManager 的唯一实例
        /// </summary>
        private static OrderManager s_omSingle = null;
        /// <summary>
        /// 存储字典
        /// </summary>
        private static IDictionary<Guid, Order> s_dicgo = new Dictionary<Guid, Order>();
    }
}
