/*
 * Declares a duplex adder. Add is one-way and returns nothing, so the sum reaches the client only
 * through the one-way DisplayResult callback on its instance context.
 */
namespace vs.com.galretro.dds.util.wcf.itf
{
    using System.ServiceModel;

    /// <summary>
    /// 雙工計算器服務: 結果經由回調送回
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IDuplexCalculatorCallback))]
    public interface IDuplexCalculator
    {
        [OperationContract(IsOneWay = true)]
        void Add(double x, double y);
    }

    /// <summary>
    /// IDuplexCalculator 的回調
    /// </summary>
    public interface IDuplexCalculatorCallback
    {
        [OperationContract(IsOneWay = true)]
        void DisplayResult(double x, double y, double result);
    }
}
