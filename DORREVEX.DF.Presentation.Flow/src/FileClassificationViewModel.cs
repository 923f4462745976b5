/*
 * Starts file classification on the case with the user's options, tracks running state through
 * inherited flags, and asks before a running classification is stopped by closing the window.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using System;
    using System.Wpf.Control;
    using DORREVEX.DF.Domain;
    using DORREVEX.DF.FoundationService.Localization;
    using DORREVEX.XDD.Control;



    public class FileClassificationViewModel : FileAnalysisViewModel
    {
        private bool _FastModeEnable;

        /// <summary>
        /// Vetoes the close only when an operation is running and the user declines; otherwise any
        /// running work is stopped first.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (this.IsOperating)
            {
                if (!DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingWenJianFenLeiGu_03241"),
                                               Language.Get("LANGKEY_Shi_03242"),
                                               Language.Get("LANGKEY_Fou_03243"),
                                               true))
                {
                    return false;
                }

                this.Stop();
            }

            return true;
        }
        public bool FastModeEnable
        {
            get { return _FastModeEnable; }
            set { _FastModeEnable = value; OnPropertyChanged("FastModeEnable"); }
        }

        public override bool Star()
        {
            var args = new DorrevexPageEventArgs();
            args.View = this.View;

            try 
            {
                var e = new DORREVEX.DF.Domain.FileClassification();
                e.OnlyTheSelected = this.OnlyTheSelected;
                e.FastModeEnable = this.FastModeEnable;
                // The completion callback is wired before the analysis starts, and the same
                // notifier is kept in Dsr and sent with the request.
                this.Dsr = new DefaultAsynNotify { OnCompleted = this.OnASyncCompleted };
                e.Asyn = this.Dsr;
                // IsAlreadyOperating is set only if the call returns without throwing.
                this.IsEnterButtonEnabled = false;
                this.IsOperating = true;
                this.Case.FileClassificationAnalysis(e);
                this.IsAlreadyOperating = true;

                return true;
            }
            catch(Exception ex)
            {
                // Rolls back the flags set above, reports the error through the view, and returns
                // false, which the code-behind puts into IsContinue.
                this.IsOperating = false;
                this.IsEnterButtonEnabled = true;
                args.Error = ex;
                this.Error(args);
                return false;
            }
        }
    }
}
