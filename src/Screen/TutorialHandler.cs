using UnityEngine;

namespace RaltaVan.Screen
{
    /// <summary>
    /// Shows the tutorial screens; isScreenActive while one is up.
    /// </summary>
    public class TutorialHandler : MonoBehaviour
    {
        public bool isScreenActive;
    }
}
