// Stands in for the WeChat data reader: reads no database; an account is a folder under "WeChat Files", named by the folder.
using System;
using System.Collections.Generic;
using System.Linq;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Utility
{
    public static class WechatHelper
    {
        /// <summary>
        /// The folders below root that sit in a "WeChat Files" folder and hold a "Msg" folder.
        /// </summary>
        public static List<FileX> GetAccounts(DFTreeNode root)
        {
            return root.GetSubNodes(n => n is FileX f && f.Type == FileItemType.Folder
                && f.Parent is FileX p && string.Equals(p.Name, "WeChat Files", StringComparison.OrdinalIgnoreCase)
                && f.Nodes.OfType<FileX>().Any(c => c.Type == FileItemType.Folder && c.Name == "Msg")).Cast<FileX>().ToList();
        }

        /// <summary>
        /// The account id: the name of the account folder.
        /// </summary>
        public static string GetAccountInfo(FileX account, bool isWxid)
        {
            return account.Name;
        }
    }
}
