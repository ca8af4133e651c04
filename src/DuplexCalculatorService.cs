/*
 * Adds two numbers and returns the sum to the client through its duplex callback instead of a
 * reply. Reentrant concurrency lets the instance call back out during the operation without
 * deadlocking.
 */
namespace vs.com.galretro.dds.util.wcf
{
    using System;
    using System.ServiceModel;
    using vs.com.galretro.dds.util.wcf.itf;

    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant)]
    class DuplexCalculatorService : IDuplexCalculator
    {
        public void Add(double x, double y)
        {
            double result = x + y;

            Console.WriteLine(
                "DuplexCalculatorService.Add(): called.");

            var cb = OperationContext.Current.GetCallbackChannel<IDuplexCalculatorCallback>();
            cb.DisplayResult(x, y, result);

            Console.WriteLine(
                "DuplexCalculatorService.Add(): done.");
        }
    }
}
