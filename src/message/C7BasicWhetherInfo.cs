/*
 * Defines the data contracts the forecast services return. Basic info pairs a condition with an
 * integer temperature, and wind info pairs a direction with a speed kept as text, such as
 * "12km/h".
 */
namespace vs.com.galretro.dds.util.wcf.message
{
    using System.Runtime.Serialization;

    /// <summary>
    /// 天氣狀況
    /// </summary>
    public enum WhetherConditions
    {
        Rain
    }

    /// <summary>
    /// 風向
    /// </summary>
    public enum WindDirection
    {
        Northeast
    }

    /// <summary>
    /// 基本天氣信息
    /// </summary>
    [DataContract]
    public class C7BasicWhetherInfo
    {
        /// <summary>
        /// The data contract serializer builds instances without calling this constructor, so on
        /// the receiving side the properties are filled through their setters.
        /// </summary>
        public C7BasicWhetherInfo(WhetherConditions conditions, int temperature)
        {
            Conditions = conditions;
            Temperature = temperature;
        }

        [DataMember]
        public WhetherConditions Conditions { get; set; }

        [DataMember]
        public int Temperature { get; set; }
    }

    /// <summary>
    /// 風的信息
    /// </summary>
    [DataContract]
    public class C7WindInfo
    {
        public C7WindInfo(WindDirection direction, string speed)
        {
            Direction = direction;
            Speed = speed;
        }

        [DataMember]
        public WindDirection Direction { get; set; }

        [DataMember]
        public string Speed { get; set; }
    }
}
