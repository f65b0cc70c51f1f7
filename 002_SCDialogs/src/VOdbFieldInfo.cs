namespace SCDialogs
{
    // Name and type letter (C, N, L, D, M ...) of one field of an old Visual Objects database.
    public class VOdbFieldInfo
    {
        public string FieldName { get; set; }
        public string FieldType { get; set; }
    }
}
