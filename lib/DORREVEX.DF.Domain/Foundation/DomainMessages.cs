using System.Collections.Generic;

namespace DORREVEX.DF.Domain.CommonEnum
{
    /// <summary>
    /// A choice of a list: the text shown and the value it stands for.
    /// </summary>
    public class Code
    {
        public string Name { get; set; }

        public int Value { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace DORREVEX.DF.Domain.ConversationInfoModels
{
    public class StringMessage
    {
        public string MsgContent { get; set; }
    }

    public class ImageMessage
    {
        public string ImagePath { get; set; }

        public string ThumbnailImagePath { get; set; }
    }

    public class LongImgExpressionMessage
    {
        public string ImgPath { get; set; }

        public double? ImageWidth { get; set; }
    }

    public class VideoMessage
    {
        public string VideoPath { get; set; }

        public string ThumbnailImagePath { get; set; }
    }

    public class AudioMessage
    {
        public string AudioPath { get; set; }
    }

    public class URLMessage
    {
        public string URL { get; set; }

        public string URLShowName { get; set; }
    }

    public class FileTransferMessage
    {
        public string FilePath { get; set; }

        public string ShowName { get; set; }

        public long FileLength { get; set; }
    }

    public class MapMessage
    {
        public string DisplayName { get; set; }

        public string Location { get; set; }
    }
}

namespace DORREVEX.DF.Domain.Messages
{
    /// <summary>
    /// Sent when a device is removed from the case.
    /// </summary>
    public class RemoveDeviceMessage
    {
    }

    /// <summary>
    /// Sent when the last device is gone, so the views reset their buttons.
    /// </summary>
    public class ResetEnableButton
    {
    }

    /// <summary>
    /// Asks the views to show the files that a result came from.
    /// </summary>
    public class ShowAssociatedFileMessage
    {
        public List<string> Files { get; set; }
    }

    public class MenuToShowAssociatedFileMessage
    {
        public List<string> Files { get; set; }
    }

    public class ThirdMenuToShowAssociatedFileMessage
    {
        public List<string> Files { get; set; }
    }
}

namespace DORREVEX.XDD.ForensicService
{
    public enum EnumDateTime
    {
        Year,
        Month,
        Day
    }

    /// <summary>
    /// A row of the timeline: a year, a month or a day.
    /// </summary>
    public class BaseTimelineItem
    {
        public EnumDateTime Type { get; set; }
    }

    /// <summary>
    /// A file access record of the file access analysis.
    /// </summary>
    public class FileAccessRecord
    {
    }
}

namespace DORREVEX.DF.Plugin.WindowsDataParse.VideoSecton
{
    using System;

    /// <summary>
    /// Reports how far the framing of the current video has come.
    /// </summary>
    public delegate void FrameProgress(double progress);

    public class VideoSectionParameter
    {
        public IAsynNotify Asyn { get; set; }

        /// <summary>
        /// Extensions of the videos to frame, separated by ';'.
        /// </summary>
        public string OnlyExtendArray { get; set; }

        /// <summary>
        /// Interval between two frames.
        /// </summary>
        public int VideoInterval { get; set; }

        public string VideoSectionSavePath { get; set; }

        /// <summary>
        /// Largest video to frame.
        /// </summary>
        public int MaxSize { get; set; }

        public bool OnlyTheSelected { get; set; }
    }
}
