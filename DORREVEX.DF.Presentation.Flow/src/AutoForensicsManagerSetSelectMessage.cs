/*
 * Holds a DFTreeNode reference, left null until a sender assigns it.
 */
using DORREVEX.DF.Domain;
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public class AutoForensicsManagerSetSelectMessage
    {
        public DFTreeNode DFTreeNode { get; set; }
    }
}
