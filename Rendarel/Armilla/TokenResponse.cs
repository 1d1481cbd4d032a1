/*
 * Data shapes that Json.NET fills from the service's JSON replies through their [JsonConstructor]
 * constructors. Json.NET matches constructor parameter names to JSON keys without regard to case,
 * so the parameter names fix the expected keys; for example, Device reads "serial_address" into
 * SerialAddress. A key missing from the JSON gives its parameter the type's default: null for
 * references and nullables, and false for bool. CustomResponse<T> wraps list replies as a size
 * plus a resources array of one of these shapes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rendarel.Armilla
{
    /// <summary>
    /// Binds the reply's "jwt" key and exposes it as Token.
    /// </summary>
    public class TokenResponse
    {
        public string Token => tokenValue;
        string tokenValue;

        [JsonConstructor]
        public TokenResponse(string jwt)
        {
            this.tokenValue = jwt;
        }
    }

    public class UserResponse
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public string Langs { get; set; }

        public int Profile { get; set; }

        public string[] Group { get; set; }

        public object Groupview { get; set; }

        /// <summary>
        /// Maps each key to an array of strings, taken as sent.
        /// </summary>
        public Dictionary<string, string[]> Profiles { get; set; }

        [JsonConstructor]
        public UserResponse(string id, string name, string surname, string langs, int profile, string[] group, object groupview, Dictionary<string, string[]> profiles)
        {
            Id = id;
            Name = name;
            Surname = surname;
            Langs = langs;
            Profile = profile;
            Group = group;
            Groupview = groupview;
            Profiles = profiles;
        }
    }

    /// <summary>
    /// Missing or null resources become an empty array, so Resources is never null. Size is taken
    /// from the JSON as given and is not checked against Resources.Length.
    /// </summary>
    public class CustomResponse<T>
    {
        public int Size => sizeValue;
        int sizeValue;

        public T[] Resources => resourcesValue;
        T[] resourcesValue;

        [JsonConstructor]
        public CustomResponse(int size, T[] resources)
        {
            this.sizeValue = size;
            this.resourcesValue = resources ?? new T[0];
        }
    }

    /// <summary>
    /// Binds "descr" into Descriptions. Latitude and Longitude stay null when the keys are absent
    /// or null.
    /// </summary>
    public class Plant
    {
        public Dictionary<string, string> Descriptions => descrValue;
        Dictionary<string, string> descrValue;

        public string TimeZone => timezoneValue;
        string timezoneValue;

        public double? Latitude => latitudeValue;
        double? latitudeValue;

        public double? Longitude => longitudeValue;
        double? longitudeValue;

        public string ID => idValue;
        string idValue;

        [JsonConstructor]
        public Plant(Dictionary<string, string> descr, string timezone, double? latitude, double? longitude, string id)
        {
            idValue = id;
            descrValue = descr;
            timezoneValue = timezone;
            latitudeValue = latitude;
            longitudeValue = longitude;
        }
    }

    public class SimplePlant
    {
        public string Code => codeValue;
        string codeValue;

        [JsonConstructor]
        public SimplePlant(string code)
        {
            codeValue = code;
        }
    }

    /// <summary>
    /// Binds snake_case keys such as "is_pco", "oem_id", "mac_code" and "ov_mac_code" to the
    /// matching properties.
    /// </summary>
    public class Device
    {
        public Dictionary<string, string> Descriptions => descrValue;
        Dictionary<string, string> descrValue;

        public string SerialAddress => serialAddressValue;
        string serialAddressValue;

        public string ID => idValue;
        string idValue;

        public bool IsPco => iscoValue;
        bool iscoValue;

        public bool ConnectionStatus => connectionStatusValue;
        /// <summary>
        /// The constructor always overwrites this initializer. A reply without connection_status
        /// therefore yields false, not true.
        /// </summary>
        bool connectionStatusValue = true;

        public string OemId => oemIdValue;
        string oemIdValue;

        public string OvOemId => ovOemIdValue;
        string ovOemIdValue;

        public string MachineCode => machineCodeValue;
        string machineCodeValue;

        public string OvMachineCode => ovMachineCodeValue;
        string ovMachineCodeValue;


        [JsonConstructor]
        public Device(string id, Dictionary<string, string> descr, string serial_address, bool connection_status, bool is_pco, string oem_id, string ov_oem_id, string mac_code, string ov_mac_code)
        {
            idValue = id;
            descrValue = descr;
            serialAddressValue = serial_address;
            connectionStatusValue = connection_status;
            iscoValue = is_pco;
            oemIdValue = oem_id;
            ovOemIdValue = ov_oem_id;
            machineCodeValue = mac_code;
            ovMachineCodeValue = ov_mac_code;
        }
    }

    public class SimpleDevice
    {
        public ulong ID { get; set; }
        public string Name { get; set; }
        public string Tenant { get; set; }
        /// <summary>
        /// Null when "latest_insert" is absent or null in the reply.
        /// </summary>
        public DateTime? Latest_insert { get; set; }

        [JsonConstructor]
        public SimpleDevice(ulong id, string name, string tenant,  DateTime? latest_insert)
        {
            ID = id;
            Name = name;
            Tenant = tenant;
            Latest_insert = latest_insert;
        }
    }

    /// <summary>
    /// Binds "ismain" into IsMain and "descr" into Descriptions. Only ID has a setter.
    /// </summary>
    public class Model
    {
        public string ID { get; set; }

        public string Code => codeValue;
        string codeValue;

        public bool IsMain => ismainValue;
        bool ismainValue;

        public Dictionary<string, string> Descriptions => descrValue;
        Dictionary<string, string> descrValue;

        [JsonConstructor]
        public Model(string id, string code, bool ismain, Dictionary<string, string> descr)
        {
            ID = id;
            codeValue = code;
            ismainValue = ismain;
            descrValue = descr;
        }
    }

    /// <summary>
    /// Describes a metric's definition. It is unrelated to the code/value pair that ArmillaManager
    /// defines under the same name.
    /// </summary>
    public class Metric
    {
        public string ID => idValue;
        string idValue;

        public bool IsDeprecated => isDeprecatedValue;
        bool isDeprecatedValue;

        public string UM => umValue;
        string umValue;

        public bool IsAlarm => isAlarmValue;
        bool isAlarmValue;

        public DType Type => typeValue;
        DType typeValue;

        public double? Max => maxValue;
        double? maxValue;

        public double? Min => minValue;
        double? minValue;

        public int? Decimals => decimalsValue;
        int? decimalsValue;

        public bool ReadOnly => readOnlyValue;
        bool readOnlyValue;

        public Dictionary<string, string> Descriptions => descrValue;
        Dictionary<string, string> descrValue;

        [JsonConstructor]
        public Metric(string id, bool isdeprecated, string um, bool isalarm, DType type, double? max, double? min, int? decimals, bool? iswriteable, Dictionary<string, string> descr)
        {
            idValue = id;
            isDeprecatedValue = isdeprecated;
            umValue = um;
            isAlarmValue = isalarm;
            typeValue = type;
            maxValue = max;
            minValue = min;
            decimalsValue = decimals;
            // iswriteable is inverted with a default. Null or missing gives ReadOnly false, true
            // gives false, and false gives true.
            readOnlyValue = !(iswriteable ?? true);
            descrValue = descr;
        }
    }
}
