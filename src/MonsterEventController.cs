/*
 * Monster art for an event: Damage starts a 0.3 s red flash that Update fades back to gray, and
 * Attack pops the sprite larger then eases it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterEventController : EventController
{
	private const float DAMAGE_TIME = 0.3f;

	[SerializeField]
	private SpriteRenderer sprite;

	private float damageTime;
	private float d;

	public void SetSprite(Sprite s)
	{
		sprite.sprite = s;
	}

	public override void SetParam(int param)
	{
		sprite.sprite = ImageLoader.LoadCharacter (param);
	}

	// Update is called once per frame
	void Update()
	{
		damageTime -= Time.deltaTime;
		if (damageTime <= 0) {
			sprite.color = new Color (0.35f, 0.35f, 0.35f, 1f);
			return;
		}

		// d runs from 0.5 right after Damage down toward 0, so the color moves from (1, 0.1, 0.1)
		// toward (0.5, 0.35, 0.35); once time runs out it rests at (0.35, 0.35, 0.35).
		d = Mathf.Min (0.5f * damageTime / DAMAGE_TIME, 0.5f);
		sprite.color = new Color (0.5f + d, 0.35f - d * 0.5f, 0.35f - d * 0.5f, 1f);
	}

	/**
	 * キャラの演出
	 */
	public void Attack()
	{
		Vector3 size = sprite.transform.localScale;
		// The sprite jumps to 1.5 times its size, then eases back to the saved scale over
		// DAMAGE_TIME.
		sprite.transform.localScale = new Vector3 (size.x * 1.5f, size.y * 1.5f, size.z);
		iTween.ScaleTo (sprite.gameObject, iTween.Hash (
			"x", size.x, "y", size.y, "islocal", true, "time", DAMAGE_TIME, "easeType", "easeOutQuart"));
	}

	public void Damage()
	{
		damageTime = DAMAGE_TIME;
	}
}
