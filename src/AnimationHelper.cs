using UnityEngine;

/// <summary>
/// Animation helper.
/// </summary>
public class AnimationHelper : MonoBehaviour
{

    /// <summary>
    /// Animates the sprite.
    /// </summary>
    /// <param name="columnSize">Column size.</param>
    /// <param name="rowSize">Row size.</param>
    /// <param name="colFrameStart">Col frame start.</param>
    /// <param name="rowFrameStart">Row frame start.</param>
    /// <param name="totalFrames">Total frames.</param>
    public void AnimateSprite(int columnSize, int rowSize, int colFrameStart, int rowFrameStart, int totalFrames)
    {
        // Delegates with a default rate of 16 frames per second.
        AnimateSprite(columnSize, rowSize, colFrameStart, rowFrameStart, totalFrames, 16);
    }

    /// <summary>
    /// Animates the sprite.
    /// </summary>
    /// <param name="columnSize">Column size.</param>
    /// <param name="rowSize">Row size.</param>
    /// <param name="colFrameStart">Col frame start.</param>
    /// <param name="rowFrameStart">Row frame start.</param>
    /// <param name="totalFrames">Total frames.</param>
    /// <param name="framesPerSecond">Frames per second.</param>
    public void AnimateSprite(int columnSize, int rowSize, int colFrameStart, int rowFrameStart, int totalFrames, int framesPerSecond)
    {
        //frames per second
        int index = (int)(Time.time * framesPerSecond);
        //overflow to next line
        index = index % totalFrames;

        //size of every tile (texture size)
        Vector2 size = new Vector2(1.0f / columnSize, 1.0f / rowSize);
        //column and row AND total rows to beginning size of animation
        float uIndex = (index % columnSize);
        // Integer division, so each full row of columnSize frames moves one row down the sheet.
        float vIndex = (index / columnSize);

        //move texture
        Vector2 offset = new Vector2((uIndex + colFrameStart) * size.x, 1.0f - size.y - (vIndex + rowFrameStart) * size.y);

        // Texture V runs bottom-up, so the offset subtracts from 1. With 4x4 tiles, frame 5 from
        // (0,0) gives u 1, v 1 and offset (0.25, 0.5).
        renderer.material.mainTextureOffset = offset;
        // Scale shows exactly one tile. columnSize and rowSize must be nonzero, and totalFrames
        // must be above zero or the modulo throws.
        renderer.material.mainTextureScale = size;
    }

    /// <summary>
    /// Animates the sprite.
    /// </summary>
    /// <param name="columnSize">Column size.</param>
    /// <param name="rowSize">Row size.</param>
    /// <param name="colFrameStart">Col frame start.</param>
    /// <param name="rowFrameStart">Row frame start.</param>
    /// <param name="totalFrames">Total frames.</param>
    /// <param name="framesPerSecond">Frames per second.</param>
    /// <param name="shift">Shift.</param>
    public void AnimateSprite(int columnSize, int rowSize, int colFrameStart, int rowFrameStart, int totalFrames, int framesPerSecond, float shift)
    {
        //frames per second
        int index = (int)((Time.time+shift) * framesPerSecond);
        //overflow to next line
        index = index % totalFrames;

        //size of every tile (texture size)
        Vector2 size = new Vector2(1.0f / columnSize, 1.0f / rowSize);
        //column and row AND total rows to beginning size of animation
        float uIndex = (index % columnSize);
        // shift moves this sprite's phase in time, so copies sharing one sheet don't animate in
        // step.
        float vIndex = (index / columnSize);

        //move texture
        Vector2 offset = new Vector2((uIndex + colFrameStart) * size.x, 1.0f - size.y - (vIndex + rowFrameStart) * size.y);

        renderer.material.mainTextureOffset = offset;
        renderer.material.mainTextureScale = size;
    }

    /// <summary>
    /// Animates the sprite.
    /// </summary>
    /// <param name='columnSize'>
    /// Column size.
    /// </param>
    /// <param name='rowSize'>
    /// Row size.
    /// </param>
    /// <param name='colFrameStart'>
    /// Col frame start.
    /// </param>
    /// <param name='rowFrameStart'>
    /// Row frame start.
    /// </param>
    /// <param name='totalFrames'>
    /// Total frames.
    /// </param>
    public void AnimateSprite(int columnSize, int rowSize, int colFrameStart, int rowFrameStart, int totalFrames, float ratio)
    {
        // ratio picks a frame by progress instead of clock time. A ratio of 1 holds the last frame.
        ratio = Mathf.Clamp01(ratio);
        int index = Mathf.Min((int)(ratio * totalFrames), totalFrames - 1);

        //size of every tile (texture size)
        Vector2 size = new Vector2(1.0f / columnSize, 1.0f / rowSize);
        //column and row AND total rows to beginning size of animation
        float uIndex = (index % columnSize);
        // With 8 frames in 4 columns, ratio 0.5 gives index 4, which is column 0 of the second
        // row.
        float vIndex = (index / columnSize);

        //move texture
        Vector2 offset = new Vector2((uIndex + colFrameStart) * size.x, 1.0f - size.y - (vIndex + rowFrameStart) * size.y);

        renderer.material.mainTextureOffset = offset;
        renderer.material.mainTextureScale = size;
    }
}
