// Stand-in for the EZ GUI / SpriteManager 2 UI asset: sprites and texts keep the state a screen would show; nothing is drawn.
using UnityEngine;

// Shared by sprites and controls: size and tint.
public class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;

	public void SetColor(Color c) { color = c; }
	public void SetSize(float w, float h) { width = w; height = h; }
	public void Setup(float w, float h) { SetSize(w, h); }
}

public class Sprite : SpriteRoot
{
	public Vector2 lowerLeftPixel;
	public Vector2 pixelDimensions;

	public void Setup(float w, float h, Vector2 lowerLeft, Vector2 dimensions)
	{
		SetSize(w, h);
		lowerLeftPixel = lowerLeft;
		pixelDimensions = dimensions;
	}
}

// A sprite with named animations (names set by the host); keeps the one playing.
public class AutoSpriteBase : SpriteRoot
{
	public string[] animations = new string[0];
	public int curAnimIndex = -1;
	public string curAnimName;
	public float truncateRight = 1f;	// fraction of the width left shown

	public void PlayAnim(int index)
	{
		curAnimIndex = index;
		curAnimName = index >= 0 && index < animations.Length ? animations[index] : null;
	}

	public void PlayAnim(string name)
	{
		curAnimName = name;
		curAnimIndex = System.Array.IndexOf(animations, name);
	}

	public void TruncateRight(float pct) { truncateRight = Mathf.Clamp01(pct); }
}

public class PackedSprite : AutoSpriteBase { }

public class AutoSprite : AutoSpriteBase
{
	public Material material;

	public void SetMaterial(Material m) { material = m; }
}

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public float maxWidth;

	public string Text { get { return text; } set { text = value; } }
	public Color Color { get { return color; } set { color = value; } }

	public void SetColor(Color c) { color = c; }
	public void SetCharacterSize(float size) { characterSize = size; }

	// No font here: each character advances half the character size; the widest line counts.
	public float GetWidth(string s)
	{
		int longest = 0;
		foreach (string line in (s ?? "").Split('\n'))
			longest = System.Math.Max(longest, line.Length);
		return longest * characterSize * 0.5f;
	}
}
