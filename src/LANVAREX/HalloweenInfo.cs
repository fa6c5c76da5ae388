/*
 * Holds one Halloween event entry. Reward text and amounts are strings; ID and type are ints.
 */
using LANVAREX;

namespace LANVAREX
{
    public struct HalloweenInfo
    {
        public int ID;
        public int archive;
        public string rewardJp;
        public string rewardHan;
        public string rewardAmount;
        public string rewardAmountNoQTY;
        public int rewardType;
    }
}
