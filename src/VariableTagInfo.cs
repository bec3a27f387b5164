/*
 * Wraps one parameter row that carries a MIB OID and formatting settings, and turns values read
 * for that parameter into display text. The full SNMP OID is the MIB OID plus an instance suffix,
 * ".0" by default, and it is rebuilt whenever ExtraOidString changes. ToDispString picks a
 * converter from ToValueMode: physical address, scaled integer with unit, the caller-supplied
 * StringFormatter, or the SNMP library's own text. Each converter returns an empty string for a
 * null binding or an unsupported variable type. ToValueMode, and StringFormatter when FmtString is
 * used, must be set before values are displayed.
 */
using System;
using System.Net.NetworkInformation;
using adventnet.snmp.snmp2;
using static FenroLia.CDatabaseEngine;

namespace FenroLia
{
    public class VariableTagInfo
    {
        /// <summary>
        /// SNMP type tags compared with Variable.GetType(): INTEGER, NULL and Counter.
        /// </summary>
        private const byte TypeInteger = 2;
        private const byte TypeNull = 5;
        private const byte TypeCounter = 65;

        private readonly ParmsTableRow _VarInfo;
        private Formatter _formatter;
        /// <summary>
        /// Kept in step with _ExtraOidString, so it always equals ParamMibOID followed by the
        /// current suffix.
        /// </summary>
        private SnmpOID _FullSnmpOid;
        private readonly SnmpOID _MibDefinedOid;
        private string _ExtraOidString = ".0";
        private SnmpVarBind _CurrentVarBind;
        private ToValueModes _ToValueMode;

        public ParmsTableRow VarInfo
        {
            get
            {
                return _VarInfo;
            }
        }


        public Formatter StringFormatter
        {
            get { return _formatter; }
            set { _formatter = value; }
        }
        /// <summary>
        /// 用于告警阈值的SNMP OID
        /// </summary>
        public SnmpOID AlarmSatOid
        {
            get
            {
                SnmpOID fullOid = FullSnmpOid;

                // Builds a length-prefixed index: "." plus the count of subidentifiers, followed
                // by the full OID text. A 9-part OID therefore adds ".9" and then its own text to
                // the fixed prefix.
                string indexSuffix = "." + fullOid.ToIntArray().Length.ToString() + fullOid.ToString();
                return new SnmpOID(".1.3.6.1.4.1.17409.1.1.1.1.3" + indexSuffix);
            }
        }

        /// <summary>
        ///  获得绑定到当前变量的Snmp OID得对象
        /// </summary>
        public string ExtraOidString
        {
            get { return _ExtraOidString; }
            set
            {
                // Skips the rebuild when the suffix is unchanged.
                if (_ExtraOidString == value)
                    return;
                lock (this)
                {
                    _ExtraOidString = value;
                    // Only the full OID changes here; MibDefinedOid keeps the bare MIB OID from
                    // the constructor.
                    _FullSnmpOid = new SnmpOID(_VarInfo.ParamMibOID + _ExtraOidString);
                }
            }
        }

        public SnmpOID FullSnmpOid
        {
            get { return _FullSnmpOid; }
        }

        public SnmpOID MibDefinedOid
        {
            get { return _MibDefinedOid; }
        }

        public SnmpVarBind CurrentVarBind
        {
            get { return _CurrentVarBind; }
            set { _CurrentVarBind = value; }
        }

        public ToValueModes ToValueMode
        {
            get { return _ToValueMode; }
            set { _ToValueMode = value; }
        }

        public VariableTagInfo(ParmsTableRow varinfo)
        {
            if (varinfo == null)
                throw new Exception("Create VariableTagInfo object failed，varinfo parameter can not be null！");
            this._VarInfo = varinfo;
            this._MibDefinedOid = new SnmpOID(varinfo.ParamMibOID);
            // The full OID starts as the MIB OID plus the default ".0" suffix.
            this._FullSnmpOid = new SnmpOID(varinfo.ParamMibOID + _ExtraOidString);
        }

        public enum ToValueModes
        {
            Default,
            PhyAddr,
            FmtInteger,
            FmtString
        }


        //根据格式化说明，将变量值转化为浮点数值并格式为需要带有格式的字符串  (v+offset)*scale

        private string ToFormattedIntegerValue(SnmpVarBind tmpvb)
        {
            if (tmpvb == null)
                return string.Empty;
            if (tmpvb.Variable.GetType() != TypeInteger)
                return string.Empty;

            string strTmp;
            // Only INTEGER values reach this point, so the boxed value is cast straight to int.
            int ivalue = (int)tmpvb.Variable.ToValue();
            if (_VarInfo.IsFormatEnable)
                strTmp = (_VarInfo.FormatCoff * ivalue).ToString(_VarInfo.FormatText) + _VarInfo.FormatUnit;
            else
                strTmp = ivalue.ToString();
            return strTmp;
        }

        /// <summary>
        /// Same scaling as ToFormattedIntegerValue but without the unit. It is public and also
        /// accepts Counter values.
        /// </summary>
        public string ToFmtdIntWithoutUnit(SnmpVarBind tmpvb)
        {
            if (tmpvb == null)
                return string.Empty;
            // Accepts Counter as well as INTEGER; counters are parsed from their text form as a
            // long, since an unsigned counter can pass int.MaxValue.
            if (tmpvb.Variable.GetType() != TypeInteger && tmpvb.Variable.GetType() != TypeCounter)
                return string.Empty;

            string strTmp;
            long ivalue;
            if (tmpvb.Variable.GetType() == TypeInteger)
            {
                ivalue = (int)tmpvb.Variable.ToValue();
            }
            else
            {
                ivalue = long.Parse(tmpvb.Variable.ToString());
            }

            if (_VarInfo.IsFormatEnable)
                strTmp = (_VarInfo.FormatCoff * ivalue).ToString(_VarInfo.FormatText);
            else
                strTmp = ivalue.ToString();
            return strTmp;
        }
        /// <summary>
        /// 根据真实物理地址的SNMP变量，转换为可阅读的物理地址XX-XX-XX-XX-XX-XX格式
        /// </summary>
        /// <param name="tmpvb">The SNMP variable bind</param>
        /// <returns></returns>
        private string ToPhyAddressValue(SnmpVarBind tmpvb)
        {
            if (tmpvb == null)
                return string.Empty;
            // Only NULL is rejected up front. Any other type is tried as bytes, and the catch
            // below handles failures.
            if ((tmpvb.Variable.GetType() == TypeNull))
                return string.Empty;
            string phyaddrstr;
            try
            {
                PhysicalAddress phyaddr = new PhysicalAddress(AdventNetUtil.ToByteArray(tmpvb.Variable.ToBytes()));
                // PhysicalAddress.ToString gives uppercase hex with no separators. For example,
                // bytes 00 1A 2B 3C 4D 5E become "001A2B3C4D5E".
                phyaddrstr = phyaddr.ToString();
            }
            catch (Exception ex)
            {
                // Any conversion failure writes only the exception source to the console and
                // yields an empty string.
                Console.Write(ex.Source);
                return string.Empty;
            }

            return phyaddrstr;
        }
        /// <summary>
        /// 将snmpdll的默认数据形式，（含有格式的字符串，如（INTEGER：2）转换为通用格式，直接转换为内容形式（如：2）
        /// </summary>
        /// <param name="tmpvb"></param>
        /// <returns></returns>
        private string ToEngineDefaultValue(SnmpVarBind tmpvb)
        {
            if (tmpvb == null)
                return string.Empty;
            // Passes through whatever text the SNMP library produces for the variable.
            return tmpvb.Variable.ToString();
        }

        /// <summary>
        /// 将给定的变量，根据变量原始OID获得的解析参数，格式化为可阅读的字符串
        /// </summary>
        /// <param name="tmpvb">要格式化的Snmp变量</param>
        /// <returns>已格式化的信息</returns>
        public string ToDispString(SnmpVarBind tmpvb)
        {
            // The default branch also covers ToValueModes.Default, which is the field's initial
            // value.
            switch (_ToValueMode)
            {
                case ToValueModes.PhyAddr:
                    return ToPhyAddressValue(tmpvb);
                case ToValueModes.FmtInteger:
                    return ToFormattedIntegerValue(tmpvb);
                case ToValueModes.FmtString:
                    return ToFormattedString(tmpvb);
                default:
                    return ToEngineDefaultValue(tmpvb);
            }

        }

        /// <summary>
        /// Uses the same INTEGER check as the integer formatter, then hands the int to the
        /// caller-supplied StringFormatter. Its return value is the display text.
        /// </summary>
        private string ToFormattedString(SnmpVarBind tmpvb)
        {
            if (tmpvb == null)
                return string.Empty;
            if (tmpvb.Variable.GetType() != TypeInteger)
                return string.Empty;

            int ivalue = (int)tmpvb.Variable.ToValue();
            return _formatter(ivalue);

        }
    }
}
