/*
 * Base for sprite-based scene buttons; subclasses implement OnClick, and a flag records whether a
 * press began on the button.
 */
using UnityEngine;

public abstract class IngameButton : MonoBehaviour
{
	public SpriteRenderer Renderer;

	public BoxCollider2D MyCollider;

	private bool startDown;

	private Vector2 buffer = default(Vector2);

	public bool GetStartDown()
	{
		return startDown;
	}

	public void SetStartDown(bool b)
	{
		startDown = b;
	}

	/// <summary>
	/// Sizes the collider to the sprite's rect, measured in pixels.
	/// </summary>
	public virtual void ResizeCollider()
	{
		if (MyCollider != null && Renderer != null)
		{
			buffer.x = Renderer.sprite.rect.width;
			buffer.y = Renderer.sprite.rect.height;
			MyCollider.size = buffer;
		}
	}

	public abstract void OnClick();
}
