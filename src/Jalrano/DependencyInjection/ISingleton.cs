namespace Jalrano.DependencyInjection;

/// <summary>
/// Marks a class that the scan registers with the singleton lifetime.
/// </summary>
public interface ISingleton
{
}
