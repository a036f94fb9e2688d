// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the host turns a touch on an object into
// On_TouchDown with that object picked.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public GameObject pickedObject;
    }

    public class Gesture : BaseFinger { }

    public class EasyTouch
    {
        public delegate void TouchDownHandler(Gesture gesture);
        public static event TouchDownHandler On_TouchDown;

        /// <summary>A finger put down on the given object (null for empty space).</summary>
        public static void TouchDown(GameObject picked)
        {
            On_TouchDown?.Invoke(new Gesture { pickedObject = picked });
        }
    }
}
