using UnityEngine;
using UnityEngine.Events;

namespace BravoVel
{
    /// <summary>
    /// Instance is never set in this class.
    /// </summary>
    public class TutorialSystem
    {
        public static TutorialSystem Instance;
        public int TutorialState;
    }

    namespace Tutorial
    {
        public class Module
        {
            public string Name;
        }
    }
}
