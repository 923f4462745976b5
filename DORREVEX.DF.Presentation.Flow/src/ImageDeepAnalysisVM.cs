/*
 * Drives the image deep analysis step for a case. Star builds the analysis arguments with an async
 * notifier, marks the view as operating and hands the work to the case. CloseingWindow asks before
 * closing while work is running and stops it if the user agrees. Completion is reported through
 * OnASyncCompleted, and failures go to Error with the view attached.
 */
using System;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.PersistableService;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ImageDeepAnalysisVM : FileAnalysisViewModel
    {
        public ImageDeepAnalysisVM(Domain.Case _case)
            : base(_case)
        {
        }

        /// <summary>
        /// Returns whether the window may close: true at once when idle, otherwise the user's
        /// yes/no answer, and a yes first calls Stop.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (IsOperating)
            {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingTuPianSengDuFenXi_03224"), Language.Get("LANGKEY_Shi_03224"), Language.Get("LANGKEY_Fou_03225"), true))
                {
                    Stop();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// The flags are set before the analysis call; a throw from it or the screenshot resets
        /// them and returns false to the control.
        /// </summary>
        public override bool Star()
        {
            DorrevexPageEventArgs operationParams = new DorrevexPageEventArgs();
            operationParams.View = this.View;

            try
            {
                Domain.ImageDeepAnalysisArgs _analysisInfo = new Domain.ImageDeepAnalysisArgs();
                _analysisInfo.OnlyTheSelected = OnlyTheSelected;
                // A new notifier is created for each run and kept in Dsr, so completion of this
                // run goes to OnASyncCompleted.
                Dsr = new DefaultAsynNotify { OnCompleted = OnASyncCompleted };
                _analysisInfo.Asyn = Dsr;
                IsEnterButtonEnabled = false;
                IsOperating = true;
                Case.ImageDeepAnalysis(_analysisInfo);
                Window window = Window.GetWindow(View);
                DORREVEX.Presentation.Core.WindowShotHelper.RecordShotLog(window, Language.Get("LANGKEY_ImageDeepAnalysisConfigUI"), "");
                // Set only after the analysis call and the screenshot succeed, so a failed start
                // leaves IsAlreadyOperating unchanged.
                IsAlreadyOperating = true;
                return true;
            }
            catch (Exception ex)
            {
                IsOperating = false;
                IsEnterButtonEnabled = true;
                operationParams.Error = ex;
                Error(operationParams);
                return false;
            }
        }
    }
}
