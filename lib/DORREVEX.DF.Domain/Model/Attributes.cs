using System;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// Column of a grid for a property: header key, width, order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class DisplayAttribute : Attribute
    {
        public string Text { get; set; }

        public double Width { get; set; }

        public int ColumnIndex { get; set; }
    }
}
