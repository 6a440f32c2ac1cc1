// Stand-in for the NormeLor framework's service base types (NormeLor.Frame.Core.Services).
namespace NormeLor.Frame.Core.Services
{
    /// <summary>
    /// Marks a framework service.
    /// </summary>
    public interface IServiceBase
    {
    }

    /// <summary>
    /// Base class of a framework service.
    /// </summary>
    public abstract class ServiceBase : IServiceBase
    {
    }
}
