/*
 * Holds one Guid's 16 bytes, made at construction and returned unchanged.
 */
using System;

namespace SCADA.Drive.CIP
{
    public class CIPGuid
    {
        public CIPGuid() => this.bytes = Guid.NewGuid().ToByteArray();

        public byte[] AsByteArray() => this.bytes;

        private byte[] bytes;
    }
}
