namespace Syriren.Core.Interfaces
{
    /// <summary>
    /// A site (Command Center installation) known to the online service.
    /// </summary>
    public interface ISite
    {
    }
}
