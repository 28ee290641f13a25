/*
 * Builds an outgoing packet: one type byte, a fixed six-byte MessageID, then each added
 * parameter's TLV bytes in the order they were added. size() sums the same pieces, so toByte can
 * fill an array of exactly that length.
 */
using System;
using System.Collections.Generic;
using SIW.entity;

namespace SIW.entity
{
    public class Request
    {
        private static byte[] MessageID = { 0x40, 0xC7, 0xA1, 0xB2, 0xC3, 0xD4 };
        private byte type;
        private List<Parameter> list = new List<Parameter>();
        public Request(byte type)
        {
            this.type = type;
        }
        public void addParameter(Parameter parameter)
        {
            list.Add(parameter);
        }

        public int size()
        {
            // A request with no parameters is 7 bytes, the same offset at which SwitchInfo.valueOf
            // starts reading replies. TLVs holding "admin" and "pw" add 7 and 4 bytes, giving 18.
            int size = 1 + MessageID.Length;
            foreach (Parameter p in list)
            {
                size += p.size();
            }
            return size;
        }

        public byte[] toByte()
        {
            byte[] ret = new byte[size()];
            ret[0] = type;
            for (int i = 0; i < MessageID.Length; i++) {
                ret[i + 1] = MessageID[i];
            }
            int j = 1 + MessageID.Length;
            foreach (Parameter p in list)
            {
                byte[] val = p.toByte();
                int size = val.Length;
                Array.Copy(val, 0, ret, j, size);
                j += size;
            }
            return ret;
        }
    }
}
