-- Schema and parameter rows of FenroLia.db; run once when the database file does not exist.

CREATE TABLE ParmsTable (
    ParamMibLabel TEXT NOT NULL PRIMARY KEY,
    ParamMibOID TEXT NOT NULL,
    ParamDispText TEXT NOT NULL,
    IsFormatEnable INTEGER NOT NULL DEFAULT 0,
    FormatCoff REAL NOT NULL DEFAULT 1,
    FormatText TEXT NOT NULL DEFAULT '',
    FormatUnit TEXT NOT NULL DEFAULT ''
);

CREATE TABLE DeviceTable (
    NetAddress TEXT NOT NULL PRIMARY KEY,
    NetType INTEGER NOT NULL,
    HFCType INTEGER NOT NULL,
    HeadAddress TEXT,
    UserGroupID INTEGER NOT NULL DEFAULT 0,
    Name TEXT,
    ID TEXT,
    MD TEXT,
    SN TEXT,
    DEVICEID TEXT,
    ROCommunity TEXT,
    RWCommunity TEXT
);

CREATE TABLE TrapLogTable (
    TrapLogID INTEGER PRIMARY KEY AUTOINCREMENT,
    TrapLogType INTEGER NOT NULL,
    TrapDevAddress TEXT,
    TrapLogContent TEXT,
    TrapLogTime TEXT NOT NULL
);

CREATE TABLE OperLogTable (
    OperLogID INTEGER PRIMARY KEY AUTOINCREMENT,
    OperLogType INTEGER NOT NULL,
    OperLogContent TEXT,
    OperLogTime TEXT NOT NULL
);

-- Parameter rows. WOS3000 objects: table N column c is .1.3.6.1.4.1.2000.1.3000.1.N.1.c.

-- WOS3000 table 1: Host and power supplies (instance .11 host, .12 first supply, .13 second supply; column 1 is the index)
INSERT INTO ParmsTable (ParamMibLabel, ParamMibOID, ParamDispText, IsFormatEnable, FormatCoff, FormatText, FormatUnit) VALUES
('wos3kHostIPAddress', '.1.3.6.1.4.1.2000.1.3000.1.1.1.2', 'Host IP address', 0, 1, '', ''),
('wos3kHostGatewayAddress', '.1.3.6.1.4.1.2000.1.3000.1.1.1.3', 'Host gateway address', 0, 1, '', ''),
('wos3kHostSubnetMask', '.1.3.6.1.4.1.2000.1.3000.1.1.1.4', 'Host subnet mask', 0, 1, '', ''),
('wos3kHostPhysAddress', '.1.3.6.1.4.1.2000.1.3000.1.1.1.5', 'Host physical address', 0, 1, '', ''),
('wos3kHostTemperature', '.1.3.6.1.4.1.2000.1.3000.1.1.1.6', 'Host temperature', 1, 0.1, 'F1', '℃'),
('wos3kPowerModuleTotalTime', '.1.3.6.1.4.1.2000.1.3000.1.1.1.7', 'Total running time', 1, 0.5, 'F1', 'Hours'),
('wos3kHostAppVersion', '.1.3.6.1.4.1.2000.1.3000.1.1.1.8', 'Host software version', 1, 0.01, 'F1', ''),
('wos3kPowerModuleMasterP24V', '.1.3.6.1.4.1.2000.1.3000.1.1.1.9', '+24V supply voltage', 1, 0.1, 'F1', 'V'),
('wos3kPower3kModuleMasterP5V', '.1.3.6.1.4.1.2000.1.3000.1.1.1.10', '+5V supply voltage', 1, 0.1, 'F1', 'V'),
('wos3kPower3kModuleMasterN5V', '.1.3.6.1.4.1.2000.1.3000.1.1.1.11', '-5V supply voltage', 1, 0.1, 'F1', 'V'),
('wos3kPowerModuleMasterP24VHI', '.1.3.6.1.4.1.2000.1.3000.1.1.1.12', '+24V supply voltage HI limit', 1, 0.1, 'F1', 'V'),
('wos3kPowerModuleMasterP24VLO', '.1.3.6.1.4.1.2000.1.3000.1.1.1.13', '+24V supply voltage LO limit', 1, 0.1, 'F1', 'V'),
('wos3kPower3kModuleMasterP5VHI', '.1.3.6.1.4.1.2000.1.3000.1.1.1.14', '+5V supply voltage HI limit', 1, 0.1, 'F1', 'V'),
('wos3kPower3kModuleMasterP5VLO', '.1.3.6.1.4.1.2000.1.3000.1.1.1.15', '+5V supply voltage LO limit', 1, 0.1, 'F1', 'V'),
('wos3kPower3kModuleMasterN5VHI', '.1.3.6.1.4.1.2000.1.3000.1.1.1.16', '-5V supply voltage HI limit', 1, 0.1, 'F1', 'V'),
('wos3kPower3kModuleMasterN5VLO', '.1.3.6.1.4.1.2000.1.3000.1.1.1.17', '-5V supply voltage LO limit', 1, 0.1, 'F1', 'V');

-- WOS3000 table 2: Trap destinations (instance = index)
INSERT INTO ParmsTable (ParamMibLabel, ParamMibOID, ParamDispText, IsFormatEnable, FormatCoff, FormatText, FormatUnit) VALUES
('wos3kTrapIndex', '.1.3.6.1.4.1.2000.1.3000.1.2.1.1', 'Trap destination index', 0, 1, '', ''),
('wos3kTrapIPAddress', '.1.3.6.1.4.1.2000.1.3000.1.2.1.2', 'Trap destination IP address', 0, 1, '', '');

-- WOS3000 table 3: Transmitter modules (instance = slot; column 1 is the slot)
INSERT INTO ParmsTable (ParamMibLabel, ParamMibOID, ParamDispText, IsFormatEnable, FormatCoff, FormatText, FormatUnit) VALUES
('wos3kTransmitterOutPower', '.1.3.6.1.4.1.2000.1.3000.1.3.1.2', 'Transmitter optical output power', 1, 0.1, 'F1', 'mW'),
('wos3kTransmitterBias', '.1.3.6.1.4.1.2000.1.3000.1.3.1.3', 'Transmitter laser bias current', 1, 0.1, 'F1', 'mA'),
('wos3kTransmitterTemp', '.1.3.6.1.4.1.2000.1.3000.1.3.1.4', 'Transmitter laser temperature', 1, 0.1, 'F1', '℃'),
('wos3kTransmitterHeating', '.1.3.6.1.4.1.2000.1.3000.1.3.1.5', 'Transmitter TEC current', 1, 0.01, 'F2', 'A'),
('wos3kTransmitterRflevel', '.1.3.6.1.4.1.2000.1.3000.1.3.1.6', 'Transmitter RF input level', 1, 0.1, 'F1', 'dBuV'),
('wos3kTransmitterChannle', '.1.3.6.1.4.1.2000.1.3000.1.3.1.7', 'Transmitter channel count', 0, 1, '', ''),
('wos3kTransmitterTotalTime', '.1.3.6.1.4.1.2000.1.3000.1.3.1.8', 'Transmitter running time', 1, 0.5, 'F1', 'Hours'),
('wos3kTransmitterCurRfMode', '.1.3.6.1.4.1.2000.1.3000.1.3.1.9', 'Transmitter RF gain mode', 0, 1, '', ''),
('wos3kTransmitterAGCOffset', '.1.3.6.1.4.1.2000.1.3000.1.3.1.10', 'Transmitter AGC attenuation', 1, 1, 'F0', 'dB'),
('wos3kTransmitterLaserCtrl', '.1.3.6.1.4.1.2000.1.3000.1.3.1.11', 'Transmitter laser switch', 0, 1, '', ''),
('wos3kTransmitterCPUTep', '.1.3.6.1.4.1.2000.1.3000.1.3.1.12', 'Transmitter CPU temperature', 1, 0.1, 'F1', '℃'),
('wos3kTransmitterVersion', '.1.3.6.1.4.1.2000.1.3000.1.3.1.13', 'Transmitter software version', 1, 0.01, 'F1', ''),
('wos3kTransmitterMGCAtt', '.1.3.6.1.4.1.2000.1.3000.1.3.1.14', 'Transmitter MGC attenuation', 1, 1, 'F0', 'dB'),
('wos3kTransmitterOutpowerHI', '.1.3.6.1.4.1.2000.1.3000.1.3.1.15', 'Transmitter optical output power HI limit', 1, 0.1, 'F1', 'mW'),
('wos3kTransmitterOutpowerLO', '.1.3.6.1.4.1.2000.1.3000.1.3.1.16', 'Transmitter optical output power LO limit', 1, 0.1, 'F1', 'mW'),
('wos3kTransmitterRflevelHI', '.1.3.6.1.4.1.2000.1.3000.1.3.1.17', 'Transmitter RF input level HI limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kTransmitterRflevelLO', '.1.3.6.1.4.1.2000.1.3000.1.3.1.18', 'Transmitter RF input level LO limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kTransmitterTecHI', '.1.3.6.1.4.1.2000.1.3000.1.3.1.19', 'Transmitter TEC current HI limit', 1, 0.01, 'F2', 'A'),
('wos3kTransmitterTecLO', '.1.3.6.1.4.1.2000.1.3000.1.3.1.20', 'Transmitter TEC current LO limit', 1, 0.01, 'F2', 'A'),
('wos3kTransmitterLaserTempHI', '.1.3.6.1.4.1.2000.1.3000.1.3.1.21', 'Transmitter laser temperature HI limit', 1, 0.1, 'F1', '℃'),
('wos3kTransmitterLaserTempLO', '.1.3.6.1.4.1.2000.1.3000.1.3.1.22', 'Transmitter laser temperature LO limit', 1, 0.1, 'F1', '℃'),
('wos3kTransmitterBiasHI', '.1.3.6.1.4.1.2000.1.3000.1.3.1.23', 'Transmitter laser bias current HI limit', 1, 0.1, 'F1', 'mA'),
('wos3kTransmitterBiasLO', '.1.3.6.1.4.1.2000.1.3000.1.3.1.24', 'Transmitter laser bias current LO limit', 1, 0.1, 'F1', 'mA');

-- WOS3000 table 4: Receiver modules (instance = slot; column 1 is the slot)
INSERT INTO ParmsTable (ParamMibLabel, ParamMibOID, ParamDispText, IsFormatEnable, FormatCoff, FormatText, FormatUnit) VALUES
('wos3kReceiverRePower', '.1.3.6.1.4.1.2000.1.3000.1.4.1.2', 'Receiver optical input power', 1, 0.1, 'F1', 'dBm'),
('wos3kReceiverRePowerHI', '.1.3.6.1.4.1.2000.1.3000.1.4.1.3', 'Receiver optical input power HI limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReceiverRePowerLO', '.1.3.6.1.4.1.2000.1.3000.1.4.1.4', 'Receiver optical input power LO limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReceiverRFdB', '.1.3.6.1.4.1.2000.1.3000.1.4.1.5', 'Receiver RF output level', 1, 0.1, 'F1', 'dBuV'),
('wos3kReceiverRFdBHI', '.1.3.6.1.4.1.2000.1.3000.1.4.1.6', 'Receiver RF output level HI limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReceiverRFdBLO', '.1.3.6.1.4.1.2000.1.3000.1.4.1.7', 'Receiver RF output level LO limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReceiverMGCMAX', '.1.3.6.1.4.1.2000.1.3000.1.4.1.8', 'Receiver MGC attenuation maximum', 1, 1, 'F0', 'dB'),
('wos3kReceiverMGCMIN', '.1.3.6.1.4.1.2000.1.3000.1.4.1.9', 'Receiver MGC attenuation minimum', 1, 1, 'F0', 'dB'),
('wos3kReceiverMGC', '.1.3.6.1.4.1.2000.1.3000.1.4.1.10', 'Receiver MGC attenuation', 1, 1, 'F0', 'dB'),
('wos3kReceiverEQ', '.1.3.6.1.4.1.2000.1.3000.1.4.1.11', 'Receiver equalization', 1, 1, 'F0', 'dB'),
('wos3kReceiverEQMAX', '.1.3.6.1.4.1.2000.1.3000.1.4.1.12', 'Receiver equalization maximum', 1, 1, 'F0', 'dB'),
('wos3kReceiverEQMIN', '.1.3.6.1.4.1.2000.1.3000.1.4.1.13', 'Receiver equalization minimum', 1, 1, 'F0', 'dB'),
('wos3kReceiverAGCCtr', '.1.3.6.1.4.1.2000.1.3000.1.4.1.14', 'Receiver gain control mode', 0, 1, '', ''),
('wos3kReceiverAGC', '.1.3.6.1.4.1.2000.1.3000.1.4.1.15', 'Receiver AGC attenuation', 1, 1, 'F0', 'dB'),
('wos3kReceiverAGCMAX', '.1.3.6.1.4.1.2000.1.3000.1.4.1.16', 'Receiver AGC attenuation maximum', 1, 1, 'F0', 'dB'),
('wos3kReceiverAGCMIN', '.1.3.6.1.4.1.2000.1.3000.1.4.1.17', 'Receiver AGC attenuation minimum', 1, 1, 'F0', 'dB'),
('wos3kReceiverChannel', '.1.3.6.1.4.1.2000.1.3000.1.4.1.18', 'Receiver channel count', 0, 1, '', ''),
('wos3kReceiverVersion', '.1.3.6.1.4.1.2000.1.3000.1.4.1.19', 'Receiver software version', 1, 0.01, 'F1', ''),
('wos3kReceiverCPUTep', '.1.3.6.1.4.1.2000.1.3000.1.4.1.20', 'Receiver CPU temperature', 1, 0.1, 'F1', '℃'),
('wos3kReceiverTotalTime', '.1.3.6.1.4.1.2000.1.3000.1.4.1.21', 'Receiver running time', 1, 0.5, 'F1', 'Hours');

-- WOS3000 table 5: Return receiver modules (instance = slot; column 1 is the slot)
INSERT INTO ParmsTable (ParamMibLabel, ParamMibOID, ParamDispText, IsFormatEnable, FormatCoff, FormatText, FormatUnit) VALUES
('wos3kReReceiverRePowerA', '.1.3.6.1.4.1.2000.1.3000.1.5.1.2', 'Return receiver path A optical input power', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRePowerAHI', '.1.3.6.1.4.1.2000.1.3000.1.5.1.3', 'Return receiver path A optical input power HI limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRePowerALO', '.1.3.6.1.4.1.2000.1.3000.1.5.1.4', 'Return receiver path A optical input power LO limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRFdBA', '.1.3.6.1.4.1.2000.1.3000.1.5.1.5', 'Return receiver path A RF output level', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRFdBAHI', '.1.3.6.1.4.1.2000.1.3000.1.5.1.6', 'Return receiver path A RF output level HI limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRFdBALO', '.1.3.6.1.4.1.2000.1.3000.1.5.1.7', 'Return receiver path A RF output level LO limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRePowerB', '.1.3.6.1.4.1.2000.1.3000.1.5.1.8', 'Return receiver path B optical input power', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRePowerBHI', '.1.3.6.1.4.1.2000.1.3000.1.5.1.9', 'Return receiver path B optical input power HI limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRePowerBLO', '.1.3.6.1.4.1.2000.1.3000.1.5.1.10', 'Return receiver path B optical input power LO limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRFdBB', '.1.3.6.1.4.1.2000.1.3000.1.5.1.11', 'Return receiver path B RF output level', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRFdBBHI', '.1.3.6.1.4.1.2000.1.3000.1.5.1.12', 'Return receiver path B RF output level HI limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRFdBBLO', '.1.3.6.1.4.1.2000.1.3000.1.5.1.13', 'Return receiver path B RF output level LO limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRePowerC', '.1.3.6.1.4.1.2000.1.3000.1.5.1.14', 'Return receiver path C optical input power', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRePowerCHI', '.1.3.6.1.4.1.2000.1.3000.1.5.1.15', 'Return receiver path C optical input power HI limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRePowerCLO', '.1.3.6.1.4.1.2000.1.3000.1.5.1.16', 'Return receiver path C optical input power LO limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRFdBC', '.1.3.6.1.4.1.2000.1.3000.1.5.1.17', 'Return receiver path C RF output level', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRFdBCHI', '.1.3.6.1.4.1.2000.1.3000.1.5.1.18', 'Return receiver path C RF output level HI limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRFdBCLO', '.1.3.6.1.4.1.2000.1.3000.1.5.1.19', 'Return receiver path C RF output level LO limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRePowerD', '.1.3.6.1.4.1.2000.1.3000.1.5.1.20', 'Return receiver path D optical input power', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRePowerDHI', '.1.3.6.1.4.1.2000.1.3000.1.5.1.21', 'Return receiver path D optical input power HI limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRePowerDLO', '.1.3.6.1.4.1.2000.1.3000.1.5.1.22', 'Return receiver path D optical input power LO limit', 1, 0.1, 'F1', 'dBm'),
('wos3kReReceiverRFdBD', '.1.3.6.1.4.1.2000.1.3000.1.5.1.23', 'Return receiver path D RF output level', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRFdBDHI', '.1.3.6.1.4.1.2000.1.3000.1.5.1.24', 'Return receiver path D RF output level HI limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverRFdBDLO', '.1.3.6.1.4.1.2000.1.3000.1.5.1.25', 'Return receiver path D RF output level LO limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kReReceiverATTA', '.1.3.6.1.4.1.2000.1.3000.1.5.1.26', 'Return receiver path A MGC attenuation', 1, 1, 'F0', 'dB'),
('wos3kReReceiverATTB', '.1.3.6.1.4.1.2000.1.3000.1.5.1.27', 'Return receiver path B MGC attenuation', 1, 1, 'F0', 'dB'),
('wos3kReReceiverATTC', '.1.3.6.1.4.1.2000.1.3000.1.5.1.28', 'Return receiver path C MGC attenuation', 1, 1, 'F0', 'dB'),
('wos3kReReceiverATTD', '.1.3.6.1.4.1.2000.1.3000.1.5.1.29', 'Return receiver path D MGC attenuation', 1, 1, 'F0', 'dB'),
('wos3kReReceiverAGCENA', '.1.3.6.1.4.1.2000.1.3000.1.5.1.30', 'Return receiver path A AGC switch', 0, 1, '', ''),
('wos3kReReceiverAGCENB', '.1.3.6.1.4.1.2000.1.3000.1.5.1.31', 'Return receiver path B AGC switch', 0, 1, '', ''),
('wos3kReReceiverAGCENC', '.1.3.6.1.4.1.2000.1.3000.1.5.1.32', 'Return receiver path C AGC switch', 0, 1, '', ''),
('wos3kReReceiverAGCEND', '.1.3.6.1.4.1.2000.1.3000.1.5.1.33', 'Return receiver path D AGC switch', 0, 1, '', ''),
('wos3kReReceiverChannelNo', '.1.3.6.1.4.1.2000.1.3000.1.5.1.34', 'Return receiver channel count', 0, 1, '', ''),
('wos3kReReceiverChannelNoLO', '.1.3.6.1.4.1.2000.1.3000.1.5.1.35', 'Return receiver channel count minimum', 0, 1, '', ''),
('wos3kReReceiverChannelNoHI', '.1.3.6.1.4.1.2000.1.3000.1.5.1.36', 'Return receiver channel count maximum', 0, 1, '', ''),
('wos3kReReceiverCPUTep', '.1.3.6.1.4.1.2000.1.3000.1.5.1.37', 'Return receiver CPU temperature', 1, 0.1, 'F1', '℃'),
('wos3kReReceiverTotalTime', '.1.3.6.1.4.1.2000.1.3000.1.5.1.38', 'Return receiver running time', 1, 0.5, 'F1', 'Hours'),
('wos3kReReceiverVersion', '.1.3.6.1.4.1.2000.1.3000.1.5.1.39', 'Return receiver software version', 1, 0.01, 'F1', ''),
('wos3kReReceiverAGCMAX', '.1.3.6.1.4.1.2000.1.3000.1.5.1.40', 'Return receiver AGC attenuation maximum', 1, 1, 'F0', 'dB'),
('wos3kReReceiverAGCMIN', '.1.3.6.1.4.1.2000.1.3000.1.5.1.41', 'Return receiver AGC attenuation minimum', 1, 1, 'F0', 'dB');

-- WOS3000 table 6: Optical switch modules (instance = slot; column 1 is the slot)
INSERT INTO ParmsTable (ParamMibLabel, ParamMibOID, ParamDispText, IsFormatEnable, FormatCoff, FormatText, FormatUnit) VALUES
('wos3kOpSwitcherPowerA', '.1.3.6.1.4.1.2000.1.3000.1.6.1.2', 'Optical switch channel A input level', 1, 0.1, 'F1', 'dBm'),
('wos3kOpSwitcherPowerAHI', '.1.3.6.1.4.1.2000.1.3000.1.6.1.3', 'Optical switch channel A input level HI limit', 1, 0.1, 'F1', 'dBm'),
('wos3kOpSwitcherPowerALO', '.1.3.6.1.4.1.2000.1.3000.1.6.1.4', 'Optical switch channel A input level LO limit', 1, 0.1, 'F1', 'dBm'),
('wos3kOpSwitcherPowerB', '.1.3.6.1.4.1.2000.1.3000.1.6.1.5', 'Optical switch channel B input level', 1, 0.1, 'F1', 'dBm'),
('wos3kOpSwitcherPowerBHI', '.1.3.6.1.4.1.2000.1.3000.1.6.1.6', 'Optical switch channel B input level HI limit', 1, 0.1, 'F1', 'dBm'),
('wos3kOpSwitcherPowerBLO', '.1.3.6.1.4.1.2000.1.3000.1.6.1.7', 'Optical switch channel B input level LO limit', 1, 0.1, 'F1', 'dBm'),
('wos3kOpSwitcherComPower', '.1.3.6.1.4.1.2000.1.3000.1.6.1.8', 'Optical switch switching level', 1, 0.1, 'F1', 'dBm'),
('wos3kOpSwitcherComPowerMAX', '.1.3.6.1.4.1.2000.1.3000.1.6.1.9', 'Optical switch switching level maximum', 1, 0.1, 'F1', 'dBm'),
('wos3kOpSwitcherComPowerMIN', '.1.3.6.1.4.1.2000.1.3000.1.6.1.10', 'Optical switch switching level minimum', 1, 0.1, 'F1', 'dBm'),
('wos3kOpSwitcherCtrMode', '.1.3.6.1.4.1.2000.1.3000.1.6.1.11', 'Optical switch control mode', 0, 1, '', ''),
('wos3kOpSwitcherCurChan', '.1.3.6.1.4.1.2000.1.3000.1.6.1.12', 'Optical switch current channel', 0, 1, '', ''),
('wos3kOpSwitcherCPUTep', '.1.3.6.1.4.1.2000.1.3000.1.6.1.13', 'Optical switch CPU temperature', 1, 0.1, 'F1', '℃'),
('wos3kOpSwitcherTotalTime', '.1.3.6.1.4.1.2000.1.3000.1.6.1.14', 'Optical switch running time', 1, 0.5, 'F1', 'Hours'),
('wos3kOpSwitcherVersion', '.1.3.6.1.4.1.2000.1.3000.1.6.1.15', 'Optical switch software version', 1, 0.01, 'F1', ''),
('wos3kOpSwitcherWaveLength', '.1.3.6.1.4.1.2000.1.3000.1.6.1.16', 'Optical switch wavelength', 0, 1, '', '');

-- WOS3000 table 7: RF switch modules (instance = slot; column 1 is the slot)
INSERT INTO ParmsTable (ParamMibLabel, ParamMibOID, ParamDispText, IsFormatEnable, FormatCoff, FormatText, FormatUnit) VALUES
('wos3kRFSwitcherPowerA', '.1.3.6.1.4.1.2000.1.3000.1.7.1.2', 'RF switch channel A input level', 1, 0.1, 'F1', 'dBuV'),
('wos3kRFSwitcherPowerAHI', '.1.3.6.1.4.1.2000.1.3000.1.7.1.3', 'RF switch channel A input level HI limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kRFSwitcherPowerALO', '.1.3.6.1.4.1.2000.1.3000.1.7.1.4', 'RF switch channel A input level LO limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kRFSwitcherPowerB', '.1.3.6.1.4.1.2000.1.3000.1.7.1.5', 'RF switch channel B input level', 1, 0.1, 'F1', 'dBuV'),
('wos3kRFSwitcherPowerBHI', '.1.3.6.1.4.1.2000.1.3000.1.7.1.6', 'RF switch channel B input level HI limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kRFSwitcherPowerBLO', '.1.3.6.1.4.1.2000.1.3000.1.7.1.7', 'RF switch channel B input level LO limit', 1, 0.1, 'F1', 'dBuV'),
('wos3kRFSwitcherComPower', '.1.3.6.1.4.1.2000.1.3000.1.7.1.8', 'RF switch switching level', 1, 0.1, 'F1', 'dBuV'),
('wos3kRFSwitcherComPowerMAX', '.1.3.6.1.4.1.2000.1.3000.1.7.1.9', 'RF switch switching level maximum', 1, 0.1, 'F1', 'dBuV'),
('wos3kRFSwitcherComPowerMIN', '.1.3.6.1.4.1.2000.1.3000.1.7.1.10', 'RF switch switching level minimum', 1, 0.1, 'F1', 'dBuV'),
('wos3kRFSwitcherCtrMode', '.1.3.6.1.4.1.2000.1.3000.1.7.1.11', 'RF switch control mode', 0, 1, '', ''),
('wos3kRFSwitcherCurChan', '.1.3.6.1.4.1.2000.1.3000.1.7.1.12', 'RF switch current channel', 0, 1, '', ''),
('wos3kRFSwitcherCPUTep', '.1.3.6.1.4.1.2000.1.3000.1.7.1.13', 'RF switch CPU temperature', 1, 0.1, 'F1', '℃'),
('wos3kRFSwitcherTotalTime', '.1.3.6.1.4.1.2000.1.3000.1.7.1.14', 'RF switch running time', 1, 0.5, 'F1', 'Hours'),
('wos3kRFSwitcherVersion', '.1.3.6.1.4.1.2000.1.3000.1.7.1.15', 'RF switch software version', 1, 0.01, 'F1', ''),
('wos3kRFSwitcherChannel', '.1.3.6.1.4.1.2000.1.3000.1.7.1.16', 'RF switch channel count', 0, 1, '', ''),
('wos3kRFSwitcherChannelMAX', '.1.3.6.1.4.1.2000.1.3000.1.7.1.17', 'RF switch channel count maximum', 0, 1, '', ''),
('wos3kRFSwitcherChannelMIN', '.1.3.6.1.4.1.2000.1.3000.1.7.1.18', 'RF switch channel count minimum', 0, 1, '', '');

-- HFC analog parameters named by alarm traps (NSCRTV MIB modules)
INSERT INTO ParmsTable (ParamMibLabel, ParamMibOID, ParamDispText, IsFormatEnable, FormatCoff, FormatText, FormatUnit) VALUES
('commonInternalTemperature', '.1.3.6.1.4.1.17409.1.3.1.13', 'Internal temperature', 1, 1, 'F0', '℃'),
('otdDriveLevel', '.1.3.6.1.4.1.17409.1.6.3.1.4', 'Transmitter drive level', 1, 0.1, 'F1', 'dBuV'),
('otdInputRFLevel', '.1.3.6.1.4.1.17409.1.6.3.1.5', 'Transmitter RF input level', 1, 0.1, 'F1', 'dBuV'),
('otdInputRFAttenuation', '.1.3.6.1.4.1.17409.1.6.3.1.7', 'Transmitter RF attenuation', 1, 0.1, 'F1', 'dB'),
('otdLaserTemp', '.1.3.6.1.4.1.17409.1.6.3.1.8', 'Transmitter laser temperature', 1, 0.1, 'F1', '℃'),
('otdLaserCurrent', '.1.3.6.1.4.1.17409.1.6.3.1.9', 'Transmitter laser bias current', 1, 0.1, 'F1', 'mA'),
('otdOpicalOutputPower', '.1.3.6.1.4.1.17409.1.6.3.1.10', 'Transmitter optical output power', 1, 0.1, 'F1', 'mW'),
('otdTecCurrent', '.1.3.6.1.4.1.17409.1.6.3.1.11', 'Transmitter TEC current', 1, 0.01, 'F2', 'A'),
('otdFansSpeed', '.1.3.6.1.4.1.17409.1.6.5.1.3', 'Transmitter fan speed', 1, 1, 'F0', 'rpm'),
('otdDCPowerVoltage', '.1.3.6.1.4.1.17409.1.6.8.1.2', 'Transmitter supply voltage', 1, 0.1, 'F1', 'V'),
('otdDCPowerCurrent', '.1.3.6.1.4.1.17409.1.6.8.1.3', 'Transmitter supply current', 1, 0.01, 'F2', 'A'),
('oaOutputOpticalPower', '.1.3.6.1.4.1.17409.1.11.2', 'Optical amplifier output optical power', 1, 0.1, 'F1', 'dBm'),
('oaInputOpticalPower', '.1.3.6.1.4.1.17409.1.11.3', 'Optical amplifier input optical power', 1, 0.1, 'F1', 'dBm'),
('oaPumpBIAS', '.1.3.6.1.4.1.17409.1.11.4.1.2', 'Optical amplifier pump bias current', 1, 1, 'F0', 'mA'),
('oaPumpTEC', '.1.3.6.1.4.1.17409.1.11.4.1.3', 'Optical amplifier pump TEC current', 1, 0.01, 'F2', 'A'),
('oaPumpTemp', '.1.3.6.1.4.1.17409.1.11.4.1.4', 'Optical amplifier pump temperature', 1, 0.1, 'F1', '℃'),
('oaDCPowerVoltage', '.1.3.6.1.4.1.17409.1.11.7.1.2', 'Optical amplifier supply voltage', 1, 0.1, 'F1', 'V'),
('oaDCPowerCurrent', '.1.3.6.1.4.1.17409.1.11.7.1.3', 'Optical amplifier supply current', 1, 0.01, 'F2', 'A');
