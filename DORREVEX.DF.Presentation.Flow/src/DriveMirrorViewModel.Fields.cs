namespace DORREVEX.DF.Presentation.Flow
{
    public abstract partial class DriveMirrorViewModel
    {
        /// <summary>
        /// Logs of an unfinished DD run, one per side (set by the static constructor).
        /// </summary>
        private static readonly string log_left_path;
        private static readonly string log_right_path;

        private bool _IsMD5Verify = true;
        private bool _IsSha1Verify;
        private bool _IsSha2Verify;
        private bool _IsDDMirror = true;
        private bool _IsE01Mirror;
    }
}
