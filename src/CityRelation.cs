/*
 * A city's relation, with fixed values from 0 to 3.
 */
namespace KingAssist
{
    enum CityRelation
    {
        Normal = 0,
        Ally = 1,
        Enemy = 2,
        IsCorpVIP = 3,
    }
}
