/*
 * Drives a file-analysis page for one case. On construction it counts the case's file items on the
 * thread pool and fills two localized option labels, choosing the selected-files option when any
 * file is checked. Subclasses start the work in Star and keep its notifier in Dsr.
 * OnASyncCompleted turns that notifier's result into an Error or Completed page event, Stop hands
 * the same Dsr to the case, and Exit leaves with a Cancel event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Utility;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
	public class FileAnalysisViewModel : DFPageViewModelBase
	{
		private const DorrevexPageEventArgsErrorBehavior AsyncFailedBehavior = (DorrevexPageEventArgsErrorBehavior)3;

		private IAsynNotify _Dsr;

		private bool _IsAllFile;

		private string _IsAllFileText;

		private bool _OnlyTheSelected;

		private string _OnlyTheSelectedText;

		private bool _IsEnterButtonEnabled;

		public FileAnalysisViewModel()
			: this(GlobalView.CurrentCase)
		{
		}

		/// <summary>
		/// The files of a given case are counted at once; each Star makes its own notifier.
		/// </summary>
		public FileAnalysisViewModel(Case @case)
			: base(@case)
		{
			// With no case there is nothing to count, so the labels and option flags stay unset.
			if (@case != null)
			{
				UpdateFileTotalInfo();
			}
		}

		public IAsynNotify Dsr
		{
			get => _Dsr;
			set
			{
				_Dsr = value;
				OnPropertyChanged("Dsr");
			}
		}

		public bool IsAllFile
		{
			get => _IsAllFile;
			set
			{
				_IsAllFile = value;
				OnPropertyChanged("IsAllFile");
			}
		}

		public string IsAllFileText
		{
			get => _IsAllFileText;
			set
			{
				_IsAllFileText = value;
				OnPropertyChanged("IsAllFileText");
			}
		}

		public bool OnlyTheSelected
		{
			get => _OnlyTheSelected;
			set
			{
				_OnlyTheSelected = value;
				OnPropertyChanged("OnlyTheSelected");
			}
		}

		public string OnlyTheSelectedText
		{
			get => _OnlyTheSelectedText;
			set
			{
				_OnlyTheSelectedText = value;
				OnPropertyChanged("OnlyTheSelectedText");
			}
		}

		public bool IsEnterButtonEnabled
		{
			get => _IsEnterButtonEnabled;
			set
			{
				_IsEnterButtonEnabled = value;
				OnPropertyChanged("IsEnterButtonEnabled");
			}
		}

		protected virtual void UpdateFileTotalInfo()
		{
			// The count runs off the calling thread, so the labels and option flags arrive later
			// through property-change notifications.
			Executer.TryRunByThreadPool(new Action(RefreshFileTotals), true);
			_ = base.Case.FileSystemTree.TotalDesc;
		}

		private void RefreshFileTotals()
		{
			// Only items of type File are counted; for 10 files with 3 checked, the labels are
			// formatted with 10 and 3 and the selected-files option is chosen.
			ICollection<FileX> source = base.Case.FindFiles((FileX s) => s.Type == FileItemType.File);
			int allCount = source.Count;
			int selectedCount = source.Count((FileX s) => s.Checked.Value);
			IsAllFileText = string.Format(Language.Get("LANGKEY_SuoYouWenJian_03232"), allCount);
			OnlyTheSelectedText = string.Format(Language.Get("LANGKEY_XuanZhongDeWenJian_03233"), selectedCount);
			if (selectedCount != 0)
			{
				IsAllFile = false;
				OnlyTheSelected = true;
			}
			else
			{
				IsAllFile = true;
				OnlyTheSelected = false;
			}
		}

		protected virtual void OnASyncCompleted()
		{
			DorrevexPageEventArgs e = new DorrevexPageEventArgs();
			// Cleared first so the page leaves the busy state whether the run failed or succeeded.
			IsOperating = false;
			// On failure the notifier's message goes to Error and the Enter button keeps its
			// current state.
			if (!Dsr.IsSuccess)
			{
				e.BehaviorType = AsyncFailedBehavior;
				e.ErrorMessage = Dsr.Message;
				Error(e);
				return;
			}
			// Blocks the calling thread for one second before the Enter button is enabled and
			// Completed is raised.
			Thread.Sleep(1000);
			e.BehaviorType = FileAnalysisBehavior.Enter;
			e.View = base.View;
			IsEnterButtonEnabled = true;
			e.IsAlreadyOperating = base.IsAlreadyOperating;
			Completed(e);
		}

		public virtual bool Star()
		{
			// The base version starts no work; it only marks the page as having operated, which
			// later events carry in IsAlreadyOperating.
			base.IsAlreadyOperating = true;
			return true;
		}

		public virtual bool Exit()
		{
			DorrevexPageEventArgs e = new DorrevexPageEventArgs();
			e.View = base.View;
			e.BehaviorType = FileAnalysisBehavior.Cancel;
			e.IsAlreadyOperating = base.IsAlreadyOperating;
			Completed(e);
			return true;
		}

		public virtual bool Stop()
		{
			try
			{
				// Uses the notifier from the last Star; when the case accepts it the Enter button
				// is re-enabled, otherwise the exception is reported with the Stop behavior and
				// false is returned.
				base.Case.Stop(Dsr);
				IsEnterButtonEnabled = true;
				return true;
			}
			catch (Exception ex)
			{
				DorrevexPageEventArgs e = new DorrevexPageEventArgs
				{
					View = base.View,
					BehaviorType = FileAnalysisBehavior.Stop,
					Error = ex
				};
				Error(e);
				return false;
			}
		}
	}
}
