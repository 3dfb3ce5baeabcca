/*
 * Operator profile that login receives and the handler keeps.
 */
namespace Jalrano.Model;

public class OperatorModel
{
    public string Account { get; set; } = "";

    public bool ISystem { get; set; }
}
