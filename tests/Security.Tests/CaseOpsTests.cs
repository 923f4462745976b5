using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Domain;
using DORREVEX.DF.FoundationService.Localization;
using Xunit;

namespace Security.Tests
{
    /// <summary>The case's own operations on a case made from a real folder.</summary>
    public class CaseOpsTests
    {
        private static readonly DateTime Old = new DateTime(2020, 3, 4, 10, 0, 0);
        private static readonly DateTime New = new DateTime(2024, 6, 7, 10, 0, 0);

        /// <summary>
        /// Writes the file first and sets all three times afterwards, because writing stamps the
        /// current time. The date filters, the timeline and the time-bounded search below rely on
        /// each file carrying exactly Old or New.
        /// </summary>
        private static void Write(string path, byte[] data, DateTime time)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            File.SetCreationTime(path, time);
            File.SetLastWriteTime(path, time);
            File.SetLastAccessTime(path, time);
        }

        /// <summary>A case whose evidence is a folder: notes.txt, photo.jpg, photo.txt (a PNG), sub/report.docx, sub/gb.txt.</summary>
        private static Case NewCase()
        {
            // gb2312 is only available once the code-pages provider is registered. Without it,
            // GetEncoding below throws.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string folder = TestCase.NewFolder();
            Write(Path.Combine(folder, "notes.txt"), Encoding.ASCII.GetBytes("Hello Secret World 42"), Old);
            Write(Path.Combine(folder, "photo.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10 }, New);
            Write(Path.Combine(folder, "photo.txt"), new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1 }, New);
            Write(Path.Combine(folder, "sub", "report.docx"), new byte[] { 0x50, 0x4B, 0x03, 0x04, 0, 0 }, New);
            // gb2312 takes two bytes per character here, so gb.txt has 8 bytes and falls inside
            // the 6–8 size filter.
            Write(Path.Combine(folder, "sub", "gb.txt"), Encoding.GetEncoding("gb2312").GetBytes("机密文件"), New);
            return TestCase.WithEvidence("Ops", folder);
        }

        private static FileX FileNamed(Case @case, string name)
        {
            // Single throws when no file, or more than one file, has the name, so every name in
            // the evidence folder must be unique.
            return @case.FindFiles(f => f.Name == name).Single();
        }

        private static Dictionary<string, string[]> Hits(Case @case)
        {
            // Maps each search word to its hit texts, sorted so assertions do not depend on search
            // order. ToDictionary throws if two word nodes share a word.
            return @case.SearchResultTree.Nodes.Cast<SearchResult>().ToDictionary(w => w.Word, w => w.Nodes.Cast<SearchResult>().Select(h => h.NodeText).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void PolicyFileRoundTrips()
        {
            var @case = NewCase();
            var root = new PolicyNode { NodeLevel = PolicyNodeLevelEnum.Type1 };
            root.Nodes.Add(new PolicyNode { Name = "Chat", NodeLevel = PolicyNodeLevelEnum.子节点, Nodes = { new PolicyNode { Name = "QQ", NodeLevel = PolicyNodeLevelEnum.叶子节点 } } });

            @case.SavePolicyConfigFile(root);

            var read = @case.ReadDefaultPolicyConfigFile();
            Assert.Equal("Chat", Assert.Single(read.Nodes).Name);
            Assert.Equal(PolicyNodeLevelEnum.叶子节点, Assert.Single(read.Nodes[0].Nodes).NodeLevel);
        }

        [Fact]
        public void QuickSearchMatchesNamesExactlyOrInPart()
        {
            var @case = NewCase();

            // With ExactMatch a keyword must equal the whole name or the name without its
            // extension, ignoring case. So "photo" hits both photo files, "PHOTO.JPG" hits only
            // photo.jpg, and the prefix "rep" hits nothing.
            TestCase.Run(a => @case.FastFileSearch(new FileQuery { Keywords = new[] { "photo", "PHOTO.JPG", "rep" }, ExactMatch = true, Asyn = a }));
            var exact = Hits(@case);
            Assert.Equal(new[] { "photo.jpg", "photo.txt" }, exact["photo"]);
            Assert.Equal(new[] { "photo.jpg" }, exact["PHOTO.JPG"]);
            // A keyword without hits gets no node in the result tree.
            Assert.False(exact.ContainsKey("rep"));

            // Without ExactMatch, part of the name is enough.
            TestCase.Run(a => @case.FastFileSearch(new FileQuery { Keywords = new[] { "rep" }, Asyn = a }));
            var hit = (SearchResult)Assert.Single(Assert.Single(@case.SearchResultTree.Nodes).Nodes);
            // The hit's parent is the word node, and the hit carries both the FileX and its full
            // path.
            Assert.True(hit.Parent.IsFinal);
            Assert.Same(FileNamed(@case, "report.docx"), hit.RelateFilex);
            Assert.Equal(FileNamed(@case, "report.docx").FullPath, hit.FileFullPath);
        }

        [Fact]
        public void KeywordLibraryKeepsFoldersAndWords()
        {
            var @case = NewCase();
            var root = @case.GetSearchWords();

            var folder = @case.AddSearchWordFolder(root, "Folder");
            var word = @case.AddSearchWord(folder, "secret", "r", true, false, new[] { "gb2312" });
            @case.ModifySearchWord(word, "SECRET", "r2", false, true, new[] { "utf-8" });
            @case.RenameSearchWordFolder(folder, "Renamed");

            Assert.True(folder.IsContainer);
            Assert.Equal(("SECRET", "r2", false, true, "utf-8"), (word.Key, word.Remark, word.IsIngoreCase, word.IsRegularExp, word.Encodings.Single()));
            @case.Save();
            var opened = Case.Open(Path.Combine(@case.CasePath, "Ops.xpj"));
            var savedFolder = (SearchWord)Assert.Single(opened.GetSearchWords().Nodes);
            Assert.Equal("Renamed", savedFolder.Key);
            Assert.Equal("SECRET", ((SearchWord)Assert.Single(savedFolder.Nodes)).Key);

            @case.DeleteSearchWord(word);
            Assert.Empty(folder.Nodes);
            @case.DeleteSearchWord(new[] { folder });
            Assert.Empty(root.Nodes);
        }

        [Fact]
        public void DeepSearchFindsWordsInContentWithinTheFilters()
        {
            var @case = NewCase();
            var words = new[]
            {
                new SearchWord { Key = "secret", IsIngoreCase = true },
                new SearchWord { Key = "secret" },
                new SearchWord { Key = @"\d{2}", IsRegularExp = true, Encodings = new[] { "utf-8" } },
                new SearchWord { Key = "机密", Encodings = new[] { "gb2312" } },
                new SearchWord { Key = "" }
            };

            TestCase.Run(a => @case.DeepFileSearch(new SearchParameter { SearchWords = words, Asyn = a }));

            var hits = @case.SearchResultTree.Nodes.Cast<SearchResult>().ToList();
            // Only words that found something get a node. The case-sensitive "secret" misses
            // "Secret" in notes.txt, and the empty key yields nothing.
            Assert.Equal(new[] { "secret", @"\d{2}", "机密" }, hits.Select(h => h.Word));
            var regexHit = (SearchResult)Assert.Single(hits[1].Nodes);
            // The offset is the byte position in the file: "Hello " 6 + "Secret " 7 + "World " 6 =
            // 19. Only notes.txt holds two ASCII digits in a row.
            Assert.Equal(("42", 19L, "notes.txt"), (regexHit.Word, regexHit.Offset, regexHit.NodeText));
            // The gb2312 bytes of 机密 occur only in gb.txt.
            Assert.Equal("gb.txt", Assert.Single(hits[2].Nodes).NodeText);

            // notes.txt, the only file holding "secret", is left out because txt is not in the
            // extension list.
            TestCase.Run(a => @case.DeepFileSearch(new SearchParameter { SearchWords = words.Take(1), OnlyExtends = true, OnlyExtendArray = "*.doc;jpg", Asyn = a }));
            Assert.Empty(@case.SearchResultTree.Nodes);
            // The modify-time window runs from a day before New up to New. notes.txt was written
            // at Old, so it falls outside.
            TestCase.Run(a => @case.DeepFileSearch(new SearchParameter { SearchWords = words.Take(1), IsFilterModifyTime = true, StartModifyTime = New.AddDays(-1), EndModifyTime = New, Asyn = a }));
            Assert.Empty(@case.SearchResultTree.Nodes);
            // A window of exactly Old still takes a file written at Old, so both ends are
            // inclusive.
            TestCase.Run(a => @case.DeepFileSearch(new SearchParameter { SearchWords = words.Take(1), IsFilterModifyTime = true, StartModifyTime = Old, EndModifyTime = Old, Asyn = a }));
            Assert.Single(@case.SearchResultTree.Nodes);

            // Clearing the words also empties the result tree.
            @case.ClearSearchWord();
            Assert.Empty(@case.SearchResultTree.Nodes);
        }

        [Fact]
        public void DeepSearchLooksInZipEntriesOnlyWithArchivesTicked()
        {
            string folder = TestCase.NewFolder();
            using (var zip = ZipFile.Open(Path.Combine(folder, "box.zip"), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("inner/letter.txt").Open()))
            {
                // The word appears twice in this entry, yet the entry yields a single hit below.
                writer.Write("a hidden treasure, a hidden treasure");
            }
            var sealedZip = new MemoryStream();
            using (var zip = new ZipArchive(sealedZip, ZipArchiveMode.Create, true))
            using (var writer = new StreamWriter(zip.CreateEntry("treasure.txt").Open()))
            {
                writer.Write("treasure");
            }
            // An encrypted entry: flag bit 0 set in its local and central headers, and data that, like ciphertext, does not inflate.
            byte[] bytes = sealedZip.ToArray();
            // Byte 6 of the local file header is the low byte of the general-purpose flag. Bit 0
            // of that flag marks encryption.
            bytes[6] |= 1;
            // ASCII decoding keeps one char per byte, so the char index of the central-directory
            // signature is its byte index, and its flag byte sits 8 further on. With one entry,
            // the last signature is the only one.
            bytes[Encoding.ASCII.GetString(bytes).LastIndexOf("PK\u0001\u0002") + 8] |= 1;
            // Entry data starts after the 30-byte local header, the name (its length at 26) and
            // the extra field (its length at 28). Only the low length bytes are read, which holds
            // while both lengths are under 256.
            bytes[30 + bytes[26] + bytes[28]] = 0xFF;
            File.WriteAllBytes(Path.Combine(folder, "locked.zip"), bytes);
            var @case = TestCase.WithEvidence("Zip", folder);
            var words = new[] { new SearchWord { Key = "treasure", Encodings = new[] { "utf-8" } } };

            TestCase.Run(a => @case.DeepFileSearch(new SearchParameter { SearchWords = words, Asyn = a }));
            // Without archives ticked, locked.zip still hits because its entry name treasure.txt
            // is stored uncompressed in its headers. box.zip's content is deflated, so it gives no
            // hit.
            Assert.Equal(new[] { "locked.zip" }, Hits(@case)["treasure"]);
            TestCase.Run(a => @case.DeepFileSearch(new SearchParameter { SearchWords = words, IsFindCompress = true, Asyn = a }));
            // An entry hit is named by the archive path plus the entry name, which keeps the
            // entry's forward slash. The encrypted entry gives no entry hit, so locked.zip appears
            // only under its own name.
            Assert.Equal(new[] { Path.Combine("box.zip", "inner/letter.txt"), "locked.zip" }, Hits(@case)["treasure"]);
        }

        [Fact]
        public void FilterKeepsFilesWithinTheBounds()
        {
            var @case = NewCase();
            FileFilterParameter filter = null;
            Func<string[]> run = () =>
            {
                TestCase.Run(a => @case.FilesFilter(@case.FileSystemTree, filter, a));
                return @case.FileFilterResult.Cast<FileEntity>().Select(e => e.ProxyFileX.Name).OrderBy(n => n).ToArray();
            };

            filter = new FileFilterParameter { FileName = "photo" };
            Assert.Equal(new[] { "photo.jpg", "photo.txt" }, run());
            // The name filter is split on ';' and each part may hold wildcards.
            filter = new FileFilterParameter { FileName = "*.docx;gb*" };
            Assert.Equal(new[] { "gb.txt", "report.docx" }, run());
            // Bounds are inclusive: photo.jpg and report.docx have 6 bytes and gb.txt has 8.
            // photo.txt (9 bytes) and notes.txt (21 bytes) fall out.
            filter = new FileFilterParameter { IsFileSize = true, FileSizeMin = 6, FileSizeMax = 8 };
            Assert.Equal(new[] { "gb.txt", "photo.jpg", "report.docx" }, run());
            filter = new FileFilterParameter { IsLastWriteDate = true, LastWriteDateStart = Old, LastWriteDateEnd = Old };
            Assert.Equal(new[] { "notes.txt" }, run());
            // Every access time is Old or New, so a start one second after New keeps no file.
            filter = new FileFilterParameter { IsLastAccessDate = true, LastAccessDateStart = New.AddSeconds(1) };
            Assert.Empty(run());
        }

        [Fact]
        public void ClassificationAndSuspiciousFilesGoBySignature()
        {
            var @case = NewCase();

            TestCase.Run(a => @case.FileClassificationAnalysis(new FileClassification { Asyn = a }));
            var classes = @case.ClassificationFiles.ToDictionary(n => n.NodeText, n => n.Nodes.Cast<FileEntity>().Select(e => e.Name).OrderBy(x => x).ToArray());
            // Classification reads the signature, so photo.txt counts as an image despite its
            // extension.
            Assert.Equal(new[] { "photo.jpg", "photo.txt" }, classes["Image"]);
            Assert.Equal(new[] { "gb.txt", "notes.txt", "report.docx" }, classes["Document"]);
            Assert.True(@case.ClassificationFiles.All(n => n.IsFinal));

            // Fast mode goes by extension, so photo.txt drops out of Image.
            TestCase.Run(a => @case.FileClassificationAnalysis(new FileClassification { FastModeEnable = true, Asyn = a }));
            Assert.Equal(new[] { "photo.jpg" }, @case.ClassificationFiles.Single(n => n.NodeText == "Image").Nodes.Select(n => n.NodeText));

            TestCase.Run(a => @case.SuspiciousFileAnalysis(false, a));
            // Only photo.txt is flagged, and its real extension is taken from its signature.
            var group = Assert.Single(@case.FileExtensionModifdTree.Nodes);
            var info = Assert.IsType<FileExtensionModifiedInfo>(Assert.Single(group.Nodes));
            Assert.Equal(("png", "photo.txt"), (info.RealExtensionName, info.ProxyFileX.Name));
        }

        [Fact]
        public void TimelineSortsFileTimesByDay()
        {
            var @case = NewCase();

            TestCase.Run(a => @case.TimeLineAnalysis(@case, new TimeLineArgs(), a));

            // Year nodes come first; Take(2) ignores whatever follows them.
            Assert.Equal(new[] { "2020", "2024" }, @case.TimeLineTree.Nodes.Select(n => n.NodeText).Take(2));
            // The levels are year, month, then day. Only notes.txt carries 2020 times, so each
            // level below 2020 has one node.
            var day = (TimeLineData)@case.TimeLineTree.Nodes[0].Nodes.Single().Nodes.Single();
            Assert.Equal(("2020-03-04", true), (day.NodeText, day.IsFinal));
            // All three of notes.txt's times fall on that day, yet the day holds one entry.
            var entry = (TimeLineData)Assert.Single(day.Nodes);
            Assert.Equal((TimeLineTypeToken.FileX, "notes.txt"), (entry.Type, entry.NodeText));
        }

        [Fact]
        public void BookmarksFoldersAndReport()
        {
            var @case = NewCase();
            @case.AddBookmarkFolder(@case.BookmarkTree, "Folder", "first");
            var folder = (Bookmark)Assert.Single(@case.BookmarkTree.Nodes);
            var bookmark = new Bookmark { RelatedData = FileNamed(@case, "notes.txt"), Category = BookmarkType.File };
            // The manager puts the bookmark into the folder, and the case's own calls then edit it
            // in place.
            new BookmarkManager().AddBookmark(folder, new DefaultAsynNotify(), bookmark);

            @case.ModifyBookmark(bookmark, "note");
            @case.RenameBookmarkFolderName(folder, "Renamed");
            Assert.Equal(("Renamed", BookmarkType.Folder, "note"), (folder.NodeText, folder.Category, bookmark.Comment));
            // CreateBookmarkReport returns the path of the HTML it wrote.
            string html = File.ReadAllText(@case.CreateBookmarkReport());
            Assert.Contains("Renamed", html);
            Assert.Contains(FileNamed(@case, "notes.txt").FullPath, html);

            string target = Path.Combine(TestCase.NewFolder(), "b.html");
            TestCase.Run(a => @case.SaveBookmarkReport(target, a));
            // The saved report lands in a subfolder beside target, not at target itself. The
            // folder and file names come from the language table.
            Assert.Contains("note", File.ReadAllText(Path.Combine(Path.GetDirectoryName(target), Language.Get("LANGKEY_ShuQianBaoGao_00203"), Language.Get("LANGKEY_ShuQianRiZhiBaoGaohtml_02925"))));

            @case.DelBookmarks(new DFTreeNode[] { folder });
            Assert.Empty(@case.BookmarkTree.Nodes);
        }

        [Fact]
        public void ExportCopiesFilesWithAnMd5Log()
        {
            var @case = NewCase();
            var sub = FileNamed(@case, "sub");
            string kept = TestCase.NewFolder(), classed = TestCase.NewFolder();

            // true keeps the folder layout: sub is exported with both its children. gb.txt, listed
            // again on its own, still lands under sub.
            TestCase.Run(a => @case.ExportFiles(kept, false, true, new List<FileX> { sub, FileNamed(@case, "gb.txt"), FileNamed(@case, "notes.txt") }, a));
            Assert.True(File.Exists(Path.Combine(kept, "sub", "gb.txt")));
            Assert.True(File.Exists(Path.Combine(kept, "sub", "report.docx")));
            Assert.True(File.Exists(Path.Combine(kept, "notes.txt")));
            // The export log holds the MD5 of each exported file. Convert.ToHexString gives
            // upper-case hex.
            Assert.Contains(Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.ASCII.GetBytes("Hello Secret World 42"))),
                File.ReadAllText(Path.Combine(kept, "FileExportLog.html")));

            // false sorts files into one folder per class. The list may also be a list of plain
            // paths.
            TestCase.Run(a => @case.ExportFiles(classed, false, false, new List<string> { FileNamed(@case, "photo.jpg").FullPath }, a));
            Assert.True(File.Exists(Path.Combine(classed, "Image", "photo.jpg")));

            // A file that is not on disk makes the job fail, and the failure message names the
            // file.
            var gone = TestCase.Run(a => @case.ExportFiles(classed, false, false, new List<FileX> { new FileX { Name = "gone.txt", FullPath = Path.Combine(kept, "gone.txt"), Type = FileItemType.File } }, a), false);
            Assert.Contains("gone.txt", gone.Message);

            // A "*"-prefixed path typed SelfFile is copied into the case's temp folder, and the
            // copy's location is kept in RecoveryPath.
            var copy = (FileX)@case.ExportFileToCasePath(new FileX { FullPath = "*" + FileNamed(@case, "notes.txt").FullPath, Type = FileItemType.SelfFile }, false);
            Assert.StartsWith(@case.CaseTempPath, copy.RecoveryPath);
            Assert.Equal("Hello Secret World 42", File.ReadAllText(copy.RecoveryPath));
            var onDisk = FileNamed(@case, "gb.txt");
            // A file already on disk is recovered in place: its RecoveryPath is its own path.
            Assert.True(@case.RecoveryFile(onDisk));
            Assert.Equal(onDisk.FullPath, onDisk.RecoveryPath);
            // A FileRecoveryInfo holding only a name returns false.
            Assert.False(@case.RecoveryFile(new FileRecoveryInfo { Name = "carved.jpg" }));
        }

        [Fact]
        public void ExportOfTheWholeTickedTreeSucceeds()
        {
            var @case = NewCase();
            string target = TestCase.NewFolder();
            // What the export page gets when everything is ticked: the ticked nodes, the tree root among them.
            var ticked = @case.FileSystemTree.GetNodes(n => true, true).Cast<FileX>().ToList();

            // The ticked list includes the root "Evidence" node itself. The export keeps it as the
            // top folder.
            TestCase.Run(a => @case.ExportFiles(target, false, true, ticked, a));
            Assert.True(File.Exists(Path.Combine(target, "Evidence", "sub", "gb.txt")));
        }

        [Fact]
        public void ReportsListTheResults()
        {
            var @case = NewCase();
            TestCase.Run(a => @case.FastFileSearch(new FileQuery { Keywords = new[] { "photo" }, Asyn = a }));
            var hits = @case.SearchResultTree.Nodes[0].Nodes;
            // Only the first hit is ticked, for the Checked report below.
            hits[0].Checked = true;
            var node = new DFTreeNode { NodeText = "Search" };
            // The report walks from a parent node, so the result tree is put under one.
            node.Nodes.Add(@case.SearchResultTree);

            string all = TestCase.NewFolder(), ticked = TestCase.NewFolder(), data = TestCase.NewFolder(), log = Path.Combine(TestCase.NewFolder(), "log.html");
            TestCase.Run(a => @case.ExportFileAnalysisTreeReport(@case, node, all, DefaultReportExportEnum.ALL, a));
            // Checked writes only ticked nodes, while ALL writes every node.
            TestCase.Run(a => @case.ExportFileAnalysisTreeReport(@case, node, ticked, DefaultReportExportEnum.Checked, a));
            string allHtml = File.ReadAllText(Path.Combine(all, "index.html")), tickedHtml = File.ReadAllText(Path.Combine(ticked, "index.html"));
            Assert.Contains("photo.txt", allHtml);
            Assert.Contains(hits[0].NodeText, tickedHtml);
            Assert.DoesNotContain(hits[1].NodeText, tickedHtml);

            TestCase.Run(a => @case.ExportDatas(data, false, false, new List<DFTreeNode> { hits[1] }, a));
            Assert.Contains(((SearchResult)hits[1]).FileFullPath, File.ReadAllText(Path.Combine(data, "ExportData.html")));

            @case.ForensicsResultTree.Nodes.Add(new DFTreeNode { NodeText = "Chats", Nodes = { new DFTreeNode { NodeText = "hello there", NodeType = DFTreeNodeType.DataItem } } });
            // Written into the same folder, this index.html replaces the search report's
            // index.html.
            TestCase.Run(a => @case.ForensicsReportExport(all, ForensicsReportExportEnum.Autoforensics, a));
            Assert.Contains("hello there", File.ReadAllText(Path.Combine(all, "index.html")));

            TestCase.Run(a => @case.ExportLogReport(log, a));
            // The log report lists the earlier exports. The case log starts with the case's
            // creation under its name.
            Assert.Contains("Export report", File.ReadAllText(log));
            Assert.Contains("Create case Ops", @case.CreateLogReport());
        }
    }
}
