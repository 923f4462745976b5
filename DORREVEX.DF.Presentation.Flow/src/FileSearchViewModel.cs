/*
 * Keyword search page built on the file-analysis page: Star validates and splits the keywords,
 * builds a FileQuery with the match, synonym and selected-files options, and starts a fast search
 * on the case, whose completion arrives through the inherited OnASyncCompleted. Closing the window
 * during a search asks for confirmation and stops it.
 */
using System;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
	public class FileSearchViewModel : FileAnalysisViewModel
	{
		private string _Keywords;

		private bool _IsExactMatch;

		private bool _IsSynonymEnable;

		public string Keywords
		{
			get => _Keywords;
			set
			{
				_Keywords = value;
				OnPropertyChanged("Keywords");
			}
		}

		public bool IsExactMatch
		{
			get => _IsExactMatch;
			set
			{
				_IsExactMatch = value;
				OnPropertyChanged("IsExactMatch");
			}
		}

		public bool IsSynonymEnable
		{
			get => _IsSynonymEnable;
			set
			{
				_IsSynonymEnable = value;
				OnPropertyChanged("IsSynonymEnable");
			}
		}

		public override bool CloseingWindow()
		{
			if (!IsOperating)
			{
				return true;
			}
			// Answering no keeps the window open; answering yes stops the search and lets the
			// window close whatever Stop returns.
			if (!DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingKuaiSuSouSuoRuG_03370"), Language.Get("LANGKEY_Shi_03371"), Language.Get("LANGKEY_Fou_03372"), true))
			{
				return false;
			}
			Stop();
			return true;
		}

		public override bool Star()
		{
			try
			{
				if (Keywords.IsNullOrEmptyOrWhiteSpace())
				{
					DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingShuRuGuanJianZi_03373"), true, true);
					return false;
				}
				// Splits only on spaces and drops empty pieces, so "tax  invoice " becomes two
				// keywords.
				string[] keywords = Keywords.Split(new char[1]
				{
					' '
				}, StringSplitOptions.RemoveEmptyEntries);
				FileQuery fileQuery = new FileQuery();
				fileQuery.ExactMatch = IsExactMatch;
				fileQuery.OnlyTheSelected = OnlyTheSelected;
				fileQuery.SynonymEnable = IsSynonymEnable;
				fileQuery.Keywords = keywords;
				// Dsr is the notifier the search reports through and the handle Stop later passes
				// to the case; each run gets a fresh one.
				Dsr = new DefaultAsynNotify { OnCompleted = OnASyncCompleted };
				fileQuery.Asyn = Dsr;
				FileQuery query = fileQuery;
				// Set before the search starts, because a completion that arrived first would
				// otherwise be overwritten and leave the page marked busy.
				IsEnterButtonEnabled = false;
				IsOperating = true;
				base.Case.FastFileSearch(query);
				IsAlreadyOperating = true;
				WindowShotHelper.RecordShotLog(Window.GetWindow(base.View), Language.Get("LANGKEY_SouSuoJieMianSheZhi_03374"), "");
			}
			catch (Exception ex)
			{
				// Errors while starting carry no behavior type and make Star return false.
				DorrevexPageEventArgs e = new DorrevexPageEventArgs
				{
					View = base.View,
					Error = ex
				};
				Error(e);
				return false;
			}
			return true;
		}
	}
}
