// Stand-in for 2D Toolkit (tk2d), not the toolkit: its text mesh and sprites as plain renderers that
// keep what they show, so enabling or disabling renderers shows or hides them and a run can read them.
using UnityEngine;

public class tk2dTextMesh : Renderer
{
    public string text = "";
}

public class tk2dSprite : Renderer
{
    public Color color = new Color(1, 1, 1, 1);
    public string spriteName;
    public void SetSprite(string name) => spriteName = name;
}

public class tk2dSlicedSprite : Renderer
{
    public Vector2 dimensions;
}
