// Stand-in for the Umeng analytics SDK: an event is logged instead of being sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Debug.Log("Umeng event " + eventId + " {" + string.Join(", ", attributes.Select(a => a.Key + ": " + a.Value)) + "}");
        }
    }
}
