
/*
 * Holds three float values as settable auto-properties that default to zero.
 */
namespace XDDataModel
{
    public class ISO2006Param
    {
        public float Iso2006_U_M_Machine { get; set; }
        public float Iso2006_U_E_Machine { get; set; }
        public float Iso2006_U_EVE { get; set; }
    }

}
