/*
 * Event handlers let an operator change settings on a networked device over SNMP and open
 * alarm-threshold dialogs for monitored values. Each setter follows the same path: check the user
 * group's right in AuthSetDeviceParaApp, then take DeviceBaseRef and stop if it is null or
 * offline. It then gets a value from a dialog, the last polled state or a check box, and wraps it
 * in a one-element SnmpVarBind array keyed by an OID from a vartaginfos table. SetAgentVariables
 * sends that array to the device's NetAddress using its RWCommunity. A timer queues periodic reads
 * on the thread pool, and a new read is queued only while the GetSubVarsCompleted flag is true.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using adventnet.snmp.snmp2;

namespace FenroLia
{ 
	public partial class CViewWos3K : CViewDevBase
    {
        /// <summary>
        /// Prompts for the receiver EQ in dB, accepts only whole numbers 0 through 5, and writes it
        /// to the OID at index 9 of the receiver's vartaginfos. Parse failures, range failures and
        /// SNMP errors all land in the catch and are shown in a message box, so nothing is thrown
        /// out to the form.
        /// </summary>
        private void textBox1EQ_DoubleClick(object sender, EventArgs e)
        {
            // A value of 0 means the current user group may not write parameters; any other value
            // lets the change go ahead.
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            CDeviceBase cdevbase = DeviceBaseRef;
            // With no device bound to the view there is nothing to address, so the handler returns
            // silently, without a message.
            if (cdevbase == null)
                return;
            // IsOnline is checked before the dialog opens, so an offline device never prompts the
            // user.
            if (!cdevbase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            try
            {
                // The dialog opens with the last value read from the device. The result comes back
                // through inputValue, not through the dialog's return value.
                CDialogInputString.CInputStringValue inputValue = new CDialogInputString.CInputStringValue(myReceiverVars.wosReceiverEQ.ToString());
                // ShowDialog blocks until the dialog closes; inputValue is a separate object
                // created before the dialog and is still read after the using block disposes the
                // dialog.
                using (CDialogInputString dlg = new CDialogInputString("Set EQ (Unit:dB)", "In the box below, please enter a new EQ:", inputValue))
                {
                    dlg.ShowDialog(CAppKernel.ViewAppMain);
                }
                // IsValid false means the user did not confirm a value; the handler returns
                // without sending any SNMP request.
                if (!inputValue.IsValid)
                    return;
                // Convert.ToInt32 throws FormatException for text such as "2.5" or "abc" and
                // OverflowException beyond the Int32 range; both are reported by the catch below.
                int eq = Convert.ToInt32(inputValue.InputString);
                // The range is inclusive: entering 5 is sent, while entering 6 or -1 throws here
                // and the message box shows this exception's text.
                if ((eq > 5) || (eq < 0))
                    throw new Exception("EQ in excess of permitted！");
                SnmpVarBind[] varr = new SnmpVarBind[1];
                // Index 9 of the receiver table is the EQ OID; index 9 of the transmitter table,
                // used by the laser switch, is a different variable, so an index only has meaning
                // together with its table.
                varr[0] = new SnmpVarBind(myReceiverVars.vartaginfos[9].FullSnmpOid, new SnmpInt(eq));
                // The write goes to the address and read-write community of the device captured in
                // cdevbase at the top of the handler.
                SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Runs on the UI thread at each timer interval. If the previous read has finished, it
        /// clears the flag first and then queues GetSubDeviceVarsThread with the sub-device for the
        /// current slot, so a tick that fires while the flag is false does nothing. Because the
        /// flag is cleared before queuing, it must be set true again elsewhere before the next read
        /// can start.
        /// </summary>
        private void timerGetvars_Tick(object sender, EventArgs e)
        {
            if (GetSubVarsCompleted)
            {
                CurSlotNum = CurSlotNum;
                GetSubVarsCompleted = false;
                // this[CurSlotNum] is evaluated here on the UI thread, so the worker receives the
                // sub-device selected at the moment of the tick.
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.GetSubDeviceVarsThread), this[CurSlotNum]);
            }
        }

        /// <summary>
        /// Same flow as the EQ handler, but for the transmitter channel: prompt with the last
        /// polled channel, parse an integer and write it to the OID at index 5 of the transmitter
        /// table. No range check is made here; any Int32 the parse accepts is sent.
        /// </summary>
        private void textBox3Channel_DoubleClick(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            CDeviceBase cdevbase = this.DeviceBaseRef;
            if (cdevbase == null)
                return;
            if (!cdevbase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            try
            {
                CDialogInputString.CInputStringValue inputValue = new CDialogInputString.CInputStringValue(myTransmitterVars.wosTransmitterChannel.ToString());
                // The prompt text is built from label54's current caption, so changing that
                // label's text changes the dialog's wording.
                using (CDialogInputString dlg = new CDialogInputString("Set" + label54.Text + " (Unit:single)", "In the box below, please enter a new" + label54.Text, inputValue))
                {
                    dlg.ShowDialog(CAppKernel.ViewAppMain);
                }
                if (!inputValue.IsValid)
                    return;
                int channel = Convert.ToInt32(inputValue.InputString);
                SnmpVarBind[] varr = new SnmpVarBind[1];
                varr[0] = new SnmpVarBind(myTransmitterVars.vartaginfos[5].FullSnmpOid, new SnmpInt(channel));
                SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Toggles the transmitter laser by writing the opposite of the last polled control value
        /// to the OID at index 9 of the transmitter table: a polled 0 writes 1, and any other value
        /// writes 0. The decision uses the cached value, so a second click before the next poll
        /// repeats the same write instead of switching back.
        /// </summary>
        private void buttonLaserSwitch_Click(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            CDeviceBase cdevbase = DeviceBaseRef;
            if (cdevbase == null)
                return;
            if (!cdevbase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // There is no catch here: an exception from IPAddress.Parse or SetAgentVariables
            // leaves this handler after the finally block has run.
            try
            {
                if (myTransmitterVars.wosTransmitterLaserCtrl == 0)
                {
                    SnmpVarBind[] varr = new SnmpVarBind[1];
                    varr[0] = new SnmpVarBind(myTransmitterVars.vartaginfos[9].FullSnmpOid, new SnmpInt(1));
                    SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                }
                else
                {
                    SnmpVarBind[] varr = new SnmpVarBind[1];
                    varr[0] = new SnmpVarBind(myTransmitterVars.vartaginfos[9].FullSnmpOid, new SnmpInt(0));
                    SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                }
            }
            finally
            {
                // Runs on both the success and the exception path inside the try; the early
                // returns above do not reach it and leave the button's Enabled state unchanged.
                buttonLaserSwitch.Enabled = true;
            }
        }

        /// <summary>
        /// Opens the alarm-threshold dialog for one of three power-module values shown in the
        /// double-clicked text box. The text box's Tag must hold a VariableTagInfo whose MIB label
        /// selects the case. The matching HI and LO parameter infos are looked up by that label
        /// plus a suffix, given integer formatting and passed to CDialogWos3kAlarm with the number
        /// 13. Labels outside the three cases do nothing.
        /// </summary>
        private void textBox6_DoubleClick(object sender, EventArgs e)
        {
            VariableTagInfo hiVarTagInfo = null;
            VariableTagInfo loVarTagInfo = null;
            CDeviceBase cdevbase = DeviceBaseRef;
            if (cdevbase == null)
                return;
            if (!cdevbase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // This is an exact type comparison, so a control of a class derived from TextBox is
            // rejected here along with non-TextBox senders.
            if (sender.GetType() != typeof(TextBox))
                return;
            TextBox textBox = sender as TextBox;
            // A direct cast: a Tag of another type throws InvalidCastException, and a null Tag
            // makes tag.VarInfo below throw NullReferenceException; this handler catches neither.
            VariableTagInfo tag = (VariableTagInfo)textBox.Tag;
            switch (tag.VarInfo.ParamMibLabel)
            {
                case "wos3kPower3kModuleMasterN5V":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5VHI"));
                    // Both thresholds get FmtInteger in every case of this switch and of the one
                    // in textBox3_DoubleClick.
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5VLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    // The 13 sits in the argument position where textBox3_DoubleClick passes
                    // CurSlotNum. That handler passes 12 for these same three labels, so the
                    // handler a text box is wired to decides which value the dialog receives.
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, 13, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
                case "wos3kPower3kModuleMasterP5V":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5VHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5VLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, 13, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
                case "wos3kPowerModuleMasterP24V":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24VHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24VLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, 13, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
            }
        }

        /// <summary>
        /// Same dispatch as textBox6_DoubleClick, over eight MIB labels. The five transmitter
        /// labels pass CurSlotNum to the dialog, while the three power-module labels pass the fixed
        /// value 12. Some threshold names differ from the display label: wos3kTransmitterTemp maps
        /// to the LaserTemp HI/LO pair, and wos3kTransmitterHeating maps to the Tec pair.
        /// </summary>
        private void textBox3_DoubleClick(object sender, EventArgs e)
        {
            VariableTagInfo hiVarTagInfo = null;
            VariableTagInfo loVarTagInfo = null;
            CDeviceBase cdevbase = DeviceBaseRef;
            if (cdevbase == null)
                return;
            if (!cdevbase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (sender.GetType() != typeof(TextBox))
                return;
            TextBox textBox = sender as TextBox;
            VariableTagInfo tag = (VariableTagInfo)textBox.Tag;
            switch (tag.VarInfo.ParamMibLabel)
            {
                case "wos3kTransmitterOutPower":
                    // The threshold names use "Outpower" with a lower-case p, while the case label
                    // uses "OutPower"; the two strings are matched separately, so each has to keep
                    // its own spelling.
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterOutpowerHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterOutpowerLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, this.CurSlotNum, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
                case "wos3kTransmitterTemp":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterLaserTempHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterLaserTempLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, this.CurSlotNum, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
                case "wos3kTransmitterBias":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterBiasHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterBiasLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, this.CurSlotNum, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
                case "wos3kTransmitterHeating":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterTecHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterTecLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, this.CurSlotNum, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
                case "wos3kTransmitterRflevel":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterRflevelHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterRflevelLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, this.CurSlotNum, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
                // From here on the value passed is the fixed 12 instead of CurSlotNum, so these
                // power readings are addressed the same way whichever slot the view currently
                // shows.
                case "wos3kPower3kModuleMasterN5V":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5VHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5VLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, 12, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
                case "wos3kPower3kModuleMasterP5V":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5VHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5VLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, 12, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
                case "wos3kPowerModuleMasterP24V":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24VHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24VLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (CDialogWos3kAlarm dlg = new CDialogWos3kAlarm(cdevbase, 12, tag, hiVarTagInfo, loVarTagInfo, tag.VarInfo.ParamDispText, true))
                    {
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    }
                    break;
            }

        }

        /// <summary>
        /// Shared handler for the four AGC check boxes, dispatched on the control's Name:
        /// checkBoxAGC1 to checkBoxAGC4 map to indexes 28 to 31 of the return-receiver table. The
        /// value written is inverted relative to the check mark: checked sends 0 and unchecked
        /// sends 1. CheckedChanged also fires when code sets Checked, so any code that assigns
        /// Checked also triggers a write.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            CDeviceBase cdevbase = DeviceBaseRef;
            if (cdevbase == null)
                return;
            if (!cdevbase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // The as cast yields null for a non-CheckBox sender, and box.Name then throws. This
            // handler has no try/catch, so IP parse and SNMP failures also propagate from it.
            CheckBox box = sender as CheckBox;
            switch (box.Name)
            {
                case "checkBoxAGC1":
                    // Example: ticking AGC2 writes 0 to index 29, and unticking it writes 1.
                    if (box.Checked == true)
                    {
                        SnmpVarBind[] varr = new SnmpVarBind[1];
                        varr[0] = new SnmpVarBind(myRetReceiverVars.vartaginfos[28].FullSnmpOid, new SnmpInt(0));
                        SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                    }
                    else
                    {
                        SnmpVarBind[] varr = new SnmpVarBind[1];
                        varr[0] = new SnmpVarBind(myRetReceiverVars.vartaginfos[28].FullSnmpOid, new SnmpInt(1));
                        SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                    }
                    break;
                case "checkBoxAGC2":
                    if (box.Checked == true)
                    {
                        SnmpVarBind[] varr = new SnmpVarBind[1];
                        varr[0] = new SnmpVarBind(myRetReceiverVars.vartaginfos[29].FullSnmpOid, new SnmpInt(0));
                        SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                    }
                    else
                    {
                        SnmpVarBind[] varr = new SnmpVarBind[1];
                        varr[0] = new SnmpVarBind(myRetReceiverVars.vartaginfos[29].FullSnmpOid, new SnmpInt(1));
                        SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                    }
                    break;
                case "checkBoxAGC3":
                    if (box.Checked == true)
                    {
                        SnmpVarBind[] varr = new SnmpVarBind[1];
                        varr[0] = new SnmpVarBind(myRetReceiverVars.vartaginfos[30].FullSnmpOid, new SnmpInt(0));
                        SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                    }
                    else
                    {
                        SnmpVarBind[] varr = new SnmpVarBind[1];
                        varr[0] = new SnmpVarBind(myRetReceiverVars.vartaginfos[30].FullSnmpOid, new SnmpInt(1));
                        SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                    }
                    break;
                case "checkBoxAGC4":
                    if (box.Checked == true)
                    {
                        SnmpVarBind[] varr = new SnmpVarBind[1];
                        varr[0] = new SnmpVarBind(myRetReceiverVars.vartaginfos[31].FullSnmpOid, new SnmpInt(0));
                        SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                    }
                    else
                    {
                        SnmpVarBind[] varr = new SnmpVarBind[1];
                        varr[0] = new SnmpVarBind(myRetReceiverVars.vartaginfos[31].FullSnmpOid, new SnmpInt(1));
                        SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the return-receiver channel. It prompts with the last polled wosReReceiverChannel,
        /// parses an integer without a range check, and writes it to index 32 of the
        /// return-receiver table, the entry after the four AGC flags. The catch shows parse and
        /// SNMP errors in a message box.
        /// </summary>
        private void textBox2Channel_DoubleClick(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            CDeviceBase cdevbase = this.DeviceBaseRef;
            if (cdevbase == null)
                return;
            if (!cdevbase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            try
            {
                CDialogInputString.CInputStringValue inputValue = new CDialogInputString.CInputStringValue(myRetReceiverVars.wosReReceiverChannel.ToString());
                using (CDialogInputString dlg = new CDialogInputString("Set" + label30.Text + " (Unit:single)", "In the box below, please enter a new" + label30.Text, inputValue))
                {
                    dlg.ShowDialog(CAppKernel.ViewAppMain);
                }
                if (!inputValue.IsValid)
                    return;
                // Non-numeric input throws here; for example, "12a" raises a FormatException whose
                // message is what the user sees.
                int channel = Convert.ToInt32(inputValue.InputString);
                SnmpVarBind[] varr = new SnmpVarBind[1];
                varr[0] = new SnmpVarBind(myRetReceiverVars.vartaginfos[32].FullSnmpOid, new SnmpInt(channel));
                SetAgentVariables(varr, IPAddress.Parse(cdevbase.NetAddress), cdevbase.RWCommunity);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

	}
}
