/*
 * Debug buttons that round-trip an encrypted value through local storage under the key debug2.
 * Each shows the stored text, plus the decrypted text on load, in logText.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugController : MonoBehaviour {
	[SerializeField] private Text logText;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnSave() {
		Debug.Log("DebugController.OnSave");
		// The random suffix, 0 to 100, lets each save be told apart on load.
		int id = RandomUtils.getInt(0, 100);
		string contents = CryptUtil.Encrypt("hogehoge" + id);

		LocalDataUtil.Save("debug2", contents);
		logText.text = "save:"+contents;
	}

	public void OnLoad() {
		string contents = LocalDataUtil.Load("debug2");
		logText.text = "load:" + CryptUtil.Decrypt(contents) + ":" + contents;
	}
}
