// Stand-in for the maker's CalroVex.CommonComponents.General: only the types this library uses.
namespace CalroVex.CommonComponents.General
{
    public class Instrument
    {
        public bool IsOnline { get; set; }
    }

    /// <summary>
    /// An instrument kind whose calibration list opens a document on selection.
    /// </summary>
    public interface IOwnerDrawInstrument
    {
    }

    public class OwnerDrawInstrument : Instrument, IOwnerDrawInstrument
    {
    }

    public class DoubleRange
    {
        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; private set; }

        public double Max { get; private set; }
    }

    public class FontSettings
    {
        public FontSettings(string name, float size)
        {
            Name = name;
            Size = size;
        }

        public string Name { get; set; }

        public float Size { get; set; }
    }
}
