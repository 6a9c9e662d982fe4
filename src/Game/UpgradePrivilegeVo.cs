/*
 * Carries a single privilege string, read from and written to JSON by the base class through
 * field-name matching.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 UpgradePrivilegeVo
///<para>
/// privilege {String};
///</para>
///</summary>
    class UpgradePrivilegeVo : JsonModel
    {
        public string privilege;
        
        public UpgradePrivilegeVo()
            : base()
        {
        }
    }
}
