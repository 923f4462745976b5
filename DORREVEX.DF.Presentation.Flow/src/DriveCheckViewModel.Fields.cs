namespace DORREVEX.DF.Presentation.Flow
{
    public abstract partial class DriveCheckViewModel
    {
        /// <summary>
        /// MD5 verification is on by default. SHA-1 and SHA-2 start off.
        /// </summary>
        private bool _IsMD5Verify = true;
        private bool _IsSha1Verify;
        private bool _IsSha2Verify;
    }
}
