/// <summary>
/// Pairs a display text with an arbitrary value; ToString returns Text, which combo boxes display.
/// </summary>
public class HPComboboxItem
{
    public string Text { get; set; }
    public object Value { get; set; }

    public override string ToString()
    {
        return Text;
    }
}
