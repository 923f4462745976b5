using System.Utility;

namespace System
{
    public delegate void AsynNotifyAdvanceEventHandler(double work, string message);

    /// <summary>
    /// Progress and completion of a job that runs on another thread.
    /// </summary>
    public interface IAsynNotify
    {
        bool IsSuccess { get; set; }

        string Message { get; set; }

        double Percent { get; set; }

        /// <summary>
        /// Set by Stop; a running job ends when it sees it.
        /// </summary>
        bool IsStop { get; set; }

        Action OnCompleted { get; set; }

        AsynNotifyAdvanceEventHandler OnAdvance { get; set; }

        /// <summary>
        /// Sets Percent and Message and raises OnAdvance.
        /// </summary>
        void Advance(double percent, string message);

        /// <summary>
        /// Sets IsSuccess and Message and raises OnCompleted.
        /// </summary>
        void Completed(bool isSuccess, string message);
    }

    public class DefaultAsynNotify : IAsynNotify
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }

        public double Percent { get; set; }

        public bool IsStop { get; set; }

        public Action OnCompleted { get; set; }

        public AsynNotifyAdvanceEventHandler OnAdvance { get; set; }

        public virtual void Advance(double percent, string message)
        {
            Percent = percent;
            Message = message;
            OnAdvance?.Invoke(percent, message);
        }

        public void Completed(bool isSuccess, string message)
        {
            IsSuccess = isSuccess;
            Message = message;
            OnCompleted?.Invoke();
        }
    }
}

namespace System.Utility
{
    public delegate void AdvanceEventHandler(double work, string message);

    public class DefaultSyncResult : DefaultAsynNotify
    {
        public new AdvanceEventHandler OnAdvance { get; set; }

        public override void Advance(double percent, string message)
        {
            base.Advance(percent, message);
            OnAdvance?.Invoke(percent, message);
        }
    }
}
