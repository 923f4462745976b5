/*
 * Holds shared tree-state logic for the resource manager through one static instance, Single.
 * SetChecked pushes a check state down to every descendant and then recomputes each ancestor's
 * tri-state value up the tree. SetFlatItemsSource either marks a subtree flat and keeps its
 * descendants as the flat list, or clears that flag. IsLogicDisk tests whether a node sits
 * directly below a node with no parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using DORREVEX.DF.Domain;
using System.IO.Packaging;
using DORREVEX.DF.DeviceService;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ResourceManagerLogic
    {
        public static ResourceManagerLogic Single { get; set; }
        /// <summary>
        /// Runs once before the type is first used, so Single is set before any caller reads it.
        /// The private constructor blocks other instances, but the public setter can still replace
        /// Single.
        /// </summary>
        static ResourceManagerLogic()
        {
            Single = new ResourceManagerLogic();
        }

        private ResourceManagerLogic()
        {
        }

        public void SetChecked(DORREVEX.DF.Domain.FileX fileX, bool value)
        {
            if (fileX == null)
            {
                return;
            }
            fileX.Checked = value;
            fileX.SetSubFilesProperty(p => p.Checked = value);
            _SetParentChecked(fileX);
        }

        /// <summary>
        /// Sets the parent's Checked from all of its children, then repeats one level up. Children
        /// [true, true] give true, [false, false] give false, and [true, false] or any null child
        /// give null, the indeterminate state.
        /// </summary>
        private void _SetParentChecked(DORREVEX.DF.Domain.FileX fileX)
        {
            if (fileX.Parent == null)
            {
                return;
            }
            if (fileX.Parent.Nodes.All(f => f.Checked == true))
            {
                fileX.Parent.Checked = true;
                _SetParentChecked(fileX.Parent as FileX);
            }
            else if (fileX.Parent.Nodes.All(f => f.Checked == false))
            {
                fileX.Parent.Checked = false;
                _SetParentChecked(fileX.Parent as FileX);
            }
            else if (fileX.Parent.Nodes.Any(f => f.Checked == true || f.Checked == null))
            {
                fileX.Parent.Checked = null;
                _SetParentChecked(fileX.Parent as FileX);
            }
        }

        /// <summary>
        ///  浮动元素
        /// </summary>
        public DORREVEX.DF.Domain.FileX CurrentFlatFileX { get; set; }
        public System.Collections.IEnumerable FlatItemsSource { get; set; }
        public System.Collections.IEnumerable SetFlatItemsSource(DORREVEX.DF.Domain.FileX fileX, bool value)
        {
            if (fileX == null)
            {
                return null;
            }
            if (value)
            {
                fileX.IsFlat = true;
                fileX.SetSubFilesProperty(p => p.IsFlat = true);
                var subFilesList = fileX.GetSubFiles(p => true);
                FlatItemsSource = subFilesList;
                CurrentFlatFileX = fileX;
                return subFilesList;
            }
            else
            {
                fileX.IsFlat = false;
            }
            // Reached only when value is false, because the true branch returns earlier.
            // FlatItemsSource and CurrentFlatFileX keep their earlier values.
            fileX.SetSubFilesProperty(p => p.IsFlat = false);
            return null;
        }


        public bool IsLogicDisk(FileX fileX)
        {
            if (fileX.Parent != null)
            {
                // Gives true only one level below a node with no parent. That top node itself and
                // anything deeper give false.
                if (fileX.Parent.Parent==null) return true;
            }

            return false;
        }
    }
}
