/*
 * Extends the simple forecast service with a wind query that ignores the postal code and always
 * returns northeast at 12km/h.
 */
namespace vs.com.galretro.dds.util.wcf
{
    using vs.com.galretro.dds.util.wcf.itf;
    using vs.com.galretro.dds.util.wcf.message;

    public class C7FullWhetherForecastService : C7SimpleWhetherForecastService, IC7FullWhetherForecast
    {
        public C7WindInfo GetWindInfo(string postalcode)
        {
            return new C7WindInfo( 
                WindDirection.Northeast , 
                "12km/h"
                );
        }
    }
}
