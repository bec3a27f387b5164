using System;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using adventnet.snmp.snmp2;

namespace FenroLia
{
    /// <summary>
    /// Base of the device views shown in the device area. The device area sets DeviceBaseRef and
    /// IfHaveActiveTabPage. DeviceViewThread runs on a background thread from the moment the
    /// view's handle exists until the view is disposed.
    /// </summary>
    public class CViewDevBase : UserControl
    {
        private CDeviceBase _DeviceBaseRef = null;
        private bool _IfHaveActiveTabPage = false;
        private Thread _DeviceThread = null;

        public CViewDevBase()
        {
        }

        public CDeviceBase DeviceBaseRef
        {
            get { return _DeviceBaseRef; }
            set { _DeviceBaseRef = value; }
        }

        public virtual bool IfHaveActiveTabPage
        {
            get { return _IfHaveActiveTabPage; }
            set { _IfHaveActiveTabPage = value; }
        }

        /// <summary>
        /// The view's own background work. It may loop for ever: the thread is interrupted when
        /// the view is disposed, which ends it at its next sleep.
        /// </summary>
        protected virtual void DeviceViewThread()
        {
        }

        private void DeviceThreadStart()
        {
            try
            {
                DeviceViewThread();
            }
            catch (ThreadInterruptedException)
            {
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // A handle made again later (a re-created window) keeps the thread already running.
            if (_DeviceThread == null)
            {
                _DeviceThread = new Thread(new ThreadStart(DeviceThreadStart));
                _DeviceThread.IsBackground = true;
                _DeviceThread.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_DeviceThread != null))
            {
                _DeviceThread.Interrupt();
                _DeviceThread.Join(1000);
                _DeviceThread = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sends one SET request with all binds to the agent's port 161 and waits for the reply.
        /// No reply, or a reply with an error status, is told to the user.
        /// </summary>
        public void SetAgentVariables(SnmpVarBind[] binds, IPAddress agent, string community)
        {
            SnmpPDU pdu = new SnmpPDU();
            pdu.Command = SnmpAPI.SET_REQ_MSG;
            pdu.ProtocolOptions = new UDPProtocolOptions(agent, 161);
            pdu.Community = community;
            foreach (SnmpVarBind bind in binds)
            {
                pdu.VariableBindings.Add(bind);
            }

            SnmpPDU respdu = CAppKernel.AppKernel.SyncSendSnmpPdu(pdu);
            if (respdu == null)
            {
                MessageBox.Show("The device did not answer, the parameters were not set！", "Set failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (respdu.Errstat != 0)
            {
                MessageBox.Show("The device refused to set the parameters (error status " + respdu.Errstat.ToString() + ")！", "Set failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
