/*
 * Runs video time analysis for a case and controls whether its window may close. Star builds the
 * analysis arguments with an async notifier, marks the view model as operating, and asks the case
 * to analyse. CloseingWindow uses that operating flag to decide whether the user must first
 * confirm stopping the run.
 */
using GalaSoft.MvvmLight;
using System.Windows;
using System;
using System.Wpf.Control;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public class VideoTimeAnalysisViewModel : DORREVEX.DF.Presentation.Flow.FileAnalysisViewModel
    {
        /// <summary>
        /// 创建一个新的VideoTimeAnalysisViewModel实例
        /// </summary>
        /// <param name="_case">案件实例指针</param>
        public VideoTimeAnalysisViewModel(Case _case)
            : base(_case)
        {

        }

        public override bool CloseingWindow()
        {
            // If no analysis is running, the window may close without asking.
            if (!IsOperating)
                return true;

            // If the user confirms, the running analysis is stopped and the window may close. Any
            // other answer returns false, so the window stays open.
            if (true == DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_VideoTimeAnalysing"), Language.Get("LANGKEY_Shi_03224"), Language.Get("LANGKEY_Fou_03225"), true))
            {
                Stop();
                return true;
            }

            return false;
        }


        public override bool Star()
        {
            DorrevexPageEventArgs e = new DorrevexPageEventArgs();
            e.View = this.View;

            try
            {
                VideoTimeAnalysisArgs args = new VideoTimeAnalysisArgs();
                args.OnlyTheSelected = this.OnlyTheSelected;
                // When the analysis completes, the notifier calls OnASyncCompleted.
                Dsr = new DefaultAsynNotify { OnCompleted = OnASyncCompleted };
                args.Asyn = Dsr;
                this.IsEnterButtonEnabled = false;
                // This flag is set before the analysis call, so a close attempt during the run
                // asks for confirmation.
                IsOperating = true;

                this.Case.VideoTimeAnalysis(args);
                // This is set only if VideoTimeAnalysis returns without throwing.
                base.IsAlreadyOperating = true;
            }
            catch (Exception ex)
            {
                // The exception goes to Error with this view, and Star returns false. The button
                // and IsOperating keep the values set above.
                e.Error = ex;
                Error(e);
                return false;
            }
            return true;
        }
    }
}
