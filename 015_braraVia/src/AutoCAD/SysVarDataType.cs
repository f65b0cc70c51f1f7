/*
 * Immutable pairing of a numeric data type id with its name.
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
