/*
 * Runs an encrypted-file analysis for a case and guards window closing while it runs. Star builds
 * a FileAnalysis whose async notifier reports completion to OnASyncCompleted, marks the view model
 * busy and hands the work to the case. It then logs a window shot. CloseingWindow asks the user
 * before stopping a running analysis.
 */
using System;
using DORREVEX.DF.Domain;
using System.Windows;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.Wpf.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class EncryptFileAnalysis : FileAnalysisViewModel
    {
        public EncryptFileAnalysis(Case _case)
            :base(_case)
        {
        }

        /// <summary>
        /// Returns true at once when idle. While operating, answering yes stops the run and allows
        /// the close, and answering no keeps the window open.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (!IsOperating)
            {
                return true;
            }

            if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingJiaMiWenJianFen_03223"), Language.Get("LANGKEY_Shi_03224"), Language.Get("LANGKEY_Fou_03225"), true))
            {
                Stop();
                return true;
            }
            return false;
        }

        public override bool Star()
        {
            // The args are prepared before the try block, so the catch can report any failure
            // against this view.
            DorrevexPageEventArgs e = new DorrevexPageEventArgs();
            e.View = (UIElement)View;
            try
            {
                FileAnalysis analysis = new FileAnalysis();
                analysis.OnlyTheSelected = OnlyTheSelected;
                // The notifier is kept in Dsr and attached to the analysis before the case starts,
                // so completion reaches OnASyncCompleted.
                Dsr = new DefaultAsynNotify { OnCompleted = OnASyncCompleted };
                analysis.Asyn = Dsr;
                IsEnterButtonEnabled = false;
                IsOperating = true;
                base.Case.EncryptFileAnalysis(analysis);
                WindowShotHelper.RecordShotLog(Window.GetWindow((DependencyObject)View), Language.Get("LANGKEY_JiaMiWenJianFenXiJieMianSheZhi_03226"), "");

               // This is set only after the case call and the logging succeed, because an
               // exception jumps to the catch and returns false.
               base.IsAlreadyOperating=true;
                return true;
            }
            catch (Exception ex)
            {
                e.Error = ex;
                base.Error(e);
                return false;
            }
        }
    }
}
