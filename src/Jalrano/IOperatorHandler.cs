using Jalrano.DependencyInjection;
using Jalrano.Model;

namespace Jalrano;

/// <summary>
/// The signed-in operator's profile. Carries IService, so the scan registers the implementation as scoped.
/// </summary>
public interface IOperatorHandler : IService
{
    OperatorModel Current { get; }

    bool IsLoggedIn { get; }

    bool IsSystem { get; }

    void AssignCurrentOperator(OperatorModel model, string token = "");
}
