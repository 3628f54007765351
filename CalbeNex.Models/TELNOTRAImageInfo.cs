namespace CalbeNex.Models
{
    /// <summary>
    /// A picked or captured image as bytes.
    /// </summary>
    public class TELNOTRAImageInfo
    {
        public byte[] ByteArray { get; set; }
        /// <summary>
        /// Pixel size of the image as read from the file.
        /// </summary>
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
