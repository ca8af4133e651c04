/*
 * Declares a calculator whose service can also push results back through ICalculatorCB, so clients
 * have to connect over a duplex channel with a callback object.
 */
namespace vs.com.galretro.dds.util.wcf.itf
{
    using System.ServiceModel;

    /// <summary>
    /// 計算器服務 (結果也經由回調送回)
    /// </summary>
    [ServiceContract(CallbackContract = typeof(ICalculatorCB))]
    public interface ICalculator
    {
        /// <summary>
        /// The two Async_Add overloads need distinct wire names, because WCF operation names must
        /// be unique. This one is one-way, so its sum reaches the client only through
        /// DisplayResult1.
        /// </summary>
        [OperationContract(IsOneWay = true, Name = "Async_Add1")]
        void Async_Add(int x, int y);

        [OperationContract(Name = "Async_Add2")]
        double Async_Add(double x, double y);

        [OperationContract]
        double Add(double x, double y);

        [OperationContract]
        double Subtract(double x, double y);

        [OperationContract]
        double Multiply(double x, double y);

        [OperationContract]
        double Divide(double x, double y);
    }

    /// <summary>
    /// ICalculator 的回調
    /// </summary>
    public interface ICalculatorCB
    {
        [OperationContract(IsOneWay = true)]
        void DisplayResult1(double x, double y, double result);
    }
}
