namespace Jalrano.DependencyInjection;

/// <summary>
/// Marks a class that the scan registers with the scoped lifetime.
/// </summary>
public interface IService
{
}
