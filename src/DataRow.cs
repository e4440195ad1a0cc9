/// <summary>
/// One list entry, stored by XmlSerializer inside AllState, so the fields stay public.
/// </summary>
public class DataRow
{
    public decimal Frequency;                // in MHz.
    public decimal Level;                    // in dBm.
}
