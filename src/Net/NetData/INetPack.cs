/*
 * Describes a network packet that is also an IByteBuff, with settable header fields plus read-only
 * whole-pack, header and body bytes and their sizes.
 */
using System;

namespace BraroNia.Net.NetData
{
    public interface INetPack
        : IByteBuff
    {
        byte Version { get; set; }
        ushort OpCode { get; set; }
        byte NetPackType { get; set; }
        uint ReqIdx { get; set; }
        byte[] Pack { get; }
        uint PackSize { get; }
        byte[] Header { get; }
        ushort HeaderSize { get; }
        byte[] Body { get; }
        uint BodySize { get; }

        /// <summary>
        /// 清除所有数据，回到初始状态
        /// </summary>
        void Clear();
    }
}
