/*
 * Declares the shared data shapes for a Modbus driver that talks to LabVIEW: a table of register
 * names mapped to 16-bit numbers, and two link descriptions, one for a serial VISA port and one
 * for a TCP socket. A caller casts a RegisterNames member to ushort to get the register number it
 * stands for. The two structs hold only fields and no methods. Each field's Index attribute fixes
 * its position in the matching LabVIEW cluster, so those numbers, not the order of the source
 * lines, must line up with the cluster.
 */
namespace PeldaTia
{
	using System;
	using System.Runtime.CompilerServices;
	using NationalInstruments.LabVIEW.Interop;
	
	/// <summary>
	/// Backed by ushort, so every value fits a 16-bit register number. The 300 members run from 0
	/// through 299 with no gaps, each one above the member before it.
	/// </summary>
	public enum RegisterNames : ushort
	{
		/// <summary>
		/// No initializer, so it takes the default 0, and VERSION_NUMBER follows at 1.
		/// </summary>
		DEVICE_ID,
		VERSION_NUMBER,
		/// <summary>
		/// From here on every value is written out and equals its position. If a member were
		/// inserted here without a value, it would get 3 and silently share that number with
		/// BOOTLOADER_VERSION, since C# allows duplicate enum values.
		/// </summary>
		SYSTEM_STATUS=2,
		BOOTLOADER_VERSION=3,
		CURRENT_INPUT_VALUE=4,
		REMOTE_SENSOR_VALUE=5,
		REMOTE_SETPOINT_VALUE=6,
		INPUT_DIGITAL=7,
		CONTROL_SETPOINT=8,
		PEAK_VALUE=9,
		VALLEY_VALUE=10,
		PID_OUTPUT=11,
		CURRENT_INPUT_VALID=12,
		ALARM_STATE=13,
		RAMP_SOAK_STATE=14,
		OUTPUT_1_STATE=15,
		OUTPUT_2_STATE=16,
		OUTPUT_3_STATE=17,
		OUTPUT_4_STATE=18,
		DISPLAY_ALARM_CONTROL=19,
		RUN_MODE=20,
		FACTORY_RESET=21,
		LATCH_RESET=22,
		PID_AUTOTUNE_START=23,
		PID_AUTOTUNE_DONE=24,
		READING_DECIMAL_POSITION=25,
		DISPLAY_UNITS=26,
		DISPLAY_COLOR_NORMAL=27,
		DISPLAY_BRIGHTNESS=28,
		TIME_FORMAT=29,
		TCAL_TYPE=30,
		SET_ICE_POINT=31,
		SET_TCAL_1_POINT=32,
		SET_TCAL_2_POINT_LOW=33,
		SET_TCAL_2_POINT_HIGH=34,
		TCAL_ICE_POINT_OFFSET=35,
		TCAL_1_POINT_OFFSET=36,
		TCAL_2_POINT_OFFSET=37,
		TCAL_2_POINT_GAIN=38,
		RAMP_SOAK_MODE=39,
		RAMP_SOAK_PROFILE_SELECT=40,
		CURRENT_PROFILE=41,
		CURRENT_SEGMENT=42,
		SEGMENTS_PER_PROFILE=43,
		SOAK_ACTION=44,
		SOAK_LINK=45,
		TRACKING_TYPE=46,
		RAMP_EVENT=47,
		SOAK_EVENT=48,
		SOAK_PROCESS_VALUE=49,
		RAMP_TIME=50,
		SOAK_TIME=51,
		/// <summary>
		/// A separate member with value 52, apart from CONTROL_SETPOINT at 8. RAMP_SOAK_STATE2 and
		/// CURRENT_INPUT_VALUE2 below work the same way, so each suffixed name gives a different
		/// number.
		/// </summary>
		CONTROL_SETPOINT2=52,
		RAMP_SOAK_REMAINING_TIME=53,
		RAMP_SOAK_STATE2=54,
		CURRENT_INPUT_VALUE2=55,
		INPUT_SENSOR=56,
		TC_TYPE=57,
		RTD_WIRE=58,
		RTD_ACRV_OHM_TYPE=59,
		THERMISTOR_VALUE=60,
		PROCESS_RANGE=61,
		READING_FILTER_CONSTANT=62,
		PID_ADAPTIVE_CONTROL_ENABLE=63,
		PID_ACTION=64,
		PID_AUTOTUNE_TIMEOUT=65,
		PID_P_=66,
		PID_I_=67,
		PID_D_=68,
		PID_PERCENT_LOW=69,
		PID_PERCENT_HIGH=70,
		PID_MAX_RATE=71,
		PID___32STABILITY_TIMEOUT=72,
		PID___32STABILITY_RATE=73,
		SAFETY_DELAYED_POWER_ON_RUN=74,
		SAFETY_DELAYED_OPER_RUN=75,
		SAFETY_SETPOINT_LIMIT_LOW=76,
		SAFETY_SETPOINT_LIMIT_HIGH=77,
		LOOP_BREAK_ENABLE=78,
		LOOP_BREAK_TIME=79,
		OPEN_CIRCUIT_ENABLE=80,
		PASSWORD_INIT_ENABLE=81,
		PASSWORD_INIT=82,
		PASSWORD_PROGRAM_ENABLE=83,
		PASSWORD_PROGRAM=84,
		SETPOINT_1_MODE=85,
		SETPOINT_1=86,
		SETPOINT_2_MODE=87,
		ABSOLUTE_SETPOINT_2=88,
		DEVIATION_SETPOINT_2=89,
		/// <summary>
		/// Five groups of nine members share one layout, so the same field in the next group is 9
		/// higher. For example, MANUAL_LIVE is 90, 99, 108, 117 and 126.
		/// </summary>
		DB_4_20_MANUAL_LIVE=90,
		DB_4_20_MANUAL_READING_1=91,
		DB_4_20_MANUAL_INPUT_1=92,
		DB_4_20_MANUAL_READING_2=93,
		DB_4_20_MANUAL_INPUT_2=94,
		DB_4_20_LIVE_READING_1=95,
		DB_4_20_LIVE_INPUT_1=96,
		DB_4_20_LIVE_READING_2=97,
		DB_4_20_LIVE_INPUT_2=98,
		DB_0_24_MANUAL_LIVE=99,
		DB_0_24_MANUAL_READING_1=100,
		DB_0_24_MANUAL_INPUT_1=101,
		DB_0_24_MANUAL_READING_2=102,
		DB_0_24_MANUAL_INPUT_2=103,
		DB_0_24_LIVE_READING_1=104,
		DB_0_24_LIVE_INPUT_1=105,
		DB_0_24_LIVE_READING_2=106,
		DB_0_24_LIVE_INPUT_2=107,
		DB_10_MANUAL_LIVE=108,
		DB_10_MANUAL_READING_1=109,
		DB_10_MANUAL_INPUT_1=110,
		DB_10_MANUAL_READING_2=111,
		DB_10_MANUAL_INPUT_2=112,
		DB_10_LIVE_READING_1=113,
		DB_10_LIVE_INPUT_1=114,
		DB_10_LIVE_READING_2=115,
		DB_10_LIVE_INPUT_2=116,
		DB_1_MANUAL_LIVE=117,
		DB_1_MANUAL_READING_1=118,
		DB_1_MANUAL_INPUT_1=119,
		DB_1_MANUAL_READING_2=120,
		DB_1_MANUAL_INPUT_2=121,
		DB_1_LIVE_READING_1=122,
		DB_1_LIVE_INPUT_1=123,
		DB_1_LIVE_READING_2=124,
		DB_1_LIVE_INPUT_2=125,
		DB_POINT_1_MANUAL_LIVE=126,
		DB_POINT_1_MANUAL_READING_1=127,
		DB_POINT_1_MANUAL_INPUT_1=128,
		DB_POINT_1_MANUAL_READING_2=129,
		DB_POINT_1_MANUAL_INPUT_2=130,
		DB_POINT_1_LIVE_READING_1=131,
		DB_POINT_1_LIVE_INPUT_1=132,
		DB_POINT_1_LIVE_READING_2=133,
		DB_POINT_1_LIVE_INPUT_2=134,
		/// <summary>
		/// The four groups that follow each have four members in the same order, so SETPOINT_MIN
		/// steps by 4: 137, 141, 145, 149.
		/// </summary>
		RSP_PROCESS_RANGE=135,
		RSP_ENABLE=136,
		RSP_4_20_SETPOINT_MIN=137,
		RSP_4_20_INPUT_MIN=138,
		RSP_4_20_SETPPOINT_MAX=139,
		RSP_4_20_INPUT_MAX=140,
		RSP_0_24_SETPOINT_MIN=141,
		RSP_0_24_INPUT_MIN=142,
		RSP_0_24_SETPOINT_MAX=143,
		RSP_0_24_INPUT_MAX=144,
		RSP_0_10_SETPOINT_MIN=145,
		RSP_0_10_INPUT_MIN=146,
		RSP_0_10_SETPOINT_MAX=147,
		RSP_0_10_INPUT_MAX=148,
		RSP_0_1_SETPOINT_MIN=149,
		RSP_0_1_INPUT_MIN=150,
		RSP_0_1_SETPOINT_MAX=151,
		RSP_0_1_INPUT_MAX=152,
		/// <summary>
		/// Each output has eleven members in the same order, so OUTPUT_n_HW_TYPE is 153 + 11 × (n −
		/// 1): 153, 164, 175, 186.
		/// </summary>
		OUTPUT_1_HW_TYPE=153,
		OUTPUT_1_MODE=154,
		OUTPUT_1_ON_OFF_ACTION=155,
		OUTPUT_1_SETPOINT=156,
		OUTPUT_1_PULSE_LENGTH=157,
		OUTPUT_1_ON_OFF_DEADBAND=158,
		OUTPUT_1_OUTPUT_RANGE=159,
		OUTPUT_1_RETRAN_READING_1=160,
		OUTPUT_1_RETRAN_OUTPUT_1=161,
		OUTPUT_1_RETRAN_READING_2=162,
		OUTPUT_1_RETRAN_OUTPUT_2=163,
		OUTPUT_2_HW_TYPE=164,
		OUTPUT_2_MODE=165,
		OUTPUT_2_ON_OFF_ACTION=166,
		OUTPUT_2_SETPOINT=167,
		OUTPUT_2_PULSE_LENGTH=168,
		OUTPUT_2_ON_OFF_DEADBAND=169,
		OUTPUT_2_OUTPUT_RANGE=170,
		OUTPUT_2_RETRAN_READING_1=171,
		OUTPUT_2_RETRAN_OUTPUT_1=172,
		OUTPUT_2_RETRAN_READING_2=173,
		OUTPUT_2_RETRAN_OUTPUT_2=174,
		OUTPUT_3_HW_TYPE=175,
		OUTPUT_3_MODE=176,
		OUTPUT_3_ON_OFF_ACTION=177,
		OUTPUT_3_SETPOINT=178,
		OUTPUT_3_PULSE_LENGTH=179,
		OUTPUT_3_ON_OFF_DEADBAND=180,
		OUTPUT_3_OUTPUT_RANGE=181,
		OUTPUT_3_RETRAN_READING_1=182,
		OUTPUT_3_RETRAN_OUTPUT_1=183,
		OUTPUT_3_RETRAN_READING_2=184,
		OUTPUT_3_RETRAN_OUTPUT_2=185,
		OUTPUT_4_HW_TYPE=186,
		OUTPUT_4_MODE=187,
		OUTPUT_4_ON_OFF_ACTION=188,
		OUTPUT_4_SETPOINT=189,
		OUTPUT_4_PULSE_LENGTH=190,
		OUTPUT_4_ON_OFF_DEADBAND=191,
		OUTPUT_4_OUTPUT_RANGE=192,
		OUTPUT_4_RETRAN_READING_1=193,
		OUTPUT_4_RETRAN_OUTPUT_1=194,
		OUTPUT_4_RETRAN_READING_2=195,
		OUTPUT_4_RETRAN_OUTPUT_28=196,
		/// <summary>
		/// Value 197, distinct from ALARM_STATE at 13. Each alarm group has fifteen members
		/// starting with its state, so ALARM_1_TYPE is 198 and ALARM_2_TYPE is 213.
		/// </summary>
		ALARM_STATE2=197,
		ALARM_1_TYPE=198,
		ALARM_1_MODE=199,
		ALARM_1_DISPLAY_COLOR=200,
		ALARM_1_HIGH_HIGH_MODE=201,
		ALARM_1_LATCH_TYPE=202,
		ALARM_1_CONTACT_CLOSURE_TYPE=203,
		ALARM_1_POWER_ON_STATE=204,
		ABSOLUTE_ALARM_1_LOW=205,
		ABSOLUTE_ALARM_1_HIGH=206,
		DEVIATION_ALARM_1_LOW=207,
		DEVIATION_ALARM_1_HIGH=208,
		ALARM_1_HIGH_HIGH_OFFSET=209,
		ALARM_1_ON_DELAY=210,
		ALARM_1_OFF_DELAY=211,
		ALARM_STATE3=212,
		ALARM_2_TYPE=213,
		ALARM_2_MODE=214,
		ALARM_2_DISPLAY_COLOR=215,
		ALARM_2_HIGH_HIGH_MODE=216,
		ALARM_2_LATCH_TYPE=217,
		ALARM_2_CONTACT_CLOSURE_TYPE=218,
		ALARM_2_POWER_ON_STATE=219,
		ABSOLUTE_ALARM_2_LOW=220,
		ABSOLUTE_ALARM_2_HIGH=221,
		DEVIATION_ALARM_2_LOW=222,
		DEVIATION_ALARM_2_HIGH=223,
		ALARM_2_HIGH_HIGH_OFFSET=224,
		ALARM_2_ON_DELAY=225,
		ALARM_2_OFF_DELAY=226,
		EXCITATION_VOLTAGE=227,
		DB_ANNUNCIATOR_STATE=228,
		DB_ANNUNCIATOR_1_MODE=229,
		DB_ANNUNCIATOR_STATE2=230,
		DB_ANNUNCIATOR_2_MODE=231,
		/// <summary>
		/// USB, ETH and SERIAL start 15 apart, at 232, 247 and 262. The offset of 15 does not hold
		/// for SEPARATION_CHAR and LINE_FEED, because USB lists them in the other order: 242 and
		/// 243 here, against 258 and 257 for ETH.
		/// </summary>
		USB_PROTOCOL=232,
		USB_RECOGNITION_CHARACTER=233,
		USB_DATA_FLOW=234,
		USB_ECHO_MODE=235,
		USB_CONTINUOUS_DATA_PERIOD=236,
		USB_DATA_FORMAT_STATUS=237,
		USB_DATA_FORMAT_READING=238,
		USB_DATA_FORMAT_PEAK=239,
		USB_DATA_FORMAT_VALLEY=240,
		USB_DATA_FORMAT_UNIT=241,
		USB_SEPARATION_CHAR=242,
		USB_LINE_FEED=243,
		USB_DEVICE_ADDRESS=244,
		USB_MODBUS_MODE=245,
		USB_MODBUS_EOL=246,
		ETH_PROTOCOL=247,
		ETH_RECOGNITION_CHARACTER=248,
		ETH_DATA_FLOW=249,
		ETH_ECHO_MODE=250,
		ETH_CONTINUOUS_DATA_PERIO=251,
		ETH_DATA_FORMAT_STATUS=252,
		ETH_DATA_FORMAT_READING=253,
		ETH_DATA_FORMAT_PEAK=254,
		ETH_DATA_FORMAT_VALLEY=255,
		ETH_DATA_FORMAT_UNIT=256,
		ETH_LINE_FEED=257,
		ETH_SEPARATION_CHAR=258,
		ETH_DEVICE_ADDRESS=259,
		ETH_MODBUS_MODE=260,
		ETH_MODBUS_EOF=261,
		SERIAL_PROTOCOL=262,
		SERIAL_RECOGNITION_CHARAC=263,
		SERIAL_DATA_FLOW=264,
		SERIAL_ECHO_MODE=265,
		SERIAL_CONTINUOUS_DATA_PE=266,
		SERIAL_DATA_FORMAT_STATUS=267,
		SERIAL_DATA_FORMAT_READIN=268,
		SERIAL_DATA_FORMAT_PEAK=269,
		SERIAL_DATA_FORMAT_VALLEY=270,
		SERIAL_DATA_FORMAT_UNIT=271,
		SERIAL_LINE_FEED=272,
		SERIAL_SEPARATION_CHAR=273,
		SERIAL_DEVICE_ADDRESS=274,
		SERIAL_MODBUS_MODE=275,
		SERIAL_MODBUS_EOF=276,
		/// <summary>
		/// These five members exist only in the SERIAL group, so it runs to 281 instead of 276.
		/// </summary>
		SERIAL_232_485=277,
		SERIAL_BAUD_RATE=278,
		SERIAL_PARITY=279,
		SERIAL_DATABITS=280,
		SERIAL_STOPBITS=281,
		/// <summary>
		/// Two nine-member groups with the same layout, so each AUX member is 9 above its
		/// main-input counterpart, for example SIM_INPUT_C3 at 290 and SIM_AUX_INPUT_C3 at 299.
		/// </summary>
		SIM_INPUT_MODE=282,
		SIM_INPUT_RATE=283,
		SIM_INPUT_ADJ=284,
		SIM_INPUT_MAX=285,
		SIM_INPUT_MIN=286,
		SIM_INPUT_C0=287,
		SIM_INPUT_C1=288,
		SIM_INPUT_C2=289,
		SIM_INPUT_C3=290,
		SIM_AUX_INPUT_MODE=291,
		SIM_AUX_INPUT_RATE=292,
		SIM_AUX_INPUT_ADJ=293,
		SIM_AUX_INPUT_MAX=294,
		SIM_AUX_INPUT_MIN=295,
		SIM_AUX_INPUT_C0=296,
		SIM_AUX_INPUT_C1=297,
		SIM_AUX_INPUT_C2=298,
		SIM_AUX_INPUT_C3=299
	}

	/// <summary>
	/// Settings for one serial link: the VISA resource to open, the line parameters and the slave
	/// address. The fields carry cluster positions 0 to 6.
	/// </summary>
	public struct SerHandle
	{
		[NationalInstruments.LabVIEW.Interop.Index(0)]
		public string vISAResourceName;
		[NationalInstruments.LabVIEW.Interop.Index(1)]
		public LVEnum_1 mode;
		[NationalInstruments.LabVIEW.Interop.Index(2)]
		public uint timeout;
		[NationalInstruments.LabVIEW.Interop.Index(3)]
		public LVEnum_2 flowControl;
		[NationalInstruments.LabVIEW.Interop.Index(4)]
		public LVEnum_3 parity;
		[NationalInstruments.LabVIEW.Interop.Index(5)]
		public uint baudRate;
		/// <summary>
		/// A byte, so the address is limited to 0–255.
		/// </summary>
		[NationalInstruments.LabVIEW.Interop.Index(6)]
		public byte slaveAddress;
	}


	/// <summary>
	/// Settings for one TCP link: the remote address, port and timeout, a header value, and a
	/// connection number. The fields carry cluster positions 0 to 4.
	/// </summary>
	public struct TcpHandle
	{
		[NationalInstruments.LabVIEW.Interop.Index(0)]
		public string remoteIPAddress;
		/// <summary>
		/// A ushort covers the whole TCP port range, 0 to 65535.
		/// </summary>
		[NationalInstruments.LabVIEW.Interop.Index(1)]
		public ushort remotePort;
		[NationalInstruments.LabVIEW.Interop.Index(2)]
		public uint timeout_ms;
		/// <summary>
		/// The header value travels inside the handle as cluster element 3, so it is passed
		/// wherever the handle goes.
		/// </summary>
		[NationalInstruments.LabVIEW.Interop.Index(3)]
		public MBAP_Header mBAP_Header;
		[NationalInstruments.LabVIEW.Interop.Index(4)]
		public uint connectionID;
	}
}
