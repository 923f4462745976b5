/*
 * Pairs a text argument with a numeric value, both set by the constructor; the properties raise no
 * change notifications.
 */
using GalaSoft.MvvmLight;

namespace DORREVEX.DF.Presentation.Flow
{
    public class PieDataPoint : ViewModelBase
    {
        public string Argument { get; set; }

        public double Value { get; set; }

        public PieDataPoint(string argument, double value)
        {
            Value = value;
            Argument = argument;
        }
    }
}
