/*
 * Each struct pairs a level-meter reading, UInt32 or float, with a flag marking whether it is
 * valid.
 */
using System;

namespace SolroNor.Utils.Protocol
{
    public struct LevelMeterParamUInt32
    {
        public UInt32 data;
        public Boolean valid;
    }
    public struct LevelMeterParamDouble
    {
        public float data;
        public Boolean valid;
    }
}
