/*
 * Plain NPC stat record. default(NPCStat) leaves name and the damage array null and every int
 * zero.
 */
using UnityEngine;

namespace LANVAREX
{
    public struct NPCStat
    {
        public int id;
        public string name;
        public int health;
        public int[] damage;
        public int score;
        public int gCoinL;
        public int gCoinH;
        public int sCoinL;
        public int sCoinH;
        public int exp;
        public int time;
    }
}
