/*
 * Polls one networked device over SNMP and writes operator-entered gain settings back to it, as
 * part of the CViewWos3K view. GetSubDeviceVarsThread reads the host variables and then walks
 * seven sub-device tables twice to decide which type sits in slots 1 to 10. It stores those types
 * through the this[slot] indexer and then reads the variables of the requested type for
 * CurSlotNum, setting GetSubVarsCompleted before each return. DeviceViewThread loops forever,
 * refreshing a connection status label from DeviceBaseRef. The slot radio buttons change
 * CurSlotNum. The click and double-click handlers check the user's right and the device's online
 * state, then send a single SNMP SET with the read-write community; the allowed range for a typed
 * value depends on AGC or mode readings from the last poll.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.Runtime.InteropServices;


//For SNMP Engine
using adventnet.snmp.snmp2;

namespace FenroLia
{
    public partial class CViewWos3K : CViewDevBase
    {
        /// <summary>
        /// Runs one full refresh. It reads the host variables, rebuilds the slot-to-type map from
        /// the device tables, and reads the variables of the sub-device type passed in arg. It does
        /// not loop: each call does this once and then sets GetSubVarsCompleted.
        /// </summary>
        private void GetSubDeviceVarsThread(object arg)
        {
            CDeviceBase curDevBase;

            // arg must be a boxed SubDeviceTypes. It only picks which variable set is read at the
            // end; all seven tables are scanned whatever its value.
            SubDeviceTypes subtp = (SubDeviceTypes)arg;

            // DeviceBaseRef is read once into a local, so every check and every address or
            // community used below comes from the same object, even if the field is reassigned
            // while this runs.
            curDevBase = DeviceBaseRef;
            if( curDevBase == null )
            {
                // Nothing is read when there is no device, but the completion flag is still set,
                // as it is before every return statement in this method.
                GetSubVarsCompleted = true;
                return;
            }

            // An offline device gets the same early completion, with no SNMP request sent.
            if (curDevBase.IsOnline == false)
            {
                GetSubVarsCompleted = true;
                return;
            }

            //It's time to get all top-level host variables !
            this.SuspendLayout();

            // NetAddress must parse as an IP address. IPAddress.Parse throws FormatException
            // otherwise, and because this call is outside the try below, that exception leaves the
            // method.
            if (myWosHostVars.GetVars( System.Net.IPAddress.Parse(curDevBase.NetAddress), curDevBase.ROCommunity))
            {
                // The host panel is refreshed only when GetVars reports success. On false,
                // ShowUIWosHostVars is skipped and the scan continues anyway.
                ShowUIWosHostVars();
            }
            
            this.ResumeLayout();

            //* To identify sub-device types.

            //Search all sub-devcies.
            SubDeviceTypes[] subtplist;
            // Indexed like subtplist (index k is slot k + 1). It counts table reports whose type
            // differed from the slot's current indexer value, summed over all tables and both
            // passes.
            int[] subtpcountlist;

            SnmpPDU pdu;
            CAppKernel.SnmpTableInfo myTableInfo;

            try
            {

                // Ten entries match the slot filter below, which accepts only slots 1 to 10, so
                // slot - 1 always falls in 0..9.
                subtplist = new SubDeviceTypes[10];
                subtpcountlist = new int[10];

                pdu = new SnmpPDU();
                // One PDU object is reused for every table. Each request is a GETNEXT on a single
                // column OID, and GetMibTableVariables turns the reply into TableCells and RowNum.
                pdu.Command = SnmpAPI.GETNEXT_REQ_MSG;
                // The requests go over UDP to port 161, the standard SNMP agent port. The
                // read-only community is used because this method only reads.
                pdu.ProtocolOptions = new UDPProtocolOptions(IPAddress.Parse(curDevBase.NetAddress), 161);
                pdu.Community = curDevBase.ROCommunity;

                myTableInfo = null;

                // The seven tables are scanned in two passes, 50 ms apart. The resolve loop after
                // the passes needs at least two mismatching reports for a slot before it changes
                // that slot's type, so one stray reply cannot retype a slot.
                for (int cnt = 0; cnt < 2; cnt++)
                {
                    // 0. Slot State table. - WosSlotTable
                    pdu.VariableBindings.Clear();
                    pdu.AddNull(new SnmpOID(".1.3.6.1.4.1.2000.1.3000.1.4.1.1"));

                    myTableInfo = CAppKernel.AppKernel.GetMibTableVariables(pdu);

                    // A network error on any table ends the run at once. The resolve loop is never
                    // reached, so no slot type changes in this run.
                    if (myTableInfo.IsNetErr)
                    {
                        GetSubVarsCompleted = true;
                        return;
                    }

                    // An empty table adds nothing. Slots it does not report keep whatever the
                    // other tables give them.
                    if (myTableInfo.RowNum > 0)
                    {
                        //Catch Error .
                        int[] firstCellOid = myTableInfo.TableCells[0].ObjectID.ToIntArray();
                        // If the OID of the first returned cell ends in sub-identifier 0, this
                        // table is skipped for this pass. Rows are read only when that last number
                        // is nonzero.
                        if (firstCellOid[firstCellOid.Length - 1] != 0)
                        {
                            for (int row = 0; row < myTableInfo.RowNum; row++)
                            {
                                // The cell's value is taken as the slot number. If this cast
                                // throws, the catch at the end of the try ends the whole method
                                // and leaves every slot unchanged.
                                int slot = (int)myTableInfo.TableCells[row].Variable.ToValue();
                                // Only slot values 1 to 10 are used. Zero, negative or larger
                                // values are skipped, which keeps slot - 1 inside the 10-element
                                // arrays.
                                if ((slot > 0) && (slot < 11))
                                {
                                    // Tables are scanned in a fixed order, and a later table
                                    // overwrites an earlier one for the same slot. If the Receiver
                                    // and EDFA tables both list slot 3, subtplist[2] ends as EDFA.
                                    subtplist[slot - 1] = SubDeviceTypes.Receiver;
                                    // A report that matches the slot's current type adds nothing
                                    // to the count. A slot already showing Receiver and listed
                                    // only by the Receiver table keeps a count of 0 and stays
                                    // Receiver.
                                    if (this[slot] != SubDeviceTypes.Receiver)
                                    {
                                        subtpcountlist[slot - 1]++;
                                    }
                                }
                            }
                        }
                    }

                    // 1. Optical Switcher table. - WosOpticalSwitcherTable
                    pdu.VariableBindings.Clear();
                    // The rows of this table are handled like the slot-state rows above; only the
                    // type written differs.
                    pdu.AddNull(new SnmpOID(".1.3.6.1.4.1.2000.1.3000.1.6.1.1"));

                    myTableInfo = CAppKernel.AppKernel.GetMibTableVariables(pdu);

                    if (myTableInfo.IsNetErr)
                    {
                        GetSubVarsCompleted = true;
                        return;
                    }

                    if (myTableInfo.RowNum > 0)
                    {
                        //Catch Error.
                        int[] firstCellOid = myTableInfo.TableCells[0].ObjectID.ToIntArray();
                        // The same zero-last-sub-identifier test as above decides whether this
                        // table's rows are used in this pass.
                        if (firstCellOid[firstCellOid.Length - 1] != 0)
                        {
                            for (int row = 0; row < myTableInfo.RowNum; row++)
                            {
                                int slot = (int)myTableInfo.TableCells[row].Variable.ToValue();
                                if ((slot > 0) && (slot < 11))
                                {
                                    subtplist[slot - 1] = SubDeviceTypes.OpticalSwitcher;
                                    if (this[slot] != SubDeviceTypes.OpticalSwitcher)
                                    {
                                        subtpcountlist[slot - 1]++;
                                    }
                                }
                            }
                        }
                    }

                    // 2. RF Switcher table. - WosRfSwitcherTable
                    pdu.VariableBindings.Clear();
                    // Same handling again: every valid slot in this table is marked RfSwitcher,
                    // and the count rises only where the indexer shows another type.
                    pdu.AddNull(new SnmpOID(".1.3.6.1.4.1.2000.1.3000.1.7.1.1"));

                    myTableInfo = CAppKernel.AppKernel.GetMibTableVariables(pdu);

                    if (myTableInfo.IsNetErr)
                    {
                        GetSubVarsCompleted = true;
                        return;
                    }

                    if (myTableInfo.RowNum > 0)
                    {
                        int[] firstCellOid = myTableInfo.TableCells[0].ObjectID.ToIntArray();
                        if (firstCellOid[firstCellOid.Length - 1] != 0)
                        {
                            for (int row = 0; row < myTableInfo.RowNum; row++)
                            {
                                int slot = (int)myTableInfo.TableCells[row].Variable.ToValue();
                                if ((slot > 0) && (slot < 11))
                                {
                                    subtplist[slot - 1] = SubDeviceTypes.RfSwitcher;
                                    if (this[slot] != SubDeviceTypes.RfSwitcher)
                                    {
                                        subtpcountlist[slot - 1]++;
                                    }
                                }
                            }
                        }
                    }

                    //   3. EDFA table. - WosEDFATable
                    pdu.VariableBindings.Clear();
                    // Same handling as the tables above, marking slots as EDFA.
                    pdu.AddNull(new SnmpOID(".1.3.6.1.4.1.2000.1.3000.1.9.1.1"));
                    myTableInfo = CAppKernel.AppKernel.GetMibTableVariables(pdu);

                    if (myTableInfo.IsNetErr)
                    {
                        GetSubVarsCompleted = true;
                        return;
                    }

                    if (myTableInfo.RowNum > 0)
                    {

                        //Catch Error.
                        int[] firstCellOid = myTableInfo.TableCells[0].ObjectID.ToIntArray();
                        if (firstCellOid[firstCellOid.Length - 1] != 0)
                        {
                            for (int row = 0; row < myTableInfo.RowNum; row++)
                            {
                                int slot = (int)myTableInfo.TableCells[row].Variable.ToValue();
                                if ((slot > 0) && (slot < 11))
                                {
                                    subtplist[slot - 1] = SubDeviceTypes.EDFA;
                                    if (this[slot] != SubDeviceTypes.EDFA)
                                    {
                                        subtpcountlist[slot - 1]++;
                                    }
                                }
                            }
                        }
                    }

                    //   4. DblReceiver table. - WosDblReceiverTable
                    pdu.VariableBindings.Clear();
                    // Same handling, marking slots as DblReceiver.
                    pdu.AddNull(new SnmpOID(".1.3.6.1.4.1.2000.1.3000.1.10.1.1"));

                    myTableInfo = CAppKernel.AppKernel.GetMibTableVariables(pdu);

                    if (myTableInfo.IsNetErr)
                    {
                        GetSubVarsCompleted = true;
                        return;
                    }

                    if (myTableInfo.RowNum > 0)
                    {

                        //Catch Error.
                        int[] firstCellOid = myTableInfo.TableCells[0].ObjectID.ToIntArray();
                        if (firstCellOid[firstCellOid.Length - 1] != 0)
                        {
                            for (int row = 0; row < myTableInfo.RowNum; row++)
                            {
                                int slot = (int)myTableInfo.TableCells[row].Variable.ToValue();
                                if ((slot > 0) && (slot < 11))
                                {
                                    subtplist[slot - 1] = SubDeviceTypes.DblReceiver;
                                    if (this[slot] != SubDeviceTypes.DblReceiver)
                                    {
                                        subtpcountlist[slot - 1]++;
                                    }
                                }
                            }
                        }
                    }

                    //   5. RetReceiver table. - WosRetReceiverTable
                    pdu.VariableBindings.Clear();
                    // Same handling, marking slots as RetReceiver. This table comes after
                    // DblReceiver, so it wins over it when both list the same slot.
                    pdu.AddNull(new SnmpOID(".1.3.6.1.4.1.2000.1.3000.1.5.1.1"));

                    myTableInfo = CAppKernel.AppKernel.GetMibTableVariables(pdu);

                    if (myTableInfo.IsNetErr)
                    {
                        GetSubVarsCompleted = true;
                        return;
                    }

                    if (myTableInfo.RowNum > 0)
                    {
                        //Catch Error.
                        int[] firstCellOid = myTableInfo.TableCells[0].ObjectID.ToIntArray();
                        if (firstCellOid[firstCellOid.Length - 1] != 0)
                        {
                            for (int row = 0; row < myTableInfo.RowNum; row++)
                            {
                                int slot = (int)myTableInfo.TableCells[row].Variable.ToValue();
                                if ((slot > 0) && (slot < 11))
                                {
                                    subtplist[slot - 1] = SubDeviceTypes.RetReceiver;
                                    if (this[slot] != SubDeviceTypes.RetReceiver)
                                    {
                                        subtpcountlist[slot - 1]++;
                                    }
                                }
                            }
                        }
                    }

                    //   6. Transmitter table. - WosTransmitterTable
                    pdu.VariableBindings.Clear();
                    // Transmitter is scanned last, so in each pass it overrides any earlier table
                    // that reported the same slot.
                    pdu.AddNull(new SnmpOID(".1.3.6.1.4.1.2000.1.3000.1.3.1.1"));

                    myTableInfo = CAppKernel.AppKernel.GetMibTableVariables(pdu);

                    if (myTableInfo.IsNetErr)
                    {
                        GetSubVarsCompleted = true;
                        return;
                    }

                    if (myTableInfo.RowNum > 0)
                    {
                        //Catch Error.
                        int[] firstCellOid = myTableInfo.TableCells[0].ObjectID.ToIntArray();
                        if (firstCellOid[firstCellOid.Length - 1] != 0)
                        {
                            for (int row = 0; row < myTableInfo.RowNum; row++)
                            {
                                int slot = (int)myTableInfo.TableCells[row].Variable.ToValue();
                                if ((slot > 0) && (slot < 11))
                                {
                                    subtplist[slot - 1] = SubDeviceTypes.Transmitter;
                                    if (this[slot] != SubDeviceTypes.Transmitter)
                                    {
                                        subtpcountlist[slot - 1]++;
                                    }
                                }
                            }
                        }
                    }

                    // Sleepy a while.
                    Thread.Sleep(50);
                }

                // Update the sub-device types as we have got for the device.
                this.SuspendLayout();

                // After both passes, subtpcountlist[k] is the number of times any table reported
                // this slot while the indexer value this[slot] differed from that table's type. A
                // slot takes the new type only at a count of 2 or more, so a report seen in just
                // one pass changes nothing. Example: the EDFA table lists the slot in both passes
                // and the indexer holds another type, so the count is 2 and this[k + 1] becomes
                // EDFA. If it is listed in only one pass, the count is 1 and the slot keeps its
                // old type.
                for (int k = 0; k < 10; k++)
                {
                    // A slot is cleared only when no table wrote to its entry and no mismatch was
                    // counted for it.
                    if (subtplist[k] == SubDeviceTypes.NULL)  // Oh, there is nothing !
                    {
                        if (subtpcountlist[k] == 0)
                        {
                            this[k + 1] = SubDeviceTypes.NULL;
                        }
                    }
                    else
                    {
                        // A typed slot needs two or more mismatching reports before it changes.
                        // With a count of 1, or 0 because it already has this type, the indexer is
                        // left as it is.
                        if (subtpcountlist[k] >= 2)
                        {
                            this[k + 1] = subtplist[k];
                        }
                    }
                }

                // Matches the SuspendLayout taken before the resolve loop, so the slot changes are
                // laid out in one go.
                this.ResumeLayout();
            }
            catch (Exception errx)
            {
                // Only the exception's Source is written to the console. The completion flag is
                // set and the slot map stays as it was before this run.
                System.Console.Write(errx.Source);
                GetSubVarsCompleted = true;
                return;
            }

            //It's time to get all top-level variables !
            this.SuspendLayout();

            // Read all variables of current subdevice!
            switch (subtp)
            {
                // The cases read variables only for the slot in CurSlotNum. EDFA and DblReceiver
                // have no case here, so for those types, and for any other type without a case,
                // only the host read and the slot scan take place.
                case SubDeviceTypes.Receiver:
                    // Each GetVars gets the slot, the parsed address and the read-only community.
                    // Its Show method runs only when it returns true.
                    if (myReceiverVars.GetVars(this.CurSlotNum, IPAddress.Parse(curDevBase.NetAddress), curDevBase.ROCommunity))
                    {
                        ShowUIReceiverVars();
                    }
                    break;

                case SubDeviceTypes.RetReceiver:
                    if (myRetReceiverVars.GetVars(this.CurSlotNum, IPAddress.Parse(curDevBase.NetAddress), curDevBase.ROCommunity))
                    {
                        ShowUIRetReceiverVars();
                    }
                    break;

                case SubDeviceTypes.Transmitter:
                    if (myTransmitterVars.GetVars(this.CurSlotNum, IPAddress.Parse(curDevBase.NetAddress), curDevBase.ROCommunity))
                    {
                        ShowUITransmitterVars();
                    }
                    break;

                case SubDeviceTypes.OpticalSwitcher:
                    if (myOpticalSwitcherVars.GetVars(this.CurSlotNum, IPAddress.Parse(curDevBase.NetAddress), curDevBase.ROCommunity))
                    {
                        ShowUIOpticalSwitcherVars();
                    }
                    break;

                case SubDeviceTypes.RfSwitcher:
                    if (myRfSwitcherVars.GetVars(this.CurSlotNum, IPAddress.Parse(curDevBase.NetAddress), curDevBase.ROCommunity))
                    {
                        ShowUIRfSwitcherVars();
                    }
                    break;

                // No SNMP read is made for Trap here; the trap view is refreshed through
                // GetTrapView.
                case SubDeviceTypes.Trap:
                    {
                        GetTrapView();
                    }
                    break;
            }

            // Paired with the SuspendLayout taken just before the switch.
            this.ResumeLayout();

            // This is reached only when the slot scan finished without a network error or
            // exception.
            GetSubVarsCompleted = true;
        }


        /// <summary>
        /// Runs for the life of the view and never returns. Each loop reads DeviceBaseRef afresh
        /// and sets the status label from IsOnline.
        /// </summary>
        protected override void DeviceViewThread()
        {
            // A short delay before the first status update.
            Thread.Sleep(100);

            for (; ; )
            {
                CDeviceBase curDevBase;

                curDevBase = DeviceBaseRef;
                // When there is no device yet, the label is left as it is and the check is
                // repeated every 100 ms.
                if (curDevBase == null)
                {
                    Thread.Sleep(100);
                    continue;
                }

                if (!curDevBase.IsOnline)
                {
                    // Offline shows red text and is checked again every 100 ms, so a reconnect
                    // shows up quickly.
                    toolStripStatusLabelWosStat.ForeColor = Color.Red;
                    toolStripStatusLabelWosStat.Text = "Device disconnected !";
                    Thread.Sleep(100);
                    continue;
                }
                else
                {
                    // Online shows green text. The next check waits 500 ms, so a connected device
                    // is polled less often than an offline one.
                    toolStripStatusLabelWosStat.ForeColor = Color.LightGreen;
                    toolStripStatusLabelWosStat.Text = "Connected normal ...";
                    Thread.Sleep(500);
                    continue;
                }
            } //End for ...
        }

        // Respond to the slot change radio button events
        private void radioButtons_CheckedChanged(object sender, EventArgs e)
        {

            // Only RadioButton senders are handled. Any other sender, or null, is ignored.
            if (sender == null || !(sender is RadioButton))
            {
                return;
            }

            RadioButton rb = (RadioButton)sender;

            // The slot number comes from the button's Tag, which must hold a boxed int. Any other
            // Tag content throws InvalidCastException here.
            int slotnum = (int)rb.Tag;

            // Switching buttons raises CheckedChanged both on the button being cleared and on the
            // one being set. Only the newly checked button updates the slot.
            if (rb.Checked)
            {
                // CurSlotNum is assigned only when the slot really changes, so clicking the
                // current slot again does not run its setter.
                if (slotnum != this.CurSlotNum)
                {
                    this.CurSlotNum = slotnum;
                }
            }

        }

        // Answer button events
        private void radioButtons1_CheckedChanged(object sender, EventArgs e)
        {
            // Uses the same logic as radioButtons_CheckedChanged: a RadioButton sender, an int
            // Tag, and an update only when checked and different.
            if (sender == null || !(sender is RadioButton))
            {
                return;
            }

            RadioButton rb = (RadioButton)sender;

            int slotnum = (int)rb.Tag;

            if (rb.Checked)
            {
                if (slotnum != this.CurSlotNum)
                {
                    this.CurSlotNum = slotnum;
                }
            }
        }

        private void tabControlSubDevs_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Every selection attempt that raises this event is cancelled, so clicking a tab never
            // moves to another tab.
            e.Cancel = true;
        }

        /// <summary>
        /// Toggles the transmitter RF mode between 0 and 1 with one SNMP SET, after the right and
        /// online checks.
        /// </summary>
        private void button3AGCCon_Click(object sender, EventArgs e)
        {

            // check if current has no right for the operation.
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                // An AuthSetDeviceParaApp of 0 blocks every write. This is checked before the
                // device, so the message appears even when no device is bound.
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            CDeviceBase curDevBase;

            curDevBase = DeviceBaseRef;
            if (curDevBase == null)
            {
                // With no device bound, the click does nothing and shows no message.
                return;
            }

            if (!curDevBase.IsOnline)
            {
                // Writes are refused with a message while the device is offline.
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            try
            {

                // The choice uses the RF mode from the last poll. A mode of 0 sends 1; any other
                // value, for example 2, sends 0.
                if (myTransmitterVars.wosTransmitterCurRfMode == 0)
                {
                    SnmpVarBind[] varBindList = new SnmpVarBind[1];
                    varBindList[0] = new SnmpVarBind(
                        this.myTransmitterVars.vartaginfos[7].FullSnmpOid,
                        new SnmpInt(1));

                    // SETs use the read-write community; the reads elsewhere use the read-only
                    // one.
                    SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);
                }
                else
                {
                    SnmpVarBind[] varBindList = new SnmpVarBind[1];
                    varBindList[0] = new SnmpVarBind(
                        this.myTransmitterVars.vartaginfos[7].FullSnmpOid,
                        new SnmpInt(0));

                    SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);

                }

            }
            finally
            {
                // Runs even if IPAddress.Parse or SetAgentVariables throws. There is no catch, so
                // such an exception still leaves the handler after the button is enabled again.
                button3AGCCon.Enabled = true;
            }
        }

        /// <summary>
        /// Edits one transmitter value chosen by the polled RF mode. Mode 0 edits the AGC offset in
        /// [-5, 5] and writes vartaginfos[8]. Any other mode edits the MGC attenuation in [0, 15]
        /// and writes vartaginfos[12].
        /// </summary>
        private void textBox3MGC_DoubleClick(object sender, EventArgs e)
        {

            // check if current has no right for the operation.
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            CDeviceBase curDevBase;

            curDevBase = DeviceBaseRef;
            if (curDevBase == null)
            {
                return;
            }

            if (!curDevBase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            CDialogInputString.CInputStringValue stringvalue;

            if (myTransmitterVars.wosTransmitterCurRfMode == 0)
            {
                try
                {
                    // The dialog starts with the current polled value. The same CInputStringValue
                    // object is read after the dialog closes to get the user's answer.
                    stringvalue = new CDialogInputString.CInputStringValue(myTransmitterVars.wosTransmitterAGCOffset.ToString());
                    using (CDialogInputString editDialog = new CDialogInputString("Set" + this.labelAGCCon.Text + " (Unit:dB)",
                        "In the box below, please enter a new" + this.labelAGCCon.Text + "(Value range [-5, +5])", stringvalue))
                    {
                        editDialog.ShowDialog(FenroLia.CAppKernel.ViewAppMain);
                    }
                    // If the input is not marked valid, for example when the dialog is cancelled,
                    // nothing is sent.
                    if (stringvalue.IsValid)
                    {
                        // Text that is not a whole number makes Convert.ToInt32 throw
                        // FormatException, and a number beyond the int range throws
                        // OverflowException. Both go to the catch below and are shown like a range
                        // error.
                        int intvalue = Convert.ToInt32(stringvalue.InputString);

                        // Both ends are inclusive: -5 and 5 are sent, and 6 or -6 is rejected
                        // before any SNMP traffic.
                        if (intvalue > 5 || intvalue < -5)
                        {
                            throw new Exception("AGC ATT in excess of permitted！");
                        }

                        SnmpVarBind[] varBindList = new SnmpVarBind[1];
                        varBindList[0] = new SnmpVarBind(
                            this.myTransmitterVars.vartaginfos[8].FullSnmpOid,
                            new SnmpInt(intvalue));

                        // The AGC offset is written to the OID of tag entry 8 of the transmitter
                        // variables.
                        SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);
                    }
                }
                catch (Exception errx)
                {
                    MessageBox.Show(errx.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            else
            {
                try
                {
                    // In this branch the starting value is the polled MGC attenuation. The dialog
                    // text still uses labelAGCCon.
                    stringvalue = new CDialogInputString.CInputStringValue(myTransmitterVars.wosTransmitterMGCAtt.ToString());
                    using (CDialogInputString editDialog = new CDialogInputString("Set" + this.labelAGCCon.Text + " (Unit:dB)",
                        "In the box below, please enter a new" + this.labelAGCCon.Text + "(Value range[0,15])", stringvalue))
                    {
                        editDialog.ShowDialog(FenroLia.CAppKernel.ViewAppMain);
                    }
                    if (stringvalue.IsValid)
                    {
                        int intvalue = Convert.ToInt32(stringvalue.InputString);

                        // Inclusive range: 0 and 15 are sent, and 16 or -1 is rejected.
                        if (intvalue > 15 || intvalue < 0)
                        {
                            throw new Exception("MGC ATT in excess of permitted！");
                        }

                        SnmpVarBind[] varBindList = new SnmpVarBind[1];
                        // The MGC attenuation goes to tag entry 12, not the entry 8 used by the
                        // AGC branch.
                        varBindList[0] = new SnmpVarBind(this.myTransmitterVars.vartaginfos[12].FullSnmpOid, new SnmpInt(intvalue));

                        SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);
                    }
                }
                catch (Exception errx)
                {
                    MessageBox.Show(errx.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }


        /// <summary>
        /// Edits the MGC attenuation of one of four paths. The path comes from the name of the
        /// double-clicked text box, and its upper limit depends on that path's polled AGC switch.
        /// </summary>
        private void textBox2MGC_DoubleClick(object sender, EventArgs e)
        {

            // check if current has no right for the operation.
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            CDeviceBase curDevBase;

            curDevBase = DeviceBaseRef;
            if (curDevBase == null)
            {
                return;
            }

            if (!curDevBase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // The handler reads the sender's Name, so it is meant for the four path text boxes
            // below.
            TextBox textBox = sender as TextBox;

            switch (textBox.Name)
            {           
                case "textBox2MGCA":
                    // C# switch sections share a single scope, so each path declares its own value
                    // variable under a different name.
                    CDialogInputString.CInputStringValue stringvalue1;
                    try
                    {


                        stringvalue1 = new CDialogInputString.CInputStringValue(myRetReceiverVars.wosReReceiverMGCA.ToString());
                        using (CDialogInputString editDialog = new CDialogInputString("Set MGC ATT of path A (Unit:dB)",
                            "In the box below, enter the new MGC ATT of A Road:", stringvalue1))
                        {
                            editDialog.ShowDialog(FenroLia.CAppKernel.ViewAppMain);
                        }
                        if (stringvalue1.IsValid)
                        {
                            int intvalue;
                            intvalue = Convert.ToInt32(stringvalue1.InputString);

                            // The upper limit depends on path A's AGC switch. It is 20 when
                            // that reading is nonzero and 10 when it is zero, and the lower limit
                            // is always 0. Example: with AGCENA at 3, an input of 15 is sent.
                            // With AGCENA at 0, the same input is rejected.
                            if (myRetReceiverVars.wosReReceiverAGCENA != 0)
                            {
                                if (intvalue > 20 || intvalue < 0)
                                {
                                    throw new Exception("MGC ATT in excess of permitted！");
                                }
                            }
                            else
                            {
                                if (intvalue > 10 || intvalue < 0)
                                {
                                    throw new Exception("MGC ATT in excess of permitted！");
                                }
                            }

                            SnmpVarBind[] varBindList = new SnmpVarBind[1];
                            // Path A writes tag entry 24. Paths B, C and D use 25, 26 and 27 in
                            // the same way.
                            varBindList[0] = new SnmpVarBind(this.myRetReceiverVars.vartaginfos[24].FullSnmpOid, new SnmpInt(intvalue));
                            SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);

                        }
                    }
                    catch (Exception errx)
                    {
                        // Range, format and SNMP errors in this path are all shown in one message
                        // box, and nothing is written.
                        MessageBox.Show(errx.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    } break;
                case "textBox2MGCB":
                    CDialogInputString.CInputStringValue stringvalue2;
                    try
                    {
                        stringvalue2 = new CDialogInputString.CInputStringValue(myRetReceiverVars.wosReReceiverMGCB.ToString());
                        using (CDialogInputString editDialog = new CDialogInputString("Set MGC ATT of path B (Unit:dB)",
                            "In the box below, enter the new MGC ATT of B Road:", stringvalue2))
                        {
                            editDialog.ShowDialog(FenroLia.CAppKernel.ViewAppMain);
                        }
                        if (stringvalue2.IsValid)
                        {
                            int intvalue;
                            intvalue = Convert.ToInt32(stringvalue2.InputString);

                            // Same rule as path A, using path B's AGC switch.
                            if (myRetReceiverVars.wosReReceiverAGCENB != 0)
                            {
                                if (intvalue > 20 || intvalue < 0)
                                {
                                    throw new Exception("MGC ATT in excess of permitted！");
                                }
                            }
                            else
                            {
                                if (intvalue > 10 || intvalue < 0)
                                {
                                    throw new Exception("MGC ATT in excess of permitted！");
                                }
                            }

                            SnmpVarBind[] varBindList = new SnmpVarBind[1];
                            // Path B's attenuation goes to tag entry 25.
                            varBindList[0] = new SnmpVarBind(this.myRetReceiverVars.vartaginfos[25].FullSnmpOid, new SnmpInt(intvalue));
                            SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);
                        }
                    }
                    catch (Exception errx)
                    {
                        MessageBox.Show(errx.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    break;
                case "textBox2MGCC":
                    CDialogInputString.CInputStringValue stringvalue3;
                    try
                    {
                        stringvalue3 = new CDialogInputString.CInputStringValue(myRetReceiverVars.wosReReceiverMGCC.ToString());
                        using (CDialogInputString editDialog = new CDialogInputString("Set MGC ATT of path C (Unit:dB)",
                            "In the box below, enter the new MGC ATT of C Road:", stringvalue3))
                        {
                            editDialog.ShowDialog(FenroLia.CAppKernel.ViewAppMain);
                        }
                        if (stringvalue3.IsValid)
                        {
                            int intvalue;
                            intvalue = Convert.ToInt32(stringvalue3.InputString);

                            // Same rule as path A, using path C's AGC switch.
                            if (myRetReceiverVars.wosReReceiverAGCENC != 0)
                            {
                                if (intvalue > 20 || intvalue < 0)
                                {
                                    throw new Exception("MGC ATT in excess of permitted！");
                                }
                            }
                            else
                            {
                                if (intvalue > 10 || intvalue < 0)
                                {
                                    throw new Exception("MGC ATT in excess of permitted！");
                                }
                            }

                            SnmpVarBind[] varBindList = new SnmpVarBind[1];
                            // Path C's attenuation goes to tag entry 26.
                            varBindList[0] = new SnmpVarBind(this.myRetReceiverVars.vartaginfos[26].FullSnmpOid, new SnmpInt(intvalue));
                            SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);
                        }
                    }
                    catch (Exception errx)
                    {
                        MessageBox.Show(errx.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    break;
                case "textBox2MGCD":
                    CDialogInputString.CInputStringValue stringvalue4;
                    try
                    {
                        stringvalue4 = new CDialogInputString.CInputStringValue(myRetReceiverVars.wosReReceiverMGCD.ToString());
                        using (CDialogInputString editDialog = new CDialogInputString("Set MGC ATT of path D (Unit:dB)",
                            "In the box below, enter the new MGC ATT of D Road:", stringvalue4))
                        {
                            editDialog.ShowDialog(FenroLia.CAppKernel.ViewAppMain);
                        }
                        if (stringvalue4.IsValid)
                        {
                            int intvalue;
                            intvalue = Convert.ToInt32(stringvalue4.InputString);

                            // Same rule as path A, using path D's AGC switch.
                            if (myRetReceiverVars.wosReReceiverAGCEND != 0)
                            {
                                if (intvalue > 20 || intvalue < 0)
                                {
                                    throw new Exception("MGC ATT in excess of permitted！");
                                }
                            }
                            else
                            {
                                if (intvalue > 10 || intvalue < 0)
                                {
                                    throw new Exception("MGC ATT in excess of permitted！");
                                }
                            }

                            SnmpVarBind[] varBindList = new SnmpVarBind[1];
                            // Path D's attenuation goes to tag entry 27.
                            varBindList[0] = new SnmpVarBind(this.myRetReceiverVars.vartaginfos[27].FullSnmpOid, new SnmpInt(intvalue));
                            SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);
                        }
                    }
                    catch (Exception errx)
                    {
                        MessageBox.Show(errx.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    break;
                // A text box with any other name has no path, so the double-click does nothing.
                default:
                    break;
            }

        }





        /// <summary>
        /// Edits one receiver value chosen by the polled AGC control setting. A setting of 0 edits
        /// AGC in [-5, 5] and writes vartaginfos[13]. Any other value edits MGC in [0, 10] and
        /// writes vartaginfos[8].
        /// </summary>
        private void textBox1MGC_DoubleClick(object sender, EventArgs e)
        {
            // check if current has no right for the operation.
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            CDeviceBase curDevBase;

            curDevBase = DeviceBaseRef;
            if (curDevBase == null)
            {
                return;
            }

            if (!curDevBase.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            CDialogInputString.CInputStringValue stringvalue;

            // The branch follows the last polled AGC control value, so what can be edited changes
            // only after the next poll updates it.
            if (myReceiverVars.wosReceiverAGCCtrl == 0)
            {
                try
                {
                    // The dialog starts with the current polled AGC value and uses label28's text
                    // in its prompt.
                    stringvalue = new CDialogInputString.CInputStringValue(myReceiverVars.wosReceiverAGC.ToString());
                    using (CDialogInputString editDialog = new CDialogInputString("Set" + this.label28.Text + " (Unit:dB)",
                        "In the box below, please enter a new" + this.label28.Text + "(Value Range[-5,+5])", stringvalue))
                    {
                        editDialog.ShowDialog(FenroLia.CAppKernel.ViewAppMain);
                    }
                    if (stringvalue.IsValid)
                    {
                        int intvalue = Convert.ToInt32(stringvalue.InputString);

                        // Inclusive: -5 through 5 are sent, and anything outside is rejected
                        // before any SNMP request.
                        if (intvalue > 5 || intvalue < -5)
                        {
                            throw new Exception("AGC ATT in excess of permitted！");
                        }

                        SnmpVarBind[] varBindList = new SnmpVarBind[1];
                        varBindList[0] = new SnmpVarBind(
                            this.myReceiverVars.vartaginfos[13].FullSnmpOid,
                            new SnmpInt(intvalue));

                        // The receiver AGC goes to the OID of tag entry 13, using the read-write
                        // community.
                        SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);

                    }
                }
                catch (Exception errx)
                {
                    MessageBox.Show(errx.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            else
            {
                try
                {
                    // In this branch the starting value is the polled MGC value, under the same
                    // label28 prompt.
                    stringvalue = new CDialogInputString.CInputStringValue(myReceiverVars.wosReceiverMGC.ToString());
                    using (CDialogInputString editDialog = new CDialogInputString("Set" + this.label28.Text + " (Unit:dB)",
                        "In the box below, please enter a new" + this.label28.Text + "(Value Range[0,10])", stringvalue))
                    {
                        editDialog.ShowDialog(FenroLia.CAppKernel.ViewAppMain);
                    }
                    if (stringvalue.IsValid)
                    {
                        int intvalue = Convert.ToInt32(stringvalue.InputString);

                        // Inclusive range 0 to 10. For example, 10 is sent and 11 is rejected, a
                        // lower limit than the transmitter's 15.
                        if (intvalue > 10 || intvalue < 0)
                        {
                            throw new Exception("MGC ATT in excess of permitted！");
                        }

                        SnmpVarBind[] varBindList = new SnmpVarBind[1];
                        varBindList[0] = new SnmpVarBind(
                            this.myReceiverVars.vartaginfos[8].FullSnmpOid, new SnmpInt(intvalue));

                        // The receiver MGC goes to tag entry 8 of the receiver variables.
                        SetAgentVariables(varBindList, IPAddress.Parse(curDevBase.NetAddress), curDevBase.RWCommunity);
                    }
                }
                catch (Exception errx)
                {
                    MessageBox.Show(errx.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }
    }

}
