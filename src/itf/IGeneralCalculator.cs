/*
 * Declares a calculator that requires a session, so each client channel keeps its own AddMore
 * total. Its fault operation declares MyMathError as the typed fault the client can catch.
 */
namespace vs.com.galretro.dds.util.wcf.itf
{
    using System.ServiceModel;
    using vs.com.galretro.dds.util.wcf.exception;

    /// <summary>
    /// 會話計算器服務
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IGeneralCalculator
    {
        [OperationContract]
        [FaultContract(typeof(MyMathError))]
        void throwDivideByZeroException();

        [OperationContract]
        double GetAddMoreResult();

        [OperationContract]
        void AddMore(double x);

        [OperationContract(Name = "Add1")]
        double Add(double x, double y);

        [OperationContract(Name = "Add2")]
        double Add(double x, double y, double z);
    }
}
