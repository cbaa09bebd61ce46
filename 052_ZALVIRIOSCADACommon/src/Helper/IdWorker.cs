/*
 * Generates 64-bit snowflake ids. The high bits hold milliseconds since a fixed base time,
 * followed by a 5-bit datacenter id, a 5-bit worker id and a 12-bit per-millisecond sequence.
 * NextId keeps lastTimestamp and sequence between calls, and the lock object is static, so calls
 * on all instances are serialized. When the clock runs backwards, the generator keeps counting
 * from the last timestamp instead of failing, and moves ahead one millisecond each time the
 * sequence fills.
 */
using System;



namespace ZALVIRIO.SCADA.Common.Helper
{
    /// <summary>
    /// 描述: 雪花分布式Id
    /// </summary>
    public class IdWorker
    {
        /// <summary>
        /// 基准时间
        /// </summary>
        private static long twepoch = 1288834974657L;
        /// <summary>
        /// 机器编号位数
        /// </summary>
        private static long workerIdBits = 5L;
        /// <summary>
        /// 数据库位数
        /// </summary>
        private static long datacenterIdBits = 5L;
        /// <summary>
        /// 最大机器编号
        /// </summary>
        private static long maxWorkerId = -1L ^ (-1L << (Int32)workerIdBits);
        /// <summary>
        /// 最大数据库编号
        /// </summary>
        private static long maxDatacenterId = -1L ^ (-1L << (Int32)datacenterIdBits);
        /// <summary>
        /// Twelve sequence bits allow 4096 ids per millisecond.
        /// </summary>
        private static long sequenceBits = 12L;

        private long workerId;
        private long datacenterId;
        private long sequence = 0L;
        /// <summary>
        /// The worker id is shifted by 12, the datacenter id by 17 and the timestamp by 22.
        /// sequenceMask is 4095, and maxWorkerId and maxDatacenterId are both 31.
        /// </summary>
        private long workerIdShift = sequenceBits;
        private long datacenterIdShift = sequenceBits + workerIdBits;
        private long timestampLeftShift = sequenceBits + workerIdBits + datacenterIdBits;
        private long sequenceMask = -1L ^ -1L << (Int32)sequenceBits;
        /// <summary>
        /// Starting at -1 makes the first call take the new-millisecond branch, which sets the
        /// sequence to 0.
        /// </summary>
        private long lastTimestamp = -1L;

        private static object syncRoot = new object();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="workerId">工作机器编号</param>
        /// <param name="datacenterId">数据库编号</param>
        public IdWorker(long workerId, long datacenterId)
        {
            // Both ids must fit their 5-bit fields, so the valid range is 0 to 31.
            if (workerId > maxWorkerId || workerId < 0)
            {
                throw new ArgumentException("worker Id can't be greater than " + maxWorkerId + " or less than 0");
            }
            if (datacenterId > maxDatacenterId || datacenterId < 0)
            {
                throw new ArgumentException("datacenter Id can't be greater than " + maxDatacenterId + " or less than 0");
            }
            this.workerId = workerId;
            this.datacenterId = datacenterId;
        }

        /// <summary>
        ///  雪花Id生成  （时间戳右移量|数据库中心左移量 | 机器站点Id左移量 | SequenceMask值 生成Id）
        /// </summary>
        /// <returns></returns>
        public Int64 NextId()
        {
            lock (syncRoot)
            {
                var timestamp = TimeGen();
                bool flag = false;

                // A clock that moved back is ignored by reusing lastTimestamp, and flag records
                // this for the overflow step below.
                if (timestamp < lastTimestamp)
                {
                    timestamp = lastTimestamp;
                    flag = true;
                }
                else
                {
                    flag = false;
                }

                if (lastTimestamp == timestamp)
                {
                    //sequenceMask 4095
                    //and 转换为二进制  都为1才取
                    //转换为十进制运算
                    sequence = (sequence + 1) & sequenceMask;
                    // The 4096th id within one millisecond wraps sequence to 0. With a normal
                    // clock, TilNextMillis waits until the clock passes lastTimestamp. After a
                    // backward jump the timestamp becomes lastTimestamp + 1 instead, which can run
                    // ahead of the real clock, so later calls keep taking the backward branch
                    // until the clock catches up.
                    if (sequence == 0)
                    {
                        if (flag)
                        {
                            timestamp = TimeGenStealNextMillis(lastTimestamp);
                        }
                        else
                        {
                            timestamp = TilNextMillis(lastTimestamp);
                        }

                    }
                }
                else
                {
                    sequence = 0;
                }
                lastTimestamp = timestamp;
                // Example: worker 1, datacenter 2, sequence 3 and a timestamp D ms past twepoch
                // give D * 4194304 + 262144 + 4096 + 3, since 1<<22 = 4194304, 2<<17 = 262144 and
                // 1<<12 = 4096.
                return ((timestamp - twepoch) << (Int32)timestampLeftShift) | (datacenterId << (Int32)datacenterIdShift) | (workerId << (Int32)workerIdShift) | sequence;
            }
        }

        /// <summary>
        /// 等待下一毫秒
        /// </summary>
        /// <param name="lastTimestamp"></param>
        /// <returns></returns>
        protected Int64 TilNextMillis(Int64 lastTimestamp)
        {
            Int64 nextTimestamp = TimeGen();
            // Busy-waits without sleeping, normally for less than a millisecond.
            while (nextTimestamp <= lastTimestamp)
            {
                nextTimestamp = TimeGen();
            }
            return nextTimestamp;
        }

        /// <summary>
        /// 获取时间戳(到毫秒单位)
        /// </summary>
        /// <returns></returns>
        protected Int64 TimeGen()
        {
            // Milliseconds since 1970-01-01 UTC, truncated toward zero by the cast.
            return (Int64)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;

        }

        /// <summary>
        /// 时间戳加一毫秒
        /// </summary>
        /// <param name="currentTimeGen">当前时间戳</param>
        /// <returns></returns>
        protected Int64 TimeGenStealNextMillis(Int64 currentTimeGen)
        {
            // Returns one more than the given timestamp without reading the clock.
            currentTimeGen++;
            return currentTimeGen;
        }
    }
}
