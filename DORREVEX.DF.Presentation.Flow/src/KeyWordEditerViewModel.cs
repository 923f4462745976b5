/*
 * Backs a keyword add-or-edit screen. Its bindable properties hold the keyword, the remark, a case
 * flag, a choice between simplified Chinese and regex modes, and two lists of selectable
 * encodings. The mode decides which encoding list the view shows through EncodingItemsSource.
 * Enter checks the keyword, then either modifies Current or adds under Parent depending on IsEdit,
 * passes only the checked encodings of the active list, and reports through Completed or Error.
 * Cancel reports through Completed with a Cancel behavior and saves nothing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Wpf.Control;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.PythonInterface;
using DORREVEX.DF.Utility;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class KeyWordEditerViewModel :DFPageViewModelBase
    {
        /// <summary>
        /// Bound keyword text; Enter rejects it when it is null, empty or whitespace only.
        /// </summary>
        public String KeyWord
        {
            get { return _KeyWord; }
            set
            {
                _KeyWord = value;
                OnPropertyChanged("KeyWord");
            }
        }

        public String Remark
        {
            get { return _Remark; }
            set
            {
                _Remark = value;
                OnPropertyChanged("Remark");
            }
        }

        public Boolean IsIngnoreCase
        {
            get { return _IsIngnoreCase; }
            set
            {
                _IsIngnoreCase = value;
                OnPropertyChanged("IsIngnoreCase");
            }
        }

        public Boolean IsSimplifiedChineseChecked
        {
            get { return _IsSimplifiedChineseChecked; }

            // Besides notifying, this swaps the encoding list shown: true shows
            // SimplifiedChineseEncodings and false shows RegexEncodings. Enter uses the same flag
            // to pick which list's checked items are saved, so the list shown and the list saved
            // stay in step.
            set
            {
                _IsSimplifiedChineseChecked = value;
                OnPropertyChanged("IsSimplifiedChineseChecked");

                if (value)
                {
                    EncodingItemsSource = SimplifiedChineseEncodings;
                }
                else
                {
                    EncodingItemsSource = RegexEncodings;
                }
            }
        }

        public Boolean IsRegexChecked
        {
            get { return _IsRegexChecked; }
            set
            {
                _IsRegexChecked = value;
                OnPropertyChanged("IsRegexChecked");
            }
        }

        /// <summary>
        /// Its setter raises no change notification, so a newly assigned list reaches the view only
        /// when EncodingItemsSource is set again, for example by setting
        /// IsSimplifiedChineseChecked.
        /// </summary>
        public List<KeyWordEncodingInfo> SimplifiedChineseEncodings
        {
            get { return _SimplifiedChineseEncodings; }
            set { _SimplifiedChineseEncodings = value; }
        }

        public List<KeyWordEncodingInfo> RegexEncodings
        {
            get { return _RegexEncodings; }
            set
            {
                _RegexEncodings = value;
                OnPropertyChanged("RegexEncodings");
            }
        }

        public System.Collections.IEnumerable RegexItemsSource
        {
            get { return _RegexItemsSource; }
            set
            {
                _RegexItemsSource = value;
                OnPropertyChanged("RegexItemsSource");
            }
        }

        public System.Collections.IEnumerable EncodingItemsSource
        {
            get { return _EncodingItemsSource; }
            set
            {
                _EncodingItemsSource = value;
                OnPropertyChanged("EncodingItemsSource");
            }
        }

        /// <summary>
        /// Chooses the Enter path: true modifies Current and false adds a new keyword under Parent.
        /// </summary>
        public Boolean IsEdit { get; set; }

        public SearchWord Parent { get; set; }

        public SearchWord Current { get; set; }

        public RelayCommand EnterCommand { get; set; }

        /// <summary>
        /// Saves the keyword, records a screenshot, then reports AddEnter. Any exception is
        /// reported through Error instead, so the screen hears back exactly once either way.
        /// </summary>
        private void _DoEnterCommand()
        {
            try
            {
                // A blank keyword shows a message and returns before any save, and neither
                // Completed nor Error is raised in this case.
                if (KeyWord.IsNullOrEmptyOrWhiteSpace())
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_GuanJianZiBuNengWeiKong_03401"), true, true);
                    return;
                }

                if (IsEdit)
                {
                    // The fifth argument is the negation of the mode, so it is false when
                    // IsSimplifiedChineseChecked is true. The encodings are a deferred query over
                    // the active list's checked items and are evaluated when Case enumerates them.
                    Case.ModifySearchWord(Current, KeyWord, Remark, IsIngnoreCase, !IsSimplifiedChineseChecked,
                                          IsSimplifiedChineseChecked
                                              ? SimplifiedChineseEncodings.Where(p => p.IsChecked).Select(p => p.Encoding)
                                              : RegexEncodings.Where(p => p.IsChecked).Select(p => p.Encoding));
                }
                else
                {
                    Case.AddSearchWord(Parent, KeyWord, Remark, IsIngnoreCase, !IsSimplifiedChineseChecked,
                                       IsSimplifiedChineseChecked
                                           ? SimplifiedChineseEncodings.Where(p => p.IsChecked).Select(p => p.Encoding)
                                           : RegexEncodings.Where(p => p.IsChecked).Select(p => p.Encoding));
                }
                
                // This runs only after a successful save. The cast throws if View is not a
                // DependencyObject, and that exception then goes to Error even though the keyword
                // is already stored.
                WindowShotHelper.RecordShotLog(Window.GetWindow((DependencyObject)View), Language.Get("LANGKEY_XinZengXiuGaiGuanJianCiJieMian_03402"), "");
              
                var xpea = new DorrevexPageEventArgs();
                xpea.BehaviorType = KeyWordBehavior.AddEnter;
                xpea.View = View as UIElement;
                Completed(xpea);
            }
            catch (System.Exception ex)
            {
                // Failures in the save, the screenshot or Completed all end up here. The event
                // carries the exception and has no behavior type set.
                DorrevexPageEventArgs xpea = new DorrevexPageEventArgs();
                xpea.View = View as UIElement;
                xpea.Error = ex;
                Error(xpea);
            }
        }

        public RelayCommand CancelCommand { get; set; }

        private void _DoCancelCommand()
        {
            DorrevexPageEventArgs xpea = new DorrevexPageEventArgs();
            // Reports Cancel without calling Case, so nothing that was entered is saved.
            xpea.BehaviorType = KeyWordBehavior.Cancel;
            xpea.View = View as UIElement;
            Completed(xpea);
        }
    }
}
