namespace vs.com.galretro.dds.util.wcf.itf
{
    /// <summary>
    /// WCF 模組
    /// </summary>
    public interface IWCF1
    {
    }

    /// <summary>
    /// WCF 服務的觀察者: 服務開啟時被通知
    /// </summary>
    public interface IWCFServiceObserver
    {
        /// <summary>
        /// 服務已開啟
        /// </summary>
        /// <param name="metaAddress">服務的 meta-address</param>
        void onServiceOpened(string metaAddress);
    }
}
