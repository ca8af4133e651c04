/*
 * Declares the weather contracts: a basic one that returns conditions and temperature for a postal
 * code, and a derived one that adds wind, so one endpoint serves both operations.
 */
namespace vs.com.galretro.dds.util.wcf.itf
{
    using System.ServiceModel;
    using vs.com.galretro.dds.util.wcf.message;

    /// <summary>
    /// 天氣預報服務
    /// </summary>
    [ServiceContract]
    public interface IC7SimpleWhetherForecast
    {
        [OperationContract]
        C7BasicWhetherInfo GetBasicWhetherInfo(string postalcode);
    }

    /// <summary>
    /// 天氣預報服務, 加上風的信息
    /// </summary>
    [ServiceContract]
    public interface IC7FullWhetherForecast : IC7SimpleWhetherForecast
    {
        [OperationContract]
        C7WindInfo GetWindInfo(string postalcode);
    }
}
