/*
 * Subclasses CWinnerModule with an empty constructor; Init instantiates it.
 */
using TorsaTec;

namespace Tracker
{
    public class TWinnerModule : XWindriver.CWinnerModule
    {
        public TWinnerModule()
        {
            
        }


    }
}
