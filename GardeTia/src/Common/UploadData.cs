namespace GardeTia.Common
{
    /// <summary>
    /// What the upload wizard would send. The program has no upload service to send it to, so
    /// Upload sends nothing and says so.
    /// </summary>
    public class UploadData
    {
        private string uploadMessage = string.Empty;

        public string UploadMessage
        {
            get { return uploadMessage; }
        }

        /// <summary>
        /// Always false: nothing is uploaded.
        /// </summary>
        public bool Upload()
        {
            uploadMessage = "Nothing was uploaded: this version of GardeTia has no upload service.";
            return false;
        }
    }
}
