using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace DORREVEX.DF.Domain
{
    public enum FileItemType
    {
        Root,
        Device,
        Partition,
        Layer,
        Array,
        FileSystem,
        Logic,
        Folder,
        File,
        Dir,
        KeyWord,
        SelfFile,
        SpecialFile,
        VIRTUAL,
        FILE = File,
        FOLDER = Folder,
        Directory = Folder,
        Disk = Device
    }

    public interface IFileX
    {
        string Name { get; set; }

        string FullPath { get; set; }

        FileItemType Type { get; set; }

        long Size { get; set; }
    }

    /// <summary>
    /// A file or folder of the evidence, as a node of Case.FileSystemTree.
    /// </summary>
    public class FileX : DFTreeNode, IFileX
    {
        private string _Name;
        private bool _IsFlat;

        [Display(ColumnIndex = 1, Width = 200)]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Alias { get; set; }

        /// <summary>
        /// The name that the tree shows; the Name when none is set.
        /// </summary>
        public string DisplayName { get; set; }

        public override string NodeText
        {
            get { return base.NodeText ?? DisplayName ?? Name; }
            set { base.NodeText = value; }
        }

        /// <summary>
        /// Path of the file inside the evidence (from the device root).
        /// </summary>
        public string Path { get; set; }

        private string _DisplayPath;

        /// <summary>
        /// Path shown to the user.
        /// </summary>
        [Display(ColumnIndex = 8, Width = 300)]
        public string DisplayPath
        {
            get { return _DisplayPath ?? Path ?? FullPath; }
            set { _DisplayPath = value; }
        }

        /// <summary>
        /// Where the file is on this machine.
        /// </summary>
        public string FullPath { get; set; }

        [Display(ColumnIndex = 3, Width = 80)]
        public FileItemType Type { get; set; }

        public long Size { get; set; }

        [Display(ColumnIndex = 2, Width = 100)]
        public string SizeDesc
        {
            get { return FileX.GetSizeDesc(Size); }
        }

        public FileAttributes Attributes { get; set; }

        [Display(ColumnIndex = 7, Width = 120)]
        public string AttrubuteDesc
        {
            get { return Attributes.ToString(); }
        }

        [Display(ColumnIndex = 4, Width = 140)]
        public DateTime? CreationDate { get; set; }

        [Display(ColumnIndex = 5, Width = 140)]
        public DateTime? LastWriteDate { get; set; }

        [Display(ColumnIndex = 6, Width = 140)]
        public DateTime? LastAccessDate { get; set; }

        public string Extension
        {
            get { return Type == FileItemType.Folder ? string.Empty : System.IO.Path.GetExtension(Name ?? FullPath ?? string.Empty).TrimStart('.'); }
        }

        [JsonIgnore]
        public Dictionary<string, string> ExifInfoDic { get; set; }

        /// <summary>
        /// Shown flat (all nested files in one list).
        /// </summary>
        [JsonIgnore]
        public bool IsFlat
        {
            get { return _IsFlat; }
            set
            {
                _IsFlat = value;
                OnPropertyChanged("IsFlat");
            }
        }

        /// <summary>
        /// The data is not on this machine's file system and has to be recovered first.
        /// </summary>
        [JsonIgnore]
        public bool IsNeedRecovery
        {
            get { return Type == FileItemType.File && !File.Exists(FullPath); }
        }

        /// <summary>
        /// Where a recovered copy of the file was written.
        /// </summary>
        public string RecoveryPath { get; set; }

        /// <summary>
        /// Builds the node of a file, or of a folder with everything below it, from the disk.
        /// </summary>
        public static FileX FromPath(string path, string name = null)
        {
            FileSystemInfo info = System.IO.Directory.Exists(path) ? new DirectoryInfo(path) : new FileInfo(path);
            var fileX = new FileX
            {
                ID = Guid.NewGuid().ToString(),
                Name = name ?? info.Name,
                FullPath = info.FullName,
                Attributes = info.Exists ? info.Attributes : 0,
                CreationDate = info.Exists ? info.CreationTime : (DateTime?)null,
                LastWriteDate = info.Exists ? info.LastWriteTime : (DateTime?)null,
                LastAccessDate = info.Exists ? info.LastAccessTime : (DateTime?)null
            };
            if (info is DirectoryInfo dir)
            {
                fileX.Type = FileItemType.Folder;
                fileX.NodeType = DFTreeNodeType.Folder;
                try
                {
                    foreach (var child in dir.EnumerateFileSystemInfos())
                    {
                        fileX.Nodes.Add(FromPath(child.FullName));
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    LogHelper.Error("FileX.FromPath " + path, ex);
                }
                fileX.Size = fileX.Nodes.Cast<FileX>().Sum(n => n.Size);
            }
            else
            {
                fileX.Type = FileItemType.File;
                fileX.NodeType = DFTreeNodeType.Leaf;
                fileX.Size = info.Exists ? ((FileInfo)info).Length : 0;
            }
            return fileX;
        }

        public static string GetSizeDesc(long size)
        {
            return System.Utility.Helper.File.GetFileSize(size, "0.##");
        }

        /// <summary>
        /// Adds every node below (not this one) that matches to the list.
        /// </summary>
        public void FindAll(Func<DFTreeNode, bool> predicate, IList<DFTreeNode> result)
        {
            foreach (var node in GetSubNodes(predicate, true))
            {
                result.Add(node);
            }
        }

        public IEnumerable<FileX> GetSubFiles(Func<FileX, bool> predicate)
        {
            return GetSubNodes(n => n is FileX f && predicate(f), true).Cast<FileX>().ToList();
        }

        public int GetSubFileCount(Func<FileX, bool> predicate)
        {
            return GetSubFiles(predicate).Count();
        }

        public void SetSubFilesProperty(Action<FileX> action)
        {
            foreach (var file in GetSubFiles(f => true))
            {
                action(file);
            }
        }

        /// <summary>
        /// True when this FileX is an ancestor of the given one.
        /// </summary>
        public bool IsParentFileX(FileX fileX)
        {
            for (var node = fileX?.Parent; node != null; node = node.Parent)
            {
                if (node == this)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the EXIF tags of an image file on this machine.
        /// </summary>
        public bool TryReadExifInfo(ref Dictionary<string, string> exifInfo)
        {
            if (!Constants.ImageExtensions.Contains(Extension, StringComparer.OrdinalIgnoreCase) || !File.Exists(FullPath))
            {
                return false;
            }
            try
            {
                exifInfo = ImageMetadataReader.ReadMetadata(FullPath).OfType<ExifDirectoryBase>().SelectMany(d => d.Tags)
                    .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First().Description);
                return exifInfo.Count > 0;
            }
            catch (ImageProcessingException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A result node that stands for a file of the evidence.
    /// </summary>
    public class FileEntity : FileX
    {
        public FileX ProxyFileX { get; set; }
    }

    /// <summary>
    /// A file whose content does not match its extension.
    /// </summary>
    public class FileExtensionModifiedInfo : FileX
    {
        public FileX ProxyFileX { get; set; }

        public string RealExtensionName { get; set; }
    }

    public class SecretFile : FileX
    {
        public FileX ProxyFileX { get; set; }

        public string TxtVol { get; set; }

        public string ZipSourcePath { get; set; }
    }

    public class MftFile : FileX
    {
        public bool IsFile { get; set; }
    }

    public class FileRecoveryInfo : DFTreeNode
    {
        public string Name { get; set; }

        public string Extension { get; set; }

        public long Size { get; set; }

        public string RecoveryPath { get; set; }
    }
}
