namespace DRABEVIK.Param
{
    /// <summary>
    /// 识别结果列表中的一行
    /// </summary>
    public class FileList
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        public string dateStr { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string RecordTime { get; set; }
    }
}
