/*
 * Handles the operator's edits on the receiver, optical power switcher and RF power switcher
 * panels of this device view, and turns each edit into an SNMP write to the device. Every handler
 * first takes DeviceBaseRef and stops if it is null or offline. The handlers that write values
 * also require a nonzero AuthSetDeviceParaApp. Double-clicks on measured values open
 * CDialogWos3kAlarm for that value and its HI/LO threshold variables. The other handlers prompt
 * for a number or read a combo box and send one integer var bind through SetAgentVariables. They
 * use the device's NetAddress and RWCommunity, take the OID from a fixed index in myReceiverVars,
 * myOpticalSwitcherVars or myRfSwitcherVars, and seed prompts and range checks from the cached
 * values in those same objects.
 */
using System;
using adventnet.snmp.snmp2;
using System.Net;
using System.Windows.Forms;

namespace FenroLia
{
    public partial class CViewWos3K : CViewDevBase
    {
        #region Receiver

        /// <summary>
        /// Opens the alarm-threshold dialog for one of eight receiver measurements: power or RF
        /// level on lines A to D. This handler checks only the device and its online state before
        /// opening the dialog; any label not listed in the switch does nothing.
        /// </summary>
        private void textBox2_DoubleClick(object sender, EventArgs e)
        {
            VariableTagInfo hiVarTagInfo = null;
            VariableTagInfo loVarTagInfo = null;

            CDeviceBase dev = DeviceBaseRef;
            // A missing device reference ends the handler silently, with no message shown, unlike
            // the offline case below.
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The type test is exact, so a control derived from TextBox is ignored. The Tag must
            // then hold a VariableTagInfo, or the cast on the next line throws
            // InvalidCastException.
            if (sender.GetType() != typeof(TextBox)) return;

            TextBox textBox = sender as TextBox;
            VariableTagInfo varTagInfo = (VariableTagInfo)textBox.Tag;
            // Each case derives the threshold labels by appending "HI" and "LO" to the measured
            // label, and both threshold tags are switched to integer formatting before the dialog
            // sees them.
            switch (varTagInfo.VarInfo.ParamMibLabel)
            {
                case "wos3kReReceiverRePowerA":
                    // For example, "wos3kReReceiverRePowerA" pairs with
                    // "wos3kReReceiverRePowerAHI" here and "wos3kReReceiverRePowerALO" on the line
                    // after next.
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerAHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerALO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    // The dialog runs modally over the main view with the current slot number, the
                    // measured tag, both threshold tags and the display text. The using block
                    // disposes it once ShowDialog returns.
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kReReceiverRePowerB":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerBHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerBLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kReReceiverRePowerC":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerCHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerCLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kReReceiverRePowerD":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerDHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerDLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kReReceiverRFdBA":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBAHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBALO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kReReceiverRFdBB":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBBHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBBLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kReReceiverRFdBC":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBCHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBCLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kReReceiverRFdBD":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBDHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBDLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Toggles the receiver AGC control by writing the opposite of the cached
        /// wosReceiverAGCCtrl value. The decision rests on the last value read into myReceiverVars
        /// rather than a fresh query, so two clicks before the cache refreshes send the same value
        /// twice.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // A cached 0 sends 1, and any nonzero cached value sends 0. For example, a cached
                // 2 still results in 0 being written.
                if (myReceiverVars.wosReceiverAGCCtrl == 0)
                {
                    SnmpVarBind[] binds = new SnmpVarBind[1];
                    // Index 12 of the receiver list must be the AGC control entry.
                    binds[0] = new SnmpVarBind(myReceiverVars.vartaginfos[12].FullSnmpOid, new SnmpInt(1));
                    // IPAddress.Parse throws FormatException when NetAddress is not a literal IP
                    // address. This try block has no catch, so that error, like any SNMP failure,
                    // leaves the handler after the finally block runs.
                    SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
                }
                else
                {
                    SnmpVarBind[] binds = new SnmpVarBind[1];
                    binds[0] = new SnmpVarBind(myReceiverVars.vartaginfos[12].FullSnmpOid, new SnmpInt(0));
                    SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
                }
            }
            finally
            {
                // Runs whether or not the write succeeded, so button3AGCCon is enabled again even
                // when an exception is propagating.
                button3AGCCon.Enabled = true;
            }
        }

        /// <summary>
        /// Same alarm-dialog pattern as the handler above, but for the two single-value receiver
        /// measurements: power and RF level. Unmatched labels do nothing.
        /// </summary>
        private void textBox1_DoubleClick(object sender, EventArgs e)
        {
            VariableTagInfo hiVarTagInfo = null;
            VariableTagInfo loVarTagInfo = null;

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Only an exact TextBox sender proceeds, and its Tag is cast to VariableTagInfo
            // without a check.
            if (sender.GetType() != typeof(TextBox)) return;

            TextBox textBox = sender as TextBox;
            VariableTagInfo varTagInfo = (VariableTagInfo)textBox.Tag;

            switch (varTagInfo.VarInfo.ParamMibLabel)
            {
                case "wos3kReceiverRePower":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRePowerHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRePowerLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kReceiverRFdB":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRFdBHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRFdBLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the receiver channel. The prompt is pre-filled with the cached channel number, and
        /// the entered integer is written to entry 16 of the receiver variable list.
        /// </summary>
        private void textBox1Channel_DoubleClick(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // CInputStringValue is shared with the dialog: the dialog fills in InputString and
                // IsValid, which are read after it closes.
                CDialogInputString.CInputStringValue inputValue = new CDialogInputString.CInputStringValue(myReceiverVars.wosReceiverChannel.ToString());
                // The prompt's title and message are built from label25's current text, so
                // renaming that label changes the dialog wording.
                using (CDialogInputString dlg = new CDialogInputString("Set" + label25.Text + " (Unit:single)", "In the box below, please enter a new" + label25.Text, inputValue))
                    dlg.ShowDialog(CAppKernel.ViewAppMain);
                // Nothing is sent unless the dialog marked the input valid. The value is not
                // range-checked here, so any Int32 the device accepts is written.
                if (inputValue.IsValid)
                {
                    // Non-numeric or out-of-range text makes Convert.ToInt32 throw FormatException
                    // or OverflowException. The catch below reports it, and nothing is sent.
                    int newvalue = Convert.ToInt32(inputValue.InputString);
                    SnmpVarBind[] binds = new SnmpVarBind[1];
                    binds[0] = new SnmpVarBind(myReceiverVars.vartaginfos[16].FullSnmpOid, new SnmpInt(newvalue));
                    SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
                }
            }
            catch (Exception ex)
            {
                // Every failure in the block, including parse errors and SNMP or address errors,
                // is shown under the same "Your input is wrong" caption.
                MessageBox.Show(ex.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Optical Power Switcher

        /// <summary>
        /// Writes the optical switcher control mode from the combo box selection.
        /// SelectedIndexChanged also fires when code sets SelectedIndex, so a programmatic change
        /// issues a write too whenever the checks pass.
        /// </summary>
        private void comboBox4Mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The sender must be a ComboBox. The `as` cast gives null otherwise, and the next line
            // would throw.
            ComboBox comboBox = sender as ComboBox;
            // The mapping is inverted: item 0 sends 1 and item 1 sends 0, both to entry 9. Any
            // other index, including -1 when the selection is cleared, sends nothing.
            if (comboBox.SelectedIndex == 0)
            {
                SnmpVarBind[] binds = new SnmpVarBind[1];
                binds[0] = new SnmpVarBind(myOpticalSwitcherVars.vartaginfos[9].FullSnmpOid, new SnmpInt(1));
                SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
            }
            else if (comboBox.SelectedIndex == 1)
            {
                SnmpVarBind[] binds = new SnmpVarBind[1];
                binds[0] = new SnmpVarBind(myOpticalSwitcherVars.vartaginfos[9].FullSnmpOid, new SnmpInt(0));
                SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
            }
        }

        /// <summary>
        /// Writes the optical switcher wavelength setting to entry 14 of the switcher variable
        /// list. Unlike the mode box, the selected index is sent as is.
        /// </summary>
        private void comboBox4Wave_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ComboBox comboBox = sender as ComboBox;
            // Items 0, 1 and 2 send 0, 1 and 2. A cleared selection (-1) or any further item sends
            // nothing.
            if (comboBox.SelectedIndex == 0)
            {
                SnmpVarBind[] binds = new SnmpVarBind[1];
                binds[0] = new SnmpVarBind(myOpticalSwitcherVars.vartaginfos[14].FullSnmpOid, new SnmpInt(0));
                SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
            }
            else if (comboBox.SelectedIndex == 1)
            {
                SnmpVarBind[] binds = new SnmpVarBind[1];
                binds[0] = new SnmpVarBind(myOpticalSwitcherVars.vartaginfos[14].FullSnmpOid, new SnmpInt(1));
                SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
            }
            else if (comboBox.SelectedIndex == 2)
            {
                SnmpVarBind[] binds = new SnmpVarBind[1];
                binds[0] = new SnmpVarBind(myOpticalSwitcherVars.vartaginfos[14].FullSnmpOid, new SnmpInt(2));
                SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
            }
        }

        /// <summary>
        /// Opens the alarm-threshold dialog for the optical switcher's A or B input power, using
        /// the label plus "HI" and "LO" for its threshold variables. Other labels do nothing.
        /// </summary>
        private void textBox4_DoubleClick(object sender, EventArgs e)
        {
            VariableTagInfo hiVarTagInfo = null;
            VariableTagInfo loVarTagInfo = null;

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (sender.GetType() != typeof(TextBox)) return;

            TextBox textBox = sender as TextBox;
            VariableTagInfo varTagInfo = (VariableTagInfo)textBox.Tag;

            switch (varTagInfo.VarInfo.ParamMibLabel)
            {
                case "wos3kOpSwitcherPowerA":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerAHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerALO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kOpSwitcherPowerB":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerBHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerBLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the optical switching power threshold. The operator types a dBm value, which is
        /// converted to the device's raw integer, checked against the cached raw MIN/MAX limits,
        /// and then written to entry 6 of the switcher list.
        /// </summary>
        private void textBox4SwPower_DoubleClick(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // The current raw value is shown in tenths, so a raw -35 appears as "-3.5". The
                // divisor is fixed at 10 here, so the shown value matches the conversion below
                // only when FormatCoff is 0.1.
                CDialogInputString.CInputStringValue inputValue = new CDialogInputString.CInputStringValue((myOpticalSwitcherVars.wosOpSwitcherComPower / 10d).ToString("F1"));
                using (CDialogInputString dlg = new CDialogInputString("Set optical power switch (unit: dBm)", "In the box below, please enter a new switching optical power:", inputValue))
                    dlg.ShowDialog(CAppKernel.ViewAppMain);
                if (inputValue.IsValid)
                {
                    // With FormatCoff 0.1, the entry "-3.5" becomes (-3.5 - 0.01) / 0.1 = -35.1,
                    // which truncates to -35.
                    int valueToSet = ConvertDoubleToInt(inputValue.InputString, myOpticalSwitcherVars.vartaginfos[6].VarInfo.FormatCoff);
                    // Both limits are inclusive and in raw units. A value outside them raises an
                    // exception that the catch below shows, and nothing is sent.
                    if (valueToSet > myOpticalSwitcherVars.wosOpSwitcherComPowerMAX || valueToSet < myOpticalSwitcherVars.wosOpSwitcherComPowerMIN)
                        throw (new Exception("Switching optical power in excess of permitted！"));
                    SnmpVarBind[] binds = new SnmpVarBind[1];
                    binds[0] = new SnmpVarBind(myOpticalSwitcherVars.vartaginfos[6].FullSnmpOid, new SnmpInt(valueToSet));
                    SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Converts operator text to the device's raw integer by dividing by the scale factor coff.
        /// The value is first nudged a tenth of coff away from zero, and the cast then truncates
        /// toward zero. The nudge keeps floating-point error from dropping a whole unit: 2.3 / 0.1
        /// can come out just under 23, but (2.3 + 0.01) / 0.1 = 23.1 reliably truncates to 23.
        /// </summary>
        private int ConvertDoubleToInt(string str, float coff)
        {
            try
            {
                double value = Convert.ToDouble(str);
                int valueToSend;
                // Zero takes the else branch: (0 - coff/10) / coff = -0.1, which truncates to 0,
                // so zero still maps to 0.
                if (value > 0)
                    valueToSend = (int)((value + coff / 10d) / coff);
                else
                    valueToSend = (int)((value - coff / 10d) / coff);
                return valueToSend;
            }
            catch (Exception ex)
            { throw (new Exception(str + " Invalid value！", ex)); }
        }

        /// <summary>
        /// Selects the optical switcher's working channel: 0 for A, 1 for B. The value is written
        /// to entry 10 of the switcher list.
        /// </summary>
        private void textBox4CurChan_DoubleClick(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // When the cached control mode is 0, the handler returns without a message. This check
            // runs after the permission check but before the device and online checks.
            if (myOpticalSwitcherVars.wosOpSwitcherCtrMode == 0) return;

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // The prompt is pre-filled with the cached current channel, formatted with no
                // decimals.
                CDialogInputString.CInputStringValue inputValue = new CDialogInputString.CInputStringValue(myOpticalSwitcherVars.wosOpSwitcherCurChan.ToString("F0"));
                using (CDialogInputString dlg = new CDialogInputString("Please choose the work of channel", "Input 0 select Channel A, input 1 select Channel B", inputValue))
                    dlg.ShowDialog(CAppKernel.ViewAppMain);
                if (inputValue.IsValid)
                {
                    int valueToSet = Convert.ToInt32(inputValue.InputString);
                    // Only 0 and 1 are accepted. Any other integer throws, the catch below shows
                    // the message, and nothing is sent.
                    if (valueToSet != 0 && valueToSet != 1)
                        throw (new Exception("Parameters you entered is incorrect, please enter 0 or 1！"));
                    SnmpVarBind[] binds = new SnmpVarBind[1];
                    binds[0] = new SnmpVarBind(myOpticalSwitcherVars.vartaginfos[10].FullSnmpOid, new SnmpInt(valueToSet));
                    SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region RF Power Switcher

        /// <summary>
        /// Opens the alarm-threshold dialog for the RF switcher's A or B power, using the label
        /// plus "HI" and "LO" for its threshold variables. Other labels do nothing.
        /// </summary>
        private void textBox5_DoubleClick(object sender, EventArgs e)
        {
            VariableTagInfo hiVarTagInfo = null;
            VariableTagInfo loVarTagInfo = null;

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // As in the other alarm handlers, only an exact TextBox whose Tag is a VariableTagInfo
            // gets past this point without error.
            if (sender.GetType() != typeof(TextBox)) return;

            TextBox textBox = sender as TextBox;
            VariableTagInfo varTagInfo = (VariableTagInfo)textBox.Tag;
            switch (varTagInfo.VarInfo.ParamMibLabel)
            {
                case "wos3kRFSwitcherPowerA":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerAHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerALO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                case "wos3kRFSwitcherPowerB":
                    hiVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerBHI"));
                    hiVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    loVarTagInfo = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerBLO"));
                    loVarTagInfo.ToValueMode = VariableTagInfo.ToValueModes.FmtInteger;
                    using (var dlg = new CDialogWos3kAlarm(dev, CurSlotNum, varTagInfo, hiVarTagInfo, loVarTagInfo, varTagInfo.VarInfo.ParamDispText, true))
                        dlg.ShowDialog(CAppKernel.ViewAppMain);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the RF switching power threshold in dBuV. It follows the optical switching-power
        /// handler step for step: it shows the cached raw value in tenths, converts the entry with
        /// entry 6's FormatCoff, checks it against the cached raw MIN/MAX, and writes it to entry 6
        /// of the RF switcher list.
        /// </summary>
        private void textBox5RfCop_DoubleClick(object sender, EventArgs e)
        {
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            CDeviceBase dev = DeviceBaseRef;
            if (dev == null) return;

            if (!dev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                CDialogInputString.CInputStringValue inputValue = new CDialogInputString.CInputStringValue((myRfSwitcherVars.wosRFSwitcherComPower / 10d).ToString("F1"));
                using (CDialogInputString dlg = new CDialogInputString("RF power switch settings (unit: dBuV)", "In the box below, please enter a new RF power switch:", inputValue))
                    dlg.ShowDialog(CAppKernel.ViewAppMain);
                if (inputValue.IsValid)
                {
                    // With FormatCoff 0.1, the entry "60.5" becomes (60.5 + 0.01) / 0.1 = 605.1,
                    // which truncates to 605 and is then compared with the RF limits.
                    int valueToSet = ConvertDoubleToInt(inputValue.InputString, myRfSwitcherVars.vartaginfos[6].VarInfo.FormatCoff);
                    // The limits are inclusive raw values from the RF switcher cache. An
                    // out-of-range entry is reported below, and nothing is sent.
                    if (valueToSet > myRfSwitcherVars.wosRFSwitcherComPowerMAX || valueToSet < myRfSwitcherVars.wosRFSwitcherComPowerMIN)
                        throw (new Exception("Switching RF power in excess of permitted！"));
                    SnmpVarBind[] binds = new SnmpVarBind[1];
                    binds[0] = new SnmpVarBind(myRfSwitcherVars.vartaginfos[6].FullSnmpOid, new SnmpInt(valueToSet));
                    SetAgentVariables(binds, IPAddress.Parse(dev.NetAddress), dev.RWCommunity);
                }
            }
            catch (Exception ex)
            {
                // Parse, range, address and SNMP errors all end up in this single message box.
                MessageBox.Show(ex.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}
