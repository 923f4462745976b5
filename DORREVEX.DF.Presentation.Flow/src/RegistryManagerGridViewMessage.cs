/*
 * Two empty message types with no data; only the type shows whether the grid or the tree should
 * refresh.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    public class RegistryManagerRefreshGridViewMessage
    {

    }
    public class RegistryManagerRefreshTreeMessage
    {
        public RegistryManagerRefreshTreeMessage()
        {            
        }
    }
}
