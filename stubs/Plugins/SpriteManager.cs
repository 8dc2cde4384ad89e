// Working replacement for the sprite manager plugin (SpriteManager, LinkedSpriteManager, Sprite), written
// from the game's callers: it keeps each sprite's UVs (from pixel coordinates and the material's texture
// size), size, colour, hidden state and position. No mesh is built, since nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
	public Material material;

	protected List<Sprite> mSprites = new List<Sprite>();

	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight)
	{
		return AddSprite(client, width, height, leftPixelX, bottomPixelY, pixelWidth, pixelHeight, false);
	}

	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded)
	{
		Sprite sprite = new Sprite(this, client);
		sprite.lowerLeftUV = PixelCoordToUVCoord(leftPixelX, bottomPixelY);
		sprite.uvDimensions = PixelSpaceToUVSpace(pixelWidth, pixelHeight);
		sprite.SetSizeXY(width, height);
		sprite.Transform();
		mSprites.Add(sprite);
		return sprite;
	}

	/// <summary>x from the left and y from the top of the texture, in pixels, to UV (y from the bottom).</summary>
	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		Vector2 size = TextureSize();
		return new Vector2(x / size.x, 1f - y / size.y);
	}

	public Vector2 PixelSpaceToUVSpace(int width, int height)
	{
		Vector2 size = TextureSize();
		return new Vector2(width / size.x, height / size.y);
	}

	private Vector2 TextureSize()
	{
		Texture texture = material == null ? null : material.mainTexture;
		return texture == null ? new Vector2(1, 1) : new Vector2(texture.width, texture.height);
	}
}

/// <summary>Its sprites follow their objects every frame.</summary>
public class LinkedSpriteManager : SpriteManager
{
	void Update()
	{
		foreach (Sprite sprite in mSprites)
			if (!sprite.hidden && sprite.client != null)
				sprite.Transform();
	}
}

public class Sprite
{
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;
	public bool hidden;
	public readonly SpriteManager manager;
	public readonly GameObject client;

	public Sprite(SpriteManager manager, GameObject client)
	{
		this.manager = manager;
		this.client = client;
	}

	public float width { get; private set; }
	public float height { get; private set; }
	public Color color { get; private set; } = Color.white;
	public Vector3 position { get; private set; }

	public void SetSizeXY(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void SetColor(Color color) { this.color = color; }

	/// <summary>Takes the position of its object.</summary>
	public void Transform() { position = client.transform.position; }
}
