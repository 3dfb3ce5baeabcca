namespace Jalrano.DynamicController;

/// <summary>
/// Marks a class whose public methods are served as a controller with routes made from its names.
/// </summary>
public interface IApplicationService
{
}
