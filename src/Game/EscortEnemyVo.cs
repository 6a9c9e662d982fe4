/*
 * Describes one escort entry with ids, a country, start and end values, a loot count, a status
 * code and a name. All of them are integers except the name. Fields are filled by case-insensitive
 * name match, and a non-numeric value for any integer field is stored as 0.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 EscortEnemyVo
///<para>
/// countryId {int};
///</para>
///<para>
/// end {int};
///</para>
///<para>
/// id {int};
///</para>
///<para>
/// lootedCount {int};
///</para>
///<para>
/// name {String};
///</para>
///<para>
/// start {int};
///</para>
///<para>
/// status {int};
///</para>
///<para>
/// taskId {int};
///</para>
///</summary>
    class EscortEnemyVo : JsonModel
    {
        public int countryId;
        public int end;
        public int id;
        public int lootedCount;
        public string name;
        public int start;
        public int status;
        public int taskId;
        
        public EscortEnemyVo()
            : base()
        {
        }
    }
}
