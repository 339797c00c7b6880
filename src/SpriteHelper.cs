/*
 * Static helpers for NGUI sprites and colors. The CreateSprite overloads build a GameObject with a
 * UISprite under a parent and hand it to ConversionSprite, which sets atlas, sprite name, size and
 * scale. Overloads that take no size read the sprite's width and height from the atlas.
 * ChangeSprite swaps the sprite name within the sprite's current atlas. ColorCode builds NGUI
 * color tags, ColorTo8Bit converts 0–255 channels to a Color, and UpdateSlider eases a slider
 * toward a ratio.
 */
using UnityEngine;

public class SpriteHelper
{
    public static UISprite CreateSprite( UIAtlas atlas, string spriteName, Transform parent, Vector3 localposition, int sizeX, int sizeY, Vector3 scale )
    {
        // A null atlas returns null before any GameObject is created.
        if ( atlas == null ) {
            return null;
        }
        GameObject go = new GameObject( "New NGUI Sprite" );
        go.transform.parent = parent;
        go.transform.localPosition = localposition;

        UISprite sprite = go.AddComponent<UISprite>();

        // On failure the new GameObject is destroyed, so no empty sprite object is left under the
        // parent.
        if ( !ConversionSprite( ref sprite, atlas, spriteName, sizeX, sizeY, scale ) ) {
            GameObject.Destroy( go );
            return null;
        }
        return sprite;
    }



    public static UISprite CreateSprite( UIAtlas atlas, string spriteName, Transform parent, Vector3 localposition, int sizeX, int sizeY )
    {
        return CreateSprite( atlas, spriteName, parent, localposition, sizeX, sizeY, Vector3.one );
    }

    public static UISprite CreateSprite( UIAtlas atlas, string spriteName, Transform parent, Vector3 localposition, Vector3 scale )
    {
        if ( atlas == null ) {
            return null;
        }
        // The size comes from the atlas entry of that name, so a 64×32 atlas sprite yields a 64×32
        // UISprite.
        int sizeX = atlas.GetSprite( spriteName ).width;
        int sizeY = atlas.GetSprite( spriteName ).height;
        return CreateSprite( atlas, spriteName, parent, localposition, sizeX, sizeY, scale );
    }

    public static UISprite CreateSprite( UIAtlas atlas, string spriteName, Transform parent, Vector3 localposition )
    {
        if ( atlas == null ) {
            return null;
        }
        int sizeX = atlas.GetSprite( spriteName ).width;
        int sizeY = atlas.GetSprite( spriteName ).height;
        return CreateSprite( atlas, spriteName, parent, localposition, sizeX, sizeY, Vector3.one );
    }

    /// <summary>
    /// Conversions the sprite.
    /// 指定されたスプライトを指定した画像におきかえます
    /// 切替時にサイズを変更する必要がある場合は、第5引数のscaleで引き伸ばしてください
    /// </summary>
    /// <returns><c>true</c>, if sprite was conversioned, <c>false</c> otherwise.</returns>
    /// <param name="sprite">Sprite.</param>
    /// <param name="atlas">Atlas.</param>
    /// <param name="spriteName">Sprite name.</param>
    /// <param name="sizeX">Size x.</param>
    /// <param name="sizeY">Size y.</param>
    /// <param name="scale">現サイズから引き延ばしたいならこれを変更</param>
    public static bool ConversionSprite( ref UISprite sprite, UIAtlas atlas, string spriteName, int sizeX, int sizeY, Vector3 scale )
    {
        if ( sprite == null || atlas == null ) {
            return false;
        }
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        // Scale goes on the transform while width and height set the widget size, so a 64×32
        // sprite with scale (2, 2, 1) draws at 128×64.
        sprite.transform.localScale = scale;
        sprite.width = sizeX;
        sprite.height = sizeY;
        return true;
    }

    public static bool ConversionSprite( ref UISprite sprite, UIAtlas atlas, string spriteName, int sizeX, int sizeY )
    {
        if ( sprite == null || atlas == null ) {
            return false;
        }
        return ConversionSprite( ref sprite, atlas, spriteName, sizeX, sizeY, Vector3.one );
    }

    public static bool ConversionSprite( ref UISprite sprite, UIAtlas atlas, string spriteName )
    {
        if ( atlas == null ) {
            return false;
        }
        // The size is taken from the atlas entry, as in CreateSprite.
        int sizeX = atlas.GetSprite( spriteName ).width;
        int sizeY = atlas.GetSprite( spriteName ).height;
        return ConversionSprite( ref sprite, atlas, spriteName, sizeX, sizeY );
    }



    /// <summary>
    /// Changes the sprite.
    /// 指定したスプライトに切り替える。
    /// エレメント種ごとの画像を描画する切れ目等のみInspecterでアトラス指定し、本メソッドで画像切り替えを行えばよい
    /// 切替時にサイズを変更する必要がある場合は、第5引数のscaleで引き伸ばしてください     
    /// </summary>
    /// <returns><c>true</c>, if sprite was changed, <c>false</c> otherwise.</returns>
    /// <param name="sprite">Sprite.</param>
    /// <param name="spriteName">Sprite name.</param>
    /// <param name="sizeX">Size x.</param>
    /// <param name="sizeY">Size y.</param>
    /// <param name="scale">現サイズから引き延ばしたいならこれを変更</param>
    public static bool ChangeSprite( ref UISprite sprite, string spriteName, int sizeX, int sizeY, Vector3 scale )
    {
        if ( sprite == null ) {
            return false;
        }
        sprite.spriteName = spriteName;
        sprite.transform.localScale = scale;
        sprite.width = sizeX;
        sprite.height = sizeY;
        return true;
    }

    public static bool ChangeSprite( ref UISprite sprite, string spriteName, float sizeX, float sizeY )
    {
        if ( sprite == null ) {
            return false;
        }
        sprite.spriteName = spriteName;
        // This overload treats its sizes as scale factors: it sets only localScale to (sizeX,
        // sizeY, 1) and leaves width and height as they were.
        sprite.transform.localScale = new Vector3( sizeX, sizeY, 1.0f );
        return true;
    }


    public static bool ChangeSprite( ref UISprite sprite, string spriteName, int sizeX, int sizeY )
    {
        if ( sprite == null ) {
            return false;
        }
        return ChangeSprite( ref sprite, spriteName, sizeX, sizeY, Vector3.one );
    }

    public static bool ChangeSprite( ref UISprite sprite, string spriteName )
    {
        if ( sprite == null ) {
            return false;
        }
        // Uses the atlas already assigned to the sprite, so the new name has to exist in that
        // atlas.
        int sizeX = sprite.atlas.GetSprite( spriteName ).width;
        int sizeY = sprite.atlas.GetSprite( spriteName ).height;
        return ChangeSprite( ref sprite, spriteName, sizeX, sizeY, Vector3.one );
    }

    public static bool ChangeSprite( ref UISprite sprite, string spriteName, Vector3 scale )
    {
        if ( sprite == null ) {
            return false;
        }
        int sizeX = sprite.atlas.GetSprite( spriteName ).width;
        int sizeY = sprite.atlas.GetSprite( spriteName ).height;
        return ChangeSprite( ref sprite, spriteName, sizeX, sizeY, scale );
    }

    public static string ColorCode( int r, int g, int b )
    {
        // Each channel is clamped to 0–255 and written as two hex digits inside an NGUI color tag:
        // (255, 128, 0) gives [FF8000], and 300 is treated as 255.
        if ( r > 255 )
            r = 255;

        if ( r < 0 )
            r = 0;

        if ( g > 255 )
            g = 255;

        if ( g < 0 )
            g = 0;

        if ( b > 255 )
            b = 255;

        if ( b < 0 )
            b = 0;

        return "[" + r.ToString( "X2" ) + g.ToString( "X2" ) + b.ToString( "X2" ) + "]";
    }

    public static string ColorCode( float r, float g, float b )
    {
        // Channels are clamped to 0–1, scaled by 255 and rounded. For example, 0.5 gives 127.5,
        // which Mathf.RoundToInt rounds to 128, so (1, 0.5, 0) gives [FF8000].
        if ( r > 1.0f )
            r = 1.0f;

        if ( r < 0.0f )
            r = 0.0f;

        if ( g > 1.0f )
            g = 1.0f;

        if ( g < 0.0f )
            g = 0.0f;

        if ( b > 1.0f )
            b = 1.0f;

        if ( b < 0.0f )
            b = 0.0f;

        return ColorCode( Mathf.RoundToInt( r * 255.0f ), Mathf.RoundToInt( g * 255.0f ), Mathf.RoundToInt( b * 255.0f ) );
    }

    public static Color ColorTo8Bit( int r, int g, int b, int a )
    {
        // Each channel is clamped to 0–255 and then divided by 255, so 51 becomes 0.2 and 255
        // becomes 1.
        if ( r > 255 )
            r = 255;

        if ( r < 0 )
            r = 0;

        if ( g > 255 )
            g = 255;

        if ( g < 0 )
            g = 0;

        if ( b > 255 )
            b = 255;

        if ( b < 0 )
            b = 0;

        if ( a > 255 )
            a = 255;

        if ( a < 0 )
            a = 0;

        return new Color( r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f );
    }

    public static void UpdateSlider( ref float offset, int now, int max, UISlider slider, float gaugeScale )
    {
        // Target ratio of now to max; max must be nonzero for a finite value. For now 50 and max
        // 100, the target is 0.5.
        float nowf = (float)now / (float)max;

        // offset moves toward the target by deltaTime times gaugeScale each frame: from 0.2, with
        // deltaTime 0.033 and gaugeScale 1, it becomes 0.233.
        if ( nowf > offset ) {
            offset += Time.deltaTime * gaugeScale;
            MathEX.ConditionValue<float>( ref offset, nowf, 0.0f );
        }

        if ( nowf < offset ) {
            offset -= Time.deltaTime * gaugeScale;
            MathEX.ConditionValue<float>( ref offset, 1.0f, nowf );
        }
        // The slider shows offset rather than the raw ratio, so it catches up over several frames.
        slider.value = offset;
    }
}
