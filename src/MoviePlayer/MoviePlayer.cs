using UnityEngine;

namespace RaltaVan.MoviePlayer
{
    /// <summary>
    /// Plays the game's movies.
    /// </summary>
    public class MoviePlayer : MonoBehaviour
    {
    }
}
