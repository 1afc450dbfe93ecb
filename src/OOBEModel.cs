/*
 * Plain holder for one integer property, IsSet, with no logic.
 */
using Microsoft.Win32;

namespace ValvaTo
{
    public class OOBEModel
    {
        public int IsSet { get; set; }
    }

}
