/*
 * Offers arithmetic and a fault demo with one instance per session, so the running total kept by
 * AddMore lasts as long as the client's session. For example, AddMore(2) then AddMore(3) makes
 * GetAddMoreResult return 5, while a new session starts again from 0.
 */
namespace vs.com.galretro.dds.util.wcf
{
    using System;
    using System.ServiceModel;
    using vs.com.galretro.dds.util.wcf.itf;
    using vs.com.galretro.dds.util.wcf.exception;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class GeneralCalculatorService : IGeneralCalculator
    {
        public GeneralCalculatorService()
        {
            Console.WriteLine("GeneralCalculatorService\\ctor: called.");
        }

        /// <summary>
        /// Logs when the garbage collector finalizes a session's instance.
        /// </summary>
        ~GeneralCalculatorService()
        {
            Console.WriteLine("GeneralCalculatorService\\~ctor: called.");
        }

        /// <summary>
        /// 拋出 DivideByZeroException 異常
        /// </summary>
        public void throwDivideByZeroException()
        {
            Console.WriteLine("DivideByZeroException is thrown. (測試!)");

            MyMathError e =
                    new MyMathError(
                            "Divide (操作)",
                            "自動拋出 DivideByZeroException (信息)");

            // No DivideByZeroException is raised; clients receive a typed fault that carries
            // MyMathError, with the fault code sender.
            throw new FaultException<MyMathError>(
                        e,
                        new FaultReason("自動拋出 DivideByZeroException (理由)"),
                        new FaultCode("sender")
                        );
        }

        public double GetAddMoreResult()
        {
            Console.WriteLine("GeneralCalculatorService\\GetAddMoreResult(): session ID = {0}", 
                OperationContext.Current.SessionId);
            return m_AddMoreResult;
        }

        public void AddMore(double x)
        {
            Console.WriteLine("GeneralCalculatorService\\AddMore(): session ID = {0}",
                OperationContext.Current.SessionId);
            m_AddMoreResult += x;
        }

        /// <summary>
        /// Starts at 0 for each new instance, and so for each session.
        /// </summary>
        private double m_AddMoreResult = 0;

        public double Add(double x, double y)
        {
            return x + y; 
        }


        public double Add(double x, double y, double z)
        {
            return x + y + z; 
        }
    }
}
