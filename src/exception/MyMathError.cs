/*
 * Carries the operation and message of a math error as a WCF data contract, so a service can send
 * it as a fault detail that the client reads back typed.
 */
namespace vs.com.galretro.dds.util.wcf.exception
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 數學運算錯誤
    /// </summary>
    [DataContract]
    public class MyMathError
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="operation">操作</param>
        /// <param name="message">信息</param>
        public MyMathError(string operation, string message)
        {
            Operation = operation;
            Message = message;
        }

        [DataMember]
        public string Operation { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
