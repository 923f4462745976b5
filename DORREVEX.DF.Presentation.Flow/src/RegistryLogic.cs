/*
 * Runs registry analysis for one partition. A dialog first asks for the analysis mode. A progress
 * window's start, stop and exit events then drive the case's analysis. The lambdas share the
 * singleton's `pc` and `partition` fields with the local `isStar` flag. On successful completion
 * the progress window is replaced by a registry browser bound to a view model holding the
 * partition. All handlers and the notify object are wired before `pc.Star()` and the blocking
 * `win.ShowDialog()`.
 */
using System;
using DORREVEX.DF.Domain;
using DORREVEX.DF.DeviceService;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.DF.FoundationService.Localization;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 注册表分析逻辑
    /// </summary>
    public class RegistryLogic:FlowLogicBase
    {
        /// <summary>
        /// Assigned once by the static constructor; the instance constructor is private.
        /// </summary>
        public static RegistryLogic Single { get; set; }

        /// <summary>
        /// 进度条的控件
        /// </summary>
        ProgressControlEx pc = null;

        /// <summary>
        /// 分析的分区
        /// </summary>
        DF.Domain.Partition partition;
        /// <summary>
        /// 构造函数
        /// </summary>
        RegistryLogic()
        { 
        }

        static RegistryLogic()
        {
            Single= new RegistryLogic();
        }


        /// <summary>
        /// 逻辑触发方法
        /// </summary>
        /// <param name="_case"></param>
        /// <param name="ui"></param>
        /// <param name="args"></param>
        /// <param name="ui args:Partition分区对象"></param>
        public override void Execute(Case _case, UIElement ui, InvokeArgs args)
        {
            try
            {
                // True while analysis runs; the Closing handler reads it to decide whether to ask
                // before closing.
                bool isStar=false;
                // Stays null if the selection dialog closes without a choice, which ends the flow
                // early.
                bool? isFast=null;

                pc = new ProgressControlEx();
                // Null if args has no "Partition" entry of this type.
                partition = args["Partition"] as DF.Domain.Partition;

                RegistrySelectPage rsp = new RegistrySelectPage();
                var selectWindow = GlobalView.GetWindow(rsp, Language.Get("LANGKEY_ZhuCeBiaoFenXi_03567"), "Registry", 640, 440);
                selectWindow.Style = GlobalView.CloseWindowStyle;
                selectWindow.ShowDialog();
                isFast = rsp.IsFast;
                if (isFast == null)
                    return;
               var win = GlobalView.GetWindow(pc, Language.Get("LANGKEY_ZhuCeBiao_03568"), "Registry",600, 340);
               win.Style = GlobalView.CloseWindowStyle;
                //主界面获取焦点前要停止注册表的分析，否则提示正在执行发展
               win.Closing += (s, e) =>
               {
                   if (isStar)
                   {
                       if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiZhiXingZhuCeBiaoJieXiG_03569"), Language.Get("LANGKEY_Shi_03570"), Language.Get("LANGKEY_Fou_03571"), true))
                       {
                           pc.Stop();
                       }
                       else
                       {
                           e.Cancel = true;
                       }
                   }
               };
                pc.OnStar += (s, e) =>
                {
                    isStar = true;

                    // The mode is inverted: choosing fast (true) passes false as the third
                    // argument.
                    _case.RegeditAnalyze(partition, pc.IAsynNotify, !isFast.Value);
                };

                pc.OnStop += (s, e) =>
                {
                    isStar = false;

                    _case.Stop(pc.IAsynNotify);
                };

                // Unlike OnStop, this leaves `isStar` unchanged.
                pc.OnExit += (s, e) => 
                {
                    _case.Stop(pc.IAsynNotify); 
                };

               // One object serves as both the binding source and the notifier handed to the case,
               // so the progress view shows what the case reports.
               var iasn = new DefaultAsynNotify();
               pc.DataContext = iasn;
               pc.IAsynNotify = iasn;

                ((DefaultAsynNotify)pc.IAsynNotify).OnCompleted = () =>
                    {
                    // On failure the progress window stays open and no browser is shown.
                    if (!((DefaultAsynNotify)pc.IAsynNotify).IsSuccess)
                    {
                        return;
                    }

                    // Closing the hosting progress window here happens after `pc.Stop()`, and `pc`
                    // is then cleared.
                    Action openBrowser = () => 
                    { 
                        this.pc.Stop();
                        Window.GetWindow(this.pc).Close();
                        this.pc = null;

                        RegistryManager rm = new RegistryManager() { Case = _case };

                        // Sized to 95% of the main window, e.g. 1600×900 gives 1520×855.
                        var browserWindow = GlobalView.GetWindow(rm, Language.Get("LANGKEY_ZhuCeBiao_03572"), "Registry", GlobalView.MainWindow.ActualWidth * 0.95, GlobalView.MainWindow.ActualHeight * 0.95);
                    
                        browserWindow.Style = GlobalView.CloseWindowStyle;
                        browserWindow.ShowInTaskbar = false;

                        RegistryManagerViewModel rmv = new RegistryManagerViewModel(_case);

                        rmv.Partition = this.partition;
                    
                        // Cleared once handed to the view model.
                        this.partition = null;

                        browserWindow.DataContext = rmv;
                        browserWindow.ShowDialog();
                        // Runs after the modal browser closes, releasing the tree data and the
                        // Registry module container.
                        rmv.TreeViewItemsSource = null;
                        ModuleContainer.ClearModuleContainer(new string[] { ModuleContainerToken.Registry });
                    };
                    // Dispatched via BeginInvokeEx instead of running inside the completion
                    // callback.
                    openBrowser.BeginInvokeEx();
                    };
                pc.Star();
                win.ShowDialog();
            }
            catch (Exception exp)
            {
                // Errors are logged and not rethrown.
                LogHelper.Error(Language.Get("LANGKEY_DaoChuZhuCeBiaoShiChuCuo_03573"),exp);
            }
        }

    }
}
