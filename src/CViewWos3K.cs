#pragma warning disable 108,114

namespace FenroLia
{
    using System.Drawing;
    using System.Windows.Forms;
    using adventnet.snmp.snmp2;

    public partial class CViewWos3K : CViewDevBase
    {
        /// <summary>
        /// Handles the master and slave supply rails (+24V, +5V, -5V) first, then the network
        /// fields and the scaled figures. Thresholds are compared against the raw integers, so HI
        /// and LO must use the same tenths-of-a-volt scale as the reading. For example, a raw value
        /// of 243 with HI 260 and LO 220 gives a white box showing "24.3V".
        /// </summary>
        public void ShowUIWosHostVars()
        {
            // The HI test runs first, so a value above HI turns red even if badly set limits would
            // also put it below LO. Each of the later colour blocks in this class uses the same
            // order.
            if (myWosHostVars.wosPowerModuleMasterP24V > myWosHostVars.wosPowerModuleMasterP24VHI)
            {
                textBox0MP24V.BackColor = Color.Red;
            }
            else if (myWosHostVars.wosPowerModuleMasterP24V < myWosHostVars.wosPowerModuleMasterP24VLO)
            {
                textBox0MP24V.BackColor = Color.Yellow;
            }
            else
            {
                textBox0MP24V.BackColor = Color.White;
            }
            if (myWosHostVars.wosPowerModuleMasterP5V > myWosHostVars.wosPowerModuleMasterP5VHI)
            {
                textBox0MP5V.BackColor = Color.Red;
            }
            else if (myWosHostVars.wosPowerModuleMasterP5V < myWosHostVars.wosPowerModuleMasterP5VLO)
            {
                textBox0MP5V.BackColor = Color.Yellow;
            }
            else
            {
                textBox0MP5V.BackColor = Color.White;
            }
            // The comparison is signed, so on the negative rail a more negative raw value counts
            // as "below LO" and turns yellow. For example, raw -58 against LO -55 is yellow.
            if (myWosHostVars.wosPowerModuleMasterN5V > myWosHostVars.wosPowerModuleMasterN5VHI)
            {
                textBox0MN5V.BackColor = Color.Red;
            }
            else if (myWosHostVars.wosPowerModuleMasterN5V < myWosHostVars.wosPowerModuleMasterN5VLO)
            {
                textBox0MN5V.BackColor = Color.Yellow;
            }
            else
            {
                textBox0MN5V.BackColor = Color.White;
            }
            if (myWosHostVars.wosPowerModuleSlaveP24V > myWosHostVars.wosPowerModuleSlaveP24VHI)
            {
                textBox0SP24V.BackColor = Color.Red;
            }
            else if (myWosHostVars.wosPowerModuleSlaveP24V < myWosHostVars.wosPowerModuleSlaveP24VLO)
            {
                textBox0SP24V.BackColor = Color.Yellow;
            }
            else
            {
                textBox0SP24V.BackColor = Color.White;
            }
            if (myWosHostVars.wosPowerModuleSlaveP5V > myWosHostVars.wosPowerModuleSlaveP5VHI)
            {
                textBox0SP5V.BackColor = Color.Red;
            }
            else if (myWosHostVars.wosPowerModuleSlaveP5V < myWosHostVars.wosPowerModuleSlaveP5VLO)
            {
                textBox0SP5V.BackColor = Color.Yellow;
            }
            else
            {
                textBox0SP5V.BackColor = Color.White;
            }
            if (myWosHostVars.wosPowerModuleSlaveN5V > myWosHostVars.wosPowerModuleSlaveN5VHI)
            {
                textBox0SN5V.BackColor = Color.Red;
            }
            else if (myWosHostVars.wosPowerModuleSlaveN5V < myWosHostVars.wosPowerModuleSlaveN5VLO)
            {
                textBox0SN5V.BackColor = Color.Yellow;
            }
            else
            {
                textBox0SN5V.BackColor = Color.White;
            }
            // The address strings are copied unchanged, with no parsing or formatting.
            textBox0HostIp.Text = myWosHostVars.wosHostIPAddress;
            textBox0Gateway.Text = myWosHostVars.wosHostGatewayAddress;
            textBox0Subnet.Text = myWosHostVars.wosHostSubnetMask;
            textBox0Phyaddr.Text = myWosHostVars.wosHostPhysAddress;
            // The raw value is divided by 10.0 as a double, narrowed to float and formatted with
            // one decimal. For example, raw 356 becomes "35.6℃".
            textBox0HostTemp.Text = ((float)(myWosHostVars.wosHostTemperature / 10.0)).ToString("F1") + "℃";
            // Total time is counted in half-hour units. For example, raw 7 becomes "3.5Hours",
            // with no space before the unit.
            textBox0HostTotal.Text = ((float)(myWosHostVars.wosPowerModuleTotalTime / 2.0)).ToString("F1") + "Hours";
            // The version is scaled by 100 but shown with only one decimal, so the hundredths
            // digit is rounded away. For example, raw 123 becomes 1.23, shown as "1.2".
            textBox0HostVer.Text = ((float)(myWosHostVars.wosHostAppVersion / 100.0)).ToString("F1");
            // The supply texts are written after the colour blocks above. Colour and text both
            // come from the same fields, so they agree as long as the vars object is not changed
            // between the two steps.
            textBox0MP24V.Text = ((float)(myWosHostVars.wosPowerModuleMasterP24V / 10.0)).ToString("F1") + "V";
            textBox0MP5V.Text = ((float)(myWosHostVars.wosPowerModuleMasterP5V / 10.0)).ToString("F1") + "V";
            textBox0MN5V.Text = ((float)(myWosHostVars.wosPowerModuleMasterN5V / 10.0)).ToString("F1") + "V";
            textBox0SP24V.Text = ((float)(myWosHostVars.wosPowerModuleSlaveP24V / 10.0)).ToString("F1") + "V";
            textBox0SP5V.Text = ((float)(myWosHostVars.wosPowerModuleSlaveP5V / 10.0)).ToString("F1") + "V";
            textBox0SN5V.Text = ((float)(myWosHostVars.wosPowerModuleSlaveN5V / 10.0)).ToString("F1") + "V";
        }

        /// <summary>
        /// Shows the forward receiver's optical power and RF level with threshold colouring. The
        /// attenuation box shows either the AGC or the MGC value, depending on the receiver's
        /// control mode.
        /// </summary>
        public void ShowUIReceiverVars()
        {
            if (myReceiverVars.wosReceiverRePower > myReceiverVars.wosReceiverRePowerHI)
            {
                textBox1Rpower.BackColor = Color.Red;
            }
            else if (myReceiverVars.wosReceiverRePower < myReceiverVars.wosReceiverRePowerLO)
            {
                textBox1Rpower.BackColor = Color.Yellow;
            }
            else
            {
                textBox1Rpower.BackColor = Color.White;
            }
            // Scaled by 10 like the other analog readings. For example, raw -35 becomes "-3.5dBm".
            textBox1Rpower.Text = ((float)(myReceiverVars.wosReceiverRePower / 10.0)).ToString("F1") + "dBm";

            if (myReceiverVars.wosReceiverRFdB > myReceiverVars.wosReceiverRFdBHI)
            {
                textBox1RFdb.BackColor = Color.Red;
            }
            else if (myReceiverVars.wosReceiverRFdB < myReceiverVars.wosReceiverRFdBLO)
            {
                textBox1RFdb.BackColor = Color.Yellow;
            }
            else
            {
                textBox1RFdb.BackColor = Color.White;
            }
            textBox1RFdb.Text = ((float)(myReceiverVars.wosReceiverRFdB / 10.0)).ToString("F1") + "dBuV";

            // Any non-zero control value selects the MGC attenuation; only zero selects AGC. The
            // label is renamed along with the value, so textBox1MGC always shows whichever
            // attenuation is in force.
            if (myReceiverVars.wosReceiverAGCCtrl != 0)
            {
                label28.Text = "MGC ATT";
                // F0 prints a whole number with no scaling. For example, a value of 5 becomes
                // "5dB".
                textBox1MGC.Text = myReceiverVars.wosReceiverMGC.ToString("F0") + "dB";
            }
            else
            {
                label28.Text = "AGC ATT";
                textBox1MGC.Text = myReceiverVars.wosReceiverAGC.ToString("F0") + "dB";
            }
            // EQ and channel are whole numbers with no divisor, unlike the scaled readings around
            // them.
            textBox1EQ.Text = myReceiverVars.wosReceiverEQ.ToString("F0") + "dB";
            textBox1Channel.Text = myReceiverVars.wosReceiverChannel.ToString("F0");
            // Uses the same half-hour units as the host total time. For example, raw 20 becomes
            // "10.0Hours".
            textBox1Totaltime.Text = ((float)(myReceiverVars.wosReceiverTotalTime / 2.0)).ToString("F1") + "Hours";
            textBox1Appver.Text = ((float)(myReceiverVars.wosReceiverVersion/ 100.0)).ToString("F1");
            textBox1CPUTep.Text = ((float)(myReceiverVars.wosReceiverCPUTep / 10.0)).ToString("F1") + "℃";
        }

        /// <summary>
        /// Repeats the same colour-then-text pattern for each of the return receiver's four
        /// channels, A to D. Each channel has its own power and RF-level thresholds. It then fills
        /// the per-channel MGC values, the shared CPU temperature, total time and channel, and the
        /// four AGC switch states.
        /// </summary>
        public void ShowUIRetReceiverVars()
        {
            if (myRetReceiverVars.wosReReceiverRePowerA > myRetReceiverVars.wosReReceiverRePowerAHI)
            {
                textBox2RpowerA.BackColor = Color.Red;
            }
            else if (myRetReceiverVars.wosReReceiverRePowerA < myRetReceiverVars.wosReReceiverRePowerALO)
            {
                textBox2RpowerA.BackColor = Color.Yellow;
            }
            else
            {
                textBox2RpowerA.BackColor = Color.White;
            }
            textBox2RpowerA.Text = ((float)(myRetReceiverVars.wosReReceiverRePowerA / 10.0)).ToString("F1") + "dBm";

            if (myRetReceiverVars.wosReReceiverRFdBA > myRetReceiverVars.wosReReceiverRFdBAHI)
            {
                textBox2RFdbA.BackColor = Color.Red;
            }
            else if (myRetReceiverVars.wosReReceiverRFdBA < myRetReceiverVars.wosReReceiverRFdBALO)
            {
                textBox2RFdbA.BackColor = Color.Yellow;
            }
            else
            {
                textBox2RFdbA.BackColor = Color.White;
            }
            // RF level uses tenths of a dBuV. For example, raw 785 becomes "78.5dBuV".
            textBox2RFdbA.Text = ((float)(myRetReceiverVars.wosReReceiverRFdBA / 10.0)).ToString("F1") + "dBuV";

            if (myRetReceiverVars.wosReReceiverRePowerB > myRetReceiverVars.wosReReceiverRePowerBHI)
            {
                textBox2RpowerB.BackColor = Color.Red;
            }
            else if (myRetReceiverVars.wosReReceiverRePowerB < myRetReceiverVars.wosReReceiverRePowerBLO)
            {
                textBox2RpowerB.BackColor = Color.Yellow;
            }
            else
            {
                textBox2RpowerB.BackColor = Color.White;
            }
            textBox2RpowerB.Text = ((float)(myRetReceiverVars.wosReReceiverRePowerB / 10.0)).ToString("F1") + "dBm";

            if (myRetReceiverVars.wosReReceiverRFdBB > myRetReceiverVars.wosReReceiverRFdBBHI)
            {
                textBox2RFdbB.BackColor = Color.Red;
            }
            else if (myRetReceiverVars.wosReReceiverRFdBB < myRetReceiverVars.wosReReceiverRFdBBLO)
            {
                textBox2RFdbB.BackColor = Color.Yellow;
            }
            else
            {
                textBox2RFdbB.BackColor = Color.White;
            }
            textBox2RFdbB.Text = ((float)(myRetReceiverVars.wosReReceiverRFdBB / 10.0)).ToString("F1") + "dBuV";

            if (myRetReceiverVars.wosReReceiverRePowerC > myRetReceiverVars.wosReReceiverRePowerCHI)
            {
                textBox2RpowerC.BackColor = Color.Red;
            }
            else if (myRetReceiverVars.wosReReceiverRePowerC < myRetReceiverVars.wosReReceiverRePowerCLO)
            {
                textBox2RpowerC.BackColor = Color.Yellow;
            }
            else
            {
                textBox2RpowerC.BackColor = Color.White;
            }
            textBox2RpowerC.Text = ((float)(myRetReceiverVars.wosReReceiverRePowerC / 10.0)).ToString("F1") + "dBm";

            if (myRetReceiverVars.wosReReceiverRFdBC > myRetReceiverVars.wosReReceiverRFdBCHI)
            {
                textBox2RFdbC.BackColor = Color.Red;
            }
            else if (myRetReceiverVars.wosReReceiverRFdBC < myRetReceiverVars.wosReReceiverRFdBCLO)
            {
                textBox2RFdbC.BackColor = Color.Yellow;
            }
            else
            {
                textBox2RFdbC.BackColor = Color.White;
            }
            textBox2RFdbC.Text = ((float)(myRetReceiverVars.wosReReceiverRFdBC / 10.0)).ToString("F1") + "dBuV";

            if (myRetReceiverVars.wosReReceiverRePowerD > myRetReceiverVars.wosReReceiverRePowerDHI)
            {
                textBox2RpowerD.BackColor = Color.Red;
            }
            else if (myRetReceiverVars.wosReReceiverRePowerD < myRetReceiverVars.wosReReceiverRePowerDLO)
            {
                textBox2RpowerD.BackColor = Color.Yellow;
            }
            else
            {
                textBox2RpowerD.BackColor = Color.White;
            }
            textBox2RpowerD.Text = ((float)(myRetReceiverVars.wosReReceiverRePowerD / 10.0)).ToString("F1") + "dBm";

            if (myRetReceiverVars.wosReReceiverRFdBD > myRetReceiverVars.wosReReceiverRFdBDHI)
            {
                textBox2RFdbD.BackColor = Color.Red;
            }
            else if (myRetReceiverVars.wosReReceiverRFdBD < myRetReceiverVars.wosReReceiverRFdBDLO)
            {
                textBox2RFdbD.BackColor = Color.Yellow;
            }
            else
            {
                textBox2RFdbD.BackColor = Color.White;
            }
            textBox2RFdbD.Text = ((float)(myRetReceiverVars.wosReReceiverRFdBD / 10.0)).ToString("F1") + "dBuV";
            
            // The MGC values use the default ToString with no format string, whereas the forward
            // receiver above uses F0.
            textBox2MGCA.Text = myRetReceiverVars.wosReReceiverMGCA.ToString() + "dB";
            textBox2MGCB.Text = myRetReceiverVars.wosReReceiverMGCB.ToString() + "dB";
            textBox2MGCC.Text = myRetReceiverVars.wosReReceiverMGCC.ToString() + "dB";
            textBox2MGCD.Text = myRetReceiverVars.wosReReceiverMGCD.ToString() + "dB";
            // CPU temperature and total time are shown without colouring, because no thresholds
            // are checked for them.
            textBox2CPUTep.Text = ((float)(myRetReceiverVars.wosReReceiverCPUTep / 10.0)).ToString("F1") + "℃";
            textBox2Total.Text = ((float)(myRetReceiverVars.wosReReceiverTotalTime / 2.0)).ToString("F1") + "Hours";
            textBox2Channel.Text = myRetReceiverVars.wosReReceiverChannel.ToString();
            // A zero AGC switch shows "Open" and any other value shows "Close". The
            // laser control further down uses the opposite mapping (zero shows "Close").
            if (myRetReceiverVars.wosReReceiverAGCENA == 0)
            {
                textBox2AGCA.Text = "Open";
            }
            else
            {
                textBox2AGCA.Text = "Close";
            }
            if (myRetReceiverVars.wosReReceiverAGCENB == 0)
            {
                textBox2AGCB.Text = "Open";
            }
            else
            {
                textBox2AGCB.Text = "Close"; 
            }
            if (myRetReceiverVars.wosReReceiverAGCENC == 0)
            {
                textBox2AGCC.Text = "Open";
            }
            else
            {
                textBox2AGCC.Text = "Close";
            }
            if (myRetReceiverVars.wosReReceiverAGCEND == 0)
            {
                textBox2AGCD.Text = "Open";
            }
            else
            {
                textBox2AGCD.Text = "Close";
            }
        }

        /// <summary>
        /// Colours only the A and B input powers. Common power, channel, control mode, wavelength
        /// and the remaining figures are written as plain text.
        /// </summary>
        public void ShowUIOpticalSwitcherVars()
        {
            if (myOpticalSwitcherVars.wosOpSwitcherPowerA > myOpticalSwitcherVars.wosOpSwitcherPowerAHI)
            {
                textBox4PowerA.BackColor = Color.Red;
            }
            else if (myOpticalSwitcherVars.wosOpSwitcherPowerA < myOpticalSwitcherVars.wosOpSwitcherPowerALO)
            {
                textBox4PowerA.BackColor = Color.Yellow;
            }
            else
            {
                textBox4PowerA.BackColor = Color.White;
            }

            if (myOpticalSwitcherVars.wosOpSwitcherPowerB > myOpticalSwitcherVars.wosOpSwitcherPowerBHI)
            {
                textBox4PowerB.BackColor = Color.Red;
            }
            else if (myOpticalSwitcherVars.wosOpSwitcherPowerB < myOpticalSwitcherVars.wosOpSwitcherPowerBLO)
            {
                textBox4PowerB.BackColor = Color.Yellow;
            }
            else
            {
                textBox4PowerB.BackColor = Color.White;
            }
            // All three powers use tenths of a dBm, but the common power in textBox4SwPower gets
            // no colour, because no HI/LO check is made for it.
            textBox4PowerA.Text = ((float)(myOpticalSwitcherVars.wosOpSwitcherPowerA / 10.0)).ToString("F1") + "dBm";
            textBox4PowerB.Text = ((float)(myOpticalSwitcherVars.wosOpSwitcherPowerB / 10.0)).ToString("F1") + "dBm";
            textBox4SwPower.Text = ((float)(myOpticalSwitcherVars.wosOpSwitcherComPower / 10.0)).ToString("F1") + "dBm";
            // Zero shows channel A and any other value shows channel B. The control mode below is
            // decided the same way, with zero shown as Auto.
            if (myOpticalSwitcherVars.wosOpSwitcherCurChan == 0)
            {
                textBox4CurChan.Text = "Channel A";
            }
            else
            {
                textBox4CurChan.Text = "Channel B";
            }
            if (myOpticalSwitcherVars.wosOpSwitcherCtrMode == 0)
            {
                textBox4Ctrl.Text = "Auto";
            }
            else
            {
                textBox4Ctrl.Text = "Manual";
            }
            // Only the codes 0, 1 and 2 are mapped to wavelength text. Any other code falls
            // through every branch and leaves whatever text textBox4Wave already held.
            if (myOpticalSwitcherVars.wosOpSwitcherWaveLength == 0)
            {
                textBox4Wave.Text = "1310nm";
            }
            else if (myOpticalSwitcherVars.wosOpSwitcherWaveLength == 1)
            {
                textBox4Wave.Text = "1490nm";
            }
            else if (myOpticalSwitcherVars.wosOpSwitcherWaveLength == 2)
            {
                textBox4Wave.Text = "1550nm";
            }
            textBox4CPUTep.Text= ((float)(myOpticalSwitcherVars.wosOpSwitcherCPUTep / 10.0)).ToString("F1") + "℃";
            // For example, a raw version of 210 becomes "2.1".
            textBox4Version.Text = ((float)(myOpticalSwitcherVars.wosOpSwitcherVersion / 100.0)).ToString("F1");
            textBox4TotalTime.Text = ((float)(myOpticalSwitcherVars.wosOpSwitcherTotalTime / 2.0)).ToString("F1") + "Hours";
        }

        /// <summary>
        /// Checks five transmitter readings against their own HI and LO limits (output power, bias,
        /// TEC current, laser temperature and RF level). It then writes the scaled texts, the laser
        /// state and whichever attenuation matches the RF mode.
        /// </summary>
        public void ShowUITransmitterVars()
        {
            if (myTransmitterVars.wosTransmitterOutPower > myTransmitterVars.wosTransmitterOutPowerHI)
            {
                textBox3Outpower.BackColor = Color.Red;
            }
            else if (myTransmitterVars.wosTransmitterOutPower < myTransmitterVars.wosTransmitterOutPowerLO)
            {
                textBox3Outpower.BackColor = Color.Yellow;
            }
            else
            {
                textBox3Outpower.BackColor = Color.White;
            }

            if (myTransmitterVars.wosTransmitterBias > myTransmitterVars.wosTransmitterBiasHI)
            {
                textBox3Bias.BackColor = Color.Red;
            }
            else if (myTransmitterVars.wosTransmitterBias < myTransmitterVars.wosTransmitterBiasLO)
            {
                textBox3Bias.BackColor = Color.Yellow;
            }
            else
            {
                textBox3Bias.BackColor = Color.White;
            }
            // The TEC box is coloured from the signed raw value, before the sign is removed for
            // display further down. A large cooling current is therefore a large negative number,
            // which is judged against LO.
            if (myTransmitterVars.wosTransmitterHeating > myTransmitterVars.wosTransmitterHeatingHI)
            {
                textBox3Tec.BackColor = Color.Red;
            }
            else if (myTransmitterVars.wosTransmitterHeating < myTransmitterVars.wosTransmitterHeatingLO)
            {
                textBox3Tec.BackColor = Color.Yellow;
            }
            else
            {
                textBox3Tec.BackColor = Color.White;
            }
            if (myTransmitterVars.wosTransmitterTemp > myTransmitterVars.wosTransmitterTempHI)
            {
                textBox3LaserTemp.BackColor = Color.Red;
            }
            else if (myTransmitterVars.wosTransmitterTemp < myTransmitterVars.wosTransmitterTempLO)
            {
                textBox3LaserTemp.BackColor = Color.Yellow;
            }
            else
            {
                textBox3LaserTemp.BackColor = Color.White;
            }
            if (myTransmitterVars.wosTransmitterRflevel > myTransmitterVars.wosTransmitterRflevelHI)
            {
                textBox3Rflevel.BackColor = Color.Red;
            }
            else if (myTransmitterVars.wosTransmitterRflevel < myTransmitterVars.wosTransmitterRflevelLO)
            {
                textBox3Rflevel.BackColor = Color.Yellow;
            }
            else
            {
                textBox3Rflevel.BackColor = Color.White;
            }
            // Output power and bias use tenths of a unit. For example, raw 52 becomes "5.2mW".
            textBox3Outpower.Text = ((float)(myTransmitterVars.wosTransmitterOutPower / 10.0)).ToString("F1") + "mW";
            textBox3Bias.Text = ((float)(myTransmitterVars.wosTransmitterBias / 10.0)).ToString("F1") + "mA";
            textBox3LaserTemp.Text = ((float)(myTransmitterVars.wosTransmitterTemp / 10.0)).ToString("F1") + "℃";
            // A negative current means cooling. The label changes to say so and the magnitude is
            // shown with two decimals. For example, raw -125 shows "1.25A" under "Cooling
            // current", while raw 80 shows "0.80A" under "Heating current".
            if (myTransmitterVars.wosTransmitterHeating < 0)
            {
                labelTec.Text = "Cooling current";
                textBox3Tec.Text = ((float)(-myTransmitterVars.wosTransmitterHeating / 100.0)).ToString("F2") + "A";
            }
            else
            {
                labelTec.Text = "Heating current";
                textBox3Tec.Text = ((float)(myTransmitterVars.wosTransmitterHeating / 100.0)).ToString("F2") + "A";
            }
            textBox3Rflevel.Text = ((float)(myTransmitterVars.wosTransmitterRflevel / 10.0)).ToString("F1") + "dBuV";
            textBox3Channel.Text = myTransmitterVars.wosTransmitterChannel.ToString();
            textBox3CPUTep.Text = ((float)(myTransmitterVars.wosTransmitterCPUTep / 10.0)).ToString("F1") + "℃";
            textBox3Version.Text = ((float)(myTransmitterVars.wosTransmitterVersion / 100.0)).ToString("F1");
            textBox3TotalTime.Text = ((float)(myTransmitterVars.wosTransmitterTotalTime / 2.0)).ToString("F1") + "Hours";
            // Zero means the laser is shown as "Close" and any other value as "Open".
            if (myTransmitterVars.wosTransmitterLaserCtrl == 0)
            {
                textBox3Laser.Text = "Close";
            }
            else
            {
                textBox3Laser.Text = "Open";
            }
            // Mode zero shows the AGC offset; any other mode shows the MGC attenuation. The label
            // is renamed to match, in the same way as the receiver's attenuation display.
            if (myTransmitterVars.wosTransmitterCurRfMode == 0)
            {
                labelAGCCon.Text = "AGC ATT";
                textBox3MGC.Text = myTransmitterVars.wosTransmitterAGCOffset.ToString() + "dB";
            }
            else
            {
                labelAGCCon.Text = "MGC ATT";
                textBox3MGC.Text = myTransmitterVars.wosTransmitterMGCAtt.ToString() + "dB";
            }
        }

        /// <summary>
        /// Colours the A and B RF input levels against their limits. It then writes the common
        /// level, active channel, control mode, channel number, CPU temperature, version and total
        /// time.
        /// </summary>
        public void ShowUIRfSwitcherVars()
        {
            if (myRfSwitcherVars.wosRFSwitcherPowerA > myRfSwitcherVars.wosRFSwitcherPowerAHI)
            {
                textBox5RfdBA.BackColor = Color.Red;
            }
            else if (myRfSwitcherVars.wosRFSwitcherPowerA < myRfSwitcherVars.wosRFSwitcherPowerALO)
            {
                textBox5RfdBA.BackColor = Color.Yellow;
            }
            else
            {
                textBox5RfdBA.BackColor = Color.White;
            }

            if (myRfSwitcherVars.wosRFSwitcherPowerB > myRfSwitcherVars.wosRFSwitcherPowerBHI)
            {
                textBox5RfdBB.BackColor = Color.Red;
            }
            else if (myRfSwitcherVars.wosRFSwitcherPowerB < myRfSwitcherVars.wosRFSwitcherPowerBLO)
            {
                textBox5RfdBB.BackColor = Color.Yellow;
            }
            else
            {
                textBox5RfdBB.BackColor = Color.White;
            }
            textBox5RfdBA.Text = ((float)(myRfSwitcherVars.wosRFSwitcherPowerA / 10.0)).ToString("F1") + "dBuV";
            textBox5RfdBB.Text = ((float)(myRfSwitcherVars.wosRFSwitcherPowerB / 10.0)).ToString("F1") + "dBuV";
            // The common RF level is shown in tenths of a dBuV like the A and B inputs, but it has
            // no thresholds and so is not coloured.
            textBox5RfCop.Text = ((float)(myRfSwitcherVars.wosRFSwitcherComPower / 10.0)).ToString("F1") + "dBuV";
            // Zero shows channel A and any other value shows channel B; the control mode below
            // follows the same rule, with zero shown as Auto.
            if (myRfSwitcherVars.wosRFSwitcherCurChan == 0)
            {
                textBox5Chan.Text = "Channel A";
            }
            else
            {
                textBox5Chan.Text = "Channel B";
            }
            if (myRfSwitcherVars.wosRFSwitcherCtrMode == 0)
            {
                textBox5CurMod.Text = "Auto";
            }
            else
            {
                textBox5CurMod.Text = "Manual";
            }
            // F0 shows the channel as a whole number.
            textBox5channel.Text = myRfSwitcherVars.wosRFSwitcherChannel.ToString("F0");
            textBox5CPUTep.Text = ((float)(myRfSwitcherVars.wosRFSwitcherCPUTep / 10.0)).ToString("F1") + "℃";
            textBox5Version.Text = ((float)(myRfSwitcherVars.wosRFSwitcherVersion / 100.0)).ToString("F1");
            textBox5TotalTime.Text = ((float)(myRfSwitcherVars.wosRFSwitcherTotalTime / 2.0)).ToString("F1") + "Hours";
        }
        /// <summary>
        /// Sends an SNMP GETNEXT request built from the device's address and read-only community,
        /// and lets cTableViewTrapAddrs fill its cells from the reply. It returns without sending
        /// if there is no device, or if the device is offline.
        /// </summary>
        protected void GetTrapView()
        {
            // Without a device reference there is no address or community to build the request
            // from, so the method returns quietly.
            CDeviceBase tDev = this.DeviceBaseRef;
            if (tDev == null)
                return;

            // An offline device gets a modal error box instead of a request, and the method stops
            // there.
            if (!tDev.IsOnline)
            {
                MessageBox.Show("Equipment has been ineffective, unable to set the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            

            SnmpPDU v1PDUCmd = new SnmpPDU();

            // GETNEXT asks the agent for the object that follows each requested identifier, so a
            // table can be read without knowing its exact row indexes.
            v1PDUCmd.Command = SnmpAPI.GETNEXT_REQ_MSG;
            
            // This pause, and the one after the table read, each block the calling thread for 100
            // ms.
            System.Threading.Thread.Sleep(100);

            // IPAddress.Parse accepts only a literal IP address and throws FormatException for
            // anything else, such as a host name. Port 161 is the standard SNMP agent port.
            v1PDUCmd.ProtocolOptions = new UDPProtocolOptions(System.Net.IPAddress.Parse(tDev.NetAddress), 161);
            // The read-only community is enough here, because the request only reads values.
            v1PDUCmd.Community = tDev.ROCommunity;

            // If the table read reports failure, the method returns at once and skips the second
            // pause.
            if (!this.cTableViewTrapAddrs.GetCellValuesFromNet(0, 1, v1PDUCmd))
                return;

            System.Threading.Thread.Sleep(100);


        }

        /// <summary>
        /// Turns an alarm flag into a word: 1 gives "Low", 2 gives "High", 3 gives "Normal", and
        /// any other value, such as 0 or 4, gives "Unknown". It is static and uses no instance
        /// state.
        /// </summary>
        public static string GetAlarmFString(int flag)
        {
            switch(flag)
            {
                case 1:
                    return "Low";
                case 2:
                    return "High";
                case 3:
                    return "Normal";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// The getter simply returns the base value. The setter stores the value in the base first
        /// and then switches timerGetvars on or off to match.
        /// </summary>
        public override bool IfHaveActiveTabPage
        {
            get
            {
                return base.IfHaveActiveTabPage;
            }
            set
            {
                // The base value is set before the timer changes, so the base already holds the
                // new state when timerGetvars is switched.
                base.IfHaveActiveTabPage = value;
                // True enables the timer; false, including repeated false values, keeps it
                // disabled.
                if (value == true)
                {
                    this.timerGetvars.Enabled = true;
                }
                else
                {
                    this.timerGetvars.Enabled = false;
                }

            }
        }

    }
}
