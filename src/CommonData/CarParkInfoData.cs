/*
 * Describes a car park's setup as a tree. The park record carries version, identity, capacity,
 * entrance and exit counts, the local host, port and MAC, a line number with its password, and a
 * list of areas. Each area lists its channels, and each channel lists its devices with their type,
 * IP, port and MAC. Every class is a set of plain get/set properties over private fields with no
 * constructors, so all strings and lists start as null and a consumer walking the tree must guard
 * each level. Counts and ports are held as strings, not numbers.
 */
using System.Collections.Generic;

namespace DormeVo.Commons.CommonData
{
    /// <summary>
    /// Root of the tree; nothing here checks that entrance_num or export_num agree with the
    /// channels actually listed under the areas.
    /// </summary>
    public class CarParkInfoData
    {
        /// <summary>
        /// Every backing field in this file is reached only through its property; no property
        /// transforms or validates the value on get or set.
        /// </summary>
        private string _systemVersion;
        /// <summary>
        /// 智泊版本
        /// </summary>
        public string system_version
        {
            get { return _systemVersion; }
            set { _systemVersion = value; }
        }

        private string _carParkId;

        /// <summary>
        /// 停车场ID
        /// </summary>
        public string car_park_id
        {
            get { return _carParkId; }
            set { _carParkId = value; }
        }

        private string _carParkName;

        /// <summary>
        /// 停车场名称
        /// </summary>
        public string car_park_name
        {
            get { return _carParkName; }
            set { _carParkName = value; }
        }

        /// <summary>
        /// Held as text, so a caller must parse it before comparing or adding; a non-numeric value
        /// is accepted as is.
        /// </summary>
        private string _parkingSpace;
        /// <summary>
        /// 车位数
        /// </summary>
        public string parking_space
        {
            get { return _parkingSpace; }
            set { _parkingSpace = value; }
        }

        /// <summary>
        /// Like parking_space, a count stored as a string with no range check; "0", an empty string
        /// and null are all accepted.
        /// </summary>
        private string _entranceNum;
        /// <summary>
        /// 入口数量
        /// </summary>
        public string entrance_num
        {
            get { return _entranceNum; }
            set { _entranceNum = value; }
        }

        private string _exportNum;
        /// <summary>
        /// 出口数量
        /// </summary>
        public string export_num
        {
            get { return _exportNum; }
            set { _exportNum = value; }
        }

        private string _serviceHost;

        /// <summary>
        /// 本机IP
        /// </summary>
        public string service_host
        {
            get { return _serviceHost; }
            set { _serviceHost = value; }
        }

        /// <summary>
        /// Port as text, like the device port; nothing limits it to a valid port range or to
        /// digits.
        /// </summary>
        private string _servicePort;

        /// <summary>
        /// 本机端口
        /// </summary>
        public string service_port
        {
            get { return _servicePort; }
            set { _servicePort = value; }
        }

        private string _lineNum;
        /// <summary>
        /// 线路号
        /// </summary>
        public string line_num
        {
            get { return _lineNum; }
            set { _lineNum = value; }
        }

        /// <summary>
        /// Stored and returned unchanged, like every other value in this class.
        /// </summary>
        private string _linePass;
        /// <summary>
        /// 线路号密码
        /// </summary>
        public string line_pass
        {
            get { return _linePass; }
            set { _linePass = value; }
        }

        private string _serviceMac;
        /// <summary>
        /// 模块的MAC
        /// </summary>
        public string service_mac
        {
            get { return _serviceMac; }
            set { _serviceMac = value; }
        }

        /// <summary>
        /// Null until assigned, so a reader must check for null before iterating; an empty list is
        /// the only way to express no areas that can be iterated directly.
        /// </summary>
        private List<CarParkArea> _carParkArea;
        /// <summary>
        /// 区域
        /// </summary>
        public List<CarParkArea> car_park_area
        {
            get { return _carParkArea; }
            set { _carParkArea = value; }
        }
    }

    /// <summary>
    /// Middle level of the tree: one area with its ID, name and the channels inside it.
    /// </summary>
    public class CarParkArea
    {
        private string _areaId;
        /// <summary>
        /// 区域ID
        /// </summary>
        public string area_id
        {
            get { return _areaId; }
            set { _areaId = value; }
        }

        private string _areaName;
        /// <summary>
        /// 区域名
        /// </summary>
        public string area_name
        {
            get { return _areaName; }
            set { _areaName = value; }
        }

        /// <summary>
        /// Null until assigned, like the lists at the other levels of the tree.
        /// </summary>
        private List<CarParkChannel> _carParkChannel;
        /// <summary>
        /// 区域下的通道
        /// </summary>
        public List<CarParkChannel> car_park_channel
        {
            get { return _carParkChannel; }
            set { _carParkChannel = value; }
        }
    }

    /// <summary>
    /// One channel in an area, with its direction and door ID as free text and the devices mounted
    /// on it.
    /// </summary>
    public class CarParkChannel
    {
        private string _channelId;
        /// <summary>
        /// 通道Id
        /// </summary>
        public string channel_id
        {
            get { return _channelId; }
            set { _channelId = value; }
        }

        private string _channelName;
        /// <summary>
        /// 通道名称
        /// </summary>
        public string channel_name
        {
            get { return _channelName; }
            set { _channelName = value; }
        }

        /// <summary>
        /// Direction is a string with no fixed set of values enforced here, so the meaning of each
        /// value lies with whoever fills it.
        /// </summary>
        private string _channelDir;
        /// <summary>
        /// 通道方向
        /// </summary>
        public string channel_dir
        {
            get { return _channelDir; }
            set { _channelDir = value; }
        }

        private string _doorId;
        /// <summary>
        /// 自动门Id
        /// </summary>
        public string door_id
        {
            get { return _doorId; }
            set { _doorId = value; }
        }

        private List<CarParkDevice> _carParkDevice;
        /// <summary>
        /// 通道下的设备
        /// </summary>
        public List<CarParkDevice> car_park_device
        {
            get { return _carParkDevice; }
            set { _carParkDevice = value; }
        }
    }

    /// <summary>
    /// Leaf of the tree: one device with type, address, port and the identifier that the field
    /// comment calls its MAC, stored under the name mid.
    /// </summary>
    public class CarParkDevice
    {
        private string _deviceType;
        /// <summary>
        /// 设备类型
        /// </summary>
        public string device_type
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }

        private string _ip;
        /// <summary>
        /// 设备IP
        /// </summary>
        public string ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        private string _port;
        /// <summary>
        /// 设备端口
        /// </summary>
        public string port
        {
            get { return _port; }
            set { _port = value; }
        }

        private string _mid;
        /// <summary>
        /// 设备MAC
        /// </summary>
        public string mid
        {
            get { return _mid; }
            set { _mid = value; }
        }
    }
}
