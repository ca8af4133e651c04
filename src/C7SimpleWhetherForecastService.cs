/*
 * Answers the basic weather query with a fixed result: every postal code gets rain and 23, and the
 * argument is never read. The full service inherits this operation unchanged.
 */
namespace vs.com.galretro.dds.util.wcf
{
    using System.ServiceModel;
    using vs.com.dalbero.gdsbg.easbu.dci.ped;
    using vs.com.dalbero.gdsbg.easbu.dci.ped.helper;
    using vs.com.galretro.dds.util.wcf.config;
    using vs.com.galretro.dds.util.wcf.itf;
    using vs.com.galretro.dds.util.wcf.message;
    using vs.com.galretro.dds.util.wcf.util;

    public class C7SimpleWhetherForecastService : IC7SimpleWhetherForecast
    {
        public C7BasicWhetherInfo GetBasicWhetherInfo(string postalcode)
        {
            return new C7BasicWhetherInfo(
                WhetherConditions.Rain ,
                23
                );
        }


    }
}
