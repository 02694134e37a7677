// Stand-in for 2D Toolkit (tk2d): sprites chosen by name, with a colour; text meshes; the sprite collection type.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSpriteCollectionData
{
}

public class tk2dBaseSprite : MonoBehaviour
{
	Color _color = new Color(1f, 1f, 1f, 1f);
	tk2dSpriteDefinition _current = new tk2dSpriteDefinition { name = "" };

	public Color color { get { return _color; } set { _color = value; } }
	public tk2dSpriteDefinition CurrentSprite { get { return _current; } }

	public void SetSprite(string name) { _current = new tk2dSpriteDefinition { name = name }; }

	// tk2d needs a renderer on the sprite's object.
	protected void Awake()
	{
		if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>();
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTiledSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
	string _text = "";
	Color _color = new Color(1f, 1f, 1f, 1f);
	public string text { get { return _text; } set { _text = value; } }
	public Color color { get { return _color; } set { _color = value; } }
}
