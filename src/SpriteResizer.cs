/*
 * Scales the object once at Start so that its sprite covers the main orthographic camera's whole
 * view.
 */
using UnityEngine;

public class SpriteResizer : MonoBehaviour
{
    private void Start()
    {
        Resize();
    }
    private void Resize()
    {
        var sp = GetComponent<SpriteRenderer>();

        if (sp == null)
        {
            return;
        }

        transform.localScale = new Vector3(1, 1, 1);
        var width = sp.sprite.bounds.size.x;
        var height = sp.sprite.bounds.size.y;

        var worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        var wScale = worldScreenWidth / width;
        var hScale = worldScreenHeight / height;

        // The larger ratio fills the screen and crops the other axis: a view 10 high on 1920x1080
        // is about 17.8 wide, so a 10x10 sprite gets scale 1.78, not 1.
        if (wScale >= hScale)
        {
            var newScale = transform.localScale;
            newScale.x = newScale.y = wScale;
            transform.localScale = newScale;
        }
        else
        {
            var newScale = transform.localScale;
            newScale.x = newScale.y = hScale;
            transform.localScale = newScale;
        }
    }
}
