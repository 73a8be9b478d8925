namespace DRABEVIK
{
    /// <summary>
    /// Holds a file's name, author and creation time; UpTime is kept as text, not a parsed date.
    /// </summary>
    public class ModelFile
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 作者
        /// </summary>
        public string AuthorName { get; set; }
        /// <summary>
        /// 创建时间 
        /// </summary>
        public string UpTime { get; set; }
    }
}
