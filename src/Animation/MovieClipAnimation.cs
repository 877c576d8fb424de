using System.Collections.Generic;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;

namespace RaltaVan.Animation
{
    /// <summary>
    /// Base of the animation layers: the clip it plays and the clips layered in it.
    /// </summary>
    public class MovieClipAnimation : SeldevexSprite
    {
        public MovieClip AnimationClip { get; set; }
        public List<MovieClip> AnimationLayers { get; private set; }

        public void Init()
        {
            AnimationLayers = new List<MovieClip>();
        }
    }
}
