/*
 * Device record that adds an initially empty name-to-value map of extra properties.
 */
using System.Collections.Generic;

namespace ValvaTo
{
    public class XTDevice:XTDeviceBase
    {
        public Dictionary<string, object?> attachedProperties { get; set; } = new Dictionary<string, object?>();
    }
}
