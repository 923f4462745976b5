using System;
using System.Collections.Generic;
using System.Linq;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// The keyword library: folders and words under GetSearchWords().
    /// </summary>
    public partial class Case
    {
        /// <summary>
        /// Makes a folder with a new GUID as ID, files it under parent, and raises Changed. Parent
        /// must not be null.
        /// </summary>
        public SearchWord AddSearchWordFolder(SearchWord parent, string name)
        {
            var folder = new SearchWord { ID = Guid.NewGuid().ToString(), Key = name, IsContainer = true, NodeType = DFTreeNodeType.Folder };
            parent.Nodes.Add(folder);
            Changed("Add keyword folder " + name);
            return folder;
        }

        public void RenameSearchWordFolder(SearchWord folder, string name)
        {
            folder.Key = name;
            folder.OnPropertyChanged("Key");
            Changed("Rename keyword folder " + name);
        }

        public SearchWord AddSearchWord(SearchWord parent, string key, string remark, bool isIgnoreCase, bool isRegularExp, IEnumerable<string> encodings)
        {
            // The word goes under its parent before ModifySearchWord fills it in. The single
            // Changed raised there is the only one, and it names the key.
            var word = new SearchWord { ID = Guid.NewGuid().ToString(), NodeType = DFTreeNodeType.Leaf };
            parent.Nodes.Add(word);
            ModifySearchWord(word, key, remark, isIgnoreCase, isRegularExp, encodings);
            return word;
        }

        public void ModifySearchWord(SearchWord word, string key, string remark, bool isIgnoreCase, bool isRegularExp, IEnumerable<string> encodings)
        {
            word.Key = key;
            word.Remark = remark;
            word.IsIngoreCase = isIgnoreCase;
            word.IsRegularExp = isRegularExp;
            // Encodings is copied to an array. A null encodings throws here, after key, remark and
            // flags are already set.
            word.Encodings = encodings.ToArray();
            word.OnPropertyChanged("Key");
            Changed("Keyword " + key);
        }

        /// <summary>
        /// Takes the words (or folders, with what is in them) out of the library.
        /// </summary>
        public void DeleteSearchWord(params SearchWord[] words)
        {
            foreach (var word in words)
            {
                // A word with no parent is skipped here but is still named in the Changed message.
                word.Parent?.Nodes.Remove(word);
            }
            Changed("Delete keywords " + string.Join(", ", words.Select(w => w.Key)));
        }

        /// <summary>
        /// Clears the results of the searches.
        /// </summary>
        public void ClearSearchWord()
        {
            // Empties only the result tree. The keyword library stays as it is, and no Changed is
            // raised.
            SearchResultTree.Nodes.Clear();
        }
    }
}
