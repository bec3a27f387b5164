/*
 * Reads a WOS3000 reading and its HI and LO alarm limits for one slot with a single SNMP GET when
 * the dialog loads, and writes both limits back with a single SET. The constructor fixes the three
 * OIDs, the Load handler fills the boxes in display units, and buttonSet_Click converts the typed
 * text back to device integers before sending. setenable decides whether the limits can be edited
 * and sent. The GET uses the read-only community and the SET uses the read-write community.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using adventnet.snmp.snmp2;

namespace FenroLia
{
    /// <summary>
    /// Shows a WOS3000 reading with its HI and LO alarm limits, read from the device for one slot
    /// (the instance suffix ".slot", as the view's Vars classes use), and writes new limits with
    /// one SET. The three boxes show the device's integers scaled by the parameter rows.
    /// </summary>
    public class CDialogWos3kAlarm : Form
    {
        private readonly CDeviceBase _Device;
        private readonly SnmpOID _ValueOid;
        private readonly VariableTagInfo _ValueTag;
        private readonly VariableTagInfo _HiTag;
        private readonly VariableTagInfo _LoTag;

        public CDialogWos3kAlarm(CDeviceBase dev, int slot, VariableTagInfo valuetag, VariableTagInfo hitag, VariableTagInfo lotag, string title, bool setenable)
        {
            InitializeComponent();

            _Device = dev;
            _ValueTag = valuetag;
            _HiTag = hitag;
            _LoTag = lotag;
            // The reading's tag belongs to the view, so its suffix is left alone.
            _ValueOid = new SnmpOID(valuetag.VarInfo.ParamMibOID + "." + slot.ToString());
            // The HI and LO tags are the caller's objects and their suffix is changed in place, so
            // the caller sees ".slot" on them afterwards.
            _HiTag.ExtraOidString = "." + slot.ToString();
            _LoTag.ExtraOidString = "." + slot.ToString();

            this.Text = title + " alarm limits";
            this.labelValue.Text = title + UnitText(valuetag);
            this.labelHI.Text = "HI limit" + UnitText(hitag);
            this.labelLO.Text = "LO limit" + UnitText(lotag);
            this.textBoxHI.ReadOnly = !setenable;
            this.textBoxLO.ReadOnly = !setenable;
            this.buttonSet.Enabled = setenable;
        }

        /// <summary>
        /// Returns empty when formatting is off or no unit is set, so the label then shows the bare
        /// name.
        /// </summary>
        private static string UnitText(VariableTagInfo tag)
        {
            if (tag.VarInfo.IsFormatEnable && !string.IsNullOrEmpty(tag.VarInfo.FormatUnit))
                return " (" + tag.VarInfo.FormatUnit + ")";
            return string.Empty;
        }

        /// <summary>
        /// Every request goes to the device's address on UDP port 161; only the command and the
        /// community differ.
        /// </summary>
        private SnmpPDU NewPdu(byte command, string community)
        {
            SnmpPDU pdu = new SnmpPDU();
            pdu.Command = command;
            pdu.ProtocolOptions = new UDPProtocolOptions(IPAddress.Parse(_Device.NetAddress), 161);
            pdu.Community = community;
            return pdu;
        }

        // Text typed in the parameter's display units back to the device's integer.
        private static int ToDeviceValue(VariableTagInfo tag, string text)
        {
            double value = Convert.ToDouble(text);
            if (tag.VarInfo.IsFormatEnable && (tag.VarInfo.FormatCoff != 0))
                value = value / tag.VarInfo.FormatCoff;
            // For example, with FormatCoff 0.1 the text "12.5" becomes 125. With formatting off or
            // a zero coefficient the text is only rounded, and Math.Round rounds halves to even,
            // so 2.5 becomes 2.
            return (int)Math.Round(value);
        }

        private void CDialogWos3kAlarm_Load(object sender, EventArgs e)
        {
            SnmpPDU pdu = NewPdu(SnmpAPI.GET_REQ_MSG, _Device.ROCommunity);
            // The OIDs are added in the order value, HI, LO, and the bindings are read back by
            // index 0, 1 and 2 in that same order.
            pdu.AddNull(_ValueOid);
            pdu.AddNull(_HiTag.FullSnmpOid);
            pdu.AddNull(_LoTag.FullSnmpOid);
            SnmpPDU respdu = CAppKernel.AppKernel.SyncSendSnmpPdu(pdu);
            // On any failure the boxes stay empty, the tags keep their previous bindings, and the
            // dialog stays open.
            if ((respdu == null) || (respdu.Errstat != 0) || (respdu.VariableBindings.Count != 3))
            {
                MessageBox.Show("The alarm limits could not be read from the device！", "Read failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The limits' bindings are kept on their tags as well as being shown.
            _HiTag.CurrentVarBind = respdu.GetVariableBinding(1);
            _LoTag.CurrentVarBind = respdu.GetVariableBinding(2);
            this.textBoxValue.Text = _ValueTag.ToFmtdIntWithoutUnit(respdu.GetVariableBinding(0));
            this.textBoxHI.Text = _HiTag.ToFmtdIntWithoutUnit(_HiTag.CurrentVarBind);
            this.textBoxLO.Text = _LoTag.ToFmtdIntWithoutUnit(_LoTag.CurrentVarBind);
        }

        private void buttonSet_Click(object sender, EventArgs e)
        {
            // A value of 0 means the user's group may not set parameters, and nothing is sent.
            if (CAppKernel.ViewAppMain.AuthSetDeviceParaApp == 0)
            {
                MessageBox.Show("Your user group has no right to modify the parameters！", "Invalid operation", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            int hi, lo;
            try
            {
                hi = ToDeviceValue(_HiTag, textBoxHI.Text);
                lo = ToDeviceValue(_LoTag, textBoxLO.Text);
                // The two limits are compared after conversion to device integers, not as typed.
                if (hi < lo)
                    throw new Exception("The HI limit can not be below the LO limit！");
            }
            catch (Exception errx)
            {
                MessageBox.Show(errx.Message, "Your input is wrong", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Both limits go into one SET, so the device receives them together in a single
            // request.
            SnmpPDU pdu = NewPdu(SnmpAPI.SET_REQ_MSG, _Device.RWCommunity);
            pdu.VariableBindings.Add(new SnmpVarBind(_HiTag.FullSnmpOid, new SnmpInt(hi)));
            pdu.VariableBindings.Add(new SnmpVarBind(_LoTag.FullSnmpOid, new SnmpInt(lo)));
            SnmpPDU respdu = CAppKernel.AppKernel.SyncSendSnmpPdu(pdu);
            if (respdu == null)
            {
                MessageBox.Show("The device did not answer, the alarm limits were not set！", "Set failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (respdu.Errstat != 0)
            {
                MessageBox.Show("The device refused to set the alarm limits (error status " + respdu.Errstat.ToString() + ")！", "Set failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only a reply with a zero error status closes the dialog with OK. Every failure keeps
            // it open for another try.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelValue = new Label();
            this.textBoxValue = new TextBox();
            this.labelHI = new Label();
            this.textBoxHI = new TextBox();
            this.labelLO = new Label();
            this.textBoxLO = new TextBox();
            this.buttonSet = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelValue, textBoxValue
            // 
            this.labelValue.Location = new Point(12, 15);
            this.labelValue.Size = new Size(210, 16);
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.Location = new Point(230, 12);
            this.textBoxValue.Size = new Size(110, 21);
            this.textBoxValue.ReadOnly = true;
            this.textBoxValue.TabStop = false;
            // 
            // labelHI, textBoxHI
            // 
            this.labelHI.Location = new Point(12, 45);
            this.labelHI.Size = new Size(210, 16);
            this.textBoxHI.Name = "textBoxHI";
            this.textBoxHI.Location = new Point(230, 42);
            this.textBoxHI.Size = new Size(110, 21);
            // 
            // labelLO, textBoxLO
            // 
            this.labelLO.Location = new Point(12, 75);
            this.labelLO.Size = new Size(210, 16);
            this.textBoxLO.Name = "textBoxLO";
            this.textBoxLO.Location = new Point(230, 72);
            this.textBoxLO.Size = new Size(110, 21);
            // 
            // buttonSet
            // 
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Location = new Point(150, 110);
            this.buttonSet.Size = new Size(90, 25);
            this.buttonSet.Text = "Set";
            this.buttonSet.Click += new EventHandler(this.buttonSet_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new Point(250, 110);
            this.buttonCancel.Size = new Size(90, 25);
            this.buttonCancel.Text = "Close";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            // 
            // CDialogWos3kAlarm
            // 
            this.AcceptButton = this.buttonSet;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(355, 148);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.textBoxValue);
            this.Controls.Add(this.labelHI);
            this.Controls.Add(this.textBoxHI);
            this.Controls.Add(this.labelLO);
            this.Controls.Add(this.textBoxLO);
            this.Controls.Add(this.buttonSet);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "CDialogWos3kAlarm";
            this.Load += new EventHandler(this.CDialogWos3kAlarm_Load);
            this.ResumeLayout(false);
        }

        private Label labelValue;
        private TextBox textBoxValue;
        private Label labelHI;
        private TextBox textBoxHI;
        private Label labelLO;
        private TextBox textBoxLO;
        private Button buttonSet;
        private Button buttonCancel;
    }
}
