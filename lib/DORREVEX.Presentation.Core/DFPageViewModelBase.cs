using System;
using System.Linq.Expressions;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Domain;

namespace DORREVEX.Presentation.Core
{
    /// <summary>
    /// Base of the page view models: the case, the view, the running state, and the page outcome
    /// (Completed or Error) that the host receives through OnExecuteCompleted / OnExecuteError.
    /// </summary>
    public class DFPageViewModelBase : GalaSoft.MvvmLight.ViewModelBase
    {
        private Case _Case;
        private UIElement _View;
        private bool _IsOperating;
        private bool _IsAlreadyOperating;
        private bool _IsShowLoading;
        private string _LoadingContent;

        /// <summary>
        /// A page of the current case.
        /// </summary>
        public DFPageViewModelBase()
            : this(GlobalView.CurrentCase)
        {
        }

        public DFPageViewModelBase(Case @case)
        {
            _Case = @case;
        }

        public event EventHandler<DorrevexPageEventArgs> OnExecuteCompleted;

        public event EventHandler<DorrevexPageEventArgs> OnExecuteError;

        public Case Case
        {
            get { return _Case; }
            set
            {
                _Case = value;
                OnPropertyChanged("Case");
            }
        }

        public UIElement View
        {
            get { return _View; }
            set
            {
                _View = value;
                OnPropertyChanged("View");
            }
        }

        /// <summary>
        /// True while the page's job runs.
        /// </summary>
        public bool IsOperating
        {
            get { return _IsOperating; }
            set
            {
                _IsOperating = value;
                OnPropertyChanged("IsOperating");
            }
        }

        /// <summary>
        /// True once the page's job has been started.
        /// </summary>
        public bool IsAlreadyOperating
        {
            get { return _IsAlreadyOperating; }
            set
            {
                _IsAlreadyOperating = value;
                OnPropertyChanged("IsAlreadyOperating");
            }
        }

        public bool IsShowLoading
        {
            get { return _IsShowLoading; }
            set
            {
                _IsShowLoading = value;
                OnPropertyChanged("IsShowLoading");
            }
        }

        public string LoadingContent
        {
            get { return _LoadingContent; }
            set
            {
                _LoadingContent = value;
                OnPropertyChanged("LoadingContent");
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        public void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(propertyExpression);
        }

        public virtual bool Verify()
        {
            return true;
        }

        public virtual bool Execute()
        {
            return true;
        }

        public virtual void Reset()
        {
        }

        /// <summary>
        /// Asked when the hosting window closes; false keeps it open.
        /// </summary>
        public virtual bool CloseingWindow()
        {
            return true;
        }

        /// <summary>
        /// Asked when the view model's view closes; false keeps it open.
        /// </summary>
        public virtual bool ViewModelClosing()
        {
            return true;
        }

        /// <summary>
        /// Completion callback of the page's job.
        /// </summary>
        protected virtual void _ProgressCompleted()
        {
        }

        public virtual void Begin(DorrevexPageEventArgs args)
        {
            IsOperating = true;
            IsAlreadyOperating = true;
            OnBegin(this, args);
        }

        public virtual void Stop(DorrevexPageEventArgs args)
        {
            IsOperating = false;
            OnStop(this, args);
        }

        public virtual void Pause(DorrevexPageEventArgs args)
        {
            OnPause(this, args);
        }

        public virtual void Continue(DorrevexPageEventArgs args)
        {
            OnContinue(this, args);
        }

        public virtual void Completed(DorrevexPageEventArgs args)
        {
            IsOperating = false;
            OnCompleted(this, args);
            OnExecuteCompleted?.Invoke(this, args);
        }

        public virtual void Error(DorrevexPageEventArgs args)
        {
            IsOperating = false;
            OnError(this, args);
            OnExecuteError?.Invoke(this, args);
        }

        public virtual void OnBegin(object sender, DorrevexPageEventArgs args)
        {
        }

        public virtual void OnStop(object sender, DorrevexPageEventArgs args)
        {
        }

        public virtual void OnPause(object sender, DorrevexPageEventArgs args)
        {
        }

        public virtual void OnContinue(object sender, DorrevexPageEventArgs args)
        {
        }

        public virtual void OnCompleted(object sender, DorrevexPageEventArgs args)
        {
        }

        public virtual void OnError(object sender, DorrevexPageEventArgs args)
        {
        }
    }
}
