using UnityEngine;

public class RoomController : Controller
{
	public static RoomController Load(string path)
	{
		// Throws if the path names no RoomController prefab.
		return Instantiate<RoomController>(Resources.Load<RoomController>("Prefabs/Room/" + path));
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
