/*
 * Builds the fixed catalogue of built-in system tags and supplies the subset of their names that
 * belongs to redundancy. GenerateSystemTags creates each tag with its name, type, range, read-only
 * flag and description, marks it as a system tag, and appends it to the Tags collection of the
 * group passed in, in a fixed order. Values that can be read at build time, such as the clock
 * fields and the machine name, are captured once as initial values. The rest start at empty, zero,
 * -1 or a DateTime bound. GetRddcTags names five of those tags as a "Tag." prefix plus their Name,
 * so the two methods must be kept in step by hand.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.Tag.SystemTag
{
    /// <summary>
    /// Holds only static members and no state, so both methods can be called without an instance
    /// and in any order.
    /// </summary>
    public class SystemTagHelper
    {
        /// <summary>
        /// Appends tags to rootGroup.Tags one after another without looking for existing entries,
        /// so whether a second call yields duplicates depends on the Tags collection. A null
        /// rootGroup throws NullReferenceException at the first Add, after the first tag object has
        /// been built. Every tag sets IsSysTag to true. IsReadOnly is set on most tags but left
        /// unset on ScreenAlignment, NavigatorPosition, StartTime and GatewayStartTime. All initial
        /// values are snapshots taken during this call, and nothing in this method refreshes them
        /// later.
        /// </summary>
        public static void GenerateSystemTags(TagGroup rootGroup)
        {
            // ---------- 日期时间 ----------

            // 当前日期时间
            var now = new DateTimeTag()
            {
                Name = "Now",
                InitValue = System.DateTime.Now,
                MinValue = System.DateTime.MinValue,
                MaxValue = System.DateTime.MaxValue,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统当前日期"
            };
            // The range spans the whole DateTime domain, so any clock value passes. The initial
            // value is the local time at the moment of this call, not UTC.
            rootGroup.Tags.Add(now);

            // 当前年
            var year = new ULongTag()
            {
                Name = "Year",
                InitValue = (ulong)System.DateTime.Now.Year,
                MaxValue = 9999,
                MinValue = 1,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统日期当前年"
            };
            // Year is held as a ulong with range 1 to 9999, the same span of years DateTime itself
            // allows, so the cast from int never loses a value.
            rootGroup.Tags.Add(year);

            // 当前月
            var month = new ByteTag()
            {
                Name = "Mouth",
                InitValue = (byte)System.DateTime.Now.Month,
                MaxValue = 12,
                MinValue = 1,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统日期当前月"
            };
            // The Name here is "Mouth" exactly as written, and any lookup must use that string.
            // Month runs 1 to 12, which fits a byte.
            rootGroup.Tags.Add(month);

            // 当前日
            var day = new ByteTag()
            {
                Name = "Day",
                InitValue = (byte)System.DateTime.Now.Day,
                MaxValue = 31,
                MinValue = 1,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统日期当前日"
            };
            // Day allows 1 to 31 for every month, because the tag range does not vary with month
            // length.
            rootGroup.Tags.Add(day);

            // 当前小时
            var hour = new ByteTag()
            {
                Name = "Hour",
                InitValue = (byte)System.DateTime.Now.Hour,
                MaxValue = 23,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统日期当前小时"
            };
            // Hour uses the 24-hour clock, 0 to 23, so morning and afternoon are not folded into
            // it.
            rootGroup.Tags.Add(hour);

            // 当前分钟
            var minute = new ByteTag()
            {
                Name = "Minute",
                InitValue = (byte)System.DateTime.Now.Minute,
                MaxValue = 59,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统日期当前分钟"
            };
            // Each clock field is read from its own DateTime.Now call rather than from one shared
            // snapshot.
            rootGroup.Tags.Add(minute);

            // 当前秒
            var second = new ByteTag()
            {
                Name = "Second",
                InitValue = (byte)System.DateTime.Now.Second,
                MaxValue = 59,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统日期当前秒"
            };
            rootGroup.Tags.Add(second);

            // 当前日期
            var date = new StringTag()
            {
                Name = "Date",
                InitValue = $"{System.DateTime.Now.Year}-{System.DateTime.Now.Month}-{System.DateTime.Now.Day}",
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统当前日期"
            };
            // The year, month and day are joined with hyphens in their plain integer form, so
            // single-digit months and days are not zero-padded. String tags here set no MinValue
            // or MaxValue.
            rootGroup.Tags.Add(date);

            // 当前时间
            var time = new StringTag()
            {
                Name = "Time",
                InitValue = $"{System.DateTime.Now.Hour}:{System.DateTime.Now.Minute}:{System.DateTime.Now.Second}",
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统当前时间"
            };
            // This uses the same unpadded formatting with colons. For example, hour 9, minute 5
            // and second 7 give "9:5:7", and hour 14, minute 30 and second 0 give "14:30:0".
            rootGroup.Tags.Add(time);

            // 当前星期数
            var week = new ByteTag()
            {
                Name = "DayOfWeek",
                InitValue = ((byte)System.DateTime.Now.DayOfWeek),
                MaxValue = 6,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统当前星期数"
            };
            // DayOfWeek casts the .NET enum, in which Sunday is 0 and Saturday is 6, which is why
            // the range is 0 to 6.
            rootGroup.Tags.Add(week);

            // 是否上午
            var isAM = new BoolTag()
            {
                Name = "IsAM",
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统时间是否为上午"
            };
            // No InitValue is given, so the tag starts with whatever BoolTag defaults to rather
            // than a value derived from the current hour.
            rootGroup.Tags.Add(isAM);

            // 系统运行时间（秒）
            var runningtime = new LongTag()
            {
                Name = "RunningTime",
                InitValue = 0,
                MaxValue = 10000000000,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统运行时间（秒）"
            };
            // RunningTime is a LongTag because its upper bound of 10000000000 exceeds int.MaxValue
            // (2147483647). Counted in seconds, that bound is roughly 317 years. The tag starts at
            // 0.
            rootGroup.Tags.Add(runningtime);

            // ---------- 权限相关变量 ----------

            // 当前登陆用户名
            var userName = new StringTag()
            {
                Name = "UserName",
                InitValue = string.Empty,
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "系统当前登陆用户名"
            };
            // The user name starts empty. From this tag through RandomInteger, tags also set
            // ExtendedDomain to "Disable". The tags from WorkState onward leave it unset.
            rootGroup.Tags.Add(userName);

            // ---------- 画面相关变量 ----------

            // 当前系统是否有未复位的报警
            var anyAlarm = new BoolTag()
            {
                Name = "AnyAlarm",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "当前系统是否有未恢复的报警"
            };
            // AnyAlarm and the two alarm flags after it are booleans without an initial value, so
            // they also start at the BoolTag default.
            rootGroup.Tags.Add(anyAlarm);

            // 当前系统是否有未应答报警消息
            var unAckedAlarm = new BoolTag()
            {
                Name = "UnAckedAlarm",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "当前系统是否有未应答的报警消息"
            };
            rootGroup.Tags.Add(unAckedAlarm);

            // 当前系统产生新报警
            var newAlarm = new BoolTag()
            {
                Name = "NewAlarm",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "产生报警时该变量为true，然后迅速变为false"
            };
            // Its description says NewAlarm goes true briefly when an alarm is raised. Nothing in
            // this method drives that change; the tag is only registered here.
            rootGroup.Tags.Add(newAlarm);

            // 工程路径
            var projectPath = new StringTag()
            {
                Name = "ProjectPath",
                InitValue = string.Empty,
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "工程路径"
            };
            // ProjectPath starts empty and is read-only, unlike the two layout tags that follow.
            rootGroup.Tags.Add(projectPath);

            // 画面布局对齐方式
            var screenAlignment = new ByteTag()
            {
                Name = "ScreenAlignment",
                InitValue = 5,
                MaxValue = 9,
                MinValue = 1,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "画面布局对齐方式"
            };
            // ScreenAlignment is one of the few tags left writable. It starts at 5 within a range
            // of 1 to 9.
            rootGroup.Tags.Add(screenAlignment);

            // 大画面导航对齐方式
            var navigatorPosition = new ByteTag()
            {
                Name = "NavigatorPosition",
                InitValue = 9,
                MaxValue = 9,
                MinValue = 1,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "大画面导航对齐方式"
            };
            // NavigatorPosition is also writable and starts at 9, its own maximum.
            rootGroup.Tags.Add(navigatorPosition);

            // 以下为画面状态标志位变量
            // 100毫秒
            var OnOff100Ms = new BoolTag()
            {
                Name = "OnOff100Ms",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "100毫秒为周期变化的开关量"
            };
            // The OnOff tags differ only in Name and in the period given in their description. No
            // property here stores the period itself.
            rootGroup.Tags.Add(OnOff100Ms);

            // 500毫秒
            var OnOff500Ms = new BoolTag()
            {
                Name = "OnOff500Ms",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "500毫秒为周期变化的开关量"
            };
            rootGroup.Tags.Add(OnOff500Ms);

            // 1秒
            var OnOff1S = new BoolTag()
            {
                Name = "OnOff1S",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "1秒为周期变化的开关量"
            };
            rootGroup.Tags.Add(OnOff1S);

            // 2秒
            var OnOff2S = new BoolTag()
            {
                Name = "OnOff2S",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "2秒为周期变化的开关量"
            };
            rootGroup.Tags.Add(OnOff2S);

            // 5秒
            var OnOff5S = new BoolTag()
            {
                Name = "OnOff5S",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "5秒为周期变化的开关量"
            };
            // Like the others, this switch has no InitValue and begins at the BoolTag default.
            rootGroup.Tags.Add(OnOff5S);

            // 10秒
            var OnOff10S = new BoolTag()
            {
                Name = "OnOff10S",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "10秒为周期变化的开关量"
            };
            rootGroup.Tags.Add(OnOff10S);

            // 随机变化
            var OnOffRandom = new BoolTag()
            {
                Name = "OnOffRandom",
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "随机变化的开关量"
            };
            // OnOffRandom is the only switch whose description gives no fixed period.
            rootGroup.Tags.Add(OnOffRandom);

            // 0～100循环递增递减
            var circularInteger = new ByteTag()
            {
                Name = "CircularInteger",
                InitValue = 0,
                MaxValue = 100,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "100毫秒为周期递增递减的整型变量"
            };
            // CircularInteger is a byte in the range 0 to 100 that starts at 0. Its description
            // says it counts up and down on a 100 ms cycle.
            rootGroup.Tags.Add(circularInteger);

            // 0～100循环递增
            var increaseInteger = new ByteTag()
            {
                Name = "IncreaseInteger",
                InitValue = 0,
                MaxValue = 100,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "100毫秒为周期递增的整型变量"
            };
            // IncreaseInteger has the same 0 to 100 byte range. Its description says it only
            // counts up, also on a 100 ms cycle.
            rootGroup.Tags.Add(increaseInteger);

            // 0～100随机变化
            var randomInteger = new ByteTag()
            {
                Name = "RandomInteger",
                InitValue = 0,
                MaxValue = 100,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                ExtendedDomain = "Disable",
                Description = "1秒为周期随机变化的整型变量"
            };
            // RandomInteger shares that range, but its description gives a 1 second period instead
            // of 100 ms.
            rootGroup.Tags.Add(randomInteger);

            // ---------- 冗余相关変量 ----------

            // 冗余工作状态
            var workState = new ByteTag()
            {
                Name = "WorkState",
                InitValue = (byte)0,
                MaxValue = 3,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "本机在冗余系统中的工作状态，0：工作状态，1：备用状态，2：切换状态，3：未知状态"
            };
            // The WorkState range of 0 to 3 matches the four states listed in its description, and
            // the explicit (byte)0 matches the tag type. It is one of the five names GetRddcTags
            // returns.
            rootGroup.Tags.Add(workState);

            // 系统启动时间
            var startTime = new DateTimeTag()
            {
                Name = "StartTime",
                InitValue = System.DateTime.MinValue,
                MaxValue = System.DateTime.MaxValue,
                MinValue = System.DateTime.MinValue,
                IsSysTag = true,
                Description = "系统启动时间"
            };
            // StartTime starts at DateTime.MinValue, the lowest value its range allows, and is
            // left writable. It is also in the redundancy set.
            rootGroup.Tags.Add(startTime);

            // 服务节点启动时间
            var gatewayStartTime = new DateTimeTag()
            {
                Name = "GatewayStartTime",
                InitValue = System.DateTime.MinValue,
                MaxValue = System.DateTime.MaxValue,
                MinValue = System.DateTime.MinValue,
                IsSysTag = true,
                Description = "服务节点启动时间"
            };
            // GatewayStartTime has the same type, range and start value as StartTime, but it is
            // not in the set GetRddcTags returns.
            rootGroup.Tags.Add(gatewayStartTime);

            // ---------- 工程相关变量 ----------

            // 工程名称
            var projectName = new StringTag()
            {
                Name = "ProjectName",
                InitValue = string.Empty,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "工程名称"
            };
            // ProjectName starts empty, as does the Version tag after it.
            rootGroup.Tags.Add(projectName);

            // 系统当前版本
            var version = new StringTag()
            {
                Name = "Version",
                InitValue = string.Empty,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统版本"
            };
            rootGroup.Tags.Add(version);

            // ---------- license相关变量 ----------

            // 授权状态
            var authorizationStatus = new ByteTag()
            {
                Name = "AuthorizationStatus",
                InitValue = (byte)0,
                MaxValue = (byte)2,
                MinValue = (byte)0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统授权状态，0：未授权，1：已授权，2：授权过期，3：非法操作，4：未知"
            };
            rootGroup.Tags.Add(authorizationStatus);

            // 服务节点名称
            var machineName = new StringTag()
            {
                Name = "MachineName",
                InitValue = System.Environment.MachineName,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "服务节点名称"
            };
            // MachineName is the only tag whose initial value comes from System.Environment. It is
            // read once, at this call.
            rootGroup.Tags.Add(machineName);

            // 序列号
            var sn = new StringTag()
            {
                Name = "SN",
                InitValue = string.Empty,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "服务节点序列号"
            };
            // SN starts empty, and so does OSVersion after it.
            rootGroup.Tags.Add(sn);

            // 操作系统
            var OSVersion = new StringTag()
            {
                Name = "OSVersion",
                InitValue = string.Empty,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "服务节点系统版本"
            };
            rootGroup.Tags.Add(OSVersion);

            // IO点数
            var IOCount = new Int32Tag()
            {
                Name = "IOCount",
                InitValue = 0,
                MaxValue = int.MaxValue,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统运行的IO点数"
            };
            // The count tags use Int32Tag with a range of 0 to int.MaxValue, so negative counts
            // fall outside the range.
            rootGroup.Tags.Add(IOCount);

            // Tag点数
            var TagCount = new Int32Tag()
            {
                Name = "TagCount",
                InitValue = 0,
                MaxValue = int.MaxValue,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统运行的Tag点数"
            };
            rootGroup.Tags.Add(TagCount);

            // 报警数量
            var AlarmCount = new Int32Tag()
            {
                Name = "AlarmCount",
                InitValue = 0,
                MaxValue = int.MaxValue,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "系统运行的报警数"
            };
            rootGroup.Tags.Add(AlarmCount);

            // 授权设备数
            var MaxDeviceCount = new Int32Tag()
            {
                Name = "MaxDeviceCount",
                InitValue = -1,
                MaxValue = int.MaxValue,
                MinValue = -1,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "授权设备数量"
            };
            // MaxDeviceCount starts at -1, and its MinValue of -1 keeps that starting value inside
            // the range. MaxTagCount and Interval follow the same pattern.
            rootGroup.Tags.Add(MaxDeviceCount);

            // 授权Tag数
            var MaxTagCount = new Int32Tag()
            {
                Name = "MaxTagCount",
                InitValue = -1,
                MaxValue = int.MaxValue,
                MinValue = -1,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "授权Tag点数"
            };
            rootGroup.Tags.Add(MaxTagCount);

            // 授权用户数
            var MaxUserCount = new Int32Tag()
            {
                Name = "MaxUserCount",
                InitValue = -1,
                MaxValue = int.MaxValue,
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "最大用户数"
            };
            rootGroup.Tags.Add(MaxUserCount);

            // 时间间隔
            var Interval = new Int32Tag()
            {
                Name = "Interval",
                InitValue = -1,
                MaxValue = int.MaxValue,
                MinValue = -1,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "运行间隔"
            };
            rootGroup.Tags.Add(Interval);

            // 过期时间
            var ExpiryTime = new DateTimeTag()
            {
                Name = "ExpiryTime",
                InitValue = System.DateTime.MaxValue,
                MaxValue = System.DateTime.MaxValue,
                MinValue = System.DateTime.MinValue,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "过期时间"
            };
            // ExpiryTime starts at DateTime.MaxValue, the top of its range.
            rootGroup.Tags.Add(ExpiryTime);

            // 冗余连接状态
            var isRddcConnected = new BoolTag()
            {
                Name = "IsRddcConnected",
                IsReadOnly = true,
                IsSysTag = true,
                Description = "冗余的主从机是否连接"
            };
            // IsRddcConnected is a boolean without an initial value and is one of the names
            // GetRddcTags returns.
            rootGroup.Tags.Add(isRddcConnected);

            // 数据库连接状态
            var databaseStatus = new ByteTag()
            {
                Name = "DatabaseStatus",
                InitValue = 0,
                MinValue = 0,
                MaxValue = 15,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "数据库状态(从低到高)：设备通讯(变量词典)，报警;0：已断开，1：已连接"
            };
            // DatabaseStatus allows 0 to 15, the values four bit flags can form. Its description
            // reads the bits from low to high, with 0 for disconnected and 1 for connected. So a
            // value of 1 means only the lowest bit is set, and 3 means the two lowest bits are
            // set. This tag is also in the redundancy set.
            rootGroup.Tags.Add(databaseStatus);

            // 服务器物理类型
            var machineType = new ByteTag()
            {
                Name = "MachineType",
                InitValue = 0,
                MinValue = 0,
                MaxValue = 255,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "服务器物理类型， 0：一般服务器，1：eBox"
            };
            // MachineType uses the full byte range 0 to 255, while its description lists codes 0
            // and 1.
            rootGroup.Tags.Add(machineType);

            // 系统使用内存
            var serviceMemory = new DoubleTag()
            {
                Name = "ServiceMemory",
                InitValue = 0.0,
                MinValue = 0.0,
                MaxValue = 100000.0,
                Digits = 2,
                IsReadOnly = true,
                Unit = "M",
                IsSysTag = true,
                Description = "服务占用内存（M）"
            };
            // The memory tags are doubles measured in M, shown with 2 digits, within a range of 0
            // to 100000.
            rootGroup.Tags.Add(serviceMemory);

            // 系统总内存
            var totalMemory = new DoubleTag()
            {
                Name = "GatewayMemory",
                InitValue = 0.00,
                MinValue = 0.0,
                MaxValue = 100000.0,
                Digits = 2,
                IsReadOnly = true,
                Unit = "M",
                IsSysTag = true,
                Description = "服务器总内存（M）"
            };
            // The variable is called totalMemory, but the tag is registered as "GatewayMemory".
            // Only the Name string identifies the tag once it is added.
            rootGroup.Tags.Add(totalMemory);

            // 系统剩余可用内存
            var availMemory = new DoubleTag()
            {
                Name = "GatewayAvailMemory",
                InitValue = 0.00,
                MinValue = 0.0,
                MaxValue = 100000.0,
                Digits = 2,
                IsReadOnly = true,
                Unit = "M",
                IsSysTag = true,
                Description = "服务器剩余可使用（M）"
            };
            // In the same way, availMemory is registered under the Name "GatewayAvailMemory".
            rootGroup.Tags.Add(availMemory);

            // 系统使用内存百分比
            var serviceMemoryRate = new DoubleTag()
            {
                Name = "ServiceMemoryRate",
                InitValue = 0.0,
                MinValue = 0.0,
                MaxValue = 100.0,
                Digits = 2,
                IsReadOnly = true,
                IsSysTag = true,
                Unit = "%",
                Description = "服务内存占用百分比",
            };
            // Percentage tags use a range of 0 to 100 with the "%" unit. The trailing comma in the
            // initializer is allowed by C#.
            rootGroup.Tags.Add(serviceMemoryRate);

            // 系统磁盘空间信息
            var diskInfo = new StringTag()
            {
                Name = "GatewayDiskInfo",
                InitValue = string.Empty,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "服务节点磁盘信息"
            };
            // The disk information is a single string that starts empty.
            rootGroup.Tags.Add(diskInfo);

            // 当前设备数量
            var deviceCount = new Int32Tag()
            {
                Name = "DeviceCount",
                InitValue = 0,
                MaxValue = (int.MaxValue),
                MinValue = 0,
                IsReadOnly = true,
                IsSysTag = true,
                Description = "设备数量"
            };
            // DeviceCount, DeviceRunCount and DeviceStandbyCount all start at 0 within the range 0
            // to int.MaxValue.
            rootGroup.Tags.Add(deviceCount);

            // 运行设备数量
            var deviceRunCount = new Int32Tag()
            {
                Name = "DeviceRunCount",
                InitValue = 0,
                MinValue = 0,
                MaxValue = (int.MaxValue),
                IsReadOnly = true,
                IsSysTag = true,
                Description = "设备通讯运行设备数"
            };
            rootGroup.Tags.Add(deviceRunCount);

            // 待机设备数量
            var deviceStandbyCount = new Int32Tag()
            {
                Name = "DeviceStandbyCount",
                InitValue = 0,
                MinValue = 0,
                MaxValue = (int.MaxValue),
                IsReadOnly = true,
                IsSysTag = true,
                Description = "设备通讯待机设备数"
            };
            rootGroup.Tags.Add(deviceStandbyCount);

            // CPU使用率
            var cpuLoad = new DoubleTag()
            {
                Name = "CPULoad",
                InitValue = 0.0,
                MinValue = 0.0,
                MaxValue = 100.0,
                Digits = 2,
                IsReadOnly = true,
                IsSysTag = true,
                Unit = "%",
                Description = "CPU使用率"
            };
            // CPULoad uses the same percentage layout as ServiceMemoryRate.
            rootGroup.Tags.Add(cpuLoad);

            // 产品型号
            var productType = new StringTag()
            {
                Name = "ProductType",
                InitValue = "MELLARIA",
                IsReadOnly = true,
                IsSysTag = true,
                Description = "产品型号"
            };
            // ProductType and ProductName start as fixed string literals rather than values read
            // at run time.
            rootGroup.Tags.Add(productType);

            // 生产厂家
            var productName = new StringTag()
            {
                Name = "ProductName",
                InitValue = "ZALVIRIO",
                IsReadOnly = true,
                IsSysTag = true,
                Description = "生产厂家"
            };
            // ProductName is the last tag appended, so the tags in rootGroup appear in the order
            // they are built here.
            rootGroup.Tags.Add(productName);
        }

        /// <summary>
        /// Returns the qualified names of the five redundancy-related tags: RunningTime, WorkState,
        /// StartTime, IsRddcConnected and DatabaseStatus. Each name is "Tag." followed by the tag's
        /// Name. These strings are literals, not read from the tag objects, so renaming one of
        /// those tags above leaves the old string in this set.
        /// </summary>
        public static ISet<string> GetRddcTags()
        {
            // A SortedSet keeps the names unique and enumerates them in the order of the default
            // string comparer, not in the order listed.
            var rddcTag = new SortedSet<string>()
            {
                "Tag.RunningTime",
                "Tag.WorkState",
                "Tag.StartTime",
                "Tag.IsRddcConnected",
                "Tag.DatabaseStatus"
            };
            // A new set is built on each call, so a caller that adds or removes names does not
            // change what later calls return.
            return rddcTag;
        }
    }
}
