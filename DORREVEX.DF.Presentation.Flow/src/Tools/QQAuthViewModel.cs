namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// View model of the QQ authorization panel; View is the panel, whose Visibility binds through it.
    /// </summary>
    public class QQAuthViewModel : DORREVEX.XDD.Control.ViewModelBase
    {
        public QQAuthorization ViewPage { get; set; }

        public QQAuthorization View
        {
            get { return ViewPage; }
        }
    }
}
