/*
 * Pairs a numeric Id with a Name; both can be set only through the internal constructor.
 */
namespace braraVia.AutoCAD
{
    public struct SysVarDataType
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        internal SysVarDataType(int id, string name)
            : this()
        {
            Id = id;
            Name = name;
        }
    }
}
