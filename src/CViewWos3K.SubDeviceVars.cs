/*
 * Reads the monitoring values of single boards in a WOS3000 chassis over SNMP and keeps them in
 * holder classes nested in CViewWos3K, one class per board type. Each holder's constructor builds
 * an ordered array of VariableTagInfo objects, one per parameter name looked up through
 * CAppKernel.GetParamInfo. Its GetVars call adds the slot number to every tag. It then sends one
 * GET request carrying all tags to the agent on UDP port 161 through
 * CAppKernel.AppKernel.SyncSendSnmpPdu, and copies the answers into public int fields by position.
 * The array index is therefore the only link between what is requested and what is stored, so the
 * constructor order and the index reads in GetVars must change together.
 */
using System;
using System.Windows.Forms;
using System.Net;


using adventnet.snmp.snmp2;

namespace FenroLia
{
	/// <summary>
	/// 提供了WOS3000下单板数据查询和显示的基本功能。
	/// </summary>
	/// 
	public partial class CViewWos3K : CViewDevBase
	{
		/// <summary>
		/// Members after the explicit zero take consecutive values: Receiver is 1, RetReceiver 2,
		/// Transmitter 3, OpticalSwitcher 4, RfSwitcher 5, EDFA 6, DblReceiver 7 and Trap 8.
		/// Inserting a member in the middle renumbers every member after it.
		/// </summary>
		public enum SubDeviceTypes {NULL=0, Receiver, RetReceiver, Transmitter, OpticalSwitcher, RfSwitcher,EDFA,DblReceiver,Trap};

		//单板仪表对象信息类
		public partial class RetReceiverVars
		{
			/// <summary>
			/// Fixed at 40 entries, and GetVars loops over exactly 40. It also rejects any response
			/// whose binding count is not 40, so the array size, the loop bound and the count check
			/// must stay equal.
			/// </summary>
			public VariableTagInfo[] vartaginfos =new VariableTagInfo[40];//存储单板oid列表
			/// <summary>
			///oid信息类构造函数。 构造单板OID列表
			/// </summary>
			public RetReceiverVars()
			{
				// Index order here defines the response positions GetVars reads. Entries 0–23 come
				// in triples of value, HI and LO for channels A to D, with power and RF level
				// alternating. Entries 24–27 are the ATT values, 28–31 the AGC enables and 32–34
				// the channel number with its limits, followed by CPU temperature, total time,
				// version, and AGC max and min at 38 and 39.
				vartaginfos[0] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerA"));
				vartaginfos[1] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerAHI"));
				vartaginfos[2] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerALO"));
				vartaginfos[3] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBA"));
				vartaginfos[4] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBAHI"));
				vartaginfos[5] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBALO"));
				vartaginfos[6] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerB"));
				vartaginfos[7] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerBHI"));
				vartaginfos[8] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerBLO"));
				vartaginfos[9] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBB"));
				vartaginfos[10] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBBHI"));
				vartaginfos[11] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBBLO"));
				vartaginfos[12] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerC"));
				vartaginfos[13] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerCHI"));
				vartaginfos[14] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerCLO"));
				vartaginfos[15] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBC"));
				vartaginfos[16] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBCHI"));
				vartaginfos[17] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBCLO"));
				vartaginfos[18] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerD"));
				vartaginfos[19] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerDHI"));
				vartaginfos[20] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRePowerDLO"));
				vartaginfos[21] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBD"));
				vartaginfos[22] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBDHI"));
				vartaginfos[23] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverRFdBDLO"));
				vartaginfos[24] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverATTA"));
				vartaginfos[25] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverATTB"));
				vartaginfos[26] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverATTC"));
				vartaginfos[27] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverATTD"));
				vartaginfos[28] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverAGCENA"));
				vartaginfos[29] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverAGCENB"));
				vartaginfos[30] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverAGCENC"));
				vartaginfos[31] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverAGCEND"));
				vartaginfos[32] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverChannelNo"));
				// LO sits at 33 and HI at 34, one position ahead of the value-HI-LO pattern used
				// above; GetVars reads the channel minimum from 33 and the maximum from 34.
				vartaginfos[33] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverChannelNoLO"));
				vartaginfos[34] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverChannelNoHI"));
				vartaginfos[35] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverCPUTep"));
				vartaginfos[36] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverTotalTime"));
				vartaginfos[37] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverVersion"));
				vartaginfos[38] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverAGCMAX"));
				vartaginfos[39] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kReReceiverAGCMIN"));
			}
			/// <summary>
			/// 通过snmp get方式获取单板仪表数据，存储到类中。
			/// </summary>
			/// <param name="slot">单板卡槽</param>
			/// <param name="agentip">设备ip地址</param>
			/// <param name="rocommu">设备读共同体</param>
			/// <returns>数据是否保存成功</returns>
			public bool GetVars(int slot,IPAddress agentip,string rocommu)
			{
				// Any exception in building, sending or converting lands in the catch and becomes
				// false. Because fields are assigned one at a time, a failure partway through
				// leaves the earlier fields with new values and the later ones with whatever the
				// previous call stored.
				try
				{
					SnmpPDU snmpReq = new SnmpPDU();
					// Port 161 is the standard SNMP agent port; the read community passed by the
					// caller goes into the request unchanged.
					snmpReq.ProtocolOptions = new UDPProtocolOptions(agentip,161);
					snmpReq.Community = rocommu;
					snmpReq.Command = SnmpAPI.GET_REQ_MSG;
					// The slot becomes the last arc of every OID: slot 3 gives the suffix ".3".
					// The suffix is written into the tag objects the instance keeps, before
					// FullSnmpOid is read, so each call replaces the suffix left by the previous
					// one.
					string extStr = "."+slot.ToString();
					int	i;
					for(i=0;i<40;i++)
					{
						vartaginfos[i].ExtraOidString=extStr;
						// AddNull appends a binding with a null value, the usual placeholder in a
						// GET request. All 40 OIDs travel in one PDU, in array order.
						snmpReq.AddNull(vartaginfos[i].FullSnmpOid);
					}
					// The call is synchronous. The reads below index the response by position,
					// which relies on the agent returning bindings in request order, as SNMP GET
					// responses do.
					SnmpPDU snmpRsp = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpReq);
					// A binding count other than 40 returns false before any field is assigned, so
					// all previous values stay in place.
					if (snmpRsp.VariableBindings.Count != 40)
					{
						return false;
					}
					// Power values use a direct cast, which succeeds only when ToValue returns a
					// boxed int; any other object type throws InvalidCastException and the method
					// returns false. The RF values below are instead parsed from the binding's
					// text, where non-numeric text throws FormatException.
					wosReReceiverRePowerA = (int)(snmpRsp.GetVariable(0).ToValue());
					wosReReceiverRePowerAHI = (int)(snmpRsp.GetVariable(1).ToValue());
					wosReReceiverRePowerALO = (int)(snmpRsp.GetVariable(2).ToValue());
					wosReReceiverRFdBA = int.Parse(snmpRsp.GetVariable(3).ToString());
					wosReReceiverRFdBAHI = int.Parse(snmpRsp.GetVariable(4).ToString());
					wosReReceiverRFdBALO = int.Parse(snmpRsp.GetVariable(5).ToString());
					wosReReceiverRePowerB = (int)(snmpRsp.GetVariable(6).ToValue());
					wosReReceiverRePowerBHI = (int)(snmpRsp.GetVariable(7).ToValue());
					wosReReceiverRePowerBLO = (int)(snmpRsp.GetVariable(8).ToValue());
					wosReReceiverRFdBB = int.Parse(snmpRsp.GetVariable(9).ToString());
					wosReReceiverRFdBBHI = int.Parse(snmpRsp.GetVariable(10).ToString());
					wosReReceiverRFdBBLO = int.Parse(snmpRsp.GetVariable(11).ToString());
					wosReReceiverRePowerC = (int)(snmpRsp.GetVariable(12).ToValue());
					wosReReceiverRePowerCHI = (int)(snmpRsp.GetVariable(13).ToValue());
					wosReReceiverRePowerCLO = (int)(snmpRsp.GetVariable(14).ToValue());
					wosReReceiverRFdBC = int.Parse(snmpRsp.GetVariable(15).ToString());
					wosReReceiverRFdBCHI = int.Parse(snmpRsp.GetVariable(16).ToString());
					wosReReceiverRFdBCLO = int.Parse(snmpRsp.GetVariable(17).ToString());
					wosReReceiverRePowerD = (int)(snmpRsp.GetVariable(18).ToValue());
					wosReReceiverRePowerDHI = (int)(snmpRsp.GetVariable(19).ToValue());
					wosReReceiverRePowerDLO = (int)(snmpRsp.GetVariable(20).ToValue());
					wosReReceiverRFdBD = int.Parse(snmpRsp.GetVariable(21).ToString());
					wosReReceiverRFdBDHI = int.Parse(snmpRsp.GetVariable(22).ToString());
					wosReReceiverRFdBDLO = int.Parse(snmpRsp.GetVariable(23).ToString());
					// The ATT bindings at 24–27 are stored in the MGC fields, one per channel from
					// A to D.
					wosReReceiverMGCA = int.Parse(snmpRsp.GetVariable(24).ToString());
					wosReReceiverMGCB = int.Parse(snmpRsp.GetVariable(25).ToString());
					wosReReceiverMGCC = int.Parse(snmpRsp.GetVariable(26).ToString());
					wosReReceiverMGCD = int.Parse(snmpRsp.GetVariable(27).ToString());
					wosReReceiverAGCENA = int.Parse(snmpRsp.GetVariable(28).ToString());
					wosReReceiverAGCENB = int.Parse(snmpRsp.GetVariable(29).ToString());
					wosReReceiverAGCENC = int.Parse(snmpRsp.GetVariable(30).ToString());
					wosReReceiverAGCEND = int.Parse(snmpRsp.GetVariable(31).ToString());
					// Indices are read out of order from here on. AGC max and min come from 38 and
					// 39, the channel maximum and minimum from 34 (HI) and 33 (LO), then CPU
					// temperature, total time and version from 35–37.
					wosReReceiverAGCMAX = int.Parse(snmpRsp.GetVariable(38).ToString());
					wosReReceiverAGCMIN = int.Parse(snmpRsp.GetVariable(39).ToString());
					wosReReceiverChannel = int.Parse(snmpRsp.GetVariable(32).ToString());
					wosReReceiverChannelMAX = int.Parse(snmpRsp.GetVariable(34).ToString());
					wosReReceiverChannelMIN = int.Parse(snmpRsp.GetVariable(33).ToString());
					wosReReceiverCPUTep = int.Parse(snmpRsp.GetVariable(35).ToString());
					wosReReceiverTotalTime = int.Parse(snmpRsp.GetVariable(36).ToString());
					wosReReceiverVersion = int.Parse(snmpRsp.GetVariable(37).ToString());
				}
				catch(Exception error)
				{
					// Only the exception's Source is written, without a newline, so the message
					// and stack trace do not reach the console.
					Console.Write(error.Source);
					return false;
				}
				// Reached only when all 40 bindings were present and every conversion succeeded.
				return true;
			}
		}
		//光开关仪表对象信息类
		public class OpticalSwitcherVars
		{
			/// <summary>
			/// GetVars fills these fields from response indices 0–14, in the same order as they are
			/// declared here. A failed count check leaves them untouched.
			/// </summary>
			public int wosOpSwitcherPowerA,wosOpSwitcherPowerAHI,wosOpSwitcherPowerALO;
			public int wosOpSwitcherPowerB,wosOpSwitcherPowerBHI,wosOpSwitcherPowerBLO;
			public int wosOpSwitcherComPower,wosOpSwitcherComPowerMAX,wosOpSwitcherComPowerMIN;
			public int wosOpSwitcherCtrMode,wosOpSwitcherCurChan;
			public int wosOpSwitcherCPUTep;
			public int wosOpSwitcherTotalTime;
			public int wosOpSwitcherVersion;
			public int wosOpSwitcherWaveLength;
			/// <summary>
			/// Fixed at 15 entries; the GetVars loop bound and its binding count check both use 15.
			/// </summary>
			public VariableTagInfo[] vartaginfos =new VariableTagInfo[15];//存储单板oid列表
			/// <summary>
			///oid信息类构造函数。 构造单板OID列表
			/// </summary>
			public OpticalSwitcherVars()
			{
				// This order is the response order GetVars relies on. Entries 0–5 are power A and
				// B, each followed by its HI and LO, and 6–8 are common power with MAX and MIN.
				// Control mode, current channel, CPU temperature, total time, version and
				// wavelength follow at 9–14.
				vartaginfos[0] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerA"));
				vartaginfos[1] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerAHI"));
				vartaginfos[2] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerALO"));
				vartaginfos[3] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerB"));
				vartaginfos[4] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerBHI"));
				vartaginfos[5] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherPowerBLO"));
				vartaginfos[6] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherComPower"));
				vartaginfos[7] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherComPowerMAX"));
				vartaginfos[8] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherComPowerMIN"));
				vartaginfos[9] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherCtrMode"));
				vartaginfos[10] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherCurChan"));
				vartaginfos[11] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherCPUTep"));
				vartaginfos[12] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherTotalTime"));
				vartaginfos[13] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherVersion"));
				vartaginfos[14] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kOpSwitcherWaveLength"));
			}
			/// <summary>
			/// 通过snmp get方式获取单板仪表数据，存储到类中。
			/// </summary>
			/// <param name="slot">单板卡槽</param>
			/// <param name="agentip">设备ip地址</param>
			/// <param name="rocommu">设备读共同体</param>
			/// <returns>数据是否保存成功</returns>
			public bool GetVars(int slot,IPAddress agentip,string rocommu)
			{
				try
				{
					SnmpPDU snmpReq = new SnmpPDU();
					// UDP to the standard SNMP agent port 161, with the caller's read community.
					snmpReq.ProtocolOptions = new UDPProtocolOptions(agentip,161);
					snmpReq.Community = rocommu;
					snmpReq.Command = SnmpAPI.GET_REQ_MSG;
					// For example, slot 12 gives ".12". The suffix is stored on the instance's tag
					// objects before FullSnmpOid is read, replacing the one from the previous
					// call.
					string extStr = "."+slot.ToString();
					int	i;
					for(i=0;i<15;i++)
					{
						vartaginfos[i].ExtraOidString=extStr;
						// One null-valued binding per tag, so the single GET PDU carries all 15
						// OIDs in array order.
						snmpReq.AddNull(vartaginfos[i].FullSnmpOid);
					}
					SnmpPDU snmpRsp = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpReq);
					// Any count other than 15 returns false before assignment, so the previous
					// values are kept.
					if (snmpRsp.VariableBindings.Count != 15)
					{
						return false;
					}
					// Power A and B with their limits, and CPU temperature at 11, use a direct
					// cast, which throws unless ToValue returns a boxed int. The rest go through
					// int.Parse on the text. Either kind of failure ends in the catch and a false
					// result.
					wosOpSwitcherPowerA = (int)(snmpRsp.GetVariable(0).ToValue());
					wosOpSwitcherPowerAHI = (int)(snmpRsp.GetVariable(1).ToValue());
					wosOpSwitcherPowerALO = (int)(snmpRsp.GetVariable(2).ToValue());
					wosOpSwitcherPowerB = (int)(snmpRsp.GetVariable(3).ToValue());
					wosOpSwitcherPowerBHI = (int)(snmpRsp.GetVariable(4).ToValue());
					wosOpSwitcherPowerBLO = (int)(snmpRsp.GetVariable(5).ToValue());
					wosOpSwitcherComPower = int.Parse(snmpRsp.GetVariable(6).ToString());
					wosOpSwitcherComPowerMAX = int.Parse(snmpRsp.GetVariable(7).ToString());
					wosOpSwitcherComPowerMIN = int.Parse(snmpRsp.GetVariable(8).ToString());
					wosOpSwitcherCtrMode = int.Parse(snmpRsp.GetVariable(9).ToString());
					wosOpSwitcherCurChan = int.Parse(snmpRsp.GetVariable(10).ToString());
					wosOpSwitcherCPUTep = (int)(snmpRsp.GetVariable(11).ToValue());
					wosOpSwitcherTotalTime = int.Parse(snmpRsp.GetVariable(12).ToString());
					wosOpSwitcherVersion = int.Parse(snmpRsp.GetVariable(13).ToString());
					wosOpSwitcherWaveLength = int.Parse(snmpRsp.GetVariable(14).ToString());
				}
				catch(Exception error)
				{
					// Only Source is printed. Fields assigned before the exception keep their new
					// values.
					Console.Write(error.Source);
					return false;
				}
				return true;
			}
		}

		//正向发射单板仪表对象信息类
		public class TransmitterVars
		{
			/// <summary>
			/// Each measurement has a value plus HI and LO fields. The constructor lists all values
			/// first and all thresholds after them, so the link from OID index to field exists only
			/// in the reads in GetVars.
			/// </summary>
			public int wosTransmitterOutPower,wosTransmitterOutPowerHI,wosTransmitterOutPowerLO;
			public int wosTransmitterBias,wosTransmitterBiasHI,wosTransmitterBiasLO;
			public int wosTransmitterTemp,wosTransmitterTempHI,wosTransmitterTempLO;
			public int wosTransmitterHeating,wosTransmitterHeatingHI,wosTransmitterHeatingLO;
			public int wosTransmitterRflevel,wosTransmitterRflevelHI,wosTransmitterRflevelLO;
			public int wosTransmitterChannel;
			public int wosTransmitterTotalTime;
			public int wosTransmitterVersion;
			public int wosTransmitterCurRfMode;
			public int wosTransmitterAGCOffset;
			public int wosTransmitterLaserCtrl;
			public int wosTransmitterCPUTep;
			public int wosTransmitterMGCAtt;
			/// <summary>
			/// Fixed at 23 entries; the loop bound and binding count check in GetVars both use 23.
			/// </summary>
			public VariableTagInfo[] vartaginfos =new VariableTagInfo[23];//存储单板oid列表
			/// <summary>
			///oid信息类构造函数。 构造单板OID列表
			/// </summary>
			public TransmitterVars()
			{
				// Values fill 0–12: output power, bias, temperature, heating, RF level, channel,
				// total time, RF mode, AGC offset, laser control, CPU temperature, version and MGC
				// attenuation. HI/LO threshold pairs follow at 13–22.
				vartaginfos[0] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterOutPower"));
				vartaginfos[1] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterBias"));
				vartaginfos[2] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterTemp"));
				vartaginfos[3] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterHeating"));
				vartaginfos[4] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterRflevel"));
				vartaginfos[5] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterChannle"));
				vartaginfos[6] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterTotalTime"));
				vartaginfos[7] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterCurRfMode"));
				vartaginfos[8] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterAGCOffset"));
				vartaginfos[9] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterLaserCtrl"));
				vartaginfos[10] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterCPUTep"));
				vartaginfos[11] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterVersion"));
				vartaginfos[12] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterMGCAtt"));
				vartaginfos[13] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterOutpowerHI"));
				vartaginfos[14] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterOutpowerLO"));
				vartaginfos[15] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterRflevelHI"));
				vartaginfos[16] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterRflevelLO"));
				// GetVars stores the Tec pair in the heating threshold fields and the LaserTemp
				// pair at 19–20 in the temperature threshold fields.
				vartaginfos[17] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterTecHI"));
				vartaginfos[18] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterTecLO"));
				vartaginfos[19] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterLaserTempHI"));
				vartaginfos[20] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterLaserTempLO"));
				vartaginfos[21] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterBiasHI"));
				vartaginfos[22] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kTransmitterBiasLO"));
			}
			/// <summary>
			/// 通过snmp get方式获取单板仪表数据，存储到类中。
			/// </summary>
			/// <param name="slot">单板卡槽</param>
			/// <param name="agentip">设备ip地址</param>
			/// <param name="rocommu">设备读共同体</param>
			/// <returns>数据是否保存成功</returns>
			public bool GetVars(int slot,IPAddress agentip,string rocommu)
			{
				try
				{
					SnmpPDU snmpReq = new SnmpPDU();
					snmpReq.ProtocolOptions = new UDPProtocolOptions(agentip,161);
					snmpReq.Community = rocommu;
					snmpReq.Command = SnmpAPI.GET_REQ_MSG;
					// For example, slot 5 gives ".5", written into each tag before its full OID is
					// read.
					string extStr = "."+slot.ToString();
					int	i;
					for(i=0;i<23;i++)
					{
						vartaginfos[i].ExtraOidString=extStr;
						snmpReq.AddNull(vartaginfos[i].FullSnmpOid);
					}
					SnmpPDU snmpRsp = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpReq);
					// A count other than 23 returns false before any field changes.
					if (snmpRsp.VariableBindings.Count != 23)
					{
						return false;
					}
					// Unlike the other board types, each binding's value is checked for null
					// first. A null leaves that one field at its previous value without failing
					// the read. Non-numeric text still throws from int.Parse, which returns false.
					if(snmpRsp.GetVariable(0).ToValue()!=null)
					{
						wosTransmitterOutPower = int.Parse(snmpRsp.GetVariable(0).ToString());
					}
					if(snmpRsp.GetVariable(1).ToValue()!=null)
					{
						wosTransmitterBias = int.Parse(snmpRsp.GetVariable(1).ToString());
					}
					if(snmpRsp.GetVariable(2).ToValue()!=null)
					{
						wosTransmitterTemp = int.Parse(snmpRsp.GetVariable(2).ToString());
					}
					if(snmpRsp.GetVariable(3).ToValue()!=null)
					{
						wosTransmitterHeating = int.Parse(snmpRsp.GetVariable(3).ToString());
					}
					if(snmpRsp.GetVariable(4).ToValue()!=null)
					{
						wosTransmitterRflevel = int.Parse(snmpRsp.GetVariable(4).ToString());
					}
					if(snmpRsp.GetVariable(5).ToValue()!=null)
					{
						wosTransmitterChannel = int.Parse(snmpRsp.GetVariable(5).ToString());
					}
					if(snmpRsp.GetVariable(6).ToValue()!=null)
					{
						wosTransmitterTotalTime = int.Parse(snmpRsp.GetVariable(6).ToString());
					}
					if(snmpRsp.GetVariable(7).ToValue()!=null)
					{
						wosTransmitterCurRfMode = int.Parse(snmpRsp.GetVariable(7).ToString());
					}
					if(snmpRsp.GetVariable(8).ToValue()!=null)
					{
						wosTransmitterAGCOffset = int.Parse(snmpRsp.GetVariable(8).ToString());
					}
					if(snmpRsp.GetVariable(9).ToValue()!=null)
					{
						wosTransmitterLaserCtrl = int.Parse(snmpRsp.GetVariable(9).ToString());
					}
					if(snmpRsp.GetVariable(10).ToValue()!=null)
					{
						wosTransmitterCPUTep = int.Parse(snmpRsp.GetVariable(10).ToString());
					}
					// Index 12 is read before 11. These assignments are independent, so their
					// order does not change the result.
					if(snmpRsp.GetVariable(12).ToValue()!=null)
					{
						wosTransmitterMGCAtt = int.Parse(snmpRsp.GetVariable(12).ToString());
					}
					if(snmpRsp.GetVariable(11).ToValue()!=null)
					{
						wosTransmitterVersion = int.Parse(snmpRsp.GetVariable(11).ToString());
					}
					if(snmpRsp.GetVariable(13).ToValue()!=null)
					{
						wosTransmitterOutPowerHI = int.Parse(snmpRsp.GetVariable(13).ToString());
					}
					if(snmpRsp.GetVariable(14).ToValue()!=null)
					{
						wosTransmitterOutPowerLO = int.Parse(snmpRsp.GetVariable(14).ToString());
					}
					if(snmpRsp.GetVariable(15).ToValue()!=null)
					{
						wosTransmitterRflevelHI = int.Parse(snmpRsp.GetVariable(15).ToString());
					}
					if(snmpRsp.GetVariable(16).ToValue()!=null)
					{
						wosTransmitterRflevelLO = int.Parse(snmpRsp.GetVariable(16).ToString());
					}
					// Positions 17 and 18 go to the heating thresholds and 19 and 20 to the
					// temperature thresholds, following the names chosen in the constructor.
					if(snmpRsp.GetVariable(17).ToValue()!=null)
					{
						wosTransmitterHeatingHI = int.Parse(snmpRsp.GetVariable(17).ToString());
					}
					if(snmpRsp.GetVariable(18).ToValue()!=null)
					{
						wosTransmitterHeatingLO = int.Parse(snmpRsp.GetVariable(18).ToString());
					}
					if(snmpRsp.GetVariable(19).ToValue()!=null)
					{
						wosTransmitterTempHI = int.Parse(snmpRsp.GetVariable(19).ToString());
					}
					if(snmpRsp.GetVariable(20).ToValue()!=null)
					{
						wosTransmitterTempLO = int.Parse(snmpRsp.GetVariable(20).ToString());
					}
					if(snmpRsp.GetVariable(21).ToValue()!=null)
					{
						wosTransmitterBiasHI = int.Parse(snmpRsp.GetVariable(21).ToString());
					}
					if(snmpRsp.GetVariable(22).ToValue()!=null)
					{
						wosTransmitterBiasLO = int.Parse(snmpRsp.GetVariable(22).ToString());
					}
				}
				catch(Exception error)
				{
					// Only Source is printed. Fields already assigned in this call keep their new
					// values even though false is returned.
					Console.Write(error.Source);
					return false;
				}
				return true;
			}
		}
		//射频开关仪表对象信息类
		public class RFSwitcherVars
		{
			/// <summary>
			/// Filled by GetVars from response indices 0–14, in the same order as they are declared
			/// here.
			/// </summary>
			public int wosRFSwitcherPowerA,wosRFSwitcherPowerAHI,wosRFSwitcherPowerALO;
			public int wosRFSwitcherPowerB,wosRFSwitcherPowerBHI,wosRFSwitcherPowerBLO;
			public int wosRFSwitcherComPower,wosRFSwitcherComPowerMAX,wosRFSwitcherComPowerMIN;
			public int wosRFSwitcherCtrMode,wosRFSwitcherCurChan;
			public int wosRFSwitcherCPUTep;
			public int wosRFSwitcherTotalTime;
			public int wosRFSwitcherVersion;
			public int wosRFSwitcherChannel;
			/// <summary>
			/// Fixed at 17 entries; the loop bound and binding count check in GetVars both use 17.
			/// </summary>
			public VariableTagInfo[] vartaginfos =new VariableTagInfo[17];//存储单板oid列表
			/// <summary>
			///oid信息类构造函数。 构造单板OID列表
			/// </summary>
			public RFSwitcherVars()
			{
				// Entries 0–10 follow the same layout as the optical switcher: power A and B with
				// limits, common power with MAX and MIN, control mode and current channel. CPU
				// temperature, total time, version and channel follow at 11–14, then channel MAX
				// and MIN at 15 and 16.
				vartaginfos[0] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerA"));
				vartaginfos[1] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerAHI"));
				vartaginfos[2] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerALO"));
				vartaginfos[3] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerB"));
				vartaginfos[4] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerBHI"));
				vartaginfos[5] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherPowerBLO"));
				vartaginfos[6] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherComPower"));
				vartaginfos[7] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherComPowerMAX"));
				vartaginfos[8] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherComPowerMIN"));
				vartaginfos[9] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherCtrMode"));
				vartaginfos[10] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherCurChan"));
				vartaginfos[11] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherCPUTep"));
				vartaginfos[12] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherTotalTime"));
				vartaginfos[13] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherVersion"));
				vartaginfos[14] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherChannel"));
				vartaginfos[15] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherChannelMAX"));
				vartaginfos[16] = new VariableTagInfo(CAppKernel.GetParamInfo("wos3kRFSwitcherChannelMIN"));
			}
			/// <summary>
			/// 通过snmp get方式获取单板仪表数据，存储到类中。
			/// </summary>
			/// <param name="slot">单板卡槽</param>
			/// <param name="agentip">设备ip地址</param>
			/// <param name="rocommu">设备读共同体</param>
			/// <returns>数据是否保存成功</returns>
			public bool GetVars(int slot,IPAddress agentip,string rocommu)
			{
				try
				{
					SnmpPDU snmpReq = new SnmpPDU();
					snmpReq.ProtocolOptions = new UDPProtocolOptions(agentip,161);
					snmpReq.Community = rocommu;
					snmpReq.Command = SnmpAPI.GET_REQ_MSG;
					// For example, slot 2 gives ".2", stored on every tag before FullSnmpOid is
					// read.
					string extStr = "."+slot.ToString();
					int	i;
					for(i=0;i<17;i++)
					{
						vartaginfos[i].ExtraOidString=extStr;
						snmpReq.AddNull(vartaginfos[i].FullSnmpOid);
					}
					SnmpPDU snmpRsp = CAppKernel.AppKernel.SyncSendSnmpPdu(snmpReq);
					// The response must carry all 17 bindings, including the two channel limits,
					// or the method returns false with no field changed.
					if (snmpRsp.VariableBindings.Count != 17)
					{
						return false;
					}
					// Here the power values are parsed from text, unlike the direct casts in the
					// optical switcher, so they only need numeric text rather than a boxed int.
					wosRFSwitcherPowerA = int.Parse(snmpRsp.GetVariable(0).ToString());
					wosRFSwitcherPowerAHI = int.Parse(snmpRsp.GetVariable(1).ToString());
					wosRFSwitcherPowerALO = int.Parse(snmpRsp.GetVariable(2).ToString());
					wosRFSwitcherPowerB = int.Parse(snmpRsp.GetVariable(3).ToString());
					wosRFSwitcherPowerBHI = int.Parse(snmpRsp.GetVariable(4).ToString());
					wosRFSwitcherPowerBLO = int.Parse(snmpRsp.GetVariable(5).ToString());
					wosRFSwitcherComPower = int.Parse(snmpRsp.GetVariable(6).ToString());
					wosRFSwitcherComPowerMAX = int.Parse(snmpRsp.GetVariable(7).ToString());
					wosRFSwitcherComPowerMIN = int.Parse(snmpRsp.GetVariable(8).ToString());
					wosRFSwitcherCtrMode = int.Parse(snmpRsp.GetVariable(9).ToString());
					wosRFSwitcherCurChan = int.Parse(snmpRsp.GetVariable(10).ToString());
					// CPU temperature is the one direct cast in this method, and it throws unless
					// ToValue returns a boxed int.
					wosRFSwitcherCPUTep = (int)(snmpRsp.GetVariable(11).ToValue());
					wosRFSwitcherTotalTime = int.Parse(snmpRsp.GetVariable(12).ToString());
					wosRFSwitcherVersion = int.Parse(snmpRsp.GetVariable(13).ToString());
					wosRFSwitcherChannel = int.Parse(snmpRsp.GetVariable(14).ToString());
				}
				catch(Exception error)
				{
					// Only Source is printed. Fields assigned before the exception keep their new
					// values while false is returned.
					Console.Write(error.Source);
					return false;
				}
				return true;
			}
		}
	}
}
