/*
 * Swaps the portal sprite to the one for a given colour name, found by a fixed index.
 */
using UnityEngine;

public class EndPortalColorChanger : MonoBehaviour
{
    public Sprite[] colorPortals;
    public SpriteRenderer renderer;

    public void changeColors(string color)
    {
        // The order is red, blue, yellow, orange, purple, green, so colorPortals needs six
        // sprites; any other string keeps index 0, the red sprite.
        int index = 0;
        switch (color)
        {
            case "red":
                index = 0;
                break;
            case "blue":
                index = 1;
                break;
            case "yellow":
                index = 2;
                break;
            case "orange":
                index = 3;
                break;
            case "purple":
                index = 4;
                break;
            case "green":
                index = 5;
                break;
        }
        renderer.sprite = colorPortals[index];
    }
}
