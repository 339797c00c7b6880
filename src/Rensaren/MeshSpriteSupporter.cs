/*
 * Swaps a renderer's shared material texture by index into an inspector-set texture array.
 */
using UnityEngine;

namespace Rensaren
{
    public class MeshSpriteSupporter : MonoBehaviour
    {
        public Texture2D[] texture;  // supporting texture

        public int texID
        {
            get { return _texID; }
            set {
                _texID = value;
                // Out-of-range values are still stored but change nothing; sharedMaterial affects
                // every renderer using that material.
                if (_texID >= 0 && _texID < texture.Length)
                {
                    base.gameObject.renderer.sharedMaterial.mainTexture = texture[_texID];
                }
            }
        }
        
        private int _texID;
    }
}
