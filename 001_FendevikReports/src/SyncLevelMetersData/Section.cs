/*
 * Stores an index given at construction and a State flag, false until assigned.
 */
using System;

namespace Fendevik.Reports.SyncLevelMetersData
{
    public class Section
    {
        public long Index;
        public bool State;
        public Section(long index)
        {
            Index = index;         
        }
    }
}
