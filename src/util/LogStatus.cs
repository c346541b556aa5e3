namespace ExportMusicListHTML.util
{
    /// <summary>
    /// 日志改变状态
    /// </summary>
    public enum LogStatus
    {
        /// <summary>
        /// 打印错误
        /// </summary>
        LOG_ERROR = 0,
        /// <summary>
        /// 打印消息
        /// </summary>
        LOG_INFO = 1,
        /// <summary>
        /// 关闭所有调试消息
        /// </summary>
        DISABLE_ALL = 2,
        /// <summary>
        /// 打开所有调试消息
        /// </summary>
        ENABLE_ALL = 3
    }
}
