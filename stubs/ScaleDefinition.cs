// Stands in for the terminal vendor's ScaleDefinition library (weight and status types of the
// weighing device). A plain stand-in, written from the callers.
namespace ScaleDefinition
{
    /// <summary>
    /// A weight as shown: the value and its unit text.
    /// </summary>
    public class WeightValue
    {
        public float fValue;
        public string sUdM;
    }

    /// <summary>
    /// One status sample of a scale.
    /// </summary>
    public class IScaleStatus
    {
        public bool StableWeight;
        public bool InvalidWeight;
        public bool TareSet;
    }

    public enum TareType
    {
        Primary
    }
}
