/*
 * Supplies the DevExpress grid tree with the children of a FileX node, keeping only FileX children
 * that are neither directories nor keywords. Items that are not FileX, nodes of type DFTreeNode,
 * and nodes whose text is purely digits get no children at all.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileXChildNodesSelector : IChildNodesSelector
    {

        public IEnumerable SelectChildren(object item)
        {
            FileX x = item as FileX;
            if (x == null)
            {
                return null;
            }
            
                if (x.NodeType == DFTreeNodeType.DFTreeNode)
            {
                return null;
            }
            /////名字是数字
            if (new System.Text.RegularExpressions.Regex(@"^\d{5,10}$").IsMatch(new System.Text.RegularExpressions.Regex(@"\(\d+\)").Replace(x.NodeText as string, "")))
            {
                // The text is checked after every parenthesized digit group is removed, so
                // "123456(2)" becomes "123456", matches five to ten digits, and becomes a leaf.
                return null;
            }
            return from c in x.Nodes
                   where
                   c as FileX != null
                   &&
                   (c as FileX).Type != FileItemType.Dir
                   &&
                   !((c as FileX).Type == FileItemType.KeyWord)
                   select c;
        }
    }
}
