namespace alleBex.Core.Revit.UI
{
    /// <summary>Marks a rule whose settings are stored and read back, and whose other state is rebuilt after reading.</summary>
    public interface ISerializationCallback
    {
    }
}
