/*
 * Builds the application's main menu bar, attaches it to the given container, and wires every item
 * to a handler that delegates to static members of CAppKernel such as the main window, docking
 * manager, device tree and kernel. Most handlers open a modal dialog owned by the main window,
 * start an external process, or show and hide docked views. The five view items are internal so
 * other code can reach them, and they share one click handler that toggles Checked and shows or
 * hides the Content held in Tag. The only state kept between clicks is the last address pinged,
 * reused as the next prompt's default. CAppKernel.ImgList16x16 must be filled before construction
 * because the view icons are read from it.
 */
using System;
using System.Windows.Forms;
using System.Net;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;
using System.IO;

namespace FenroLia
{
	/// <summary>
	/// 窗口菜单类
	/// </summary>
	class CMenuMain : MenuStrip
	{
		/// <summary>
		/// Top-level menus, created in the constructor and added to Items before their drop-down
		/// lists are filled.
		/// </summary>
		private ToolStripMenuItem mainMenuFile;
		private ToolStripMenuItem mainMenuConfig;
		private ToolStripMenuItem mainMenuManager;
		private ToolStripMenuItem mainMenuTools;
		private ToolStripMenuItem mainMenuView;
		private ToolStripMenuItem mainMenuHelp;
		
		/// <summary>
		/// Docking-view toggles stay reachable from elsewhere in the assembly;
		/// subMenuViewContentControl_Click only shows or hides a view when the item's Tag holds a
		/// docking Content.
		/// </summary>
		internal ToolStripMenuItem subMenuViewDevTree;
		internal ToolStripMenuItem subMenuViewOperLog;
		internal ToolStripMenuItem subMenuViewCommPrpty;
        internal ToolStripMenuItem subMenuViewTrapLog;
        internal ToolStripMenuItem subMenuViewDevRemark;
		/// <summary>
		/// Starts checked; see the constructor.
		/// </summary>
		internal ToolStripMenuItem subMenuAlarmSound;
		/// <summary>
		/// Toggle item for the real-time analyzer; its click is forwarded to CDialogRTVars.
		/// </summary>
		internal ToolStripMenuItem subMenuRTVarsEn;
		/// <summary>
		/// Seeds the PING prompt and is replaced by the normalized text of each address that
		/// parses, so the dialog reopens with the last valid entry.
		/// </summary>
		private string lastPingIpaddress = "192.168.0.1";

        /// <summary>
        /// 构造一个菜单条
        /// </summary>
        /// <param name="container">容纳菜单条的窗体</param>
		public CMenuMain(Control container)
		{
			// The strip joins the container's Controls before any items are created or added.
			container.Controls.Add(this);

			GripStyle = ToolStripGripStyle.Visible;
			
            //创建一级菜单
            mainMenuFile    = new ToolStripMenuItem("File(&F)");
            // The character after & becomes the Alt-key mnemonic, so Alt+C opens Setting and Alt+M
            // opens Manage.
            mainMenuConfig  = new ToolStripMenuItem("Setting(&C)");
            mainMenuManager = new ToolStripMenuItem("Manage(&M)");
            mainMenuTools   = new ToolStripMenuItem("Tools(&T)");
            mainMenuView    = new ToolStripMenuItem("View(&V)");
            mainMenuHelp    = new ToolStripMenuItem("Help(&H)");

            //创建子菜单
			subMenuViewDevTree = new ToolStripMenuItem("Equipment Tree View",
                CAppKernel.ImgList16x16.Images[(int)CAppKernel.AppImgList16x16Names.DockingDevTree], subMenuViewContentControl_Click);
			// Each icon is found by casting an AppImgList16x16Names value to an index into the
			// shared image list; all five view items share one click handler and are told apart
			// only by the sender.
			subMenuViewOperLog = new ToolStripMenuItem("System Log View",
                CAppKernel.ImgList16x16.Images[(int)CAppKernel.AppImgList16x16Names.DockingOperLog], subMenuViewContentControl_Click);
			subMenuViewCommPrpty = new ToolStripMenuItem("Public Attribute View",									
				CAppKernel.ImgList16x16.Images[(int)CAppKernel.AppImgList16x16Names.DockingCommPrpty], subMenuViewContentControl_Click);
            // This item has the same icon as the System Log View.
            subMenuViewTrapLog = new ToolStripMenuItem("Alarm Records View",
                CAppKernel.ImgList16x16.Images[(int)CAppKernel.AppImgList16x16Names.DockingTrapLog], subMenuViewContentControl_Click);
            subMenuViewDevRemark = new ToolStripMenuItem("Equipment Description View",
                CAppKernel.ImgList16x16.Images[(int)CAppKernel.AppImgList16x16Names.DockingDevRemark], subMenuViewContentControl_Click);

            //为一级菜单增加子菜单			
			Items.AddRange( new ToolStripItem[]{
                mainMenuFile, mainMenuConfig, mainMenuManager, 
                mainMenuTools, mainMenuView, mainMenuHelp} );
			
			// Layout is suspended while the drop-downs are filled; ResumeLayout(false) at the end
			// resumes it without forcing an immediate layout pass.
			SuspendLayout();

            //菜单项事件“文件菜单事件绑定”
            mainMenuFile.DropDownItems.AddRange(new ToolStripItem[]{
			     new ToolStripMenuItem("Addresses search",	null, subMenuAddressSearch_Click),
			     new ToolStripMenuItem("Broadcast search",	null, subMenuBroadcastSearch_Click),
			     new ToolStripSeparator(),
                 new ToolStripMenuItem("Exit",		null, subMenuExitSystem_Click)});

            //菜单项事件“配置菜单事件绑定”
            subMenuAlarmSound = new ToolStripMenuItem("Voice Alarm Control", null, this.subMenuAlarmSound_Click);
            // The check mark is set here at construction.
            subMenuAlarmSound.Checked = true;
            mainMenuConfig.DropDownItems.AddRange(new ToolStripItem[]{
                new ToolStripMenuItem("Exampleco Service Module configuration", null, subMenuSMGConfig_Click),
				new ToolStripSeparator(),
                subMenuAlarmSound });

			//菜单项事件“管理菜单事件绑定”
            mainMenuManager.DropDownItems.AddRange(new ToolStripItem[]{
			     new ToolStripMenuItem("Examine day's alarm records", null, subMenuUserTrapView_Click),
			     new ToolStripMenuItem("Examine day's operation records", null, subMenuUserOperView_Click)});

            //菜单项事件“工具菜单事件绑定”
            subMenuRTVarsEn = new ToolStripMenuItem("Real-time parameter analyzer", null,
                new System.EventHandler(this.subMenuRTVarsEn_Click));
            mainMenuTools.DropDownItems.AddRange(new ToolStripItem[]{
                new ToolStripMenuItem("Scientific Calculator", null, subMenuExecCalculate_Click),
                new ToolStripMenuItem("Hyper Terminal", null, subMenuExecTerminal_Click),
	            new ToolStripMenuItem("PING Diagnostic device", null, subMenuExecPing_Click),
                new ToolStripSeparator(), subMenuRTVarsEn });

            //菜单项事件“视图菜单事件绑定”
			mainMenuView.DropDownItems.AddRange(new ToolStripItem[]{
                subMenuViewDevTree, 
			    subMenuViewOperLog,
			    subMenuViewCommPrpty,
                subMenuViewTrapLog,
                subMenuViewDevRemark, new ToolStripSeparator(),
                new ToolStripMenuItem("Change background image", null, subMenuViewChangeGroundImage_Click),
                new ToolStripMenuItem("Management rights", null, subMenuViewMangerAuth_Click), new ToolStripSeparator(),
			    new ToolStripMenuItem("Show all docked view", null, subMenuViewShowAllContent_Click),
                new ToolStripMenuItem("Hide all docked view", null, subMenuViewHideAllContent_Click)});
			
			//菜单项事件“帮助菜单事件绑定”
			mainMenuHelp.DropDownItems.AddRange(new ToolStripItem[]{
                new ToolStripMenuItem("User Manual", null, subMenuUserManual_click),
				new ToolStripSeparator(),
				new ToolStripMenuItem("Registration Information", null, subMenuRegInfo_Click),
				new ToolStripSeparator(),
				new ToolStripMenuItem("About...", null, subMenuAboutBoxApp_Click)});

			ResumeLayout(false);
		}

        /// <summary>
        /// 切换实时分析窗口显示和隐藏事件
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
        private void subMenuRTVarsEn_Click(object sender, EventArgs e)
        {
            // The toggle is done by the static method on CDialogRTVars; this handler does not
            // change the item's check mark.
            CDialogRTVars.SwitchRTVarsEn();
        }

        /// <summary>
        /// 弹出SMG配置窗口
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
        private void subMenuSMGConfig_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once ShowDialog returns, and passing the main
            // window makes it the dialog's owner.
            using (CDialogSMG diag = new CDialogSMG() )
                diag.ShowDialog(CAppKernel.ViewAppMain);
        }

        /// <summary>
        /// 打开告警音
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
        private void subMenuAlarmSound_Click(object sender, EventArgs e)
        {
            CAppKernel.AlarmSoundEn = true;
        }

        /// <summary>
        /// 弹出PING监听窗口
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
        private void subMenuExecPing_Click(object sender, EventArgs e)
        {
            // The value holder is shared with the dialog, so after ShowDialog its IsValid and
            // InputString carry the user's answer and can be read after the dialog is disposed.
            CDialogInputString.CInputStringValue stringValue =
                new CDialogInputString.CInputStringValue(lastPingIpaddress);

            using (CDialogInputString diag = new CDialogInputString(
                "PING Diagnosis of remote device", "Please enter the IP Address of diagnose equipment:", stringValue))
                diag.ShowDialog(CAppKernel.ViewAppMain);

            // When the dialog reports no valid input, nothing is parsed or launched.
            if (stringValue.IsValid == true)
            {
                try
                {
                    // IPAddress.Parse throws on text that is not an address; the catch below shows
                    // the message and lastPingIpaddress keeps its earlier value.
                    IPAddress ipaddress = IPAddress.Parse(stringValue.InputString);
                    lastPingIpaddress = ipaddress.ToString();

                    // Ping's -t switch makes it repeat until stopped, so it runs in a separate
                    // process; any exception thrown while launching also lands in the catch below.
                    CAppKernel.ExecNewProcess("ping", lastPingIpaddress + " -t");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Input error",	MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// 运行系统终端解释程序
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
        private void subMenuExecTerminal_Click(object sender, EventArgs e)
        {
            // Starts the terminal program with no arguments.
            CAppKernel.ExecNewProcess("hypertrm.exe", string.Empty);
        }

        /// <summary>
        /// 运行windows计算器
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
        private void subMenuExecCalculate_Click(object sender, EventArgs e)
        {
            // Starts the Windows calculator with no arguments.
            CAppKernel.ExecNewProcess("calc", string.Empty);
		}

        /// <summary>
        /// 弹出IP地址范围搜索设备窗口
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuAddressSearch_Click(object sender, EventArgs e)
		{
			// The unregistered-devices group of the device tree is expanded before the search
			// dialog opens, so it is already open while the search runs.
			CAppKernel.ViewDevTree.MainGroupUnregister.Expand();
			using ( CDialogSearchDev diag = new CDialogSearchDev() )
				diag.ShowDialog(CAppKernel.ViewAppMain);
		}

		/// <summary>
		/// 弹出广播地址搜索设备窗口
		/// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuBroadcastSearch_Click(object sender, EventArgs e)
		{
			// The community prompt starts filled with "public".
			CDialogInputString.CInputStringValue stringValue =
				new CDialogInputString.CInputStringValue("public");

			using ( CDialogInputString diag = new CDialogInputString(
				"Broadcasting community", "Please enter Broadcasting communi in the box below:", stringValue) )
			{
				diag.ShowDialog(CAppKernel.ViewAppMain);

				// Searching only happens when the dialog reports valid input; otherwise the tree
				// and kernel are left untouched.
				if ( stringValue.IsValid == true)
				{
					CAppKernel.ViewDevTree.MainGroupUnregister.Expand();

					// The kernel search goes to the limited broadcast address with the entered
					// community string.
					CAppKernel.AppKernel.SearchAgentByIpAddress(IPAddress.Broadcast, 
						stringValue.InputString);
				}
			}
		}

		/// <summary>
		/// 弹出版权声明窗口
		/// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuAboutBoxApp_Click(object sender, EventArgs e)
		{
			using (CFormAboutApp aboutbox = new CFormAboutApp())
				aboutbox.ShowDialog(CAppKernel.ViewAppMain);
		}

		/// <summary>
		/// 弹出注册信息窗口
		/// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuRegInfo_Click(object sender, EventArgs e)
		{
			// Builds a three-part message: registration status, then the check code, then the
			// register key after a blank line.
			string strInfo = CAppKernel.IsRegistered ? "System has been registered！\n":"System have not yet registered！\n";
			strInfo += "Check code:" + CAppKernel.CheckCode;
			strInfo += "\n\nRegister code:" + CAppKernel.KeyString;

			MessageBox.Show(strInfo, "Registration Information", MessageBoxButtons.OK, 
				MessageBoxIcon.Information);
		}

        /// <summary>
        /// 退出系统
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuExitSystem_Click(object sender, EventArgs e)
		{
            // Closing the main form goes through its normal closing path rather than ending the
            // process directly.
            CAppKernel.ViewAppMain.Close();
		}

        /// <summary>
        /// 查看当日告警记录
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuUserTrapView_Click(object sender, EventArgs e)
		{
			// The true argument selects the day's alarm records; the operation-records handler
			// passes false.
			using (CUserLogView diaglog = new CUserLogView(true))	
				diaglog.ShowDialog(CAppKernel.ViewAppMain);
		}

        /// <summary>
        /// 查看当日操作记录
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuUserOperView_Click(object sender, EventArgs e)
		{
			using (CUserLogView diaglog = new CUserLogView(false))	
				diaglog.ShowDialog(CAppKernel.ViewAppMain);
		}

        /// <summary>
        /// 菜单视图项，打开或隐藏文档视图事件
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuViewContentControl_Click(object sender, EventArgs e)
		{
			// The sender is the clicked view item, and its Checked is flipped first so the new
			// value decides the action: checked means show, unchecked means hide.
			ToolStripMenuItem subObj = sender as ToolStripMenuItem;	
			
			subObj.Checked = !subObj.Checked;
			
			// With no Content in Tag, only the check mark changes and the docking manager is not
			// called.
			if (subObj.Tag != null)
			{
				if (subObj.Checked == true)
					CAppKernel.DockingMgr.ShowContent((Content)subObj.Tag);				
				else
					CAppKernel.DockingMgr.HideContent((Content)subObj.Tag);	
			}
		}

        /// <summary>
        /// 菜单项，显示所有文档视图
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuViewShowAllContent_Click(object sender, EventArgs e)
		{
			// Acts on all contents the docking manager holds; the view items' check marks are not
			// updated here.
			CAppKernel.DockingMgr.ShowAllContents();
		}

        /// <summary>
        /// 菜单项，隐藏所有文档视图
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuViewHideAllContent_Click(object sender, EventArgs e)
		{
			// Like the show-all handler, this leaves the view items' check marks as they were.
			CAppKernel.DockingMgr.HideAllContents();
		}

        /// <summary>
        /// 菜单项，更改背景图景
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuViewChangeGroundImage_Click(object sender, EventArgs e)
		{
			// Choosing and loading the image file is left to the strip container.
			CAppKernel.StripContainer.GetBackgroundImageFromFile();
		}

        /// <summary>
        /// 菜单项，更改管理权限
        /// </summary>
        /// <param name="sender">被单击的菜单项</param>
        /// <param name="e">事件参数</param>
		private void subMenuViewMangerAuth_Click(object sender, EventArgs e)
		{
			// The permissions dialog is shown modally, owned by the main window, and disposed on
			// return.
			using (CDiaglogManager diaglog = new CDiaglogManager())
				diaglog.ShowDialog(CAppKernel.ViewAppMain);
        }
        
        private void subMenuUserManual_click(object sender, EventArgs e)
        {
            try
            {
                // The PDF is opened through the shell, so the file association picks the viewer;
                // the path is built from the folder of the running executable.
                System.Diagnostics.Process.Start(Application.StartupPath + "\\NMS Operating Guidance.pdf");
            }
            catch
            {
                // Any failure, such as a missing file or no program associated with PDF files,
                // shows the full path in a plain message box.
                MessageBox.Show(Application.StartupPath + "\\NMS Operating Guidance.pdf无法打开！");
            }
        }
    }
}
