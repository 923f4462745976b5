/*
 * Copies items from the open case into a folder the user picks, and writes an HTML table of what
 * was copied with MD5 hashes. It copies either the one highlighted item (FileInfo) or every
 * checked item (ChoseFile). On load it counts the items for the summary and hooks the progress
 * control. The start event checks the target path, opens the log table and hands off to one of
 * four Star_ methods, each queuing its work on the thread pool. Every file goes through _CopyFile,
 * which copies it, adds a log row and advances the bar on the UI thread. The shared _Continue flag
 * is set on start and cleared on stop or exit, and the copy loops test it between files.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Utility;
using DORREVEX.XDD.ForensicService;


using Base = DORREVEX.DF.Domain;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Core.Service;
using System.Utility;
using DORREVEX.Presentation.Core.Control;

namespace DORREVEX.DF.Presentation.Flow
{
	public partial class ResourceOutPutDialog : UserControl
	{
		public ResourceOutPutDialog()
		{
			InitializeComponent();
			_SavePath = string.Empty;
		}

		public ResourceManagerGridView Gridview = null;
		private StringBuilder _fileInfolog = null;
		public Base.FileX FileInfo = null;
		/// <summary>
		/// The checked items to export; when left null, BuildInfo(false) fills it from the checked
		/// nodes of the case tree.
		/// </summary>
		public List<FileX> ChoseFile;
		/// <summary>
		/// Bytes to be exported; it is the denominator ProcessBarDeep uses to turn each file's size
		/// into a share of the bar, and FileTotalDesc formats it for the summary.
		/// </summary>
		private long _FileTotalSize = 0;
		/// <summary>
		/// Nullable so a caller can pass a count in; when null on load it is counted from the case
		/// tree. Adding to a null value keeps it null, so it is set to 0 before any counting.
		/// </summary>
		public int? _FileCount;
		private int _FileDirCount = 0;
		/// <summary>
		/// Row number written into the log, raised once per file that passes through _CopyFile
		/// without an exception, so the first row shows 1.
		/// </summary>
		private int _RecordNum = 0;
		/// <summary>
		/// True while an export runs; worker loops test it before each item, so a stop takes effect
		/// at the next file rather than mid-copy. window_Closing also reads it.
		/// </summary>
		private bool _Continue = false;
		private string _SavePath;
		private string FileTotalDesc
		{
			get
			{
				return System.Utility.Helper.File.GetFileSize(_FileTotalSize, "F2", false);
			}
		}


		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Counts only when the caller supplied no count: the root itself if it is a checked
			// file, plus every checked file under it.
			if (!_FileCount.HasValue)
			{
				_FileCount = 0;
				FileX root = (FileX)GlobalView.CurrentCase.FileSystemTree;
				if (root.Checked == true && root.Type == FileItemType.File)
				{
					_FileCount += 1;
				}
				_FileCount += root.GetSubFileCount(x => x.Checked == true && x.Type == FileItemType.File);
			}
			highlight.CheckedCount = _FileCount.Value;

			fileSaveProcess.OnStar += new EventHandler<ProgressControlEventArgs>(fileSaveProcess_OnStar);
			fileSaveProcess.OnStop += new EventHandler<ProgressControlEventArgs>(fileSaveProcess_OnStop);
			fileSaveProcess.OnExit+=new EventHandler<ProgressControlEventArgs>(fileSaveProcess_OnExit);
			// The two layout boxes exclude each other: checking one unchecks the other, so OnStar
			// sees at most one checked.
			chkBuildPath.Checked+=new RoutedEventHandler((a,c)=>{
				chkBuildType.IsChecked=new bool?(false);		
			});
			chkBuildType.Checked+=new RoutedEventHandler((a,c)=>{
				chkBuildPath.IsChecked=new bool?(false);
			});

			// BuildInfo resets all three counters and recounts every file under the highlighted
			// item, checked or not, so its totals are the ones shown and used for progress.
			if (FileInfo != null)
			{
				GetOutFileInfo(FileInfo, ref _FileDirCount, ref _FileTotalSize, true);
				BuildInfo();
			}
			// GetWindow can return null when the control is not hosted in a window, hence the null
			// check before hooking Closing.
			var window = Window.GetWindow(this);
			if (window != null)
			{
				window.Closing += new System.ComponentModel.CancelEventHandler(window_Closing);
			}


		}

		/// <summary>
		/// While an export runs, closing asks a localized yes/no question and any answer but yes
		/// cancels the close; once _Continue is false the window closes without asking.
		/// </summary>
		void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (_Continue && !DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiZhiXingWenJianDaoChuGu_03622"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_03623"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_03624"), true))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Clearing the flag first stops the worker loops and keeps window_Closing from asking
		/// before the window closes.
		/// </summary>
		void fileSaveProcess_OnExit(object sender, ProgressControlEventArgs e)
		{
			_Continue = false;
			Window window = Window.GetWindow(this);
			if (window != null)
			{
				window.Close();
			}
		}

		/// <summary>
		/// The worker returns early at its next check but still writes the report for the files
		/// copied so far and runs its closing steps.
		/// </summary>
		void fileSaveProcess_OnStop(object sender, ProgressControlEventArgs e)
		{
			_Continue = false;
		}

		/// <summary>
		/// Setting e.IsContinue to false keeps the progress control from starting. Checked mode
		/// uses layout 2 (by extension) when chkBuildType is checked and layout 1 (mirrored paths)
		/// otherwise; highlighted mode needs FileInfo and picks extension grouping, single-file or
		/// folder copy.
		/// </summary>
		void fileSaveProcess_OnStar(object sender, ProgressControlEventArgs e)
		{
			if (string.IsNullOrEmpty(this.txtPath.Text.Trim()))
			{
				DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingXuanZeDaoChuWeiZhi_03625"), true, true);
				_SavePath = this.txtPath.Text.Trim();
				e.IsContinue = false;
				return;
			}

			_Continue = true;
			// The log builder must exist before a worker starts, because _CopyFile appends rows to
			// it from the pool thread.
			FileExportLog();

			if (!highlight.IsHighlightSelected)
			{
				if (chkBuildType.IsChecked == true)
				{
					Star_CopyFile(2);
					return;
				}
				Star_CopyFile(1);
				return;
			}

			if (FileInfo == null)
			{
				DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingXuanZeYaoDaoChuDeWenJian_03626"), true, true);
				e.IsContinue = false;
				return;
			}

			if (chkBuildType.IsChecked == true)
			{
				Star_CopyFile(FileInfo, this.txtPath.Text.Trim());
				return;
			}

			if (FileInfo.Type == FileItemType.File)
			{
				// For a single highlighted file the target is the chosen folder plus the item's
				// name.
				Star_CopyFile(FileInfo.FullPath, Path.Combine(this.txtPath.Text.Trim(), FileInfo.Name));
				return;
			}

			// A highlighted folder is copied from disk by CopyFolder into the chosen path.
			Star_CopyFolder(FileInfo.FullPath, this.txtPath.Text.Trim());
		}

		/// <summary>
		/// Copies the checked items on a pool thread, then writes the report into _SavePath and, on
		/// the UI thread, fills the bar, offers to open the folder in Explorer and closes the
		/// window.
		/// </summary>
		private void Star_CopyFile(int copytype = 1)
		{
			_SavePath = this.txtPath.Text.Trim();
			ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
			{
				// The layout number arrives as the work item's state object and is unboxed here.
				int copeType = (int)o;
				CopyFile(copeType);
				BuidExportFileLog(_SavePath);
				_Continue = false;
				Action finalAction = new Action(
					() =>
					{
						this.fileSaveProcess.ProgressValue = this.fileSaveProcess.ProgressMaxValue;
						this.fileSaveProcess.Stop();
						if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_DaoChuChengGong_03627"),
								   DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ChaKan_03628"),
								   DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_GuanBi_03629"),
								   true))
						{
							//打开文件导出的文件夹
							Process.Start("explorer.exe", this.txtPath.Text);
						}
						Window window = Window.GetWindow(this);
						if (window != null)
						{
							window.Close();
						}
					}
				);
				ControlExtension.BeginInvokeEx(finalAction);
			}), copytype);

		}

		/// <summary>
		/// 复制文件
		/// </summary>
		private void CopyFile(int copytype = 1)
		{
			string savepath = _SavePath;
			string finalpath = string.Empty;
			// The root is created up front so both layouts have an existing target folder.
			if (!Directory.Exists(savepath))
			{
				Directory.CreateDirectory(savepath);
			}

			foreach (var file in ChoseFile)
			{

				if (_Continue == false)
				{
					return;
				}
				if (file.Type != FileItemType.File)
				{
					continue;
				}

				// Any layout other than 1 groups files into subfolders by extension through the
				// recursive CopyFile overload.
				if (copytype != 1)
				{
					CopyFile(file, savepath);
					continue;
				}

				// Layout 1 keeps the file's full source path under the target with ':' replaced by
				// a localized string, so a file at C:\a\b.txt goes to target\C<text>\a\b.txt, a
				// relative path that Path.Combine keeps under the target.
				finalpath = Path.Combine(_SavePath, file.FullPath.Replace(":", DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Pan_03630")));
				_CopyFile(file, finalpath);
			}
		}

		/// <summary>
		/// Used for a highlighted item with extension grouping; when done it closes the window
		/// without a completion prompt.
		/// </summary>
		private void Star_CopyFile(DORREVEX.DF.Domain.FileX filex, string targetPath)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
			{
				var args = o as object[];
				var file_o = args[0] as FileX;
				var targetPath_o = args[1].ToSafeString();

				CopyFile(file_o, targetPath_o);
				BuidExportFileLog(targetPath);
				_Continue = false;
				Action finalAction = new Action(
					() =>
					{
						Window.GetWindow(this).Close();
					}
				);
				ControlExtension.BeginInvokeEx(finalAction);
			}), new object[] { filex, targetPath });
		}

		/// <summary>
		/// Walks the item's subtree depth first and places each file in a subfolder named by its
		/// lowercased Extension, so files whose Extension reads JPG and jpg share one folder.
		/// </summary>
		private void CopyFile(DORREVEX.DF.Domain.FileX filex, string targetPath)
		{
			if (_Continue == false)
			{
				return;
			}
			if (filex.Type == FileItemType.File)
			{
				string finalpath = Path.Combine(targetPath, filex.Extension.ToLower(), filex.Name);
				_CopyFile(filex, finalpath);
				return;
			}
			foreach (FileX file in filex.Nodes)
			{
				if (_Continue == false)
				{
					return;
				}
				CopyFile(file, targetPath);
			}
		}

		private void Star_CopyFile(string fileName, string targetPath)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
			{
				var args = o as object[];
				var fileName_o = args[0].ToSafeString();
				var targetPath_o = args[1].ToSafeString();
			
				// The source is copied only when IsValid accepts its path; the report and the
				// completion steps run either way.
				if (System.Utility.Helper.File.IsValid(fileName_o))
				{
					var fileinfo = new FileInfo(fileName_o);
					_CopyFile(PushObject(fileinfo), targetPath_o);
				}

				// The file name is trimmed from the target path so the report lands in the chosen
				// folder, since the plain branch of the export appends the highlighted name to the
				// folder path.
				BuidExportFileLog(targetPath.TrimEnd(this.FileInfo.Name, StringComparison.Ordinal));
				_Continue = false;
				Action finalAction = new Action(
					() =>
					{
						this.fileSaveProcess.ProgressValue = this.fileSaveProcess.ProgressMaxValue;
						this.fileSaveProcess.Stop();
						if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_DaoChuChengGong_03631"),
								   DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ChaKan_03632"),
								   DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_GuanBi_03633"),
								   true))
						{
							//打开文件导出的文件夹
							Process.Start("explorer.exe", Path.GetDirectoryName(this.txtPath.Text));
						}
						Window window = Window.GetWindow(this);
						if (window != null)
						{
							window.Close();
						}
					}
				);
				ControlExtension.BeginInvokeEx(finalAction);
			}), new object[] { fileName, targetPath });
		}

		/// <summary>
		/// Wraps a file on disk as a FileX of type File with its size, attributes and times, so
		/// _CopyFile and WriteLogInfo can treat it like a case item.
		/// </summary>
		private FileX PushObject(FileInfo fileinfo)
		{
			FileX file = new FileX();
			file.FullPath = fileinfo.FullName;
			file.Name = fileinfo.Name;
			file.Size = fileinfo.Length;
			file.CreationDate = fileinfo.CreationTime;
			file.Type = FileItemType.File;
			file.Attributes = fileinfo.Attributes;
			file.LastAccessDate = fileinfo.LastAccessTime;
			file.LastWriteDate = fileinfo.LastWriteTime;
			return file;
		}

		/// <summary>
		/// Paths under 260 characters, the classic Windows limit, use File.Copy, and only when
		/// IsValid rejects the target; longer paths go through LongPathFileOperator with overwrite
		/// off.
		/// </summary>
		private void _CopyFile(DORREVEX.DF.Domain.FileX file, string targetName)
		{
			try
			{
				// The source's last path segment is shown as the progress message and trimmed off
				// the target to find the folder to create, which relies on the target ending in
				// that same name.
				var tempName = file.FullPath.Split('\\').LastOrDefault();
				this.BeginInvokeEx(new Action(
						() =>
						{
							this.fileSaveProcess.ProgressMessage = tempName;
						}));
				if (file.FullPath.Length < 260 && targetName.Length < 260)
				{
					if (!System.Utility.Helper.File.IsValid(targetName))
					{
						var dir = targetName.TrimEnd(tempName, StringComparison.Ordinal);
						if (!Directory.Exists(dir))
						{
							Directory.CreateDirectory(dir);
						}
						System.IO.File.Copy(file.FullPath, targetName);
					}
				}
				else
				{
					System.Utility.Helper.LongPathFileOperator.Copy(file.FullPath, targetName, false);
				}

				// Also reached when the short-path branch skipped the copy, so that file still
				// gets a number and a log row.
				_RecordNum += 1;

				WriteLogInfo(file);
			}
			catch (Exception ex)
			{
				// A failure is logged and the file gets no row or number, but the bar still
				// advances below, so it reaches the end even when copies fail.
				LogHelper.Error("Export File", ex);
			}
			// Runs on a pool thread, so the bar is updated through BeginInvokeEx.
			this.BeginInvokeEx(new Action(
							() =>
							{
								ProcessBarDeep(file.Size);
							}));
		}


		private void Star_CopyFolder(string folderPath, string targetPath)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
			{
				var args = o as object[];
				var folderPath_o = args[0].ToSafeString();
				var targetPath_o = args[1].ToSafeString();
				// Exceptions from the folder copy are swallowed, so the report and the completion
				// prompt run even after a failure.
				try
				{
					CopyFolder(folderPath_o, targetPath_o);
				}
				catch
				{
				}
				BuidExportFileLog(targetPath);
				_Continue = false;
				Action finalAction = new Action(
					() =>
					{
						this.fileSaveProcess.ProgressValue = this.fileSaveProcess.ProgressMaxValue;
						this.fileSaveProcess.Stop();
						if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_DaoChuChengGong_03634"),
								   DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ChaKan_03635"),
								   DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_GuanBi_03636"),
								   true))
						{
							//打开文件导出的文件夹
							Process.Start("explorer.exe", this.txtPath.Text);
						}
						Window window = Window.GetWindow(this);
						if (window != null)
						{
							window.Close();
						}
					}
				);
				ControlExtension.BeginInvokeEx(finalAction);
			}), new object[] { folderPath, targetPath });
		}

		/// <summary>
		/// Nests a folder named after folderPath's last segment under targetPath: C:\a\docs with
		/// target D:\out puts docs\x.txt at D:\out\docs\x.txt and docs\sub\y.txt at
		/// D:\out\docs\sub\y.txt.
		/// </summary>
		private void CopyFolder(string folderPath, string targetPath)
		{
			string targetPathParent = folderPath.Split('\\').LastOrDefault();
			if (targetPathParent != null)
			{
				targetPathParent = Path.Combine(targetPath, targetPathParent);
			}
			
			DirectoryInfo dir = new DirectoryInfo(folderPath);
			var entries= dir.GetFileSystemInfos();

			for (int i = 0; i < entries.Length; i++)
			{
				if (_Continue == false)
				{
					return;
				}
				var entry = entries[i];
				if ((entry.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
				{
					CopyFolder(entry.FullName, targetPathParent);
					continue;
				}
				// The parameter is reused for each file's target; the folder base stays in
				// targetPathParent.
				targetPath = Path.Combine(targetPathParent, entry.Name);

				var file = (FileInfo)entry;

				_CopyFile(PushObject(file),targetPath);
			}
		}

		/// <summary>
		/// 计算文件信息
		/// </summary>
		/// <param name="file"></param>
		/// <param name="filedircount"></param>
		/// <param name="filetotalsize"></param>
		/// <param name="ischecked"></param>
		private void GetOutFileInfo(Base.FileX file, ref int filedircount, ref long filetotalsize, bool ischecked = true)
		{
			// Any item with children counts as one directory after its children, whatever its
			// type; a childless Folder counts one; a File adds its size and one file, only when
			// checked if ischecked is true. A folder with files of 10 and 20 bytes adds 1
			// directory, 2 files and 30 bytes.
			if (file.Nodes.Count > 0)
			{
				foreach (FileX child in file.Nodes)
				{
					GetOutFileInfo(child, ref filedircount, ref filetotalsize, ischecked);
				}
				filedircount += 1;
				return;
			}

			if (file.Type == FileItemType.Folder)
			{
				filedircount += 1;
				return;
			}

			if (file.Type != FileItemType.File)
			{
				return;
			}

			if (ischecked)
			{
				if (file.Checked == true)
				{
					filetotalsize += long.Parse(file.Size.ToSafeString());
					_FileCount += 1;
				}
			}
			else
			{
				filetotalsize += long.Parse(file.Size.ToSafeString());
				_FileCount += 1;
			}
		}

		/// <summary>
		/// 计算文件信息描述，在弹出界面显示
		/// </summary>
		private void BuildInfo(bool highlighted = true)
		{
			var sb = new StringBuilder();
			if (highlighted)
			{
				_FileDirCount = 1;
				_FileCount = 0;
				_FileTotalSize = 0;
				GetOutFileInfo(FileInfo, ref _FileDirCount, ref _FileTotalSize, false);
				sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_DaoChuGaoLiangXuanZhongWenJian_03637") + "\r\n");
				sb.Append(FileInfo.Name + "\r\n");
				// A single file shows its own SizeDesc rather than the computed total.
				if (FileInfo.Type == FileItemType.Folder)
				{
					sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_XuanZhongMuLuGeShu_03638") + _FileDirCount + "\r\n");
					sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_XuanZhongWenJianGeShu_03639") + _FileCount + "\r\n");
					sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_XuanZhongWenJianDaXiao_03640") + FileTotalDesc + "\r\n");
				}
				else
				{
					sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_XuanZhongWenJianGeShu_03641") + "\r\n");
					sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_XuanZhongWenJianDaXiao_03642") + (FileInfo).SizeDesc + "\r\n");
				}

				txtInfo.Text = sb.ToString();
				return;
			}

			_FileDirCount = 0;
			_FileCount = 0;
			_FileTotalSize = 0;
			// Built lazily from the tree so a caller may supply its own list instead.
			if (ChoseFile == null)
			{
				ChoseFile = GlobalView.CurrentCase.FileSystemTree.GetNodes(n => n.Checked == true, true).Select(n => n as FileX).ToList();
			}

			// Folders are counted but add no size; two folders and files of 100, 200 and 300 bytes
			// give 2 directories, 3 files and 600 bytes.
			foreach (var file in ChoseFile)
			{
				if (file.Type == FileItemType.Folder)
				{
					_FileDirCount++;
					continue;
				}
				_FileCount += 1;
				_FileTotalSize += file.Size;
			}

			sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_DaoChuDaGouXuanZhongWenJian_03643") + "\r\n");
			sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_XuanZhongMuLuGeShu_03644") + _FileDirCount + "\r\n");
			sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_XuanZhongWenJianGeShu_03645") + _FileCount + "\r\n");
			sb.Append(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_XuanZhongWenJianZongDaXiao_03646") + FileTotalDesc + "\r\n");

			txtInfo.Text = sb.ToString();
		}

		private void ProcessBarDeep(long filesize)
		{

			double share = 0;
			if (filesize > 0)
			{
				// Each file adds its share of _FileTotalSize in percent, rounded to two decimals
				// before scaling: 250 of 1000 bytes adds 25, while 3 of 1000 bytes gives 0.003,
				// shown as 0.00, and adds nothing.
				share = Convert.ToDouble(filesize) / Convert.ToDouble(_FileTotalSize);
			}
			this.fileSaveProcess.ProgressValue += Convert.ToDouble(share.ToString("0.00")) * 100;
		}

		/// <summary>
		/// Adds a row for each file WinFileFinder finds under desPath, and does nothing when that
		/// folder does not exist.
		/// </summary>
		private void CreateLogInfo(string desPath)
		{
			if (!Directory.Exists(desPath))
			{
				return;
			}
			WinFileFinder finder = new WinFileFinder(false, false);
			var files = finder.FindAll(desPath);
			foreach (var file in files)
			{
				WriteLogInfo(file);
			}
		}

		private void WriteLogInfo(DORREVEX.DF.Domain.FileX fileX)
		{
			string filePath;
			// Items with children are only walked; rows are written for files alone, numbered with
			// the current _RecordNum.
			if (fileX.Nodes.Count > 0)
			{
				foreach (DORREVEX.DF.Domain.FileX file in fileX.Nodes)
				{
					WriteLogInfo(file);
				}
				return;
			}

			if (fileX.Type != FileItemType.File)
			{
				return;
			}

			_fileInfolog.AppendLine("<tr>");
			_fileInfolog.AppendLine("<td>" + _RecordNum + "</td>");
			_fileInfolog.AppendLine("<td>" + WebUtility.HtmlEncode(fileX.Name) + "</td>");
			VerifyService verify = new VerifyService(EnumVerifyType.MD5);

			// The hash comes from the file on disk when present, otherwise from the path
			// FileRecovery returns for a recovered copy.
			if (System.IO.File.Exists(fileX.FullPath))
			{
				filePath = fileX.FullPath;
			}
			else
			{
				filePath = FileRecovery.RecoveryFile(fileX);
			}

			_fileInfolog.AppendLine("<td>" + verify.GenerateVerifyCodeByFile(filePath) + "</td>");
			// Name and path are HTML-encoded; attributes and dates are written as they are.
			_fileInfolog.AppendLine("<td>" + WebUtility.HtmlEncode(fileX.FullPath) + "</td>");
			_fileInfolog.AppendLine("<td>" + fileX.AttrubuteDesc + "</td>");
			_fileInfolog.AppendLine("<td>" + fileX.CreationDate + "</td>");
			_fileInfolog.AppendLine("<td>" + fileX.LastAccessDate + "</td>");
			_fileInfolog.AppendLine("<td>" + fileX.LastWriteDate + "</td>");
			_fileInfolog.AppendLine("</tr>");
		}

		private void FileExportLog()
		{
			// A fresh builder per run drops earlier rows; the header columns match the cell order
			// written by WriteLogInfo, with only the MD5 header not localized.
			_fileInfolog = new StringBuilder();
			_fileInfolog.AppendLine("<div>");
			_fileInfolog.AppendLine("<table width=\"100%\" class=\"gridtable\">");
			_fileInfolog.AppendLine("<tr>");
			_fileInfolog.AppendLine(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_thXuHaoth_03647"));
			_fileInfolog.AppendLine(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_thWenJianMingth_03648"));
			_fileInfolog.AppendLine("<th>MD5</th>");
			_fileInfolog.AppendLine(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_thQuanLuJingth_03649"));
			_fileInfolog.AppendLine(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_thWenJianShuXingth_03650"));
			_fileInfolog.AppendLine(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_thChuangJianRiQith_03651"));
			_fileInfolog.AppendLine(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_thZuiHouFangWenRiQith_03652"));
			_fileInfolog.AppendLine(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_thZuiHouBianJiRiQith_03653"));
			_fileInfolog.AppendLine("</tr>");
		}

		private void BuidExportFileLog(string desPath)
		{
			FileExportReport report = new FileExportReport();
			// The accumulated table goes to FileExportReport, which writes it under desPath.
			report.FileExportReportExport(desPath, _fileInfolog);
		}

		private void BrowseButton_Click(object sender, RoutedEventArgs e)
		{
			// Does nothing when no item is highlighted, in either mode.
			if (FileInfo == null)
			{
				return;
			}
			string path = null;
			// For a highlighted file the chosen folder is used as is, since OnStar appends the
			// name; otherwise the item's name is appended to the chosen folder here.
			if (FileInfo.Type == FileItemType.File && highlight.IsHighlightSelected)
			{
				if (!ResourceBrowser.OpenDirectoryDialog(ref path))
				{
					return;
				}
				this.txtPath.Text = path;
				return;
			}
			else
			{
				if (!ResourceBrowser.OpenDirectoryDialog(ref path))
				{
					return;
				}
				this.txtPath.Text = Path.Combine(path, FileInfo.Name);
			}
		}

		private void highlight_OnSelectedChanged(object sender, EventArgs e)
		{
			// Leaving highlighted mode recounts from ChoseFile; entering it recounts the
			// highlighted item only when highlighting is enabled.
			if (!highlight.IsHighlightSelected)
			{
				BuildInfo(false);
				return;
			}
			if (highlight.IsHighlightEnabled)
			{
				BuildInfo(true);
			}
		}
	}
}
