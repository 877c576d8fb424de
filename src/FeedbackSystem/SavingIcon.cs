using UnityEngine;

namespace RaltaVan.FeedbackSystem
{
    /// <summary>
    /// The icon shown while the game saves.
    /// </summary>
    public class SavingIcon : MonoBehaviour
    {
    }
}
