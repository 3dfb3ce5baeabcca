/*
 * Flags filled by the configure callbacks and stored in App.Options.
 */
namespace Jalrano;
public class JalranoOptions
{
    public bool MyProperty { get; set; }

    public bool MultiTenantEnablen { get; set; }

    public bool AutoEntityEnablen { get; set; } = false;

}
