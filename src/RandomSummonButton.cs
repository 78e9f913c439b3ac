/*
 * Sets this button's image to an item icon chosen by the current day of the week.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent (typeof(Image))]
public class RandomSummonButton : MonoBehaviour
{
	// Use this for initialization
	void Awake() {
		// DayOfWeek runs from 0 (Sunday) to 6 and indexes the seven ids; Monday gives 409.
		int w = (int)DateTime.Now.DayOfWeek; // 曜日 0:日曜日
		int[] ids = new int[]{411, 409, 403, 408, 410, 409, 411 };
		GetComponent<Image>().sprite = ImageLoader.LoadItem(ids[w]);
	}	
}
