/*
 * Pairs a type string with a display name, and ToString returns the name so controls that show
 * objects through ToString display it.
 */
namespace KingAssist.Game
{
    class NamedTypeEntry
    {
        public string type;
        public string name;

        public NamedTypeEntry(string _type, string _name)
        {
            this.type = _type;
            this.name = _name;
        }

        public override string ToString()
        {
            return this.name;
        }
    }
}
