/*
 * Builds a textured unit quad as a new GameObject, sized from the texture's pixel dimensions.
 */
using UnityEngine;

namespace Rensaren
{
	public static class SpriteGenerator
	{
		public static GameObject CreateSprite(Transform parent, Texture2D texture, Shader shader, Vector3 position, Vector2 scale, string objectName) {
			GameObject obj = new GameObject(objectName);
			if (parent != null) {
				obj.transform.parent = parent;
				// World position is copied first, then overridden by the localPosition below, so
				// position ends up relative to the parent.
				obj.transform.position = parent.position;
				obj.transform.localScale = Vector3.one;
                obj.layer = parent.gameObject.layer;
			}
				
			obj.transform.localPosition = position;
			
			if (texture != null) {
				Vector3 scaleData;
				// Pixel size times scale, e.g. a 64×32 texture with scale (0.5, 1) gives (32, 32,
				// 1); the quad spans -0.5 to 0.5, so this is its final size.
				scaleData.x = texture.width;
				scaleData.y = texture.height;
				scaleData.z = 1f;
				scaleData.x *= scale.x;
				scaleData.y *= scale.y;
				obj.transform.localScale = scaleData;
			} else {
                obj.transform.localScale = new Vector3(scale.x, scale.y, 1f);
            }				

			MeshFilter filter = obj.AddComponent<MeshFilter> ();
			Mesh mesh = new Mesh ();
			mesh.name = "Sprite_Mesh";

			mesh.vertices = new Vector3[]{
				new Vector3 (-0.5f, -0.5f, 0),
				new Vector3 (-0.5f, 0.5f, 0),
				new Vector3 (0.5f, -0.5f, 0),
				new Vector3 (0.5f, 0.5f, 0),
			};
		    // Two triangles sharing the 1–2 diagonal; UVs below map each corner to the matching
		    // texture corner.
		    mesh.triangles = new int[] {
			    	0, 1, 2,
                    1, 3, 2
		    };
            mesh.uv = new Vector2[] {
                    new Vector2 (0, 0),
                    new Vector2 (0, 1),
                    new Vector2 (1, 0),
                    new Vector2 (1, 1)
            };
            mesh.RecalculateNormals();
			filter.mesh = mesh;

			MeshRenderer render = obj.AddComponent<MeshRenderer> ();

			// Each sprite gets its own material, falling back to Unlit/Transparent and a blank 8×8
			// texture.
			render.sharedMaterial = new Material(shader != null ? shader : Shader.Find ("Unlit/Transparent"));
			render.sharedMaterial.mainTexture = texture != null ? texture : new Texture2D(8, 8);

			return obj;
		}
	}
}
