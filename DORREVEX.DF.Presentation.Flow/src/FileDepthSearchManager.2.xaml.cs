/*
 * Declares two empty classes with no members, so any use of them can convey only their type and
 * never any data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Wpf.Control;
using System.Windows.Markup;
using DORREVEX.Presentation.Core;
using DORREVEX.Presentation.Core.Control;
using DevExpress.Xpf.Grid;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileDepthSearchManagerRefreshGridViewMessage
    {

    }
    public class FileDepthSearchManagerRefreshTreeMessage
    {

    }
}
