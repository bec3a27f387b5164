/*
 * Reads device status over SNMP and writes selected settings back to the device. WosHostVars and
 * ReceiverVars each build a table of VariableTagInfo entries in their constructors. Their GetVars
 * methods send synchronous GET requests over UDP port 161 with the read community and copy the
 * replies, by position, into public fields. RetReceiverVars only holds values. The event handlers
 * share one order: a permission check, then device presence and online checks, then an input
 * prompt, then a SET through SetAgentVariables with the device's write community.
 */
using System;
using System.Net;
using System.Drawing.Imaging;
using System.Windows.Forms;
using adventnet.snmp.snmp2;

namespace FenroLia
{
	public partial class CViewWos3K : CViewDevBase
	{
		/// <summary>
		/// Snapshot of host and power-module values. GetVars fills it from the device using the OID
		/// table built in the constructor.
		/// </summary>
		public class WosHostVars
		{
			public string wosHostIPAddress = string.Empty;
			public string wosHostGatewayAddress = string.Empty;
			public string wosHostSubnetMask = string.Empty;
			public string wosHostPhysAddress = string.Empty;
			public int wosHostTemperature;
			public int wosPowerModuleLastTime;
			public int wosPowerModuleTotalTime;
			public int wosHostAppVersion;
			public int wosPowerModuleMasterP24V;
			public int wosPowerModuleMasterP24VHI;
			public int wosPowerModuleMasterP24VLO;
			public int wosPowerModuleMasterP5V;
			public int wosPowerModuleMasterP5VHI;
			public int wosPowerModuleMasterP5VLO;
			public int wosPowerModuleMasterN5V;
			public int wosPowerModuleMasterN5VHI;
			public int wosPowerModuleMasterN5VLO;
			public int wosPowerModuleSlaveP24V;
			public int wosPowerModuleSlaveP24VHI;
			public int wosPowerModuleSlaveP24VLO;
			public int wosPowerModuleSlaveP5V;
			public int wosPowerModuleSlaveP5VHI;
			public int wosPowerModuleSlaveP5VLO;
			public int wosPowerModuleSlaveN5V;
			public int wosPowerModuleSlaveN5VHI;
			public int wosPowerModuleSlaveN5VLO;
			/// <summary>
			/// GetVars addresses this table by fixed index ranges: 0-6, 7-10, 11-13, 14-19 and
			/// 20-25. Inserting or reordering entries changes which reply value lands in which
			/// field.
			/// </summary>
			public VariableTagInfo[] vartaginfos;
			public WosHostVars()
			{
				// All 26 slots are filled below. Each ExtraOidString is assigned here, before
				// GetVars reads FullSnmpOid, so each entry carries its instance suffix from
				// construction on.
				this.vartaginfos = new VariableTagInfo[26];
				// Entries 0-7 use the ".11" suffix. GetVars stores their replies in the host
				// address, temperature, time and version fields.
				this.vartaginfos[0] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kHostIPAddress"));// wos3kHostIPAddress
				this.vartaginfos[0].ExtraOidString = ".11";
				this.vartaginfos[1] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kHostGatewayAddress"));// wos3kHostGatewayAddress IPAddress
				this.vartaginfos[1].ExtraOidString = ".11";
				this.vartaginfos[2] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kHostSubnetMask"));// wos3kHostSubnetMask IPAddress
				this.vartaginfos[2].ExtraOidString = ".11";
				this.vartaginfos[3] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kHostPhysAddress"));// wos3kHostPhysAddress HexStr
				this.vartaginfos[3].ExtraOidString = ".11";
				this.vartaginfos[4] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kHostTemperature"));// wos3kHostTemperature
				this.vartaginfos[4].ExtraOidString = ".11";
				this.vartaginfos[5] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleTotalTime"));// wos3kPowerModuleTotalTime
				this.vartaginfos[5].ExtraOidString = ".11";
				this.vartaginfos[6] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleTotalTime"));// wos3kPowerModuleTotalTime
				this.vartaginfos[6].ExtraOidString = ".11";
				this.vartaginfos[7] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kHostAppVersion"));// wos3kHostAppVersion
				this.vartaginfos[7].ExtraOidString = ".11";

				// The same three voltage parameters are requested twice: with ".12" for entries
				// 8-10 and with ".13" for entries 11-13. GetVars stores the ".12" replies in the
				// Master fields and the ".13" replies in the Slave fields.
				this.vartaginfos[8] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24V"));// wos3kPowerModuleMasterP24V
				this.vartaginfos[8].ExtraOidString = ".12";
				this.vartaginfos[9] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5V"));// wos3kPower3kModuleMasterP5V
				this.vartaginfos[9].ExtraOidString = ".12";
				this.vartaginfos[10] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5V"));// wos3kPower3kModuleMasterN5V
				this.vartaginfos[10].ExtraOidString = ".12";
				this.vartaginfos[11] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24V"));
				this.vartaginfos[11].ExtraOidString = ".13";
				this.vartaginfos[12] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5V"));
				this.vartaginfos[12].ExtraOidString = ".13";
				this.vartaginfos[13] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5V"));
				this.vartaginfos[13].ExtraOidString = ".13";

				// Entries 14-19 are the HI/LO pairs with the ".12" suffix. GetVars stores them,
				// pair by pair, in the Master P24V, P5V and N5V limit fields.
				this.vartaginfos[14] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24VHI"));// wos3kPowerModuleMasterP24VHI
				this.vartaginfos[14].ExtraOidString = ".12";
				this.vartaginfos[15] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24VLO"));// wos3kPowerModuleMasterP24VLO
				this.vartaginfos[15].ExtraOidString = ".12";

				this.vartaginfos[16] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5VHI"));// wos3kPower3kModuleMasterP5VHI
				this.vartaginfos[16].ExtraOidString = ".12";
				this.vartaginfos[17] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5VLO"));// wos3kPower3kModuleMasterP5VLO
				this.vartaginfos[17].ExtraOidString = ".12";

				this.vartaginfos[18] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5VHI"));// wos3kPower3kModuleMasterN5VHI
				this.vartaginfos[18].ExtraOidString = ".12";
				this.vartaginfos[19] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5VLO"));// wos3kPower3kModuleMasterN5VLO
				this.vartaginfos[19].ExtraOidString = ".12";

				// Entries 20-25 repeat the limit parameters of 14-19 with the ".13" suffix. Their
				// replies go to the Slave limit fields.
				this.vartaginfos[20] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24VHI"));// wos3kPowerModuleMasterP24VHI
				this.vartaginfos[20].ExtraOidString = ".13";
				this.vartaginfos[21] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPowerModuleMasterP24VLO"));// wos3kPowerModuleMasterP24VLO
				this.vartaginfos[21].ExtraOidString = ".13";

				this.vartaginfos[22] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5VHI"));// wos3kPower3kModuleMasterP5VHI
				this.vartaginfos[22].ExtraOidString = ".13";
				this.vartaginfos[23] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterP5VLO"));// wos3kPower3kModuleMasterP5VLO
				this.vartaginfos[23].ExtraOidString = ".13";

				this.vartaginfos[24] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5VHI"));// wos3kPower3kModuleMasterN5VHI
				this.vartaginfos[24].ExtraOidString = ".13";
				this.vartaginfos[25] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kPower3kModuleMasterN5VLO"));// wos3kPower3kModuleMasterN5VLO
				this.vartaginfos[25].ExtraOidString = ".13";
			}
			/// <summary>
			/// Runs five GET round trips on one PDU. After each request the reply must contain
			/// exactly as many bindings as were sent, or the method returns false. On an early
			/// return, fields set by earlier batches keep their new values and later fields keep
			/// their old ones.
			/// </summary>
			public bool GetVars(IPAddress agentip, string rocommu)
			{
				try
				{
					// The address, port 161, read community and GET command are set once. Each
					// later batch only swaps the variable bindings.
					SnmpPDU snmpPdu = new SnmpPDU();
					snmpPdu.ProtocolOptions = new UDPProtocolOptions(agentip,161);
					snmpPdu.Community = rocommu;
					snmpPdu.Command = SnmpAPI.GET_REQ_MSG;
					int i;
					// The first batch sends entries 0-6, which is seven null-valued bindings, and
					// the reply is read back by position.
					for(i=0;i<7;i++)
					{
						snmpPdu.AddNull(this.vartaginfos[i].FullSnmpOid);
					}
					SnmpPDU retSnmpPdu = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpPdu);
					// A null reply would throw here and be caught below, giving the same false
					// result as a count mismatch.
					if(retSnmpPdu.VariableBindings.Count!=7)
						return false;

					// Addresses are kept as the library's string form. The physical address goes
					// through its raw bytes into GetPhyAddressString. The temperature cast throws
					// if the value is not a boxed int. The total time is parsed from the text
					// form.
					this.wosHostIPAddress			= retSnmpPdu.GetVariable(0).ToString();
					this.wosHostGatewayAddress		= retSnmpPdu.GetVariable(1).ToString();
					this.wosHostSubnetMask			= retSnmpPdu.GetVariable(2).ToString();
					this.wosHostPhysAddress			= CAppKernel.GetPhyAddressString(AdventNetUtil.ToByteArray(retSnmpPdu.GetVariable(3).ToBytes()));
					this.wosHostTemperature			= (int)retSnmpPdu.GetVariable(4).ToValue();
					this.wosPowerModuleTotalTime    = int.Parse(retSnmpPdu.GetVariable(5).ToString());

					// Clearing the bindings lets the same PDU, with its target and community,
					// carry the next batch without stacking OIDs from the earlier request.
					snmpPdu.VariableBindings.Clear();
					// The second batch sends entries 7-10: the application version followed by the
					// three ".12" voltages.
					for(i=7;i<11;i++)
					{
						snmpPdu.AddNull(this.vartaginfos[i].FullSnmpOid);
					}
					retSnmpPdu = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpPdu);
					if(retSnmpPdu.VariableBindings.Count!=4)
						return false;

					// The version is cast with no null check, so a missing value throws and the
					// whole call returns false. For the voltages below, a null value leaves the
					// field at its previous value.
					this.wosHostAppVersion = (int)retSnmpPdu.GetVariable(0).ToValue();
					if(retSnmpPdu.GetVariable(1).ToValue()!=null)
						this.wosPowerModuleMasterP24V 	= int.Parse(retSnmpPdu.GetVariable(1).ToString());
					if(retSnmpPdu.GetVariable(2).ToValue()!=null)
						this.wosPowerModuleMasterP5V  	= (int)retSnmpPdu.GetVariable(2).ToValue();
					if(retSnmpPdu.GetVariable(3).ToValue()!=null)
						this.wosPowerModuleMasterN5V  	= (int)retSnmpPdu.GetVariable(3).ToValue();

					snmpPdu.VariableBindings.Clear();
					// The third batch sends the ".13" voltage entries 11-13, and the replies fill
					// the Slave voltage fields.
					for(i=11;i<14;i++)
					{
						snmpPdu.AddNull(this.vartaginfos[i].FullSnmpOid);
					}
					retSnmpPdu = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpPdu);
					if(retSnmpPdu.VariableBindings.Count!=3)
						return false;

					// Each value is cast only when present. A missing one leaves the earlier
					// reading in place and does not fail the call.
					if(retSnmpPdu.GetVariable(0).ToValue()!=null)
						this.wosPowerModuleSlaveP24V 	= (int)retSnmpPdu.GetVariable(0).ToValue();
					if(retSnmpPdu.GetVariable(1).ToValue()!=null)
						this.wosPowerModuleSlaveP5V  	= (int)retSnmpPdu.GetVariable(1).ToValue();
					if(retSnmpPdu.GetVariable(2).ToValue()!=null)
						this.wosPowerModuleSlaveN5V  	= (int)retSnmpPdu.GetVariable(2).ToValue();

					snmpPdu.VariableBindings.Clear();
					// The fourth batch sends entries 14-19. Reply positions 0-5 map, in pairs, to
					// the HI/LO of Master P24V, P5V and N5V.
					for(i=14;i<20;i++)
					{
						snmpPdu.AddNull(this.vartaginfos[i].FullSnmpOid);
					}
					retSnmpPdu = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpPdu);
					if(retSnmpPdu.VariableBindings.Count!=6)
						return false;

					if(retSnmpPdu.GetVariable(0).ToValue()!=null)
						this.wosPowerModuleMasterP24VHI  = (int)retSnmpPdu.GetVariable(0).ToValue();
					if(retSnmpPdu.GetVariable(1).ToValue()!=null)
						this.wosPowerModuleMasterP24VLO  = (int)retSnmpPdu.GetVariable(1).ToValue();

					if(retSnmpPdu.GetVariable(2).ToValue()!=null)
						this.wosPowerModuleMasterP5VHI   = (int)retSnmpPdu.GetVariable(2).ToValue();
					if(retSnmpPdu.GetVariable(3).ToValue()!=null)
						this.wosPowerModuleMasterP5VLO   = (int)retSnmpPdu.GetVariable(3).ToValue();

					if(retSnmpPdu.GetVariable(4).ToValue()!=null)
						this.wosPowerModuleMasterN5VHI   = (int)retSnmpPdu.GetVariable(4).ToValue();
					if(retSnmpPdu.GetVariable(5).ToValue()!=null)
						this.wosPowerModuleMasterN5VLO   = (int)retSnmpPdu.GetVariable(5).ToValue();

					snmpPdu.VariableBindings.Clear();
					// The fifth batch sends entries 20-25. Reply positions 0-5 map to the Slave
					// HI/LO pairs in the same order.
					for(i=20;i<26;i++)
					{
						snmpPdu.AddNull(this.vartaginfos[i].FullSnmpOid);
					}
					retSnmpPdu = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpPdu);
					if(retSnmpPdu.VariableBindings.Count!=6)
						return false;

					if(retSnmpPdu.GetVariable(0).ToValue()!=null)
						this.wosPowerModuleSlaveP24VHI   = (int)retSnmpPdu.GetVariable(0).ToValue();
					if(retSnmpPdu.GetVariable(1).ToValue()!=null)
						this.wosPowerModuleSlaveP24VLO   = (int)retSnmpPdu.GetVariable(1).ToValue();

					if(retSnmpPdu.GetVariable(2).ToValue()!=null)
						this.wosPowerModuleSlaveP5VHI    = (int)retSnmpPdu.GetVariable(2).ToValue();
					if(retSnmpPdu.GetVariable(3).ToValue()!=null)
						this.wosPowerModuleSlaveP5VLO    = (int)retSnmpPdu.GetVariable(3).ToValue();

					if(retSnmpPdu.GetVariable(4).ToValue()!=null)
						this.wosPowerModuleSlaveN5VHI    = (int)retSnmpPdu.GetVariable(4).ToValue();
					if(retSnmpPdu.GetVariable(5).ToValue()!=null)
						this.wosPowerModuleSlaveN5VLO    = (int)retSnmpPdu.GetVariable(5).ToValue();

				}
				catch(Exception e)
				{
					// Any failure, whether a cast, parse or send error, is reduced to a console
					// line with the exception source and a false result.
					Console.Write(e.Source);
					return false;
				}
				// Reached only after all five batches matched their expected counts and every
				// unguarded conversion succeeded.
				return true;
			}
		}

		/// <summary>
		/// Readings for one receiver. The instance suffix of every OID is the slot number passed to
		/// GetVars rather than a constant.
		/// </summary>
		public class ReceiverVars
		{
			public int wosReceiverRePower;
			public int wosReceiverRePowerHI;
			public int wosReceiverRePowerLO;
			public int wosReceiverRFdB; 
			public int wosReceiverRFdBHI;
			public int wosReceiverRFdBLO;
			public int wosReceiverMGC;
			public int wosReceiverMGCMAX;
			public int wosReceiverMGCMIN;
			public int wosReceiverEQ;
			public int wosReceiverEQMAX;
			public int wosReceiverEQMIN;
			public int wosReceiverAGC;
			public int wosReceiverAGCMAX;
			public int wosReceiverAGCMIN;
			public int wosReceiverCPUTep;
			public int wosReceiverChannel;
			public int wosReceiverAGCCtrl;
			public int wosReceiverTotalTime;
			public int wosReceiverVersion;

			/// <summary>
			/// Holds 20 entries in reply order, which differs from the field order above. Positions
			/// 6, 7 and 8 are MGCMAX, MGCMIN and MGC, and position 12 is the AGC control entry,
			/// read before AGC.
			/// </summary>
			public VariableTagInfo[] vartaginfos;
			public ReceiverVars()
			{
				// No ExtraOidString is set here. GetVars assigns it to every entry on each call,
				// before the OIDs are built.
				this.vartaginfos = new VariableTagInfo[20];
				this.vartaginfos[0] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRePower"));// wos3kReceiverRePower
				this.vartaginfos[1] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRePowerHI"));// wos3kReceiverRePowerHI
				this.vartaginfos[2] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRePowerLO"));// wos3kReceiverRePowerLO
				this.vartaginfos[3] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRFdB"));// wos3kReceiverRFdB
				this.vartaginfos[4] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRFdBHI"));// wos3kReceiverRFdBHI
				this.vartaginfos[5] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverRFdBLO"));// wos3kReceiverRFdBLO
				this.vartaginfos[6] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverMGCMAX"));// wos3kReceiverMGCMAX
				this.vartaginfos[7] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverMGCMIN"));// wos3kReceiverMGCMIN
				this.vartaginfos[8] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverMGC"));// wos3kReceiverMGC
				this.vartaginfos[9] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverEQ"));// wos3kReceiverEQ
				this.vartaginfos[10] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverEQMAX"));// wos3kReceiverEQMAX
				this.vartaginfos[11] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverEQMIN"));// wos3kReceiverEQMIN
				this.vartaginfos[12] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverAGCCtr"));// wos3kReceiverAGCCtr
				this.vartaginfos[13] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverAGC"));// wos3kReceiverAGC
				this.vartaginfos[14] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverAGCMAX"));// wos3kReceiverAGCMAX
				this.vartaginfos[15] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverAGCMIN"));// wos3kReceiverAGCMIN
				this.vartaginfos[16] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverChannel"));// wos3kReceiverChannel
				this.vartaginfos[17] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverVersion"));// wos3kReceiverVersion
				this.vartaginfos[18] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverCPUTep"));// wos3kReceiverCPUTep
				this.vartaginfos[19] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReceiverTotalTime"));// wos3kReceiverTotalTime
			}
			/// <summary>
			/// Sends one GET with all 20 objects for the given slot. The suffix is written into the
			/// shared entries, so after a call the table carries the suffix of the last slot
			/// queried.
			/// </summary>
			public bool GetVars(int slot,IPAddress agentip, string rocommu)
			{
				try
				{
					SnmpPDU snmpPdu = new SnmpPDU();
					snmpPdu.ProtocolOptions = new UDPProtocolOptions(agentip,161);
					snmpPdu.Community = rocommu;
					snmpPdu.Command = SnmpAPI.GET_REQ_MSG;
					// Adding a char to a string concatenates them. For slot 3 this gives ".3",
					// which is appended to each of the 20 OIDs.
					string extOidString = '.'+slot.ToString();
					int i;
					for(i=0;i<20;i++)
					{
						this.vartaginfos[i].ExtraOidString = extOidString;
						snmpPdu.AddNull(this.vartaginfos[i].FullSnmpOid);
					}
					SnmpPDU retSnmpPdu = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpPdu);
					// The reply must echo all 20 bindings. Anything else returns false before any
					// field is touched.
					if(retSnmpPdu.VariableBindings.Count!=20)
						return false;
        
					// No value has a null check. A missing value or non-numeric text throws, and
					// the call returns false with the fields assigned before that point already
					// updated.
					this.wosReceiverRePower			= (int)retSnmpPdu.GetVariable(0).ToValue();
					this.wosReceiverRePowerHI		= (int)retSnmpPdu.GetVariable(1).ToValue();
					this.wosReceiverRePowerLO		= (int)retSnmpPdu.GetVariable(2).ToValue();
					this.wosReceiverRFdB			= int.Parse(retSnmpPdu.GetVariable(3).ToString());
					this.wosReceiverRFdBHI			= int.Parse(retSnmpPdu.GetVariable(4).ToString());
					this.wosReceiverRFdBLO			= int.Parse(retSnmpPdu.GetVariable(5).ToString());
					// MGC is read from position 8 and its MAX/MIN from positions 6 and 7, matching
					// the constructor's order rather than the field order.
					this.wosReceiverMGC				= int.Parse(retSnmpPdu.GetVariable(8).ToString());
					this.wosReceiverMGCMAX			= int.Parse(retSnmpPdu.GetVariable(6).ToString());
					this.wosReceiverMGCMIN			= int.Parse(retSnmpPdu.GetVariable(7).ToString());
					this.wosReceiverEQ				= int.Parse(retSnmpPdu.GetVariable(9).ToString());
					this.wosReceiverEQMAX			= int.Parse(retSnmpPdu.GetVariable(10).ToString());
					this.wosReceiverEQMIN			= int.Parse(retSnmpPdu.GetVariable(11).ToString());
					// Position 12 is the AGC control value. Positions 13-15 hold AGC and its
					// MAX/MIN.
					this.wosReceiverAGCCtrl			= int.Parse(retSnmpPdu.GetVariable(12).ToString());
					this.wosReceiverAGC				= (int)retSnmpPdu.GetVariable(13).ToValue();
					this.wosReceiverAGCMAX			= (int)retSnmpPdu.GetVariable(14).ToValue();
					this.wosReceiverAGCMIN			= (int)retSnmpPdu.GetVariable(15).ToValue();
					this.wosReceiverChannel			= int.Parse(retSnmpPdu.GetVariable(16).ToString());
					this.wosReceiverVersion			= int.Parse(retSnmpPdu.GetVariable(17).ToString());
					this.wosReceiverCPUTep			= int.Parse(retSnmpPdu.GetVariable(18).ToString());
					this.wosReceiverTotalTime		= int.Parse(retSnmpPdu.GetVariable(19).ToString());
				}
				catch(Exception e)
				{
					// As in the host reader, the exception source is written to the console and
					// the failure is reported only through the false result.
					Console.Write(e.Source);
					return false;
				}
				return true;
			}
		}
		public partial class RetReceiverVars
		{
			/// <summary>
			/// Holds values with no fetch logic of its own: four groups, A to D, each with power,
			/// RF level and MGC values plus HI/LO pairs, followed by per-group AGC enable values
			/// and shared time, limit, temperature, channel and version values.
			/// </summary>
			public int wosReReceiverRePowerA;
			public int wosReReceiverRePowerAHI;
			public int wosReReceiverRePowerALO;
			public int wosReReceiverRFdBA;
			public int wosReReceiverRFdBAHI;
			public int wosReReceiverRFdBALO;
			public int wosReReceiverMGCA;
			
			public int wosReReceiverRePowerB;
			public int wosReReceiverRePowerBHI;
			public int wosReReceiverRePowerBLO;
			public int wosReReceiverRFdBB;
			public int wosReReceiverRFdBBHI;
			public int wosReReceiverRFdBBLO;
			public int wosReReceiverMGCB;

			public int wosReReceiverRePowerC;
			public int wosReReceiverRePowerCHI;
			public int wosReReceiverRePowerCLO;
			public int wosReReceiverRFdBC;
			public int wosReReceiverRFdBCHI;
			public int wosReReceiverRFdBCLO;
			public int wosReReceiverMGCC;

			public int wosReReceiverRePowerD;
			public int wosReReceiverRePowerDHI;
			public int wosReReceiverRePowerDLO;	
			public int wosReReceiverRFdBD;	
			public int wosReReceiverRFdBDHI;
			public int wosReReceiverRFdBDLO;
			public int wosReReceiverMGCD;
			public int wosReReceiverAGCENA;
			public int wosReReceiverAGCENB;
			public int wosReReceiverAGCENC;
			public int wosReReceiverAGCEND;
			public int wosReReceiverTotalTime;
			public int wosReReceiverAGCMAX;
			public int wosReReceiverCPUTep;
			public int wosReReceiverAGCMIN;
			public int wosReReceiverChannel;
			public int wosReReceiverChannelMAX;
			public int wosReReceiverChannelMIN;
			public int wosReReceiverVersion;
		}

		/// <summary>
		/// Writes the selected mode to entry 9 of myRfSwitcherVars. The permission check comes
		/// first, then the device presence check (silent) and the online check (with a message).
		/// </summary>
		private void comboBox5Mode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(CAppKernel.ViewAppMain.AuthSetDeviceParaApp==0)
			{
				MessageBox.Show("Your user group has no right to modify the parameters！","Invalid operation",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			CDeviceBase devicebase = this.DeviceBaseRef;
			if(devicebase==null)
				return;
			if(!devicebase.IsOnline)
			{
				MessageBox.Show("Equipment has been ineffective, unable to set the parameters！","Invalid operation",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			ComboBox combobox = sender as ComboBox;
			// The mapping is inverted against the list order: index 0 writes 1 and index 1 writes
			// 0. Any other index, such as -1 when nothing is selected, sends nothing.
			if(combobox.SelectedIndex==0)	//Auto
			{
				SnmpVarBind[] assignVarBind = new SnmpVarBind[1];
				assignVarBind[0] = new SnmpVarBind(this.myRfSwitcherVars.vartaginfos[9].FullSnmpOid, new SnmpInt(1));
				this.SetAgentVariables(assignVarBind,IPAddress.Parse(devicebase.NetAddress),devicebase.RWCommunity);
			}
			else if(combobox.SelectedIndex==1)//MAN
			{
				SnmpVarBind[] assignVarBind = new SnmpVarBind[1];
				assignVarBind[0] = new SnmpVarBind(this.myRfSwitcherVars.vartaginfos[9].FullSnmpOid, new SnmpInt(0));
				this.SetAgentVariables(assignVarBind,IPAddress.Parse(devicebase.NetAddress),devicebase.RWCommunity);
			}
		}

		/// <summary>
		/// Sets the working channel through entry 10 of myRfSwitcherVars. Unlike the mode handler,
		/// it also returns silently before the device checks when wosRFSwitcherCtrMode is 0.
		/// </summary>
		private void textBox5Chan_DoubleClick(object sender, System.EventArgs e)
		{
			if(CAppKernel.ViewAppMain.AuthSetDeviceParaApp==0)
			{
				MessageBox.Show("Your user group has no right to modify the parameters！","Invalid operation",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			if(this.myRfSwitcherVars.wosRFSwitcherCtrMode==0)	//Automation control mode
				return;
			CDeviceBase devicebase = this.DeviceBaseRef;
			if(devicebase==null)
				return;
			if(!devicebase.IsOnline)
			{
				MessageBox.Show("Equipment has been ineffective, unable to set the parameters！","Invalid operation",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			try
			{
				// The prompt is prefilled with the current channel formatted "F0", which has no
				// decimal places, so 1 shows as "1".
				CDialogInputString.CInputStringValue inputvalue = new CDialogInputString.CInputStringValue(this.myRfSwitcherVars.wosRFSwitcherCurChan.ToString("F0"));
				using(CDialogInputString dlg = new CDialogInputString("Please choose the work of channel","Input 0 select Channel A, input 1 select Channel B",inputvalue))
				{
					// The dialog is modal and is disposed when the using block ends. The typed
					// text survives in inputvalue, which is read afterwards.
					dlg.ShowDialog(CAppKernel.ViewAppMain);
				}

				if(inputvalue.IsValid)
				{
					// Convert.ToInt32 throws on non-numeric text, and any number other than 0 or 1
					// is rejected, so typing "2" shows the message in the catch block and nothing
					// is sent.
					int channel = Convert.ToInt32(inputvalue.InputString);
					if(channel!=0 && channel!=1)
						throw new Exception("Parameters you entered is incorrect, please enter 0 or 1！");
					SnmpVarBind[] assignVarBind = new SnmpVarBind[1];
					assignVarBind[0] = new SnmpVarBind(this.myRfSwitcherVars.vartaginfos[10].FullSnmpOid, new SnmpInt(channel));
					this.SetAgentVariables(assignVarBind,IPAddress.Parse(devicebase.NetAddress),devicebase.RWCommunity);
				}
			}
			catch(Exception e1)
			{
				// Both parse errors and the range error land here with the exception text, and no
				// SET is attempted.
				MessageBox.Show(e1.Message,"Your input is wrong",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Sets the channel value through entry 14 of myRfSwitcherVars. There is no control-mode
		/// check and no range check, so any integer Convert.ToInt32 accepts is written as-is; for
		/// example, "12" writes 12.
		/// </summary>
		private void textBox5channel_DoubleClick(object sender, System.EventArgs e)
		{
			if(CAppKernel.ViewAppMain.AuthSetDeviceParaApp==0)
			{
				MessageBox.Show("Your user group has no right to modify the parameters！","Invalid operation",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			CDeviceBase devicebase = this.DeviceBaseRef;
			if(devicebase==null)
				return;
			if(!devicebase.IsOnline)
			{
				MessageBox.Show("Equipment has been ineffective, unable to set the parameters！","Invalid operation",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			try
			{
				CDialogInputString.CInputStringValue inputvalue  = new CDialogInputString.CInputStringValue(this.myRfSwitcherVars.wosRFSwitcherChannel.ToString());
				// The title and prompt take their wording from label113's current text, so
				// changing that label changes the dialog text.
				using(CDialogInputString dlg = new CDialogInputString("Set"+this.label113.Text+" (Unit:single)" ,"In the box below, please enter a new"+this.label113.Text,inputvalue))
				{
					dlg.ShowDialog(CAppKernel.ViewAppMain);
				}

				if(inputvalue.IsValid)
				{
					int channel = Convert.ToInt32(inputvalue.InputString);
					SnmpVarBind[] assignVarBind = new SnmpVarBind[1];
					assignVarBind[0] = new SnmpVarBind(this.myRfSwitcherVars.vartaginfos[14].FullSnmpOid, new SnmpInt(channel));
					this.SetAgentVariables(assignVarBind,IPAddress.Parse(devicebase.NetAddress),devicebase.RWCommunity);
				}
			}
			catch(Exception e1)
			{
				MessageBox.Show(e1.Message,"Your input is wrong",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Edits one trap destination in the grid. Only column 1 reacts. The column test comes
		/// before the permission check, so double-clicks elsewhere show no message at all.
		/// </summary>
		private void cTableViewTrapAddrs_GridCellDoubleClick(ListViewItem.ListViewSubItem subitem, int col, int row)
		{
//\u7b2c0\u5217\u4e3a\u8bbe\u5907\u5e8f\u53f7\uff0c\u7b2c1\u5217\u4e3aTRAP\u4fe1\u606f\u63a5\u6536IP\uff1b
			if(col!=1)
				return;
			if(CAppKernel.ViewAppMain.AuthSetDeviceParaApp==0)
			{
				MessageBox.Show("Your user group has no right to modify the parameters！","Invalid operation",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			// The cell's tag must be a VariableTagInfo. Its CurrentVarBind.ObjectID is used as the
			// OID to overwrite, so a cell without such a tag is ignored.
			VariableTagInfo vti = this.cTableViewTrapAddrs.GetGridCellTag(col,row) as VariableTagInfo;
			if(vti==null)
				return;
			CDeviceBase devicebase = this.DeviceBaseRef;
			if(devicebase==null)
				return;
			if(!devicebase.IsOnline)
			{
				MessageBox.Show("Equipment has been ineffective, unable to set the parameters！","Invalid operation",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			// The prompt is prefilled with the cell's current text, so confirming it unchanged
			// writes the same address back.
			CDialogInputString.CInputStringValue inputvalue = new CDialogInputString.CInputStringValue(subitem.Text);
			using(CDialogInputString dlg = new CDialogInputString("Set Destination IP address table of TRAP ",
				"In the box below enter the new IP address (if you want to disable the IP, please enter 0.0.0.0):",inputvalue))
			{
				dlg.ShowDialog(CAppKernel.ViewAppMain);
			}

			if(inputvalue.IsValid)
			{
				try
				{
					// IPAddress.Parse throws on malformed text, and the catch below reports it. An
					// IPv4 entry yields four address bytes.
					IPAddress trapAddress = IPAddress.Parse(inputvalue.InputString);
					// The address bytes are converted to a signed byte array because SnmpIpAddress
					// is built from that type. The value is sent with the device's write
					// community.
					SnmpVarBind snmpVarBind = new SnmpVarBind(vti.CurrentVarBind.ObjectID, new SnmpIpAddress(AdventNetUtil.ToSByteArray(trapAddress.GetAddressBytes())));
					this.SetAgentVariables(new SnmpVarBind[]{snmpVarBind},IPAddress.Parse(devicebase.NetAddress),devicebase.RWCommunity);
				}
				catch(Exception e1)
				{
					MessageBox.Show(e1.Message,"IP Address Analysis error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}

		private void cTableViewTrapAddrs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
	}
}
