using System.Collections.Generic;
using System.Windows;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// A step of a flow: shows its page for the case, from the calling element, with the arguments.
    /// </summary>
    public abstract class FlowLogicBase
    {
        public abstract void Execute(Case _case, UIElement ui, InvokeArgs args);
    }

    /// <summary>
    /// Named arguments in and out of a flow step; a missing name reads as null.
    /// </summary>
    public class InvokeArgs
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string name]
        {
            get
            {
                return values.TryGetValue(name, out var value) ? value : null;
            }
            set { values[name] = value; }
        }
    }
}
