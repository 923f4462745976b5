/*
 * Declares no members, so an instance carries nothing beyond its type.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DORREVEX.DF.Presentation.Flow
{
    public class AutoForensicsManagerRefreshTreeMessage
    {
    }
}
