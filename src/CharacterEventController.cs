/*
 * Shows the character sprite picked by the event parameter, loaded through ImageLoader.
 */
using UnityEngine;

public class CharacterEventController : EventController
{
	[SerializeField] private SpriteRenderer sprite;

	public override void SetParam(int param)
	{
		sprite.sprite = ImageLoader.LoadCharacter(param);
	}
}
