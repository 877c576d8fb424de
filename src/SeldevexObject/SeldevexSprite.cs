using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Events;

namespace RaltaVan.SeldevexObject
{
    /// <summary>
    /// Base of the game's display objects: an event dispatcher that parents the GameObjects it adds
    /// under its transform and removes them again.
    /// </summary>
    public class SeldevexSprite : EventDispatcher
    {
        private List<GameObject> children;

        public void InitContainer()
        {
            children = new List<GameObject>();
        }

        public void AddChild(GameObject gChild, bool worldPositionStays)
        {
            gChild.transform.SetParent(transform, worldPositionStays);
            children.Add(gChild);
        }

        public void RemoveChildren()
        {
            foreach (GameObject tChild in children)
            {
                if (tChild != null)
                {
                    tChild.transform.SetParent(null);
                    Destroy(tChild);
                }
            }
            children.Clear();
        }

        public virtual void Dispose()
        {
            RemoveAllListeners();
            Destroy(this);
        }
    }
}
