using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace FenroLia
{
    public partial class CViewWos3K : CViewDevBase
    {
        // Names shown on a slot's radio button, by SubDeviceTypes value.
        private static readonly string[] SubDeviceNames = { "", "Receiver", "Return receiver", "Transmitter",
            "Optical switch", "RF switch", "EDFA", "Double receiver", "Trap" };

        private WosHostVars myWosHostVars = new WosHostVars();
        private ReceiverVars myReceiverVars = new ReceiverVars();
        private RetReceiverVars myRetReceiverVars = new RetReceiverVars();
        private TransmitterVars myTransmitterVars = new TransmitterVars();
        private OpticalSwitcherVars myOpticalSwitcherVars = new OpticalSwitcherVars();
        private RFSwitcherVars myRfSwitcherVars = new RFSwitcherVars();

        // Set by the poll worker when a pass ends; the timer starts a new pass only when it is set.
        private volatile bool GetSubVarsCompleted = true;

        private SubDeviceTypes[] _SlotTypes = new SubDeviceTypes[10];
        // 1-10 are the slots, 11 the host, 12 and 13 the master and slave supplies, 14 the trap table.
        private int _CurSlotNum = 11;

        public CViewWos3K()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The module type found in slot 1 to 10; setting it renames the slot's radio button. The
        /// trap number 14 reads as Trap and the other numbers as NULL, and only slots can be set.
        /// </summary>
        public SubDeviceTypes this[int slot]
        {
            get
            {
                if ((slot > 0) && (slot < 11))
                    return _SlotTypes[slot - 1];
                if (slot == 14)
                    return SubDeviceTypes.Trap;
                return SubDeviceTypes.NULL;
            }
            set
            {
                if ((slot < 1) || (slot > 10) || (_SlotTypes[slot - 1] == value))
                    return;
                _SlotTypes[slot - 1] = value;
                RadioButton rb = radioButtonSlots[slot - 1];
                string text = ("Slot " + slot.ToString() + " " + SubDeviceNames[(int)value]).TrimEnd();
                // The poll worker sets slots from its own thread.
                if (rb.InvokeRequired)
                    rb.BeginInvoke(new MethodInvoker(delegate { rb.Text = text; }));
                else
                    rb.Text = text;
            }
        }

        /// <summary>
        /// The chosen slot or radio number. Setting it shows the page of that number: the slot's
        /// module page, or the host, supply or trap page.
        /// </summary>
        public int CurSlotNum
        {
            get { return _CurSlotNum; }
            set
            {
                _CurSlotNum = value;
                TabPage page;
                switch (value)
                {
                    case 11:
                        page = tabPageHost;
                        break;
                    case 12:
                        page = tabPagePowerM;
                        break;
                    case 13:
                        page = tabPagePowerS;
                        break;
                    default:
                        switch (this[value])
                        {
                            case SubDeviceTypes.Receiver:
                                page = tabPageReceiver;
                                break;
                            case SubDeviceTypes.RetReceiver:
                                page = tabPageRetReceiver;
                                break;
                            case SubDeviceTypes.Transmitter:
                                page = tabPageTransmitter;
                                break;
                            case SubDeviceTypes.OpticalSwitcher:
                                page = tabPageOpSwitcher;
                                break;
                            case SubDeviceTypes.RfSwitcher:
                                page = tabPageRfSwitcher;
                                break;
                            case SubDeviceTypes.Trap:
                                page = tabPageTrap;
                                break;
                            default:
                                page = tabPageNull;
                                break;
                        }
                        break;
                }
                if (tabControlSubDevs.SelectedTab != page)
                {
                    // tabControlSubDevs_Selecting cancels every change, so it is taken off while
                    // the view itself changes the page.
                    tabControlSubDevs.Selecting -= new TabControlCancelEventHandler(this.tabControlSubDevs_Selecting);
                    tabControlSubDevs.SelectedTab = page;
                    tabControlSubDevs.Selecting += new TabControlCancelEventHandler(this.tabControlSubDevs_Selecting);
                }
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // A poll pass still running writes into the boxes: let it end first.
                for (int i = 0; (i < 100) && !GetSubVarsCompleted; i++)
                    Thread.Sleep(50);
            }
            base.Dispose(disposing);
        }

        private Label AddCaption(Control page, string text, int col, int row)
        {
            Label label = new Label();
            label.Location = new Point(8 + col * 250, 15 + row * 28);
            label.Size = new Size(110, 16);
            label.Text = text;
            page.Controls.Add(label);
            return label;
        }

        // A read-only value box beside its caption; a box with a double-click handler is where
        // the user asks to change the value or its alarm limits.
        private TextBox AddBox(Control page, string name, int col, int row, EventHandler dblclick, VariableTagInfo tag)
        {
            TextBox box = new TextBox();
            box.Name = name;
            box.Location = new Point(120 + col * 250, 12 + row * 28);
            box.Size = new Size(120, 21);
            box.ReadOnly = true;
            box.BackColor = Color.White;
            box.Tag = tag;
            if (dblclick != null)
                box.DoubleClick += dblclick;
            page.Controls.Add(box);
            return box;
        }

        private Button AddButton(Control page, string name, string text, int col, int row, EventHandler click)
        {
            Button button = new Button();
            button.Name = name;
            button.Location = new Point(120 + col * 250, 10 + row * 28);
            button.Size = new Size(120, 24);
            button.Text = text;
            button.Click += click;
            page.Controls.Add(button);
            return button;
        }

        private CheckBox AddCheck(Control page, string name, string text, int col, int row)
        {
            CheckBox box = new CheckBox();
            box.Name = name;
            box.Location = new Point(120 + col * 250, 12 + row * 28);
            box.Size = new Size(120, 21);
            box.Text = text;
            box.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
            page.Controls.Add(box);
            return box;
        }

        private ComboBox AddCombo(Control page, string name, int col, int row, string[] items, EventHandler changed)
        {
            ComboBox box = new ComboBox();
            box.Name = name;
            box.Location = new Point(120 + col * 250, 12 + row * 28);
            box.Size = new Size(120, 21);
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Items.AddRange(items);
            box.SelectedIndexChanged += changed;
            page.Controls.Add(box);
            return box;
        }

        private TabPage AddPage(string name, string text)
        {
            TabPage page = new TabPage();
            page.Name = name;
            page.Text = text;
            page.AutoScroll = true;
            page.BackColor = SystemColors.Control;
            tabControlSubDevs.TabPages.Add(page);
            return page;
        }

        private RadioButton AddRadio(string text, int number, EventHandler changed)
        {
            RadioButton rb = new RadioButton();
            rb.Location = new Point(10, 20 + groupBoxSlots.Controls.Count * 24);
            rb.Size = new Size(150, 22);
            rb.Text = text;
            rb.Tag = number;
            rb.CheckedChanged += changed;
            groupBoxSlots.Controls.Add(rb);
            return rb;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerGetvars = new System.Windows.Forms.Timer(this.components);
            this.statusStripWos = new StatusStrip();
            this.toolStripStatusLabelWosStat = new ToolStripStatusLabel();
            this.groupBoxSlots = new GroupBox();
            this.tabControlSubDevs = new TabControl();
            this.cTableViewTrapAddrs = new CTableView();

            this.SuspendLayout();
            // 
            // timerGetvars
            // 
            this.timerGetvars.Interval = 1000;
            this.timerGetvars.Tick += new EventHandler(this.timerGetvars_Tick);
            // 
            // statusStripWos
            // 
            this.toolStripStatusLabelWosStat.Name = "toolStripStatusLabelWosStat";
            this.toolStripStatusLabelWosStat.Text = "Connecting ...";
            this.statusStripWos.Items.Add(this.toolStripStatusLabelWosStat);
            this.statusStripWos.Dock = DockStyle.Bottom;
            // 
            // groupBoxSlots: host, supplies, slots 1-10 and the trap table
            // 
            this.groupBoxSlots.Text = "WOS3000";
            this.groupBoxSlots.Dock = DockStyle.Left;
            this.groupBoxSlots.Width = 170;
            this.radioButtonHost = AddRadio("Host", 11, new EventHandler(this.radioButtons1_CheckedChanged));
            this.radioButtonHost.Checked = true;
            this.radioButtonPowerM = AddRadio("Master power supply", 12, new EventHandler(this.radioButtons1_CheckedChanged));
            this.radioButtonPowerS = AddRadio("Slave power supply", 13, new EventHandler(this.radioButtons1_CheckedChanged));
            this.radioButtonSlots = new RadioButton[10];
            for (int i = 0; i < 10; i++)
            {
                this.radioButtonSlots[i] = AddRadio("Slot " + (i + 1).ToString(), i + 1, new EventHandler(this.radioButtons_CheckedChanged));
            }
            this.radioButtonTrap = AddRadio("Trap destinations", 14, new EventHandler(this.radioButtons1_CheckedChanged));
            // 
            // tabControlSubDevs: one page for each radio number kind
            // 
            this.tabControlSubDevs.Name = "tabControlSubDevs";
            this.tabControlSubDevs.Dock = DockStyle.Fill;
            this.tabPageHost = AddPage("tabPageHost", "Host");
            this.tabPagePowerM = AddPage("tabPagePowerM", "Master power");
            this.tabPagePowerS = AddPage("tabPagePowerS", "Slave power");
            this.tabPageNull = AddPage("tabPageNull", "No module");
            this.tabPageReceiver = AddPage("tabPageReceiver", "Receiver");
            this.tabPageRetReceiver = AddPage("tabPageRetReceiver", "Return receiver");
            this.tabPageTransmitter = AddPage("tabPageTransmitter", "Transmitter");
            this.tabPageOpSwitcher = AddPage("tabPageOpSwitcher", "Optical switch");
            this.tabPageRfSwitcher = AddPage("tabPageRfSwitcher", "RF switch");
            this.tabPageTrap = AddPage("tabPageTrap", "Trap destinations");
            this.tabControlSubDevs.SelectedTab = this.tabPageHost;
            this.tabControlSubDevs.Selecting += new TabControlCancelEventHandler(this.tabControlSubDevs_Selecting);
            // 
            // tabPageHost
            // 
            AddCaption(this.tabPageHost, "IP address", 0, 0);
            this.textBox0HostIp = AddBox(this.tabPageHost, "textBox0HostIp", 0, 0, null, null);
            AddCaption(this.tabPageHost, "Gateway", 0, 1);
            this.textBox0Gateway = AddBox(this.tabPageHost, "textBox0Gateway", 0, 1, null, null);
            AddCaption(this.tabPageHost, "Subnet mask", 0, 2);
            this.textBox0Subnet = AddBox(this.tabPageHost, "textBox0Subnet", 0, 2, null, null);
            AddCaption(this.tabPageHost, "MAC address", 0, 3);
            this.textBox0Phyaddr = AddBox(this.tabPageHost, "textBox0Phyaddr", 0, 3, null, null);
            AddCaption(this.tabPageHost, "Temperature", 1, 0);
            this.textBox0HostTemp = AddBox(this.tabPageHost, "textBox0HostTemp", 1, 0, null, null);
            AddCaption(this.tabPageHost, "Running time", 1, 1);
            this.textBox0HostTotal = AddBox(this.tabPageHost, "textBox0HostTotal", 1, 1, null, null);
            AddCaption(this.tabPageHost, "Software version", 1, 2);
            this.textBox0HostVer = AddBox(this.tabPageHost, "textBox0HostVer", 1, 2, null, null);
            // 
            // tabPagePowerM: textBox3_DoubleClick opens the master supply limits (instance 12)
            // 
            AddCaption(this.tabPagePowerM, "+24V", 0, 0);
            this.textBox0MP24V = AddBox(this.tabPagePowerM, "textBox0MP24V", 0, 0, new EventHandler(this.textBox3_DoubleClick), myWosHostVars.vartaginfos[8]);
            AddCaption(this.tabPagePowerM, "+5V", 0, 1);
            this.textBox0MP5V = AddBox(this.tabPagePowerM, "textBox0MP5V", 0, 1, new EventHandler(this.textBox3_DoubleClick), myWosHostVars.vartaginfos[9]);
            AddCaption(this.tabPagePowerM, "-5V", 0, 2);
            this.textBox0MN5V = AddBox(this.tabPagePowerM, "textBox0MN5V", 0, 2, new EventHandler(this.textBox3_DoubleClick), myWosHostVars.vartaginfos[10]);
            // 
            // tabPagePowerS: textBox6_DoubleClick opens the slave supply limits (instance 13)
            // 
            AddCaption(this.tabPagePowerS, "+24V", 0, 0);
            this.textBox0SP24V = AddBox(this.tabPagePowerS, "textBox0SP24V", 0, 0, new EventHandler(this.textBox6_DoubleClick), myWosHostVars.vartaginfos[11]);
            AddCaption(this.tabPagePowerS, "+5V", 0, 1);
            this.textBox0SP5V = AddBox(this.tabPagePowerS, "textBox0SP5V", 0, 1, new EventHandler(this.textBox6_DoubleClick), myWosHostVars.vartaginfos[12]);
            AddCaption(this.tabPagePowerS, "-5V", 0, 2);
            this.textBox0SN5V = AddBox(this.tabPagePowerS, "textBox0SN5V", 0, 2, new EventHandler(this.textBox6_DoubleClick), myWosHostVars.vartaginfos[13]);
            // 
            // tabPageNull
            // 
            AddCaption(this.tabPageNull, "No module to show in this slot.", 0, 0).Width = 300;
            // 
            // tabPageReceiver
            // 
            AddCaption(this.tabPageReceiver, "Optical power", 0, 0);
            this.textBox1Rpower = AddBox(this.tabPageReceiver, "textBox1Rpower", 0, 0, new EventHandler(this.textBox1_DoubleClick), myReceiverVars.vartaginfos[0]);
            AddCaption(this.tabPageReceiver, "RF level", 0, 1);
            this.textBox1RFdb = AddBox(this.tabPageReceiver, "textBox1RFdb", 0, 1, new EventHandler(this.textBox1_DoubleClick), myReceiverVars.vartaginfos[3]);
            this.label28 = AddCaption(this.tabPageReceiver, "MGC ATT", 0, 2);
            this.textBox1MGC = AddBox(this.tabPageReceiver, "textBox1MGC", 0, 2, new EventHandler(this.textBox1MGC_DoubleClick), null);
            this.button2 = AddButton(this.tabPageReceiver, "button2", "AGC / MGC", 1, 2, new EventHandler(this.button2_Click));
            AddCaption(this.tabPageReceiver, "EQ", 0, 3);
            this.textBox1EQ = AddBox(this.tabPageReceiver, "textBox1EQ", 0, 3, new EventHandler(this.textBox1EQ_DoubleClick), null);
            this.label25 = AddCaption(this.tabPageReceiver, "Channel", 0, 4);
            this.textBox1Channel = AddBox(this.tabPageReceiver, "textBox1Channel", 0, 4, new EventHandler(this.textBox1Channel_DoubleClick), null);
            AddCaption(this.tabPageReceiver, "CPU temperature", 0, 5);
            this.textBox1CPUTep = AddBox(this.tabPageReceiver, "textBox1CPUTep", 0, 5, null, null);
            AddCaption(this.tabPageReceiver, "Running time", 0, 6);
            this.textBox1Totaltime = AddBox(this.tabPageReceiver, "textBox1Totaltime", 0, 6, null, null);
            AddCaption(this.tabPageReceiver, "Software version", 0, 7);
            this.textBox1Appver = AddBox(this.tabPageReceiver, "textBox1Appver", 0, 7, null, null);
            // 
            // tabPageRetReceiver: paths A and C in the first column, B and D in the second
            // 
            AddCaption(this.tabPageRetReceiver, "A optical power", 0, 0);
            this.textBox2RpowerA = AddBox(this.tabPageRetReceiver, "textBox2RpowerA", 0, 0, new EventHandler(this.textBox2_DoubleClick), myRetReceiverVars.vartaginfos[0]);
            AddCaption(this.tabPageRetReceiver, "A RF level", 0, 1);
            this.textBox2RFdbA = AddBox(this.tabPageRetReceiver, "textBox2RFdbA", 0, 1, new EventHandler(this.textBox2_DoubleClick), myRetReceiverVars.vartaginfos[3]);
            AddCaption(this.tabPageRetReceiver, "A MGC ATT", 0, 2);
            this.textBox2MGCA = AddBox(this.tabPageRetReceiver, "textBox2MGCA", 0, 2, new EventHandler(this.textBox2MGC_DoubleClick), null);
            AddCaption(this.tabPageRetReceiver, "A AGC", 0, 3);
            this.textBox2AGCA = AddBox(this.tabPageRetReceiver, "textBox2AGCA", 0, 3, null, null);
            this.checkBoxAGC1 = AddCheck(this.tabPageRetReceiver, "checkBoxAGC1", "Open A AGC", 0, 4);
            AddCaption(this.tabPageRetReceiver, "B optical power", 1, 0);
            this.textBox2RpowerB = AddBox(this.tabPageRetReceiver, "textBox2RpowerB", 1, 0, new EventHandler(this.textBox2_DoubleClick), myRetReceiverVars.vartaginfos[6]);
            AddCaption(this.tabPageRetReceiver, "B RF level", 1, 1);
            this.textBox2RFdbB = AddBox(this.tabPageRetReceiver, "textBox2RFdbB", 1, 1, new EventHandler(this.textBox2_DoubleClick), myRetReceiverVars.vartaginfos[9]);
            AddCaption(this.tabPageRetReceiver, "B MGC ATT", 1, 2);
            this.textBox2MGCB = AddBox(this.tabPageRetReceiver, "textBox2MGCB", 1, 2, new EventHandler(this.textBox2MGC_DoubleClick), null);
            AddCaption(this.tabPageRetReceiver, "B AGC", 1, 3);
            this.textBox2AGCB = AddBox(this.tabPageRetReceiver, "textBox2AGCB", 1, 3, null, null);
            this.checkBoxAGC2 = AddCheck(this.tabPageRetReceiver, "checkBoxAGC2", "Open B AGC", 1, 4);
            AddCaption(this.tabPageRetReceiver, "C optical power", 0, 5);
            this.textBox2RpowerC = AddBox(this.tabPageRetReceiver, "textBox2RpowerC", 0, 5, new EventHandler(this.textBox2_DoubleClick), myRetReceiverVars.vartaginfos[12]);
            AddCaption(this.tabPageRetReceiver, "C RF level", 0, 6);
            this.textBox2RFdbC = AddBox(this.tabPageRetReceiver, "textBox2RFdbC", 0, 6, new EventHandler(this.textBox2_DoubleClick), myRetReceiverVars.vartaginfos[15]);
            AddCaption(this.tabPageRetReceiver, "C MGC ATT", 0, 7);
            this.textBox2MGCC = AddBox(this.tabPageRetReceiver, "textBox2MGCC", 0, 7, new EventHandler(this.textBox2MGC_DoubleClick), null);
            AddCaption(this.tabPageRetReceiver, "C AGC", 0, 8);
            this.textBox2AGCC = AddBox(this.tabPageRetReceiver, "textBox2AGCC", 0, 8, null, null);
            this.checkBoxAGC3 = AddCheck(this.tabPageRetReceiver, "checkBoxAGC3", "Open C AGC", 0, 9);
            AddCaption(this.tabPageRetReceiver, "D optical power", 1, 5);
            this.textBox2RpowerD = AddBox(this.tabPageRetReceiver, "textBox2RpowerD", 1, 5, new EventHandler(this.textBox2_DoubleClick), myRetReceiverVars.vartaginfos[18]);
            AddCaption(this.tabPageRetReceiver, "D RF level", 1, 6);
            this.textBox2RFdbD = AddBox(this.tabPageRetReceiver, "textBox2RFdbD", 1, 6, new EventHandler(this.textBox2_DoubleClick), myRetReceiverVars.vartaginfos[21]);
            AddCaption(this.tabPageRetReceiver, "D MGC ATT", 1, 7);
            this.textBox2MGCD = AddBox(this.tabPageRetReceiver, "textBox2MGCD", 1, 7, new EventHandler(this.textBox2MGC_DoubleClick), null);
            AddCaption(this.tabPageRetReceiver, "D AGC", 1, 8);
            this.textBox2AGCD = AddBox(this.tabPageRetReceiver, "textBox2AGCD", 1, 8, null, null);
            this.checkBoxAGC4 = AddCheck(this.tabPageRetReceiver, "checkBoxAGC4", "Open D AGC", 1, 9);
            this.label30 = AddCaption(this.tabPageRetReceiver, "Channel", 2, 0);
            this.textBox2Channel = AddBox(this.tabPageRetReceiver, "textBox2Channel", 2, 0, new EventHandler(this.textBox2Channel_DoubleClick), null);
            AddCaption(this.tabPageRetReceiver, "CPU temperature", 2, 1);
            this.textBox2CPUTep = AddBox(this.tabPageRetReceiver, "textBox2CPUTep", 2, 1, null, null);
            AddCaption(this.tabPageRetReceiver, "Running time", 2, 2);
            this.textBox2Total = AddBox(this.tabPageRetReceiver, "textBox2Total", 2, 2, null, null);
            // 
            // tabPageTransmitter
            // 
            AddCaption(this.tabPageTransmitter, "Output power", 0, 0);
            this.textBox3Outpower = AddBox(this.tabPageTransmitter, "textBox3Outpower", 0, 0, new EventHandler(this.textBox3_DoubleClick), myTransmitterVars.vartaginfos[0]);
            AddCaption(this.tabPageTransmitter, "Bias current", 0, 1);
            this.textBox3Bias = AddBox(this.tabPageTransmitter, "textBox3Bias", 0, 1, new EventHandler(this.textBox3_DoubleClick), myTransmitterVars.vartaginfos[1]);
            AddCaption(this.tabPageTransmitter, "Laser temperature", 0, 2);
            this.textBox3LaserTemp = AddBox(this.tabPageTransmitter, "textBox3LaserTemp", 0, 2, new EventHandler(this.textBox3_DoubleClick), myTransmitterVars.vartaginfos[2]);
            this.labelTec = AddCaption(this.tabPageTransmitter, "Heating current", 0, 3);
            this.textBox3Tec = AddBox(this.tabPageTransmitter, "textBox3Tec", 0, 3, new EventHandler(this.textBox3_DoubleClick), myTransmitterVars.vartaginfos[3]);
            AddCaption(this.tabPageTransmitter, "RF level", 0, 4);
            this.textBox3Rflevel = AddBox(this.tabPageTransmitter, "textBox3Rflevel", 0, 4, new EventHandler(this.textBox3_DoubleClick), myTransmitterVars.vartaginfos[4]);
            this.label54 = AddCaption(this.tabPageTransmitter, "Channel", 0, 5);
            this.textBox3Channel = AddBox(this.tabPageTransmitter, "textBox3Channel", 0, 5, new EventHandler(this.textBox3Channel_DoubleClick), null);
            this.labelAGCCon = AddCaption(this.tabPageTransmitter, "AGC ATT", 0, 6);
            this.textBox3MGC = AddBox(this.tabPageTransmitter, "textBox3MGC", 0, 6, new EventHandler(this.textBox3MGC_DoubleClick), null);
            this.button3AGCCon = AddButton(this.tabPageTransmitter, "button3AGCCon", "AGC / MGC", 1, 6, new EventHandler(this.button3AGCCon_Click));
            AddCaption(this.tabPageTransmitter, "Laser", 0, 7);
            this.textBox3Laser = AddBox(this.tabPageTransmitter, "textBox3Laser", 0, 7, null, null);
            this.buttonLaserSwitch = AddButton(this.tabPageTransmitter, "buttonLaserSwitch", "Open / Close", 1, 7, new EventHandler(this.buttonLaserSwitch_Click));
            AddCaption(this.tabPageTransmitter, "CPU temperature", 1, 0);
            this.textBox3CPUTep = AddBox(this.tabPageTransmitter, "textBox3CPUTep", 1, 0, null, null);
            AddCaption(this.tabPageTransmitter, "Running time", 1, 1);
            this.textBox3TotalTime = AddBox(this.tabPageTransmitter, "textBox3TotalTime", 1, 1, null, null);
            AddCaption(this.tabPageTransmitter, "Software version", 1, 2);
            this.textBox3Version = AddBox(this.tabPageTransmitter, "textBox3Version", 1, 2, null, null);
            // 
            // tabPageOpSwitcher
            // 
            AddCaption(this.tabPageOpSwitcher, "A optical power", 0, 0);
            this.textBox4PowerA = AddBox(this.tabPageOpSwitcher, "textBox4PowerA", 0, 0, new EventHandler(this.textBox4_DoubleClick), myOpticalSwitcherVars.vartaginfos[0]);
            AddCaption(this.tabPageOpSwitcher, "B optical power", 0, 1);
            this.textBox4PowerB = AddBox(this.tabPageOpSwitcher, "textBox4PowerB", 0, 1, new EventHandler(this.textBox4_DoubleClick), myOpticalSwitcherVars.vartaginfos[3]);
            AddCaption(this.tabPageOpSwitcher, "Switching power", 0, 2);
            this.textBox4SwPower = AddBox(this.tabPageOpSwitcher, "textBox4SwPower", 0, 2, new EventHandler(this.textBox4SwPower_DoubleClick), null);
            AddCaption(this.tabPageOpSwitcher, "Current channel", 0, 3);
            this.textBox4CurChan = AddBox(this.tabPageOpSwitcher, "textBox4CurChan", 0, 3, new EventHandler(this.textBox4CurChan_DoubleClick), null);
            AddCaption(this.tabPageOpSwitcher, "Switch mode", 0, 4);
            this.textBox4Ctrl = AddBox(this.tabPageOpSwitcher, "textBox4Ctrl", 0, 4, null, null);
            this.comboBox4Mode = AddCombo(this.tabPageOpSwitcher, "comboBox4Mode", 1, 4, new string[] { "Manual", "Auto" }, new EventHandler(this.comboBox4Mode_SelectedIndexChanged));
            AddCaption(this.tabPageOpSwitcher, "Wavelength", 0, 5);
            this.textBox4Wave = AddBox(this.tabPageOpSwitcher, "textBox4Wave", 0, 5, null, null);
            this.comboBox4Wave = AddCombo(this.tabPageOpSwitcher, "comboBox4Wave", 1, 5, new string[] { "1310nm", "1490nm", "1550nm" }, new EventHandler(this.comboBox4Wave_SelectedIndexChanged));
            AddCaption(this.tabPageOpSwitcher, "CPU temperature", 1, 0);
            this.textBox4CPUTep = AddBox(this.tabPageOpSwitcher, "textBox4CPUTep", 1, 0, null, null);
            AddCaption(this.tabPageOpSwitcher, "Running time", 1, 1);
            this.textBox4TotalTime = AddBox(this.tabPageOpSwitcher, "textBox4TotalTime", 1, 1, null, null);
            AddCaption(this.tabPageOpSwitcher, "Software version", 1, 2);
            this.textBox4Version = AddBox(this.tabPageOpSwitcher, "textBox4Version", 1, 2, null, null);
            // 
            // tabPageRfSwitcher
            // 
            AddCaption(this.tabPageRfSwitcher, "A RF level", 0, 0);
            this.textBox5RfdBA = AddBox(this.tabPageRfSwitcher, "textBox5RfdBA", 0, 0, new EventHandler(this.textBox5_DoubleClick), myRfSwitcherVars.vartaginfos[0]);
            AddCaption(this.tabPageRfSwitcher, "B RF level", 0, 1);
            this.textBox5RfdBB = AddBox(this.tabPageRfSwitcher, "textBox5RfdBB", 0, 1, new EventHandler(this.textBox5_DoubleClick), myRfSwitcherVars.vartaginfos[3]);
            AddCaption(this.tabPageRfSwitcher, "Switching level", 0, 2);
            this.textBox5RfCop = AddBox(this.tabPageRfSwitcher, "textBox5RfCop", 0, 2, new EventHandler(this.textBox5RfCop_DoubleClick), null);
            AddCaption(this.tabPageRfSwitcher, "Current channel", 0, 3);
            this.textBox5Chan = AddBox(this.tabPageRfSwitcher, "textBox5Chan", 0, 3, new EventHandler(this.textBox5Chan_DoubleClick), null);
            AddCaption(this.tabPageRfSwitcher, "Switch mode", 0, 4);
            this.textBox5CurMod = AddBox(this.tabPageRfSwitcher, "textBox5CurMod", 0, 4, null, null);
            this.comboBox5Mode = AddCombo(this.tabPageRfSwitcher, "comboBox5Mode", 1, 4, new string[] { "Manual", "Auto" }, new EventHandler(this.comboBox5Mode_SelectedIndexChanged));
            this.label113 = AddCaption(this.tabPageRfSwitcher, "Channel", 0, 5);
            this.textBox5channel = AddBox(this.tabPageRfSwitcher, "textBox5channel", 0, 5, new EventHandler(this.textBox5channel_DoubleClick), null);
            AddCaption(this.tabPageRfSwitcher, "CPU temperature", 1, 0);
            this.textBox5CPUTep = AddBox(this.tabPageRfSwitcher, "textBox5CPUTep", 1, 0, null, null);
            AddCaption(this.tabPageRfSwitcher, "Running time", 1, 1);
            this.textBox5TotalTime = AddBox(this.tabPageRfSwitcher, "textBox5TotalTime", 1, 1, null, null);
            AddCaption(this.tabPageRfSwitcher, "Software version", 1, 2);
            this.textBox5Version = AddBox(this.tabPageRfSwitcher, "textBox5Version", 1, 2, null, null);
            // 
            // cTableViewTrapAddrs: column 0 the entry's index, column 1 the destination IP
            // 
            this.cTableViewTrapAddrs.Name = "cTableViewTrapAddrs";
            this.cTableViewTrapAddrs.Dock = DockStyle.Fill;
            this.cTableViewTrapAddrs.AddColumn("wos3kTrapIndex", 120);
            this.cTableViewTrapAddrs.AddColumn("wos3kTrapIPAddress", 200);
            this.cTableViewTrapAddrs.GridCellDoubleClick += new CTableView.GridCellEventHandler(this.cTableViewTrapAddrs_GridCellDoubleClick);
            this.cTableViewTrapAddrs.SelectedIndexChanged += new EventHandler(this.cTableViewTrapAddrs_SelectedIndexChanged);
            this.tabPageTrap.Controls.Add(this.cTableViewTrapAddrs);
            // 
            // CViewWos3K
            // 
            this.Controls.Add(this.tabControlSubDevs);
            this.Controls.Add(this.groupBoxSlots);
            this.Controls.Add(this.statusStripWos);
            this.Name = "CViewWos3K";
            this.Size = new Size(940, 420);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Timer timerGetvars;
        private StatusStrip statusStripWos;
        private ToolStripStatusLabel toolStripStatusLabelWosStat;
        private GroupBox groupBoxSlots;
        private RadioButton radioButtonHost;
        private RadioButton radioButtonPowerM;
        private RadioButton radioButtonPowerS;
        private RadioButton[] radioButtonSlots;
        private RadioButton radioButtonTrap;
        private TabControl tabControlSubDevs;
        private TabPage tabPageHost;
        private TabPage tabPagePowerM;
        private TabPage tabPagePowerS;
        private TabPage tabPageNull;
        private TabPage tabPageReceiver;
        private TabPage tabPageRetReceiver;
        private TabPage tabPageTransmitter;
        private TabPage tabPageOpSwitcher;
        private TabPage tabPageRfSwitcher;
        private TabPage tabPageTrap;
        private CTableView cTableViewTrapAddrs;

        private TextBox textBox0HostIp;
        private TextBox textBox0Gateway;
        private TextBox textBox0Subnet;
        private TextBox textBox0Phyaddr;
        private TextBox textBox0HostTemp;
        private TextBox textBox0HostTotal;
        private TextBox textBox0HostVer;
        private TextBox textBox0MP24V;
        private TextBox textBox0MP5V;
        private TextBox textBox0MN5V;
        private TextBox textBox0SP24V;
        private TextBox textBox0SP5V;
        private TextBox textBox0SN5V;

        private Label label25;
        private Label label28;
        private TextBox textBox1Rpower;
        private TextBox textBox1RFdb;
        private TextBox textBox1MGC;
        private Button button2;
        private TextBox textBox1EQ;
        private TextBox textBox1Channel;
        private TextBox textBox1CPUTep;
        private TextBox textBox1Totaltime;
        private TextBox textBox1Appver;

        private Label label30;
        private TextBox textBox2RpowerA;
        private TextBox textBox2RFdbA;
        private TextBox textBox2MGCA;
        private TextBox textBox2AGCA;
        private CheckBox checkBoxAGC1;
        private TextBox textBox2RpowerB;
        private TextBox textBox2RFdbB;
        private TextBox textBox2MGCB;
        private TextBox textBox2AGCB;
        private CheckBox checkBoxAGC2;
        private TextBox textBox2RpowerC;
        private TextBox textBox2RFdbC;
        private TextBox textBox2MGCC;
        private TextBox textBox2AGCC;
        private CheckBox checkBoxAGC3;
        private TextBox textBox2RpowerD;
        private TextBox textBox2RFdbD;
        private TextBox textBox2MGCD;
        private TextBox textBox2AGCD;
        private CheckBox checkBoxAGC4;
        private TextBox textBox2Channel;
        private TextBox textBox2CPUTep;
        private TextBox textBox2Total;

        private Label labelTec;
        private Label label54;
        private Label labelAGCCon;
        private TextBox textBox3Outpower;
        private TextBox textBox3Bias;
        private TextBox textBox3LaserTemp;
        private TextBox textBox3Tec;
        private TextBox textBox3Rflevel;
        private TextBox textBox3Channel;
        private TextBox textBox3MGC;
        private Button button3AGCCon;
        private TextBox textBox3Laser;
        private Button buttonLaserSwitch;
        private TextBox textBox3CPUTep;
        private TextBox textBox3TotalTime;
        private TextBox textBox3Version;

        private TextBox textBox4PowerA;
        private TextBox textBox4PowerB;
        private TextBox textBox4SwPower;
        private TextBox textBox4CurChan;
        private TextBox textBox4Ctrl;
        private ComboBox comboBox4Mode;
        private TextBox textBox4Wave;
        private ComboBox comboBox4Wave;
        private TextBox textBox4CPUTep;
        private TextBox textBox4TotalTime;
        private TextBox textBox4Version;

        private TextBox textBox5RfdBA;
        private TextBox textBox5RfdBB;
        private TextBox textBox5RfCop;
        private TextBox textBox5Chan;
        private TextBox textBox5CurMod;
        private ComboBox comboBox5Mode;
        private Label label113;
        private TextBox textBox5channel;
        private TextBox textBox5CPUTep;
        private TextBox textBox5TotalTime;
        private TextBox textBox5Version;
    }
}
