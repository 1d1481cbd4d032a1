using System;

namespace ObvaVex.Targeting
{
  /// <summary>
  ///  Set of bit flags: all the meta parameters in a single value.
  /// </summary>
  [Flags]
  public enum ParameterAttributes : uint
  {
    None = 0,
    /// <summary>
    /// This parameter is the date trigger
    /// and it has a date attribute too.
    /// </summary>
    DateTrigger = 0x00000001,
    /// <summary>
    /// This parameter is the date set,
    /// and it has a date attribute too.
    /// </summary>
    DateSet = 0x00000002,
    DateTimeZone = 0x00000004,
    /// <summary>
    /// This parameter is a System parameter
    /// and it's not configurable from a UI.
    /// </summary>
    System = 0x00000008,
    /// <summary>
    /// The value of this parameter is a password
    /// that it must be inputted from a UI.
    /// </summary>
    Password = 0x00000010,
    /// <summary>
    /// This parameter is resets device alarms
    /// </summary>
    AlarmMasterReset = 0x00000020,
    /// <summary>
    /// This parameter is an alarm code, and has been configured from application, not be recomputed from device
    /// </summary>
    AlarmCode = 0x00000040,
    /// <summary>
    /// This parameter is an alarm status, and must be recomputed
    /// </summary>
    AlarmStatus = 0x00000080,
    /// <summary>
    /// This parameter allows to compute timestamp
    /// </summary>
    AlarmTimestamp = 0x00000100,
    /// <summary>
    /// Alarm is retain  
    /// </summary>
    Retain = 0x00000200,
    /// <summary>
    /// Alarm is configurable
    /// </summary>
    Configurable = 0x00000400,
    /// <summary>
    /// Alarm is cloneable
    /// </summary>
    Cloneable = 0x00000800,
    /// <summary>
    /// Show graphic attribute
    /// </summary>
    Visibility = 0x00001000,
    /// <summary>
    /// This parameter is the date get,
    /// and it has a date attribute too.
    /// </summary>
    DateGet = 0x00002000,

    /// <summary>
    /// The value of this parameter is the master alimentation status (ON : alarm active, OFF : alarm no active)
    /// </summary>
    AlarmActive = 0x00004000,

    /// <summary>
    /// The value of this parameter is the raw value of the alarm (if one alarm is active, it could be useful to known if it's a standard alarm or not (for example, STD_ALARM))
    /// </summary>
    AlarmActiveCode = 0x00008000,

    /// <summary>
    /// This alarm parameter is alarm reset on datalog
    /// </summary>
    LogAlarmReset = 0x00010000,

    /// <summary>
    /// This parameter holds year and month of the device clock (with DayHourParameter and MinSecParameter)
    /// </summary>
    YearMonthParameter = 0x00020000,
    DayHourParameter = 0x00040000,
    MinSecParameter = 0x00080000,
    /// <summary>
    /// These parameters are never written to the device by the user
    /// </summary>
    ReadOnly = 0x00100000,
    Display = 0x00200000,
    StaticChange = 0x00400000,
    SilentlyEditable = 0x00800000,
    Action = 0x01000000,
    Event = 0x02000000,
    Calculed = 0x04000000,
    TimestampReadOnly = 0x08000000,
    /// <summary>
    /// This parameter can be written by a profile that gives write access
    /// </summary>
    Editable = 0x10000000,
    /// <summary>
    /// This parameter can be written by the advanced user only
    /// </summary>
    AdvPriberoUser = 0x20000000,
    /// <summary>
    /// The advanced user profile gives write access to this parameter
    /// </summary>
    Protected_MVadUserL1 = 0x40000000,
    /// <summary>
    /// The parameter comes from a memory layout of the new format
    /// </summary>
    NewFormat = 0x80000000,

    // other spellings of the attributes above
    ALARM = AlarmActive, Alarm = AlarmActive, ALARM_CODE = AlarmCode, LogAlarmAttribute = AlarmCode,
    ALARM_STATUS = AlarmStatus, StatusAlarmAttribute = AlarmStatus, ALARM_TIMESTAMP = AlarmTimestamp, TimeStampAlarmAttribute = AlarmTimestamp,
    ALARM_CLEAR = AlarmMasterReset, ClearAlarms = AlarmMasterReset, ResetAlarmsAttribute = AlarmMasterReset,
    ALARM_LOG_CLEAR = LogAlarmReset, ClearHistory = LogAlarmReset, WipeHistoryAttribute = LogAlarmReset,
    ConfigurationParameter = Configurable, WriteAccess = Configurable, CloningParameter = Cloneable,
    Writable = Editable, View = Display,
  }
}
