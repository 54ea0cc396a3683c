
/*
 * Declares an empty class that carries no data or behavior.
 */
namespace XDDataModel
{
    public class FlatnessConfig
    {
    }
}
