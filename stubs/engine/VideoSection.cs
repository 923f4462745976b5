// Stands in for the video key-frame engine: no video is decoded and no frame is written.
using System.Collections.Generic;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Plugin.WindowsDataParse.VideoSecton
{
    /// <summary>
    /// The engine as the caller names it: VideoSecton.Single.VideoSection(...).
    /// </summary>
    public static class Single
    {
        public static void VideoSection(Case @case, IEnumerable<FileX> files, VideoSectionParameter parameter, FrameProgress progress)
        {
            System.Threading.Tasks.Task.Run(() => parameter.Asyn.Completed(false, "The video engine is not available here."));
        }
    }
}
