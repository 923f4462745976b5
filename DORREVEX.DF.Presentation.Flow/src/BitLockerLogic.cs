/*
 * Shows the BitLocker key dialog modally. Execute builds a BitLockerPasswordViewModel from the
 * invoke arguments, binds it to a new BitLockerPassword view inside a window from GlobalView, and
 * blocks in ShowDialog until the window closes. One shared instance, Single, is created in the
 * static constructor.
 */
using System;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using System.Windows.Threading;
using System.Wpf.Control;
using System.Windows;

namespace DORREVEX.DF.Presentation.Flow
{
	public class BitLockerLogic : FlowLogicBase
	{
		public static BitLockerLogic Single { get; set; }

		static BitLockerLogic()
		{
			Single = new BitLockerLogic();
		}

		public override void Execute(Case _case, UIElement ui, InvokeArgs args)
		{
			BitLockerPassword bp = null;
			Window window = null;
			BitLockerPasswordViewModel vm = null;
			// Without deviceInfo, the arguments must supply Partition, PhysicalDeviceType and
			// MirrorPath, and the unboxing cast needs an enum value in that entry.
			if (args["deviceInfo"]  == null)
			{
				 vm = new BitLockerPasswordViewModel(_case, args["Partition"] as Partition, (PhysicalDeviceType)args["PhysicalDeviceType"],(string)args["MirrorPath"]);
			}
			else
			{
				vm = new BitLockerPasswordViewModel(_case,args["deviceInfo"] as DeviceInfo);
			}
			
			bp = new BitLockerPassword();
			window = GlobalView.GetWindow(bp, "BitLocker锁密码", "BitLocker Password", 300.0, 350.0);
			vm.View = bp;
			window.Style = GlobalView.CloseWindowStyle;
			window.ShowInTaskbar = false;
			vm.Window = window;
			bp.DataContext = vm;
			window.ShowDialog();
		}
	}
}
