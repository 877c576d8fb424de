using UnityEngine;
using RaltaVan.SeldevexObject;

namespace RaltaVan.Characters.Player
{
    /// <summary>
    /// A playable character: its id, its position in the location and whether it walks.
    /// </summary>
    public class PlayerSprite : SeldevexSprite
    {
        public string objectID;
        public bool isWalking;

        public float x
        {
            get { return transform.localPosition.x; }
            set { transform.localPosition = new Vector3(value, y, transform.localPosition.z); }
        }

        public float y
        {
            get { return transform.localPosition.y; }
            set { transform.localPosition = new Vector3(x, value, transform.localPosition.z); }
        }

        public void StandStill()
        {
            isWalking = false;
        }
    }

    /// <summary>
    /// Placeholder for a character that is not in the location.
    /// </summary>
    public class EmptyPlayerSprite : PlayerSprite
    {
    }

    /// <summary>
    /// Placeholder for Laura when she is not in the location.
    /// </summary>
    public class EmptyLauraSprite : PlayerSprite
    {
    }
}
