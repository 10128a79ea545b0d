/*
 * Pairs an index given at construction with a State flag, false until assigned.
 */
using System;

namespace Fendevik.Reports.SyncLevelMetersData
{
    public class LevelMeterID
    {
        public long Index;
        public bool State;
        public LevelMeterID(long index)
        {
            Index = index;
        }
    }
}
