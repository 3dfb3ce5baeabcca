namespace Jalrano.DependencyInjection;

/// <summary>
/// Marks a class that the scan registers with the transient lifetime.
/// </summary>
public interface ITransient
{
}
