/*
 * Implements calculator operations for a WCF host, plus a wrapper that presents a value as an
 * already finished async result. Every method except Divide reads OperationContext.Current, so
 * those methods work only inside a service call. The two Async_Add overloads report through the
 * client's callback channel after a five-second delay. Add and Subtract look for username and
 * password headers, and Multiply swaps the custom JSON header through the DCISoapHeaderNode
 * property. ConcurrencyMode.Single allows one call at a time per service instance, so a running
 * Async_Add holds back other calls on that instance.
 */
namespace vs.com.galretro.dds.util.wcf
{
    using System;
    using System.Security.Permissions;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading;
    using System.Web.Services;
    using vs.com.dalbero.gdsbg.easbu.dci.ped.helper;
    using vs.com.galretro.dds.util.wcf.itf;
    using vs.com.galretro.dds.util.wcf.util;

    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, Namespace = "http://galretro.com/demo/CalculatorService")]
    [WebService(Name = "CalculatorService", Namespace = "http://galretro.com/demo/CalculatorService")]
    public class CalculatorService : ICalculator
    {
        #region ICalculator Members

        [WebMethod]
        public void Async_Add(int x, int y)
        {
            Console.Write("CalculatorService: Async_Add1({0},{1}): start processing", x, y);
            // Five one-second sleeps make the call take about five seconds, printing one dot per
            // second before the result is sent.
            for (int i = 0; i < 5; i++)
            {
                Console.Write(".");
                Thread.Sleep(1000);
            }
            Console.Write("\n");

            // GetCallbackChannel needs a duplex contract with ICalculatorCB as its callback; the
            // sum reaches the client through DisplayResult1 rather than as a return value.
            var cb = OperationContext.Current.GetCallbackChannel<ICalculatorCB>();
            cb.DisplayResult1(x, y, x + y);

            Console.WriteLine(
                    "CalculatorService: Async_Add1({0},{1}): job is done.",
                    x, y);
        }

        public double Async_Add(double x, double y)
        {
            Console.Write("CalculatorService: Async_Add2({0},{1}): start processing", x, y);
            for (int i = 0; i < 5; i++)
            {
                Console.Write(".");
                Thread.Sleep(1000);
            }
            Console.Write("\n");

            // This is the same callback as in the int overload, but the sum is also returned, so
            // the client receives it twice: once through DisplayResult1 and once in the reply.
            var cb = OperationContext.Current.GetCallbackChannel<ICalculatorCB>();
            cb.DisplayResult1(x, y, x + y);

            Console.WriteLine(
                    "CalculatorService: Async_Add2({0},{1}): job is done.",
                    x, y);

            return x + y;
        }


        [WebMethod]
        public double Add(double x, double y)
        {
            // FindHeader returns a negative index when no header with this name and namespace is
            // present, so GetHeader runs only when the client sent one.
            int iFound = OperationContext.Current.IncomingMessageHeaders.FindHeader(
                "username", "http://demo.galretro.com");
            if (iFound >= 0)
            {
                var myheader = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(iFound);
                string username = myheader.ToString();
            }

            iFound = OperationContext.Current.IncomingMessageHeaders.FindHeader(
                "password", "http://demo.galretro.com");
            if (iFound >= 0)
            {
                var myheader = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(iFound);
                string password = myheader.ToString();
            }

            return x + y;
        }

        public double Subtract(double x, double y)
        {
            int iFound = OperationContext.Current.IncomingMessageHeaders.FindHeader(
                "username", "http://demo.galretro.com");
            if (iFound >= 0)
            {
                var myheader = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(iFound);
                string username = myheader.ToString();
            }

            iFound = OperationContext.Current.IncomingMessageHeaders.FindHeader(
                "password", "http://demo.galretro.com");
            if (iFound >= 0)
            {
                var myheader = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(iFound);
                string password = myheader.ToString();
            }

            return x - y;
        }

        /// <summary>
        /// The demand is checked before the body runs: a caller whose principal is not in the role
        /// admin gets a security exception and no product.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "admin")]
        public double Multiply(double x, double y)
        {
            // The getter deserializes any incoming DCISoapHeaderNode; the setter then appends a
            // new one to the reply, stamped with local time down to milliseconds.
            DCISoapHeader2 v = DCISoapHeaderNode;
            DCISoapHeaderNode = new DCISoapHeader2(DateTime.Now.ToString("yyyyMMdd_HHmmss_fff"));

            return x * y;
        }

        public double Divide(double x, double y)
        {
            // Plain double division never throws on zero: 1/0 gives positive infinity and 0/0
            // gives NaN.
            return x / y;
        }

        /// <summary>
        /// Carries a DCISoapHeader2 as a JSON string in a header named DCISoapHeaderNode; both
        /// accessors throw NullReferenceException when called outside a service operation.
        /// </summary>
        public DCISoapHeader2 DCISoapHeaderNode
        {
            get
            {
                if (OperationContext.Current == null)
                {
                    throw new NullReferenceException("OperationContext.Current is null");
                }
                int iFound = OperationContext.Current.IncomingMessageHeaders.FindHeader(
                    "DCISoapHeaderNode", "http://galretro.com/demo/CalculatorService");
                if (iFound >= 0)
                {
                    var myheader = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(iFound);
                    string strHeaderValue = myheader.ToString();
                    // The header body is read as a string and turned back into an object by the
                    // shared JsonHelper instance; an absent header yields null instead.
                    return JsonHelper.getInstance().Deserialize<DCISoapHeader2>(strHeaderValue);
                }
                return null;
            }

            set
            {
                if (OperationContext.Current == null)
                {
                    throw new NullReferenceException("OperationContext.Current is null");
                }

                // Each set appends a header rather than replacing an existing one, so setting the
                // property twice in one call sends two headers.
                OperationContext.Current.
                    OutgoingMessageHeaders.
                    Add(MessageHeader.CreateHeader("DCISoapHeaderNode", 
                                    "http://galretro.com/demo/CalculatorService",
                                    JsonHelper.getInstance().Serialize(value)));
            }
        }


        #endregion
    }

    /// <summary>
    /// Wraps a value as an async result that is already finished; AsyncState and Data both return
    /// it, and reading AsyncWaitHandle throws, so callers must check IsCompleted instead of
    /// waiting.
    /// </summary>
    internal class CompletedAsyncResult<T> : IAsyncResult
    {
        T data;

        public CompletedAsyncResult(T data) { this.data = data; }
        public T Data { get { return data; } }
        #region IAsyncResult Members
        public object AsyncState { get { return data; } }
        public WaitHandle AsyncWaitHandle { get { throw new Exception("The method or operation is not implemented."); } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
        #endregion
    }
}
