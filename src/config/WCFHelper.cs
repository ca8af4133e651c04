namespace vs.com.galretro.dds.util.wcf.config
{
    using vs.com.dalbero.gdsbg.easbu.dci.ped.itf;

    /// <summary>
    /// WCF 模組的配置
    /// </summary>
    public static class WCFHelper
    {
        /// <summary>
        /// 宿主的配置, 由 EntryPoint 設定
        /// </summary>
        public static IDCIConfiguration IDCIConfiguration { get; set; }
    }
}
