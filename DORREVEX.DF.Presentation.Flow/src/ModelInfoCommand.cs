/*
 * Turns a record selected in a grid into a FileViewerMessage and broadcasts it through the
 * MvvmLight default Messenger, tagged for the forensics-results module. Each public command
 * handles one record type and picks one of three payload forms: a file path, a stream, or a byte
 * buffer, with strings turned into buffers as UTF-8. Some commands first do work to get that
 * payload. Browser history is downloaded over HTTP on a background task, FoxMail bodies are cut
 * out of a file by offset and parsed, and FileX entries may be recovered to disk first. No state
 * is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using MimeKit;
using DORREVEX.DF.Domain;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.PythonInterface;
using DORREVEX.DF.Utility;
using DORREVEX.XDD.Control;
using System.Utility.Helper;
using File = System.IO.File;

namespace DORREVEX.DF.Presentation.Flow
{
	internal class ModelInfoCommand
	{
		/// <summary>
		/// The extension comes from the entry's Name, not its Url. A sender grid is required
		/// because the finished message is posted through its Dispatcher. Nothing is sent when the
		/// Url or the extension is empty.
		/// </summary>
		public static void BrowserHistoryCommand(BrowserHistory entity, GridView sender = null)
		{
			var extension = Path.GetExtension(entity.Name);

            if (entity != null && sender != null && !string.IsNullOrEmpty(entity.Url) && !string.IsNullOrEmpty(extension))
            {
                List<CancellationTokenSource> tasksToken=new List<CancellationTokenSource>();

                tasksToken.ForEach(token =>
                {
                    try
                    {
                        token.Cancel();
                        token.Dispose();
                    }
                    catch{}

                });

                tasksToken.Clear();

                Task.Factory.StartNew(() =>
                 {
						Stream sourceStream = null;

						try
						{                       
	                        var tokenSource = new CancellationTokenSource();

	                        tasksToken.Add(tokenSource);

	                        tokenSource.Token.ThrowIfCancellationRequested();

							long headerLength = 0;

							// The helper fills headerLength by ref, and that value is then used as
							// the number of bytes to read from the returned stream.
							sourceStream = HttpUtils.SendSyncRequestToGetStream(entity.Url,"", System.EnumHttpMode.Get, Encoding.Default,ref headerLength,"","");

							if (sourceStream == null)
							{
								return;
							}

							byte[] buffer=null;

	                        using (sourceStream)
	                        using (BinaryReader reader = new BinaryReader(sourceStream))
	                        {
	                            // BinaryReader.ReadBytes returns fewer than headerLength bytes if
	                            // the stream ends first, so the buffer may be shorter than the
	                            // reported length.
	                            buffer = reader.ReadBytes((int)headerLength);
	                        }

	                        // The send is marshalled back to the grid's UI thread so that
	                        // receivers do not run on the worker task.
	                        sender.Dispatcher.BeginInvoke(new Action(() =>
	                        {
	                            Messenger.Default.Send(CreateForensicsResultsBufferMessage(buffer,extension));
	                        }));

						}
						catch {} finally
						{
							if (sourceStream != null) {
								sourceStream.Close();
							}
						}

                });             
            }
		}

		/// <summary>
		/// Cuts the mail bytes out of FileSource using the body offsets and parses them as an
		/// email. Every leaf content stream is then joined into one memory stream and sent as a
		/// stream message with the default .html extension.
		/// </summary>
		public static void FoxMailInfoCommand(FoxMailInfo info, GridView sender = null)
		{
			byte[] result;
			ExtMail extMail = null;
			MemoryStream bodyStream = null;
			if (!TryReadFileBytes(info.FileSource, info.BodyPostion.StartOffset, info.BodyPostion.EndOffset, out result))
			{
				return;
			}

			// Only a Coding containing "utf-8" selects UTF-8, matched case-insensitively. Any
			// other coding passes null to the reader.
			Encoding encoding = (info.Coding.ToLowerInvariant().Contains("utf-8")) ? Encoding.UTF8 : null;
			var stream = new MemoryStream(result, false);
			extMail = new EmailReader().GetEmail(stream, encoding);
			if (extMail == null)
			{
				return;
			}

			bodyStream = new MemoryStream();
			AppendMailContent(extMail, bodyStream);
			if (bodyStream == null || bodyStream.Length <= 0L)
			{
				return;
			}

			// The stream is rewound so the viewer starts reading at the first byte.
			bodyStream.Position = 0L;
			Messenger.Default.Send(CreateForensicsResultsStreamMessage(bodyStream));
		}

		/// <summary>
		/// Previews the first entry of SourceFilePaths. If that file is a shortcut, the extension
		/// is taken from SourcePath instead. For example, "a.lnk" with SourcePath "report.docx"
		/// gives ".docx". The comparison is case-sensitive, so ".LNK" is kept as is.
		/// </summary>
		public static void RecycleFileInfoCommand(RecycleFileInfo info, GridView sender = null)
		{
			var fileAvaiable=info.SourceFilePaths.FirstOrDefault();
			string extension;

			if(fileAvaiable==null)
			{
				return;
			}else
			{
				extension=new FileInfo(fileAvaiable).Extension;
				if (extension == ".lnk"){
					extension = new FileInfo(info.SourcePath).Extension;
				}
			}

			FileViewerMessage previewMessage=CreateForensicsResultsPathMessage(fileAvaiable,extension);

			Messenger.Default.Send<FileViewerMessage>(previewMessage);
		}

		/// <summary>
		/// Walks the mail depth-first. A part with a non-empty ContentStream contributes that
		/// stream, and its child Entities are not visited. Otherwise each child is appended in
		/// order. Each stream is closed after it is copied.
		/// </summary>
		private static void AppendMailContent(ExtMail mail, MemoryStream bodyStream)
		{
			if (mail != null)
			{
				if (mail.ContentStream != null && mail.ContentStream.Length > 0L)
				{
					TypeExtension.Append(bodyStream, mail.ContentStream);
					mail.ContentStream.Close();
				}
				else if (mail.Entities.IsValid())
				{
					foreach (ExtMail part in mail.Entities)
					{
						AppendMailContent(part, bodyStream);
					}
				}
			}
		}

		/// <summary>
		/// The extension is normalised to a leading dot, so "JPG " becomes ".jpg". DisplayPath and
		/// the FileX itself travel with the message.
		/// </summary>
		public static void FileXCommand(FileX fileX, GridView sender = null)
		{
			var previewMessage= CreateForensicsResultsPathMessage(fileX.FullPath, string.Format(".{0}", fileX.Extension.ToLower().Trim()));

			previewMessage.DisplayPath = fileX.DisplayPath;
			previewMessage.FileX = fileX;

			// Files that need recovery and are under 62914560 bytes (60 × 1024 × 1024) are
			// recovered to disk at most once, and only while RecoveryPath is blank. Larger ones
			// are shown as an icon backed by a SysStream over the FileX.
			if (fileX.IsNeedRecovery)
			{
				//大于60M显示图标
                if (fileX.Size < 62914560L)
				{
					if (TypeExtension.IsNullOrEmptyOrWhiteSpace(fileX.RecoveryPath))
					{
						FileRecovery.RecoveryFile(fileX);
					}

                    // The previewed path switches from FullPath to the recovered copy.
                    previewMessage.Path = fileX.RecoveryPath;

				}else
				{
                	previewMessage.Type = FileViewerArgsType.Icon; 
                	previewMessage.Stream = new SysStream(fileX);
				}

			}

			Messenger.Default.Send(previewMessage);

		}

		public static void DataFilesCommand(DataFiles entity, GridView sender = null)
		{
			Messenger.Default.Send(CreateForensicsResultsPathMessage(entity.DataPath, Path.GetExtension(entity.DataPath)));
		}

		public static void MacMailInfoCommand(MacMailInfo info, GridView sender = null)
		{
			// Nothing is sent when the record has no parsed message.
			if (info.MacMessage != null)
			{
				string htmlBody = info.MacMessage.HtmlBody;
                Messenger.Default.Send(CreateForensicsResultsBufferMessage(htmlBody, ".html"));
			}
		}

		public static void ThunderbirdInfoCommand(ThunderbirdInfo info, GridView sender = null)
		{
			string htmlBody = info.ThunderMessage.HtmlBody;
            Messenger.Default.Send(CreateForensicsResultsBufferMessage(htmlBody, ".html"));
		}

		/// <summary>
		/// This is the same path message, but flagged for the viewer to open with the Windows
		/// Photos service.
		/// </summary>
		public static void PicInfoCommand(PicInfo info, GridView sender = null)
		{
			var message= CreateForensicsResultsPathMessage(info.FullPath, Path.GetExtension(info.FullPath));
			message.Behavior = FileViewerMessageBehavior.OpenWithWindowsPhotosService;
			Messenger.Default.Send(message);
		}

		public static void EMessageInfoCommand(EMessageInfo info, GridView sender = null)
		{
			// The HTML stream is preferred. Otherwise the plain Body is sent as UTF-8 bytes
			// labelled .html, and nothing is sent when neither is present.
			if (info.HasHtmlBody)
			{
				Messenger.Default.Send(CreateForensicsResultsStreamMessage(info.HtmlBodyStream));
			}
			else
			{
				if (info.HasBody)
				{
					Messenger.Default.Send(CreateForensicsResultsBufferMessage(info.Body, ".html"));
				}
			}
		}

		public static void FoxMailInfoForMacCommand(FoxMailInfoForMac entity, GridView sender = null)
		{
			if (string.IsNullOrEmpty(entity.FileSource))
			{
				return;
			}

			if (File.Exists(entity.FileSource))
			{
				// The whole file is parsed as one MIME entity with MimeKit. The file stays open
				// only while parsing and sending.
				using (FileStream fileStream = new FileStream(entity.FileSource, FileMode.Open, FileAccess.Read))
				{
					var message = new MimeParser(fileStream, MimeFormat.Entity, false).ParseMessage(default(CancellationToken));
					var htmlBody = message.HtmlBody;
					Messenger.Default.Send(CreateForensicsResultsBufferMessage(htmlBody, ".html"));
				}
			}
		}

		public static void EmfEntityCommand(EmfEntity entity, GridView sender = null)
		{
			Messenger.Default.Send(CreateForensicsResultsPathMessage(entity.SavedPathName, Path.GetExtension(entity.SavedPathName)));
		}

		public static void PrintEmfInfoCommand(PrintEmfInfo entity, GridView sender = null)
		{
			Messenger.Default.Send(CreateForensicsResultsPathMessage(entity.EmfSavePath, Path.GetExtension(entity.EmfSavePath)));
		}

		public static void MailMasterEmailInfoCommand(MailMasterEmailInfo info, GridView sender = null)
		{
			if (!string.IsNullOrEmpty(info.Content))
			{
				Messenger.Default.Send(CreateForensicsResultsBufferMessage(info.Content, ".html"));
			}
		}

		public static void YoudaoNoteInfoCommand(YoudaoNoteInfo info, GridView sender = null)
		{
			if (!string.IsNullOrEmpty(info.Data))
			{
				Messenger.Default.Send(CreateForensicsResultsBufferMessage(info.Data, ".html"));
			}
		}

        /// <summary>
        /// The record is dynamic, so missing HtmlSourcePath or Text members are caught and leave
        /// empty strings. Doubled backslashes are collapsed, so C:\\site becomes C:\site. A Text
        /// such as index.html that the path does not already contain is appended, giving
        /// C:\site\index.html.
        /// </summary>
        public static void HtmlSourceRecordCommand(dynamic info,GridView sender=null)
        {
            string htmlMainPath = "";
            string originHtmlPath = "";
            try
            {
                htmlMainPath = info.HtmlSourcePath.Replace(@"\\", @"\");
                originHtmlPath = info.Text;
            }
            catch
            {            
            }

            if(originHtmlPath.Length>0 && htmlMainPath.IndexOf(originHtmlPath)<0)
            {
                htmlMainPath=Path.Combine(htmlMainPath,originHtmlPath);
            }

            string htmlPath = htmlMainPath;

            if (htmlPath.Length == 0)
            {
                return;
            }

            // A path containing "*" is handed to the recovery helper, and the path it returns is
            // previewed instead.
            if (htmlMainPath.IndexOf("*") >= 0)
            {
                htmlPath = DORREVEX.DF.PythonInterface.FileHelper.RecoveryFile(htmlMainPath);
            }

            // Directories are not sent to the viewer.
            if ((File.GetAttributes(htmlPath) & FileAttributes.Directory) == FileAttributes.Directory)
                return;

            Messenger.Default.Send(CreateForensicsResultsPathMessage(htmlPath,".html"));
        }

		/// <summary>
		/// Path messages use the Dypath type with the ForensicsResults module token.
		/// </summary>
		private static FileViewerMessage CreateForensicsResultsPathMessage(string path, string extension)
		{
			return new FileViewerMessage
			{
				Type = FileViewerArgsType.Dypath,
				Path = path,
				Extension = extension,
				ModuleToken = ModuleLinkedToken.ForensicsResults
			};
		}

		/// <summary>
		/// Stream messages also use the Dypath type, with the stream in place of a path. The
		/// extension defaults to .html.
		/// </summary>
		private static FileViewerMessage CreateForensicsResultsStreamMessage(Stream stream, string extension = ".html")
		{
			return new FileViewerMessage
			{
				Type = FileViewerArgsType.Dypath,
				Stream = stream,
				Extension = extension,
				ModuleToken = ModuleLinkedToken.ForensicsResults
			};
		}

		/// <summary>
		/// Buffer messages carry the raw bytes with the Buffer type.
		/// </summary>
		private static FileViewerMessage CreateForensicsResultsBufferMessage(byte[] buffer, string extension = ".html")
		{
			return new FileViewerMessage
			{
				Type = FileViewerArgsType.Buffer,
				Extension = extension,
				ModuleToken = ModuleLinkedToken.ForensicsResults,
				Buffer = buffer
			};
		}

		/// <summary>
		/// The string is encoded as UTF-8, and the buffer message is built with ".html" as its
		/// extension.
		/// </summary>
		private static FileViewerMessage CreateForensicsResultsBufferMessage(string data, string extension = ".html")
		{
			byte[] bytes = Encoding.UTF8.GetBytes(data);
			return CreateForensicsResultsBufferMessage(bytes, ".html");
		}

		/// <summary>
		/// Returns false when the file is missing or endOffset is not after startOffset. The end
		/// offset is inclusive: start 100 and end 199 give a 100-byte buffer read from position
		/// 100.
		/// </summary>
		private static bool TryReadFileBytes(string path, int startOffset, int endOffset, out byte[] buffer)
		{   
			int span;

			buffer = null;
			if (File.Exists(path))
			{
				span = endOffset - startOffset;
			}else
			{
				return false;
			}
			if (span <= 0)
			{
				return false;
			}
			buffer = new byte[span + 1];
			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				fileStream.Seek(startOffset, SeekOrigin.Begin);
				fileStream.Read(buffer, 0, buffer.Length);
			}
			return true;
		}

	}
}
